/*
 * Runs a treasure-digging game on a grid of fifteen image boxes, numbered 1 to 15 by their
 * AutomationIds, and keeps the player's lifetime totals and tool inventory in
 * Application.Current.Properties. The constructor loads stored values through LoadPlayerData and
 * starts a game with NewGame, which hides a round-dependent number of treasure boxes and one
 * artifact position. Taps go to BoxTapped, which reveals a chest, artifact or crab, or spends a
 * bomb or shovel that UseBomb or UseShovel armed first. Three chests call Won, which raises the
 * round, and five crabs call Lost, which sets it back to 1; both reset the grid and call NewGame.
 * Each SaveSettings call writes one key and then rebuilds playerData from the store, so later
 * reads of playerData see the saved values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Plugin.SimpleAudioPlayer;

namespace SyteMex
{
	public partial class MainPage : ContentPage
	{
		/// <summary>
		/// Snapshot of the stored properties; SaveSettings replaces it after each write, and
		/// BoxTapped reads its counts to compute the next saved totals and tool counts.
		/// </summary>
		public PlayerData playerData;
		/// <summary>
		/// Current round, starting at 1; it sets how many treasure boxes NewGame hides. Won adds 1
		/// and Lost sets it back to 1. It is not stored, so a new page starts at round 1.
		/// </summary>
		public int round = 1;
		/// <summary>
		/// The same dictionary as Application.Current.Properties, so writes here are what
		/// SavePropertiesAsync persists.
		/// </summary>
		public IDictionary<string, object> gameSettings = Application.Current.Properties;
		/// <summary>
		/// Scratch index into availableFields for the latest random draw.
		/// </summary>
		public int index;
		/// <summary>
		/// treasure1 to treasure11 hold the box numbers NewGame draws, in order; -1 means no box
		/// was drawn for that slot in this game. treasureChests holds the same numbers and is what
		/// BoxTapped checks.
		/// </summary>
		public int treasure1 = -1;
		public int treasure2 = -1;
		public int treasure3 = -1;
		public int treasure4 = -1;
		public int treasure5 = -1;
		public int treasure6 = -1;
		public int treasure7 = -1;
		public int treasure8 = -1;
		public int treasure9 = -1;
		public int treasure10 = -1;
		public int treasure11 = -1;
		/// <summary>
		/// Box number from 1 to 15 picked by NewGame; it shows an artifact only when it is also a
		/// treasure box, because BoxTapped checks treasureChests first.
		/// </summary>
		public int artifact = -1;
		public int which_artifact = -1;
		/// <summary>
		/// Tool inventory shown in the cargo labels, loaded from the store and saved after each
		/// change.
		/// </summary>
		public int currentBombs;
		public int currentShovels;
		public int totalGames;
		public int totalGamesWon;
		public int totalGamesLost;
		public int highestRound;
		public int totalChests;
		public int totalCrabs;
		public int totalBombs;
		public int totalShovels;
		public int totalAnchors;
		public int totalElvi;
		public int totalPyramids;
		public int totalHolyGrails;
		public int totalUfos;
		/// <summary>
		/// Set once the arming alert for that tool has been shown, and stored, so the alert appears
		/// only while the stored value is still false.
		/// </summary>
		public bool hasSeenBombInstructions;
		public bool hasSeenShovelInstructions;
		/// <summary>
		/// True until a bomb or shovel is first dug up as an artifact; LoadPlayerData seeds a
		/// missing key as true.
		/// </summary>
		public bool firstTimeBomb;
		public bool firstTimeShovel;
		/// <summary>
		/// Crabs and chests revealed in the current game; NewGame zeroes them, five crabs lose and
		/// three chests win.
		/// </summary>
		public int crab_count;
		public int treasure_count;
		public Random random;
		/// <summary>
		/// Box numbers not yet drawn as treasure; NewGame removes one entry per draw.
		/// </summary>
		public int[] availableFields;
		public List<int> treasureChests;
		/// <summary>
		/// Box numbers already dug or bombed this game; BoxTapped does not dig a box that is in
		/// this list.
		/// </summary>
		public List<int> selectedPositions;
		/// <summary>
		/// Set by UseBomb or UseShovel, and cleared when the tool is spent or its button is tapped
		/// again; BoxTapped checks the bomb flag before the shovel flag.
		/// </summary>
		public bool isBombActive;
		public bool isShovelActive;

		/// <summary>
		/// Loads the stored data, copies it into fields, shows the tool counts and starts the first
		/// game. InitializeComponent has to run first, because it creates the named labels and
		/// boxes used below.
		/// </summary>
		public MainPage()
		{
			InitializeComponent();

			playerData = LoadPlayerData();
			totalGames = playerData.totalGames;
			totalAnchors = playerData.totalAnchors;
			totalBombs = playerData.totalBombs;
			totalChests = playerData.totalChests;
			totalCrabs = playerData.totalCrabs;
			totalElvi = playerData.totalElvi;
			totalGamesWon = playerData.totalGamesWon;
			totalHolyGrails = playerData.totalHolyGrails;
			totalPyramids = playerData.totalPyramids;
			totalShovels = playerData.totalShovels;
			totalUfos = playerData.totalUFOs;
			currentBombs = playerData.currentBombs;
			currentShovels = playerData.currentShovels;
			hasSeenBombInstructions = playerData.hasSeenBombInstructions;
			hasSeenShovelInstructions = playerData.hasSeenShovelInstructions;
			firstTimeBomb = playerData.firstTimeBomb;
			firstTimeShovel = playerData.firstTimeShovel;

			bombcountlabel.Text = currentBombs.ToString();
			shovelcountlabel.Text = currentShovels.ToString();

			// NewGame counts this as a game played, so each time the page is built, 1 is added to
			// totalGames.
			NewGame();
		}
		/// <summary>
		/// Starts a game by counting it, clearing tool modes, counts and lists, and then drawing
		/// treasure boxes without repeats. It does not reset the box images; Won and Lost call
		/// resetGrid before it.
		/// </summary>
		public void NewGame()
		{
			totalGames++;
			SaveSettings("totalGames", totalGames);

			isBombActive = false;
			isShovelActive = false;

			treasureChests = new List<int>();
			selectedPositions = new List<int>();

			index = 0;
			crab_count = 0;
			treasure_count = 0;
			treasure1 = -1;
			treasure2 = -1;
			treasure3 = -1;
			treasure4 = -1;
			treasure5 = -1;
			treasure6 = -1;
			treasure7 = -1;
			treasure8 = -1;
			treasure9 = -1;
			treasure10 = -1;
			treasure11 = -1;
			artifact = -1;
			which_artifact = -1;
			

			// A new generator for each game; the artifact and every treasure draw come from it.
			random = new Random();

			availableFields = new int[15];

			//init available boxes
			for (int i = 0; i <= 14; i++)
			{
				// Stores i + 1, so each entry is a box number from 1 to 15 rather than an index.
				availableFields[i] = i + 1;
			}
			// Boxes are numbered 1..15, as their AutomationIds are.
			artifact = random.Next(1, 16);

			// Each draw takes a random index into the remaining array, records that box and
			// filters it out, so no box is drawn twice. For example, with 15 entries Next(15)
			// might give 4, which is box 5, and the array then holds 14 entries without 5.
			index = random.Next(availableFields.Length);
			treasureChests.Add(availableFields[index]);
			treasure1 = availableFields[index];
			availableFields = availableFields.Where(val => val != treasure1).ToArray();


			index = random.Next(availableFields.Length);
			treasureChests.Add(availableFields[index]);
			treasure2 = availableFields[index];
			availableFields = availableFields.Where(val => val != treasure2).ToArray();

			index = random.Next(availableFields.Length);
			treasureChests.Add(availableFields[index]);
			treasure3 = availableFields[index];
			availableFields = availableFields.Where(val => val != treasure3).ToArray();

			// Three boxes are always drawn above, and the round adds more: 8 in round 1 (11 in
			// all), 6 in round 2 (9), 5 in round 3 (8), 4 in rounds 4 and 5 (7), 2 in rounds 6 and
			// 7 (5) and 1 from round 8 on (4). Every other box is a crab, so round 1 has only 4
			// crab boxes and cannot reach the 5 crabs that lose, while round 8 has 11.
			switch (round)
			{
				case 1:
					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure4 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure4).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure5 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure5).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure6 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure6).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure7 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure7).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure8 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure8).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure9 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure9).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure10 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure10).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure11 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure11).ToArray();
					break;
				case 2:
					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure4 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure4).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure5 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure5).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure6 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure6).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure7 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure7).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure8 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure8).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure9 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure9).ToArray();
					break;
				case 3:
					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure4 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure4).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure5 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure5).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure6 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure6).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure7 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure7).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure8 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure8).ToArray();
					break;
				case 4:
					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure4 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure4).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure5 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure5).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure6 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure6).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure7 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure7).ToArray();
					break;
				case 5:
					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure4 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure4).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure5 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure5).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure6 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure6).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure7 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure7).ToArray();
					break;
				case 6:
					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure4 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure4).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure5 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure5).ToArray();
					break;
				case 7:
					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure4 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure4).ToArray();

					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure5 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure5).ToArray();
					break;
				// From round 8 on only 4 treasure boxes exist; if the artifact lands on one of
				// them, 3 chests remain, which is exactly the number needed to win without a
				// shovel.
				default:
					index = random.Next(availableFields.Length);
					treasureChests.Add(availableFields[index]);
					treasure4 = availableFields[index];
					availableFields = availableFields.Where(val => val != treasure4).ToArray();
					break;
			}

			// Refreshes the labels, because Won may have changed the round and digs may have
			// changed the tool counts.
			RoundValue.Text = $"Round {round}";
			bombcountlabel.Text = currentBombs.ToString();
			shovelcountlabel.Text = currentShovels.ToString();
		}
		/// <summary>
		/// Tap handler for the bomb in the cargo. A second tap while armed cancels; otherwise it
		/// arms only when at least one bomb is held and outlines the grid. Shovel mode is left as
		/// it is, and if both are armed BoxTapped handles the bomb first.
		/// </summary>
		public void UseBomb(object sender, EventArgs e)
		{
			if(isBombActive)
			{
				isBombActive = false;
				removeGridHighlight();
				return;
			}
			if (currentBombs > 0)
			{
				isBombActive = true;
				highlightGrid();

				if(!hasSeenBombInstructions)
				{
					hasSeenBombInstructions = true;
					// Stored before the alert is shown, so later arming skips it.
					SaveSettings("hasSeenBombInstructions", true);

					DisplayAlert("Ahoy!", "Select a place to throw yer bomb!  If ye change yer mind, tap the bomb in yer cargo again.", "Aye aye!");
				}
			}
		}
		/// <summary>
		/// Outlines all fifteen box frames in black while a tool is armed; removeGridHighlight
		/// undoes this with transparent borders.
		/// </summary>
		private void highlightGrid()
		{
			box1Frame.BorderColor = Color.Black;
			box2Frame.BorderColor = Color.Black;
			box3Frame.BorderColor = Color.Black;
			box4Frame.BorderColor = Color.Black;
			box5Frame.BorderColor = Color.Black;
			box6Frame.BorderColor = Color.Black;
			box7Frame.BorderColor = Color.Black;
			box8Frame.BorderColor = Color.Black;
			box9Frame.BorderColor = Color.Black;
			box10Frame.BorderColor = Color.Black;
			box11Frame.BorderColor = Color.Black;
			box12Frame.BorderColor = Color.Black;
			box13Frame.BorderColor = Color.Black;
			box14Frame.BorderColor = Color.Black;
			box15Frame.BorderColor = Color.Black;
		}
		private void removeGridHighlight()
		{
			box1Frame.BorderColor = Color.Transparent;
			box2Frame.BorderColor = Color.Transparent;
			box3Frame.BorderColor = Color.Transparent;
			box4Frame.BorderColor = Color.Transparent;
			box5Frame.BorderColor = Color.Transparent;
			box6Frame.BorderColor = Color.Transparent;
			box7Frame.BorderColor = Color.Transparent;
			box8Frame.BorderColor = Color.Transparent;
			box9Frame.BorderColor = Color.Transparent;
			box10Frame.BorderColor = Color.Transparent;
			box11Frame.BorderColor = Color.Transparent;
			box12Frame.BorderColor = Color.Transparent;
			box13Frame.BorderColor = Color.Transparent;
			box14Frame.BorderColor = Color.Transparent;
			box15Frame.BorderColor = Color.Transparent;
		}
		/// <summary>
		/// Same toggle as UseBomb for the shovel: cancel if armed, otherwise arm only with at least
		/// one shovel held and show the alert once.
		/// </summary>
		public void UseShovel(object sender, EventArgs e)
		{
			if (isShovelActive)
			{
				isShovelActive = false;
				removeGridHighlight();
				return;
			}

			if (currentShovels > 0)
			{
				isShovelActive = true;
				highlightGrid();

				if (!hasSeenShovelInstructions)
				{
					hasSeenShovelInstructions = true;
					SaveSettings("hasSeenShovelInstructions", true);

					DisplayAlert("Ahoy!", "Select a place to dig fer treasure!  If ye change yer mind, tap the shovel in yer cargo again.", "Aye aye!");
				}
			}
		}
		/// <summary>
		/// Picks the image of the artifact found in the artifact box. BoxTapped matches on the
		/// returned file name to choose the sound, the stored total and any inventory change.
		/// </summary>
		public String CheckForArtifact()
		{
			// Uses its own generator rather than the field; the local which_artifact hides the
			// field of the same name.
			Random r = new Random();
			// Of the 13 outcomes, 5 give a bomb, 2 a shovel, 2 a holy grail and 1 each for the rest.
			int which_artifact = r.Next(13);

			string artifactImage = "";
			// The cases cover every value from 0 to 12, so each draw returns a file name.
			switch (which_artifact)
			{
				case 0:
					artifactImage = "pyramid.png";
					break;
				case 1:
				case 8:
				case 10:
				case 11:
				case 12:
					artifactImage = "bomb.png";
					break;
				case 2:
				case 9:
					artifactImage = "shovel.png";
					break;
				case 3:
				case 7:
					artifactImage = "holygrail.png";
					break;
				case 4:
					artifactImage = "elvis.png";
					break;
				case 5:
					artifactImage = "anchor_icon.png";
					break;
				case 6:
					artifactImage = "ufo.png";
					break;
			}
			return artifactImage;
		}
		/// <summary>
		/// Restores every box to the undug spot image at full opacity and scale, undoing both the
		/// grow animation of a dig and the fade of a bomb.
		/// </summary>
		public void resetGrid()
		{
			box1.Source = "spot.gif";
			box1.Opacity = 1.0;
			box1.Scale = 1.0;
			box2.Source = "spot.gif";
			box2.Opacity = 1.0;
			box2.Scale = 1.0;
			box3.Source = "spot.gif";
			box3.Opacity = 1.0;
			box3.Scale = 1.0;
			box4.Source = "spot.gif";
			box4.Opacity = 1.0;
			box4.Scale = 1.0;
			box5.Source = "spot.gif";
			box5.Opacity = 1.0;
			box5.Scale = 1.0;
			box6.Source = "spot.gif";
			box6.Opacity = 1.0;
			box6.Scale = 1.0;
			box7.Source = "spot.gif";
			box7.Opacity = 1.0;
			box7.Scale = 1.0;
			box8.Source = "spot.gif";
			box8.Opacity = 1.0;
			box8.Scale = 1.0;
			box9.Source = "spot.gif";
			box9.Opacity = 1.0;
			box9.Scale = 1.0;
			box10.Source = "spot.gif";
			box10.Opacity = 1.0;
			box10.Scale = 1.0;
			box11.Source = "spot.gif";
			box11.Opacity = 1.0;
			box11.Scale = 1.0;
			box12.Source = "spot.gif";
			box12.Opacity = 1.0;
			box12.Scale = 1.0;
			box13.Source = "spot.gif";
			box13.Opacity = 1.0;
			box13.Scale = 1.0;
			box14.Source = "spot.gif";
			box14.Opacity = 1.0;
			box14.Scale = 1.0;
			box15.Source = "spot.gif";
			box15.Opacity = 1.0;
			box15.Scale = 1.0;
		}
		/// <summary>
		/// Shows the win page and plays music without waiting for either, then moves to the next
		/// round, records the win and starts a new game behind the modal page.
		/// </summary>
		public void Won()
		{
            var song = CrossSimpleAudioPlayer.Current;
            Navigation.PushModalAsync(new WonPage());
            song.Load("hornpipe.mp3");
            song.Play();

			// Has to change before NewGame runs, because NewGame reads round to choose how many
			// treasure boxes to hide.
			round++;
			resetGrid();
			totalGamesWon++;
			SaveSettings("totalGamesWon", totalGamesWon);

			NewGame();
		}
		/// <summary>
		/// Shows the loss page, sets the round back to 1 before NewGame reads it, and clears the
		/// grid.
		/// </summary>
		public void Lost()
		{
			Navigation.PushModalAsync(new LostPage());

			round = 1;
			resetGrid();

			NewGame();
		}
		/// <summary>
		/// Handles a tap on a box. The box number comes from the image's AutomationId, so each box
		/// needs a numeric id; a non-numeric id makes Convert.ToInt32 throw. An armed bomb is
		/// handled first and returns; an armed shovel reveals a chest on an undug box; otherwise an
		/// undug box reveals a chest, artifact or crab, followed by the loss and win checks.
		/// </summary>
		private void BoxTapped(object sender, EventArgs e)
		{
			var song = CrossSimpleAudioPlayer.Current;

			String tappedBox = ((Image)sender).AutomationId;
			int boxNumber = Convert.ToInt32(tappedBox);

			Image imagebox = (Image)sender;
			// Shrinks the box to near zero so the ScaleTo below animates it popping back with the
			// revealed image; a dug box is left as it is unless a bomb is thrown at it.
			if (isBombActive || !selectedPositions.Contains(boxNumber))
				imagebox.Scale = 0.01;

			if(isBombActive)
			{
				// The bombed box is added even if it was never dug, so it cannot be dug later in
				// this game.
				selectedPositions.Add(boxNumber);
				//Bomb shots don't count, in case someone wants to drop it in an already dug up space
				isBombActive = false;
				// Starts from the stored count in playerData, which SaveSettings keeps equal to
				// the field; with 2 bombs this shows and stores 1.
				int newValue = playerData.currentBombs-1;
				currentBombs = newValue;
				removeGridHighlight();

				song.Load("bomb.mp3");
				song.Play();

				// Reads the file name of the image still showing, before puff.png replaces it.
				bool isCrab = ((FileImageSource)imagebox.Source).File == "crab.png";
				imagebox.Source = "puff.png";
				// Fades out over 1.5 seconds while the box stays at scale 0.01; resetGrid restores
				// both at the next game.
				imagebox.FadeTo(0.0, 1500);

				//Only a dug crab that still shows is destroyed and taken off the count
				if (isCrab)
					crab_count--;
				// No win or loss check follows a bomb.
				bombcountlabel.Text = newValue.ToString();
				SaveSettings("currentBombs", newValue);
				return;
			}

			if(!selectedPositions.Contains(boxNumber))
			{
				//shovels do count so check the active boolean first
				if (isShovelActive)
				{
					selectedPositions.Add(boxNumber);
					isShovelActive = false;
					// Same as the bomb: with 1 shovel stored, this shows and stores 0.
					int newValue = playerData.currentShovels - 1;
					currentShovels = newValue;
					removeGridHighlight();

					song.Load("treasure.mp3");
					song.Play();

					// Grows the shrunken box back to full size over half a second as the chest
					// image appears.
					imagebox.ScaleTo(1.0, 500, Easing.SpringOut);
					imagebox.Source = "treasure.png";

					// A shovel shows a chest on any undug box, even a crab or artifact box, and
					// counts toward the three needed, but does not raise totalChests.
					treasure_count++;
					shovelcountlabel.Text = newValue.ToString();
					SaveSettings("currentShovels", newValue);

					// Returns straight after Won, because NewGame has already started the next
					// game.
					if (treasure_count == 3)
					{
						Won();
						return;
					}
				}
				else
				{
					if (!selectedPositions.Contains(boxNumber))
					{
						selectedPositions.Add(boxNumber);
						String newimage = "treasure.png";
						// A box not in treasureChests is a crab.
						if (treasureChests.Contains(boxNumber))
						{
							// The artifact takes the place of the chest in that box, so that box
							// never adds to treasure_count.
							if (artifact == boxNumber)
							{
								newimage = CheckForArtifact();
							}

							// Only treasure.png counts toward winning; a found bomb or shovel goes
							// into the inventory, and the other artifacts only raise their
							// lifetime totals.
							switch (newimage)
							{
								case "bomb.png":
									song.Load("boing.mp3");
									song.Play();

									if (firstTimeBomb)
									{
										firstTimeBomb = false;
										SaveSettings("firstTimeBomb", false);

										DisplayAlert("Avast!", "Ye found a bomb! Use this to blow up a crab and get another chance! We'll stow that in yer inventory for use later!", "Back to game");
									}

									currentBombs++;
									bombcountlabel.Text = currentBombs.ToString();
									// Totals are computed from playerData, which SaveSettings
									// reloads after every write, so each find adds exactly 1 to
									// the stored value.
									SaveSettings("totalBombs", playerData.totalBombs + 1);

									SaveSettings("currentBombs", currentBombs);
									break;
								case "shovel.png":
									song.Load("boing.mp3");
									song.Play();

									if (firstTimeShovel)
									{
										firstTimeShovel = false;
										SaveSettings("firstTimeShovel", false);

										DisplayAlert("Shiver me timbers!", "Ye found a shovel! Use this to dig up a guaranteed chest! We'll stow that in yer inventory for use later!", "Back to game");
									}

									currentShovels++;
									SaveSettings("totalShovels", playerData.totalShovels + 1);
									SaveSettings("currentShovels", currentShovels);
									shovelcountlabel.Text = currentShovels.ToString();
									break;
								case "elvis.png":
									song.Load("elvis3.mp3");
									song.Play();

									SaveSettings("totalElvi", playerData.totalElvi + 1);
									break;
								case "pyramid.png":
									song.Load("pyramid.mp3");
									song.Play();

									SaveSettings("totalPyramids", playerData.totalPyramids + 1);
									break;
								case "ufo.png":
									song.Load("ufo.mp3");
									song.Play();

									SaveSettings("totalUFOs", playerData.totalUFOs + 1);
									break;
								case "holygrail.png":
									song.Load("holygrail.mp3");
									song.Play();

									SaveSettings("totalHolyGrails", playerData.totalHolyGrails + 1);
									break;
								case "anchor_icon.png":
									song.Load("anchor.mp3");
									song.Play();

									SaveSettings("totalAnchors", playerData.totalAnchors + 1);
									break;
								case "treasure.png":
									song.Load("treasure.mp3");
									song.Play();

									treasure_count++;
									SaveSettings("totalChests", playerData.totalChests + 1);
									break;
							}
							// ScaleTo starts the grow animation and the new image is set while it
							// runs.
							imagebox.ScaleTo(1.0, 500, Easing.SpringOut);
							imagebox.Source = newimage;
						}
						else
						{
							song.Load("crab.mp3");
							song.Play();

							imagebox.ScaleTo(1.0, 500, Easing.SpringOut);
							imagebox.Source = "crab.png";

							crab_count++;
							SaveSettings("totalCrabs", playerData.totalCrabs + 1);
						}
						// Runs only after a plain dig. After Lost, NewGame has zeroed
						// treasure_count, so the win check below cannot also fire on the same tap.
						if (crab_count == 5)
						{
							Lost();
						}
						if (treasure_count == 3)
						{
							Won();
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes one value into the shared properties, starts saving them without waiting, and
		/// reloads playerData so it matches. A missing key is first set to 0 and saved, then
		/// overwritten with the value.
		/// </summary>
		public void SaveSettings(String field, Object value)
		{
			if (!gameSettings.ContainsKey(field))
			{
				gameSettings[field] = 0;
				Application.Current.SavePropertiesAsync();
			}

			gameSettings[field] = value;
			Application.Current.SavePropertiesAsync();

			// Keeps playerData in step with the store; BoxTapped computes new totals and tool
			// counts from it.
			playerData = LoadPlayerData();
		}
		/// <summary>
		/// Builds a PlayerData from the properties, seeding each missing key with a default and
		/// saving it: empty strings for email and username, 0 for the counters, false for the
		/// instruction flags and true for the first-find flags. Numbers and flags are read through
		/// Convert.
		/// </summary>
		public PlayerData LoadPlayerData()
		{
			// The playerData field points at the new object from here on, while it is still being
			// filled.
			playerData = new PlayerData ();

			//player info
			if (!gameSettings.ContainsKey("email"))
			{
				gameSettings["email"] = "";
				Application.Current.SavePropertiesAsync();
			}
			playerData.email = gameSettings["email"].ToString();

			if (!gameSettings.ContainsKey("username"))
			{
				gameSettings["username"] = "";
				Application.Current.SavePropertiesAsync();
			}
			playerData.username = gameSettings["username"].ToString();

			if (!gameSettings.ContainsKey("totalGames"))
			{
				gameSettings["totalGames"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalGames = Convert.ToInt32(gameSettings["totalGames"]);

			if (!gameSettings.ContainsKey("totalGamesWon"))
			{
				gameSettings["totalGamesWon"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalGamesWon = Convert.ToInt32(gameSettings["totalGamesWon"]);

			if (!gameSettings.ContainsKey("totalChests"))
			{
				gameSettings["totalChests"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalChests = Convert.ToInt32(gameSettings["totalChests"]);

			if (!gameSettings.ContainsKey("totalCrabs"))
			{
				gameSettings["totalCrabs"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalCrabs = Convert.ToInt32(gameSettings["totalCrabs"]);

			if (!gameSettings.ContainsKey("totalAnchors"))
			{
				gameSettings["totalAnchors"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalAnchors = Convert.ToInt32(gameSettings["totalAnchors"]);

			if (!gameSettings.ContainsKey("totalPyramids"))
			{
				gameSettings["totalPyramids"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalPyramids = Convert.ToInt32(gameSettings["totalPyramids"]);

			if (!gameSettings.ContainsKey("totalElvi"))
			{
				gameSettings["totalElvi"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalElvi = Convert.ToInt32(gameSettings["totalElvi"]);

			if (!gameSettings.ContainsKey("totalBombs"))
			{
				gameSettings["totalBombs"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalBombs = Convert.ToInt32(gameSettings["totalBombs"]);

			if (!gameSettings.ContainsKey("totalShovels"))
			{
				gameSettings["totalShovels"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalShovels = Convert.ToInt32(gameSettings["totalShovels"]);

			if (!gameSettings.ContainsKey("totalUFOs"))
			{
				gameSettings["totalUFOs"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalUFOs = Convert.ToInt32(gameSettings["totalUFOs"]);

			if (!gameSettings.ContainsKey("totalHolyGrails"))
			{
				gameSettings["totalHolyGrails"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.totalHolyGrails = Convert.ToInt32(gameSettings["totalHolyGrails"]);

			if (!gameSettings.ContainsKey("currentBombs"))
			{
				gameSettings["currentBombs"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.currentBombs = Convert.ToInt32(gameSettings["currentBombs"]);

			if (!gameSettings.ContainsKey("currentShovels"))
			{
				gameSettings["currentShovels"] = 0;
				Application.Current.SavePropertiesAsync();
			}
			playerData.currentShovels = Convert.ToInt32(gameSettings["currentShovels"]);

			if(!gameSettings.ContainsKey("hasSeenBombInstructions"))
			{
				gameSettings["hasSeenBombInstructions"] = false;
				Application.Current.SavePropertiesAsync();
			}
			playerData.hasSeenBombInstructions = Convert.ToBoolean(gameSettings["hasSeenBombInstructions"]);

			if (!gameSettings.ContainsKey("hasSeenShovelInstructions"))
			{
				gameSettings["hasSeenShovelInstructions"] = false;
				Application.Current.SavePropertiesAsync();
			}
			playerData.hasSeenShovelInstructions = Convert.ToBoolean(gameSettings["hasSeenShovelInstructions"]);

			if (!gameSettings.ContainsKey("firstTimeBomb"))
			{
				// A player who has never found a bomb finds it for the first time.
				gameSettings["firstTimeBomb"] = true;
				Application.Current.SavePropertiesAsync();
			}
			playerData.firstTimeBomb = Convert.ToBoolean(gameSettings["firstTimeBomb"]);

			if (!gameSettings.ContainsKey("firstTimeShovel"))
			{
				// Same for the first shovel found.
				gameSettings["firstTimeShovel"] = true;
				Application.Current.SavePropertiesAsync();
			}
			playerData.firstTimeShovel = Convert.ToBoolean(gameSettings["firstTimeShovel"]);
			
			// Callers assign the result to playerData again, which is the same object the field
			// already holds.
			return playerData;
		}
	}
}
