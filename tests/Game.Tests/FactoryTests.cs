/*
 * Drives a running game through scripted UI commands to check the factory day: buying and
 * installing machines, loading them with leaves, the machine timer and settings, overtime and
 * selling. Each test builds a run with Factory or DayTests.Level and sends command strings through
 * GameRun.Do or Refused. It then reads the results from database fields, UI texts and scene
 * objects. A command names a scene path, a component and a member, so the path constants here must
 * match the scene hierarchy. Every test ends with run.Clean inside its using block.
 */
using ChartUtil.Demo;
using Databox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FactoryTests
    {
        /// <summary>
        /// GM comes from DayTests, so both suites address the same root. Slot is holdingArea10
        /// under factoryRoot. The panel paths nest, so Clock and Slider1 sit inside the settings
        /// panel.
        /// </summary>
        const string GM = DayTests.GM, Slot = GM + "factoryRoot/holdingArea10", Panel = GM + "panelRoot/machinePanel/",
            Install = Panel + "machinePanelCanvas/machineInstallPanel/", Settings = Panel + "machinePanelCanvas/machineSettingsPanel/", Clock = Settings + "clockPanel/",
            Slider1 = Settings + "settings1Panel/controlPanel1/settings1Slider2";
        /// <summary>Storage 1's leaves dragged whole into factory slot 1.</summary>
        static readonly string[] Move = { "call GameManager/holdingAreaRoot/holdingArea0 HoldingAreaSelectButton HoldingAreaBeginDrag",
            "call " + Slot + " HoldingAreaSelectButton HoldingAreaDrop", "call GameManager/holdingAreaRoot/holdingArea0 HoldingAreaSelectButton HoldingAreaEndDrag",
            "call GameManager/_weightSliderPanel/_weightSlider Slider value 100", "call GameManager/_weightSliderPanel/_dropButton Button onClick" };

        /// <summary>The factory day of a new game, factory slot 1 selected; with leaves plucked the day before, if asked.</summary>
        static GameRun Factory(bool pluck)
        {
            var run = DayTests.Level();
            if (pluck) run.Do(DayTests.Pluck);
            // Next moves to the next day and the three-second wait comes before slot 1's select
            // handler is called. The run is returned so callers can keep chaining Do.
            return run.Do(DayTests.Next, "wait 3", "call " + Slot + " HoldingAreaSelectButton HoldingAreaButton");
        }

        /// <summary>
        /// machine is a "group/name" suffix such as "6/roast1", which turns buttonParents into
        /// buttonParents6/roast1 under the install panel.
        /// </summary>
        static string Buy(string machine) { return $"call {Install}buttonParents{machine} Button onClick"; }
        static string Click(string button) { return $"call {button} Button onClick"; }
        static string Warning(GameRun run) { return run.Text(GM + "warningBox/messageText"); }
        /// <summary>
        /// Looks up the English entry of id in UILocalizedStatic, so warnings are compared with the
        /// localized text rather than hard-coded copies.
        /// </summary>
        static string UI(GameRun run, string id) { return run.Str("UILocalizedStatic", id, "english"); }

        [Fact]
        public void AMachineDriesTheLeavesIntoAReadyBatchThatOutlastsTheDay()
        {
            using var run = Factory(pluck: true);
            // Buys and installs roast1, moves the 1.5 kg of leaves in, then presses MinUp2 twice;
            // the asserts below read that as 120 in timerSettings and 4190 money.
            run.Do(Buy("6/roast1"), Click(Install + "installMachineButton")).Do(Move).Do(Click(Clock + "MinUp2"), Click(Clock + "MinUp2"));
            Assert.Equal("4190", run.Text(GM + "money"));
            Assert.Equal(120, run.Int("FactorySlots", "slot1", "timerSettings"));
            Assert.Equal("1.5 kg", run.Text(Slot + "/kgs"));
            // The worker count is taken before starting, so the test can show that a running
            // machine takes one worker and gives it back when it stops.
            int workers = run.Int("GameState", "globals", "workers");
            run.Do(Click(Slot + "/beaconButton"));
            Assert.True(run.Bool("FactorySlots", "slot1", "machineOn"));
            Assert.Equal("Stop", run.Text(Settings + "startStopButtonTitle"));
            Assert.Equal(workers - 1, run.Int("GameState", "globals", "workers"));

            // Fast forward plus eight seconds runs past the 120 timer. Afterwards leafCollection11
            // is ready, the machine is off and statusTime is still between 1 and 99.
            run.Do(Click(GM + "_topBarMiddlePanel/fastForwardButton2"), "wait 8");
            Assert.True(run.Bool("LeafProperties", "leafCollection11", "ready"));
            float quality = run.Float("LeafProperties", "leafCollection11", "quality");
            Assert.True(quality > 0);
            // The coin shows quality rounded to one decimal. Quality 3.46 gives 34.6, which rounds
            // to 35 and then becomes 3.5. The float's ToString must match the label text exactly.
            Assert.Equal((Mathf.Round(quality * 10f) * 0.1f).ToString(), run.Text(Slot + "/coin/rating"));
            Assert.False(run.Bool("FactorySlots", "slot1", "machineOn"));
            Assert.Equal(workers, run.Int("GameState", "globals", "workers"));
            Assert.InRange(int.Parse(run.Text(GM + "statusTime")), 1, 99);

            // After skipping to week 2 the batch is still ready and its coin still shows.
            run.Do(Click(GM + "_topBarMiddlePanel/skipButton"), "wait 1");
            Assert.Equal("Jan, Week 2, 2022", run.Text(GM + "_currentDate"));
            Assert.True(run.Bool("LeafProperties", "leafCollection11", "ready"));
            Assert.True(run.Obj(Slot + "/coin").activeSelf);
            run.Clean();
        }

        [Fact]
        public void PauseHoldsTheClockAndTheTimeOutOffersOvertimeOrTrash()
        {
            using var run = Factory(pluck: true);
            // The overtime panel's trash button is refused before any time-out exists.
            run.Refused(Click("GameManager/overtimePanel/_trash"));
            // wither1 gets a clock of 3600, long enough that the day ends while it is still
            // running.
            run.Do(Buy("0/wither1"), Click(Install + "installMachineButton")).Do(Move).Do($"call {Clock}_slider Slider value 3600");
            // With zero workers the start is refused with UI_330's text. Workers go back to 6
            // before the real start.
            DayTests.Set(run, "GameState", "globals", "workers", new IntType(0));
            run.Do(Click(Slot + "/beaconButton"));
            Assert.Equal(UI(run, "UI_330"), Warning(run));
            DayTests.Set(run, "GameState", "globals", "workers", new IntType(6));
            // While running, the clock and settings sliders are refused. A sell attempt brings
            // UI_338's warning, and the timer stays 3600 with machine1 still in the slot.
            run.Do(Click(Slot + "/beaconButton")).Refused($"call {Clock}_slider Slider value 100").Refused($"call {Slider1} Slider value 0.5")
                .Do(Click(Settings + "sellMachineButton"), "wait 3");
            Assert.Equal(3600, run.Int("FactorySlots", "slot1", "timerSettings"));
            Assert.Equal(UI(run, "UI_338"), Warning(run));
            Assert.Equal("machine1", run.Str("FactorySlots", "slot1", "machineID"));

            // Skipping the day with leaves in process asks about overtime. Cancelling closes the
            // panel and leaves LeafLoop playing.
            run.Do(Click(GM + "_topBarMiddlePanel/skipButton"));
            Assert.Equal("There are still 1.5 kg of leaves in process. Work overtime?", run.Text(GM + "overtimeMessage"));
            run.Do(Click(GM + "overtimePanel/_cancelSkip"));
            Assert.False(run.Obj(GM + "overtimePanel").activeSelf);
            Assert.True(run.Get<LeafLoop>("GameManager").playing);
            // After playButton, statusTime and the batch's moisture are unchanged over three more
            // seconds, so the pause holds both the clock and the drying.
            run.Do(Click(GM + "_topBarMiddlePanel/playButton"), "wait 2");
            string time = run.Text(GM + "statusTime");
            float moisture = run.Float("LeafProperties", "leafCollection11", "moisture");
            run.Do("wait 3");
            Assert.Equal(time, run.Text(GM + "statusTime"));
            Assert.Equal(moisture, run.Float("LeafProperties", "leafCollection11", "moisture"));

            // Fifteen fast-forward seconds reach the end of the day. The panel offers overtime,
            // hides skip-trash and prices overtime at $30.
            run.Do(Click(GM + "_topBarMiddlePanel/fastForwardButton2"), "wait 15");
            Assert.True(run.Obj(GM + "overtimePanel/_overtime").activeSelf);
            Assert.False(run.Obj(GM + "overtimePanel/_skipTrash").activeSelf);
            Assert.Equal("Overtime costs $30 (half a day of wages)", run.Text(GM + "overtimeCost"));
            // With $20, below the $30 price, paying is refused with UI_329. Money stays 20 and the
            // panel stays open.
            DayTests.Set(run, "GameState", "globals", "money", new IntType(20));
            run.Do(Click(GM + "overtimePanel/_overtime"), "wait 1");
            Assert.Equal(UI(run, "UI_329"), Warning(run));
            Assert.Equal(20, run.Int("GameState", "globals", "money"));
            Assert.True(run.Obj(GM + "overtimePanel").activeSelf);

            DayTests.Set(run, "GameState", "globals", "money", new IntType(1000));
            // With $1000, overtime costs 30, leaving 970, and the overtime button turns
            // non-interactable.
            run.Do(Click(GM + "overtimePanel/_overtime"));
            Assert.Equal(970, run.Int("GameState", "globals", "money"));
            Assert.Equal(UI(run, "UI_336") + " 30/-", Warning(run));
            Assert.False(run.Get<Button>(GM + "overtimePanel/_overtime").interactable);
            // Once the overtime runs out the panel returns. Trash then moves to week 2, deletes
            // leafCollection11 and makes overtime interactable again.
            run.Do("wait 8");
            Assert.True(run.Obj(GM + "overtimePanel").activeSelf);
            run.Do(Click(GM + "overtimePanel/_trash"), "wait 1");
            Assert.Equal("Jan, Week 2, 2022", run.Text(GM + "_currentDate"));
            Assert.False(run.Db("LeafProperties").EntryExists("LeafProperties", "leafCollection11"));
            Assert.EndsWith(UI(run, "UI_332"), Warning(run));
            Assert.True(run.Get<Button>(GM + "overtimePanel/_overtime").interactable);
            run.Clean();
        }

        [Fact]
        public void MachinesAreBoughtWithinLevelAndPurseSetUpAndSoldForHalf()
        {
            using var run = DayTests.Level();
            // The shed handlers are called directly. The vanish call is checked by the trigger it
            // left on the Animator, and after the day change shed0 is inactive.
            run.Do("call GameManager/shed0 Shed0Viz shed0Vanish");
            Assert.Equal("vanish", run.Get<Animator>(GM + "shed0").lastTrigger);
            run.Do("call GameManager/shed0 Shed0Viz shed0Appear", DayTests.Next, "wait 3", "call " + Slot + " HoldingAreaSelectButton HoldingAreaButton");
            Assert.False(run.Obj(GM + "shed0").activeSelf);
            // Install buttons carry lock labels: wither2 needs level 2 and dry2 the full version,
            // while roast1 is open.
            Assert.Equal("Level 2", run.Text(Install + "buttonParents0/wither2/level/levelT"));
            Assert.False(run.Get<Button>(Install + "buttonParents0/wither2").interactable);
            Assert.Equal("Full version", run.Text(Install + "buttonParents5/dry2/level/levelT"));
            Assert.True(run.Get<Button>(Install + "buttonParents6/roast1").interactable);
            run.Do(Click(GM + "processButton"), Click(GM + "processPanel/processButtonRoot/process6"));
            Assert.Equal(UI(run, "processB6"), run.Text(GM + "processPanel/processText"));
            Assert.Equal(1, run.Get<CanvasGroup>(GM + "panelRoot/machinePanel").alpha);

            // roast1 costs 700. At 699 the install is refused with UI_329 and slot 1 stays empty;
            // at 5000 it installs as machine14, leaving 4300.
            DayTests.Set(run, "GameState", "globals", "money", new IntType(699));
            run.Do(Buy("6/roast1"), Click(Install + "installMachineButton"));
            Assert.Equal(UI(run, "UI_329"), Warning(run));
            Assert.False(run.Bool("FactorySlots", "slot1", "hasMachine"));
            DayTests.Set(run, "GameState", "globals", "money", new IntType(5000));
            run.Do(Click(Install + "installMachineButton"));
            Assert.Equal("machine14", run.Str("FactorySlots", "slot1", "machineID"));
            Assert.Equal(1, run.Get<CanvasGroup>(Settings.TrimEnd('/')).alpha);
            Assert.NotNull(run.Obj(Slot + "/isoIconRoot/machine"));
            // A second install on the occupied slot is refused, so money stays 4300.
            run.Refused(Click(Install + "installMachineButton"));
            Assert.Equal(4300, run.Int("GameState", "globals", "money"));

            run.Do(Click(Clock + "MinUp3"), Click(Clock + "MinDn4"));
            Assert.Equal("00:09", run.Text(Clock + "clock"));
            // Moving Slider1 from 150 to 250 stores 250 in slider1 and must raise moistureLoss
            // above its value at 150.
            run.Do($"call {Slider1} Slider value 150");
            float loss = run.Float("FactorySlots", "slot1", "moistureLoss");
            run.Do($"call {Slider1} Slider value 250");
            Assert.Equal(250, run.Float("FactorySlots", "slot1", "slider1"));
            Assert.True(run.Float("FactorySlots", "slot1", "moistureLoss") > loss);
            // No leaves were loaded in this run, so starting gives UI_337 and the machine stays
            // off.
            run.Do(Click(Settings + "startStopMachineButton"));
            Assert.Equal(UI(run, "UI_337"), Warning(run));
            Assert.False(run.Bool("FactorySlots", "slot1", "machineOn"));

            // Selling refunds half the price: 4300 + 350 = 4650. The slot id resets to machine0,
            // the install panel returns and a second sell is refused.
            run.Do(Click(Settings + "sellMachineButton"));
            Assert.Equal(4650, run.Int("GameState", "globals", "money"));
            Assert.Equal("machine0", run.Str("FactorySlots", "slot1", "machineID"));
            Assert.Equal(1, run.Get<CanvasGroup>(Install.TrimEnd('/')).alpha);
            run.Refused(Click(Settings + "sellMachineButton"));
            // oxid1 then installs as machine8 for 500: 4650 − 500 = 4150.
            run.Do(Buy("3/oxid1"), Click(Install + "installMachineButton"));
            Assert.Equal("machine8", run.Str("FactorySlots", "slot1", "machineID"));
            Assert.Equal(4150, run.Int("GameState", "globals", "money"));
            run.Clean();
        }
    }
}
