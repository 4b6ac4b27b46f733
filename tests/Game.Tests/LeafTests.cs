/*
 * Writes a saved game straight into a run's save folder, then drives the leaf batch screens
 * through GameRun commands and checks both what is shown and what ends up in the Databox tables.
 * Each test starts with SavedGame.Load, whose setup callback writes the save files before the
 * menu's load button is pressed. Drag builds the begin, drop and end calls that every move uses,
 * and On forms the drop. Holding area n shows leafCollection n+1, so Area + 0 is the 40 kg fresh
 * batch. Factory + 10 is factory slot 1, whose new batch becomes leafCollection11, and facility
 * storages A and B take leafCollection201 and 202.
 */
using System.Linq;
using ChartUtil.Demo;
using Databox;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>A saved game in the demo's slot 0, loaded from the menu: the shipped data at a level and month, with batches
    /// in the storages (1: 40 kg fresh leaves; 2..5: 20 kg of finished white, green, oolong, black tea of quality 2.5, 3,
    /// 3.5, 4; 6: 6 kg black of quality 4.5), machines in factory slots 1 (machine3, 200 kg), 2 (machine4, 30 kg) and
    /// 3 (machine1, the sun withering mat), and a storage facility (four storages) on facility site 2.</summary>
    static class SavedGame
    {
        /// <summary>
        /// Area and Factory end without an index, so a test appends the holding area number, and
        /// Storage ends without a letter, so one of the facility's storages is appended. Drop is
        /// the whole command that presses the weight panel's drop button.
        /// </summary>
        public const string GM = "GameManager/", Area = GM + "holdingAreaRoot/holdingArea", Factory = GM + "factoryRoot/holdingArea", Weight = GM + "_weightSliderPanel/",
            Drop = "call " + Weight + "_dropButton Button onClick", Storage = GM + "facilitiesRoot/facilitySlot2/isoIconRoot/facility/Done/Storage";

        /// <summary>The saved game loaded, in the morning or, as the factory slots ask, once the day's factory has started.</summary>
        public static GameRun Load(int level, int month = 1, bool factory = false)
        {
            // Write receives this run's own folder through the setup callback, so each test loads
            // only the files it wrote itself.
            var run = new GameRun("menu", r => Write(r.Folder, level, month)).Do("call GameManager/menuPanel/loadGameButton Button onClick", "wait 8");
            return factory ? run.Do(DayTests.Next, "wait 3") : run;
        }

        /// <summary>A drag from a storage, factory slot or facility storage (a path) dropped on a target ("path Component Method").</summary>
        public static string[] Drag(string from, string onto)
        {
            // The drop is always wrapped in begin drag and end drag, so the drag is finished even
            // when the drop is refused. A test that expects a refusal splits the array and runs
            // only the middle command with Refused.
            return new[] { $"call {from} HoldingAreaSelectButton HoldingAreaBeginDrag", "call " + onto, $"call {from} HoldingAreaSelectButton HoldingAreaEndDrag" };
        }

        /// <summary>
        /// Gives the "path Component Method" form that Drag expects for a drop onto a holding area.
        /// </summary>
        public static string On(string area) { return area + " HoldingAreaSelectButton HoldingAreaDrop"; }
        /// <summary>
        /// Reads the label under a holding area as shown text such as "30 kg", not the stored
        /// float.
        /// </summary>
        public static string Kgs(GameRun run, string area) { return run.Get<TMPro.TextMeshPro>(area + "/kgs").text; }
        public static string Warning(GameRun run) { return run.Text(GM + "warningBox/messageText"); }
        /// <summary>
        /// Looks the id up in the shipped English table, so warnings are compared with the game's
        /// own wording.
        /// </summary>
        public static string UI(GameRun run, string id) { return run.Str("UILocalizedStatic", id, "english"); }

        static void Write(string folder, int level, int month)
        {
            // Every following SaveDatabase call depends on this path already pointing at the run's
            // folder.
            Application.persistentDataPath = folder;
            // Slot 0 is marked as used. gameProgress0 is 3 below level 3 and 7 from level 3 on,
            // and the tutorial counts as done only below level 3. For example, Load(1) writes 3
            // and true, and Load(3) writes 7 and false.
            Save("GameData", "GameData", db => Set(db, "runtimeData", ("hasSlot0", new BoolType(true)),
                ("gameProgress0", new IntType(level < 3 ? 3 : 7)), ("tutDone0", new BoolType(level < 3))));
            // dayProgress moves in 28-day months: month 1 gives 1, and month 5 gives (5-1)*28+1 =
            // 113.
            Save("GameStateT", "GameState0", db => Set(db, "globals", ("level", new IntType(level)), ("currentMonth", new IntType(month)),
                ("dayProgress", new IntType((month - 1) * 28 + 1))));
            Save("LeafProperties", "LeafProperties0", db =>
            {
                // Each tuple is id, kg, leafType and quality. Only type 0, the fresh batch
                // leafCollection1, gets ready set to false.
                foreach (var (id, kgs, type, quality) in new[] { (1, 40f, 0, 0f), (2, 20f, 1, 2.5f), (3, 20f, 2, 3f), (4, 20f, 3, 3.5f), (5, 20f, 4, 4f), (6, 6f, 4, 4.5f) })
                {
                    // The entry is registered from leafCollection0 before its fields are set. Set
                    // then writes into an existing entry instead of producing only a logged miss.
                    db.RegisterToDatabase(db, "LeafProperties", "leafCollection0", "leafCollection" + id);
                    // bud and firstLeaf each take half the weight, so 40 kg gives 20 and 20.
                    // cloneID 1 is what the inspector test expects to see as Assamica.
                    Set(db, "leafCollection" + id, ("kgs", new FloatType(kgs)), ("ready", new BoolType(type > 0)), ("leafType", new IntType(type)),
                        ("quality", new FloatType(quality)), ("cloneID", new IntType(1)), ("bud", new FloatType(kgs / 2)), ("firstLeaf", new FloatType(kgs / 2)));
                }
            });
            Save("FactorySlots", "FactorySlots0", db =>
            {
                foreach (var (slot, machine) in new[] { (1, "machine3"), (2, "machine4"), (3, "machine1") })
                    Set(db, "slot" + slot, ("hasMachine", new BoolType(true)), ("machineID", new StringType(machine)), ("timerSettings", new IntType(5)));
            });
            Save("FacilitySlots", "FacilitySlots0", db => Set(db, "facilitySlot2", ("hasFacility", new BoolType(true)),
                ("facilityID", new StringType("facility3")), ("constructing", new IntType(-1))));
            // These tables are copied unchanged from the shipped data under their slot-0 names, so
            // every table the load reads is present in the folder.
            foreach (var (shipped, saved) in new[] { ("ChallengeBank", "ChallengeBank0"), ("LandPropertiesT", "LandProperties0"),
                ("PlantPropertiesT", "PlantProperties0"), ("Sales", "Sales0"), ("MonthlySales", "MonthlySales0"), ("StoreBank", "StoreBank0") })
                Save(shipped, saved, null);
        }

        /// <summary>
        /// The object takes the saved name rather than the shipped one, and Set derives the table
        /// name from it.
        /// </summary>
        static void Save(string shipped, string saved, System.Action<DataboxObject> edit)
        {
            var db = new DataboxObject { name = saved };
            db.LoadDatabase(shipped);
            edit?.Invoke(db);
            db.SaveDatabase(saved);
        }

        static void Set(DataboxObject db, string entry, params (string field, DataboxType value)[] fields)
        {
            // The table name is the database name with its trailing zeros trimmed: "GameState0"
            // gives "GameState", "LeafProperties0" gives "LeafProperties", and "GameData" stays as
            // it is. TrimEnd removes every trailing zero, so a name ending in "00" would lose
            // both.
            foreach (var (field, value) in fields) db.SetData(db.name.TrimEnd('0'), entry, field, value);
        }
    }

    public class LeafTests
    {
        /// <summary>
        /// These aliases let the tests below use the shared paths and helpers without the SavedGame
        /// prefix.
        /// </summary>
        const string GM = SavedGame.GM, Area = SavedGame.Area, Factory = SavedGame.Factory, Weight = SavedGame.Weight, Drop = SavedGame.Drop, Storage = SavedGame.Storage;
        static string[] Drag(string from, string onto) { return SavedGame.Drag(from, onto); }
        static string On(string area) { return SavedGame.On(area); }
        static string Kgs(GameRun run, string area) { return SavedGame.Kgs(run, area); }

        /// <summary>
        /// The fresh batch is split into factory slot 1, then part of it goes to facility storage A
        /// by typed weight. All of A's batch then moves to slot 2, and all of slot 1's batch moves
        /// to storage B. Each step checks both the shown kilograms and the table entries.
        /// </summary>
        [Fact]
        public void LeavesMoveBetweenStoragesFactoriesAndFacilityStoragesWholeOrInPart()
        {
            using var run = SavedGame.Load(1, factory: true);
            run.Do(Drag(Area + 0, On(Factory + 10)));
            // An alpha of 1 means the drop opened the weight panel. It stays open until Drop is
            // pressed.
            Assert.Equal(1, run.Get<CanvasGroup>(GM + "_weightSliderPanel").alpha);
            // Slot 1's 200 kg machine does not cap the offer, so the whole 40 kg is offered.
            Assert.Equal("40/40 kg", run.Text(Weight + "_showKgs"));
            // A slider value of 25 on 40 kg moves 10 kg and keeps 30 kg, as the asserts after the
            // drop check.
            run.Do($"call {Weight}_weightSlider Slider value 25", Drop);
            Assert.Equal(0, run.Get<CanvasGroup>(GM + "_weightSliderPanel").alpha);
            Assert.Equal("30 kg", Kgs(run, Area + 0));
            Assert.Equal("10 kg", Kgs(run, Factory + 10));
            Assert.Equal(30, run.Float("LeafProperties", "leafCollection1", "kgs"));
            Assert.Equal(10, run.Float("LeafProperties", "leafCollection11", "kgs"));
            // bud is split in the same ratio as the weight. The 20 kg of bud in 40 kg becomes 5 in
            // the new 10 kg batch and 15 in the 30 kg left behind.
            Assert.Equal(new[] { 5f, 15f }, new[] { 11, 1 }.Select(n => run.Float("LeafProperties", "leafCollection" + n, "bud")));
            Assert.Equal("leafCollection11", run.Str("FactorySlots", "slot1", "leafCollectionID"));

            var ontoField = Drag(Area + 0, On(Area + 7));
            // Only the drop is refused. The begin and end calls still succeed, and the weight
            // panel never opens.
            run.Do(ontoField[0]).Refused(ontoField[1]).Do(ontoField[2]);
            Assert.Equal(0, run.Get<CanvasGroup>(GM + "_weightSliderPanel").alpha);
            // Typing into the weight input sets the amount directly, so 12.5 kg of the remaining
            // 30 kg moves and 17.5 kg stays.
            run.Do(Drag(Area + 0, On(Storage + "A"))).Do($"type {Weight}_weightInput 12.5", Drop);
            Assert.Equal("17.5 kg", Kgs(run, Area + 0));
            Assert.Equal("12.5 kg", Kgs(run, Storage + "A"));
            Assert.Equal(12.5f, run.Float("LeafProperties", "leafCollection201", "kgs"));

            run.Do(Drag(Storage + "A", On(Factory + 11)));
            // From a facility storage the slider starts at 0, so moving all 12.5 kg needs a value
            // of 100.
            Assert.Equal("0/12.5 kg", run.Text(Weight + "_showKgs"));
            run.Do($"call {Weight}_weightSlider Slider value 100", Drop);
            Assert.Equal("12.5 kg", Kgs(run, Factory + 11));
            Assert.Equal("0 kg", Kgs(run, Storage + "A"));
            // A whole move deletes the source entry instead of keeping a 0 kg one. The batch
            // arrives in slot 2 as leafCollection12 with factory set.
            Assert.False(run.Db("LeafProperties").EntryExists("LeafProperties", "leafCollection201"));
            Assert.True(run.Bool("LeafProperties", "leafCollection12", "factory"));

            // Pressing Drop without moving the slider moves all 10 kg here. Slot 1 falls back to
            // leafCollection0, its empty id, and the storage copy leafCollection202 has factory
            // cleared.
            run.Do(Drag(Factory + 10, On(Storage + "B"))).Do(Drop);
            Assert.Equal("10 kg", Kgs(run, Storage + "B"));
            Assert.Equal("leafCollection0", run.Str("FactorySlots", "slot1", "leafCollectionID"));
            Assert.False(run.Bool("LeafProperties", "leafCollection202", "factory"));
            run.Clean();
        }

        /// <summary>
        /// A month 5 save in which several drops onto factory holding areas are turned down. Each
        /// check confirms that the batch weights and slot ids stay as they were.
        /// </summary>
        [Fact]
        public void AMoveTheMachineCannotTakeIsRefusedAndNothingMoves()
        {
            using var run = SavedGame.Load(1, 5, factory: true);
            run.Do(Drag(Area + 0, On(Factory + 11)));
            // The offer is capped at machine4's 30 kg, out of the batch's 40 kg.
            Assert.Equal("30/40 kg", run.Text(Weight + "_showKgs"));
            run.Do($"call {Weight}_weightSlider Slider value 100", Drop);
            // The drop is answered with the UI_344 warning, and the asserts that follow show
            // nothing moved.
            Assert.Equal(SavedGame.UI(run, "UI_344"), SavedGame.Warning(run));
            Assert.Equal(40, run.Float("LeafProperties", "leafCollection1", "kgs"));
            // leafCollection0 is the empty slot id, so slot 2 still holds no batch.
            Assert.Equal("leafCollection0", run.Str("FactorySlots", "slot2", "leafCollectionID"));

            run.Do(Drag(Area + 0, On(Factory + 12)));
            // Holding area 12 answers with UI_343 and never opens the weight panel.
            Assert.Equal(SavedGame.UI(run, "UI_343"), SavedGame.Warning(run));
            Assert.Equal(0, run.Get<CanvasGroup>(GM + "_weightSliderPanel").alpha);

            // Holding area 13 opens no weight panel either.
            run.Do(Drag(Area + 0, On(Factory + 13)));
            Assert.Equal(0, run.Get<CanvasGroup>(GM + "_weightSliderPanel").alpha);
            // Half of 40 kg fills slot 1 with 20 kg. A second batch dragged onto that occupied
            // slot opens no panel, and leafCollection2 keeps its 20 kg.
            run.Do(Drag(Area + 0, On(Factory + 10))).Do($"call {Weight}_weightSlider Slider value 50", Drop).Do(Drag(Area + 1, On(Factory + 10)));
            Assert.Equal(0, run.Get<CanvasGroup>(GM + "_weightSliderPanel").alpha);
            Assert.Equal(20, run.Float("LeafProperties", "leafCollection11", "kgs"));
            Assert.Equal(20, run.Float("LeafProperties", "leafCollection2", "kgs"));
            run.Clean();
        }

        /// <summary>
        /// Holding area 4 is leafCollection5, the 20 kg black batch of quality 4. The chosen
        /// tea-type tab is stored on the batch and restored when it is selected again. Tooltips
        /// appear after a hover delay and hide on hover out.
        /// </summary>
        [Fact]
        public void TheInspectorShowsTheSelectedBatchItsTeaTypesAndTooltips()
        {
            using var run = SavedGame.Load(1);
            const string LI = GM + "panelRoot/leafInspectorPanel/";
            run.Do($"call {Area}4 HoldingAreaSelectButton HoldingAreaButton");
            // Type 4 shows as Black, and cloneID 1 shows as Assamica.
            Assert.Equal(new[] { "Black", "20 kg", "4", "Ready", "Assamica" }, new[] { "_leafType", "_kgs", "_quality", "ready", "clone" }.Select(t => run.Text(LI + t)));
            // Until a tab is picked, the white tea compounds are shown.
            Assert.Equal("White tea compounds", run.Text(LI + "_flavourComp"));
            Assert.Equal("Oolong", run.Text(LI + "teaTypeTab3"));
            run.Do($"call {LI}teaTypeTab3 Button onClick");
            Assert.Equal("Oolong tea compounds", run.Text(LI + "_flavourComp"));
            Assert.True(run.Obj(LI + "oolongComps").activeSelf);
            Assert.False(run.Obj(LI + "whiteComps").activeSelf);
            // The tab choice is written to the batch's own leafInspectorType entry.
            Assert.Equal(3, run.Int("LeafProperties", "leafCollection5", "leafInspectorType"));

            // After selecting another batch and coming back, the Oolong tab is still open, read
            // back from leafInspectorType.
            run.Do($"call {Area}3 HoldingAreaSelectButton HoldingAreaButton", $"call {Area}4 HoldingAreaSelectButton HoldingAreaButton");
            Assert.Equal("Oolong tea compounds", run.Text(LI + "_flavourComp"));

            // The 1.2 s wait lets the hover delay pass. StartsWith allows the tooltip to carry
            // more text after the localized string.
            run.Do($"call {LI}leafPropertiesButton Button onClick", $"call {LI}_leafPropertiesCanvas/hover43 LeafHover HoverIn", "wait 1.2");
            Assert.Equal(1, run.Get<CanvasGroup>(GM + "hover1").alpha);
            Assert.StartsWith(run.Str("UILocalizedStatic", "hover43", "english"), run.Text(GM + "hover1/hover1Text"));
            run.Do($"call {LI}_leafPropertiesCanvas/hover43 LeafHover HoverOut");
            Assert.Equal(0, run.Get<CanvasGroup>(GM + "hover1").alpha);
            var row = LI + "oolongComps/oolongCompound0";
            run.Do($"call {row} LeafCompoundRow DerivativeeNameHoverIn", "wait 1.2");
            // The row's ID picks the localized "compound" + ID text that the tooltip starts with.
            Assert.StartsWith(run.Str("UILocalizedStatic", "compound" + run.Get<LeafCompoundRow>(row).ID, "english"), run.Text(GM + "hover3/hover3Text"));
            run.Do($"call {row} LeafCompoundRow DerivativeeNameHoverOut");
            Assert.Equal(0, run.Get<CanvasGroup>(GM + "hover3").alpha);
            // A legend click with 2 and False hides the oolong compound group.
            run.Do("call GameManager LeafInspector OnItemChemicalLegendsClick 2 False");
            Assert.False(run.Obj(LI + "oolongComps").activeSelf);

            // Holding area 9 holds no batch, because the save fills only areas 0 to 5.
            run.Do($"call {Area}9 HoldingAreaSelectButton HoldingAreaButton");
            Assert.Equal("No leaves", run.Text(LI + "message"));
            run.Clean();
        }

        /// <summary>
        /// A batch dropped on the recycle button is deleted and its place shows as empty.
        /// </summary>
        [Fact]
        public void ARecycledBatchLeavesItsPlaceEmpty()
        {
            using var run = SavedGame.Load(1, factory: true);
            run.Do(Drag(Area + 0, On(Factory + 10))).Do($"call {Weight}_weightSlider Slider value 50", Drop);
            const string Bin = "GameManager/Recycle RecycleButton recycleClicked";
            // A factory batch and a storage batch both go to the bin through the same drag.
            run.Do(Drag(Factory + 10, Bin)).Do(Drag(Area + 1, Bin));
            Assert.Equal("0 kg", Kgs(run, Factory + 10));
            Assert.Equal("leafCollection0", run.Str("FactorySlots", "slot1", "leafCollectionID"));
            Assert.Equal("0 kg", Kgs(run, Area + 1));
            Assert.True(run.Obj(Area + "1/empty").activeSelf);
            Assert.False(run.Obj(Area + "1/full").activeSelf);
            var leaves = run.Db("LeafProperties").GetEntriesFromTable("LeafProperties").Keys.ToArray();
            // Only leafCollection2 and leafCollection11 are gone. leafCollection1 stays with its
            // remaining 20 kg, and leafCollection0 is kept.
            Assert.Equal(new[] { "leafCollection0", "leafCollection1", "leafCollection3", "leafCollection4", "leafCollection5", "leafCollection6" }, leaves.OrderBy(k => k));

            // Binning an empty area deletes no entry and leaves the other batches as they were.
            run.Do(Drag(Area + 9, Bin));
            Assert.Equal(leaves.Length, run.Db("LeafProperties").GetEntriesFromTable("LeafProperties").Count);
            Assert.Equal("20 kg", Kgs(run, Area + 0));
            run.Clean();
        }

        /// <summary>
        /// In link mode a drag from one factory slot to another records where the batch goes next,
        /// without moving any leaves.
        /// </summary>
        [Fact]
        public void ALinkedMachinePassesItsBatchOnWhenItFinishes()
        {
            using var run = SavedGame.Load(1, factory: true);
            run.Do(Drag(Area + 0, On(Factory + 10))).Do($"call {Weight}_weightSlider Slider value 50", Drop);
            run.Do("call GameManager/automationPanel/automationCanvas/automationButton Button onClick");
            Assert.True(run.Get<UIManager>("GameManager").linkMode);
            Assert.Equal("Linking Active", run.Get<TMPro.TMP_Text>(GM + "automationPanel/automationCanvas/automationButton/_buttonText").text);
            run.Do(Drag(Factory + 10, On(Factory + 11)));
            // deliverToSlotID stores the target slot number, and holding area 11 is slot 2.
            Assert.Equal(2, run.Int("FactorySlots", "slot1", "deliverToSlotID"));
            // A drag that is begun and ended with no drop clears the link back to 0.
            run.Do($"call {Factory}10 HoldingAreaSelectButton HoldingAreaBeginDrag", $"call {Factory}10 HoldingAreaSelectButton HoldingAreaEndDrag");
            Assert.Equal(0, run.Int("FactorySlots", "slot1", "deliverToSlotID"));
            run.Do(Drag(Factory + 10, On(Factory + 11))).Do("call GameManager/automationPanel/automationCanvas/automationButton Button onClick");
            Assert.False(run.Get<UIManager>("GameManager").linkMode);
            // None of the link drags moved leaves: the source batch still has 20 kg.
            Assert.Equal(20, run.Float("LeafProperties", "leafCollection1", "kgs"));

            // The beacon button starts slot 1. The 20 s wait gives the machine time to finish and
            // pass its batch along the link.
            run.Do($"call {Factory}10/beaconButton Button onClick", "wait 20");
            // The batch leaves slot 1 and arrives in slot 2 as the new entry leafCollection12. Its
            // weight is only checked to lie between 15 and 20 kg.
            Assert.False(run.Db("LeafProperties").EntryExists("LeafProperties", "leafCollection11"));
            Assert.Equal("leafCollection12", run.Str("FactorySlots", "slot2", "leafCollectionID"));
            Assert.InRange(run.Float("LeafProperties", "leafCollection12", "kgs"), 15, 20);
            Assert.Equal("0 kg", Kgs(run, Factory + 10));
            run.Clean();
        }
    }
}
