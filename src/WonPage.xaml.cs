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
            TapGestureRecognizer mylabeltap = new TapGestureRecognizer();
            mylabeltap.Command = new Command(() => { this.Content.GestureRecognizers.Remove(mylabeltap); this.Navigation.PopModalAsync(); });
            mylabeltap.NumberOfTapsRequired = 1;
            this.Content.GestureRecognizers.Add(mylabeltap);
        }
    }
}
