using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>What the level scene wires into the farm panels' buttons: the land, clone and plant treatment buttons,
        /// the plucking instruments and leaf types, the treatment buy buttons, plucking's start / stop and its rest days.</summary>
        static void FarmListeners(Builder b)
        {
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

        /// <summary>The clone panel's aroma chips (a click tells of the aroma) and the rest days' range (0..7).</summary>
        static void FarmButtons(GameObject gm)
        {
            foreach (Transform chip in gm.GetComponent<CloneLoader>().dominantChemicalsLabelParent.transform)
                SceneListener.Add(chip.gameObject, "AromaButton.AromaButtonPressed");
            gm.GetComponent<Plucking>().restDaysSlider.maxValue = 7;
        }
    }
}
