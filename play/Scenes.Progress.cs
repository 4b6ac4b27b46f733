using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The facility tab holds the catalogue (shown for an empty site) and the deconstruction panel (for a finished
        /// facility); what the scene wires into the facility panel's and the
        /// cultivar browser's buttons.</summary>
        static void ProgressListeners(Builder b)
        {
            b.Names["FacilityManage.facilityPanel"] = "catalogue";
            foreach (var f in new[] { "buttonParent", "priceR", "buy" }) b.Names["FacilityManage." + f] = "catalogue/" + f;
            foreach (var f in new[] { "installedFacilityDetailsT", "deconstructionPriceT", "deconstructionworkerReqT", "deconstructiondaysReqT", "deconstructButton" })
                b.Names["FacilityManage." + f] = "facilityDeconstructPanel/" + f;
            b.Listeners["facilityButtonPrefab"] = "FacilityInstallButton.facilityInstallButton";
            b.Listeners["FacilityManage.buy"] = "GameManager:FacilityManage.facilityBuyButtonClicked";
            b.Listeners["FacilityManage.deconstructButton"] = "GameManager:FacilityManage.faciliyDeconstructButtonClicked";
            b.Listeners["CultivarPanel.cloneButtonPrefab"] = "CultivarButton.CloneButtonClicked";
        }

        /// <summary>The new-level notice, hidden until a level is reached, with its proceed button; the tea chemicals chart's
        /// buttons, one a LeafChemicalsStatic compound (compound1..43), each sending its name.</summary>
        static void ProgressButtons(GameObject gm)
        {
            var notice = gm.transform.Find("newLevelUnlocked");
            var group = notice.GetComponent<CanvasGroup>();
            group.alpha = 0;
            group.interactable = group.blocksRaycasts = false;
            var proceed = new GameObject("proceedButton");
            proceed.transform.SetParent(notice, false);
            SceneListener.Add(proceed, "GameManager:ChallengeLoader.proceedButtonPressed");
            var chart = new Builder().Object("chemicalButtons", new[] { "compound[43]:ChemicalChartButton" }, typeof(GameObject), -1);
            chart.transform.SetParent(gm.transform.Find("chemicalsPanel"), false);
            foreach (Transform button in chart.transform) SceneListener.Add(button.gameObject, "ChemicalChartButton.chemicalsButton");
        }
    }
}
