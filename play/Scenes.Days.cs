using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The automation's buttons (link machines, show or hide the links) on its canvas, which the factory's start
        /// opens and the day's start locks, in its panel, shown from level 1.</summary>
        const string Automation = "automationPanel/automationCanvas/";

        /// <summary>What the level scene wires into the day's and the factory's buttons; the overtime panel's buttons (trash,
        /// overtime, skip, cancel) sit in that panel.</summary>
        static void DayListeners(Builder b)
        {
            b.Listeners["DayProgress._dayprogress"] = "GameManager:DayProgress.ProgressDay";
            b.Listeners["LeafLoop.playButton"] = "GameManager:LeafLoop.playButtonClicked";
            b.Listeners["LeafLoop.fastForwardButton"] = "GameManager:LeafLoop.fastForwardButtonClicked";
            b.Listeners["LeafLoop.fastForwardButton2"] = "GameManager:LeafLoop.fastForwardButtonClicked2";
            b.Listeners["LeafLoop.SkipButton"] = "GameManager:LeafLoop.SkipFactory";
            foreach (var (field, method) in new[] { ("_trash", "trash"), ("_overtime", "overtime"), ("_skipTrash", "skiptrash"), ("_cancelSkip", "cancelSkip") })
            {
                // The field name is also the child's name under overtimePanel. The listener method
                // is given separately because the names differ, for example _skipTrash calls
                // skiptrash.
                b.Names["LeafLoop." + field] = "overtimePanel/" + field;
                b.Listeners["LeafLoop." + field] = "GameManager:LeafLoop." + method;
            }
            // This second field resolves to the same _overtime object as LeafLoop._overtime above,
            // so both fields refer to one button.
            b.Names["LeafLoop.overTimeButton"] = "overtimePanel/_overtime";
            // Automation ends in a slash so it can prefix child paths; the canvas itself is named
            // without the slash.
            b.Names["DayProgress.automationCanvas"] = Automation.TrimEnd('/');
            // _buttonText and _linkIcon sit under automationButton, and the other three sit under
            // viewButton.
            foreach (var (field, button) in new[] { ("_buttonText", "automationButton"), ("_linkIcon", "automationButton"), ("_buttonText1", "viewButton"),
                ("_hideIcon", "viewButton"), ("_showIcon", "viewButton") })
                b.Names["Automation." + field] = Automation + button + "/" + field;
        }

        /// <summary>The machine panel's views, as the code shows and locks them: for an empty slot machineInstallPanel, with
        /// the catalogue, the chosen machine's details and price and the install button; for an installed machine
        /// machineSettingsPanel, with its details, sell price, sell and start/stop buttons, the timer (slider, input,
        /// MinUp/MinDn, clock) in clockPanel and each process slider in controlPanel1/2 inside settings1Panel/2Panel (the
        /// code locks clockPanel and the controlPanels while the machine runs, and shows settings2Panel only for a machine
        /// with two). Both views sit in machinePanelCanvas, which the factory's start opens and the day's start locks. The
        /// buttons, the timer and the sliders are wired to what they answer; the tutorial's links point at them.</summary>
        static void Machines(Builder b)
        {
            // The same objects are reached from three roots: MachineInstall names are relative to
            // machinePanel, Tutorial names start with Panel, and Links start with GM and Panel.
            const string Panel = "panelRoot/machinePanel/", Install = "machinePanelCanvas/machineInstallPanel/", Settings = "machinePanelCanvas/machineSettingsPanel/",
                Clock = Settings + "clockPanel/", Set1 = Settings + "settings1Panel/", Set2 = Settings + "settings2Panel/";
            // Fields are split on single spaces, so a doubled space would add an entry with an
            // empty field name.
            foreach (var (view, fields) in new[] {
                (Install, "buttonParents machineTitle machineDetails machineIcon priceR teaTypes capacityInstallT installIpactChart"),
                (Settings, "machineTitle1 machineDetails1 machineIcon1 priceR1 teaTypes1 capacityT startStopButtonTitle impactChart clockPanel settings1Panel settings2Panel"),
                (Clock, "_slider sliderInputField clock setTimerText clockD1 clockD2 clockD3 clockD4"),
                (Set1, "controlPanel1 settings1Title settings1Min settings1Max settings1PeakSliderText peak1 settings1"), (Set1 + "controlPanel1/", "settings1Slider2"),
                (Set2, "controlPanel2 settings2Title settings2Min settings2Max settings2PeakSliderText peak2 settings2"), (Set2 + "controlPanel2/", "settings2Slider2") })
                foreach (var f in fields.Split(' ')) b.Names["MachineInstall." + f] = view + f;
            b.Names["MachineInstall.machineInstallPanel"] = Install.TrimEnd('/');
            b.Names["MachineInstall.machineSettingsPanel"] = Settings.TrimEnd('/');
            b.Links["DayProgress.machinePanelCanvas"] = GM + Panel + "machinePanelCanvas";
            foreach (var (view, fields) in new[] { (Install, "installMachineButton"), (Settings, "sellMachineButton startStopMachineButton"),
                (Clock, "MinUp2 MinUp3 MinUp4 MinDn2 MinDn3 MinDn4") })
                foreach (var f in fields.Split(' ')) b.Names["Tutorial." + f] = Panel + view + f;
            b.Links["Tutorial.machineTimerPanel"] = GM + Panel + Settings + "clockPanel";
            b.Links["Tutorial.control1Panel"] = GM + Panel + Set1 + "controlPanel1";
            b.Links["Tutorial.control2Panel"] = GM + Panel + Set2 + "controlPanel2";
            b.Links["Tutorial._timerSlider"] = GM + Panel + Clock + "_slider";
            b.Links["Tutorial._timerInput"] = GM + Panel + Clock + "sliderInputField";

            b.Listeners["machineButtonPrefab"] = "machineButton.MachineButton";
            // The number after the method is the step passed to timerButtonInput. The Up buttons
            // add 60, 10 or 1, and the Dn buttons add the same amounts negated.
            foreach (var (field, method) in new[] { ("installMachineButton", "MachineBuyButtonClicked"), ("sellMachineButton", "machineSellButtonPressed"),
                ("startStopMachineButton", "startStopButtonPressed"), ("MinUp2", "timerButtonInput 60"), ("MinUp3", "timerButtonInput 10"),
                ("MinUp4", "timerButtonInput 1"), ("MinDn2", "timerButtonInput -60"), ("MinDn3", "timerButtonInput -10"), ("MinDn4", "timerButtonInput -1") })
                b.Listeners["Tutorial." + field] = "GameManager:MachineInstall." + method;
            b.Listeners["MachineInstall._slider"] = "GameManager:MachineInstall.timerSlider";
            b.Listeners["MachineInstall.sliderInputField"] = "GameManager:MachineInstall.timerSliderInput";
            b.Listeners["MachineInstall.settings1Slider2"] = "GameManager:MachineInstall.settings1PeakSlider";
            b.Listeners["MachineInstall.settings2Slider2"] = "GameManager:MachineInstall.settings2PeakSlider";
        }

        /// <summary>The water warning's yes and no, the automation's buttons, the machine timer's reset, the market chart's
        /// zoom, the leaf inspector's tab (which also shows the selected batch), each factory slot's beacon button (start /
        /// stop its machine), the process chart's steps (each opens its panel and tells the step), the machine timer's range
        /// (0..3600 s); the first shed turns see-through on hover (the second from level 3 on).</summary>
        static void DayButtons(GameObject gm)
        {
            foreach (var (path, call) in new[] { ("waterWarningPanel/yesButton", "DayProgress.waterWarningYes"), ("waterWarningPanel/noButton", "DayProgress.waterWarningNo"),
                (Automation + "automationButton", "Automation.AutomationButtonClicked"), (Automation + "viewButton", "Automation.AutomationViewButtonClicked"),
                ("panelRoot/machinePanel/machinePanelCanvas/machineSettingsPanel/clockPanel/resetButton", "MachineInstall.timerReset"),
                ("panelRoot/salesPanel/zoomInButton", "SalesManager.chartZoomIn"), ("panelRoot/salesPanel/zoomOutButton", "SalesManager.chartZoomOut"),
                ("ButtonBarRoot/buttonBars6", "LeafInspector.LeafInspectorButtonPressed") })
                Button(gm.transform, path, "GameManager:" + call);
            var areas = gm.GetComponent<UIManager>().holdingArea;
            for (int i = 10; i < areas.Length; i++) // holdingArea[0..9] are the storages, [10..] the factory slots
                SceneListener.Add(areas[i].transform.Find("beaconButton").gameObject, Factory + i + ":HoldingAreaSelectButton.BeaconButtonClicked");
            // Every direct child of processButtonRoot gets this listener, so any child added there
            // is treated as a step.
            foreach (Transform step in gm.transform.Find("processPanel/processButtonRoot")) SceneListener.Add(step.gameObject, "ProcessButton.OpenBottomPanel");
            // This is set in code, so it replaces whatever maximum the slider had in the scene.
            gm.GetComponent<MachineInstall>()._slider.maxValue = 3600;
            gm.transform.Find("shed0").GetComponent<Shed0Viz>()._enabled = true;
        }
    }
}
