/*
 * Builds the level scene in two phases: first it fills the Builder's tables, keyed "Type.field" or
 * bare "field", and the other Scenes helpers add their own entries; then it makes the roots, whose
 * components are wired from those tables as each root is added. The GameManager root carries every
 * game component, so all table entries must exist before that Root call. After it, the Scenes
 * helpers that need built objects (Panels, FarmButtons, StoreButtons and the rest) adjust them
 * directly. RegisterPrefabs uses a separate Builder to make the placeholder prefabs and stores
 * them in Resources.Assets. HoldingAreas is shared by the level and those prefabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// GM ends in a slash but Bars, Areas and Factory do not, so an index is appended straight
        /// on: Bars + 0 gives "GameManager/ButtonBarRoot/buttonBars0". That is the name Make gives
        /// element 0 of the renamed buttonBars array.
        /// </summary>
        const string GM = "GameManager/", TopBar = "_topBarMiddlePanel/", Bars = GM + "ButtonBarRoot/buttonBars", Areas = GM + "holdingAreaRoot/holdingArea",
            Factory = GM + "factoryRoot/holdingArea";

        /// <summary>The bottom bar's panels, in the order of its buttons (their names are UI_56..UI_65). The orders themselves, with
        /// the delivery button, are on the HUD's orders panel (UI_49, UI_50), which the tutorial locks and unlocks by its
        /// raycasts and the tea house replaces at the last level.</summary>
        static readonly string[] barPanels = { "landPanel", "clonePanel", "pluckingPanel", "plantManagePanel", "seasonsPanel",
            "machinePanel", "leafInspectorPanel", "salesPanel", "facilityPanel", "ordersTabPanel" };

        /// <summary>The objects that start hidden until the code shows them: hovers, selections, a storage's or machine's
        /// contents, the tutorial's arrows, the save and level-up notices.</summary>
        static readonly string[] hidden = new[] { "Hover", "Select", "border", "Leaf", "full", "coin", "beacon", "beaconButton", "time",
            "saving", "lightSprite", "level1Unlocked", "level2Unlocked", "level3Unlocked", "tutRecommendMessage", "bankRuptPanel", "demoPanel",
            "headStartPanel", "waterWarningPanel", "overtimePanel", "_backPanel", "cloudMask", "cloudMaskSmall", "oxidationHelper", "ShadeTree" }
            .Concat(Enumerable.Range(0, 52).Select(i => "arrows" + i)).Concat(Enumerable.Range(0, 27).Select(i => "ticks" + i)).ToArray();

        /// <summary>The compounds a cultivar is described by (CloneProperties' compound fields), one aroma chip each.</summary>
        static readonly int[] aromas = { 7, 8, 9, 10, 12, 13, 14, 15, 16, 17, 18, 20, 21, 22, 28, 29, 30, 31, 32, 33, 34, 38, 39, 40, 41, 42, 43 };

        /// <summary>The level: the farm (fields, storages, factory slots, facility sites), the HUD and the bar's panels, the
        /// game's components on GameManager.</summary>
        static void Level(Builder b)
        {
            // Inactive matches whole, case-sensitive object names anywhere under a root or prefab,
            // so an entry such as "Leaf" hides every object of that name, in each holding area
            // too.
            b.Inactive.UnionWith(hidden);

            // the farm: fields, storages 1..10 then factory slots 1..50 (holdingArea[n+9] is slot n, under the factory's root),
            // facility sites; the day's start opens the fields and the sites and locks the factory, the factory's start the reverse
            b.Lengths["UIManager.farmland"] = 6;
            // {n} is index+1, so element 0 is made as land1 under a farmlandRoot child of
            // GameManager, which Path creates when it is missing.
            b.Names["UIManager.farmland"] = "farmlandRoot/land{n}";
            // A "[6]" step makes TreatmentAnim1..TreatmentAnim6. The ":LandSelectButton" spec has
            // an empty path, so that component goes on the land object itself and is wired with
            // the array index.
            b.Children["UIManager.farmland"] = new[] { "FieldA", "FieldB", "FieldC", "FieldP", "ShadeTree", "Protection", "WaterWarning", "Select",
                "Hover", "level/levelT", "WaterLevel", "callout/calloutText", "callout/workerText", "ClonePlantRoot/ClonePlanting",
                "TreatmentRoot/TreatmentAnim[6]", "TreatmentRoot/TreatmentAnimYoung[6]", "PluckerRoot/PluckingAnim[3]", ":LandSelectButton" };
            // Values outrank links and made objects, and the index is the farmland array index, so
            // land1 (index 0) gets ID 1.
            b.Values["LandSelectButton.ID"] = i => i + 1;
            // Bare field names apply to any component's field of that name; a null value leaves
            // the field empty instead of letting Make build an object for it.
            b.Values["pluckingScheduled"] = b.Values["treatmentScheduled"] = b.Values["clonePlantingScheduled"] = i => null;
            // Link paths are resolved only at Finish, when buttonBars0 exists; until then the
            // field is unset.
            b.Links["LandSelectButton.panelButton"] = Bars + 0;

            // Ten field storages come first, then 50 factory slots, at indices 10..59.
            b.Lengths["UIManager.holdingArea"] = 60;
            // The name list has eleven entries, and Make clamps the index to the last one, so
            // indices 0..9 take the holdingAreaRoot entry and every index from 10 takes
            // factoryRoot. {i} is the index itself: element 12 becomes factoryRoot/holdingArea12.
            b.Names["UIManager.holdingArea"] = string.Concat(Enumerable.Repeat("holdingAreaRoot/holdingArea{i}|", 10)) + "factoryRoot/holdingArea{i}";
            // The HoldingAreaSelectButton added here is wired with the area's index, which the
            // HoldingAreas values turn into its place.
            b.Children["UIManager.holdingArea"] = new[] { "empty", "full", "Leaf", "kgs", "Select", "Hover", "coin/rating", "beacon", "beaconButton",
                "time", "isoIconRoot", "Line", ":HoldingAreaSelectButton" };
            // These entries must be set before GameManager is built, because wiring happens inside
            // Root.
            HoldingAreas(b);
            // Keyed by field name alone, so every component with a machinePanelButton field links
            // to bar button 5, the machine panel in barPanels order.
            b.Links["machinePanelButton"] = Bars + 5;
            b.Links["leafPropPanelButton"] = Bars + 6;
            b.Links["salePanelButton"] = Bars + 7;
            // A linked array is created now with this length and filled at Finish, one element per
            // index.
            b.Lengths["MachineInstall._factorySlots"] = 50;
            // {i+10} shifts the index: slot element 0 links to factoryRoot/holdingArea10 and
            // element 49 to holdingArea59. These are the same objects the holdingArea array made.
            b.Links["MachineInstall._factorySlots"] = Factory + "{i+10}";
            // Both canvases are the parent objects that the farmland and holdingArea names create
            // through Path.
            b.Links["DayProgress.farmlandCanvas"] = GM + "farmlandRoot";
            b.Links["DayProgress.factoryCanvas"] = GM + "factoryRoot";

            // Four facility sites, named facilitySlot1..facilitySlot4 through {n}.
            b.Lengths["UIManager.facilityArea"] = 4;
            b.Names["UIManager.facilityArea"] = "facilitiesRoot/facilitySlot{n}";
            b.Children["UIManager.facilityArea"] = new[] { "Select", "Hover", "callout/calloutText", "callout/workerText", "isoIconRoot", ":FacilitySelectButton" };
            // The site at index 0 gets ID 1, like the lands.
            b.Values["FacilitySelectButton.ID"] = i => i + 1;
            b.Values["FacilitySelectButton.facilityWIP"] = b.Values["FacilitySelectButton.facilityDWIP"] = i => null;
            // Bar button 8 is facilityPanel in barPanels order.
            b.Links["FacilitySelectButton.panelButton"] = Bars + 8;

            // the bottom bar and its panels; the process chart's buttons open the panel of their step
            b.Lengths["LevelLocalization.buttonBars"] = 10;
            // No {n} or {i} in the name, so the index is appended: buttonBars0..buttonBars9 under
            // ButtonBarRoot.
            b.Names["LevelLocalization.buttonBars"] = "ButtonBarRoot/buttonBars";
            b.Children["LevelLocalization.buttonBars"] = new[] { ":BarButton" };
            // Each BarButton is wired with its array index, so _buttonID runs 0..9 in the order of
            // barPanels.
            b.Values["BarButton._buttonID"] = i => i;
            // The listener has no path, so each bar button's click calls buttonClickedManually on
            // its own BarButton.
            b.Listeners["LevelLocalization.buttonBars"] = "BarButton.buttonClickedManually";
            // The '|' list gives one path per element: element 3 links to
            // GameManager/panelRoot/plantManagePanel.
            b.Links["BarButton.associatedPanel"] = string.Join("|", barPanels.Select(p => GM + "panelRoot/" + p));
            b.Links["UIManager.landButton"] = Bars + 0;
            b.Links["UIManager.pluckingButton"] = Bars + 2;
            b.Links["DayProgress._leafInspectorButton"] = Bars + 6;
            b.Links["SeasonsLoader.panelButton"] = Bars + 4;
            // There is one bar index per process button. These buttons come from the "process[25]"
            // children spec, which wires ProcessButton k with index k from 0 to 24.
            var processBars = new[] { 0, 1, 3, 4, 2, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 8, 6, 7, 5, 5, 5 };
            // Button k links to Bars + processBars[k]: process5 (k=4) opens buttonBars2, the
            // plucking bar.
            b.Links["ProcessButton.panelButton"] = string.Join("|", processBars.Select(n => Bars + n));
            b.Values["ProcessButton.ID"] = i => i + 1;
            // Groups are looked up by the holder's exact type name, with no base-type walk. A
            // field's object goes under this path of GameManager, and a made name of "a/b" adds a
            // further path under it.
            b.Groups["LandPropertiesLoader"] = "panelRoot/landPanel";
            // A CloneLoader field named clonePanel matches the last step (case-insensitive), so
            // its object is panelRoot/clonePanel/clonePanel itself, not a child of it.
            b.Groups["CloneLoader"] = "panelRoot/clonePanel/clonePanel";
            b.Groups["Plucking"] = "panelRoot/pluckingPanel/pluckingPanel";
            b.Groups["PlantManage"] = "panelRoot/plantManagePanel/plantManagePanel";
            b.Groups["SeasonsLoader"] = "panelRoot/seasonsPanel";
            b.Groups["MachineInstall"] = "panelRoot/machinePanel";
            b.Groups["LeafInspector"] = "panelRoot/leafInspectorPanel";
            b.Groups["SalesManager"] = "panelRoot/salesPanel";
            b.Groups["FacilityManage"] = "panelRoot/facilityPanel";
            b.Groups["CultivarPanel"] = "cultivarPanel";
            b.Groups["TeaChemicalsChart"] = "chemicalsPanel";
            // Object builds these children only if no panelRoot child exists when Tutorial is
            // wired; an existing object is reused as it is. The leafButton[6] steps make
            // leafButton1..leafButton6, and their LeafTypeButtons are wired with 0..5.
            b.Children["Tutorial.panelRoot"] = barPanels.Concat(new[] { "pluckingPanel/pluckingPanel/leafButton[6]/Title", "pluckingPanel/pluckingPanel/leafButton[6]:LeafTypeButton" }).ToArray();
            // That wiring gives the leaf buttons IDs 1..6.
            b.Values["LeafTypeButton.ID"] = i => i + 1;
            var leafToggles = new[] { "budsCheckBox", "firstleafCheckBox", "secondleafCheckBox", "thirdleafCheckBox", "fishleafCheckBox", "motherleafCheckBox" };
            // With Plucking's group these land at
            // panelRoot/pluckingPanel/pluckingPanel/leafCheckBoxes, the same paths the _toggle
            // links below point to.
            foreach (var t in leafToggles) b.Names["Plucking." + t] = "leafCheckBoxes/" + t;
            const string Pluck = GM + "panelRoot/pluckingPanel/pluckingPanel/";
            // Leaf button k links to the k-th checkbox: leafButton1 to budsCheckBox.
            b.Links["LeafTypeButton._toggle"] = string.Join("|", leafToggles.Select(t => Pluck + "leafCheckBoxes/" + t));
            // Leaf buttons 1..3 share group1CheckBox and 4..6 share group2CheckBox.
            b.Links["LeafTypeButton._toggle2"] = string.Join("|", new[] { 1, 1, 1, 2, 2, 2 }.Select(n => Pluck + "group" + n + "CheckBox"));
            b.Links["LeafTypeButton._toggle3"] = Pluck + "groupAllCheckBox";

            // the tutorial's pointers to the objects it locks and unlocks
            b.Links["Tutorial.storageRoot"] = GM + "holdingAreaRoot";
            // These links reuse objects that the farmland, holdingArea and facility arrays made,
            // so their paths must match those names.
            b.Links["Tutorial.factoryRoot"] = GM + "factoryRoot";
            b.Links["Tutorial.farmland"] = GM + "farmlandRoot/land1";
            b.Links["Tutorial._land2Select"] = GM + "farmlandRoot/land2";
            b.Links["Tutorial._land3Select"] = GM + "farmlandRoot/land3";
            b.Links["Tutorial._facility"] = GM + "facilitiesRoot/facilitySlot1";
            b.Links["Tutorial.storageArea1"] = Areas + 0;
            // Factory + 10 is the first factory slot (index 10), so factoryArea1..factoryArea4 are
            // slots 1..4.
            for (int n = 1; n <= 4; n++) b.Links["Tutorial.factoryArea" + n] = Factory + (9 + n);
            b.Links["Tutorial.pluckingBarButton"] = Bars + 2;
            b.Links["Tutorial.leafInspectorBarButton"] = Bars + 6;
            b.Links["Tutorial.salesBarButton"] = Bars + 7;
            // The season and weather buttons are one bar button, the seasons panel.
            b.Links["Tutorial.seasonButton"] = b.Links["Tutorial._weatherButton"] = Bars + 4;
            foreach (var p in new[] { "landPanel", "pluckingPanel", "seasonsPanel" }) b.Links["Tutorial." + p] = GM + "panelRoot/" + p;
            b.Links["Tutorial._orderPanel"] = GM + "ordersPanel";
            // This path resolves only because Plucking._startStopPluckButton is given the matching
            // name on the next line.
            b.Links["Tutorial.startPluckingButton"] = Pluck + "startStopPluckButton";
            b.Names["Plucking._startStopPluckButton"] = "startStopPluckButton";
            // Tutorial has no group, so the path starts at GameManager and names panelRoot itself:
            // element 0 is leafButton1/checkBox.
            b.Names["Tutorial.checkBoxes"] = "panelRoot/pluckingPanel/pluckingPanel/leafButton{n}/checkBox";
            // {i+1} turns element 0 into leafButton1, matching the checkBoxes names.
            b.Links["Tutorial.checkBoxesButton"] = Pluck + "leafButton{i+1}";
            // The two arrays must be the same length, six, to match the leaf buttons.
            b.Lengths["Tutorial.checkBoxes"] = b.Lengths["Tutorial.checkBoxesButton"] = 6;
            // the day's and the factory's controls sit in the top bar's middle, which linking and a level-up lock
            foreach (var f in new[] { "dayProgressButton", "playButton", "fastForwardButton", "fastForwardButton2", "SkipButton", "skipButton", "NextDayButton", "nextDayButton" })
                b.Names[f] = TopBar + f;
            // It shares the dayProgressButton name, so Make reuses one object for both fields.
            b.Names["DayProgress._dayprogress"] = TopBar + "dayProgressButton";
            // SkipButton and skipButton (and the NextDay pair) are mapped to names that differ
            // only in case. Make looks up existing children case-insensitively, so whichever is
            // made second reuses the first.
            b.Links["Tutorial.playButton"] = GM + TopBar + "dayProgressButton";
            b.Links["Tutorial.factoryPlayButton"] = GM + TopBar + "playButton";
            b.Links["Tutorial.factoryFastForwardButton"] = GM + TopBar + "fastForwardButton";
            b.Links["Tutorial.factoryFastForwardButton2"] = GM + TopBar + "fastForwardButton2";
            b.Links["Tutorial.factorySkipButton"] = GM + TopBar + "skipButton";
            b.Links["Tutorial.weatherChart"] = GM + "panelRoot/seasonsPanel/chart";
            // The four weight controls go under a _weightSliderPanel child, which the links and
            // listeners below use.
            foreach (var f in new[] { "_weightSlider", "_weightInput", "_showKgs", "_showPercentage" }) b.Names["UIManager." + f] = "_weightSliderPanel/" + f;
            b.Links["Tutorial._dropSlider"] = GM + "_weightSliderPanel/_weightSlider";
            b.Links["Tutorial._dropInputField"] = GM + "_weightSliderPanel/_weightInput";
            b.Names["Tutorial._dropButton"] = "_weightSliderPanel/_dropButton";
            // Under the slider or input field a listener answers the value change, not a click,
            // and calls the handler on GameManager's UIManager.
            b.Listeners["UIManager._weightSlider"] = "GameManager:UIManager.WeightsliderChanged";
            b.Listeners["UIManager._weightInput"] = "GameManager:UIManager.WeightSliderInputChanged";
            b.Listeners["Tutorial._dropButton"] = "GameManager:UIManager.HoldingAreaTransferDropButtonPressed";
            // arrows0..arrows51, the names the hidden list makes, so every arrow starts inactive.
            b.Lengths["Tutorial.arrows"] = 52;
            b.Children["Tutorial.nextButton"] = new[] { "ArrowRoot" };
            // Each of process1..process25 gets a border child and a ProcessButton wired with its
            // number less one.
            b.Children["Tutorial.processButtonRoot"] = new[] { "process[25]/border", "process[25]:ProcessButton" };
            b.Names["Tutorial.processButtonRoot"] = "processPanel/processButtonRoot";
            b.Names["processCloseButton"] = "processPanel/processCloseButton";
            b.Names["processText"] = "processPanel/processText";
            b.Names["LevelLoader.processPanelButton"] = "processButton";
            b.Names["ChallengeLoader.cultivarsButton"] = "cultivarButton";
            b.Names["NotesManager._notesButton"] = "notesButton";
            b.Names["_processCloseButton"] = "processPanel/processCloseButton";
            // A path of ".." steps goes up from the holder, so each CloseButton links to its own
            // parent object.
            b.Links["CloseButton.panel"] = "..";
            b.Children["Tutorial.Recycle"] = new[] { "icon", ":RecycleButton" };
            // These names join the hidden ones, so any object called hover or leaves starts
            // inactive.
            b.Inactive.UnionWith(new[] { "hover", "leaves" });
            b.Names["Tutorial._cultivarClosePanel"] = "cultivarPanel/_cultivarClosePanel";
            b.Links["OpenButton.panel"] = GM + "cultivarPanel";
            b.Links["OpenButton.closeThisPanel"] = GM + "processPanel";
            b.Links["OpenButton.closeThisPanel2"] = GM + "chemicalsPanel";
            b.Links["OpenButton.closeThisPanel3"] = GM + "_notesPanel";
            // Only the fourth close target is left empty; a value wins over any object Make would
            // build.
            b.Values["OpenButton.closeThisPanel4"] = i => null;

            // the HUD and the level's other objects
            b.Lengths["sfxPlay.clips"] = 5;
            // Keyed by field name alone, these lengths apply to whichever component has crowd or
            // waterSprites.
            b.Lengths["crowd"] = b.Lengths["waterSprites"] = 10;
            // The lambda runs at each wiring, so every holder gets its own five-colour array.
            b.Values["UIManager.colorcodes"] = i => new[] { Color.white, new Color(0.9f, 0.9f, 0.8f), new Color(0.4f, 0.7f, 0.3f), new Color(0.8f, 0.6f, 0.2f), new Color(0.5f, 0.2f, 0.1f) };
            b.Children["warningBox"] = b.Children["messageBox"] = new[] { "messageText" };
            foreach (var n in new[] { "1", "2", "3" }) b.Names["hover" + n + "Text"] = "hover" + n + "/hover" + n + "Text";
            b.Names["LevelLoader._shed1"] = "shed1";
            // Children are found by field name, not by made name, so _shed1 needs its own entry
            // even though it is made as shed1.
            b.Children["_shed1"] = b.Children["shed0"] = b.Children["shed1"] = new[] { ":Shed0Viz" };
            b.Lengths["LevelLocalization.Precursorcharts"] = 2;
            // Element 0 links to the land panel's compoundChart and element 1 to the seasons
            // panel's.
            b.Links["LevelLocalization.Precursorcharts"] = GM + "panelRoot/landPanel/compoundChart|" + GM + "panelRoot/seasonsPanel/compoundChart";
            // Both fields are given one name, so the second reuses the first's object.
            b.Names["OrderGenerator.orderButtonParent"] = b.Names["OrderGenerator.orderRoot"] = "ordersPanel/orders";
            foreach (var f in new[] { "orderTotal", "deliveryButton", "_orderNo" }) b.Names[f] = "ordersPanel/" + f;
            b.Listeners["OrderGenerator.deliveryButton"] = "GameManager:OrderGenerator.deliveryButtonPressed";
            b.Lengths["LevelLocalization.UITexts"] = 13;
            // The thirteen texts are made as labels/UITexts0..UITexts12.
            b.Names["LevelLocalization.UITexts"] = "labels/UITexts";
            // Thirteen ids, 43 through 55, the same count as UITexts.
            b.Values["LevelLocalization.localizationTextID"] = i => Enumerable.Range(43, 13).ToArray();
            // A field whose name contains "prefab" is made as an asset through EngineLoop.Asset,
            // with these children, and is not parented in the scene.
            b.Children["OrderGenerator.orderButtonPrefab"] = new[] { "Type", "kgs", "price", "tick", ":OrderButton" };
            // Make deactivates a prefab when it builds it, so "tick" here hides each order
            // button's tick.
            b.Inactive.Add("tick");
            b.Values["OrderButton._buttonImage"] = i => null;
            b.Lengths["Achievement.ticks"] = 27;
            b.Groups["Achievement"] = "achievementsPanel";

            // the prefixes of the UILocalizedStatic entries the panels read (prefix + number)
            foreach (var prefix in new[] {
                "UIManager.prefixProcess=process", "Tutorial.prefixTutorial=tutorial", "prefixleafCompoundDetails=leafCompoundDetails",
                "Plucking.prefixPluckingInstrument=pluckingInstrument", "Plucking.prefixPluckingInstrumentDetails=pluckingInstrumentDetails",
                "Plucking.prefixLeafType=leafType", "Plucking.prefixLeafTypeDetails=leafTypeDetails",
                "prefixPlantManageLeavesLegends=plantManageLeavesLegends", "MachineInstall.prefixMachineImpactName=machineImpactName",
                "MachineInstall.prefixMachineImpactDetails=machineImpactDetails", "prefixLeafCompounds=leafCompoundDetails",
                "LandPropertiesLoader.prefixLandDetails=landDetails", "LandPropertiesLoader.prefixLandPropeties=landProperties",
                "LandPropertiesLoader.prefixLandPropetiesDetails=landPropertiesDetails", "LandPropertiesLoader.prefixTreatmentTitle=treatmentTitle",
                "LandPropertiesLoader.prefixtreatmentDetails=treatmentDetails", "LandPropertiesLoader.prefixManagementTitle=managementTitle",
                "LandPropertiesLoader.prefixManagementDetails=managementDetails",
                "LandPropertiesLoader.prefixLandTreatmentImpactLegends=landTreatmentImpactLegends",
                "PlantManage.prefixTreatmentTitle=ptreatmentTitle", "PlantManage.prefixtreatmentDetails=ptreatmentDetails",
                "prefixCloneDetails=cloneDetails", "prefixcloneProperties=cloneProperties", "prefixclonePropertiesDetails=clonePropertiesDetails",
                "prefixFlavours=flavours", "prefixPlantTreatmentImpact=plantTreatmentImpact", "prefixPlantTreatmentDetails=plantTreatmentDetails",
                "FacilityManage.prefixfacilityDetails=facilityDetails", "SeasonsLoader.prefixSeasonMonths=seasonMonths",
                "SeasonsLoader.prefixSeasonMonthDetails=seasonMonthDetails", "SeasonsLoader.prefixSeasonsLegend=seasonsLegend" })
                b.Values[prefix.Split('=')[0]] = i => prefix.Split('=')[1];

            // Shapes are categories, series and points per series. Plucking.chemicalsChart gets
            // ten blank categories and four empty series, and oxidationChart one series with the
            // single point Data(0, 0). Shape does nothing to a chart that already has series.
            foreach (var (key, shape) in new (string, int[])[] {
                ("LandPropertieschart1", new[] { 8, 1, 0 }), ("LandPropertieschart2", new[] { 6, 2, 0 }), ("compoundChart", new[] { 10, 1, 0 }),
                ("compoundChart2", new[] { 0, 2, 0 }), ("clonePropertieschart", new[] { 6, 1, 0 }), ("plantPropertiesChart", new[] { 6, 1, 0 }),
                ("CloneLoader.flavourChart", new[] { 11, 1, 0 }), ("CultivarPanel.flavourChart", new[] { 11, 1, 0 }), ("LeafInspector.flavourChart", new[] { 11, 1, 0 }),
                ("CloneLoader.chemicalsChart", new[] { 10, 1, 0 }), ("LeafInspector.chemicalsChart", new[] { 10, 1, 0 }), ("Plucking.chemicalsChart", new[] { 10, 4, 0 }),
                ("leavesChart", new[] { 0, 2, 0 }), ("dominantTeaCompoundsChart", new[] { 0, 4, 0 }), ("leafTypeChart", new[] { 0, 1, 0 }),
                ("oxidationChart", new[] { 0, 1, 1 }), ("moistureChart", new[] { 0, 1, 1 }), ("impactChart", new[] { 6, 1, 0 }),
                ("installIpactChart", new[] { 6, 1, 0 }), ("settings1", new[] { 0, 1, 0 }), ("settings2", new[] { 0, 1, 0 }),
                ("monthlyChart", new[] { 0, 4, 0 }), ("SeasonsLoader.chart", new[] { 12, 4, 0 }), ("_createflavourChart", new[] { 11, 1, 0 }),
                ("_editPanelAddflavourChart", new[] { 11, 1, 0 }), ("_editPanelCompareProductChart", new[] { 11, 1, 0 }),
                ("_editPanelCompareSelectedChart", new[] { 11, 1, 0 }), ("_editSelectChart", new[] { 11, 1, 0 }) })
                b.Charts[key] = shape;
            // Four bare keys, one per tea, each with five empty series.
            foreach (var tea in new[] { "White", "Green", "Oolong", "Black" }) b.Charts["teaPrices" + tea] = new[] { 0, 5, 0 };
            // a click on a chart's item calls its panel's handler with the item's category and series
            foreach (var (chart, call) in new[] { ("LandPropertiesLoader.LandPropertieschart1", "LandPropertiesLoader.OnItemLandPropertiesChart1Click"),
                ("LandPropertiesLoader.compoundChart", "LandPropertiesLoader.OnItemLandPropertiesChart2Click"),
                ("LandPropertiesLoader.LandPropertieschart2", "LandPropertiesLoader.OnItemLandManageChart1Click"),
                ("LandPropertiesLoader.compoundChart2", "LandPropertiesLoader.OnItemCompoundsChart2Click"), ("SeasonsLoader.chart", "SeasonsLoader.OnItemClickChart1"),
                ("SeasonsLoader.compoundChart", "SeasonsLoader.OnItemClickChart2"), ("MachineInstall.impactChart", "MachineInstall.OnItemImpactChart1Click"),
                ("MachineInstall.installIpactChart", "MachineInstall.OnItemImpactChart1Click"), ("CloneLoader.clonePropertieschart", "CloneLoader.OnItemClonePropertiesClick"),
                ("CloneLoader.plantPropertiesChart", "CloneLoader.OnItemPlantPropertiesClick"), ("CloneLoader.chemicalsChart", "CloneLoader.OnItemChemicalsClick"),
                ("CultivarPanel.clonePropertieschart", "CultivarPanel.OnItemClonePropertiesClick"), ("Plucking.chemicalsChart", "Plucking.OnItemChemicalsOnLeafClick"),
                ("LeafInspector.chemicalsChart", "LeafInspector.OnItemChemicalsClick") })
                b.Listeners[chart] = "GameManager:" + call;

            // These are the shared parts of the button prefabs; each gets its own component on the
            // object itself.
            string[] buttonParts = { "icon", "Title", "Price", "level/levelT", "border" };
            b.Children["Plucking.buttonPrefab"] = buttonParts.Append(":PluckingInstrumentButton").ToArray();
            b.Children["machineButtonPrefab"] = buttonParts.Append(":machineButton").ToArray();
            b.Children["landtreatmentButtonPrefab"] = buttonParts.Append(":LandTreatmentButton").ToArray();
            b.Children["planttreatmentButtonPrefab"] = buttonParts.Append(":PlantTreatmentButton").ToArray();
            b.Children["CloneLoader.cloneButtonPrefab"] = buttonParts.Append(":CloneButton").ToArray();
            b.Children["CultivarPanel.cloneButtonPrefab"] = buttonParts.Append(":CultivarButton").ToArray();
            b.Children["facilityButtonPrefab"] = buttonParts.Concat(new[] { "Details", "days", "price", "workers", ":FacilityInstallButton" }).ToArray();
            // The counts add to 14, the number of machine prefabs RegisterPrefabs makes
            // (machine1..machine14).
            b.Values["MachineInstall.noOfmachineButtons"] = i => new[] { 3, 2, 2, 2, 2, 2, 1 };
            b.Values["MachineInstall.machineNamePrefixes"] = i => new[] { "wither", "roll", "fix", "oxid", "shape", "dry", "roast" };
            b.Lengths["MachineInstall.buttonParents"] = 7;
            b.Lengths["teaTypes"] = b.Lengths["teaTypes1"] = 5;
            // A comma list in brackets makes one child per id, compound7, compound8 and so on, so
            // each chip's name carries its compound number.
            string chips = "compound[" + string.Join(",", aromas) + "]";
            string[] chip = { chips + "/label", chips + "/dots/colorW", chips + "/dots/colorG", chips + "/dots/colorO", chips + "/dots/colorB" };
            b.Children["LeafInspector.dominantChemicalsLabelParent"] = chip;
            // Chip k gets an AromaButton wired with k, so compound12 (k=4) is given ID aromas[4] =
            // 12.
            b.Children["CloneLoader.dominantChemicalsLabelParent"] = chip.Append(chips + ":AromaButton").ToArray();
            b.Children["CultivarPanel.dominantChemicalsLabelParent"] = chip.Append(chips + ":CultivarAromaButton").ToArray();
            // Math.Max keeps an index of -1, from a lone object, on the first aroma.
            b.Values["AromaButton.ID"] = b.Values["CultivarAromaButton.ID"] = i => aromas[Math.Max(i, 0)];
            // flavour1..flavour11, one per category of the eleven-category flavour charts.
            b.Children["flavourChartLabelParent"] = new[] { "flavour[11]" };
            b.Lengths["flavourText"] = 11;
            b.Lengths["LeafInspector.flavorStars"] = 11;
            b.Lengths["LeafInspector._leafmat"] = 7;
            b.Lengths["LeafInspector.TeaTypeTexts"] = 4;
            b.Names["LeafInspector.TeaTypeTexts"] = "teaTypeTab{n}";
            // hover42, hover43, hover44 and hover54, each with a LeafHover wired with 0..3.
            b.Children["LeafInspector._leafPropertiesCanvas"] = new[] { "hover[42,43,44,54]:LeafHover" };
            // Index k picks the number in the k-th name, so hover54 (k=3) gets ID 54.
            b.Values["LeafHover.ID"] = i => new[] { 42, 43, 44, 54 }[i];
            b.Lengths["_rapidText"] = b.Lengths["_rapidInc"] = 44;
            // The loop variable is a fresh tuple on each pass, so each lambda returns its own id.
            foreach (var (hover, id) in new[] { ("preUV", 21), ("preCD", 22), ("preM", 23), ("postUV", 24), ("postCD", 25), ("postE", 26), ("preO", 31), ("postO", 32) })
                b.Values["LeafCompoundRow." + hover + "HoverID"] = i => id;
            b.Lengths["LeafLoop.whiteCompounds"] = 6;
            b.Lengths["LeafLoop.greenCompounds"] = 7;
            b.Lengths["LeafLoop.oolongCompounds"] = 8;
            b.Lengths["LeafLoop.blackCompounds"] = 7;
            foreach (var tea in new[] { "white", "green", "oolong", "black" })
            {
                // The index is appended to these names, making whiteCompound0..whiteCompound5
                // under whiteComps in the leaf inspector panel.
                b.Names["LeafLoop." + tea + "Compounds"] = "panelRoot/leafInspectorPanel/" + tea + "Comps/" + tea + "Compound";
                // Each row carries a LeafCompoundRow. Its ID is set after GameManager is built,
                // from whiteA and the other id arrays, so each of those must be at least as long
                // as its rows.
                b.Children["LeafLoop." + tea + "Compounds"] = new[] { ":LeafCompoundRow" };
            }
            b.Lengths["SalesManager.stars"] = b.Lengths["wprice"] = b.Lengths["gprice"] = b.Lengths["oprice"] = b.Lengths["bprice"] = 5;

            // The helpers below add more table entries; they must run before the GameManager Root
            // call.
            PanelListeners(b);
            ProgressListeners(b);
            DayListeners(b);
            Machines(b);
            FarmListeners(b);
            Store(b);
            // Each Root wires its components at once, so link fields on them wait for Finish.
            b.Root("Camera", typeof(Camera));
            b.Root("Cursor", typeof(SpriteRenderer));
            b.Root("linkCursor", typeof(SpriteRenderer));
            b.Root("panelTitle", typeof(TMPro.TextMeshProUGUI));
            // Add puts every component on first and only then wires each in this order, so a
            // field's object made by an earlier component is the existing child a later one
            // reuses.
            var gm = b.Root("GameManager", typeof(UIManager), typeof(DataboxSaver), typeof(NotesManager), typeof(DataBoxLoader), typeof(LevelLoader),
                typeof(LevelLocalization), typeof(DayProgress), typeof(Tutorial), typeof(Plucking), typeof(MachineInstall), typeof(LeafLoop),
                typeof(LeafInspector), typeof(LandPropertiesLoader), typeof(CloneLoader), typeof(PlantManage), typeof(SalesManager),
                typeof(FacilityManage), typeof(ChallengeLoader), typeof(OrderGenerator), typeof(StoreLoader), typeof(SeasonsLoader),
                typeof(TeaChemicalsChart), typeof(Achievement), typeof(sfxPlay), typeof(CameraMovement), typeof(Automation), typeof(CultivarPanel));
            // The icon is given a texture named like the one Resources gives, rather than left as
            // the blank one Make builds.
            gm.GetComponent<SeasonsLoader>().icon.texture = new Texture2D { name = "month1Icon" };
            FarmButtons(gm);
            // Set after building, because the slider is an object Make built for the field.
            gm.GetComponent<UIManager>()._weightSlider.maxValue = 100;
            // the field storages take no drop: the code handles one only on a factory slot, an order or a facility storage
            foreach (var area in gm.GetComponent<UIManager>().holdingArea.Take(10)) area.AddComponent<Unwired>().method = "HoldingAreaDrop";
            // The rows and the id arrays are read from the built LeafLoop; row i takes id i of the
            // matching array.
            var leafLoop = gm.GetComponent<LeafLoop>();
            foreach (var (rows, ids) in new[] { (leafLoop.whiteCompounds, leafLoop.whiteA), (leafLoop.greenCompounds, leafLoop.greenA),
                (leafLoop.oolongCompounds, leafLoop.oolongA), (leafLoop.blackCompounds, leafLoop.blackA) })
                for (int i = 0; i < rows.Length; i++) rows[i].GetComponent<LeafCompoundRow>().ID = ids[i];
            // These helpers read objects built above, so they run after the GameManager Root call.
            Panels(gm);
            ProgressButtons(gm);
            DayButtons(gm);
            StoreButtons(gm);
        }

        /// <summary>The blank placeholder prefabs that the data's ResourceType fields name (Machine machine1..14 and
        /// Facility facility1..3 "prefab"); icons are blank textures of their name, as Resources gives them.</summary>
        public static void RegisterPrefabs()
        {
            // This is a separate builder from the level's, so level entries do not reach the
            // prefabs; only the hidden names and the holding-area values are shared.
            var b = new Builder();
            b.Inactive.UnionWith(hidden);
            HoldingAreas(b);
            // These fields are left empty so that the storages' components make no bar buttons
            // inside a prefab.
            b.Values["machinePanelButton"] = b.Values["leafPropPanelButton"] = b.Values["salePanelButton"] = b.Values["nextDayButton"] = i => null;
            // machine1..machine14 are bare objects: the type is GameObject, so no component is
            // added.
            for (int n = 1; n <= 14; n++) Register(b, "machine" + n);
            Register(b, "facility1", "Done", "WIP", "DWIP");
            foreach (var (name, storages) in new[] { ("facility2", "A,B,C"), ("facility3", "A,B,C,D") })
            {
                var parts = new[] { "empty", "full", "Leaf", "kgs", "Select", "Hover", "coin/rating", "Line", ":HoldingAreaSelectButton" };
                // "Done/Storage[A,B,C]/empty" expands to Done/StorageA/empty and so on. The
                // component spec keeps its colon, so each StorageA..C gets a
                // HoldingAreaSelectButton wired with 0, 1, 2.
                var go = Register(b, name, parts.Select(p => "Done/Storage[" + storages + "]" + (p[0] == ':' ? p : "/" + p))
                    .Concat(name == "facility2" ? new[] { "Done/progress:TextMeshPro", "Done/button:BlendingFacility,Animator" } : new string[0]).Append("WIP").Append("DWIP").ToArray());
                if (name == "facility2")
                {
                    // The progress bar is a sibling of the button, so it is linked here by hand.
                    var blend = go.transform.Find("Done/button").GetComponent<BlendingFacility>();
                    blend.progressBar = go.transform.Find("Done/progress").GetComponent<TMPro.TextMeshPro>();
                    // The progress text starts at the facility's delay.
                    blend.progressBar.text = blend.delay.ToString();
                    // The click calls startBlendingButton on the button's own BlendingFacility.
                    SceneListener.Add(go.transform.Find("Done/button").gameObject, "BlendingFacility.startBlendingButton");
                }
            }
        }

        /// <summary>A holding area's place (leafID = index+1; factory slot n at index n+9; -1 a facility's storage, whose
        /// leafID the code sets), its pre-sized rating lists, and its children in its fields.</summary>
        static void HoldingAreas(Builder b)
        {
            // Element 12 gets leafID 13, factory true and factorySlotID 3, and holdingAreaType 2
            // since it is 10 or more. Index -1 gives holdingAreaType 3.
            b.Values["HoldingAreaSelectButton.leafID"] = i => i + 1;
            b.Values["HoldingAreaSelectButton.factory"] = i => i >= 10;
            b.Values["HoldingAreaSelectButton.factorySlotID"] = i => i >= 10 ? i - 9 : 0;
            b.Values["HoldingAreaSelectButton.holdingAreaType"] = i => i < 0 ? 3 : i < 10 ? 1 : 2;
            foreach (var list in new[] { "whiteList", "greenList", "oolongList", "blackList" })
                b.Values["HoldingAreaSelectButton." + list] = i => new List<float>(new float[15]);
            // The made name "Select" matches the child the Children spec already made, and Make
            // reuses an existing child case-insensitively, so _select points at it instead of a
            // new object.
            b.Names["_select"] = "Select";
            b.Names["_full"] = "full";
            b.Names["_empty"] = "empty";
            b.Names["_line"] = "Line";
        }

        /// <summary>
        /// Makes a prefab of that name with the given children through EngineLoop.Asset, hides the
        /// builder's Inactive names in it and registers it under its name in Resources.Assets,
        /// where a repeated name replaces the earlier one.
        /// </summary>
        static GameObject Register(Builder b, string name, params string[] children)
        {
            var go = EngineLoop.Asset(() => b.Object(name, children, typeof(GameObject), -1));
            // Finish walks only scene roots, so a prefab has its inactive objects set here.
            b.Deactivate(go.transform);
            Resources.Assets[name] = go;
            return go;
        }
    }
}
