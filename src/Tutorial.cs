/*
 * Runs the in-game guided tutorials as a numbered step machine. The integer progress selects a
 * case in Tut. Each case shows or hides arrows and speech panels, locks or unlocks scene controls,
 * and adds the one-shot listeners that move progress to a later step. FirstTut starts a run at
 * step 1, SecondTut at 54, ThirdTut at 67 and GoatTut at 94, and tutID remembers which run is
 * active so skipButtonPressed knows how to leave it. Progress also moves through NextTut and
 * PrevTut, the public ProgressTutorial callback and the polling coroutines that watch a holding
 * area's machineOn. Most cases end in stepProgress or stepProgress1, which show localized text
 * keyed by prefixTutorial plus the step number.
 */
using System.Collections;
using UnityEngine;
using Databox;
using UnityEngine.UI;
using TMPro;
using ChartUtil.Demo;

namespace ChartUtil.Demo
{
    /// <summary>
    /// Start, Initialize and GameInitialize fetch Plucking, DayProgress, MachineInstall, LeafLoop,
    /// OrderGenerator, SalesManager, sfxPlay, CameraMovement, UIManager and Achievement with
    /// GetComponent on this same GameObject, so those components must sit beside this one.
    /// </summary>
    public class Tutorial : MonoBehaviour
    {
        /// <summary>
        /// Supplies the language code passed to every localized string lookup, and the demo flag
        /// that decides in GameInitialize whether the Steam achievement is touched.
        /// </summary>
        public TGSScriptableObjects tgsData;
        [Header("Databox")]
        public DataboxObject UILocalizedStatic;
        /// <summary>
        /// Its OnDatabaseLoaded event is what lets Initialize run. GameInitialize also writes the
        /// kgsDivider value into its globals entry.
        /// </summary>
        public DataboxObject GameState;
        /// <summary>
        /// Runtime save data. This class reads currentSlot and the per-slot gameProgress entry from
        /// it, and writes the per-slot tutDone flag when a run finishes or is skipped.
        /// </summary>
        public DataboxObject GameData;
        /// <summary>
        /// Table and entry names used as keys for the Databox lookups. The runtime entry of
        /// GameData uses a separate field, runTimeData.
        /// </summary>
        private string uItableName = "UILocalizedStatic", gameStateTableName = "GameState", globals = "globals", language = "language";
        private sfxPlay _sfxPlay;
        public GameObject tutorialPanel;
        private CanvasGroup _canvasGroup;
        private string gameDataTableName = "GameData", runTimeData = "runtimeData";
        /// <summary>
        /// coroutineFlag arms CheckIfMachineStarted, and coroutineFlag1, coroutineFlag2 and
        /// coroutineFlag3 arm CheckIfMachineStopped, CheckIfMachineStopped1 and
        /// CheckIfMachineStopped2. A poller acts only while its flag is set and clears the flag
        /// when it fires, so each arming yields at most one jump.
        /// </summary>
        private bool coroutineFlag, coroutineFlag1, coroutineFlag2, coroutineFlag3, checkIfMachineChanged;
        private HoldingAreaSelectButton _machineID;
        private bool newflag, oldFlag, machineChanged;

        /// <summary>
        /// Current step and the switch key of Tut. It also forms the numeric suffix of the
        /// localized text key. Handlers mostly jump to fixed numbers rather than counting up, and
        /// steps 50 to 53 and 94 to 105 sit outside the 1 to 49 main run.
        /// </summary>
        public int progress = 1;

        /// <summary>
        /// Prefix of every tutorial text key. stepProgress appends progress to it, so the same
        /// prefix serves every step of every run.
        /// </summary>
        public string prefixTutorial;

        /// <summary>
        /// Speech text on the left-side panel, filled by stepProgress. speechText1 is the
        /// right-side counterpart filled by stepProgress1.
        /// </summary>
        public TextMeshProUGUI speechText;

        private StringType _stringValue;
        private FloatType _val;
        private IntType _valI, _valI1;
        private BoolType _valB, _valB1;
        private string entryName;
        public GameObject ButtonBarRoot;
        public GameObject panelRoot;
        public GameObject dayProgressButton;
        public GameObject processButton;
        public GameObject chemicalsButton;
        public GameObject cultivarButton;
        public GameObject factoryRoot;
        public GameObject storageRoot;
        public GameObject farmlandRoot;
        public GameObject facilitiesRoot;
        public GameObject Recycle;
        public GameObject processButtonRoot;

        public GameObject character;

        public GameObject nextButton;
        public GameObject processPanel;
        public GameObject processCloseButton;

        public GameObject farmland;
        public GameObject pluckingBarButton;
        public GameObject leafInspectorBarButton;
        public GameObject salesBarButton;
        public GameObject startPluckingButton;
        public GameObject playButton;
        public GameObject factoryPlayButton;
        public GameObject factoryFastForwardButton;
        public GameObject factoryFastForwardButton2;
        public GameObject factorySkipButton;
        public GameObject factoryArea1;
        public GameObject factoryArea2;
        public GameObject factoryArea3;
        public GameObject factoryArea4;
        public GameObject storageArea1;
        public GameObject sellButton;
        public GameObject seasonButton;
        public GameObject machineTimerPanel;
        public GameObject control1Panel;
        public GameObject control2Panel;
        public GameObject installMachineButton;
        public GameObject sellMachineButton;
        public GameObject startStopMachineButton;
        public Slider _timerSlider;
        public TMP_InputField _timerInput;
        public Slider _ramp1;
        public Slider _peak1;
        public Slider _ramp2;
        public Slider _peak2;
        /// <summary>
        /// Tut addresses entries 0 to 5 by index, so the array needs at least six toggles. Entries
        /// 2 and 3 are the pair that CheckboxClicked2Leaves waits on.
        /// </summary>
        public Toggle[] checkBoxes;
        /// <summary>
        /// Buttons paired with the six checkboxes, also indexed 0 to 5. Case 7 locks them and case
        /// 13 unlocks them again.
        /// </summary>
        public Button[] checkBoxesButton;
        public GameObject landPanel;
        public GameObject pluckingPanel;
        public GameObject seasonsPanel;

        private Button _button;
        private FacilitySelectButton _facilitySelectButton;
        private HoldingAreaSelectButton _holdingAreaSelectButton;
        private LandSelectButton _landSelectButton;
        private ProcessButton _processtButton;
        private BarButton _barButton;
        private Toggle _toggle;
        private Animator _cAnim;
        /// <summary>
        /// Pointer objects addressed by fixed index throughout Tut, up to index 51, so the array
        /// needs at least 52 entries. skipButtonPressed hides every entry for runs 2 and 3.
        /// </summary>
        public GameObject[] arrows;

        private Plucking _plucking;
        private CameraMovement _cameraMovement;
        private MachineInstall _machineInstall;
        private LeafLoop _leafLoop;
        private UIManager _UIManager;
        public Slider _dropSlider;
        public Button _dropButton;
        public TMP_InputField _dropInputField;
        /// <summary>
        /// progressTriggerEnabled gates the first block of ProgressTutorial, and
        /// progressTriggerEnabled1 gates the second. Cases arm them just before waiting on an
        /// outside callback, and the drop-button handlers clear the first so a late callback cannot
        /// override their jump.
        /// </summary>
        private bool progressTriggerEnabled, progressTriggerEnabled1;
        private UnityEngine.GameObject _hover;
        /// <summary>
        /// Tut ignores every call while this is false. The four entry points differ here: FirstTut,
        /// SecondTut and ThirdTut set it, GameInitialize and case 105 clear it, and GoatTut leaves
        /// it unchanged.
        /// </summary>
        public bool tutInitialized;

        public GameObject levelProgressPanel;
        private OrderGenerator _orderGenereator;
        public Button nextDayButton;
        /// <summary>
        /// Factory time saved in case 13 before LeafLoop.factoryTime is overwritten with 100000.
        /// Case 49 writes it back.
        /// </summary>
        private float _factoryTime;
        public GameObject skipTutorialButton;
        public GameObject characterR;
        public TextMeshProUGUI speechText1;
        public GameObject nextButton1;
        public GameObject leftSideTut;
        public GameObject rightSideTut;
        public GameObject thumb;
        /// <summary>
        /// flag makes Initialize run once. dataready records that the GameState database has
        /// loaded.
        /// </summary>
        private bool flag, dataready;
        private Transform _child;
        /// <summary>
        /// Active run: 0 until a run starts, 1 for FirstTut or FirstTutDone, 2 for SecondTut, 3 for
        /// ThirdTut, 4 for GoatTut. It only selects the branch taken in skipButtonPressed.
        /// </summary>
        private int tutID;
        public GameObject levelNo;
        public GameObject levelStars;
        public GameObject level0_2BG;
        /// <summary>
        /// Save slot index read from GameData. It is appended to the tutDone and gameProgress keys,
        /// so with slot 2 the flag written is tutDone2.
        /// </summary>
        private int currentSlot;
        /// <summary>
        /// Per-slot progress value read in thumbPressed and in skip case 4. Values 3 and 5 pick the
        /// second and third runs, and values below 100 bring the thumb back after a goat skip.
        /// </summary>
        private int gameProgress;
        public GameObject blackCover, blackCover1;
        private Animator _blackAnim, _blackAnim1;
        public CanvasGroup todoList;
        public GameObject _blackTeaStep1;
        public GameObject _blackTeaStep2;
        public GameObject _blackTeaStep3;
        public CanvasGroup todaysWeather;
        public Button notesButton;
        public Button MinUp2;
        public Button MinUp3;
        public Button MinUp4;
        public Button MinDn2;
        public Button MinDn3;
        public Button MinDn4;
        private SalesManager _salesManager;
        private DayProgress _dayProgress;
        public Button deliveryButton;
        public CanvasGroup _orderPanel;
        public LandSelectButton _land2Select;
        public LandSelectButton _land3Select;
        public FacilitySelectButton _facility;
        public OpenButton _cultivarOpenPanel;
        public CloseButton _cultivarClosePanel;
        public BarButton _weatherButton;
        public Chart weatherChart;
        /// <summary>
        /// Overlay images for the third run. Case 67 hides them all, and cases 75 to 90 show them
        /// one at a time over the lf_black and lf_base backdrop.
        /// </summary>
        public GameObject lf_black;
        public GameObject lf_base;
        public GameObject lf_76;
        public GameObject lf_77;
        public GameObject lf_79;
        public GameObject lf_80;
        public GameObject lf_81;
        public GameObject lf_82;
        public GameObject lf_83;
        public GameObject lf_84;
        public GameObject lf_85;
        public GameObject lf_87;
        public GameObject lf_88;
        public GameObject lf_89;

        /// <summary>
        /// Its "anim" trigger is fired in each of cases 99, 100 and 101.
        /// </summary>
        public Animator processText;
        public Animator speechTextBGAnim;

        /// <summary>
        /// Caches sibling components and hides the tutorial panel and the to-do list, so nothing
        /// shows until an entry point runs. _cAnim is not set here; FirstTut assigns it before
        /// cases 1 and 2 use it.
        /// </summary>
        private void Start()
        {
            _plucking = GetComponent<Plucking>();
            _dayProgress = GetComponent<DayProgress>();
            _machineInstall = GetComponent<MachineInstall>();
            _leafLoop = GetComponent<LeafLoop>();
            _orderGenereator = GetComponent<OrderGenerator>();
            _salesManager = GetComponent<SalesManager>();
            _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
            // Alpha 0, not interactable and no raycast blocking together hide the panel and let
            // clicks pass through to the scene beneath. The same three-field pattern shows or
            // hides every CanvasGroup in this class.
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            tutInitialized = false;
            _blackAnim = blackCover.GetComponent<Animator>();
            _blackAnim1 = blackCover1.GetComponent<Animator>();
            _sfxPlay = GetComponent<sfxPlay>();
            _cameraMovement = GetComponent<CameraMovement>();
            _UIManager = GetComponent<UIManager>();
            todoList.alpha = 0;
        }

        /// <summary>
        /// Subscribes while enabled and unsubscribes in OnDisable, so a load event raised while
        /// this component is disabled is missed and dataready stays false.
        /// </summary>
        private void OnEnable()
        {
            GameState.OnDatabaseLoaded += DatabaseLoaded;
        }

        private void OnDisable()
        {
            GameState.OnDatabaseLoaded -= DatabaseLoaded;
        }

        /// <summary>
        /// Marks the database ready and tries the one-time initialization.
        /// </summary>
        void DatabaseLoaded()
        {
            dataready = true;
            tryInit();
        }

        /// <summary>
        /// Calls Initialize only when data is ready and flag is still false. Initialize sets flag
        /// at once, so later load events pass through with no effect.
        /// </summary>
        private void tryInit()
        {
            if (dataready && !flag)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Caches the save slot for later tutDone writes. thumbPressed and skip case 4 read it
        /// again, but the other writers use this cached value.
        /// </summary>
        private void Initialize()
        {
            flag = true;
            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
            currentSlot = _valI.Value;
            // Keeps the skip button hidden until an entry point that shows it runs.
            skipTutorialButton.SetActive(false);
        }

        /// <summary>
        /// Makes run 1 the active context without entering any step, so a later skip takes the
        /// tutID 1 branch and marks the slot done.
        /// </summary>
        public void FirstTutDone()
        {
            tutID = 1;
            Debug.Log($"firstTutDone");
            level0_2BG.SetActive(true);
            skipTutorialButton.SetActive(false);
            thumb.SetActive(false);
        }

        /// <summary>
        /// Starts the second run at step 54. Cases 54 to 66 alternate the left and right speech
        /// panels, and case 66 writes tutDone and closes the panel. _canvasGroup is fetched again
        /// because the shared field may still point at some other group.
        /// </summary>
        public void SecondTut()
        {
            tutID = 2;
            Debug.Log($"SecondTut");
            level0_2BG.SetActive(true);
            skipTutorialButton.SetActive(true);
            tutInitialized = true;
            progress = 54;
            _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            Tut();
        }

        /// <summary>
        /// Starts the third run at step 67. Cases 67 to 92 step through the lf overlay images, and
        /// case 92 writes tutDone and closes the panel.
        /// </summary>
        public void ThirdTut()
        {
            tutID = 3;
            Debug.Log($"ThirdTut");
            level0_2BG.SetActive(true);
            skipTutorialButton.SetActive(true);
            tutInitialized = true;
            progress = 67;
            _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            Tut();
        }

        /// <summary>
        /// Hides the thumb and the background used by the early levels. No step is entered.
        /// </summary>
        public void Level3()
        {
            thumb.SetActive(false);
            level0_2BG.SetActive(false);
            Debug.Log($"AllDone");
        }

        /// <summary>
        /// Hides the level number, stars, thumb and early-level background. No tutorial state
        /// changes.
        /// </summary>
        public void SandboxMode()
        {
            thumb.SetActive(false);
            levelNo.SetActive(false);
            levelStars.SetActive(false);
            level0_2BG.SetActive(false);
           Debug.Log($"Sandbox");
        }

        /// <summary>
        /// Sets up the first run. It stores the firstTut PlayerPrefs key, which GameInitialize, the
        /// skip branches and the finishing steps delete. It then locks nearly every control so only
        /// what each step unlocks can be used, and enters step 1. It must run before Tut reaches
        /// case 1, because _cAnim is assigned only here.
        /// </summary>
        public void FirstTut()
        {
            skipTutorialButton.SetActive(true);
            tutID = 1;
            PlayerPrefs.SetInt("firstTut", 1);
            thumb.SetActive(false);
            Debug.Log($"FirstTut");
            // Refreshes revenue through SalesManager before the locked UI is shown.
            _salesManager.updateRevenue();
            tutInitialized = true;
            progress = 1;
            // Hides the level progress panel for the whole run; GameInitialize shows it again.
            _canvasGroup = levelProgressPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup = leftSideTut.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup = rightSideTut.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            // Keeps the drop amount text field locked for the whole run; GameInitialize unlocks
            // it.
            _dropInputField.interactable = false;

            _cAnim = character.gameObject.GetComponent<Animator>();

            _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            // Every child of each root must carry the matching component, because the flag is
            // written straight to what GetComponent returns. Each loop clears a flag that
            // GameInitialize later sets back to true over the same roots.
            for (int i = 0; i < facilitiesRoot.transform.childCount; i++)
            {
                _facilitySelectButton = facilitiesRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<FacilitySelectButton>();
                _facilitySelectButton._enabled = false;
            }
            for (int i = 0; i < factoryRoot.transform.childCount; i++)
            {
                _holdingAreaSelectButton = factoryRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<HoldingAreaSelectButton>();
                _holdingAreaSelectButton._enabled = false;
                _holdingAreaSelectButton._selectEnabled=false;
            }
            for (int i = 0; i < storageRoot.transform.childCount; i++)
            {
                _holdingAreaSelectButton = storageRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<HoldingAreaSelectButton>();
                _holdingAreaSelectButton._enabled = false;
                _holdingAreaSelectButton._selectEnabled = false;
            }
            for (int i = 0; i < farmlandRoot.transform.childCount; i++)
            {
                _landSelectButton = farmlandRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<LandSelectButton>();
                _landSelectButton._enabled = false;
            }
            for (int i = 0; i < processButtonRoot.transform.childCount; i++)
            {
                _processtButton = processButtonRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<ProcessButton>();
                _processtButton._enabled = false;
            }

            // The recycle control is locked the same way and unlocked again in GameInitialize.
            Recycle.GetComponent<RecycleButton>()._enabled = false;

            // Locks every bar button and every panel under panelRoot. Tut unlocks single buttons
            // step by step, and GameInitialize restores all of them.
            for (int i = 0; i < ButtonBarRoot.transform.childCount; i++)
            {
                _button = ButtonBarRoot.transform.GetChild(i).gameObject.GetComponent<Button>();
                _button.interactable = false;
            }
            for (int i = 0; i < panelRoot.transform.childCount; i++)
            {
                _canvasGroup = panelRoot.transform.GetChild(i).gameObject.GetComponent<CanvasGroup>();
                _canvasGroup.interactable = false;
            }
            _button = dayProgressButton.GetComponent<Button>();
            _button.interactable = false;
            _button = processButton.GetComponent<Button>();
            _button.interactable = false;
            _button = cultivarButton.GetComponent<Button>();
            _button.interactable = false;
            _button = chemicalsButton.GetComponent<Button>();
            _button.interactable = false;
            _button = processCloseButton.GetComponent<Button>();
            _button.interactable = false;
            // The notes button is locked here, and GameInitialize does not set it back.
            notesButton.interactable = false;
            _holdingAreaSelectButton = storageArea1.GetComponent<HoldingAreaSelectButton>();
            _holdingAreaSelectButton._selectEnabled = false;
            // Hides the weather readout during the run; GameInitialize sets its alpha back to 1.
            todaysWeather.alpha = 0;
            Tut();
        }

        /// <summary>
        /// Plays the click sound, then moves forward one step. Progress 49 to 53 is held, so Tut
        /// replays the current step instead. Example: 12 becomes 13, while 50 stays 50 and case 50
        /// runs again.
        /// </summary>
        public void NextTut()
        {
            _sfxPlay.sfxButton(1);
            if (progress < 49||progress>=54)
            {
                progress++;
            }
                Tut();
            
        }

        /// <summary>
        /// Steps back by one while progress is at least 1, then re-runs Tut. It does not undo the
        /// listeners or visibility changes of the step being left; only the target step's own setup
        /// runs again.
        /// </summary>
        public void PrevTut()
        {
            if (progress >= 1)
            {
                progress--;
            }
            Tut();
        }

        /// <summary>
        /// Listener added to processButton in cases 2 and 14, so it turns 2 into 3 and 14 into 15.
        /// It counts up rather than jumping, so it stays on the button until cases 6, 15 and 16
        /// strip all listeners.
        /// </summary>
        void ProcessButtonClicked()
        {
            progress++;
            Tut();
        }

        /// <summary>
        /// Listener added to processCloseButton in case 101. It sends the flow back to step 16,
        /// after the detour through steps 99 to 101.
        /// </summary>
        void ProcessCloseButtonClickedAlt()
        {
            progress = 16;
            Tut();
        }

        /// <summary>
        /// Listener added to processCloseButton in case 5, taking step 5 to 6. Case 6 removes it
        /// again.
        /// </summary>
        void ProcessCloseButtonClicked()
        {
            progress++;
            Tut();
        }

        /// <summary>
        /// Listener added to pluckingBarButton in case 7. Case 8 removes it.
        /// </summary>
        void PluckingButtonClicked()
        {
            progress = 8;
            Tut();
        }

        /// <summary>
        /// Public shortcut that ends the tutorial and restores the full game UI.
        /// </summary>
        public void FinishTut()
        {
            GameInitialize();
        }

        /// <summary>
        /// Shows the Next button and hides arrow 5 without changing progress.
        /// </summary>
        void CheckboxClicked()
        {
            nextButton.SetActive(true);
            arrows[5].SetActive(false);
        }

        /// <summary>
        /// Subscribed to checkboxes 2 and 3 in cases 8 and 10. It jumps to step 12 only once both
        /// are on. Example: ticking 2 alone does nothing, and ticking 3 afterwards moves to 12,
        /// whose case strips every checkbox listener so later toggles cannot repeat the jump.
        /// </summary>
        void CheckboxClicked2Leaves()
        {
            bool on1, on2;

            on1 = checkBoxes[2].isOn;
            on2 = checkBoxes[3].isOn;

            if (on1 && on2)
            {
                progress = 12;
                Tut();
            }
        }

        /// <summary>
        /// Listener added to startPluckingButton in case 11. It lands on the same step 12 as the
        /// checkbox path, and case 13 removes it.
        /// </summary>
        void StartPluckingClicked()
        {
            progress = 12;
            Tut();
        }

        /// <summary>
        /// Listener on machine-install button 2, added in case 17. It moves to step 18, which
        /// removes it.
        /// </summary>
        void WMachineClicked()
        {
            progress = 18;
            Tut();
        }

        /// <summary>
        /// Listener on machine-install button 1, added in case 96. It moves to step 97.
        /// </summary>
        void BTrayClicked()
        {
            progress = 97;
            Tut();
        }

        /// <summary>
        /// Listener on machine-install button 7, added in case 28. Case 29 removes it.
        /// </summary>
        void OMachineClicked()
        {
            progress = 29;
            Tut();
        }

        /// <summary>
        /// Listener on installMachineButton, added in case 19. Case 31 later removes all listeners
        /// on that button.
        /// </summary>
        void InstallWMachineClicked()
        {
            progress = 20;
            Tut();
        }

        /// <summary>
        /// Listener on installMachineButton, added in case 30. It leads to step 31, which removes
        /// all listeners on that button.
        /// </summary>
        void InstallOMachineClicked()
        {
            progress = 31;
            Tut();
        }

        /// <summary>
        /// Added to installMachineButton in case 38 and kept until case 98 strips that button. At
        /// step 97 the button carries both this listener and InstallBMachineClicked, and the guard
        /// below 47 makes this one do nothing there.
        /// </summary>
        void InstallRMachineClicked()
        {
            if (progress < 47)
            {
                progress = 39;
                Tut();
            }
        }

        /// <summary>
        /// Listener on installMachineButton, added in case 97. It moves to step 98, which clears
        /// the button's listeners.
        /// </summary>
        void InstallBMachineClicked()
        {
            progress = 98;
            Tut();
        }

        /// <summary>
        /// Listener on startStopMachineButton, added in case 23. Case 24 removes it.
        /// </summary>
        void StartMachineClicked()
        {
            progress = 24;
            Tut();
        }

        /// <summary>
        /// Added to the factory play and fast-forward buttons in cases 26 and 50. It leaves
        /// progress unchanged: it hides arrow 28, shows localized message UI_350 through UIManager,
        /// and strips factoryFastForwardButton. The other two buttons keep their listener until
        /// case 24.
        /// </summary>
        void FactoryPlayButtonClicked()
        {
            arrows[28].SetActive(false);

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, $"UI_350", tgsData.language);
            _UIManager.simpleMessage(_stringValue.Value);
            _button = factoryFastForwardButton.GetComponent<Button>();
            _button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Listener on startStopMachineButton, added in case 33. Case 34 removes it.
        /// </summary>
        void StartMachineClicked1()
        {
            progress = 34;
            Tut();
        }

        /// <summary>
        /// Steps 24, 34 and 43 each add one of these three to leafInspectorBarButton, leading to
        /// 25, 35 and 44. The step reached then strips the button.
        /// </summary>
        void LeafInspectorBarButtonClicked()
        {
            progress = 25;
            Tut();
        }

        void LeafInspectorBarButtonClicked1()
        {
            progress = 35;
            Tut();
        }

        void LeafInspectorBarButtonClicked2()
        {
            progress = 44;
            Tut();
        }

        /// <summary>
        /// Sets step 46 directly; this is the step that arms the ID 4 callback for the sell flow.
        /// </summary>
        void SellBarButtonClicked()
        {
            progress = 46;
            Tut();
        }

        /// <summary>
        /// Sets step 49, the step that stops the pollers and hands the Next button to
        /// NextDayButtonClicked.
        /// </summary>
        void SellButtonClicked()
        {
            progress = 49;
            Tut();
        }

        /// <summary>
        /// Listener on machine-install button 13, added in case 37. Case 38 removes it.
        /// </summary>
        void RMachineClicked()
        {
            progress = 38;
            Tut();
        }

        /// <summary>
        /// Drop-button handlers added in cases 22 and 51, 32 and 52, 40 and 53, and 98. Each clears
        /// progressTriggerEnabled before calling Tut, so a ProgressTutorial callback arriving later
        /// cannot move the step again through the first block.
        /// </summary>
        void DropButtonClicked1()
        {
            progress = 23;
            progressTriggerEnabled = false;
            Tut();
        }

        void DropButtonClicked4()
        {
            progress = 48;
            progressTriggerEnabled = false;
            Tut();
        }

        void DropButtonClicked2()
        {
            progress = 33;
            progressTriggerEnabled = false;
            Tut();
        }

        void DropButtonClicked3()
        {
            progress = 41;
            progressTriggerEnabled = false;
            Tut();
        }

        /// <summary>
        /// Three public entry points for steps 99, 100 and 101. Those cases show no new text. They
        /// move the highlight through arrows 40 and 41, and the last one hands processCloseButton
        /// to ProcessCloseButtonClickedAlt, which returns to 16.
        /// </summary>
        public void _blackTeaStep1Clicked()
        {
            progress = 99;
            Tut();
        }
        public void _blackTeaStep2Clicked()
        {
            progress = 100;
            Tut();
        }
        public void _blackTeaStep3Clicked()
        {
            progress = 101;
            Tut();
        }

        /// <summary>
        /// Jumps to step 94 and disarms both callback gates, so no pending ProgressTutorial call
        /// can move the step while the order step runs.
        /// </summary>
        public void OrderDel()
        {
            progress = 94;
            progressTriggerEnabled = false;
            progressTriggerEnabled1 = false;
            Tut();
        }

        /// <summary>
        /// Rejoins the main run at step 49, hiding the Next button and arrow 32 first. Case 49 then
        /// shows Next again with its next-day listener.
        /// </summary>
        public void OrderDel1()
        {
            Debug.Log($"OrderDel1");
            progress = 49;
            nextButton.SetActive(false);
            arrows[32].SetActive(false);
            Tut();
        }

        /// <summary>
        /// Callback for events raised elsewhere, identified by ID. The first block runs while
        /// progressTriggerEnabled is set and always calls Tut, even for IDs it does not map, in
        /// which case the current step simply replays. The second block runs while
        /// progressTriggerEnabled1 is set and reads the progress the first block may just have
        /// written.
        /// </summary>
        public void ProgressTutorial(int ID)
        {
            if (progressTriggerEnabled)
            {
                // ID 1 jumps to 7 and ID 2 to 6. Neither clears the gate, so repeated calls replay
                // those steps.
                if (ID == 1)
                {
                    progress = 7;
                }

                if (ID == 2)
                {
                    progress = 6;
                }

                // ID 3 goes to step 17 and disarms the gate. Case 16 is the step that arms it for
                // this.
                if (ID == 3)
                {
                    progress = 17;
                    progressTriggerEnabled = false;
                }

                Tut();
            }

            // Each branch below checks both ID and progress and disarms both gates before calling
            // Tut. A branch that has already run therefore blocks the later ones only through the
            // changed progress value.
            if (progressTriggerEnabled1)
            {
                // Armed by case 27. ID 3 at any step below 29 moves to 28.
                if (ID == 3 && progress < 29)
                {
                    progress = 28;
                    progressTriggerEnabled1 = false;
                    progressTriggerEnabled = false;
                    Tut();
                }
                // Armed by case 36. ID 3 at exactly 36 moves to 37.
                if (ID == 3 && progress == 36)
                {
                    progress = 37;
                    progressTriggerEnabled1 = false;
                    progressTriggerEnabled = false;
                    Tut();
                }

                // Armed by case 95. ID 3 at exactly 95 moves to 96.
                if (ID == 3 && progress == 95)
                {
                    Debug.Log("this");
                    progress = 96;
                    progressTriggerEnabled1 = false;
                    progressTriggerEnabled = false;
                    Tut();
                }

                // Armed by case 46. ID 4 at exactly 46 moves to 47.
                if (ID == 4 && progress == 46)
                {
                    progress = 47;
                    progressTriggerEnabled1 = false;
                    progressTriggerEnabled = false;
                    Tut();
                }

                // Needs a child named "Leaf" under factoryArea2 and factoryArea3, or Find returns
                // null. An active leaf in area 2 below step 36 leads to 33, and in area 3 at step
                // 40 leads to 41. These are the same steps DropButtonClicked2 and
                // DropButtonClicked3 reach, so either the click or this callback can advance.
                if (ID == 4)
                {
                    if (factoryArea2.transform.Find("Leaf").gameObject.activeSelf&&progress<36)
                    {
                        progress = 33;
                        progressTriggerEnabled1 = false;
                        progressTriggerEnabled = false;
                        Tut();
                    }
                    if (factoryArea3.transform.Find("Leaf").gameObject.activeSelf&&progress==40)
                    {
                        progress = 41;
                        progressTriggerEnabled1 = false;
                        progressTriggerEnabled = false;
                        Tut();
                    }
                }
            }
        }

        /// <summary>
        /// Listener on playButton, added in case 12. Case 13 removes it.
        /// </summary>
        void PlayButtonClicked()
        {
            progress = 13;
            Tut();
        }

        /// <summary>
        /// Each of these three jumps once the drop slider reaches 100 or more, going to 51, 52 or
        /// 53. Those steps re-add the matching drop-button listener.
        /// </summary>
        void CheckDropSliderSettings()
        {
            if (_dropSlider.value >= 100)
            {
                progress = 51;
                Tut();
            }
        }

        void CheckDropSliderSettings1()
        {
            if (_dropSlider.value >= 100)
            {
                progress = 52;
                Tut();
            }
        }

        void CheckDropSliderSettings2()
        {
            if (_dropSlider.value >= 100)
            {
                progress = 53;
                Tut();
            }
        }

        /// <summary>
        /// Added to nextButton in case 49. RemoveAllListeners drops only listeners added from
        /// script, so calls bound in the Inspector stay. It then hides arrows 33 and 43 and
        /// restores the full game.
        /// </summary>
        void NextDayButtonClicked()
        {
            _button = nextButton.GetComponent<Button>();
            _button.onClick.RemoveAllListeners();
            arrows[33].SetActive(false);
            arrows[43].SetActive(false);
            
            GameInitialize();
        }

        /// <summary>
        /// Subscribed in case 21 to the timer slider, its text field and four of the minute
        /// buttons. It moves to step 22 when either the slider or the typed text equals 10.
        /// Example: typing "10" while the slider shows 8 gives t1 false and t2 true, so the slider
        /// is set to 10 and step 22 runs.
        /// </summary>
        void CheckMachineSettings1()
        {
            bool t1 = false, t2 = false;

            if (_timerSlider.value == 10)
            {
                t1 = true;
            }
            else
            {
                t1 = false;
            }

            // TryParse leaves val at 0 on empty or non-numeric text, so such text never matches a
            // target of 10, 150 or 50.
            int.TryParse(_timerInput.text, out int val);
            if (val == 10)
            {
                t2 = true;
                // Assigning the slider value can fire its onValueChanged listener while it is
                // still attached, so this check may run again from inside itself before returning.
                _timerSlider.value = val;
            }
            else
            {
                t2 = false;
            }

            if (t1 || t2)
            {
                progress = 22;
                Tut();
            }
        }

        /// <summary>
        /// Same test as CheckMachineSettings1 with a target of 150, subscribed in case 31 with all
        /// six minute buttons. A match moves to step 32.
        /// </summary>
        void CheckMachineSettings2()
        {
            bool t1 = false, t2 = false;

            if (_timerSlider.value == 150)
            {
                t1 = true;
            }
            else
            {
                t1 = false;
            }

            int.TryParse(_timerInput.text, out int val);
            if (val == 150)
            {
                t2 = true;
                _timerSlider.value = val;
            }
            else
            {
                t2 = false;
            }

            if (t1 || t2)
            {
                progress = 32;
                Tut();
            }
        }

        /// <summary>
        /// Same test with a target of 50, subscribed in case 39. A match moves to step 40.
        /// </summary>
        void CheckMachineSettings3()
        {
            bool t1 = false, t2 = false;

            if (_timerSlider.value == 50)
            {
                t1 = true;
            }
            else
            {
                t1 = false;
            }

            int.TryParse(_timerInput.text, out int val);
            if (val == 50)
            {
                t2 = true;
                _timerSlider.value = val;
            }
            else
            {
                t2 = false;
            }

            if (t1 || t2)
            {
                progress = 40;
                Tut();
            }
        }

        /// <summary>
        /// Runs the setup for the current step. Cases are not in numeric order, and most remove the
        /// listeners of the step before and add the listener for the next one, so reaching a step
        /// by a path other than its usual predecessor can leave extra listeners attached. Any
        /// progress value with no case, such as 0 or 102, does nothing.
        /// </summary>
        public void Tut()
        {
            if (tutInitialized)
            {
                Debug.Log(("progress" + progress));
                switch (progress)
                {
                    // Opening step: the character animator plays "anim", Next is shown, and the
                    // left panel text appears.
                    case 1:
                        skipTutorialButton.SetActive(true);
                        nextButton.SetActive(true);
                        _cAnim.SetTrigger("anim");
                        arrows[0].SetActive(false);
                        stepProgress();
                        break;
                    // Hides Next, so only the highlighted processButton can advance the run,
                    // through ProcessButtonClicked to 3.
                    case 2:
                        skipTutorialButton.SetActive(false);
                        nextButton.SetActive(false);
                        _cAnim.SetTrigger("idle");
                        arrows[0].SetActive(true);
                        _button = processButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => ProcessButtonClicked());
                        stepProgress();
                        break;
                    case 3:
                        nextButton.SetActive(true);
                        arrows[0].SetActive(false);
                        arrows[1].SetActive(false);
                        arrows[45].SetActive(false);
                        stepProgress();
                        break;
                    // Shows arrows 1, 30 and 45 together; case 5 hides them again.
                    case 4:
                        arrows[1].SetActive(true);
                        arrows[2].SetActive(false);
                        arrows[30].SetActive(true);
                        arrows[45].SetActive(true);
                        stepProgress();
                        break;
                    // Opens processPanel directly and wires processCloseButton to step 6. The
                    // farmland land button is locked so it cannot be picked while the panel is
                    // open.
                    case 5:
                        arrows[45].SetActive(false);
                        arrows[30].SetActive(false);
                        nextButton.SetActive(false);
                        arrows[1].SetActive(false);
                        arrows[2].SetActive(true);
                        arrows[3].SetActive(false);
                        _button = processCloseButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => ProcessCloseButtonClicked());
                        _canvasGroup = processPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 1;
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        _landSelectButton = farmland.gameObject.GetComponent<LandSelectButton>();
                        _landSelectButton._enabled = false;
                        stepProgress();
                        break;
                    // Closes the process panel and strips the process buttons. It unlocks the
                    // farmland button and arms the first gate, so ProgressTutorial ID 1 leads to 7
                    // and ID 2 replays 6. The camera is reset and the seasons panel replaces the
                    // land panel.
                    case 6:
                        _canvasGroup = processPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 0;
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _button = processCloseButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _button = processButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        progressTriggerEnabled = true;
                        _landSelectButton = farmland.gameObject.GetComponent<LandSelectButton>();
                        _landSelectButton._enabled = true;
                        arrows[1].SetActive(false);
                        arrows[2].SetActive(false);
                        arrows[3].SetActive(true);
                        arrows[4].SetActive(false);
                        _cameraMovement.ResetCamera();
                        _canvasGroup = landPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 0;
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = seasonsPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 1;
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        nextButton.SetActive(false);
                        stepProgress();
                        break;
                    // Locks the farmland button again, disables all six checkboxes and their
                    // buttons, and wires pluckingBarButton to step 8.
                    case 7:
                        _landSelectButton = farmland.gameObject.GetComponent<LandSelectButton>();
                        _landSelectButton._enabled = false;
                        nextButton.SetActive(false);
                        arrows[3].SetActive(false);
                        arrows[4].SetActive(true);
                        arrows[5].SetActive(false);
                        arrows[6].SetActive(false);
                        _button = startPluckingButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button = pluckingBarButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => PluckingButtonClicked());
                        checkBoxes[0].interactable = false;
                        checkBoxes[1].interactable = false;
                        checkBoxes[2].interactable = false;
                        checkBoxes[3].interactable = false;
                        checkBoxes[4].interactable = false;
                        checkBoxes[5].interactable = false;
                        checkBoxesButton[0].interactable = false;
                        checkBoxesButton[1].interactable = false;
                        checkBoxesButton[2].interactable = false;
                        checkBoxesButton[3].interactable = false;
                        checkBoxesButton[4].interactable = false;
                        checkBoxesButton[5].interactable = false;
                        // landPanel is made non-interactable 0.1 seconds later through waiter,
                        // rather than at once.
                        StartCoroutine(waiter(landPanel));
                        stepProgress();
                        break;
                    // Unlocks only checkboxes 2 and 3 and subscribes both to
                    // CheckboxClicked2Leaves. The first plucking button is locked but styled as
                    // highlighted.
                    case 8:
                        nextButton.SetActive(false);
                        arrows[4].SetActive(false);
                        arrows[5].SetActive(true);
                        _button = startPluckingButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button = pluckingBarButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        // Copying the highlighted sprite into the disabled slot makes the locked
                        // first plucking button still look highlighted. The SpriteState copy is
                        // written back because it is a struct.
                        _button = _plucking.buttoncache[0].gameObject.GetComponent<Button>();
                        SpriteState st = _button.spriteState;
                        st.disabledSprite = st.highlightedSprite;
                        _button.spriteState = st;
                        _button.interactable = false;
                        checkBoxes[2].interactable = true;
                        checkBoxes[3].interactable = true;
                        checkBoxes[2].onValueChanged.AddListener((bool on) => CheckboxClicked2Leaves());
                        checkBoxes[3].onValueChanged.AddListener((bool on) => CheckboxClicked2Leaves());
                        stepProgress();
                        break;
                    // Moves straight on to 10 by counting up and re-entering Tut. Step 9 shows no
                    // text of its own.
                    case 9:
                        progress++;
                        Tut();
                        break;
                    // Listeners are removed before the checkboxes are reset to off. That order
                    // keeps the reset from firing CheckboxClicked2Leaves through the old
                    // subscriptions. Checkboxes 2 and 3 are then subscribed again.
                    case 10:
                        nextButton.SetActive(false);
                        arrows[13].SetActive(false);
                        arrows[5].SetActive(true);

                        nextButton.SetActive(false);
                        checkBoxes[0].onValueChanged.RemoveAllListeners();
                        checkBoxes[1].onValueChanged.RemoveAllListeners();
                        checkBoxes[2].onValueChanged.RemoveAllListeners();
                        checkBoxes[3].onValueChanged.RemoveAllListeners();
                        checkBoxes[4].onValueChanged.RemoveAllListeners();
                        checkBoxes[5].onValueChanged.RemoveAllListeners();
                        checkBoxes[0].isOn = false;
                        checkBoxes[1].isOn = false;
                        checkBoxes[2].isOn = false;
                        checkBoxes[3].isOn = false;
                        checkBoxes[4].isOn = false;
                        checkBoxes[5].isOn = false;
                        checkBoxes[0].interactable = false;
                        checkBoxes[1].interactable = false;
                        checkBoxes[4].interactable = false;
                        checkBoxes[5].interactable = false;
                        checkBoxes[2].onValueChanged.AddListener((bool on) => CheckboxClicked2Leaves());
                        checkBoxes[3].onValueChanged.AddListener((bool on) => CheckboxClicked2Leaves());
                        _button = startPluckingButton.GetComponent<Button>();
                        _button.interactable = false;
                        stepProgress();
                        break;
                    // Moves the highlight from the checkboxes to startPluckingButton and wires it
                    // to step 12.
                    case 11:
                        checkBoxes[2].onValueChanged.RemoveAllListeners();
                        checkBoxes[3].onValueChanged.RemoveAllListeners();
                        checkBoxes[2].interactable = false;
                        checkBoxes[3].interactable = false;
                        arrows[5].SetActive(false);
                        arrows[6].SetActive(true);
                        _button = startPluckingButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => StartPluckingClicked());
                        stepProgress();
                        break;
                    // Strips every checkbox listener, since step 12 can come from either the
                    // checkbox pair or the start button. The plucking panel is locked and
                    // playButton is wired to step 13.
                    case 12:
                        checkBoxes[0].onValueChanged.RemoveAllListeners();
                        checkBoxes[1].onValueChanged.RemoveAllListeners();
                        checkBoxes[2].onValueChanged.RemoveAllListeners();
                        checkBoxes[3].onValueChanged.RemoveAllListeners();
                        checkBoxes[4].onValueChanged.RemoveAllListeners();
                        checkBoxes[5].onValueChanged.RemoveAllListeners();
                        checkBoxes[2].interactable = false;
                        checkBoxes[3].interactable = false;
                        arrows[5].SetActive(false);
                        _canvasGroup = pluckingPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        arrows[6].SetActive(false);
                        arrows[7].SetActive(true);
                        _button = playButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => PlayButtonClicked());
                        stepProgress();
                        break;
                    // Unlocks the checkbox buttons, strips the start and play buttons, and starts
                    // plucking through Plucking.StartStopPluckButtonPressed.
                    case 13:
                        checkBoxesButton[0].interactable = true;
                        checkBoxesButton[1].interactable = true;
                        checkBoxesButton[2].interactable = true;
                        checkBoxesButton[3].interactable = true;
                        checkBoxesButton[4].interactable = true;
                        checkBoxesButton[5].interactable = true;
                        _button = startPluckingButton.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = playButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        // Stores the current factory time, then sets 100000 and hides the status
                        // time. Case 49 restores both. If this case ran a second time before 49,
                        // the stored value would be 100000.
                        _factoryTime = _leafLoop.factoryTime;
                        _leafLoop.statusTime.gameObject.SetActive(false);
                        _leafLoop.factoryTime = 100000;
                        // Two seconds later the factory play, fast-forward and skip buttons are
                        // locked.
                        StartCoroutine(DelayedDeactivateFactoryAndSkip());
                        arrows[8].SetActive(true);
                        arrows[7].SetActive(false);
                        nextButton.SetActive(true);
                        _plucking.StartStopPluckButtonPressed();
                        stepProgress();
                        break;
                    // Returns the highlight to processButton. ProcessButtonClicked then counts 14
                    // up to 15.
                    case 14:
                        nextButton.SetActive(false);
                        _button = playButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        arrows[0].SetActive(true);
                        arrows[8].SetActive(false);
                        nextButton.SetActive(false);
                        _button = processButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => ProcessButtonClicked());
                        stepProgress();
                        break;
                    // Locks processButton again and shows arrow 9. Case 99, entered through the
                    // _blackTeaStep handlers, hides that arrow.
                    case 15:
                        nextButton.SetActive(false);
                        arrows[0].SetActive(false);
                        _button = processButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        arrows[9].SetActive(true);
                        stepProgress();
                        break;
                    // Unlocks factoryArea1 and shows its hover. It locks every machine-install
                    // button and arms the first gate, so ProgressTutorial ID 3 leads to 17.
                    case 16:
                        arrows[2].SetActive(false);
                        arrows[9].SetActive(false);
                        arrows[10].SetActive(true);
                        _button = processCloseButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.RemoveAllListeners();
                        _button = processButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.RemoveAllListeners();
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        _hover = factoryArea1.transform.Find("Hover").gameObject;
                        _hover.SetActive(true);
                        for (int i = 0; i < _machineInstall.buttoncache.Count; i++)
                        {
                            _button = _machineInstall.buttoncache[i].gameObject.GetComponent<Button>();
                            _button.interactable = false;
                        }
                        progressTriggerEnabled = true;
                        stepProgress();
                        break;
                    // Unlocks only machine-install button 2, wired to step 18, and keeps the
                    // install button locked until step 19. buttoncache needs at least 14 entries,
                    // because step 37 uses index 13.
                    case 17:
                        _button = _machineInstall.buttoncache[2].gameObject.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => WMachineClicked());
                        _button = installMachineButton.GetComponent<Button>();
                        _button.interactable = false;
                        progressTriggerEnabled = false;
                        arrows[10].SetActive(false);
                        arrows[11].SetActive(true);
                        stepProgress();
                        break;
                    // Locks factoryArea1 and disarms both gates before Next is offered.
                    case 18:
                        progressTriggerEnabled = false;
                        progressTriggerEnabled1 = false;
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        nextButton.SetActive(true);
                        arrows[11].SetActive(false);
                        _button = _machineInstall.buttoncache[2].gameObject.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        stepProgress();
                        break;
                    case 19:
                        nextButton.SetActive(false);
                        _button = installMachineButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => InstallWMachineClicked());
                        arrows[12].SetActive(true);
                        stepProgress();
                        break;
                    // Locks the start, sell, timer and control panels, so step 21 can unlock them
                    // as the one thing to use.
                    case 20:
                        nextButton.SetActive(true);
                        arrows[12].SetActive(false);
                        _button = startStopMachineButton.gameObject.GetComponent<Button>();
                        _button.interactable = false;
                        _button = sellMachineButton.gameObject.GetComponent<Button>();
                        _button.interactable = false;
                        _canvasGroup = machineTimerPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = control1Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = control2Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        stepProgress();
                        break;
                    // Unlocks the machine controls, hides area 1's beacon, and attaches
                    // CheckMachineSettings1 to the slider, the text field and the MinUp3, MinUp4,
                    // MinDn3 and MinDn4 buttons.
                    case 21:
                        nextButton.SetActive(false);
                        _canvasGroup = machineTimerPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        _canvasGroup = control1Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        _canvasGroup = control2Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        factoryArea1.transform.Find("beaconButton").gameObject.SetActive(false);
                        _timerSlider.onValueChanged.AddListener((float t) => CheckMachineSettings1());
                        _timerInput.onValueChanged.AddListener((string t) => CheckMachineSettings1());
                        _button = MinUp3.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings1());
                        _button = MinUp4.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings1());
                        _button = MinDn3.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings1());
                        _button = MinDn4.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings1());
                        stepProgress();
                        break;
                    // Detaches every timer-check listener, so the target check cannot fire again.
                    // The panels are locked, area 1 and storage 1 are unlocked, the first gate is
                    // armed and the drop slider is locked. The drop button is wired to step 23.
                    case 22:
                        _timerSlider.onValueChanged.RemoveAllListeners();
                        _timerInput.onValueChanged.RemoveAllListeners();
                        _button = MinUp3.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinUp4.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinDn3.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinDn4.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        arrows[10].SetActive(true);
                        arrows[15].SetActive(true);
                        _canvasGroup = machineTimerPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = control1Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = control2Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        _holdingAreaSelectButton = storageArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        progressTriggerEnabled = true;
                        _dropSlider.interactable = false;
                        _dropButton.onClick.AddListener(() => DropButtonClicked1());
                        stepProgress();
                        break;
                    // Strips the drop button and locks storage 1. It disarms the first gate and
                    // wires startStopMachineButton to step 24.
                    case 23:
                        _dropButton.onClick.RemoveAllListeners();
                        arrows[10].SetActive(false);
                        arrows[15].SetActive(false);
                        arrows[14].SetActive(true);
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        _holdingAreaSelectButton = storageArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        progressTriggerEnabled = false;
                        _button = startStopMachineButton.gameObject.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => StartMachineClicked());
                        stepProgress();
                        break;
                    // Adds the drop listener on top of any already attached, so reaching 51 while
                    // case 22's listener remains gives two calls per click.
                    case 51:
                        _dropButton.interactable = true;
                        _dropButton.onClick.AddListener(() => DropButtonClicked1());
                        stepProgress();
                        break;
                    // Wires all three factory speed buttons to FactoryPlayButtonClicked, which
                    // shows a message but leaves progress unchanged.
                    case 50:
                        arrows[14].SetActive(false);
                        arrows[28].SetActive(true);
                        _button = startStopMachineButton.gameObject.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _button = factoryFastForwardButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => FactoryPlayButtonClicked());
                        _button = factoryFastForwardButton2.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => FactoryPlayButtonClicked());
                        _button = factoryPlayButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => FactoryPlayButtonClicked());
                        stepProgress();
                        break;
                    // Strips the start button and every factory speed button. It pauses LeafLoop
                    // and wires the leaf inspector to step 25.
                    case 24:
                        arrows[28].SetActive(false);
                        arrows[14].SetActive(false);
                        _button = startStopMachineButton.gameObject.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _button = factoryPlayButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _button = factoryFastForwardButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _button = factoryFastForwardButton2.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _button = leafInspectorBarButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => LeafInspectorBarButtonClicked());
                        arrows[16].SetActive(true);
                        _leafLoop.playing = false;
                        stepProgress();
                        break;
                    // Locks area 1 and arms coroutineFlag1. It starts the poller that jumps to 27
                    // once area 1's machine reports off, then resumes LeafLoop.
                    case 25:
                        nextButton.SetActive(true);
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        coroutineFlag1 = true;
                        StartCoroutine(CheckIfMachineStopped(_holdingAreaSelectButton));
                        _button = factoryFastForwardButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.RemoveAllListeners();
                        _button = factoryFastForwardButton2.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.RemoveAllListeners();
                        _leafLoop.playing = true;
                        arrows[16].SetActive(false);
                        arrows[17].SetActive(true);
                        _button = leafInspectorBarButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        stepProgress();
                        break;
                    // Wires factoryFastForwardButton to FactoryPlayButtonClicked, which removes
                    // itself from that button after the first press.
                    case 26:
                        nextButton.SetActive(false);
                        _button = factoryFastForwardButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => FactoryPlayButtonClicked());
                        arrows[17].SetActive(false);
                        arrows[28].SetActive(true);
                        stepProgress();
                        break;
                    // Disarms coroutineFlag1 in case this step was reached by Next rather than the
                    // poller. It moves the selectable area from 1 to 2, locks the machine buttons,
                    // and arms the second gate so ID 3 leads to 28.
                    case 27:
                        coroutineFlag1 = false;
                        arrows[17].SetActive(false);
                        nextButton.SetActive(false);
                        arrows[28].SetActive(false);
                        arrows[18].SetActive(true);
                        _button = factoryFastForwardButton.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        _hover = factoryArea2.transform.Find("Hover").gameObject;
                        _hover.SetActive(true);
                        for (int i = 0; i < _machineInstall.buttoncache.Count; i++)
                        {
                            _button = _machineInstall.buttoncache[i].gameObject.GetComponent<Button>();
                            _button.interactable = false;
                        }
                        progressTriggerEnabled = false;
                        progressTriggerEnabled1 = true;
                        stepProgress();
                        break;
                    // Unlocks only machine-install button 7, wired to step 29, and keeps the
                    // install button locked.
                    case 28:
                        nextButton.SetActive(false);
                        arrows[12].SetActive(false);
                        arrows[18].SetActive(false);
                        arrows[20].SetActive(true);
                        _button = _machineInstall.buttoncache[7].gameObject.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => OMachineClicked());
                        _button = installMachineButton.gameObject.GetComponent<Button>();
                        _button.interactable = false;
                        stepProgress();
                        break;
                    case 29:
                        arrows[20].SetActive(false);
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        _button = _machineInstall.buttoncache[7].gameObject.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.RemoveAllListeners();
                        nextButton.SetActive(true);
                        stepProgress();
                        break;
                    // Unlocks the install button with InstallOMachineClicked, which leads to 31.
                    case 30:
                        nextButton.SetActive(false);
                        arrows[12].SetActive(true);

                        _button = installMachineButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => InstallOMachineClicked());
                        stepProgress();
                        break;
                    // Strips the install button, hides area 2's beacon, unlocks the controls and
                    // attaches CheckMachineSettings2 to the slider, the text field and all six
                    // minute buttons.
                    case 31:
                        nextButton.SetActive(false);
                        _button = installMachineButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.RemoveAllListeners();
                        factoryArea2.transform.Find("beaconButton").gameObject.SetActive(false);
                        _timerSlider.onValueChanged.AddListener((float t) => CheckMachineSettings2());
                        _timerInput.onValueChanged.AddListener((string t) => CheckMachineSettings2());
                        _button = MinUp2.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings2());
                        _button = MinUp3.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings2());
                        _button = MinUp4.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings2());
                        _button = MinDn2.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings2());
                        _button = MinDn3.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings2());
                        _button = MinDn4.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings2());
                        _canvasGroup = machineTimerPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        _canvasGroup = control1Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        _canvasGroup = control2Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        stepProgress();
                        break;
                    // Detaches the timer checks and locks the controls. It arms the second gate,
                    // so an ID 4 leaf in area 2 leads to 33, and wires the drop button to the same
                    // step.
                    case 32:
                        arrows[18].SetActive(true);
                        arrows[19].SetActive(true);
                        nextButton.SetActive(false);
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        _timerSlider.onValueChanged.RemoveAllListeners();
                        _timerInput.onValueChanged.RemoveAllListeners();
                        _button = MinUp2.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinUp3.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinUp4.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinDn2.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinDn3.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinDn4.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _canvasGroup = machineTimerPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = control1Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = control2Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        progressTriggerEnabled = false;
                        progressTriggerEnabled1 = true;
                        _button = startStopMachineButton.gameObject.GetComponent<Button>();
                        _button.interactable = false;
                        _dropButton.interactable = true;
                        _dropButton.onClick.AddListener(() => DropButtonClicked2());
                        stepProgress();
                        break;
                    case 52:
                        _dropButton.interactable = true;
                        _dropButton.onClick.AddListener(() => DropButtonClicked2());
                        stepProgress();
                        break;
                    // Strips the drop button and the drop slider, locks selection of area 1, and
                    // wires startStopMachineButton to step 34.
                    case 33:
                        _dropButton.onClick.RemoveAllListeners();
                        _dropSlider.onValueChanged.RemoveAllListeners();
                        arrows[18].SetActive(false);
                        arrows[19].SetActive(false);
                        arrows[14].SetActive(true);
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._selectEnabled = false;
                        _button = startStopMachineButton.gameObject.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => StartMachineClicked1());
                        stepProgress();
                        break;
                    // Locks areas 1 and 2 and the speed buttons, pauses LeafLoop, and wires the
                    // leaf inspector to step 35.
                    case 34:
                        arrows[14].SetActive(false);
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        _button = startStopMachineButton.gameObject.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _button = leafInspectorBarButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => LeafInspectorBarButtonClicked1());
                        _button = factoryFastForwardButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button = factoryFastForwardButton2.GetComponent<Button>();
                        _button.interactable = false;
                        _leafLoop.playing = false;
                        arrows[16].SetActive(true);
                        stepProgress();
                        break;
                    case 35:
                        nextButton.SetActive(false);
                        _button = factoryFastForwardButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button = factoryFastForwardButton2.GetComponent<Button>();
                        _button.interactable = true;
                        // Rewrites progress before stepProgress, so it only changes which text is
                        // shown. Example: with neither fast mode on, progress becomes 102, arrow
                        // 28 is shown, and the text keyed 102 appears. No case handles 102.
                        if (_leafLoop.fast)
                        {
                            progress = 35;
                        }
                        else if(_leafLoop.fast2)
                        {
                            progress = 35;
                        }
                        else
                        {
                            progress = 102;
                            arrows[28].SetActive(true);
                        }
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        // Whatever value was written above, this poller sets 36 once area 2's
                        // machine reports off.
                        coroutineFlag2 = true;
                        StartCoroutine(CheckIfMachineStopped1(_holdingAreaSelectButton));
                        arrows[16].SetActive(false);
                        arrows[42].SetActive(true);
                        _button = leafInspectorBarButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _leafLoop.playing = true;
                        stepProgress();
                        break;
                    // Unlocks area 3 and shows its hover, then arms the second gate so ID 3 at
                    // step 36 leads to 37.
                    case 36:
                        nextButton.SetActive(false);
                        arrows[42].SetActive(false);
                        arrows[28].SetActive(false);
                        arrows[21].SetActive(true);
                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        _hover = factoryArea3.transform.Find("Hover").gameObject;
                        _hover.SetActive(true);
                        progressTriggerEnabled = false;
                        progressTriggerEnabled1 = true;
                        stepProgress();
                        break;
                    // Locks every machine-install button, then unlocks only button 13, wired to
                    // step 38.
                    case 37:
                        nextButton.SetActive(false);
                        arrows[21].SetActive(false);
                        arrows[27].SetActive(true);
                        for (int i = 0; i < _machineInstall.buttoncache.Count; i++)
                        {
                            _button = _machineInstall.buttoncache[i].gameObject.GetComponent<Button>();
                            _button.interactable = false;
                        }
                        _button = _machineInstall.buttoncache[13].gameObject.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => RMachineClicked());
                        _button = installMachineButton.GetComponent<Button>();
                        _button.interactable = false;
                        stepProgress();
                        break;
                    // Moves the highlight to the install button with InstallRMachineClicked, which
                    // leads to 39 while progress is below 47.
                    case 38:
                        arrows[27].SetActive(false);
                        arrows[12].SetActive(true);
                        _button = _machineInstall.buttoncache[13].gameObject.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _button = installMachineButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => InstallRMachineClicked());
                        stepProgress();
                        break;
                    // Hides area 3's beacon, unlocks the controls, and attaches
                    // CheckMachineSettings3, with a target of 50, to every timer input.
                    case 39:
                        arrows[12].SetActive(false);
                        factoryArea3.transform.Find("beaconButton").gameObject.SetActive(false);
                        _canvasGroup = machineTimerPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        _canvasGroup = control1Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        _canvasGroup = control2Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        _timerSlider.onValueChanged.AddListener((float t) => CheckMachineSettings3());
                        _timerInput.onValueChanged.AddListener((string t) => CheckMachineSettings3());
                        _button = MinUp2.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings3());
                        _button = MinUp3.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings3());
                        _button = MinUp4.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings3());
                        _button = MinDn2.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings3());
                        _button = MinDn3.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings3());
                        _button = MinDn4.gameObject.GetComponent<Button>();
                        _button.onClick.AddListener(() => CheckMachineSettings3());
                        stepProgress();
                        break;
                    // Detaches the timer checks and locks the controls. It keeps area 2 enabled
                    // but not selectable, arms the second gate for the area 3 leaf check, and
                    // wires the drop button to 41.
                    case 40:
                        arrows[21].SetActive(true);
                        arrows[23].SetActive(true);
                        nextButton.SetActive(false);
                        _timerSlider.onValueChanged.RemoveAllListeners();
                        _timerInput.onValueChanged.RemoveAllListeners();
                        _button = MinUp2.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinUp3.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinUp4.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinDn2.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinDn3.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = MinDn4.gameObject.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        _button = startStopMachineButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = false;
                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        _canvasGroup = machineTimerPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = control1Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = control2Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        progressTriggerEnabled = false;
                        progressTriggerEnabled1 = true;
                        _dropButton.interactable = true;
                        _dropButton.onClick.AddListener(() => DropButtonClicked3());
                        stepProgress();
                        break;
                    case 53:
                        _dropButton.interactable = true;
                        _dropButton.onClick.AddListener(() => DropButtonClicked3());
                        stepProgress();
                        break;
                    // Strips the drop button and the drop slider and locks selection of area 2,
                    // then offers Next.
                    case 41:
                        _dropButton.onClick.RemoveAllListeners();
                        _dropSlider.onValueChanged.RemoveAllListeners();
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._selectEnabled = false;
                        arrows[21].SetActive(false);
                        arrows[23].SetActive(false);
                        nextButton.SetActive(true);
                        stepProgress();
                        break;
                    // Unlocks area 3 and shows its beacon again. It arms coroutineFlag and starts
                    // the poller that jumps to 43 once area 3's machine reports on.
                    case 42:
                        arrows[22].SetActive(true);
                        nextButton.SetActive(false);
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        factoryArea3.transform.Find("beaconButton").gameObject.SetActive(true);
                        _button = startStopMachineButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        _canvasGroup = machineTimerPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = control1Panel.GetComponent<CanvasGroup>();
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        coroutineFlag = true;
                        StartCoroutine(CheckIfMachineStarted(_holdingAreaSelectButton));
                        stepProgress();
                        break;
                    // Disarms coroutineFlag, pauses LeafLoop, locks areas 2 and 3 and the speed
                    // buttons, and wires the leaf inspector to step 44.
                    case 43:
                        coroutineFlag = false;
                        _leafLoop.playing = false;
                        _button = factoryFastForwardButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button = factoryFastForwardButton2.GetComponent<Button>();
                        _button.interactable = false;
                        _button = leafInspectorBarButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => LeafInspectorBarButtonClicked2());
                        arrows[22].SetActive(false);
                        arrows[16].SetActive(true);
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        factoryArea3.transform.Find("beaconButton").gameObject.SetActive(false);
                        stepProgress();
                        break;
                    // Resumes LeafLoop, arms coroutineFlag3 and polls area 3 until its machine
                    // reports off, which leads to 45.
                    case 44:
                        nextButton.SetActive(false);
                        _leafLoop.playing = true;
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._selectEnabled = false;
                        _button = factoryFastForwardButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button = factoryFastForwardButton2.GetComponent<Button>();
                        _button.interactable = true;
                        _button = leafInspectorBarButton.GetComponent<Button>();
                        _button.interactable = false;
                        _button.onClick.RemoveAllListeners();
                        arrows[16].SetActive(false);
                        arrows[24].SetActive(true);
                        coroutineFlag3 = true;
                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        StartCoroutine(CheckIfMachineStopped2(_holdingAreaSelectButton));
                        stepProgress();
                        break;
                    // Locks the delivery button and offers Next.
                    case 45:
                        nextButton.SetActive(true);
                        arrows[24].SetActive(false);
                        arrows[30].SetActive(true);
                        deliveryButton.interactable = false;
                        stepProgress();
                        break;
                    // Unlocks only area 3 and arms the second gate, so ProgressTutorial ID 4 at
                    // step 46 leads to 47.
                    case 46:
                        arrows[46].SetActive(false);
                        nextButton.SetActive(false);
                        arrows[21].SetActive(true);
                        arrows[30].SetActive(false);
                        _holdingAreaSelectButton = factoryArea1.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        factoryArea3.transform.Find("beaconButton").gameObject.SetActive(false);
                        progressTriggerEnabled1 = true;
                        stepProgress();
                        break;
                    case 47:
                        arrows[21].SetActive(false);
                        arrows[30].SetActive(true);
                        arrows[31].SetActive(true);
                        arrows[46].SetActive(false);
                        stepProgress();
                        break;
                    // Opens the order panel and locks area 3. It writes tutDone for the cached
                    // slot and deletes firstTut, so the slot counts as done from this step even
                    // though the run goes on to 49. The goat run also reaches this step through
                    // DropButtonClicked4.
                    case 48:
                        _orderPanel.interactable = true;
                        _orderPanel.blocksRaycasts = true;
                        _dropButton.onClick.RemoveAllListeners();
                        arrows[46].SetActive(false);

                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = false;
                        _holdingAreaSelectButton._selectEnabled = false;
                        arrows[47].SetActive(false);
                        arrows[31].SetActive(false);
                        arrows[30].SetActive(false);
                        arrows[31].SetActive(false);
                        arrows[32].SetActive(true);
                        nextButton.SetActive(false);

                        GameData.SetData<BoolType>(gameDataTableName, runTimeData, "tutDone" + currentSlot, new BoolType(true));
                        PlayerPrefs.DeleteKey("firstTut");
                        
                        stepProgress();
                        break;
                    // StopAllCoroutines ends every poller chain and any waiter or delayed-lock
                    // coroutine still pending on this component. The factory time and status
                    // display are restored and the factory is stopped. Next is then wired to
                    // NextDayButtonClicked, which restores the full game.
                    case 49:
                        StopAllCoroutines();
                        _dropSlider.interactable = true;
                        arrows[46].SetActive(false);
                        seasonButton.GetComponent<BarButton>().ButtonClicked();
                        arrows[32].SetActive(false);
                        nextButton.SetActive(false);
                        _leafLoop.factoryTime = _factoryTime;
                        _leafLoop.statusTime.gameObject.SetActive(true);
                        _leafLoop.StopFactory();
                        _button = factorySkipButton.GetComponent<Button>();
                        _button.interactable = true;
                        nextButton.SetActive(true);
                        _button = nextButton.GetComponent<Button>();
                        _button.onClick.AddListener(() => NextDayButtonClicked());
                        stepProgress();
                        break;
                    // Opening step of the second run. nextButton must have a child named
                    // ArrowRoot, which is hidden here.
                    case 54:
                        nextButton.SetActive(true);
                        _child = nextButton.transform.Find("ArrowRoot");
                        _child.gameObject.SetActive(false);
                        thumb.SetActive(false);
                        stepProgress();
                        break;
                    // From here to 66 the steps alternate between stepProgress on the left panel
                    // and stepProgress1 on the right panel.
                    case 55:
                        stepProgress1();
                        break;
                    case 56:
                        stepProgress();
                        break;
                    case 57:
                        // Selects land 3 through its own LandButton method and points arrow 34 at
                        // it.
                        arrows[34].SetActive(true);
                        _land3Select.LandButton();
                        stepProgress1();
                        break;
                    case 58:
                        arrows[34].SetActive(false);
                        _cultivarOpenPanel.OpenPanel();
                        stepProgress1();
                        break;
                    // Closes the cultivar panel and shows only weather series 3, so the chart
                    // needs at least four series. It then presses the weather bar button.
                    case 59:
                        arrows[36].SetActive(true);
                        _cultivarClosePanel.ClosePanel();
                        weatherChart.chartData.series[0].show = false;
                        weatherChart.chartData.series[1].show = false;
                        weatherChart.chartData.series[2].show = false;
                        weatherChart.chartData.series[3].show = true;
                        weatherChart.UpdateChart();
                        _weatherButton.ButtonClicked();
                        stepProgress1();
                        break;
                    // Shows only series 0 in the chart.
                    case 60:
                        arrows[36].SetActive(false);
                        weatherChart.chartData.series[0].show = true;
                        weatherChart.chartData.series[1].show = false;
                        weatherChart.chartData.series[2].show = false;
                        weatherChart.chartData.series[3].show = false;
                        weatherChart.UpdateChart();
                        stepProgress1();
                        break;
                    case 61:
                        stepProgress1();
                        break;
                    // Selects land 2 and shows all four weather series again.
                    case 62:
                        arrows[37].SetActive(true);
                        _land2Select.LandButton();
                        weatherChart.chartData.series[0].show = true;
                        weatherChart.chartData.series[1].show = true;
                        weatherChart.chartData.series[2].show = true;
                        weatherChart.chartData.series[3].show = true;
                        weatherChart.UpdateChart();
                        stepProgress1();
                        break;
                    case 63:
                        arrows[37].SetActive(false);
                        arrows[38].SetActive(true);
                        stepProgress1();
                        break;
                    // Opens the facility through its facilityButton method and shows arrow 44.
                    case 64:
                        arrows[38].SetActive(false);
                        arrows[44].SetActive(true);
                        _facility.facilityButton();
                        stepProgress1();
                        break;
                    case 65:
                        arrows[44].SetActive(false);
                        stepProgress1();
                        break;
                    // End of the second run. It writes tutDone for the cached slot, deletes
                    // firstTut, hides the right panel and the tutorial panel, and shows the thumb.
                    // tutInitialized stays true, and no text is shown for this step.
                    case 66:
                        GameData.SetData<BoolType>(gameDataTableName, runTimeData, "tutDone" + currentSlot, new BoolType(true));
                        PlayerPrefs.DeleteKey("firstTut");
                        nextButton.SetActive(false);
                        _canvasGroup = rightSideTut.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 0;
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 0;
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        thumb.SetActive(true);
                        break;
                    // Opening step of the third run. It hides every lf overlay so later steps
                    // start from a clean set, and closes the cultivar panel.
                    case 67:
                        nextButton.SetActive(true);
                        _child = nextButton.transform.Find("ArrowRoot");
                        _child.gameObject.SetActive(false);
                        thumb.SetActive(false);
                        lf_black.SetActive(false);
                        lf_base.SetActive(false);
                        lf_76.SetActive(false);
                        lf_77.SetActive(false);
                        lf_79.SetActive(false);
                        lf_80.SetActive(false);
                        lf_81.SetActive(false);
                        lf_82.SetActive(false);
                        lf_83.SetActive(false);
                        lf_84.SetActive(false);
                        lf_85.SetActive(false);
                        lf_87.SetActive(false);
                        lf_88.SetActive(false);
                        lf_89.SetActive(false);
                        _cultivarClosePanel.ClosePanel();
                        stepProgress();
                        break;
                    case 68:
                        stepProgress1();
                        break;

                    case 69:
                        stepProgress();
                        break;

                    case 70:
                        stepProgress1();
                        break;
                    case 71:
                        stepProgress();
                        break;

                    case 72:
                        stepProgress1();
                        break;
                    case 73:
                        stepProgress();
                        break;

                    case 74:
                        stepProgress1();
                        break;
                    // Shows the lf_black and lf_base backdrop that the numbered overlays sit on.
                    case 75:
                        lf_black.SetActive(true);
                        lf_base.SetActive(true);
                        arrows[50].SetActive(true);
                        stepProgress1();
                        break;
                    // From here each step hides the previous overlay and shows the next one, so at
                    // most one numbered overlay shows over the backdrop. The exception is 89,
                    // where lf_76 returns beside lf_89.
                    case 76:
                        lf_76.SetActive(true);
                        arrows[50].SetActive(false);
                        stepProgress1();
                        break;
                    case 77:
                        lf_76.SetActive(false);
                        lf_77.SetActive(true);
                        stepProgress1();
                        break;
                    // Removes the backdrop and overlay and opens the cultivar panel; step 79
                    // closes it and restores the backdrop.
                    case 78:
                        lf_base.SetActive(false);
                        lf_black.SetActive(false);
                        lf_77.SetActive(false);
                        _cultivarOpenPanel.OpenPanel();
                        stepProgress1();
                        break;
                    case 79:
                        _cultivarClosePanel.ClosePanel();
                        lf_base.SetActive(true);
                        lf_black.SetActive(true);
                        lf_79.SetActive(true);
                        stepProgress1();
                        break;
                    case 80:
                        lf_79.SetActive(false);
                        lf_80.SetActive(true);
                        stepProgress1();
                        break;
                    case 81:
                        lf_80.SetActive(false);
                        lf_81.SetActive(true);
                        arrows[51].SetActive(true);
                        stepProgress1();
                        break;
                    case 82:
                        lf_81.SetActive(false);
                        lf_82.SetActive(true);
                        arrows[51].SetActive(false);
                        stepProgress1();
                        break;
                    case 83:
                        lf_82.SetActive(false);
                        lf_83.SetActive(true);
                        stepProgress();
                        break;
                    case 84:
                        lf_83.SetActive(false);
                        lf_84.SetActive(true);
                        stepProgress1();
                        break;
                    case 85:
                        lf_84.SetActive(false);
                        lf_85.SetActive(true);
                        stepProgress1();
                        break;
                    case 86:
                        stepProgress();
                        break;
                    case 87:
                        lf_85.SetActive(false);
                        lf_87.SetActive(true);
                        stepProgress1();
                        break;
                    case 88:
                        lf_87.SetActive(false);
                        lf_88.SetActive(true);
                        stepProgress1();
                        break;
                    case 89:
                        lf_88.SetActive(false);
                        lf_89.SetActive(true);
                        lf_76.SetActive(true);
                        stepProgress1();
                        break;
                    // Hides the last two overlays, leaving only the backdrop.
                    case 90:
                        lf_76.SetActive(false);
                        lf_89.SetActive(false);
                        stepProgress();
                        break;
                    case 91:
                        stepProgress1();
                        break;
                    // End of the third run, with the same closing as step 66: it writes tutDone,
                    // deletes firstTut, hides the panels and shows the thumb.
                    case 92:
                        GameData.SetData<BoolType>(gameDataTableName, runTimeData, "tutDone" + currentSlot, new BoolType(true));
                        PlayerPrefs.DeleteKey("firstTut");
                        nextButton.SetActive(false);
                        _canvasGroup = rightSideTut.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 0;
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 0;
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        thumb.SetActive(true);
                        break;
                    // Steps 99 to 101 skip stepProgress, so the text of the step before stays on
                    // screen while processText replays its animation.
                    case 99:
                        arrows[9].SetActive(false);
                        processText.SetTrigger("anim");
                        arrows[40].SetActive(true);
                        break;
                    case 100:
                        arrows[40].SetActive(false);
                        processText.SetTrigger("anim");
                        arrows[41].SetActive(true);
                        break;
                    case 101:
                        arrows[41].SetActive(false);
                        processText.SetTrigger("anim");
                        _button = processCloseButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => ProcessCloseButtonClickedAlt());
                        arrows[2].SetActive(true);
                        break;
                    // Reached through OrderDel. It locks the order panel and every machine-install
                    // button and offers Next.
                    case 94:
                        _orderPanel.interactable = false;
                        _orderPanel.blocksRaycasts = false;
                        nextButton.SetActive(true);
                        arrows[24].SetActive(false);
                        arrows[31].SetActive(false);
                        arrows[17].SetActive(false);
                        for (int i = 0; i < _machineInstall.buttoncache.Count; i++)
                        {
                            _button = _machineInstall.buttoncache[i].gameObject.GetComponent<Button>();
                            _button.interactable = false;
                        }
                        stepProgress();
                        break;
                    // Unlocks area 4 and shows its hover. The second gate is armed after the text
                    // is shown, so ID 3 at step 95 leads to 96.
                    case 95:
                        nextButton.SetActive(false);
                        arrows[12].SetActive(false);
                        arrows[17].SetActive(false);
                        arrows[46].SetActive(true);
                        _holdingAreaSelectButton = factoryArea4.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        _hover = factoryArea4.transform.Find("Hover").gameObject;
                        _hover.SetActive(true);
                        stepProgress();
                        progressTriggerEnabled1 = true;
                        break;
                    // Unlocks machine-install button 1, wired to step 97, locks selection of areas
                    // 2 and 3, and keeps the install button locked.
                    case 96:
                        arrows[17].SetActive(false);
                        _button = _machineInstall.buttoncache[1].gameObject.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => BTrayClicked());
                        _holdingAreaSelectButton = factoryArea2.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._selectEnabled = false;
                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._selectEnabled = false;
                        _button = installMachineButton.GetComponent<Button>();
                        _button.interactable = false;
                        arrows[46].SetActive(false);
                        arrows[12].SetActive(false);
                        arrows[48].SetActive(true);
                        stepProgress(); 
                        break;
                    // Unlocks the install button with InstallBMachineClicked. The listener left
                    // from case 38 is also still attached, but its guard makes it do nothing here.
                    case 97:
                        stepProgress();
                        arrows[12].SetActive(true);
                        arrows[48].SetActive(false);
                        _button = installMachineButton.GetComponent<Button>();
                        _button.interactable = true;
                        _button.onClick.AddListener(() => InstallBMachineClicked());
                        break;
                    // Unlocks area 3, locks the drop slider, and wires the drop button to
                    // DropButtonClicked4, which rejoins the main run at 48. Stripping the install
                    // button here removes both install listeners.
                    case 98:
                        _holdingAreaSelectButton = factoryArea3.GetComponent<HoldingAreaSelectButton>();
                        _holdingAreaSelectButton._enabled = true;
                        _holdingAreaSelectButton._selectEnabled = true;
                        stepProgress();
                        arrows[12].SetActive(false);
                        arrows[46].SetActive(false);
                        arrows[47].SetActive(true);
                        arrows[31].SetActive(true);
                        _dropSlider.interactable = false;
                        _dropButton.onClick.AddListener(() => DropButtonClicked4());
                        _button = installMachineButton.GetComponent<Button>();
                        _button.onClick.RemoveAllListeners();
                        break;
                    // Shows the tutorial panel again with Next and arrow 49.
                    case 103:
                        _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 1;
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                        nextButton.SetActive(true);
                        arrows[49].SetActive(true);
                        stepProgress();
                        break;

                    case 104:
                        nextButton.SetActive(true);
                        arrows[49].SetActive(false);
                        stepProgress();
                        break;
                    // Last step of this chain. It hides the panels and clears tutInitialized, so
                    // any further Tut call does nothing.
                    case 105:
                        nextButton.SetActive(false);
                        _canvasGroup = leftSideTut.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 0;
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        tutInitialized = false;
                        _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
                        _canvasGroup.alpha = 0;
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Starts the goat run at step 94 but only shows the text for 94, without running case 94.
        /// That case runs when OrderDel calls Tut. tutInitialized is left as it was, so the run
        /// depends on an earlier entry having set it.
        /// </summary>
        public void GoatTut()
        {
            progress = 94;
            tutID = 4;
            thumb.SetActive(false);
            skipTutorialButton.SetActive(true);
            nextButton.SetActive(false);
            _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            stepProgress();
        }

        /// <summary>
        /// Reads the slot and its gameProgress again from GameData, then starts the second run for
        /// value 3 or the third for value 5. Any other value does nothing.
        /// </summary>
        public void thumbPressed()
        {
            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
            currentSlot = _valI.Value;
            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot);
            gameProgress = _valI.Value;

            if (gameProgress == 3)
            {
                SecondTut();
            }

            if (gameProgress == 5)
            {
                ThirdTut();
            }
        }

        /// <summary>
        /// Shows the left panel, hides the right one, and puts the localized text for the current
        /// step into speechText. Example: at step 12 the key is prefixTutorial followed by "12",
        /// read in tgsData.language.
        /// </summary>
        void stepProgress()
        {
            _canvasGroup = leftSideTut.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup = rightSideTut.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            // The key is built from progress at call time, so a case that rewrites progress before
            // calling this, as case 35 does, changes which text appears.
            entryName = prefixTutorial + progress;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            speechText.text = _stringValue.Value;
        }

        /// <summary>
        /// Mirror of stepProgress that shows the right panel and writes speechText1. The second and
        /// third runs use it for their right-side lines.
        /// </summary>
        void stepProgress1()
        {
            _canvasGroup = leftSideTut.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup = rightSideTut.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            entryName = prefixTutorial + progress;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            speechText1.text = _stringValue.Value;
        }

        /// <summary>
        /// Makes the given panel non-interactable 0.1 seconds after being started instead of at
        /// once. Only case 7 uses it, with landPanel.
        /// </summary>
        IEnumerator waiter(GameObject panel)
        {
            yield return new WaitForSeconds(0.1f);
            _canvasGroup = panel.GetComponent<CanvasGroup>();
            _canvasGroup.interactable = false;
        }

        /// <summary>
        /// Checks area machineOn every 0.5 seconds and jumps to 43 the first time it is on while
        /// coroutineFlag is set. It starts a new copy of itself after each check whether or not it
        /// fired, so the chain continues until case 49 calls StopAllCoroutines or the object is
        /// disabled.
        /// </summary>
        IEnumerator CheckIfMachineStarted(HoldingAreaSelectButton _h)
        {
            yield return new WaitForSeconds(0.5f);
            if (_h.machineOn && coroutineFlag)
            {
                coroutineFlag = false;
                progress = 43;
                Tut();
            }

            // StartCoroutine creates a new coroutine and this one then ends, so the chain repeats
            // without nesting. Starting this poller again, for example by replaying case 42, adds
            // a second chain beside the first.
            StartCoroutine(CheckIfMachineStarted(_h));
        }

        /// <summary>
        /// Polls area 1 every 0.5 seconds and jumps to 27 once its machine is off while
        /// coroutineFlag1 is set. It restarts itself the same way as CheckIfMachineStarted.
        /// </summary>
        IEnumerator CheckIfMachineStopped(HoldingAreaSelectButton _h)
        {
            yield return new WaitForSeconds(0.5f);
            if (!_h.machineOn && coroutineFlag1)
            {
                progress = 27;
                coroutineFlag1 = false;
                Tut();
            }

            StartCoroutine(CheckIfMachineStopped(_h));
        }

        /// <summary>
        /// Polls area 2 for a stopped machine and jumps to 36 while coroutineFlag2 is set.
        /// </summary>
        IEnumerator CheckIfMachineStopped1(HoldingAreaSelectButton _h)
        {
            yield return new WaitForSeconds(0.5f);
            if (!_h.machineOn && coroutineFlag2)
            {
                progress = 36;
                coroutineFlag2 = false;
                Tut();
            }

            StartCoroutine(CheckIfMachineStopped1(_h));
        }

        /// <summary>
        /// Polls area 3 for a stopped machine and jumps to 45 while coroutineFlag3 is set.
        /// </summary>
        IEnumerator CheckIfMachineStopped2(HoldingAreaSelectButton _h)
        {
            yield return new WaitForSeconds(0.5f);
            if (!_h.machineOn && coroutineFlag3)
            {
                progress = 45;
                coroutineFlag3 = false;
                Tut();
            }

            StartCoroutine(CheckIfMachineStopped2(_h));
        }

        /// <summary>
        /// Started by case 13. After two seconds it locks the factory play, fast-forward and skip
        /// buttons. Case 49 unlocks the skip button again.
        /// </summary>
        IEnumerator DelayedDeactivateFactoryAndSkip()
        {
            yield return new WaitForSeconds(2);
            _button = factoryPlayButton.GetComponent<Button>();
            _button.interactable = false;
            _button = factoryFastForwardButton.GetComponent<Button>();
            _button.interactable = false;
            _button = factorySkipButton.GetComponent<Button>();
            _button.interactable = false;
        }

        /// <summary>
        /// Leaves the active run according to tutID. Runs 1 and 3 write tutDone for the cached slot
        /// and run 2 does not. Only run 1 restores the full game through GameInitialize; the others
        /// just hide the panels and arrows and bring back the thumb.
        /// </summary>
        public void skipButtonPressed()
        {
            switch (tutID)
            {
                case 0:
                    break;
                // Marks the slot done, removes the black cover, shows the to-do list, and restores
                // every control through GameInitialize.
                case 1:
                    skipTutorialButton.SetActive(false);
                    nextButton.gameObject.SetActive(false);
                    PlayerPrefs.DeleteKey("firstTut");
                    GameData.SetData<BoolType>(gameDataTableName, runTimeData, "tutDone" + currentSlot, new BoolType(true));
                    blackCover.SetActive(false);
                    todoList.alpha = 1;
                    GameInitialize();
                    break;

                // Hides both speech panels, the tutorial panel and every arrow, and brings back
                // the thumb so the run can be started again. tutDone is not written here.
                case 2:
                    todoList.alpha = 0;
                    skipTutorialButton.SetActive(false);
                    nextButton.SetActive(false);
                    _canvasGroup = leftSideTut.GetComponent<CanvasGroup>();
                    _canvasGroup.alpha = 0;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;
                    _canvasGroup = rightSideTut.GetComponent<CanvasGroup>();
                    _canvasGroup.alpha = 0;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;
                    _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
                    _canvasGroup.alpha = 0;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;

                    for (int i = 0; i < arrows.Length; i++)
                    {
                        arrows[i].SetActive(false);
                    }

                    thumb.SetActive(true);
                    break;
                // Same hiding as run 2, but it also writes tutDone for the slot and deletes
                // firstTut.
                case 3:
                    todoList.alpha = 0;
                    GameData.SetData<BoolType>(gameDataTableName, runTimeData, "tutDone" + currentSlot, new BoolType(true));
                    PlayerPrefs.DeleteKey("firstTut");
                    nextButton.SetActive(false);
                    skipTutorialButton.SetActive(false);
                    _canvasGroup = leftSideTut.GetComponent<CanvasGroup>();
                    _canvasGroup.alpha = 0;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;
                    _canvasGroup = rightSideTut.GetComponent<CanvasGroup>();
                    _canvasGroup.alpha = 0;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;
                    _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
                    _canvasGroup.alpha = 0;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;

                    for (int i = 0; i < arrows.Length; i++)
                    {
                        arrows[i].SetActive(false);
                    }

                    thumb.SetActive(true);
                    break;
                // Hides the panels, then reads the slot and its gameProgress again. The thumb
                // reappears only while gameProgress is below 100.
                case 4:
                    _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
                    _canvasGroup.alpha = 0;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;
                    _canvasGroup = leftSideTut.GetComponent<CanvasGroup>();
                    _canvasGroup.alpha = 0;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;
                    skipTutorialButton.SetActive(false);
                    _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
                    currentSlot = _valI.Value;
                    _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot);
                    gameProgress = _valI.Value;
                    if (gameProgress < 100)
                    {
                        thumb.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Ends tutorial mode and gives back the full game. It clears tutInitialized, shows the
        /// level progress panel and weather, resumes camera control, and sets every flag and
        /// interactable state that FirstTut and Tut had cleared. It is reached from FinishTut,
        /// NextDayButtonClicked and the run 1 skip.
        /// </summary>
        public void GameInitialize()
        {
            Debug.Log("GameInitialize");
            // In the non-demo build it reads the Steam "tutorial" achievement and, only if it is
            // not yet set, sets it and refreshes achievements through the Achievement component.
            if (!tgsData.demo)
            {
                Steamworks.SteamUserStats.GetAchievement("tutorial", out bool cheevd);
                if (!cheevd)
                {
                    Steamworks.SteamUserStats.SetAchievement("tutorial");
                    GetComponent<Achievement>().RefreshAchievements(1);
                }
            }
            todaysWeather.alpha = 1;
            _cameraMovement.ResumeCameraControl();
            PlayerPrefs.DeleteKey("firstTut");
            // Stores 3000 as kgsDivider in the GameState globals entry each time the game is
            // restored.
            GameState.SetData<FloatType>(gameStateTableName, globals, "kgsDivider", new FloatType(3000));
            tutInitialized = false;
            _dropInputField.interactable = true;
            _canvasGroup = levelProgressPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup = tutorialPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            // Walks the same roots FirstTut locked and sets their flags back to true, so the two
            // loop sets must cover the same objects.
            for (int i = 0; i < facilitiesRoot.transform.childCount; i++)
            {
                _facilitySelectButton = facilitiesRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<FacilitySelectButton>();
                _facilitySelectButton._enabled = true;
            }
            for (int i = 0; i < factoryRoot.transform.childCount; i++)
            {
                _holdingAreaSelectButton = factoryRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<HoldingAreaSelectButton>();
                _holdingAreaSelectButton._enabled = true;
                _holdingAreaSelectButton._selectEnabled = true;
            }
            for (int i = 0; i < storageRoot.transform.childCount; i++)
            {
                _holdingAreaSelectButton = storageRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<HoldingAreaSelectButton>();
                _holdingAreaSelectButton._enabled = true;
                _holdingAreaSelectButton._selectEnabled = true;
            }
            for (int i = 0; i < farmlandRoot.transform.childCount; i++)
            {
                _landSelectButton = farmlandRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<LandSelectButton>();
                _landSelectButton._enabled = true;
            }
            for (int i = 0; i < processButtonRoot.transform.childCount; i++)
            {
                _processtButton = processButtonRoot.gameObject.transform.GetChild(i).gameObject.GetComponent<ProcessButton>();
                _processtButton._enabled = true;
            }

            Recycle.GetComponent<RecycleButton>()._enabled = true;

            // Shows the beacons of areas 1 to 3 that cases 21, 31, 39 and 43 hid. Each area needs
            // a child named beaconButton.
            factoryArea1.transform.Find("beaconButton").gameObject.SetActive(true);
            factoryArea2.transform.Find("beaconButton").gameObject.SetActive(true);
            factoryArea3.transform.Find("beaconButton").gameObject.SetActive(true);

            for (int i = 0; i < ButtonBarRoot.transform.childCount; i++)
            {
                _button = ButtonBarRoot.transform.GetChild(i).gameObject.GetComponent<Button>();
                _button.interactable = true;
            }
            for (int i = 0; i < panelRoot.transform.childCount; i++)
            {
                _canvasGroup = panelRoot.transform.GetChild(i).gameObject.GetComponent<CanvasGroup>();
                _canvasGroup.interactable = true;
            }
            _button = dayProgressButton.GetComponent<Button>();
            _button.interactable = true;
            _button = processButton.GetComponent<Button>();
            _button.interactable = true;
            _button = processCloseButton.GetComponent<Button>();
            _button.interactable = true;
            _holdingAreaSelectButton = storageArea1.GetComponent<HoldingAreaSelectButton>();
            _holdingAreaSelectButton._selectEnabled = true;
            _button = startStopMachineButton.gameObject.GetComponent<Button>();
            _button.interactable = true;
            _button = sellMachineButton.gameObject.GetComponent<Button>();
            _button.interactable = true;
            _canvasGroup = machineTimerPanel.GetComponent<CanvasGroup>();
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup = control1Panel.GetComponent<CanvasGroup>();
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup = control2Panel.GetComponent<CanvasGroup>();
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            // Unlocks all six checkboxes that cases 7 to 12 locked.
            checkBoxes[0].interactable = true;
            checkBoxes[1].interactable = true;
            checkBoxes[2].interactable = true;
            checkBoxes[3].interactable = true;
            checkBoxes[4].interactable = true;
            checkBoxes[5].interactable = true;

            // Finishes by having Plucking refresh its levels once the UI is unlocked.
            _plucking.refreshLevels();
        }
    }
}
