/*
 * Plays the game's tutorials through scripted commands and checks progress, the step counter on
 * the Tutorial component of GameManager. The first test starts a new game and goes through
 * plucking, withering, oxidising, roasting and shipping an order, then compares the distinct
 * "progressN" log lines with the expected step order and checks that later actions leave the
 * finished tutorial at its last step. The second starts from ProgressTests.Reach(1) and tests
 * going back, skipping and replay from the thumb, then a second level. The helpers only build
 * command strings or read values.
 */
using System.Linq;
using System.Text.RegularExpressions;
using ChartUtil.Demo;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        const string GM = "GameManager/", Next = "call GameManager/nextButton Button onClick";
        const string StartMachine = "call " + GM + "panelRoot/machinePanel/machinePanelCanvas/machineSettingsPanel/startStopMachineButton Button onClick";

        static string Click(string path) { return "call " + GM + path + " Button onClick"; }
        static string Machine(string path) { return Click("panelRoot/machinePanel/machinePanelCanvas/machineInstallPanel/" + path); }
        static string Timer(int minutes) { return "call " + GM + "panelRoot/machinePanel/machinePanelCanvas/machineSettingsPanel/clockPanel/_slider Slider value " + minutes; }
        /// <summary>
        /// Indexes below 10 address holding areas and 10 or more factory areas, so Area(12, m)
        /// targets factoryRoot/holdingArea12.
        /// </summary>
        static string Area(int i, string method) { return $"call {GM}{(i < 10 ? "holdingAreaRoot" : "factoryRoot")}/holdingArea{i} HoldingAreaSelectButton {method}"; }
        /// <summary>
        /// Begins the drag on the source, runs the given drop command (an area's HoldingAreaDrop or
        /// an order's drop), ends the drag, then confirms on the weight slider panel.
        /// </summary>
        static string[] Drop(int from, string onto)
        {
            return new[] { Area(from, "HoldingAreaBeginDrag"), onto, Area(from, "HoldingAreaEndDrag"), Click("_weightSliderPanel/_dropButton") };
        }
        static int Step(GameRun run) { return run.Get<Tutorial>("GameManager").progress; }
        static float Alpha(GameRun run, string path) { return run.Get<CanvasGroup>(GM + path).alpha; }
        /// <summary>
        /// Said(run, 21) reads the english text of entry tutorial21 in UILocalizedStatic.
        /// </summary>
        static string Said(GameRun run, int step) { return run.Str("UILocalizedStatic", "tutorial" + step, "english"); }

        [Fact]
        public void TheFirstTutorialLeadsFromTheFieldToAShippedOrderStepByStepAndIsThenDone()
        {
            using var run = new GameRun().Do("wait 2", "call GameManager/menuPanel/newGameButton Button onClick", "wait 1", "call GameManager/_buttons/skipButton Button onClick", "wait 10");
            run.Do(Next, Click("processButton"), Next, Next, Click("processPanel/processCloseButton"), "call GameManager/farmlandRoot/land1 LandSelectButton LandButton",
                Click("ButtonBarRoot/buttonBars2"), "call GameManager/panelRoot/pluckingPanel/pluckingPanel/leafButton3/checkBox Toggle isOn True");
            // Ticking the third leaf box lands on step 8.
            Assert.Equal(8, Step(run));
            run.Do("call GameManager/panelRoot/pluckingPanel/pluckingPanel/leafButton4/checkBox Toggle isOn True", Click("tutorialPanel/prevButton"), Click("_topBarMiddlePanel/dayProgressButton"), "wait 3");
            // After the day's progress the plucked leaves show as 7 kg in holding area 0.
            Assert.Equal("7 kg", run.Get<TMPro.TextMeshPro>(GM + "holdingAreaRoot/holdingArea0/kgs").text);
            run.Do(Next, Click("processButton"));
            foreach (var p in new[] { 23, 24, 25 }) run.Do($"call {GM}processPanel/processButtonRoot/process{p} Button onClick");
            run.Do(Click("processPanel/processCloseButton"), Area(10, "HoldingAreaButton"), Machine("buttonParents0/wither3"), Next);
            // Once wither3 is chosen, choosing it again is refused; installing and a 20 minute
            // timer reach step 21 with its speech text.
            run.Refused(Machine("buttonParents0/wither3")).Do(Machine("installMachineButton"), Next, Timer(20));
            Assert.Equal(21, Step(run));
            Assert.Equal(Said(run, 21), run.Text(GM + "speechText"));

            run.Do(Timer(10)).Do(Drop(0, Area(10, "HoldingAreaDrop")))
                .Do(StartMachine, Click("ButtonBarRoot/buttonBars6"), Next, Click("_topBarMiddlePanel/fastForwardButton"), "wait 20");
            run.Do(Area(11, "HoldingAreaButton"), Machine("buttonParents3/oxid1"), Next, Machine("installMachineButton"), Timer(150))
                .Do(Drop(10, Area(11, "HoldingAreaDrop"))).Do(StartMachine, Click("ButtonBarRoot/buttonBars6"), "wait 75");
            run.Do(Area(12, "HoldingAreaButton"), Machine("buttonParents6/roast1"), Machine("installMachineButton"), Timer(50))
                .Do(Drop(11, Area(12, "HoldingAreaDrop"))).Do(Next, Click("factoryRoot/holdingArea12/beaconButton"), "wait 1",
                Click("ButtonBarRoot/buttonBars6"), "wait 60", Next, Area(12, "HoldingAreaButton"));
            // The order object's name contains a space, so its path is quoted.
            run.Do(Drop(12, $"call \"{GM}ordersPanel/orders/Order 1\" OrderButton DroppedOnOrderButton"))
                .Do(Next, Area(13, "HoldingAreaButton"), Machine("buttonParents0/wither2"), Machine("installMachineButton")).Do(Drop(12, Area(13, "HoldingAreaDrop")));
            // tutDone0 is already set after the last factory drop, before delivery.
            Assert.True(run.Bool("GameData", "runtimeData", "tutDone0"));
            run.Do(Click("ordersPanel/deliveryButton"));
            Assert.Equal(Said(run, 49), run.Text(GM + "speechText"));
            run.Do(Next, "wait 2");

            // Substring(8) drops the "progress" prefix, so "progress12" gives 12; Distinct keeps
            // first visits only, so going back doesn't repeat a step.
            var reached = run.Log.Where(l => Regex.IsMatch(l, @"^progress\d+$")).Select(l => int.Parse(l.Substring(8))).Distinct();
            // Expected order: 1 to 8, then 12, 11, 13, 14, 15, 99, 100, 101, then 16 to 47
            // (Range(16, 32)), 94 to 98, then 48 and 49; steps 9 and 10 never appear.
            var order = Enumerable.Range(1, 8).Concat(new[] { 12, 11, 13, 14, 15, 99, 100, 101 }).Concat(Enumerable.Range(16, 32))
                .Concat(Enumerable.Range(94, 5)).Concat(new[] { 48, 49 });
            Assert.Equal(order, reached);
            Assert.Equal(0, Alpha(run, "tutorialPanel"));
            Assert.Equal(1, Alpha(run, "levelUpPanel"));
            Assert.True(run.Get<Button>(GM + "_topBarMiddlePanel/dayProgressButton").interactable);
            Assert.Equal(2, run.Int("GameState", "globals", "orderNo"));
            Assert.Equal("Jan, Week 2, 2022", run.Text(GM + "_currentDate"));

            // the first tutorial's buttons (back at step 12 gave start plucking one) don't pull the factory tutorial back
            run.Do(Click("_topBarMiddlePanel/dayProgressButton"), "wait 3");
            // Step 103 must hold through the factory selection, install and plucking below.
            Assert.Equal(103, Step(run));
            run.Do(Area(14, "HoldingAreaButton"), Machine("buttonParents6/roast1"));
            Assert.Equal(103, Step(run));
            run.Do(Machine("installMachineButton"));
            Assert.Equal(103, Step(run));
            run.Do(Click("_topBarMiddlePanel/skipButton"), "wait 1", "call GameManager/farmlandRoot/land1 LandSelectButton LandButton", Click("ButtonBarRoot/buttonBars2"),
                "call GameManager/panelRoot/pluckingPanel/pluckingPanel/leafButton1/checkBox Toggle isOn True", Click("panelRoot/pluckingPanel/pluckingPanel/startStopPluckButton"));
            Assert.Equal(103, Step(run));
            run.Clean();
        }

        [Fact]
        public void TheLevelTutorialsGoOnAndBackAreSkippedAndReplayedWithTheThumb()
        {
            using var run = ProgressTests.Reach(1);
            // Reaching level 1 starts the level tutorial at step 54, with its skip button shown.
            Assert.Equal(54, Step(run));
            Assert.Equal(Said(run, 54), run.Text(GM + "speechText"));
            Assert.True(run.Obj(GM + "skipTutorialButton").activeSelf);
            run.Do(Next);
            // Next moves the speech from the left panel to the right, into speechText1; prevButton
            // moves it back.
            Assert.Equal((0f, 1f), (Alpha(run, "leftSideTut"), Alpha(run, "rightSideTut")));
            Assert.Equal(Said(run, 55), run.Text(GM + "speechText1"));
            run.Do(Click("tutorialPanel/prevButton"));
            Assert.Equal((1f, 0f), (Alpha(run, "leftSideTut"), Alpha(run, "rightSideTut")));
            run.Do(Next, Next, Next);
            // Tutorial steps set the selected land to 3 and, later, the selected facility to 1.
            Assert.Equal(3, Assets.Settings._currentlySelectedLandID);
            run.Do(Next);
            Assert.Equal(1, Alpha(run, "cultivarPanel"));
            run.Do(Next);
            Assert.Equal(0, Alpha(run, "cultivarPanel"));
            Assert.Equal(1, Alpha(run, "panelRoot/seasonsPanel"));
            run.Do(Next, Next, Next, Next, Next);
            Assert.Equal(1, Assets.Settings._currentlySelectedFacilityID);
            run.Do(Next, Next);
            Assert.Equal(0, Alpha(run, "tutorialPanel"));
            // After the last step the panel hides, the thumb replaces the next button and tutDone0
            // is set.
            Assert.True(run.Obj(GM + "thumb").activeSelf);
            Assert.False(run.Obj(GM + "nextButton").activeSelf);
            Assert.True(run.Bool("GameData", "runtimeData", "tutDone0"));
            run.Do(Click("thumb"));
            // The thumb replays from step 54; skipping at the next step hides the panel again and
            // leaves the thumb.
            Assert.Equal((54, 1f), (Step(run), Alpha(run, "tutorialPanel")));
            run.Do(Next, Click("skipTutorialButton"));
            Assert.Equal((0f, 0f), (Alpha(run, "tutorialPanel"), Alpha(run, "rightSideTut")));
            Assert.True(run.Obj(GM + "thumb").activeSelf);
            run.Clean();

            run.Do("call GameManager LevelLoader skipL2").Do(ProgressTests.Day).Do("call GameManager/newLevelUnlocked/proceedButton Button onClick",
                "wait 1", "call GameManager/_buttons/skipButton Button onClick", "wait 10");
            // The second level's tutorial starts at step 67 and clears tutDone0.
            Assert.Equal((67, 1f), (Step(run), Alpha(run, "tutorialPanel")));
            Assert.False(run.Bool("GameData", "runtimeData", "tutDone0"));
            // 23 presses from step 67 reach step 90, whose text is checked before the skip sets
            // tutDone0 again.
            for (int i = 0; i < 23; i++) run.Do(Next);
            Assert.Equal(Said(run, 90), run.Text(GM + "speechText"));
            run.Do(Click("skipTutorialButton"));
            Assert.Equal(0, Alpha(run, "tutorialPanel"));
            Assert.True(run.Bool("GameData", "runtimeData", "tutDone0"));
            run.Clean();
        }
    }
}
