/*
 * Shows a fixed table of eight ranks on a black page. Each rank gets one row with an icon, a name
 * and a score range, under a short intro label. The ranges are display text only. Nothing here
 * reads a score or picks the player's current rank.
 */
using Xamarin.Forms;

namespace SyteMex
{
    public class Ranks : ContentPage
    {
        public Ranks()
        {
            // Eight equal star rows split the height the page has left after the intro label, one
            // row per rank. The three Auto columns (icon, name, range) each take the width of
            // their widest cell, so the table's width depends on its longest name and range
            // strings.
            Grid grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            // The Add overload takes the column first and then the row, so (0, 0) puts the captain
            // icon in column 0 of row 0. Ranks run top to bottom from highest to lowest. The
            // 60-unit height request keeps the icons a uniform size inside rows whose height comes
            // from the star split.
            grid.Children.Add(new Image { Source = "Assets/captain.png", HeightRequest = 60}, 0, 0);
            grid.Children.Add(new Label { Text = "Captain", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 0);
            // The range texts join end to end with no gaps or overlaps: below 750, 750-1499,
            // 1500-2999, 3000-4999, 5000-5999, 6000-7999, 8000-9999, then 10000 and up. Editing
            // one bound means editing the neighbouring row's text too.
            grid.Children.Add(new Label { Text = "10000+", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 2, 0);

            grid.Children.Add(new Image { Source = "Assets/firstmate.png", HeightRequest = 60 }, 0, 1);
            grid.Children.Add(new Label { Text = "First Mate", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 1);
            grid.Children.Add(new Label { Text = "8000-9999", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 2, 1);

            grid.Children.Add(new Image { Source = "Assets/boatswain.png", HeightRequest = 60 }, 0, 2);
            grid.Children.Add(new Label { Text = "Boatswain", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 2);
            grid.Children.Add(new Label { Text = "6000-7999", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 2, 2);

            grid.Children.Add(new Image { Source = "Assets/swarthy_seaman.png", HeightRequest = 60 }, 0, 3);
            grid.Children.Add(new Label { Text = "Swarthy Seaman", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 3);
            grid.Children.Add(new Label { Text = "5000-5999", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 2, 3);

            grid.Children.Add(new Image { Source = "Assets/deckhand.png", HeightRequest = 60 }, 0, 4);
            grid.Children.Add(new Label { Text = "Deckhand", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 4);
            grid.Children.Add(new Label { Text = "3000-4999", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 2, 4);

            grid.Children.Add(new Image { Source = "Assets/landlubber.png", HeightRequest = 60 }, 0, 5);
            grid.Children.Add(new Label { Text = "Landlubber", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 5);
            grid.Children.Add(new Label { Text = "1500-2999", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 2, 5);

            grid.Children.Add(new Image { Source = "Assets/cannonballs.png", HeightRequest = 60 }, 0, 6);
            grid.Children.Add(new Label { Text = "Cannon Fodder", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 6);
            grid.Children.Add(new Label { Text = "750-1499", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 2, 6);

            // The last row, index 7, fills the final row definition. Adding a ninth rank needs
            // another RowDefinition, or the new row would be added as an implicit Auto row, sized
            // differently from the star rows.
            grid.Children.Add(new Image { Source = "Assets/crab.png", HeightRequest = 60 }, 0, 7);
            grid.Children.Add(new Label { Text = "Crab Farmer", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 7);
            grid.Children.Add(new Label { Text = "< 750", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 2, 7);

            // Every label sets white text, so it is readable only because this StackLayout paints
            // the background black. Changing the background colour means changing the label
            // colours as well. The intro label sits above the grid, and CenterAndExpand centres it
            // horizontally.
            Content = new StackLayout
            {
                BackgroundColor = Color.Black,
                Children =
                {
                    new Label { TextColor = Color.White,
                        Text = "Here be the ranks on me ship, " +
                               "ye level up as ye gather more chests."+
                               "  Start shovelin' ye scurvy dog!",
                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                        HorizontalOptions = LayoutOptions.CenterAndExpand},
                    grid
                }
            };
        }
    }
}
