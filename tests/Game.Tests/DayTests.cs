using ChartUtil.Demo;
using Databox;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DayTests
    {
        /// <summary>
        /// Next starts the day, and its factory part begins about 3 s later, which the waits below
        /// rely on.
        /// </summary>
        internal const string GM = "GameManager/", Next = "call GameManager/_topBarMiddlePanel/dayProgressButton Button onClick";
        /// <summary>
        /// Land 1 and both leaf buttons: 1.5 kg in all, by the assertions below.
        /// </summary>
        internal static readonly string[] Pluck = { "call GameManager/farmlandRoot/land1 LandSelectButton LandButton",
            "call GameManager/panelRoot/pluckingPanel/pluckingPanel/leafButton1 Button onClick", "call GameManager/panelRoot/pluckingPanel/pluckingPanel/leafButton2 Button onClick" };
        /// <summary>The factory day skipped, its unfinished leaves thrown away: the next morning.</summary>
        internal static readonly string[] Skip = { "call GameManager/_topBarMiddlePanel/skipButton Button onClick", "call GameManager/overtimePanel/_skipTrash Button onClick", "wait 1" };
        /// <summary>A day without leaves: the next morning at once.</summary>
        internal static readonly string[] Day = { Next, "wait 3", "call GameManager/_topBarMiddlePanel/skipButton Button onClick", "wait 1" };

        /// <summary>A new game in the level, the tutorial skipped: in the demo, or a story slot of the full version.</summary>
        internal static GameRun Level(bool release = false)
        {
            // The demo flag is set before the menu is driven, so release picks between the demo
            // and the full version's slot flow.
            var run = new GameRun("menu", r => Assets.Settings.demo = !release).Do("wait 2", "call GameManager/menuPanel/newGameButton Button onClick", "wait 0.5");
            // The full version names story slot 1 Assam and loads it before the cut scene.
            if (release)
                run.Do("call GameManager/newGamePanel/newGameSlots1 Button onClick", "type GameManager/EnterSlotNamePanel/_nameInput Assam",
                    "call GameManager/EnterSlotNamePanel/saveNameButton Button onClick", "call GameManager/loadGamePanel/loadGameSlots1 Button onClick", "wait 0.5");
            // Skips the opening cut scene, waits out the level load and skips the tutorial.
            return run.Do("call GameManager/_buttons/skipButton Button onClick", "wait 10", "call GameManager/skipTutorialButton Button onClick");
        }

        /// <summary>
        /// Writes one field directly into the named Databox database.
        /// </summary>
        internal static void Set<T>(GameRun run, string db, string entry, string field, T value) where T : DataboxType
        {
            run.Db(db).SetData(db, entry, field, value);
        }

        [Fact]
        public void ANextDayGrowsTheFieldPaysTheWorkersRunsTheFactoryAndSavesTheNextWeek()
        {
            using var run = Level();
            // Starting values, kept to check that a day changes them.
            float water = run.Float("LandProperties", "land1", "water"), height = run.Float("PlantProperties", "farm1", "height");
            Assert.Equal("Jan, Week 1, 2022", run.Text(GM + "_currentDate"));
            Assert.Equal("95 days left in the demo", run.Text(GM + "demoText"));
            // The factory slot is refused before the factory part of the day.
            run.Refused("call GameManager/factoryRoot/holdingArea10 HoldingAreaSelectButton HoldingAreaButton");
            run.Do(Pluck).Do(Next);
            // 4890 is the purse after the first day, and FactoryTests checks prices against the
            // same figure.
            Assert.Equal("4890", run.Text(GM + "money"));
            Assert.Equal(11, run.Float("PlantProperties", "farm1", "plantAge"));
            Assert.True(run.Float("PlantProperties", "farm1", "height") > height);
            Assert.NotEqual(water, run.Float("LandProperties", "land1", "water"));
            Assert.Equal("1.5 kg", run.Text(GM + "holdingAreaRoot/holdingArea0/kgs"));
            Assert.Equal("anim", run.Get<Animator>(GM + "progressCycle").lastTrigger);

            run.Do("wait 3");
            Assert.True(run.Get<Button>(GM + "_topBarMiddlePanel/playButton").interactable);
            Assert.False(run.Get<Button>(GM + "_topBarMiddlePanel/dayProgressButton").interactable);
            Assert.True(run.Get<LeafLoop>("GameManager")._factTime);
            // In factory time the field is refused and the factory slot accepted. Skip then
            // trashes the 1.5 kg still in storage.
            run.Refused(Pluck[0]).Do("call GameManager/factoryRoot/holdingArea10 HoldingAreaSelectButton HoldingAreaButton").Do(Skip);
            Assert.Equal("Jan, Week 2, 2022", run.Text(GM + "_currentDate"));
            Assert.Equal("18.5 °C", run.Text(GM + "panelRoot/seasonsPanel/_tempH"));
            // One demo day is used per game day: 95 before, 94 after.
            Assert.Equal("94 days left in the demo", run.Text(GM + "demoText"));
            Assert.Equal("1.5 kg of unfinished leaves were recycled.", run.Text(GM + "warningBox/messageText"));
            // Recycled leaves leave no entry behind.
            Assert.False(run.Db("LeafProperties").EntryExists("LeafProperties", "leafCollection1"));
            Assert.True(run.Get<Button>(GM + "_topBarMiddlePanel/dayProgressButton").interactable);
            run.Clean();

            // Loading resumes in week 2 with the same money, so the new week was saved.
            run.Restart().Do("wait 2", "call GameManager/menuPanel/loadGameButton Button onClick", "wait 10");
            Assert.Equal("Jan, Week 2, 2022", run.Text(GM + "_currentDate"));
            Assert.Equal(4890, run.Int("GameState", "globals", "money"));

            // In a stored save, the stored kilograms and the storage label agree after a day.
            using var stored = SavedGame.Load(1);
            stored.Do(Pluck).Do(Next);
            Assert.Equal((41.5f, "41.5 kg"), (stored.Float("LeafProperties", "leafCollection1", "kgs"), stored.Text(GM + "holdingAreaRoot/holdingArea0/kgs")));
            stored.Clean();
        }

        [Fact]
        public void AYoungPlantGrowsBelowTheCapAndRainBringsWeedsAndThenPests()
        {
            using var run = Level();
            // A low plant with a high growth factor grows, but growth stays below 100.
            Set(run, "PlantProperties", "farm1", "height", new FloatType(1));
            Set(run, "PlantProperties", "farm1", "growthFactor", new FloatType(10));
            // Chart item 5 is June, and changeMonth moves the game there, to a month with 40 mm of
            // rain.
            run.Do("call GameManager/panelRoot/seasonsPanel/chart Chart onItemClick 5 0", "call GameManager SeasonsLoader changeMonth");
            Assert.Equal("40 mm", run.Text(GM + "panelRoot/seasonsPanel/_rain"));
            run.Do(Day);
            Assert.Equal("Jun, Week 4, 2022", run.Text(GM + "_currentDate"));
            float growth = run.Float("PlantProperties", "farm1", "growth");
            Assert.InRange(growth, 1, 99);
            Assert.True(run.Float("PlantProperties", "farm1", "weed") > 0);
            // Rain brings weeds at once. Pests stay at 0 at the starting progress and appear once
            // gameProgress0 is 3.
            Assert.Equal(0, run.Float("PlantProperties", "farm1", "pest"));

            Set(run, "GameData", "runtimeData", "gameProgress0", new IntType(3));
            run.Do(Day);
            Assert.True(run.Float("PlantProperties", "farm1", "pest") > 0);
            run.Clean();

            using var drained = Level();
            // Full drainage does not stop weeds from growing past 20.
            Set(drained, "PlantProperties", "farm1", "weed", new FloatType(20));
            Set(drained, "LandProperties", "land1", "drainage", new FloatType(100));
            drained.Do(Day);
            Assert.True(drained.Float("PlantProperties", "farm1", "weed") > 20);
            drained.Clean();
        }

        [Fact]
        public void ADryFieldWarnsFirstAndAnEmptyPurseEndsInBankruptcy()
        {
            using var run = Level();
            // Water 5 raises the warning before the day passes. Declining keeps plantAge at 10,
            // and accepting makes it 11.
            Set(run, "LandProperties", "land1", "water", new FloatType(5));
            run.Do(Next);
            Assert.True(run.Obj(GM + "waterWarningPanel").activeSelf);
            run.Do("call GameManager/waterWarningPanel/noButton Button onClick");
            Assert.False(run.Obj(GM + "waterWarningPanel").activeSelf);
            Assert.Equal(10, run.Float("PlantProperties", "farm1", "plantAge"));
            run.Do(Next, "call GameManager/waterWarningPanel/yesButton Button onClick");
            Assert.Equal(11, run.Float("PlantProperties", "farm1", "plantAge"));
            // Day[1..] finishes the day that Next began.
            run.Do(Day[1..]);

            // Water 60 keeps the dry-field warning out of the way.
            Set(run, "LandProperties", "land1", "water", new FloatType(60));
            // Money 60 ends the day in bankruptcy, with the purse left at 60 and Next refused.
            Set(run, "GameState", "globals", "money", new IntType(60));
            run.Do(Next, "wait 3");
            Assert.True(run.Obj(GM + "bankRuptPanel").activeSelf);
            Assert.False(run.Get<Button>(GM + "_topBarMiddlePanel/playButton").interactable);
            Assert.Equal(60, run.Int("GameState", "globals", "money"));
            run.Refused(Next).Do("call GameManager/bankRuptPanel/menuButton Button onClick", "wait 1");
            Assert.Equal("menu", EngineLoop.activeScene);
            run.Clean();
        }

        [Fact]
        public void TheDemoEndsAfter96DaysAndTheYearTurnsAfter48Weeks()
        {
            using var run = Level();
            // Demo counter 94 leaves one day, and the day after ends the demo with the counter at
            // 95.
            Set(run, "GameData", "runtimeData", "demoCounter", new IntType(94));
            // A 48-week year is 336 steps, 7 per week. 330 lies in week 48 of 2022, so one day
            // turns to 2023.
            Set(run, "GameState", "globals", "dayProgress", new IntType(330));
            run.Do(Day);
            Assert.Equal("Jan, Week 1, 2023", run.Text(GM + "_currentDate"));
            Assert.Equal("1 days left in the demo", run.Text(GM + "demoText"));
            Assert.False(run.Obj(GM + "demoPanel").activeSelf);
            // 4 × 336 − 6 = 1338 lies in the last week of 2025, so one day reaches 2026.
            Set(run, "GameState", "globals", "dayProgress", new IntType(4 * 336 - 6));
            run.Do(Day);
            Assert.Equal("Jan, Week 1, 2026", run.Text(GM + "_currentDate"));
            Assert.True(run.Obj(GM + "demoPanel").activeSelf);
            Assert.Equal(95, run.Int("GameData", "runtimeData", "demoCounter"));
            // The demo unlocks no achievements, while the full version unlocks bus3 at the same
            // date.
            Assert.Empty(Steamworks.SteamUserStats.Achieved);
            run.Refused(Next).Refused("call GameManager/backButton Button onClick").Do("call GameManager/demoPanel/menuButton Button onClick", "wait 1");
            Assert.Equal("menu", EngineLoop.activeScene);
            run.Clean();

            using var full = Level(release: true);
            // The full version hides the demo counter.
            Assert.False(full.Obj(GM + "demoText").activeSelf);
            Set(full, "GameState", "globals", "dayProgress", new IntType(4 * 336 - 6));
            full.Do(Day);
            Assert.Equal("Jan, Week 1, 2026", full.Text(GM + "_currentDate"));
            Assert.Contains("bus3", Steamworks.SteamUserStats.Achieved);
            full.Clean();
        }

        [Fact]
        public void TheSeasonsPanelShowsAMonthsWeatherAndACompound()
        {
            using var run = Level();
            const string P = GM + "panelRoot/seasonsPanel/";
            Assert.Equal("January", run.Text(P + "header"));
            Assert.Equal("0 mm", run.Text(P + "rain"));
            // With another panel open, the month chart and its handler are both refused.
            run.Do("call GameManager/ButtonBarRoot/buttonBars1 Button onClick").Refused($"call {P}chart Chart onItemClick 6 0").Refused("call GameManager SeasonsLoader OnItemClickChart1 6 0");
            // Item 6 is July, and compound item 2 is compound3.
            run.Do("call GameManager/ButtonBarRoot/buttonBars4 Button onClick", $"call {P}chart Chart onItemClick 6 0", $"call {P}compoundChart Chart onItemClick 2 0");
            Assert.Equal("July", run.Text(P + "header"));
            Assert.Equal("45 mm", run.Text(P + "rain"));
            // _rain keeps the current month's 0 mm, while rain shows the chosen month.
            Assert.Equal("0 mm", run.Text(P + "_rain"));
            Assert.Equal(run.Str("LeafCompoundsStatic", "compound3", "name"), run.Text(P + "header1"));
            run.Clean();
        }
    }
}
