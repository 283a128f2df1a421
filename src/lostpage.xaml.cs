/*
 * A single tap anywhere on this page's content pops two pages off the modal stack.
 */
using Xamarin.Forms;

namespace SyteMex
{
    public partial class LostPage : ContentPage
    {
        public LostPage()
        {
            InitializeComponent();
            TapGestureRecognizer contentTap = new TapGestureRecognizer();
            // The recognizer is removed first, so further taps cannot pop more pages.
            contentTap.Command = new Command(() => { this.Content.GestureRecognizers.Remove(contentTap); this.Navigation.PopModalAsync(); this.Navigation.PopModalAsync(); });
            contentTap.NumberOfTapsRequired = 1;
            this.Content.GestureRecognizers.Add(contentTap);

        }
    }
}
