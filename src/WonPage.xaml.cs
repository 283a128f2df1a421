using Xamarin.Forms;

namespace SyteMex
{
    public partial class WonPage : ContentPage
    {
        /// <summary>
        /// Tapping anywhere on the round-won content closes only this page, so play goes on in
        /// the next round on the game page beneath.
        /// </summary>
        public WonPage()
        {
            InitializeComponent();
            TapGestureRecognizer contentTap = new TapGestureRecognizer();
            contentTap.Command = new Command(() => { this.Content.GestureRecognizers.Remove(contentTap); this.Navigation.PopModalAsync(); });
            contentTap.NumberOfTapsRequired = 1;
            this.Content.GestureRecognizers.Add(contentTap);
        }
    }
}
