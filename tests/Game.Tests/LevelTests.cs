/*
 * Drives whole game sessions from the menu into a level and checks a new game, slot progress, the
 * day's end save, notes, panel fades and the back button. A test starts either from a fresh
 * GameRun or from DayTests.Level. Reload restarts on the same folder and loads again, so only what
 * was saved survives. GameRun reads values from the live Databox tables, while Runtime lists the
 * ten tables saved for each slot.
 */
using System.IO;
using System.Linq;
using ChartUtil.Demo;
using Databox;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Notes and Load are complete click commands for the notes button and the menu's load
        /// button.
        /// </summary>
        const string GM = "GameManager/", Notes = "call GameManager/ButtonBarRoot/notesButton Button onClick", Load = "call GameManager/menuPanel/loadGameButton Button onClick";
        /// <summary>
        /// Each table is saved as its name plus the slot number plus ".json", for example
        /// GameState0.json for slot 0.
        /// </summary>
        static readonly string[] Runtime = { "ChallengeBank", "FacilitySlots", "FactorySlots", "GameState", "LandProperties", "LeafProperties",
            "PlantProperties", "Sales", "MonthlySales", "StoreBank" };

        /// <summary>
        /// Turns a path under GameManager into a button click command.
        /// </summary>
        static string Click(string path) { return "call " + GM + path + " Button onClick"; }
        static float Alpha(GameRun run, string path) { return run.Get<CanvasGroup>(GM + path).alpha; }
        static int Money(GameRun run) { return run.Int("GameState", "globals", "money"); }
        /// <summary>
        /// Restart keeps the folder, so the load reads what the last save wrote. Anything changed
        /// only in memory since then is gone.
        /// </summary>
        static GameRun Reload(GameRun run) { return run.Restart().Do("wait 2", Load, "wait 10"); }

        /// <summary>
        /// Three seconds after the skip, all ten slot-0 files exist while the loader is still
        /// showing. Seven seconds later the tutorial level is up.
        /// </summary>
        [Fact]
        public void ANewGameLoadsTheTutorialLevelAndSavesItUnderItsSlot()
        {
            using var run = new GameRun().Do("wait 2", "call GameManager/menuPanel/newGameButton Button onClick", "wait 1", "call GameManager/_buttons/skipButton Button onClick", "wait 3");
            Assert.Equal("level", EngineLoop.activeScene);
            Assert.True(run.Obj(GM + "canvasLoader").activeSelf);
            // The table name is passed as the message, so a failure names the missing file.
            Assert.All(Runtime, db => Assert.True(File.Exists(Path.Combine(run.Folder, db + "0.json")), db));
            run.Do("wait 7");
            Assert.False(run.Obj(GM + "canvasLoader").activeSelf);
            Assert.Equal("5000", run.Text(GM + "money"));
            Assert.Equal("Beginner", run.Text(GM + "level"));
            Assert.Equal("Plucking", run.Get<BarButton>(GM + "ButtonBarRoot/buttonBars2").panelName);
            Assert.Equal(1, Alpha(run, "tutorialPanel"));
            Assert.Equal(0, Alpha(run, "levelUpPanel"));
            Assert.Equal(run.Str("UILocalizedStatic", "tutorial1", "english"), run.Text(GM + "speechText"));
            Assert.True(run.Obj(GM + "skipTutorialButton").activeSelf);
            // The day progress button is not interactable at the start of the tutorial.
            Assert.False(run.Get<Button>(GM + "_topBarMiddlePanel/dayProgressButton").interactable);
            // A new game records progress 1, unlike the 3 or 7 that SavedGame writes.
            Assert.Equal(1, run.Int("GameData", "runtimeData", "gameProgress0"));
            run.Clean();
        }

        [Fact]
        public void TheSlotsProgressPicksTheSandboxTheSavedGameOrTheThirdLevel()
        {
            // The setup turns demo mode off for this session. Slot 2 is named in the name panel
            // and loaded straight away.
            using var run = new GameRun("menu", r => Assets.Settings.demo = false).Do("wait 2", "call GameManager/menuPanel/Sandboxbutton Button onClick",
                "call GameManager/newGamePanel/newGameSlots2 Button onClick", "type GameManager/EnterSlotNamePanel/_nameInput Nilgiri",
                "call GameManager/EnterSlotNamePanel/saveNameButton Button onClick", "call GameManager/loadGamePanel/loadGameSlots2 Button onClick", "wait 11");
            Assert.True(File.Exists(Path.Combine(run.Folder, "GameState2.json")));
            // The sandbox slot records progress 101 and starts at level 3 with the tutorial
            // recommendation showing.
            Assert.Equal(101, run.Int("GameData", "runtimeData", "gameProgress2"));
            Assert.Equal(3, run.Int("GameState", "globals", "level"));
            Assert.True(run.Get<LeafLoop>("GameManager").level3);
            Assert.False(run.Obj(GM + "Shed1Level").activeSelf);
            Assert.False(run.Obj(GM + "levelNo").activeSelf);
            Assert.Equal(0, Alpha(run, "tutorialPanel"));
            Assert.True(run.Obj(GM + "tutRecommendMessage").activeSelf);
            Assert.Equal(run.Str("UILocalizedStatic", "UI_502", "english"), run.Text(GM + "tutRecommendMessage"));
            // The money after one day is kept to compare against each later load of the slot.
            run.Do(DayTests.Day).Clean();
            int money = Money(run);

            // Restart does not clear SteamUserStats.Achieved, only the GameRun constructor does,
            // so the "tutorial" entry added here stays for the rest of this test.
            run.Restart(setup: r => { Assets.Settings.demo = false; Steamworks.SteamUserStats.Achieved.Add("tutorial"); })
                .Do("wait 2", Load, "call GameManager/loadGamePanel/loadGameSlots2 Button onClick", "wait 11");
            Assert.Equal(money, Money(run));
            Assert.False(run.Obj(GM + "tutRecommendMessage").activeSelf);
            // Writing progress 7 into GameData and saving it means the next load reads 7 for slot
            // 2.
            run.Db("GameData").SetData("GameData", "runtimeData", "gameProgress2", new IntType(7));
            run.Db("GameData").SaveDatabase("GameData");

            run.Restart(setup: r => Assets.Settings.demo = false).Do("wait 2", Load, "call GameManager/loadGamePanel/loadGameSlots2 Button onClick", "wait 11");
            Assert.Equal(7, run.Int("GameData", "runtimeData", "gameProgress2"));
            Assert.Equal(money, Money(run));
            Assert.True(run.Get<LeafLoop>("GameManager").level3);
            Assert.False(run.Obj(GM + "Shed1Level").activeSelf);
            // At progress 7 the level number is shown, while at 101 it was hidden.
            Assert.True(run.Obj(GM + "levelNo").activeSelf);
            Assert.False(run.Obj(GM + "level0_2BG").activeSelf);
            run.Clean();
        }

        /// <summary>
        /// Changes made before the day ends are kept by its save. Changes made after it are lost on
        /// reload.
        /// </summary>
        [Fact]
        public void ADaysEndSavesTheSlotAndItsLoadGivesTheGameBackWhileWhatFollowsIsLost()
        {
            using var run = DayTests.Level();
            run.Do("call GameManager/farmlandRoot/land2 LandSelectButton LandButton", Click("panelRoot/landPanel/landBuyPanel/landBuyButton"));
            var leaves = run.Db("LeafProperties");
            // leafCollection3 is created only in memory from leafCollection0, so it can reach the
            // file only through the day's end save.
            leaves.RegisterToDatabase(leaves, "LeafProperties", "leafCollection0", "leafCollection3");
            leaves.SetData("LeafProperties", "leafCollection3", "kgs", new FloatType(12.5f));
            leaves.SetData("LeafProperties", "leafCollection3", "ready", new BoolType(true));
            run.Do(DayTests.Day);
            // The saving indicator shows right after the day ends and is gone a second later.
            Assert.True(run.Obj(GM + "saving").activeSelf);
            run.Do("wait 1");
            Assert.False(run.Obj(GM + "saving").activeSelf);
            int money = Money(run);
            Assert.Equal("Jan, Week 2, 2022", run.Text(GM + "_currentDate"));
            // Plucking on land1 after the save spends money, and the reload must undo that.
            run.Do("call GameManager/farmlandRoot/land1 LandSelectButton LandButton", "call GameManager/panelRoot/pluckingPanel/pluckingPanel/leafButton1 Button onClick");
            Assert.NotEqual(money, Money(run));

            // Clean runs straight after the reload, so an error raised while loading fails before
            // the value checks.
            Reload(run).Clean();
            Assert.Equal(money, Money(run));
            Assert.Equal(money.ToString(), run.Text(GM + "money"));
            Assert.Equal("Jan, Week 2, 2022", run.Text(GM + "_currentDate"));
            Assert.True(run.Bool("LandProperties", "land2", "bought"));
            // pluckingActive is false again, so the plucking started after the save was lost.
            Assert.False(run.Bool("PlantProperties", "farm1", "pluckingActive"));
            Assert.True(run.Obj(GM + "holdingAreaRoot/holdingArea2/full").activeSelf);
            // The added batch shows in holding area 2, which displays leafCollection3.
            Assert.Equal("12.5 kg", run.Get<TMPro.TextMeshPro>(GM + "holdingAreaRoot/holdingArea2/kgs").text);
            Assert.Equal(0, Alpha(run, "tutorialPanel"));
        }

        [Fact]
        public void ASavedFieldBeingReplantedLoadsWithTheRestOfTheFarm()
        {
            using var run = DayTests.Level().Do(DayTests.Day);
            var land = run.Db("LandProperties");
            land.SetData("LandProperties", "land1", "hasFarm", new BoolType(false));
            land.SetData("LandProperties", "land1", "busy", new IntType(3));
            land.SetData("LandProperties", "land1", "treatmendID", new IntType(10));
            // The edits are saved under the slot-0 file name, so Reload reads them from disk
            // rather than the game writing them.
            land.SaveDatabase("LandProperties0");
            Reload(run).Clean();
            Assert.True(run.Obj(GM + "farmlandRoot/land1/TreatmentRoot").activeSelf);
            Assert.True(run.Obj(GM + "farmlandRoot/land3/level").activeSelf);
            // The money is compared as shown text right after the reload.
            Assert.Equal("4940", run.Text(GM + "money"));
        }

        [Fact]
        public void NotesAreKeptWithTheGameAndWhatIsNotSavedIsDropped()
        {
            using var run = DayTests.Level().Do(Click("processButton"));
            // The notes button can be used while the process panel is open, and opening notes
            // closes that panel.
            Assert.True(run.Get<Button>(GM + "ButtonBarRoot/notesButton").interactable);
            run.Do(Notes);
            Assert.Equal(1, Alpha(run, "_notesPanel"));
            Assert.Equal(0, Alpha(run, "processPanel"));
            run.Do("type GameManager/_notesPanel/_input Buy field 2 before the rains", Click("_notesPanel/_saveAndClose"));
            Assert.Equal(0, Alpha(run, "_notesPanel"));
            // Save and close writes the text into GameData's runtimeData notes.
            Assert.Equal("Buy field 2 before the rains", run.Str("GameData", "runtimeData", "notes"));

            // Clicking another panel's button closes the notes without saving what was typed.
            run.Do(Notes, "type GameManager/_notesPanel/_input Sell it all", Click("processButton"));
            Assert.Equal(0, Alpha(run, "_notesPanel"));
            run.Do(Notes);
            Assert.Equal("Buy field 2 before the rains", run.Get<TMPro.TMP_InputField>(GM + "_notesPanel/_input").text);
            // The saved note survives a reload, while the unsaved text does not come back.
            Reload(run).Do(Notes).Clean();
            Assert.Equal("Buy field 2 before the rains", run.Get<TMPro.TMP_InputField>(GM + "_notesPanel/_input").text);
        }

        [Fact]
        public void PanelsOpenOneAtATimeWhileWarningsMessagesAndTooltipsFade()
        {
            // Opening bar 9 and then bar 3 leaves only the plant care panel open.
            using var run = DayTests.Level().Do(Click("ButtonBarRoot/buttonBars9"), Click("ButtonBarRoot/buttonBars3"));
            Assert.Equal(1, Alpha(run, "panelRoot/plantManagePanel"));
            Assert.Equal(0, Alpha(run, "panelRoot/landPanel"));
            Assert.Equal(0, Alpha(run, "panelRoot/ordersTabPanel"));
            Assert.Equal("Plant Care", run.Text("panelTitle"));
            run.Do(Click("processButton"));
            Assert.Equal(1, Alpha(run, "processPanel"));
            run.Do(Click("processPanel/processCloseButton"));
            Assert.Equal(0, Alpha(run, "processPanel"));

            // The tooltip appears between 0.9 s and 1.1 s after hover in.
            run.Do("call GameManager/money HoverButton HoverIn", "wait 0.9");
            Assert.Equal(0, Alpha(run, "hover2"));
            run.Do("wait 0.2");
            Assert.Equal(1, Alpha(run, "hover2"));
            Assert.Equal("Your money.", run.Text(GM + "hover2/hover2Text"));
            // A 0.5 s hover on the day button shows nothing, and after hover out both tooltips are
            // hidden.
            run.Do("call GameManager/money HoverButton HoverOut", "call GameManager/_topBarMiddlePanel/dayProgressButton HoverButton HoverIn", "wait 0.5",
                "call GameManager/_topBarMiddlePanel/dayProgressButton HoverButton HoverOut", "wait 1");
            Assert.Equal(0, Alpha(run, "hover1"));
            Assert.Equal(0, Alpha(run, "hover2"));

            DayTests.Set(run, "GameState", "globals", "money", new IntType(1000));
            run.Do("call GameManager/farmlandRoot/land2 LandSelectButton LandButton");
            // With 1000 money every one of the six buy clicks fails, yet the message root ends
            // with 5 children, not 6.
            for (int i = 0; i < 6; i++) run.Do(Click("panelRoot/landPanel/landBuyPanel/landBuyButton"));
            Assert.Equal(1, Alpha(run, "warningBox"));
            Assert.Equal("Not enough money.", run.Text(GM + "warningBox/messageText"));
            Assert.True(run.Obj(GM + "warningTitle").activeSelf);
            Assert.Equal(5, run.Obj(GM + "warningMessageRoot").transform.childCount);
            Assert.False(run.Bool("LandProperties", "land2", "bought"));
            // Moving to the next day while the warning is up brings up a message box on top of it.
            run.Do("wait 1", DayTests.Next);
            Assert.Equal(1, Alpha(run, "messageBox"));
            Assert.Equal("The factory day was skipped.", run.Text(GM + "messageBox/messageText"));
            // The warning fades within 1.1 s, while the message box is still showing. The message
            // box fades a second later.
            run.Do("wait 1.1");
            Assert.Equal(0, Alpha(run, "warningBox"));
            Assert.Equal(1, Alpha(run, "messageBox"));
            run.Do("wait 1");
            Assert.Equal(0, Alpha(run, "messageBox"));
            run.Clean();
        }

        [Fact]
        public void BackToTheMenuAsksFirstDuringTheFactoryDayAndTheGameGoesOnFromItsSave()
        {
            // Three seconds after Next the factory day is running. Back then opens a confirm panel
            // and pauses the game instead of leaving the level.
            using var run = DayTests.Level().Do(DayTests.Day).Do(DayTests.Next, "wait 3", Click("backButton"));
            Assert.Equal("level", EngineLoop.activeScene);
            Assert.True(run.Obj(GM + "_backPanel").activeSelf);
            Assert.False(run.Get<LeafLoop>("GameManager").playing);
            run.Do(Click("_backPanel/continueButton"));
            Assert.False(run.Obj(GM + "_backPanel").activeSelf);
            Assert.True(run.Get<LeafLoop>("GameManager").playing);
            // Quitting from the confirm panel reaches the menu within a second.
            run.Do(Click("backButton"), Click("_backPanel/quitButton"), "wait 1");
            Assert.Equal("menu", EngineLoop.activeScene);

            // Loading from the menu without a restart resumes from the day's end save, which is
            // why the date reads Week 2.
            run.Do(Load, "wait 10").Clean();
            Assert.Equal("level", EngineLoop.activeScene);
            Assert.Equal("Jan, Week 2, 2022", run.Text(GM + "_currentDate"));
            Assert.Equal(0, Alpha(run, "tutorialPanel"));
            // demoCounter is set to 95 before a day ends. The demo panel's menu button then leaves
            // the level between 0.5 s and 1.1 s later.
            DayTests.Set(run, "GameData", "runtimeData", "demoCounter", new IntType(95));
            run.Do(DayTests.Day).Do(Click("demoPanel/menuButton"), "wait 0.5");
            Assert.Equal("level", EngineLoop.activeScene);
            run.Do("wait 0.6");
            Assert.Equal("menu", EngineLoop.activeScene);
        }
    }
}
