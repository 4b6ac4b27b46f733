using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The facility tab holds the catalogue (shown for an empty site) and the deconstruction panel (for a finished
        /// facility); what the scene wires into the facility panel's and the cultivar browser's buttons; the cultivar
        /// browser's flavour texts are its flavour chart's labels; the level's texts and bar sit in the level panel (the
        /// tutorial's level progress panel, hidden at the last level); a level-up locks the top bar, the tabs and their panels.</summary>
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
            b.Lengths["CultivarPanel.flavourText"] = 11;
            b.Links["CultivarPanel.flavourText"] = GM + "cultivarPanel/flavourChartLabelParent/flavour{i+1}";
            foreach (var f in new[] { "_levelCurrentT", "_levelBarT", "_levelNextT", "_levelCurrentDetailsT", "_levelProgressBar" }) b.Names["ChallengeLoader." + f] = "levelUpPanel/" + f;
            b.Links["Tutorial.levelProgressPanel"] = GM + "levelUpPanel";
            b.Lengths["_lockTheseBeforeExit"] = 3;
            b.Links["_lockTheseBeforeExit"] = GM + TopBar.TrimEnd('/') + "|" + GM + "ButtonBarRoot|" + GM + "panelRoot";
            b.Children["TeaChemicalsChart.chemicalButtonParent"] = new[] { "compound[43]/border", "compound[43]:ChemicalChartButton" };
            b.Values["ChemicalChartButton.ID"] = i => i + 1;
        }

        /// <summary>The new-level notice, hidden until a level is reached, with its proceed button; the locks on the buttons that
        /// a level opens (the cultivars from level 1, the tea chemicals from level 2); the tea chemicals chart's buttons, one a
        /// LeafChemicalsStatic compound (compound1..43), each sending its name.</summary>
        static void ProgressButtons(GameObject gm)
        {
            var notice = gm.transform.Find("newLevelUnlocked");
            Hide(notice.GetComponent<CanvasGroup>());
            Button(notice, "proceedButton", "GameManager:ChallengeLoader.proceedButtonPressed");
            var challenge = gm.GetComponent<ChallengeLoader>();
            challenge.level1UnLockables = new[] { Builder.Path(gm.transform, "cultivarButton/lock").gameObject };
            challenge.teaCompoundUnlockables = new[] { Builder.Path(gm.transform, "chemicalsButton/lock").gameObject };
            foreach (Transform button in gm.GetComponent<TeaChemicalsChart>().chemicalButtonParent.transform)
                SceneListener.Add(button.gameObject, "ChemicalChartButton.chemicalsButton");
        }
    }
}
