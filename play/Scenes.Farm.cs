using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>What the level scene wires into the farm panels' buttons: the land, clone and plant treatment buttons,
        /// the plucking instruments and leaf types, the treatment buy buttons, plucking's start / stop and its rest days.
        /// The land's treatments are under landManagePanel; the clone and plant-care panels hold the views their code
        /// locks (CloneLoader.clonePanel, PlantManage.plantManagePanel), the clone list under the buying view subpanelA1.</summary>
        static void FarmListeners(Builder b)
        {
            b.Names["LandPropertiesLoader.buttonParent"] = "landManagePanel/buttonParent";
            b.Names["LandPropertiesLoader.treatmentBuyButton"] = "landManagePanel/treatmentBuyButton";
            b.Names["CloneLoader.cloneButtonParent"] = "subpanelA1/cloneButtonParent";
            b.Listeners["landtreatmentButtonPrefab"] = "LandTreatmentButton.LandButton";
            b.Listeners["planttreatmentButtonPrefab"] = "PlantTreatmentButton.PlantButton";
            b.Listeners["CloneLoader.cloneButtonPrefab"] = "CloneButton.CloneButtonClicked";
            b.Listeners["Plucking.buttonPrefab"] = "PluckingInstrumentButton.pluckingInstrumentButton";
            for (int n = 1; n <= 6; n++) b.Listeners["Plucking.leafButton" + n] = "LeafTypeButton.LeafButton";
            b.Listeners["LandPropertiesLoader.treatmentBuyButton"] = "GameManager:LandPropertiesLoader.treatmentBuyButtonPressed";
            b.Listeners["PlantManage.treatmentBuyButton"] = "GameManager:PlantManage.treatmentBuyButtonPressed";
            b.Listeners["Plucking._startStopPluckButton"] = "GameManager:Plucking.StartStopPluckButtonPressed";
            b.Listeners["Plucking.restDaysSlider"] = "GameManager:Plucking.RestDaysValuesChanged";
        }

        /// <summary>The land's buy and sell buttons in the views the code shows for unowned and owned land, the clone buy
        /// button in the clone panel's buying view, the clone panel's busy notice beside its view (the code shows it while it
        /// hides the view), the clone panel's aroma chips (a click tells of the aroma) and the rest days' range (0..7).</summary>
        static void FarmButtons(GameObject gm)
        {
            foreach (var (path, call) in new[] { ("landPanel/landBuyPanel/landBuyButton", "LandPropertiesLoader.landBuyButtonPressed"),
                ("landPanel/landManagePanel/landSellButton", "LandPropertiesLoader.landSellButtonPressed"),
                ("clonePanel/clonePanel/subpanelA1/cloneBuyButton", "CloneLoader.cloneBuyButtonPressed") })
                Button(gm.transform, "panelRoot/" + path, "GameManager:" + call);
            gm.GetComponent<CloneLoader>().busyPanel.SetParent(gm.transform.Find("panelRoot/clonePanel"), false);
            foreach (Transform chip in gm.GetComponent<CloneLoader>().dominantChemicalsLabelParent.transform)
                SceneListener.Add(chip.gameObject, "AromaButton.AromaButtonPressed");
            gm.GetComponent<Plucking>().restDaysSlider.maxValue = 7;
        }
    }
}
