/*
 * Checks how a game climbs its levels: Reach starts a new game from the menu, in the demo's slot 0
 * or in a named slot 1 of the full version, skips the first cutscene and the tutorial, then raises
 * the game one level at a time. Tests then change GameState fields with Set, play more days and
 * read the level-up panel, locked and unlocked buttons, the slot's gameProgress in GameData and
 * the achievements recorded through Steamworks. Day and Proceed are step lists handed to Do. Some
 * tests play single entries of Proceed so that the cut scene can be checked between the proceed
 * click and the skip.
 */
using System;
using Databox;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ProgressTests
    {
        const string GM = "GameManager/";
        /// <summary>A day from the morning: the farm's work, then the factory's, skipped and its leaves thrown away; the next
        /// morning begins with the check of the level's target.</summary>
        internal static readonly string[] Day = { "call GameManager/_topBarMiddlePanel/dayProgressButton Button onClick", "wait 3", "call GameManager/_topBarMiddlePanel/skipButton Button onClick", "wait 1" };
        /// <summary>
        /// Clicks proceed on the level panel, waits, skips the cut scene it opens and waits 6;
        /// entry 0 is the click, and entries 2 and 3 are the skip and the wait that follows it.
        /// </summary>
        static readonly string[] Proceed = { "call GameManager/newLevelUnlocked/proceedButton Button onClick", "wait 1", "call GameManager/_buttons/skipButton Button onClick", "wait 6" };

        /// <summary>A new game in the level (the demo's slot 0, or slot 1 of the full version), raised to the level by the
        /// game's own cheat codes (LevelLoader.skipL1..3), a day and the proceed button each.</summary>
        internal static GameRun Reach(int level, bool release = false)
        {
            // The setup sets demo to !release, so the default release=false plays the demo.
            var run = new GameRun("menu", r => Assets.Settings.demo = !release).Do("wait 2", "call GameManager/menuPanel/newGameButton Button onClick", "wait 1");
            // The full version needs a named slot that is then loaded; the demo's new-game button
            // enters the game without one.
            if (release)
                run.Do("call GameManager/newGamePanel/newGameSlots1 Button onClick", "type GameManager/EnterSlotNamePanel/_nameInput Assam",
                    "call GameManager/EnterSlotNamePanel/saveNameButton Button onClick", "call GameManager/loadGamePanel/loadGameSlots1 Button onClick", "wait 1");
            run.Do("call GameManager/_buttons/skipButton Button onClick", "wait 6", "call GameManager/skipTutorialButton Button onClick");
            // Runs skipL1 up to skipL{level}, each followed by a Day and Proceed; Reach(2), for
            // example, plays skipL1, Day, Proceed, skipL2, Day, Proceed, and Reach(0) stops at the
            // first level with no loop pass.
            for (int n = 1; n <= level; n++) run.Do("call GameManager LevelLoader skipL" + n).Do(Day).Do(Proceed);
            return run;
        }

        /// <summary>
        /// Changes one field through SetData without SaveDatabase; the tests read the change back
        /// within the same run.
        /// </summary>
        internal static void Set<T>(GameRun run, string db, string entry, string field, T value) where T : DataboxType
        {
            run.Db(db).SetData(db, entry, field, value);
        }

        /// <summary>
        /// True only when the level-unlocked panel's alpha is exactly 1.
        /// </summary>
        static bool Shown(GameRun run) { return run.Get<CanvasGroup>(GM + "newLevelUnlocked").alpha == 1; }

        [Fact]
        public void FourOrdersReachTheNextLevelWhoseCutSceneAndUnlocksFollowTheProceedButton()
        {
            using var run = Reach(0);
            Assert.Equal("Beginner", run.Text(GM + "levelUpPanel/_levelCurrentT"));
            Assert.Equal("Order #1", run.Text(GM + "levelUpPanel/_levelBarT"));
            Assert.False(run.Get<Button>(GM + "cultivarButton").interactable);
            Assert.True(run.Obj(GM + "cultivarButton/lock").activeSelf);
            Assert.False(run.Get<Button>(GM + "panelRoot/facilityPanel/catalogue/buttonParent/facility1").interactable);
            // The cheat and one day bring up the level panel. While it is shown, the next day and
            // the button bar go to Refused, gameProgress0 becomes 2 and the demo records no
            // achievement.
            run.Do("call GameManager LevelLoader skipL1").Do(Day);
            Assert.True(Shown(run));
            run.Refused(DayTests.Next).Refused("call GameManager/ButtonBarRoot/buttonBars8 Button onClick");
            Assert.True(run.Obj(GM + "level1Unlocked").activeSelf);
            Assert.False(run.Get<Button>(GM + "fieldNotes").interactable);
            Assert.Equal(2, run.Int("GameData", "runtimeData", "gameProgress0"));
            Assert.Empty(Steamworks.SteamUserStats.Achieved);

            // The proceed click alone opens cutscene2 and sets the level to 1; after the skip,
            // progress is 3, the money target shows and the cultivar button and facility1 are
            // unlocked.
            run.Do(Proceed[0], "wait 1");
            Assert.Equal("cutscene2", EngineLoop.activeScene);
            Assert.Equal(1, run.Int("GameState", "globals", "level"));
            run.Do(Proceed[2], Proceed[3]);
            Assert.Equal(3, run.Int("GameData", "runtimeData", "gameProgress0"));
            Assert.Equal("Grower", run.Text(GM + "levelUpPanel/_levelCurrentT"));
            Assert.Equal("Tea Maker", run.Text(GM + "levelUpPanel/_levelNextT"));
            Assert.Equal("Earn $4000 to reach the next level.", run.Text(GM + "levelUpPanel/_levelCurrentDetailsT"));
            Assert.Equal("$ 0", run.Text(GM + "levelUpPanel/_levelBarT"));
            Assert.True(run.Get<Button>(GM + "cultivarButton").interactable);
            Assert.False(run.Obj(GM + "cultivarButton/lock").activeSelf);
            Assert.False(run.Get<Button>(GM + "chemicalsButton").interactable);
            Assert.True(run.Obj(GM + "chemicalsButton/lock").activeSelf);
            Assert.True(run.Get<Button>(GM + "panelRoot/facilityPanel/catalogue/buttonParent/facility1").interactable);
            Assert.False(Shown(run));
            Assert.False(run.Obj(GM + "achievementsPanel/ticks1").activeSelf);
            run.Clean();
        }

        [Fact]
        public void EachLevelsTargetHoldsUntilItIsMetAndTheLastLevelOpensTheTeaHouse()
        {
            using var run = Reach(0);
            // An order count of 4 set by hand, without the cheat, still brings up no panel and
            // leaves progress at 1.
            Set(run, "GameState", "globals", "orderNo", new IntType(4));
            run.Do(Day);
            Assert.False(Shown(run));
            Assert.Equal(1, run.Int("GameData", "runtimeData", "gameProgress0"));
            run.Do("call GameManager LevelLoader skipL1").Do(Day).Do(Proceed);

            // A target of 3999 shows on the bar and fills the slider to 3999 / 4000 = 0.99975
            // without meeting the level.
            Set(run, "GameState", "globals", "targetMoney", new IntType(3999));
            run.Do(Day);
            Assert.False(Shown(run));
            Assert.Equal("$ 3999", run.Text(GM + "levelUpPanel/_levelBarT"));
            Assert.Equal(0.99975f, run.Get<Slider>(GM + "levelUpPanel/_levelProgressBar").value, 4);
            Set(run, "GameState", "globals", "money", new IntType(9000));
            Set(run, "GameState", "globals", "targetMoney", new IntType(4000));
            run.Do(Day);
            Assert.True(Shown(run));
            // 9000 minus 60 for the day's wages, minus the 4000 target, leaves 4940.
            Assert.Equal(9000 - 60 - 4000, run.Int("GameState", "globals", "money")); // a day's wages, then the level's target
            Assert.Equal(4, run.Int("GameData", "runtimeData", "gameProgress0"));
            run.Do(Proceed);
            Assert.Equal("Tea Maker", run.Text(GM + "levelUpPanel/_levelCurrentT"));
            Assert.True(run.Get<Button>(GM + "chemicalsButton").interactable);
            Assert.False(run.Obj(GM + "chemicalsButton/lock").activeSelf);

            // A rating of 1.9 does not meet this level's target, and holdingArea35 stays hidden.
            Set(run, "GameState", "globals", "avgRating", new FloatType(1.9f));
            run.Do(Day);
            Assert.False(Shown(run));
            Assert.Equal("1.9 Stars", run.Text(GM + "levelUpPanel/_levelBarT"));
            Assert.False(run.Obj(GM + "factoryRoot/holdingArea35").activeSelf);
            // After skipL3, the proceed click opens cutscene4. After the skip, level 3 shows
            // holdingArea59 and the opened tea house, hides the level-up, closed tea house and
            // orders panels and unlocks field notes.
            run.Do("call GameManager LevelLoader skipL3").Do(Day);
            Assert.True(Shown(run));
            Assert.True(run.Obj(GM + "level3Unlocked").activeSelf);
            run.Do(Proceed[0], "wait 1");
            Assert.Equal("cutscene4", EngineLoop.activeScene);
            run.Do(Proceed[2], Proceed[3]);
            Assert.Equal(3, run.Int("GameState", "globals", "level"));
            Assert.True(run.Obj(GM + "factoryRoot/holdingArea59").activeSelf);
            Assert.True(run.Obj(GM + "teaHouseOpened").activeSelf);
            Assert.False(run.Obj(GM + "levelUpPanel").activeSelf);
            Assert.False(run.Obj(GM + "teaHouseClosed").activeSelf);
            Assert.False(run.Obj(GM + "ordersPanel").activeSelf);
            Assert.True(run.Get<Button>(GM + "fieldNotes").interactable);
            run.Clean();
        }

        [Fact]
        public void TheFullVersionRecordsEachLevelAsAnAchievementThatTheListShowsAfterTheNextLoad()
        {
            using var run = Reach(3, release: true);
            // The full version records the tutorial and the three levels in that order, ticks all
            // four rows of the list and leaves slot 1 at progress 7.
            Assert.Equal(new[] { "tutorial", "level1", "level2", "level3" }, Steamworks.SteamUserStats.Achieved);
            for (int n = 0; n < 4; n++) Assert.True(run.Obj(GM + "achievementsPanel/ticks" + n).activeSelf);
            Assert.Equal(7, run.Int("GameData", "runtimeData", "gameProgress1"));
            run.Clean();
        }

        [Fact]
        public void TheCultivarBrowserShowsACultivarAndItsAromasAndTheChemicalsChartAChemical()
        {
            using var run = Reach(2);
            const string P = GM + "cultivarPanel/";
            run.Do("call GameManager/cultivarButton Button onClick");
            Assert.Equal(1, run.Get<CanvasGroup>(GM + "cultivarPanel").alpha);
            Assert.Equal("Assamica", run.Text(P + "cloneName"));
            run.Do("call GameManager/cultivarPanel/cloneButtonParent/treatment3 Button onClick");
            Assert.Equal("Tieguanyin", run.Text(P + "cloneName"));
            Assert.Equal("Origin- China", run.Text(P + "cloneOrigin"));
            Assert.Equal("1200", run.Text(P + "altitude"));
            Assert.True(run.Obj(P + "cloneButtonParent/treatment3/border").activeSelf);
            Assert.False(run.Obj(P + "cloneButtonParent/treatment1/border").activeSelf);
            // treatment4 is locked and labelled Level 3, since the run has only reached level 2.
            Assert.False(run.Get<Button>(P + "cloneButtonParent/treatment4").interactable);
            Assert.Equal("Level 3", run.Text(P + "cloneButtonParent/treatment4/level/levelT"));
            Assert.Equal("L-Theanine", run.Text(P + "dominantChemicalsLabelParent/compound7/label"));
            // Hovering compound7 shows its English text from UILocalizedStatic. Flavour(i) reads
            // label i+1, so labels 10 and 11 share a colour that differs from label 1's; hovering
            // out clears the text and gives label 10 label 1's colour again.
            run.Do("call GameManager/cultivarPanel/dominantChemicalsLabelParent/compound7 CultivarAromaButton LeafButtonHoverIn");
            Assert.Equal(run.Str("UILocalizedStatic", "compound7", "english"), run.Text(P + "chemicalsDetails"));
            Color Flavour(int i) => run.Get<TMPro.TextMeshProUGUI>(P + "flavourChartLabelParent/flavour" + (i + 1)).color;
            Assert.Equal("Green", run.Text(P + "flavourChartLabelParent/flavour1"));
            Assert.NotEqual(Flavour(0), Flavour(9));
            Assert.Equal(Flavour(9), Flavour(10));
            run.Do("call GameManager/cultivarPanel/dominantChemicalsLabelParent/compound7 CultivarAromaButton LeafButtonHoverOut");
            Assert.Equal("", run.Text(P + "chemicalsDetails"));
            Assert.Equal(Flavour(0), Flavour(9));

            // Opening the chemicals panel hides the cultivar panel, and picking compound38 moves
            // the border onto that compound and off compound7.
            run.Do("call GameManager/chemicalsButton Button onClick", "call GameManager/chemicalsPanel/chemicalButtonParent/compound38 Button onClick");
            Assert.Equal(1, run.Get<CanvasGroup>(GM + "chemicalsPanel").alpha);
            Assert.Equal(0, run.Get<CanvasGroup>(GM + "cultivarPanel").alpha);
            Assert.Equal("Theaflavin", run.Text(GM + "chemicalsPanel/chemicalsHeader"));
            Assert.True(run.Obj(GM + "chemicalsPanel/chemicalButtonParent/compound38/border").activeSelf);
            Assert.False(run.Obj(GM + "chemicalsPanel/chemicalButtonParent/compound7/border").activeSelf);
            Assert.Equal("Theaflavin: gives black tea its bright, brisk bite.", run.Text(GM + "chemicalsPanel/chemicalsDetails"));
            run.Clean();
        }
    }
}
