/*
 * Exercises facility sites (building, tearing down and blending) through GameRun commands and the
 * ProgressTests helpers that reach a game stage, set database values and end days. Select, Pick,
 * Buy and Deconstruct click a site, a catalogue item and the two panel buttons; Site and Shows
 * read which icon (WIP, Done, DWIP) a site shows. Load restarts the run and loads the save from
 * the menu, so values checked after it come from the saved databases. Blender builds the blending
 * facility the last two tests share, and Move drags leaves from the first holding area into one of
 * its storages with a chosen share.
 */
using Databox;
using ChartUtil.Demo;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FacilityTests
    {
        /// <summary>
        /// Paths to the facility tab, its catalogue and its deconstruct panel, and the commands
        /// pressing their buy and deconstruct buttons.
        /// </summary>
        const string GM = "GameManager/", Tab = GM + "panelRoot/facilityPanel/", Panel = Tab + "catalogue/", Decon = Tab + "facilityDeconstructPanel/",
            Buy = "call " + Panel + "buy Button onClick", Deconstruct = "call " + Decon + "deconstructButton Button onClick";

        static string Select(int slot) { return $"call GameManager/facilitiesRoot/facilitySlot{slot} FacilitySelectButton facilityButton"; }
        static string Pick(int facility) { return $"call {Panel}buttonParent/facility{facility} Button onClick"; }
        static string Site(int slot) { return $"{GM}facilitiesRoot/facilitySlot{slot}/"; }
        static bool Shows(GameRun run, int slot, string part) { return run.Obj(Site(slot) + "isoIconRoot/facility/" + part).activeSelf; }
        /// <summary>
        /// Ends the day the given number of times with ProgressTests.Day; zero does nothing.
        /// </summary>
        static void Repeat(GameRun run, int days) { for (int i = 0; i < days; i++) run.Do(ProgressTests.Day); }
        /// <summary>
        /// Restarts the run, presses load in the menu after two seconds, then waits ten seconds
        /// before anything is checked.
        /// </summary>
        static void Load(GameRun run) { run.Restart().Do("wait 2", "call GameManager/menuPanel/loadGameButton Button onClick", "wait 10"); }

        [Fact]
        public void WorkersQuartersAreBuiltOverTheirDaysAddWorkersAndCanBeTornDown()
        {
            using var run = ProgressTests.Reach(1);
            // The day's expense and income live on Assets.Settings, so they are compared there
            // rather than through the databases.
            var tgs = Assets.Settings;
            int money = run.Int("GameState", "globals", "money"), expense = tgs.todayExpense, income = tgs.todayIncome;
            run.Do(Select(2));
            Assert.Equal(1, run.Get<CanvasGroup>(Tab + "catalogue").alpha);
            // The buy button stays disabled until a catalogue item is picked.
            Assert.False(run.Get<Button>(Panel + "buy").interactable);
            run.Do(Pick(1));
            Assert.Equal("$ 3000", run.Text(Panel + "priceR"));
            Assert.True(run.Obj(Panel + "buttonParent/facility1/border").activeSelf);
            // Buying facility 1 costs 3000: money falls and the day's expense rises by that much,
            // and the slot records facility1 with a three-day build.
            run.Do(Buy);
            Assert.Equal(money - 3000, run.Int("GameState", "globals", "money"));
            Assert.Equal(expense + 3000, tgs.todayExpense);
            Assert.Equal("facility1", run.Str("FacilitySlots", "facilitySlot2", "facilityID"));
            Assert.Equal("Building: 3 days left", run.Text(Site(2) + "callout/calloutText"));
            Assert.True(Shows(run, 2, "WIP"));
            Assert.False(Shows(run, 2, "Done"));

            // One day in, the save is loaded again and the site must still show only WIP, with
            // maxWorkers at 6.
            Repeat(run, 1);
            Load(run);
            Assert.True(Shows(run, 2, "WIP") && !Shows(run, 2, "Done"));
            Assert.Equal(6, run.Int("GameState", "globals", "maxWorkers"));
            // Two more days bring maxWorkers to 12, six more; the Done icon and the 0/12 worker
            // count are checked after one further day.
            Repeat(run, 2);
            Assert.Equal(12, run.Int("GameState", "globals", "maxWorkers"));
            run.Do(ProgressTests.Day);
            Assert.Equal("0/12", run.Text(GM + "workers"));
            Assert.True(Shows(run, 2, "Done"));
            Assert.False(Shows(run, 2, "WIP"));

            money = run.Int("GameState", "globals", "money");
            // Selecting a built site opens the deconstruct panel instead of the catalogue; tearing
            // down facility 1 costs 1000 and needs 2 workers.
            run.Do(Select(2));
            Assert.Equal(1, run.Get<CanvasGroup>(Tab + "facilityDeconstructPanel").alpha);
            Assert.Equal(0, run.Get<CanvasGroup>(Tab + "catalogue").alpha);
            Assert.Equal("$ 1000", run.Text(Decon + "deconstructionPriceT"));
            Assert.Equal("Needs 2 workers", run.Text(Decon + "deconstructionworkerReqT"));
            run.Do(Deconstruct);
            Assert.Equal(money - 1000, run.Int("GameState", "globals", "money"));
            Assert.Equal(income + 1000, Assets.Settings.todayIncome);
            Assert.Equal("Demolishing: 3 days left", run.Text(Site(2) + "callout/calloutText"));
            Assert.True(Shows(run, 2, "DWIP"));
            // Demolishing also takes three days and survives a reload; after the remaining three
            // the facility object is gone, the slot is marked empty and maxWorkers is back at 6.
            Repeat(run, 1);
            Load(run);
            Assert.True(Shows(run, 2, "DWIP") && !Shows(run, 2, "Done"));
            Repeat(run, 3);
            Assert.Null(run.Obj(Site(2) + "isoIconRoot").transform.Find("facility"));
            Assert.False(run.Bool("FacilitySlots", "facilitySlot2", "hasFacility"));
            Assert.Equal(500, run.Int("FacilitySlots", "facilitySlot2", "deconstructing"));
            Assert.Equal(6, run.Int("GameState", "globals", "maxWorkers"));
            run.Clean();
        }

        [Fact]
        public void FacilitiesWaitForTheirLevelAndAreRefusedWithoutMoneyOrWorkers()
        {
            // After ProgressTests.Reach(1), site 3's catalogue locks facility 2 behind a level-3
            // label and labels facility 3 level 2.
            using var run = ProgressTests.Reach(1);
            run.Do(Select(3));
            Assert.False(run.Get<Button>(Panel + "buttonParent/facility2").interactable);
            Assert.Equal("Level 3", run.Text(Panel + "buttonParent/facility2/level/levelT"));
            Assert.Equal("Level 2", run.Text(Panel + "buttonParent/facility3/level/levelT"));

            // Money one below the 3000 price is refused with a warning; at exactly 3000 with
            // workers set to 1 the buy fails on workers, leaving the slot empty and the money
            // unchanged.
            ProgressTests.Set(run, "GameState", "globals", "money", new IntType(2999));
            run.Do(Pick(1), Buy);
            Assert.Equal("Not enough money.", run.Text(GM + "warningBox/messageText"));
            ProgressTests.Set(run, "GameState", "globals", "money", new IntType(3000));
            ProgressTests.Set(run, "GameState", "globals", "workers", new IntType(1));
            run.Do(Pick(1), Buy);
            Assert.Equal("Not enough workers.", run.Text(GM + "warningBox/messageText"));
            Assert.False(run.Bool("FacilitySlots", "facilitySlot3", "hasFacility"));
            Assert.Equal(3000, run.Int("GameState", "globals", "money"));

            // With 2 workers the buy goes through and spends all 3000; selecting the site while it
            // is being built opens neither panel.
            ProgressTests.Set(run, "GameState", "globals", "workers", new IntType(2));
            run.Do(Pick(1), Buy, Select(3));
            Assert.Equal(0, run.Int("GameState", "globals", "money"));
            Assert.Equal(0, run.Get<CanvasGroup>(Tab + "catalogue").alpha);
            Assert.Equal(0, run.Get<CanvasGroup>(Tab + "facilityDeconstructPanel").alpha);

            // Tearing down site 1 with no money left is refused: its deconstructing value stays
            // 500 and it still shows Done.
            run.Do(Select(1), Deconstruct);
            Assert.Equal("Not enough money.", run.Text(GM + "warningBox/messageText"));
            Assert.Equal(500, run.Int("FacilitySlots", "facilitySlot1", "deconstructing"));
            Assert.True(Shows(run, 1, "Done"));
            run.Clean();
        }

        /// <summary>A level-3 game with a blending facility finished on site 3 (storages 301, 302 and 303), the game saved
        /// and loaded again while it was being built if asked.</summary>
        static GameRun Blender(bool load = false)
        {
            // Reach(3) and 20000 money make facility 2 affordable and unlocked; it is bought on
            // site 3, one day passes, and when load is asked the save is reloaded and blending is
            // expected to be refused mid-build.
            var run = ProgressTests.Reach(3);
            ProgressTests.Set(run, "GameState", "globals", "money", new IntType(20000));
            run.Do(Select(3), Pick(2), Buy);
            Repeat(run, 1);
            if (load)
            {
                Load(run);
                run.Refused(Blend);
            }
            // Four more days, five in all, leave the site showing Done.
            Repeat(run, 4);
            Assert.True(Shows(run, 3, "Done"));
            return run;
        }

        /// <summary>
        /// The finished blender's icon folder, holding its three storages and progress label, and
        /// the command pressing its blend button.
        /// </summary>
        const string Store = GM + "facilitiesRoot/facilitySlot3/isoIconRoot/facility/Done/", Blend = "call " + Store + "button Button onClick";

        /// <summary>
        /// Begins a drag on holdingArea0, drops it on the named storage, ends the drag, then sets
        /// the weight slider to percent and presses drop, in that order.
        /// </summary>
        static string[] Move(string storage, int percent)
        {
            return new[] { "call GameManager/holdingAreaRoot/holdingArea0 HoldingAreaSelectButton HoldingAreaBeginDrag",
                $"call {Store}{storage} HoldingAreaSelectButton HoldingAreaDrop", "call GameManager/holdingAreaRoot/holdingArea0 HoldingAreaSelectButton HoldingAreaEndDrag",
                $"call GameManager/_weightSliderPanel/_weightSlider Slider value {percent}", "call GameManager/_weightSliderPanel/_dropButton Button onClick" };
        }

        [Fact]
        public void ABlendingFacilityBlendsTwoStoragesIntoTheThirdDuringTheFactoryDay()
        {
            using var run = Blender(load: true);
            // Plucks land 1 and moves the day on; leafCollection1's kgs is then the weight split
            // between the storages.
            run.Do("call GameManager/farmlandRoot/land1 LandSelectButton LandButton", "call GameManager/panelRoot/pluckingPanel/pluckingPanel/leafButton1 Button onClick",
                "call GameManager/_topBarMiddlePanel/dayProgressButton Button onClick", "wait 3");
            float kgs = run.Float("LeafProperties", "leafCollection1", "kgs");
            Assert.Equal("10", run.Text(Store + "progress"));
            // Half goes to StorageA and all of the rest to StorageB, so the two sum to the plucked
            // weight to 3 decimals and neither is empty.
            run.Do(Move("StorageA", 50)).Do(Move("StorageB", 100));
            float a = run.Float("LeafProperties", "leafCollection301", "kgs"), b = run.Float("LeafProperties", "leafCollection302", "kgs");
            Assert.Equal(kgs, a + b, 3);
            Assert.True(a > 0 && b > 0);

            // Half a second into a blend the storages are disabled and progress has left 10; a
            // second later 301 and 302 are deleted, 303 holds their total (shown rounded to one
            // decimal), and the storages are enabled again with progress back at 10.
            run.Do("call GameManager/_topBarMiddlePanel/fastForwardButton2 Button onClick", Blend, "wait 0.5");
            Assert.False(run.Get<HoldingAreaSelectButton>(Store + "StorageA")._enabled);
            Assert.NotEqual("10", run.Text(Store + "progress"));
            run.Do("wait 1");
            Assert.False(run.Db("LeafProperties").EntryExists("LeafProperties", "leafCollection301"));
            Assert.False(run.Db("LeafProperties").EntryExists("LeafProperties", "leafCollection302"));
            Assert.Equal(kgs, run.Float("LeafProperties", "leafCollection303", "kgs"), 3);
            Assert.Equal(System.Math.Round(kgs, 1) + " kg", run.Text(Store + "StorageC/kgs"));
            Assert.True(run.Obj(Store + "StorageC/full").activeSelf);
            Assert.True(run.Obj(Store + "StorageA/empty").activeSelf);
            Assert.Equal("10", run.Text(Store + "progress"));
            Assert.True(run.Get<HoldingAreaSelectButton>(Store + "StorageA")._enabled);
            run.Clean();
        }

        [Fact]
        public void BlendingTakesOnlyFilledStoragesOfOneTeaAndCultivarAndAveragesByWeight()
        {
            using var run = Blender();
            var leaves = run.Db("LeafProperties");
            // Copies leafCollection0 as the given storage's collection, then sets its tea type,
            // cultivar, weight and quality, with sweet equal to quality.
            void Fill(int id, int type, int clone, float kgs, float quality)
            {
                leaves.RegisterToDatabase(leaves, "LeafProperties", "leafCollection0", "leafCollection" + id);
                ProgressTests.Set(run, "LeafProperties", "leafCollection" + id, "leafType", new IntType(type));
                ProgressTests.Set(run, "LeafProperties", "leafCollection" + id, "cloneID", new IntType(clone));
                ProgressTests.Set(run, "LeafProperties", "leafCollection" + id, "kgs", new FloatType(kgs));
                ProgressTests.Set(run, "LeafProperties", "leafCollection" + id, "quality", new FloatType(quality));
                ProgressTests.Set(run, "LeafProperties", "leafCollection" + id, "sweet", new FloatType(quality));
            }
            string Warning() => run.Text(GM + "warningBox/messageText");
            run.Do("call GameManager/_topBarMiddlePanel/dayProgressButton Button onClick", "wait 3", "call GameManager/_topBarMiddlePanel/fastForwardButton2 Button onClick", Blend);
            // With no storage filled the blend is refused; different tea types, then different
            // cultivars, each get their own warning, and a refused blend leaves StorageA enabled.
            Assert.Equal("Fill the storages with leaves first.", Warning());
            Fill(301, 1, 1, 1, 2);
            Fill(302, 2, 1, 3, 4);
            run.Do(Blend);
            Assert.Equal("Blend only leaves of the same tea type.", Warning());
            Fill(302, 1, 2, 3, 4);
            run.Do(Blend);
            Assert.Equal("Blend only leaves of the same cultivar.", Warning());
            Assert.True(run.Get<HoldingAreaSelectButton>(Store + "StorageA")._enabled);

            // Matching storages blend by weight: 1 kg at quality 2 and 3 kg at quality 4 give 4 kg
            // at (1*2 + 3*4) / 4 = 3.5, where a plain mean would give 3; sweet averages alike and
            // the tea type carries over.
            Fill(302, 1, 1, 3, 4);
            run.Do(Blend, "wait 2");
            Assert.Equal(4, run.Float("LeafProperties", "leafCollection303", "kgs"));
            Assert.Equal(3.5f, run.Float("LeafProperties", "leafCollection303", "quality"));
            Assert.Equal(3.5f, run.Float("LeafProperties", "leafCollection303", "sweet"));
            Assert.Equal(1, run.Int("LeafProperties", "leafCollection303", "leafType"));

            // After the play button the same blend is refused with the factory-time warning.
            run.Do("call GameManager/_topBarMiddlePanel/playButton Button onClick", Blend);
            Assert.Equal("Blending works only during factory time.", Warning());
            run.Clean();
        }
    }
}
