using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SyteMex
{
    public partial class App : Application
    {

        /// <summary>
        /// StartPage is wrapped in a NavigationPage so pages opened from it can be pushed onto a
        /// navigation stack.
        /// </summary>
        public App()
        {
            MainPage = new NavigationPage(new StartPage());
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
