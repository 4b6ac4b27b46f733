/*
 * Build makes a fresh Builder, lets the scene method picked by the name fill it, then calls
 * Finish. Menu first fills the builder's tables: slot counts, field paths, child parts, listener
 * calls and field values. It then makes the GameManager root, hides the quit dialog and wires each
 * menu button through Button.
 */
using System;
using System.Linq;
using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    /// <summary>The scenes the game loads (menu, cutscene1..cutscene4, level) and the prefabs that Resources gives.</summary>
    public static partial class Scenes
    {
        public static void Build(string name)
        {
            var b = new Builder();
            // The number follows the eight letters of cutscene, so cutscene3 gives CutScene(b, 3).
            // A rest such as cutsceneA makes int.Parse throw a FormatException, and an unknown
            // name throws before Finish is reached.
            if (name == "menu") Menu(b);
            else if (name.StartsWith("cutscene")) CutScene(b, int.Parse(name.Substring(8)));
            else if (name == "level") Level(b);
            else throw new ArgumentException("no scene " + name);
            b.Finish();
        }

        /// <summary>The menu: its buttons under menuPanel (which the code locks for the quit dialog and a scene load); the
        /// new-game, load, language and credits panels with their slots and buttons; the name entry, the delete warning and
        /// the quit dialog beside them; the settings' save and apply buttons.</summary>
        static void Menu(Builder b)
        {
            // Two of the three slot groups share newGamePanel. Each group gets five slots, a path
            // such as newGamePanel/newGameSlots and a listener such as
            // GameSlotButton.EnterNewSlot.
            foreach (var (slots, panel, call) in new[] { ("newGameSlots", "newGamePanel", "EnterNewSlot"),
                ("newGameSlotsRecycle", "newGamePanel", "RecycleSlot"), ("loadGameSlots", "loadGamePanel", "loadGameSlotPressed") })
            {
                b.Lengths[slots] = 5;
                b.Names["Menu." + slots] = panel + "/" + slots;
                b.Children[slots] = new[] { ":GameSlotButton", "Name" };
                b.Listeners["Menu." + slots] = "GameSlotButton." + call;
            }
            // This must follow the loop, which would otherwise overwrite it. It leaves the recycle
            // slots without the Name part the loop gave them.
            b.Children["newGameSlotsRecycle"] = new[] { ":GameSlotButton" };
            b.Children["saveNameButton"] = b.Children["DeleteWarningYesButton"] = new[] { ":GameSlotButton" };
            // Negative inputs clamp to zero: -1 gives 0, and 3 gives 3.
            b.Values["GameSlotButton.ID"] = i => Math.Max(i, 0);
            // Entries with a null call get a path but no listener. Sandboxbutton passes True to
            // NewGamePanelOpen, where newGameButton below passes False.
            foreach (var (field, panel, call) in new[] { ("_nameInput", "EnterSlotNamePanel", null), ("saveNameButton", "EnterSlotNamePanel", "GameSlotButton.EnterNewSlotNameSave"),
                ("deleteWarningMessage", "DeleteSlotNameWarningPanel", null), ("DeleteWarningYesButton", "DeleteSlotNameWarningPanel", "GameSlotButton.DeleteWarningYes"),
                ("loadGameButton", "menuPanel", "GameManager:Menu.LoadGameButtonPressed"), ("Sandboxbutton", "menuPanel", "GameManager:Menu.NewGamePanelOpen True"),
                ("gameQuality", "menuPanel/settings", null), ("fullScreenMode", "menuPanel/settings", null), ("audioEnable", "menuPanel/settings", null) })
            {
                b.Names[field] = panel + "/" + field;
                if (call != null) b.Listeners[field] = call;
            }
            b.Children["languagePanel"] = Enumerable.Range(0, 5).Select(i => "LangButtons/Lang" + i + "/Tick").ToArray();
            b.Children["gameQuality"] = b.Children["fullScreenMode"] = b.Children["audioEnable"] = new[] { ":bl_SingleSettingsBinding" };
            b.Values["bl_SingleSettingsBinding.optionsNames"] = i => new string[6];
            var textIDs = new[] { 1, 2, 3, 4, 5, 6, 7, 9, 10, 11, 12, 13, 14 };
            // The length is taken from textIDs, so it stays equal to the 13 IDs (8 is not among
            // them).
            b.Lengths["MenuLocalization.UITexts"] = textIDs.Length;
            b.Values["MenuLocalization.localizationTextID"] = i => textIDs;
            b.Lengths["sfxPlay.clips"] = 5;
            var gm = b.Root("GameManager", typeof(Menu), typeof(MenuLocalization), typeof(sfxPlay)).transform;
            // QuitGamePanel must already sit under GameManager with a CanvasGroup here, or this
            // line throws.
            Hide(gm.Find("QuitGamePanel").GetComponent<CanvasGroup>());
            // The fifteen listed buttons plus Lang0..Lang4 make 20. Each call gets the
            // GameManager:Menu. prefix, so Lang2 is wired to GameManager:Menu.SetLanguage 2.
            foreach (var (path, call) in new[] { ("menuPanel/newGameButton", "NewGamePanelOpen False"), ("menuPanel/languageButton", "LanguagePanelOpen"),
                ("menuPanel/creditsButton", "CreditsPanelOpen"), ("menuPanel/quitButton", "QuitPanelOpen"), ("menuPanel/discordButton", "Discord"),
                ("menuPanel/settings/saveSettingsButton", "feedback 1"), ("menuPanel/settings/applyResolutionButton", "feedback 2"),
                ("newGamePanel/closeButton", "NewGamePanelClose"), ("EnterSlotNamePanel/backButton", "NewSlotNameEnteredClose"),
                ("DeleteSlotNameWarningPanel/noButton", "DeleteWarningPanelClose"), ("loadGamePanel/closeButton", "LoadGamePanelClose"),
                ("languagePanel/closeButton", "LanguagePanelClose"), ("creditsPanel/closeButton", "CreditsPanelClose"),
                ("QuitGamePanel/yesButton", "GameQuit"), ("QuitGamePanel/noButton", "QuitPanelClose") }
                .Concat(Enumerable.Range(0, 5).Select(i => ("languagePanel/LangButtons/Lang" + i, "SetLanguage " + i))))
                Button(gm, path, "GameManager:Menu." + call);
        }

        /// <summary>A panel that starts hidden: see-through, locked and letting clicks through.</summary>
        static void Hide(CanvasGroup g)
        {
            g.alpha = 0;
            // With blocksRaycasts and interactable off, Session.Reachable refuses every object
            // under this group, so the quit dialog's buttons can't be used until the group is
            // changed again.
            g.interactable = g.blocksRaycasts = false;
        }

        /// <summary>A button at the path under t (made if missing) whose click the scene wires to the call.</summary>
        static GameObject Button(Transform t, string path, string call)
        {
            var go = Builder.Path(t, path).gameObject;
            // Session.ButtonFor looks through SceneListener components like this one when it
            // reports which button does a call.
            SceneListener.Add(go, call);
            return go;
        }
    }
}
