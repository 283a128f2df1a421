/*
 * Builds a scrollable how-to-play page entirely in code. A black vertical stack of white labels
 * holds the game rules. A small two-column legend grid, which pairs each item icon with its name,
 * sits after the heading and the first two rule paragraphs. Everything is created once in the
 * constructor and assigned to the page content. The page keeps no state and wires no events, so
 * changing the rules means editing the label texts here.
 */
using Xamarin.Forms;

namespace SyteMex
{
    /// <summary>
    /// The class is not partial and calls no InitializeComponent, so its whole view tree comes from
    /// the constructor below rather than from markup.
    /// </summary>
    public class Instructions : ContentPage
    {
        public Instructions()
        {
            // The legend has four equal star-height rows, one per item, and two Auto columns that
            // size to the widest icon and the widest name. CenterAndExpand centers this narrow
            // legend within the stack, which spans the page width.
            Grid grid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition{Height = new GridLength(1,GridUnitType.Star)},
                    new RowDefinition{Height = new GridLength(1,GridUnitType.Star)},
                    new RowDefinition{Height = new GridLength(1,GridUnitType.Star)},
                    new RowDefinition{Height = new GridLength(1,GridUnitType.Star)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            // Children.Add(view, left, top) takes the column first and then the row. Here column
            // 0, row 0 holds the icon and column 1 of the same row holds its caption. The
            // HeightRequest of 60 keeps the icons the same height.
            grid.Children.Add(new Image { Source = "treasure.png", HeightRequest = 60 },0,0);
            // Captions use the platform's Medium named size for Label, the same size as the rule
            // paragraphs, so legend text matches the body text on each device.
            grid.Children.Add(new Label { Text = "Treasure Chest", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium,typeof(Label)) },1,0);

            // The crab sits on row 1. Rows 0 to 3 follow the order in which the rule paragraphs
            // mention the items: chest, crab, bomb, shovel.
            grid.Children.Add(new Image { Source = "crab.png", HeightRequest=60 }, 0, 1);
            grid.Children.Add(new Label { Text = "Crab", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 1);

            grid.Children.Add(new Image { Source = "bomb.png", HeightRequest=60 }, 0, 2);
            grid.Children.Add(new Label { Text = "Bomb", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 2);

            // The shovel takes row index 3, the fourth and last RowDefinition declared above, so
            // this is the final legend entry.
            grid.Children.Add(new Image { Source = "shovel.png",HeightRequest=60 }, 0, 3);
            grid.Children.Add(new Label { Text = "Shovel", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }, 1, 3);

            // The ScrollView lets the long rule text scroll when it does not fit the screen. The
            // black background is set on the inner stack, not on the page, so it covers only the
            // area the stack fills.
            var scroll = new ScrollView
            {
                Content = new StackLayout
                {
                    BackgroundColor = Color.Black,
                    Children =
                    {
                        new Label {TextColor=Color.White, Text = "How To Play", FontSize=Device.GetNamedSize(NamedSize.Large,typeof(Label)),HorizontalOptions=LayoutOptions.CenterAndExpand},
                new Label
                {
                    Text = "Billy Bones is busy hiding his treasure, and it's up to a swarthy pirate like you to find it!  He'll hide three chests in the sand, but beware!  Thar be crabs hiding in the sand as well!  Find 3 chests before you find 5 crabs and you win the round!",
                    TextColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                },
                new Label
                {
                    Text = "Thar could be other items in the sand as well.  Anything ye find in the sand we'll stow away for ye.  If you find a bomb, you can use it to blow up one of the crabs on the screen at the time!  If ye find a shovel, you can use it to dig up a guaranteed chest every time! Ye can also store up bombs and shovels!",
                    TextColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                },
                        grid,
                new Label
                {
                    Text = "To play, touch the red Xs in the sand to dig.  There will always be at least 3 treasure chests in the sand somewhere no matter how far up in rounds you go.  It does get more difficult to find 3 chests the more you advance, however.  Keep going until you either find 3 chests or 5 crabs.",
                    TextColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                },
                new Label
                {
                    Text = "To use a bomb, click on the bomb icon in your inventory.  Then choose a location to throw your bomb.  The bomb will destroy whatever is in that square, so make sure you choose a location with a crab!  You can only do this before you find the fifth crab. To cancel placing a bomb, tap the bomb icon in your inventory before selecting a place to throw your bomb.",
                    TextColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                },
                new Label
                {
                    Text = "To use a shovel, click on the shovel icon in your inventory.  Then choose a red X to dig.  You will get a guaranteed treasure chest! To cancel using a shovel, tap the shovel icon in your inventory before selecting a place to dig.",
                    TextColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                },
                new Label
                {
                    Text = "Your rank is based on the total number of treasure chests you find.  The more you play, the higher up in rank you can go.  You can see the list of ranks and how many chests it takes to advance to each one on the Me History screen.  At the main screen, click the Me History button to see yer rank. To learn more about all of the ranks, tap yer current rank!",
                    TextColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                },
                new Label
                {
                    Text = "What are you waiting for, ye scurvy dog!  Heave to and start shovelin'!",
                    TextColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                }
                    }
                }
            };

            // Only the ScrollView becomes the page content; the grid and every label reach the
            // screen through it.
            Content = scroll;
        }
    }
}
