using System.Linq;
using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>What the level scene wires into the tutorial's, the notes' and the panels' buttons; the tutorial's right-hand
        /// Next sits on its right side, the notes' text, input and save button on their panel.</summary>
        static void PanelListeners(Builder b)
        {
            b.Listeners["Tutorial.nextButton"] = b.Listeners["Tutorial.nextButton1"] = "GameManager:Tutorial.NextTut";
            b.Listeners["Tutorial.skipTutorialButton"] = "GameManager:Tutorial.skipButtonPressed";
            b.Listeners["Tutorial.thumb"] = "GameManager:Tutorial.thumbPressed";
            b.Names["Tutorial._cultivarOpenPanel"] = "cultivarButton";
            b.Listeners["Tutorial._cultivarOpenPanel"] = "OpenButton.OpenPanel";
            b.Listeners["Tutorial._cultivarClosePanel"] = b.Listeners["NotesManager._processCloseButton"] = "CloseButton.ClosePanel";
            b.Listeners["NotesManager._notesButton"] = "GameManager:NotesManager.notesButtonPressed";
            b.Listeners["NotesManager._saveAndClose"] = "GameManager:NotesManager.saveButtonPressed";
            b.Names["Tutorial.nextButton1"] = "rightSideTut/nextButton1";
            foreach (var f in new[] { "_text", "_input", "_saveAndClose" }) b.Names["NotesManager." + f] = "_notesPanel/" + f;
        }

        /// <summary>The notes button sits in the bottom bar (which the tutorial locks and unlocks); the panels over the
        /// farm (one open at a time, each opened by its button; the achievements list closes by its own), the tooltips and
        /// the weight slider start hidden; the HUD's hovers (UILocalizedStatic hover1..12); a tick on each leaf-type row
        /// (the tutorial's checkBoxes) does what the row's button does; the tutorial's previous button; back to the menu
        /// from the HUD (asking first during the factory day), from the demo's end and from bankruptcy; the leaf
        /// inspector's tea-type tabs; the dialogs that stop play until answered cover the screen.</summary>
        static void Panels(GameObject gm)
        {
            var t = gm.transform;
            t.Find("notesButton").SetParent(t.Find("ButtonBarRoot"), false);
            string[] overlays = { "processPanel", "cultivarPanel", "chemicalsPanel", "_notesPanel", "achievementsPanel" };
            foreach (var (button, panel) in new[] { ("processButton", "processPanel"), ("chemicalsButton", "chemicalsPanel"), ("achievementButton", "achievementsPanel") })
            {
                var open = t.Find(button).gameObject.AddComponent<OpenButton>();
                var others = overlays.Where(p => p != panel).Select(p => t.Find(p).gameObject).ToArray();
                (open.panel, open.closeThisPanel, open.closeThisPanel2, open.closeThisPanel3, open.closeThisPanel4) = (t.Find(panel).gameObject, others[0], others[1], others[2], others[3]);
                SceneListener.Add(open.gameObject, "OpenButton.OpenPanel");
            }
            Button(t, "achievementsPanel/closeButton", "CloseButton.ClosePanel").AddComponent<CloseButton>().panel = t.Find("achievementsPanel").gameObject;
            foreach (var p in overlays.Concat(new[] { "_weightSliderPanel", "hover1", "hover2", "hover3" })) Hide(t.Find(p).GetComponent<CanvasGroup>());
            var ticks = gm.GetComponent<Tutorial>().checkBoxes;
            for (int i = 0; i < ticks.Length; i++)
                SceneListener.Add(ticks[i].gameObject, GM + "panelRoot/pluckingPanel/pluckingPanel/leafButton" + (i + 1) + ":LeafTypeButton.LeafButton");
            string[] hovers = { "money", "workers", "level", "rating", TopBar + "dayProgressButton", "ButtonBarRoot/notesButton", "processButton", "todaysWeather",
                "Recycle", "_weightSliderPanel/_weightInput", TopBar + "fastForwardButton", TopBar + "skipButton" };
            for (int i = 0; i < hovers.Length; i++)
            {
                var h = t.Find(hovers[i]).gameObject.AddComponent<HoverButton>();
                h.ID = i + 1;
                h.top = i < 4;
            }
            foreach (var (path, call) in new[] { ("tutorialPanel/prevButton", "Tutorial.PrevTut"), ("backButton", "LeafLoop.tryBack"),
                ("_backPanel/quitButton", "LeafLoop.tryBackQuit"), ("_backPanel/continueButton", "LeafLoop.tryBackContinue"), ("demoPanel/menuButton", "LevelLoader.menuBack"),
                ("bankRuptPanel/menuButton", "LevelLoader.menuBack"), ("panelRoot/leafInspectorPanel/leafPropertiesButton", "LeafInspector.LeafPropertieOpen"),
                ("panelRoot/leafInspectorPanel/_leafPropertiesCanvas/closeButton", "LeafInspector.LeafPropertieClose") })
                Button(t, path, "GameManager:" + call);
            var tabs = gm.GetComponent<LeafInspector>().TeaTypeTexts;
            string[] teas = { "White", "Green", "Oolong", "Black" };
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].text = teas[i];
                SceneListener.Add(tabs[i].gameObject, "GameManager:LeafInspector.teaTypeClickedFromLeafInspector " + (i + 1));
            }
            foreach (var p in new[] { "demoPanel", "bankRuptPanel", "waterWarningPanel", "overtimePanel", "_backPanel" }) t.Find(p).gameObject.AddComponent<Cover>();
        }
    }
}
