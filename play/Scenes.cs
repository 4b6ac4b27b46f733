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
            if (name == "menu") Menu(b);
            else if (name.StartsWith("cutscene")) CutScene(b, int.Parse(name.Substring(8)));
            else if (name == "level") Level(b);
            else throw new ArgumentException("no scene " + name);
            b.Finish();
        }

        static void Menu(Builder b)
        {
            foreach (var slots in new[] { "newGameSlots", "newGameSlotsRecycle", "loadGameSlots" })
            {
                b.Lengths[slots] = 5;
                b.Children[slots] = new[] { ":GameSlotButton", "Name" };
            }
            b.Children["newGameSlotsRecycle"] = new[] { ":GameSlotButton" };
            b.Children["saveNameButton"] = b.Children["DeleteWarningYesButton"] = new[] { ":GameSlotButton" };
            b.Values["GameSlotButton.ID"] = i => Math.Max(i, 0);
            b.Children["languagePanel"] = Enumerable.Range(0, 5).Select(i => "LangButtons/Lang" + i + "/Tick").ToArray();
            b.Children["gameQuality"] = b.Children["fullScreenMode"] = b.Children["audioEnable"] = new[] { ":bl_SingleSettingsBinding" };
            b.Values["bl_SingleSettingsBinding.optionsNames"] = i => new string[6];
            var textIDs = new[] { 1, 2, 3, 4, 5, 6, 7, 9, 10, 11, 12, 13, 14 };
            b.Lengths["MenuLocalization.UITexts"] = textIDs.Length;
            b.Values["MenuLocalization.localizationTextID"] = i => textIDs;
            b.Lengths["sfxPlay.clips"] = 5;
            var quit = b.Root("GameManager", typeof(Menu), typeof(MenuLocalization), typeof(sfxPlay)).transform.Find("QuitGamePanel").GetComponent<CanvasGroup>();
            quit.alpha = 0;
            quit.interactable = quit.blocksRaycasts = false;
        }

    }
}
