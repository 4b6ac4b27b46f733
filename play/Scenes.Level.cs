using System;
using System.Collections.Generic;
using System.Linq;
using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The level: the farm (fields, storages, factory slots, facility sites) and the panels, on GameManager.</summary>
        static void Level(Builder b)
        {
            b.Lengths["sfxPlay.clips"] = 5;
            b.Lengths["UIManager.farmland"] = 6;
            b.Lengths["UIManager.holdingArea"] = 60;
            b.Lengths["UIManager.facilityArea"] = 4;
            b.Lengths["crowd"] = b.Lengths["waterSprites"] = 10;

            b.Names["UIManager.farmland"] = "farmlandRoot/land{n}";
            b.Children["UIManager.farmland"] = new[] { "FieldA", "FieldB", "FieldC", "FieldP", "ShadeTree", "Protection", "WaterWarning", "Select", "Hover",
                "level/levelT", "WaterLevel", "callout/calloutText", "callout/workerText", "ClonePlantRoot/ClonePlanting",
                "TreatmentRoot/TreatmentAnim[6]", "TreatmentRoot/TreatmentAnimYoung[6]", "PluckerRoot/PluckingAnim[3]", ":LandSelectButton" };
            b.Values["LandSelectButton.ID"] = i => i + 1;
            b.Values["pluckingScheduled"] = b.Values["treatmentScheduled"] = b.Values["clonePlantingScheduled"] = i => null;

            b.Names["UIManager.holdingArea"] = "holdingAreaRoot/holdingArea";
            b.Children["UIManager.holdingArea"] = new[] { "empty", "full", "Leaf", "kgs", "Select", "Hover", "coin/rating", "beacon", "beaconButton", "time",
                "isoIconRoot", "Line", ":HoldingAreaSelectButton" };
            b.Values["HoldingAreaSelectButton.leafID"] = i => i + 1;
            b.Values["HoldingAreaSelectButton.factory"] = i => i >= 10;
            b.Values["HoldingAreaSelectButton.factorySlotID"] = i => i >= 10 ? i - 9 : 0;
            b.Values["HoldingAreaSelectButton.holdingAreaType"] = i => i < 0 ? 3 : i < 10 ? 1 : 2;
            foreach (var list in new[] { "whiteList", "greenList", "oolongList", "blackList" })
                b.Values["HoldingAreaSelectButton." + list] = i => new List<float>(new float[15]);
            b.Names["_select"] = "Select";
            b.Names["_full"] = "full";
            b.Names["_empty"] = "empty";
            b.Names["_line"] = "Line";
            b.Links["MachineInstall._factorySlots"] = "GameManager/holdingAreaRoot/holdingArea{i+10}";
            b.Lengths["MachineInstall._factorySlots"] = 50;

            b.Names["UIManager.facilityArea"] = "facilitiesRoot/facilitySlot{n}";
            b.Children["UIManager.facilityArea"] = new[] { "Select", "Hover", "callout/calloutText", "callout/workerText", "isoIconRoot", ":FacilitySelectButton" };
            b.Values["FacilitySelectButton.ID"] = i => i + 1;
            b.Values["FacilitySelectButton.facilityWIP"] = b.Values["FacilitySelectButton.facilityDWIP"] = i => null;

            b.Links["Tutorial.storageRoot"] = b.Links["Tutorial.factoryRoot"] = "GameManager/holdingAreaRoot";

            b.Root("Camera", typeof(Camera));
            b.Root("Cursor", typeof(SpriteRenderer));
            b.Root("linkCursor", typeof(SpriteRenderer));
            b.Root("panelTitle", typeof(TMPro.TextMeshProUGUI));
            b.Root("GameManager", typeof(UIManager), typeof(DataboxSaver), typeof(NotesManager), typeof(DataBoxLoader), typeof(LevelLoader),
                typeof(LevelLocalization), typeof(DayProgress), typeof(Tutorial), typeof(Plucking), typeof(MachineInstall), typeof(LeafLoop),
                typeof(LeafInspector), typeof(LandPropertiesLoader), typeof(CloneLoader), typeof(PlantManage), typeof(SalesManager),
                typeof(FacilityManage), typeof(ChallengeLoader), typeof(OrderGenerator), typeof(StoreLoader), typeof(SeasonsLoader),
                typeof(TeaChemicalsChart), typeof(Achievement), typeof(sfxPlay), typeof(CameraMovement), typeof(Automation), typeof(CultivarPanel));
        }

        /// <summary>The blank placeholder prefabs (and icons) that the data's ResourceType fields name.</summary>
        public static void RegisterPrefabs()
        {
        }
    }
}
