/*
 * Builds a statistics page from counters kept in the application's persistent property dictionary.
 * The constructor first binds gameSettings to Application.Current.Properties and then calls
 * LoadPlayerData, which needs that binding. For each key it reads, LoadPlayerData writes a default
 * if the key is missing, starts a save and converts the stored value into a PlayerData field. The
 * constructor picks a rank title and image from the chest total and lays out the values in a grid.
 * Tapping the rank image opens a Ranks page modally.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace SyteMex
{
    /// <summary>
    /// Everything is built once in the constructor, so values written to the property store later
    /// do not show on a page that already exists.
    /// </summary>
    public class Metrics : ContentPage
    {
        /// <summary>
        /// Holds the same instance that LoadPlayerData creates and returns; that method also
        /// assigns this field itself.
        /// </summary>
        public PlayerData playerData;
        /// <summary>
        /// Refers to the application's own property dictionary rather than a copy, so writing a
        /// default through this field changes the store that SavePropertiesAsync persists.
        /// </summary>
        public IDictionary<string, object> gameSettings;

        public Metrics()
        {
            // Has to run before LoadPlayerData, because that method calls ContainsKey and the
            // indexer on this field straight away.
            gameSettings = Application.Current.Properties;
            playerData = LoadPlayerData();
            // Every possible int matches exactly one of the range tests below, negatives included,
            // so neither string is still empty when the grid is built.
            string strRank = "";
            string imagePath = "";
            // The ranges are separate if statements rather than else-if, but they do not overlap,
            // so only one assignment runs. For example, 4999 chests passes ">2999 && <5000" and
            // gives Deckhand, while 5000 fails that test and passes ">4999 && <6000", giving
            // Swarthy Seaman.
            if (playerData.totalChests < 750) { strRank = "Crab Farmer"; imagePath = "Assets/crab.png"; }
            if (playerData.totalChests > 749 && playerData.totalChests < 1500) { strRank = "Cannon Fodder"; imagePath = "Assets/cannonfodder_rank.png"; }
            if (playerData.totalChests > 1499 && playerData.totalChests < 3000) { strRank = "Land Lubber"; imagePath = "Assets/landlubber.png"; }
            if (playerData.totalChests > 2999 && playerData.totalChests < 5000) { strRank = "Deckhand"; imagePath = "Assets/deckhand.png"; }
            if (playerData.totalChests > 4999 && playerData.totalChests < 6000) { strRank = "Swarthy Seaman"; imagePath = "Assets/swarthy_seaman.png"; }
            if (playerData.totalChests > 5999 && playerData.totalChests < 8000) { strRank = "Boatswain"; imagePath = "Assets/boatswain.png"; }
            if (playerData.totalChests > 7999 && playerData.totalChests < 10000) { strRank = "First Mate"; imagePath = "Assets/firstmate.png"; }
            // The only open-ended range: any count of 10000 or more gives Captain.
            if (playerData.totalChests > 9999) { strRank = "Captain"; imagePath = "Assets/captain.png"; }

            // Twelve equal star rows, one for each row index 0 to 11 used below, and three
            // auto-width columns sized to their widest child.
            Grid topGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // Row 0 has the caption in column 0, the rank title in column 1 and the tappable rank
            // image in column 2. Every later row puts its caption in column 1 and its value in
            // column 2.
            topGrid.Children.Add(new Label { Text = "Rank:", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 0, 0);
            topGrid.Children.Add(new Label { Text = strRank, TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 0);
            var rankImage = new Image()
            {
                Source = imagePath,
                HeightRequest = 60
            };
            // The command starts a modal push of a new Ranks page on each single tap; the lambda
            // does not wait for the navigation task to finish.
            rankImage.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Navigation.PushModalAsync(new Ranks())),
                NumberOfTapsRequired = 1
            });
            topGrid.Children.Add(rankImage, 2, 0);
            // Rows 1 and 2 have no icon, so column 0 stays empty there.
            topGrid.Children.Add(new Label { Text = "Total Games Played", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 1);
            topGrid.Children.Add(new Label { Text = playerData.totalGames.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 1);
            topGrid.Children.Add(new Label { Text = "Total Games Won", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 2);
            topGrid.Children.Add(new Label { Text = playerData.totalGamesWon.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 2);
            // Rows 3 to 11 each pair an icon with a caption and a count. The display order here
            // (chests, crabs, bombs, shovels, anchors, pyramids, elvi, grails, UFOs) differs from
            // the order LoadPlayerData reads the keys, so row indexes do not follow that method.
            topGrid.Children.Add(new Image { Source = "treasure.png", HeightRequest=60 }, 0, 3);
            topGrid.Children.Add(new Label { Text = "Total Chests", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 3);
            topGrid.Children.Add(new Label { Text = playerData.totalChests.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 3);
            topGrid.Children.Add(new Image { Source = "crab.png", HeightRequest=60 }, 0, 4);
            topGrid.Children.Add(new Label { Text = "Total Crabs", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 4);
            topGrid.Children.Add(new Label { Text = playerData.totalCrabs.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 4);
            topGrid.Children.Add(new Image { Source = "bomb.png", HeightRequest=60 }, 0, 5);
            topGrid.Children.Add(new Label { Text = "Total Bombs Found", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 5);
            topGrid.Children.Add(new Label { Text = playerData.totalBombs.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 5);
            topGrid.Children.Add(new Image { Source = "shovel.png", HeightRequest=60 }, 0, 6);
            topGrid.Children.Add(new Label { Text = "Total Shovels Found", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 6);
            topGrid.Children.Add(new Label { Text = playerData.totalShovels.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 6);
            topGrid.Children.Add(new Image { Source = "anchor_icon.png", HeightRequest=60 }, 0, 7);
            topGrid.Children.Add(new Label { Text = "Total Anchors", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 7);
            topGrid.Children.Add(new Label { Text = playerData.totalAnchors.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 7);
            topGrid.Children.Add(new Image { Source = "pyramid.png", HeightRequest=60 }, 0, 8);
            topGrid.Children.Add(new Label { Text = "Total Pyramids", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 8);
            topGrid.Children.Add(new Label { Text = playerData.totalPyramids.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 8);
            topGrid.Children.Add(new Image { Source = "elvis.png", HeightRequest=60 }, 0, 9);
            topGrid.Children.Add(new Label { Text = "Total Elvi", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 9);
            topGrid.Children.Add(new Label { Text = playerData.totalElvi.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 9);
            topGrid.Children.Add(new Image { Source = "holygrail.png", HeightRequest=60 }, 0, 10);
            topGrid.Children.Add(new Label { Text = "Total Holy Grails", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 10);
            topGrid.Children.Add(new Label { Text = playerData.totalHolyGrails.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 10);
            topGrid.Children.Add(new Image { Source = "ufo.png", HeightRequest=60 }, 0, 11);
            topGrid.Children.Add(new Label { Text = "Total UFOs", TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 1, 11);
            topGrid.Children.Add(new Label { Text = playerData.totalUFOs.ToString(), TextColor=Color.White, FontSize=Device.GetNamedSize(NamedSize.Large, typeof(Label)) }, 2, 11);

            // The page title sits above the grid in a vertical stack; the black background is what
            // makes the white text on every label readable.
            Content = new StackLayout
            {
                BackgroundColor=Color.Black,
                Children =
                {
                    new Label
                    {
                        TextColor = Color.White,
                        Text = "Me History",
                        FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                        HorizontalOptions=LayoutOptions.CenterAndExpand
                    },
                    topGrid
                }
            };
        }

        /// <summary>
        /// Builds a new PlayerData and assigns it to the field before filling it. Each call
        /// therefore replaces the previous instance and rereads every value from the property
        /// store.
        /// </summary>
        public PlayerData LoadPlayerData()
        {
            playerData = new PlayerData();

            // The same steps repeat for all 17 keys: if the key is missing, store a default and
            // start a save without waiting for it, then read the value. On an empty store one call
            // starts 17 separate saves. Email and username are read with ToString, so a stored
            // value of another type is turned into its text form.
            if (!gameSettings.ContainsKey("email")) { gameSettings["email"] = ""; Application.Current.SavePropertiesAsync(); }
            playerData.email = gameSettings["email"].ToString();

            if (!gameSettings.ContainsKey("username")) { gameSettings["username"] = ""; Application.Current.SavePropertiesAsync(); }
            playerData.username = gameSettings["username"].ToString();

            // Convert.ToInt32 accepts a stored int, another numeric type or a numeric string. A
            // non-numeric string throws FormatException, and a value outside the int range throws
            // OverflowException, which would abort the page constructor.
            if (!gameSettings.ContainsKey("totalGames")) { gameSettings["totalGames"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalGames = Convert.ToInt32(gameSettings["totalGames"]);

            if (!gameSettings.ContainsKey("totalGamesWon")) { gameSettings["totalGamesWon"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalGamesWon = Convert.ToInt32(gameSettings["totalGamesWon"]);

            // The constructor's rank choice depends on this value.
            if (!gameSettings.ContainsKey("totalChests")) { gameSettings["totalChests"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalChests = Convert.ToInt32(gameSettings["totalChests"]);

            if (!gameSettings.ContainsKey("totalCrabs")) { gameSettings["totalCrabs"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalCrabs = Convert.ToInt32(gameSettings["totalCrabs"]);

            if (!gameSettings.ContainsKey("totalAnchors")) { gameSettings["totalAnchors"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalAnchors = Convert.ToInt32(gameSettings["totalAnchors"]);

            if (!gameSettings.ContainsKey("totalPyramids")) { gameSettings["totalPyramids"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalPyramids = Convert.ToInt32(gameSettings["totalPyramids"]);

            if (!gameSettings.ContainsKey("totalElvi")) { gameSettings["totalElvi"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalElvi = Convert.ToInt32(gameSettings["totalElvi"]);

            if (!gameSettings.ContainsKey("totalBombs")) { gameSettings["totalBombs"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalBombs = Convert.ToInt32(gameSettings["totalBombs"]);

            if (!gameSettings.ContainsKey("totalShovels")) { gameSettings["totalShovels"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalShovels = Convert.ToInt32(gameSettings["totalShovels"]);

            if (!gameSettings.ContainsKey("totalUFOs")) { gameSettings["totalUFOs"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalUFOs = Convert.ToInt32(gameSettings["totalUFOs"]);

            if (!gameSettings.ContainsKey("totalHolyGrails")) { gameSettings["totalHolyGrails"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.totalHolyGrails = Convert.ToInt32(gameSettings["totalHolyGrails"]);

            // These two counts are loaded into PlayerData but are not shown anywhere on this page.
            if (!gameSettings.ContainsKey("currentBombs")) { gameSettings["currentBombs"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.currentBombs = Convert.ToInt32(gameSettings["currentBombs"]);

            if (!gameSettings.ContainsKey("currentShovels")) { gameSettings["currentShovels"] = 0; Application.Current.SavePropertiesAsync(); }
            playerData.currentShovels = Convert.ToInt32(gameSettings["currentShovels"]);

            // The two flags default to false. Convert.ToBoolean accepts a stored bool or a
            // "True"/"False" string in any letter case; any other string throws FormatException.
            if (!gameSettings.ContainsKey("hasSeenBombInstructions")) { gameSettings["hasSeenBombInstructions"] = false; Application.Current.SavePropertiesAsync(); }
            playerData.hasSeenBombInstructions = Convert.ToBoolean(gameSettings["hasSeenBombInstructions"]);

            if (!gameSettings.ContainsKey("hasSeenShovelInstructions")) { gameSettings["hasSeenShovelInstructions"] = false; Application.Current.SavePropertiesAsync(); }
            playerData.hasSeenShovelInstructions = Convert.ToBoolean(gameSettings["hasSeenShovelInstructions"]);

            // Returns the same object that was just stored in the playerData field.
            return playerData;
        }

    }
    /// <summary>
    /// A plain holder of counters, the two account strings and instruction flags. It contains no
    /// logic, so every value in it comes from whoever fills it, here LoadPlayerData.
    /// </summary>
    public class PlayerData
    {
        public int totalGames { get; set; }
        public int totalGamesWon { get; set; }
        public int totalChests { get; set; }
        public int totalCrabs { get; set; }
        public int totalAnchors { get; set; }
        public int totalPyramids { get; set; }
        public int totalElvi { get; set; }
        public int totalBombs { get; set; }
        public int totalShovels { get; set; }
        public int totalUFOs { get; set; }
        public int totalHolyGrails { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public int currentBombs { get; set; }
        public int currentShovels { get; set; }
        public bool hasSeenBombInstructions { get; set; }
        public bool hasSeenShovelInstructions { get; set; }
        /// <summary>
        /// LoadPlayerData neither reads nor sets this flag or firstTimeShovel, so on an instance it
        /// fills they keep the bool default of false.
        /// </summary>
        public bool firstTimeBomb { get; set; }
        public bool firstTimeShovel { get; set; }
    }
}
