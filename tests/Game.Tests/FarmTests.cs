/*
 * Plays the farm side of a demo or sandbox game through scripted UI commands and checks the
 * outcome in the game databases, texts and scene objects. Farm starts a demo game with or without
 * its tutorial, and Sandbox starts a sandbox game with the demo flag cleared. Small helpers build
 * command strings for field selection and clicks, and Set, Money and Bars overwrite or read
 * database values and chart data. Tests select a field first, because the land, cultivar, plant
 * care and plucking panels act on the selected field. They then switch panels with the
 * ButtonBarRoot buttons. Tests that open a sandbox after a demo run clean the demo run first.
 */
using System.Linq;
using Databox;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The farm's jobs (L4-L8): select a field, buy, sell and treat land, buy a clone, treat plants, pluck.</summary>
    public class FarmTests
    {
        /// <summary>
        /// Panel path roots. Clone and Plant repeat their panel name because the scene nests a
        /// panel of the same name inside each.
        /// </summary>
        const string Land = "GameManager/panelRoot/landPanel/", Manage = Land + "landManagePanel/", Clone = "GameManager/panelRoot/clonePanel/clonePanel/",
            Plant = "GameManager/panelRoot/plantManagePanel/plantManagePanel/", Pluck = "GameManager/panelRoot/pluckingPanel/pluckingPanel/";
        /// <summary>
        /// Prebuilt command lines for the land buy, land sell, land treatment and clone buy
        /// buttons, passed to Do to press them or to Refused.
        /// </summary>
        const string Buy = "call " + Land + "landBuyPanel/landBuyButton Button onClick", Sell = "call " + Manage + "landSellButton Button onClick",
            Treat = "call " + Manage + "treatmentBuyButton Button onClick", Planting = "call " + Clone + "subpanelA1/cloneBuyButton Button onClick";

        /// <summary>A new demo game in the level, its tutorial still on unless skipped.</summary>
        static GameRun Farm(bool skipTutorial = true)
        {
            // Presses New Game, waits, presses the _buttons skip button and waits ten seconds,
            // before the tutorial is kept or skipped.
            var run = new GameRun().Do("call GameManager/menuPanel/newGameButton Button onClick", "wait 0.5", "call GameManager/_buttons/skipButton Button onClick", "wait 10");
            return skipTutorial ? run.Do("call GameManager/skipTutorialButton Button onClick") : run;
        }

        /// <summary>A new sandbox game (release only: level 3, more money).</summary>
        static GameRun Sandbox()
        {
            // The GameRun is built with "menu" and a callback that sets Assets.Settings.demo to
            // false. It then picks sandbox, names save slot 0 Farm, loads that slot and waits ten
            // seconds.
            return new GameRun("menu", r => Assets.Settings.demo = false).Do("wait 2", "call GameManager/menuPanel/Sandboxbutton Button onClick",
                "call GameManager/newGamePanel/newGameSlots0 Button onClick", "type GameManager/EnterSlotNamePanel/_nameInput Farm",
                "call GameManager/EnterSlotNamePanel/saveNameButton Button onClick", "call GameManager/loadGamePanel/loadGameSlots0 Button onClick", "wait 10");
        }

        /// <summary>
        /// n picks land n under farmlandRoot, whose LandButton handler is called directly.
        /// </summary>
        static string Field(int n) { return "call GameManager/farmlandRoot/land" + n + " LandSelectButton LandButton"; }
        static string Click(string path) { return "call " + path + " Button onClick"; }
        static int Money(GameRun run) { return run.Int("GameState", "globals", "money"); }
        /// <summary>
        /// value must be a boxed int or float. Ints are stored as IntType; anything else is unboxed
        /// to float, so a boxed double would throw InvalidCastException.
        /// </summary>
        static void Set(GameRun run, string db, string entry, string field, object value)
        {
            if (value is int i) run.Db(db).SetData(db, entry, field, new IntType(i));
            else run.Db(db).SetData(db, entry, field, new FloatType((float)value));
        }
        /// <summary>
        /// Returns one chart series with each value rounded to two decimals by R, so exact array
        /// comparisons hold.
        /// </summary>
        static float[] Bars(GameRun run, string chart, int series)
        {
            return run.Get<ChartUtil.Chart>(chart).chartData.series[series].data.Select(d => R(d.value)).ToArray();
        }
        static float R(float v) { return (float)System.Math.Round(v, 2); }
        static string Warning(GameRun run) { return run.Text("GameManager/warningBox/messageText"); }

        [Fact]
        public void SelectingAFieldShowsItsPanelsAndPopups()
        {
            // The tutorial is left on, so the first hover and select can be shown to change
            // nothing until it is skipped.
            using var run = Farm(skipTutorial: false);
            run.Do(Field(2), "call GameManager/farmlandRoot/land2 LandSelectButton landHoverIn");
            Assert.False(run.Obj("GameManager/farmlandRoot/land2/Select").activeSelf);
            Assert.False(run.Obj("GameManager/farmlandRoot/land2/Hover").activeSelf);

            // Once the tutorial is skipped, hover lights land2, hovering out clears it and
            // selecting shows Select.
            run.Do(Click("GameManager/skipTutorialButton"), "call GameManager/farmlandRoot/land2 LandSelectButton landHoverIn");
            Assert.True(run.Obj("GameManager/farmlandRoot/land2/Hover").activeSelf);
            run.Do("call GameManager/farmlandRoot/land2 LandSelectButton landHoverOut", Field(2));
            Assert.False(run.Obj("GameManager/farmlandRoot/land2/Hover").activeSelf);
            Assert.True(run.Obj("GameManager/farmlandRoot/land2/Select").activeSelf);
            Assert.False(run.Obj("GameManager/farmlandRoot/land2/ShadeTree").activeSelf);
            Assert.Equal("Land", run.Text("panelTitle"));
            Assert.Equal(1, run.Get<CanvasGroup>(Land + "landBuyPanel").alpha);
            Assert.Equal(0, run.Get<CanvasGroup>(Land + "landManagePanel").alpha);
            // land2 is for sale at $2500 with 120 sq. mt at 600 m.
            Assert.Equal(("$2500", "120 sq. mt", "600 m."), (run.Text(Land + "priceR"), run.Text(Land + "area"), run.Text(Land + "altitude")));

            // land1 already has a field, so selecting it opens plucking with Assamica aged 10
            // days. buttonBars1 and buttonBars0 then switch to the cultivar and land panels for
            // the same field.
            run.Do(Field(1));
            Assert.False(run.Obj("GameManager/farmlandRoot/land2/Select").activeSelf);
            Assert.True(run.Obj("GameManager/farmlandRoot/land1/FieldC").activeSelf);
            Assert.Equal("Plucking", run.Text("panelTitle"));
            Assert.Equal(1, run.Get<CanvasGroup>(Pluck.TrimEnd('/')).alpha);
            Assert.Equal(("Assamica", "10 Days"), (run.Text(Pluck + "cultivar"), run.Text(Pluck + "age")));
            run.Do(Click("GameManager/ButtonBarRoot/buttonBars1"));
            Assert.Equal("Cultivars", run.Text("panelTitle"));
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/panelRoot/pluckingPanel").alpha);
            Assert.Equal("Assamica", run.Text(Clone + "cultivar"));
            run.Do(Click("GameManager/ButtonBarRoot/buttonBars0"));
            Assert.Equal(1, run.Get<CanvasGroup>(Land + "landManagePanel").alpha);
            Assert.Equal("$2000", run.Text(Land + "sellPriceR"));

            // land3 and land6 show lock labels, and selecting either field is refused.
            Assert.Equal("Level 1", run.Text("GameManager/farmlandRoot/land3/level/levelT"));
            Assert.Equal("Full version", run.Text("GameManager/farmlandRoot/land6/level/levelT"));
            run.Refused(Field(3)).Refused(Field(6));
            run.Clean();
        }

        [Fact]
        public void LandIsBoughtSoldAndTreated()
        {
            using var run = Farm();
            // Before buying, treatment and sale are refused; after buying, a second buy is
            // refused. Money goes from 5000 − 2500 = 2500.
            run.Do(Field(2)).Refused(Treat).Refused(Sell).Do(Buy).Refused(Buy);
            Assert.Equal(2500, Money(run));
            Assert.True(run.Bool("LandProperties", "land2", "bought"));
            Assert.Equal(1, run.Get<CanvasGroup>(Land + "landManagePanel").alpha);
            // Series 0 of the land chart holds land2's six current values.
            Assert.Equal(new[] { 20f, 55, 5, 40, 60, 0 }, Bars(run, Land + "LandPropertieschart2", 0));
            // Selling gives back the full 2500 here, returning money to 5000 and showing the buy
            // panel again.
            run.Do(Sell);
            Assert.Equal(5000, Money(run));
            Assert.False(run.Bool("LandProperties", "land2", "bought"));
            Assert.Equal(1, run.Get<CanvasGroup>(Land + "landBuyPanel").alpha);

            // Choosing treatment2 (Irrigation, $200, 1 worker) previews water 80 at index 4 of
            // series 1 before anything is paid.
            run.Do(Buy, Click(Manage + "buttonParent/treatment2"));
            Assert.Equal(("Irrigation", "$200", "1 workers"), (run.Text(Land + "header2"), run.Text(Land + "priceR1"), run.Text(Land + "workerReq")));
            Assert.Equal(80, Bars(run, Land + "LandPropertieschart2", 1)[4]);
            // Once it is booked, another treatment, a second booking and selling are all refused.
            // Money is 2500 − 200 = 2300 and the workers text reads 1/6.
            run.Do(Treat).Refused(Click(Manage + "buttonParent/treatment3")).Refused(Treat).Refused(Sell);
            Assert.Equal(2300, Money(run));
            Assert.Equal("1/6", run.Text("GameManager/workers"));
            Assert.Equal("Treatment booked.", run.Text("GameManager/messageBox/messageText"));
            // The land records water 80, treatmendID 2 and busy 1, and its manage panel stops
            // taking input behind the busy panel.
            Assert.Equal((80f, 2, 1), (R(run.Float("LandProperties", "land2", "water")), run.Int("LandProperties", "land2", "treatmendID"), run.Int("LandProperties", "land2", "busy")));
            Assert.True(run.Obj(Land + "busyPanel").activeSelf);
            Assert.False(run.Get<CanvasGroup>(Land + "landManagePanel").interactable);
            // One second later the field's callout counts the days left and a treatment animation
            // is shown.
            run.Do("wait 1");
            Assert.Equal("Land treatment: 1 days left", run.Text("GameManager/farmlandRoot/land2/callout/calloutText"));
            Assert.True(run.Obj("GameManager/farmlandRoot/land2/TreatmentRoot/TreatmentAnimYoung2").activeSelf);
            run.Clean();
        }

        [Fact]
        public void LandRefusesWhatTheMoneyTheWorkersOrTheFieldDoNotAllow()
        {
            using var run = Farm();
            // At 2499, one below land2's 2500 price, buying fails and nothing is charged.
            Set(run, "GameState", "globals", "money", 2499);
            run.Do(Field(2), Buy);
            Assert.Equal("Not enough money.", Warning(run));
            Assert.Equal(2499, Money(run));
            Assert.False(run.Bool("LandProperties", "land2", "bought"));

            Set(run, "GameState", "globals", "money", 5000);
            // treatment10 needs plants, which the newly bought land2 lacks, so its buy button is
            // disabled. treatment1 with one worker fails on workers, leaving money 2500 and busy
            // 0.
            run.Do(Buy, Click(Manage + "buttonParent/treatment10"));
            Assert.Equal("There are no plants on this land.", Warning(run));
            Assert.False(run.Get<Button>(Manage + "treatmentBuyButton").interactable);
            Set(run, "GameState", "globals", "workers", 1);
            run.Do(Click(Manage + "buttonParent/treatment1"), Treat);
            Assert.Equal("Not enough workers.", Warning(run));
            Assert.Equal((2500, 0), (Money(run), run.Int("LandProperties", "land2", "busy")));
            run.Clean();

            // In the sandbox, treatment9 stays disabled and treatment8 plants a shade tree. It
            // costs 800, from the 20000 start shown by the shears test's 19970 after a $30 start,
            // and sets shade to 60.
            using var sandbox = Sandbox();
            sandbox.Do(Field(2), Click(Manage + "buttonParent/treatment9"));
            Assert.False(sandbox.Get<Button>(Manage + "treatmentBuyButton").interactable);
            sandbox.Do(Click(Manage + "buttonParent/treatment8"), Treat);
            Assert.Equal((19200, 1, 60f), (Money(sandbox), sandbox.Int("LandProperties", "land2", "shadeTreePlanted"), R(sandbox.Float("LandProperties", "land2", "shade"))));
            // After busy is cleared and land2 reselected, treatment8's buy button is disabled now
            // that shadeTreePlanted is 1.
            Set(sandbox, "LandProperties", "land2", "busy", 0);
            sandbox.Do(Field(2), Click(Manage + "buttonParent/treatment8"));
            Assert.False(sandbox.Get<Button>(Manage + "treatmentBuyButton").interactable);
            sandbox.Clean();
        }

        [Fact]
        public void ACloneIsChosenByItsPropertiesAndPlantedForItsPriceByArea()
        {
            using var run = Farm();
            // Planting on unbought land2 is refused. After buying, clone treatment1 shows Assamica
            // from India at $1200, with an altitude that suits it.
            run.Do(Field(2), Click("GameManager/ButtonBarRoot/buttonBars1")).Refused(Planting);
            run.Do(Click("GameManager/ButtonBarRoot/buttonBars0"), Buy, Click("GameManager/ButtonBarRoot/buttonBars1"), Click(Clone + "subpanelA1/cloneButtonParent/treatment1"));
            Assert.Equal(("Assamica", "Origin- India", "$1200"), (run.Text(Clone + "cloneName"), run.Text(Clone + "cloneOrigin"), run.Text(Clone + "priceR")));
            Assert.Equal("The altitude suits this cultivar well.", run.Text(Clone + "altitudeWarning"));
            // Series 0 of the clone chart lists the cultivar's six values. compound17 is disabled,
            // while compound9 and chart item 5 fill the chemical and property details.
            Assert.Equal(new[] { 85f, 75, 80, 60, 70, 40 }, Bars(run, Clone + "clonePropertieschart", 0));
            Assert.False(run.Get<Button>(Clone + "dominantChemicalsLabelParent/compound17").interactable);
            run.Do(Click(Clone + "dominantChemicalsLabelParent/compound9"), $"call {Clone}clonePropertieschart Chart onItemClick 5 0");
            Assert.StartsWith("Linalool:", run.Text(Clone + "chemicalsDetails"));
            Assert.Equal(run.Str("UILocalizedStatic", "clonePropertiesDetails6", "english"), run.Text(Clone + "propDetails"));

            // Planting charges 2500 − 1200 = 1300 and one worker (6 → 5), and a second planting is
            // refused. farm2 starts with cloneID 1, busy 1, age 1 and theanine 10.
            run.Do(Planting).Refused(Planting);
            Assert.Equal((1300, 5), (Money(run), run.Int("GameState", "globals", "workers")));
            Assert.True(run.Bool("LandProperties", "land2", "hasFarm"));
            Assert.Equal((1, 1, 1f, 10f), (run.Int("PlantProperties", "farm2", "cloneID"), run.Int("PlantProperties", "farm2", "busy"),
                run.Float("PlantProperties", "farm2", "plantAge"), run.Float("PlantProperties", "farm2", "theanine")));
            Assert.True(run.Obj("GameManager/farmlandRoot/land2/ClonePlantRoot/ClonePlanting").activeSelf);
            Assert.True(run.Obj("GameManager/panelRoot/clonePanel/busyPanel").activeSelf);
            Assert.Equal("Assamica", run.Text(Clone + "cultivar"));
            run.Clean();
        }

        [Fact]
        public void ACloneIsRefusedOnDryLandOrWithoutMoneyOrWorkers()
        {
            using var run = Farm();
            run.Do(Field(2), Buy, Click("GameManager/ButtonBarRoot/buttonBars1"));
            // Each case first resets water to 60, money to 2500 and workers to 6, then spoils one
            // value. The spoiled value is water 10, money 1199 (one below the $1200 clone) or
            // workers 0. Each case expects its own message and no farm on land2.
            foreach (var (field, value, message) in new (string, object, string)[] { ("water", 10f, "This land needs more water before planting."),
                ("money", 1199, "Not enough money."), ("workers", 0, "Not enough workers.") })
            {
                Set(run, "LandProperties", "land2", "water", 60f);
                Set(run, "GameState", "globals", "money", 2500);
                Set(run, "GameState", "globals", "workers", 6);
                // Water lives on land2 in LandProperties; money and workers are globals in
                // GameState.
                Set(run, field == "water" ? "LandProperties" : "GameState", field == "water" ? "land2" : "globals", field, value);
                run.Do(Planting);
                Assert.Equal(message, Warning(run));
                Assert.False(run.Bool("LandProperties", "land2", "hasFarm"));
            }
            // No case charged anything, so money is still 2500.
            Assert.Equal(2500, Money(run));
            run.Clean();
        }

        [Fact]
        public void APlantTreatmentTakesMoneyAndWorkersBusiesTheFieldAndActsOnThePlant()
        {
            using var run = Farm();
            // Money 150 is below the $200 pest spray. land2 has no plants, so plant care there is
            // refused.
            Set(run, "GameState", "globals", "money", 150);
            Set(run, "PlantProperties", "farm1", "pest", 30f);
            run.Do(Field(2), Click("GameManager/ButtonBarRoot/buttonBars3")).Refused(Click(Plant + "treatmentBuyButton"));
            run.Do(Field(1), Click("GameManager/ButtonBarRoot/buttonBars3"), Click(Plant + "buttonParent/ptreatment2"));
            Assert.Equal(("Plant Care", "Pest Spray", "$200", "1 workers"), (run.Text("panelTitle"), run.Text(Plant + "header"), run.Text(Plant + "priceR"), run.Text(Plant + "workerReq")));
            run.Do(Click(Plant + "treatmentBuyButton"));
            Assert.Equal("Not enough money.", Warning(run));
            Assert.Equal((150, 0), (Money(run), run.Int("PlantProperties", "farm1", "busy")));

            Set(run, "GameState", "globals", "money", 5000);
            // With 5000, the spray costs 200 and one worker. Pest drops from 30 to 6,
            // pestProtection is 4, and a second purchase is refused.
            run.Do(Click("GameManager/ButtonBarRoot/buttonBars3"), Click(Plant + "buttonParent/ptreatment2"), Click(Plant + "treatmentBuyButton"), "wait 1");
            Assert.Equal((4800, "1/6"), (Money(run), run.Text("GameManager/workers")));
            Assert.Equal((2, 1), (run.Int("PlantProperties", "farm1", "treatmendID"), run.Int("PlantProperties", "farm1", "busy")));
            Assert.Equal("Plant treatment: 1 days left", run.Text("GameManager/farmlandRoot/land1/callout/calloutText"));
            Assert.True(run.Obj("GameManager/farmlandRoot/land1/TreatmentRoot/TreatmentAnim5").activeSelf);
            Assert.True(run.Obj(Plant + "busyPanel").activeSelf);
            // Both the plant care and plucking panels show busy while the treatment runs.
            Assert.True(run.Obj(Pluck + "busyPanel").activeSelf);
            Assert.Equal((6f, 4f), (R(run.Float("PlantProperties", "farm1", "pest")), run.Float("PlantProperties", "farm1", "pestProtection")));
            Assert.True(run.Obj("GameManager/farmlandRoot/land1/Protection").activeSelf);
            run.Do(Click("GameManager/ButtonBarRoot/buttonBars3")).Refused(Click(Plant + "treatmentBuyButton"));
            run.Clean();
        }

        [Fact]
        public void PestSprayHoldsPestsBackForItsDaysAndPruningRaisesLowersOrKeepsEachProperty()
        {
            using var run = Farm();
            Set(run, "GameData", "runtimeData", "gameProgress0", 3);
            Set(run, "PlantProperties", "farm1", "weed", 20f);
            run.Do(Field(1), Click("GameManager/ButtonBarRoot/buttonBars3"), Click(Plant + "buttonParent/ptreatment2"), Click(Plant + "treatmentBuyButton"));
            // pestProtection counts 4, 3, 2, 1 over four days while pest stays 0. Weed starting at
            // 20 ends between 5 and 20, and on the fifth day pest rises above 0.
            for (int days = 4; days > 0; days--)
            {
                Assert.Equal(days, run.Float("PlantProperties", "farm1", "pestProtection"));
                run.Do(DayTests.Day);
                Assert.Equal(0, run.Float("PlantProperties", "farm1", "pest"));
            }
            Assert.InRange(run.Float("PlantProperties", "farm1", "weed"), 5, 20);
            Assert.False(run.Obj("GameManager/farmlandRoot/land1/Protection").activeSelf);
            run.Do(DayTests.Day);
            Assert.True(run.Float("PlantProperties", "farm1", "pest") > 0);

            // With growthFactor 50, height 50 and pluckingTable 60, pruning (ptreatment1) sets
            // chart slots 0, 2 and 3 to 55, 30 and 80. Slots 1, 4 and 5 keep their before values.
            Set(run, "PlantProperties", "farm1", "growthFactor", 50f);
            Set(run, "PlantProperties", "farm1", "height", 50f);
            Set(run, "PlantProperties", "farm1", "pluckingTable", 60f);
            var before = Bars(run.Do(Field(1), Click("GameManager/ButtonBarRoot/buttonBars1")), Clone + "plantPropertiesChart", 0);
            run.Do(Click("GameManager/ButtonBarRoot/buttonBars3"), Click(Plant + "buttonParent/ptreatment1"), Click(Plant + "treatmentBuyButton"),
                Click("GameManager/ButtonBarRoot/buttonBars1"));
            Assert.Equal(new[] { 55f, before[1], 30, 80, before[4], before[5] }, Bars(run, Clone + "plantPropertiesChart", 0));
            run.Clean();
        }

        [Fact]
        public void PluckingStartsWithALeafTypeAndIsCancelledOrStoppedWithARefund()
        {
            using var run = Farm();
            bool Active() => run.Bool("PlantProperties", "farm1", "pluckingActive");
            // With rest days 3, leafButton1 starts bud plucking. Money goes 5000 − 50 = 4950,
            // workers 6 → 3, and 0.5 kg is shown.
            run.Do(Field(1), "call " + Pluck + "restDaysSlider Slider value 3", Click(Pluck + "leafButton1"), "wait 1");
            Assert.Equal(("3", 3), (run.Text(Pluck + "restValuetext"), run.Int("PlantProperties", "farm1", "restDays")));
            Assert.Equal((4950, 3), (Money(run), run.Int("GameState", "globals", "workers")));
            Assert.True(Active() && run.Bool("PlantProperties", "farm1", "bud"));
            Assert.Equal(("Stop Plucking", "0.5"), (run.Text(Pluck + "startStopPluck"), run.Text(Pluck + "kgsR")));
            Assert.Equal("Plucking", run.Text("GameManager/farmlandRoot/land1/callout/calloutText"));
            Assert.True(run.Obj("GameManager/farmlandRoot/land1/PluckerRoot/PluckingAnim1").activeSelf);
            // land2 has no plants, so the plucking start there is refused.
            run.Do(Field(2), Click("GameManager/ButtonBarRoot/buttonBars2")).Refused(Click(Pluck + "startStopPluckButton"));

            // Pressing leafButton1 again cancels and restores 5000 and 6 workers. leafButton4 then
            // starts 3rd-leaf plucking, and the stop button ends it with money and workers again
            // at 5000 and 6.
            run.Do(Field(1), Click(Pluck + "leafButton1"));
            Assert.Equal((5000, 6, "Start Plucking"), (Money(run), run.Int("GameState", "globals", "workers"), run.Text(Pluck + "startStopPluck")));
            Assert.False(Active());
            run.Do(Click(Pluck + "leafButton4"));
            Assert.True(Active() && run.Bool("PlantProperties", "farm1", "3rdLeaf"));
            Assert.True(run.Get<Button>(Pluck + "startStopPluckButton").interactable);
            run.Do(Click(Pluck + "startStopPluckButton"));
            Assert.Equal((5000, 6), (Money(run), run.Int("GameState", "globals", "workers")));
            Assert.False(Active() || run.Bool("PlantProperties", "farm1", "3rdLeaf"));
            run.Clean();
        }

        [Fact]
        public void AFieldRestsItsRestDaysAfterAPluckingDayAndThenPlucksAgain()
        {
            using var run = Farm();
            // Gets one entry per simulated day: whether leafCollection1 exists after the day
            // starts.
            var plucked = new System.Collections.Generic.List<bool>();
            // Advances a day, waits 3 s and records whether land1 produced leaves. It then ends
            // the day with DayTests.Skip if leaves exist, or with DayTests.Day minus its first two
            // commands.
            void Day()
            {
                run.Do(DayTests.Next, "wait 3");
                plucked.Add(run.Db("LeafProperties").EntryExists("LeafProperties", "leafCollection1"));
                run.Do(plucked[^1] ? DayTests.Skip : DayTests.Day[2..]);
            }
            // With rest days 2, day 1 plucks, days 2 and 3 rest and day 4 plucks. Plucking is
            // stopped and restarted before day 5, which plucks again, giving true, false, false,
            // true, true.
            run.Do(Field(1), "call " + Pluck + "restDaysSlider Slider value 2", Click(Pluck + "leafButton1"));
            Day();
            Assert.Equal("Resting: plucking in 3 days", run.Text("GameManager/farmlandRoot/land1/callout/calloutText"));
            Assert.True(run.Bool("PlantProperties", "farm1", "rest"));
            Day();
            Day();
            Assert.Equal("Plucking", run.Text("GameManager/farmlandRoot/land1/callout/calloutText"));
            Day();
            run.Do(Field(1), Click(Pluck + "startStopPluckButton"), Click(Pluck + "leafButton1"));
            Day();
            Assert.Equal(new[] { true, false, false, true, true }, plucked);
            run.Clean();
        }

        [Fact]
        public void PluckingIsRefusedWithoutWorkersOrOnAPestRiddenField()
        {
            using var run = Farm();
            // Two workers are too few for leafButton2, so plucking fails with no charge.
            Set(run, "GameState", "globals", "workers", 2);
            run.Do(Field(1), Click(Pluck + "leafButton2"));
            Assert.Equal("Not enough workers.", Warning(run));
            Assert.Equal(5000, Money(run));
            Assert.False(run.Bool("PlantProperties", "farm1", "pluckingActive"));

            Set(run, "GameState", "globals", "workers", 6);
            // With pest at 51, plucking does not start, nothing is charged and the start button is
            // disabled.
            Set(run, "PlantProperties", "farm1", "pest", 51f);
            run.Do(Field(1), Click(Pluck + "leafButton2"));
            Assert.Equal(5000, Money(run));
            Assert.False(run.Bool("PlantProperties", "farm1", "pluckingActive"));
            Assert.False(run.Get<Button>(Pluck + "startStopPluckButton").interactable);
            run.Clean();
        }

        [Fact]
        public void ShearsPluckLeavesInGroupsAndShowTheirWorkers()
        {
            using var run = Sandbox();
            // Shears (pluckInstrument2) show a grouping checkbox, $30 per start and 2 workers.
            // leafButton2 then charges 20000 − 30 = 19970 and takes workers 6 → 4. It selects bud,
            // first and second leaf but not the third.
            run.Do(Field(1), Click(Pluck + "pluckingButtonsParent/pluckInstrument2"));
            Assert.True(run.Obj(Pluck + "groupingCheckbox2").activeSelf);
            Assert.Equal(("Plucking Shears", "$30 per start", "2"), (run.Text(Pluck + "pluckingInstrumentHeader"), run.Text(Pluck + "priceR"), run.Text(Pluck + "workers")));
            run.Do(Click(Pluck + "leafButton2"));
            Assert.Equal((19970, 4, 2), (Money(run), run.Int("GameState", "globals", "workers"), run.Int("PlantProperties", "farm1", "pluckInstrumentID")));
            Assert.True(new[] { "bud", "firstLeaf", "2ndLeaf" }.All(f => run.Bool("PlantProperties", "farm1", f)));
            Assert.False(run.Bool("PlantProperties", "farm1", "3rdLeaf"));

            // After a second the callout shows 2 workers. Reselecting land1 keeps the shears
            // chosen with their border on.
            run.Do("wait 1");
            Assert.Equal("2", run.Text("GameManager/farmlandRoot/land1/callout/workerText"));
            run.Do(Field(2), Field(1));
            Assert.Equal(("2", "Plucking Shears"), (run.Text(Pluck + "workers"), run.Text(Pluck + "pluckingInstrumentHeader")));
            Assert.True(run.Obj(Pluck + "pluckingButtonsParent/pluckInstrument2/border").activeSelf);
            run.Clean();
        }

        [Fact]
        public void TheLevelAndTheDemoLockWhatTheyDoNotAllow()
        {
            // Controls locked in the demo level, paired in order with the lock labels expected
            // below.
            string[] locked = { Manage + "buttonParent/treatment4", Manage + "buttonParent/treatment8", Clone + "subpanelA1/cloneButtonParent/treatment2",
                Clone + "subpanelA1/cloneButtonParent/treatment4", Plant + "buttonParent/ptreatment3", Pluck + "pluckingButtonsParent/pluckInstrument3" };
            using var run = Farm();
            Assert.All(locked, b => Assert.False(run.Get<Button>(b).interactable));
            Assert.Equal(new[] { "Level 1", "Level 1", "Level 1", "Full version", "Level 1", "Level 2" }, locked.Select(b => run.Text(b + "/level/levelT")));
            run.Clean();

            using var sandbox = Sandbox();
            // In the sandbox the same controls are enabled with their lock labels hidden, and
            // land6 takes raycasts.
            Assert.All(locked, b => Assert.True(sandbox.Get<Button>(b).interactable));
            Assert.All(locked, b => Assert.False(sandbox.Obj(b + "/level").activeSelf));
            Assert.True(sandbox.Get<Image>("GameManager/farmlandRoot/land6").raycastTarget);
            // At altitude 1500, pluckInstrument3 is refused on land1 while the shears can still be
            // chosen.
            Set(sandbox, "LandProperties", "land1", "altitude", 1500f);
            sandbox.Do(Field(1)).Refused(Click(Pluck + "pluckingButtonsParent/pluckInstrument3")).Do(Click(Pluck + "pluckingButtonsParent/pluckInstrument2"));
            sandbox.Clean();
        }
    }
}
