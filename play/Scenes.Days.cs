using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>What the level scene wires into the day's, the factory's and the machine panel's buttons and sliders;
        /// the overtime panel's buttons (trash, overtime, skip, cancel) sit in that panel.</summary>
        static void DayListeners(Builder b)
        {
            b.Listeners["DayProgress._dayprogress"] = "GameManager:DayProgress.ProgressDay";
            b.Listeners["LeafLoop.playButton"] = "GameManager:LeafLoop.playButtonClicked";
            b.Listeners["LeafLoop.fastForwardButton"] = "GameManager:LeafLoop.fastForwardButtonClicked";
            b.Listeners["LeafLoop.fastForwardButton2"] = "GameManager:LeafLoop.fastForwardButtonClicked2";
            b.Listeners["LeafLoop.SkipButton"] = "GameManager:LeafLoop.SkipFactory";
            foreach (var (field, method) in new[] { ("_trash", "trash"), ("_overtime", "overtime"), ("_skipTrash", "skiptrash"), ("_cancelSkip", "cancelSkip") })
            {
                b.Names["LeafLoop." + field] = "overtimePanel/" + field;
                b.Listeners["LeafLoop." + field] = "GameManager:LeafLoop." + method;
            }
            b.Names["LeafLoop.overTimeButton"] = "overtimePanel/_overtime";

            b.Listeners["machineButtonPrefab"] = "machineButton.MachineButton";
            foreach (var (field, method) in new[] { ("installMachineButton", "MachineBuyButtonClicked"), ("sellMachineButton", "machineSellButtonPressed"),
                ("startStopMachineButton", "startStopButtonPressed"), ("MinUp2", "timerButtonInput 60"), ("MinUp3", "timerButtonInput 10"),
                ("MinUp4", "timerButtonInput 1"), ("MinDn2", "timerButtonInput -60"), ("MinDn3", "timerButtonInput -10"), ("MinDn4", "timerButtonInput -1") })
                b.Listeners["Tutorial." + field] = "GameManager:MachineInstall." + method;
            b.Listeners["MachineInstall._slider"] = "GameManager:MachineInstall.timerSlider";
            b.Listeners["MachineInstall.sliderInputField"] = "GameManager:MachineInstall.timerSliderInput";
            b.Listeners["MachineInstall.settings1Slider2"] = "GameManager:MachineInstall.settings1PeakSlider";
            b.Listeners["MachineInstall.settings2Slider2"] = "GameManager:MachineInstall.settings2PeakSlider";
        }

        /// <summary>The water warning's yes and no, each factory slot's beacon button (start / stop its machine), the process
        /// chart's steps (each opens its panel and tells the step), the machine timer's range (0..3600 s); the first shed
        /// turns see-through on hover (the second from level 3 on).</summary>
        static void DayButtons(GameObject gm)
        {
            foreach (var (name, call) in new[] { ("yesButton", "waterWarningYes"), ("noButton", "waterWarningNo") })
            {
                var go = new GameObject(name);
                go.transform.SetParent(gm.transform.Find("waterWarningPanel"), false);
                SceneListener.Add(go, "GameManager:DayProgress." + call);
            }
            var areas = gm.GetComponent<UIManager>().holdingArea;
            for (int i = 10; i < areas.Length; i++)
                SceneListener.Add(areas[i].transform.Find("beaconButton").gameObject, Areas + i + ":HoldingAreaSelectButton.BeaconButtonClicked");
            foreach (Transform step in gm.transform.Find("processPanel/processButtonRoot")) SceneListener.Add(step.gameObject, "ProcessButton.OpenBottomPanel");
            gm.GetComponent<MachineInstall>()._slider.maxValue = 3600;
            gm.transform.Find("shed0").GetComponent<Shed0Viz>()._enabled = true;
        }
    }
}
