/*
 * Runs the start menu and sends each of its three buttons to another page. Which navigation call
 * is used depends on the runtime platform.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SyteMex
{
    public partial class StartPage : ContentPage
    {
        public StartPage()
        {
            // The buttons are created by the XAML loaded here, so the Clicked handlers below can
            // only be attached after this call.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            NewGameButton.Clicked += NewGameButton_Clicked;
            MetricsButton.Clicked += MetricsButton_Clicked;
            InstructionsButton.Clicked += HowToPlayButton_Clicked;
        }

        private void NewGameButton_Clicked(object sender, EventArgs e)
        {
            // A new game opens as a modal page on both UWP and Android. The switch has no default
            // case, so on any other platform the click does nothing.
            switch (Device.RuntimePlatform)
            {
                case "UWP":
                    Navigation.PushModalAsync(new MainPage());
                    break;
                case "Android":
                    Navigation.PushModalAsync(new MainPage());
                    break;
            }
        }

        private void MetricsButton_Clicked(object sender, EventArgs e)
        {
            // On UWP the metrics page is pushed onto the navigation stack, which needs this page
            // to be hosted in a NavigationPage. On Android it opens modally. Other platforms fall
            // through with no navigation.
            switch (Device.RuntimePlatform)
            {
                case "UWP":
                    Navigation.PushAsync(new Metrics());
                    break;
                case "Android":
                    Navigation.PushModalAsync(new Metrics());
                    break;
            }
        }

        private void HowToPlayButton_Clicked(object sender, EventArgs e)
        {
            // Uses the same platform split as the metrics handler: a stack push on UWP, a modal
            // page on Android, and nothing on other platforms.
            switch (Device.RuntimePlatform)
            {
                case "UWP":
                    Navigation.PushAsync(new Instructions());
                    break;
                case "Android":
                    Navigation.PushModalAsync(new Instructions());
                    break;
            }
        }
    }
}
