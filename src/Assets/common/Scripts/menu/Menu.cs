/*
 * Drives a game's main menu: five save slots kept in a Databox table, new-game and load panels,
 * deleting slots, a quit dialog, a language picker and the asynchronous load into the first scene.
 * Menu loads the GameData database when enabled and builds the slot buttons once the load event
 * fires; each slot action writes keys such as hasSlotN, slotNName and gameProgressN into the
 * runtimeData entry and saves. LoadScene then maps the stored progress number to a scene name.
 * MenuLocalization, on the same GameObject, loads a second database of UI strings and writes
 * translated text into the menu's labels and into Menu's public string fields before asking Menu
 * to redraw its slots. Menu must finish Start before SetLanguage runs, and MenuLocalization must
 * finish Start before its refresh runs, because each reaches the other through GetComponent.
 */
using System;
using System.Collections;
using TMPro;
using Lovatto.AllSettings;
using UnityEngine;
using UnityEngine.UI;
using Databox;
using UnityEngine.SceneManagement;

namespace ChartUtil.Demo
{
    /// <summary>
    /// Menu controller. Most handlers are public with no callers shown here, so they are meant to
    /// be wired to UI buttons; panels are shown either by toggling GameObjects with an Animator
    /// "Show" bool or by setting CanvasGroup alpha, interactable and blocksRaycasts together.
    /// </summary>
    public class Menu : MonoBehaviour
    {
        /// <summary>
        /// Shared settings asset; its demo flag switches the menu into a single-slot flow that
        /// skips the new-game and load panels.
        /// </summary>
        public TGSScriptableObjects tgsData;
        [Header("Databox")]
        public DataboxObject GameData;

        public CanvasGroup menuPanel;
        public GameObject newGamePanel;
        public GameObject languagePanel;
        public CanvasGroup EnterSlotNamePanel;
        public CanvasGroup DeleteSlotNameWarningPanel;
        /// <summary>
        /// Indexed by slot ID 0 to 4, so RefreshNewPanel needs at least five entries here, in
        /// newGameSlotsRecycle and in loadGameSlots; each button must have a child called "Name"
        /// holding a TextMeshProUGUI.
        /// </summary>
        public Button[] newGameSlots;
        public Button[] newGameSlotsRecycle;
        public TMP_InputField _nameInput;
        public Button saveNameButton;
        public GameObject loading;
        public Button DeleteWarningYesButton;
        public TextMeshProUGUI deleteWarningMessage;
        public GameObject loadGamePanel;
        public GameObject creditsPanel;
        public Button[] loadGameSlots;
        public GameObject fullVersionPanel;
        /// <summary>
        /// Scratch CanvasGroup reused by many methods: closeAllPanels points it at
        /// fullVersionPanel, the slot handlers point it at newGamePanel, and ShowHideAnimateWaiter
        /// acts on whichever it last held.
        /// </summary>
        private CanvasGroup _canvasGroup1;
        /// <summary>
        /// Visibility toggle for ShowHideAnimateWaiter: false means the next run shows the group,
        /// true means it hides it.
        /// </summary>
        private bool flag;
        private Animator ContentAnim;
        private sfxPlay _sfxPlay;
        private string oldVersion;
        public Text eaVersion;
        public Text log;
        public Image bar;
        /// <summary>
        /// _child, _string and _tmp are scratch fields overwritten by nearly every method; _string
        /// also carries a value from RefreshNewPanel or name entry into the demo branch of
        /// NewGamePanelOpen.
        /// </summary>
        private Transform _child;
        private string _string;
        private TextMeshProUGUI _tmp;

        private AsyncOperation asyncOperation;

        public bl_AllSettingsPro _allsettingsPro;
        public CanvasGroup QuitGamePanel;

        /// <summary>
        /// Set by Initialize and never cleared, so Initialize runs at most once per Menu instance
        /// even if the database load event fires again.
        /// </summary>
        private bool loadflag = false;
        /// <summary>
        /// The table name and the entry name are the two keys every GetData and SetData call below
        /// uses; per-slot values differ only in the value name, for example "hasSlot3" or
        /// "slot3Name".
        /// </summary>
        private string gameDataTableName = "GameData";
        private string runTimeData = "runtimeData";

        private bool dataready = false;
        private BoolType _valB;
        private StringType _stringValue;
        private IntType _valI;

        public TextMeshProUGUI feedbackText;
        private Coroutine _feedbacktext;

        /// <summary>
        /// Display strings that MenuLocalization replaces with translated text; the defaults shown
        /// here stay in place until that refresh runs.
        /// </summary>
        public string l_empty = "Empty";
        public string l_feedback1 = "Settings Saved";
        public string l_feedback2 = "Resolution Applied";
        public string l_feedback3 = "Loading";
        public string l_feedback4 = "Delete all the game progress on ";

        private MenuLocalization _menulocalization;

        /// <summary>
        /// Set by NewGamePanelOpen and read by NewSlotNameEntered to pick the starting progress;
        /// the close handlers reset it to false.
        /// </summary>
        private bool sandboxMode = false;

        public GameObject blackCanvas;

        public Button loadGameButton;

        /// <summary>
        /// Covers the screen, closes every panel and subscribes before starting the load, so the
        /// DatabaseLoaded handler is already attached when the load finishes. The "firstTut"
        /// PlayerPrefs key is removed on every enable.
        /// </summary>
        private void OnEnable() { blackCanvas.SetActive(true);
            
            closeAllPanels();

            if (PlayerPrefs.HasKey("firstTut"))
            {
                PlayerPrefs.DeleteKey("firstTut");
            }
            sandboxMode = false;
            GameData.OnDatabaseLoaded += DatabaseLoaded;

            GameData.LoadDatabase("GameData");
        }

        /// <summary>
        /// Unsubscribing keeps a disabled or destroyed menu from still receiving load events from
        /// the shared database asset.
        /// </summary>
        private void OnDisable()
        {
            GameData.OnDatabaseLoaded -= DatabaseLoaded;
        }

        private void DatabaseLoaded()
        {
            dataready = true;
            tryInit();
        }

        /// <summary>
        /// Needs the database to be loaded and Initialize not yet run; both conditions are checked
        /// so a repeated load event does nothing.
        /// </summary>
        private void tryInit()
        {
            if (dataready && !loadflag)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Resets every menu panel to hidden. Side effect: ContentAnim and _canvasGroup1 are left
        /// pointing at the full-version panel's Animator and CanvasGroup. menuPanel and
        /// QuitGamePanel are not touched here.
        /// </summary>
        public void closeAllPanels()
        {
            ContentAnim = fullVersionPanel.GetComponent<Animator>();
            _canvasGroup1 = fullVersionPanel.GetComponent<CanvasGroup>();
            _canvasGroup1.alpha = 0;
            _canvasGroup1.interactable = false;
            _canvasGroup1.blocksRaycasts = false;

            newGamePanel.SetActive(false);

            EnterSlotNamePanel.alpha = 0;
            EnterSlotNamePanel.interactable = false;
            EnterSlotNamePanel.blocksRaycasts = false;

            DeleteSlotNameWarningPanel.alpha = 0;
            DeleteSlotNameWarningPanel.interactable = false;
            DeleteSlotNameWarningPanel.blocksRaycasts = false;

            loadGamePanel.SetActive(false);

            languagePanel.SetActive(false);
            creditsPanel.SetActive(false);
        }

        /// <summary>
        /// Builds the version label from the demo flag and the application version, for example
        /// "Demo Version " followed by that version string.
        /// </summary>
        private void Start()
        {
            if (tgsData.demo)
            {
                eaVersion.text = "Demo Version " + Application.version;
            }
            else
            {
                eaVersion.text = "Release Version " + Application.version;
            }
            
            _sfxPlay = gameObject.GetComponent<sfxPlay>();
            _menulocalization = gameObject.GetComponent<MenuLocalization>();
        }

        /// <summary>
        /// Writes currentSlot 0 into memory only; it is persisted by the next SaveDatabase call
        /// made elsewhere.
        /// </summary>
        private void Initialize()
        {
            loadflag = true;

            GameData.SetData(gameDataTableName, runTimeData, "currentSlot", new IntType(0));

            RefreshNewPanel();
        }

        /// <summary>
        /// Redraws the slot buttons from the database. A slot is occupied when its hasSlotN flag is
        /// true: for slot 2 with hasSlot2 true and slot2Name "Alpha", the new-game button shows
        /// "Alpha" and is disabled, its recycle button and load button are enabled; with hasSlot2
        /// false all show l_empty and only the new-game button is enabled.
        /// </summary>
        public void RefreshNewPanel()
        {
            // Slot IDs run 0 through 4 inclusive, five slots in all.
            for (int i = 0; i <= 4; i++)
            {
                _valB = GameData.GetData<BoolType>(gameDataTableName, runTimeData, "hasSlot" + i.ToString());
                if (_valB.Value)
                {
                    _stringValue = GameData.GetData<StringType>(gameDataTableName, runTimeData, "slot" + i.ToString() + "Name");
                    _child = newGameSlots[i].transform.Find("Name");
                    _tmp = _child.GetComponent<TextMeshProUGUI>();
                    _tmp.text = _stringValue.Value;
                    newGameSlotsRecycle[i].interactable = true;
                    newGameSlots[i].interactable = false;
                }
                else
                {
                    _child = newGameSlots[i].transform.Find("Name");
                    _string = l_empty;
                    _tmp = _child.GetComponent<TextMeshProUGUI>();
                    _tmp.text = _string;
                    newGameSlotsRecycle[i].interactable = false;
                    newGameSlots[i].interactable = true;
                }
            }

            // The second pass writes the same names onto the load panel, where only occupied slots
            // can be pressed.
            for (int i = 0; i <= 4; i++)
            {
                _valB = GameData.GetData<BoolType>(gameDataTableName, runTimeData, "hasSlot" + i.ToString());
                if (_valB.Value)
                {
                    _stringValue = GameData.GetData<StringType>(gameDataTableName, runTimeData, "slot" + i.ToString() + "Name");
                    _child = loadGameSlots[i].transform.Find("Name");
                    _tmp = _child.GetComponent<TextMeshProUGUI>();
                    _tmp.text = _stringValue.Value;
                    loadGameSlots[i].interactable = true;
                }
                else
                {
                    _child = loadGameSlots[i].transform.Find("Name");
                    _string = l_empty;
                    _tmp = _child.GetComponent<TextMeshProUGUI>();
                    _tmp.text = _string;
                    loadGameSlots[i].interactable = false;
                }
            }

            // In demo mode only slot 0 is used, so the main load button is enabled only when that
            // slot exists.
            if (tgsData.demo)
            {
                _valB = GameData.GetData<BoolType>(gameDataTableName, runTimeData, "hasSlot" + 0);
                if (_valB.Value)
                {
                    loadGameButton.interactable = true;
                }
                else
                {
                    loadGameButton.interactable = false;
                }
            }

        }

        public void CreditsPanelOpen()
        {
            _sfxPlay.sfxButton(1);
            
            closeAllPanels();

            creditsPanel.SetActive(true);
            creditsPanel.GetComponent<Animator>().SetBool("Show", true);
        }

        /// <summary>
        /// Starts the hide animation, then HideAnimate deactivates the panel once the current
        /// animation state's length has passed.
        /// </summary>
        public void CreditsPanelClose()
        {
            _sfxPlay.sfxButton(1);
            creditsPanel.GetComponent<Animator>().SetBool("Show", false);
            StartCoroutine(HideAnimate(creditsPanel));
        }

        /// <summary>
        /// The argument selects sandbox mode for the name-entry step. In demo mode no panel opens:
        /// slot 0 is overwritten with fresh progress 0, the database is saved and the game loads at
        /// once.
        /// </summary>
        public void NewGamePanelOpen(bool type)
        {
            _sfxPlay.sfxButton(1);

            sandboxMode = type;

            closeAllPanels();

            if (tgsData.demo)
            {
                GameData.SetData(gameDataTableName, runTimeData, "hasSlot" + 0, new BoolType(true));
                // The name stored for slot 0 is whatever the shared _string field currently holds,
                // not text the player typed in this flow.
                GameData.SetData(gameDataTableName, runTimeData, "slot" + 0 + "Name", new StringType(_string));
                GameData.SetData(gameDataTableName, runTimeData, "tutDone" + 0, new BoolType(false));
                GameData.SetData(gameDataTableName, runTimeData, "gameProgress" + 0, new IntType(0));
                GameData.SetData(gameDataTableName, runTimeData, "demoCounter", new IntType(0));

                

                GameData.SaveDatabase("GameData");

                StartCoroutine(LoadScene(0));
            }
            else
            {
                newGamePanel.SetActive(true);

                newGamePanel.GetComponent<Animator>().SetBool("Show", true);
            }
        }

        public void NewGamePanelClose()
        {
            _sfxPlay.sfxButton(1);
            sandboxMode = false;
            Debug.Log("X3");


            newGamePanel.GetComponent<Animator>().SetBool("Show", false);
            StartCoroutine(HideAnimate(newGamePanel));
        }

        /// <summary>
        /// Opens the name prompt for a slot. The new-game panel stays visible but stops taking
        /// clicks while the prompt is up, and the slot ID is stored on the save button's
        /// GameSlotButton component.
        /// </summary>
        public void NewSlotDetailsOpen(int ID)
        {
            _sfxPlay.sfxButton(1);

            _canvasGroup1 = newGamePanel.GetComponent<CanvasGroup>();
            _canvasGroup1.alpha = 1;
            _canvasGroup1.interactable = false;
            _canvasGroup1.blocksRaycasts = false;

            DeleteSlotNameWarningPanel.alpha = 0;
            DeleteSlotNameWarningPanel.interactable = false;
            DeleteSlotNameWarningPanel.blocksRaycasts = false;

            EnterSlotNamePanel.alpha = 1;
            EnterSlotNamePanel.interactable = true;
            EnterSlotNamePanel.blocksRaycasts = true;

            _nameInput.text = "";

            saveNameButton.GetComponent<GameSlotButton>().ID = ID;

            // Selecting and activating the field puts the cursor in it so the player can type
            // right away.
            _nameInput.Select();
            _nameInput.ActivateInputField();
        }

        /// <summary>
        /// An empty name does nothing, so the prompt stays open until some text is entered or it is
        /// closed.
        /// </summary>
        public void NewSlotNameEntered(int ID)
        {
            _sfxPlay.sfxButton(1);

            _string = _nameInput.text;

            if (_string.Length > 0)
            {
                GameData.SetData(gameDataTableName, runTimeData, "hasSlot" + ID.ToString(), new BoolType(true));
                GameData.SetData(gameDataTableName, runTimeData, "slot" + ID.ToString() + "Name", new StringType(_string));
                GameData.SetData(gameDataTableName, runTimeData, "tutDone" + ID.ToString(), new BoolType(false));

                // Sandbox slots start at progress 100, which LoadScene maps to the "level" scene;
                // normal slots start at 0, which maps to "cutscene1".
                if (sandboxMode)
                {
                    Debug.Log("sandbox");
                    GameData.SetData(gameDataTableName, runTimeData, "gameProgress" + ID.ToString(), new IntType(100));
                }
                else
                {
                    GameData.SetData(gameDataTableName, runTimeData, "gameProgress" + ID.ToString(), new IntType(0));
                }
                GameData.SaveDatabase("GameData");
                

                _canvasGroup1 = newGamePanel.GetComponent<CanvasGroup>();
                _canvasGroup1.alpha = 1;
                _canvasGroup1.interactable = true;
                _canvasGroup1.blocksRaycasts = true;

                DeleteSlotNameWarningPanel.alpha = 0;
                DeleteSlotNameWarningPanel.interactable = false;
                DeleteSlotNameWarningPanel.blocksRaycasts = false;

                EnterSlotNamePanel.alpha = 0;
                EnterSlotNamePanel.interactable = false;
                EnterSlotNamePanel.blocksRaycasts = false;

                // After saving, the slots are redrawn, all panels closed and the load panel opened
                // with the new slot pulsing, so the player picks the slot there rather than
                // jumping straight into the game.
                RefreshNewPanel();

                closeAllPanels();

                LoadGameButtonPressedAlt(ID);
            }
        }

        /// <summary>
        /// Cancels name entry: hides the prompt, makes the new-game panel clickable again and
        /// clears sandbox mode.
        /// </summary>
        public void NewSlotNameEnteredClose()
        {
            _sfxPlay.sfxButton(1);
            sandboxMode = false;
            Debug.Log("X1");

            _canvasGroup1 = newGamePanel.GetComponent<CanvasGroup>();
            _canvasGroup1.alpha = 1;
            _canvasGroup1.interactable = true;
            _canvasGroup1.blocksRaycasts = true;

            DeleteSlotNameWarningPanel.alpha = 0;
            DeleteSlotNameWarningPanel.interactable = false;
            DeleteSlotNameWarningPanel.blocksRaycasts = false;

            EnterSlotNamePanel.alpha = 0;
            EnterSlotNamePanel.interactable = false;
            EnterSlotNamePanel.blocksRaycasts = false;

            RefreshNewPanel();


        }

        /// <summary>
        /// Opens the delete confirmation for an occupied slot. The message joins the localized
        /// prefix, the slot name and a question mark, for example "Delete all the game progress on
        /// " plus "Alpha" plus "?". The ID is stored on the Yes button's GameSlotButton component.
        /// </summary>
        public void recycleGameSlot(int ID)
        {
            _sfxPlay.sfxButton(1);
            _canvasGroup1 = newGamePanel.GetComponent<CanvasGroup>();
            _canvasGroup1.alpha = 1;
            _canvasGroup1.interactable = true;
            _canvasGroup1.blocksRaycasts = true;

            DeleteSlotNameWarningPanel.alpha = 1;
            DeleteSlotNameWarningPanel.interactable = true;
            DeleteSlotNameWarningPanel.blocksRaycasts = true;

            EnterSlotNamePanel.alpha = 0;
            EnterSlotNamePanel.interactable = false;
            EnterSlotNamePanel.blocksRaycasts = false;

            

            _stringValue = GameData.GetData<StringType>(gameDataTableName, runTimeData, "slot" + ID.ToString() + "Name");
            
            deleteWarningMessage.text = l_feedback4 + _stringValue.Value + "?";

            DeleteWarningYesButton.GetComponent<GameSlotButton>().ID = ID;
        }

        /// <summary>
        /// Deleting only sets hasSlotN to false; the slot's name, progress and tutDone values stay
        /// in the table until NewSlotNameEntered overwrites them when the slot is reused.
        /// </summary>
        public void DeleteGameSlotYesButtonPressed(int ID)
        {
            GameData.SetData(gameDataTableName, runTimeData, "hasSlot" + ID.ToString(), new BoolType(false));

            _sfxPlay.sfxButton(1);
            _canvasGroup1 = newGamePanel.GetComponent<CanvasGroup>();
            _canvasGroup1.alpha = 1;
            _canvasGroup1.interactable = true;
            _canvasGroup1.blocksRaycasts = true;

            DeleteSlotNameWarningPanel.alpha = 0;
            DeleteSlotNameWarningPanel.interactable = false;
            DeleteSlotNameWarningPanel.blocksRaycasts = false;

            EnterSlotNamePanel.alpha = 0;
            EnterSlotNamePanel.interactable = false;
            EnterSlotNamePanel.blocksRaycasts = false;

            GameData.SaveDatabase("GameData");
            RefreshNewPanel();
        }

        public void DeleteWarningPanelClose()
        {
            _sfxPlay.sfxButton(1);
            _canvasGroup1 = newGamePanel.GetComponent<CanvasGroup>();
            _canvasGroup1.alpha = 1;
            _canvasGroup1.interactable = true;
            _canvasGroup1.blocksRaycasts = true;

            DeleteSlotNameWarningPanel.alpha = 0;
            DeleteSlotNameWarningPanel.interactable = false;
            DeleteSlotNameWarningPanel.blocksRaycasts = false;

            EnterSlotNamePanel.alpha = 0;
            EnterSlotNamePanel.interactable = false;
            EnterSlotNamePanel.blocksRaycasts = false;
        }

        public void Discord()
        {
            _sfxPlay.sfxButton(1);
            Application.OpenURL("https://chat.example/invite");
        }

        /// <summary>
        /// Also makes menuPanel non-interactable so the main buttons can't be used behind the
        /// dialog; QuitPanelClose restores it.
        /// </summary>
        public void QuitPanelOpen()
        {
            _sfxPlay.sfxButton(1);

            closeAllPanels();

            QuitGamePanel.alpha = 1;
            QuitGamePanel.interactable = true;
            QuitGamePanel.blocksRaycasts = true;
            menuPanel.interactable = false;
        }
        public void QuitPanelClose()
        {
            _sfxPlay.sfxButton(1);
            QuitGamePanel.alpha = 0;
            QuitGamePanel.interactable = false;
            QuitGamePanel.blocksRaycasts = false;
            menuPanel.interactable = true;
        }

        /// <summary>
        /// Application.Quit has no effect in the editor, so only the log line appears there.
        /// </summary>
        public void GameQuit()
        {
            Debug.Log("Quit");

            Application.Quit();
        }

        /// <summary>
        /// Demo mode skips the slot list and loads slot 0 directly.
        /// </summary>
        public void LoadGameButtonPressed()
        {
            _sfxPlay.sfxButton(1);

            closeAllPanels();

            if (tgsData.demo)
            {
                StartCoroutine(LoadScene(0));
            }
            else
            {
                loadGamePanel.SetActive(true);

                loadGamePanel.GetComponent<Animator>().SetBool("Show", true);
            }
        }

        /// <summary>
        /// Opens the load panel after a new slot is created and fires the "pulse" trigger on that
        /// slot's button; the ID must be 0 to 4 to index loadGameSlots.
        /// </summary>
        public void LoadGameButtonPressedAlt(int ID)
        {
            _sfxPlay.sfxButton(1);

            closeAllPanels();

            loadGamePanel.SetActive(true);

            loadGameSlots[ID].transform.GetComponent<Animator>().SetTrigger("pulse");

            loadGamePanel.GetComponent<Animator>().SetBool("Show", true);
        }

        public void LoadGamePanelClose()
        {
            _sfxPlay.sfxButton(1);
            loadGamePanel.GetComponent<Animator>().SetBool("Show", false);
            StartCoroutine(HideAnimate(loadGamePanel));
        }

        /// <summary>
        /// Stops any running feedback message first so its one-second timer can't blank the
        /// "Loading" text, then locks the load panel and starts the scene load.
        /// </summary>
        public void LoadGameFromSlotsPressed(int ID)
        {
            _sfxPlay.sfxButton(1);
            if (_feedbacktext != null)
            {
                StopCoroutine(_feedbacktext);
            }
            feedbackText.text = l_feedback3;
            _canvasGroup1 = loadGamePanel.GetComponent<CanvasGroup>();
            _canvasGroup1.interactable = false;
            _canvasGroup1.blocksRaycasts = false;

            StartCoroutine(LoadScene(ID));

        }

        /// <summary>
        /// Stops every coroutine on this component, not only the caller, including a scene load or
        /// feedback message in progress.
        /// </summary>
        private void ended()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Toggles _canvasGroup1 between shown and hidden after waiting for the length of the
        /// current layer-0 state of ContentAnim; both are whatever closeAllPanels or a later method
        /// last assigned.
        /// </summary>
        IEnumerator ShowHideAnimateWaiter()
        {
            if (flag)
            {
                flag = false;
                yield return new WaitForSeconds(ContentAnim.GetCurrentAnimatorStateInfo(0).length);
                _canvasGroup1.alpha = 0;
                _canvasGroup1.interactable = false;
                _canvasGroup1.blocksRaycasts = false;

            }
            else
            {
                flag = true;
                yield return new WaitForSeconds(ContentAnim.GetCurrentAnimatorStateInfo(0).length);
                _canvasGroup1.alpha = 1;
                _canvasGroup1.interactable = true;
                _canvasGroup1.blocksRaycasts = true;
            }
            ended();
        }

        /// <summary>
        /// Locks the main menu, records the chosen slot, waits one frame, then reads that slot's
        /// progress, saves the database and loads the matching scene.
        /// </summary>
        IEnumerator LoadScene(int ID)
        {
            menuPanel.alpha = 1;
            menuPanel.interactable = false;
            menuPanel.blocksRaycasts = false;

            GameData.SetData(gameDataTableName, runTimeData, "currentSlot", new IntType(ID));
            yield return null;

            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + ID.ToString());
            int sceneToLoad = _valI.Value;

            GameData.SaveDatabase("GameData");

            // Even progress 0, 2, 4 and 6 load cutscene1 to cutscene4; odd progress 1, 3, 5 and 7
            // and the sandbox values 100 and 101 all load "level". For example progress 4 loads
            // "cutscene3".
            switch (sceneToLoad)
            {
                case 0:
                    asyncOperation = SceneManager.LoadSceneAsync("cutscene1");
                    break;

                case 1:

                    asyncOperation = SceneManager.LoadSceneAsync("level");
                    break;

                case 2:
                    asyncOperation = SceneManager.LoadSceneAsync("cutscene2");
                    break;

                case 3:

                    asyncOperation = SceneManager.LoadSceneAsync("level");
                    break;

                case 4:
                    asyncOperation = SceneManager.LoadSceneAsync("cutscene3");
                    break;

                case 5:

                    asyncOperation = SceneManager.LoadSceneAsync("level");
                    break;

                case 6:
                    asyncOperation = SceneManager.LoadSceneAsync("cutscene4");
                    break;

                case 7:

                    asyncOperation = SceneManager.LoadSceneAsync("level");
                    break;

                case 100:
                    asyncOperation = SceneManager.LoadSceneAsync("level");
                    break;

                case 101:
                    asyncOperation = SceneManager.LoadSceneAsync("level");
                    break;
            }

            
            // With activation held off, Unity stops reporting progress at 0.9 until activation is
            // allowed, so the bar fills to at most 0.9 before the switch.
            asyncOperation.allowSceneActivation = false;

            

            while (!asyncOperation.isDone)
            {
                bar.fillAmount = asyncOperation.progress;
                // Once loading reaches 0.9 activation is allowed, after which isDone becomes true
                // and the loop ends as the new scene replaces this one.
                if (asyncOperation.progress >= 0.9f)
                {
                    asyncOperation.allowSceneActivation = true;


                }
                yield return null;
            }

        }

        /// <summary>
        /// Waits for the length of whatever state layer 0 of the object's Animator is in when the
        /// coroutine first runs, then deactivates the object.
        /// </summary>
        IEnumerator HideAnimate(GameObject hide)
        {
            Animator _animator = hide.GetComponent<Animator>();
            yield return new WaitForSeconds(_animator.GetCurrentAnimatorStateInfo(0).length);

            hide.SetActive(false);
        }

        /// <summary>
        /// ID 1 shows the settings-saved message and ID 2 the resolution-applied message. Any other
        /// ID only stops the current message, which then stays on screen because its clearing step
        /// never runs.
        /// </summary>
        public void feedback(int ID)
        {
            if (_feedbacktext != null)
            {
                StopCoroutine(_feedbacktext);
            }

            switch (ID)
            {
                case 1:
                    _feedbacktext = StartCoroutine(feedbackM(l_feedback1));
                    break;

                case 2:
                    _feedbacktext = StartCoroutine(feedbackM(l_feedback2));
                    break;
            }
            
        }

        /// <summary>
        /// Shows the text for one second and then clears it; stopping this coroutine early leaves
        /// the text showing.
        /// </summary>
        IEnumerator feedbackM(string _text)
        {
            feedbackText.text = _text;
            yield return new WaitForSeconds(1);
            feedbackText.text = "";
        }

        /// <summary>
        /// Clears all five tick marks, then ticks the one matching the stored languageID; a stored
        /// value outside 0 to 4 leaves none ticked.
        /// </summary>
        public void LanguagePanelOpen()
        {
            _sfxPlay.sfxButton(1);

            closeAllPanels();

            languagePanel.SetActive(true);
            languagePanel.GetComponent<Animator>().SetBool("Show", true);

            _child = languagePanel.transform.Find("LangButtons/Lang0/Tick");
            _child.gameObject.SetActive(false);
            _child = languagePanel.transform.Find("LangButtons/Lang1/Tick");
            _child.gameObject.SetActive(false);
            _child = languagePanel.transform.Find("LangButtons/Lang2/Tick");
            _child.gameObject.SetActive(false);
            _child = languagePanel.transform.Find("LangButtons/Lang3/Tick");
            _child.gameObject.SetActive(false);
            _child = languagePanel.transform.Find("LangButtons/Lang4/Tick");
            _child.gameObject.SetActive(false);

            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "languageID");

            switch (_valI.Value)
            {
                case 0:
                    _child = languagePanel.transform.Find("LangButtons/Lang0/Tick");
                    _child.gameObject.SetActive(true);
                    break;

                case 1:
                    _child = languagePanel.transform.Find("LangButtons/Lang1/Tick");
                    _child.gameObject.SetActive(true);
                    break;

                case 2:
                    _child = languagePanel.transform.Find("LangButtons/Lang2/Tick");
                    _child.gameObject.SetActive(true);
                    break;

                case 3:
                    _child = languagePanel.transform.Find("LangButtons/Lang3/Tick");
                    _child.gameObject.SetActive(true);
                    break;

                case 4:
                    _child = languagePanel.transform.Find("LangButtons/Lang4/Tick");
                    _child.gameObject.SetActive(true);
                    break;
            }
        }

        public void LanguagePanelClose()
        {
            _sfxPlay.sfxButton(1);
            languagePanel.GetComponent<Animator>().SetBool("Show", false);
            StartCoroutine(HideAnimate(languagePanel));
        }

        /// <summary>
        /// Moves the tick to the chosen language, saves languageID and has MenuLocalization rewrite
        /// every label at once. This method plays no button sound.
        /// </summary>
        public void SetLanguage(int ID)
        {
            _child = languagePanel.transform.Find("LangButtons/Lang0/Tick");
            _child.gameObject.SetActive(false);
            _child = languagePanel.transform.Find("LangButtons/Lang1/Tick");
            _child.gameObject.SetActive(false);
            _child = languagePanel.transform.Find("LangButtons/Lang2/Tick");
            _child.gameObject.SetActive(false);
            _child = languagePanel.transform.Find("LangButtons/Lang3/Tick");
            _child.gameObject.SetActive(false);
            _child = languagePanel.transform.Find("LangButtons/Lang4/Tick");
            _child.gameObject.SetActive(false);

            switch (ID)
            {
                case 0:
                    _child = languagePanel.transform.Find("LangButtons/Lang0/Tick");
                    _child.gameObject.SetActive(true);
                    break;

                case 1:
                    _child = languagePanel.transform.Find("LangButtons/Lang1/Tick");
                    _child.gameObject.SetActive(true);
                    break;

                case 2:
                    _child = languagePanel.transform.Find("LangButtons/Lang2/Tick");
                    _child.gameObject.SetActive(true);
                    break;

                case 3:
                    _child = languagePanel.transform.Find("LangButtons/Lang3/Tick");
                    _child.gameObject.SetActive(true);
                    break;

                case 4:
                    _child = languagePanel.transform.Find("LangButtons/Lang4/Tick");
                    _child.gameObject.SetActive(true);
                    break;
            }

            

            GameData.SetData(gameDataTableName, runTimeData, "languageID", new IntType(ID));
            GameData.SaveDatabase("GameData");

            _menulocalization.refreshLocalization1();
        }
    }

    /// <summary>
    /// Loads the UI string database, then a second after it is ready fills the menu's texts in the
    /// language stored as languageID in GameData. It reads GameData through its own reference and
    /// so depends on that database being loaded, which Menu starts in its own OnEnable.
    /// </summary>
    public class MenuLocalization : MonoBehaviour
    {
        public TGSScriptableObjects tgsData;
        public DataboxObject UILocalizedStatic;
        public DataboxObject GameData;

        /// <summary>
        /// Strings are looked up by table uItableName, entry "UI_" plus a numeric ID, and value
        /// name equal to the language string.
        /// </summary>
        private string uItableName = "UILocalizedStatic";
        private string globals = "globals";
        /// <summary>
        /// Starts as "language" and keeps its last value when languageID is outside 0 to 4.
        /// </summary>
        private string language = "language";
        private string gameDataTableName = "GameData";
        private string runTimeData = "runtimeData";

        private bool dataready = false;

        /// <summary>
        /// Guards Initialize so the delayed refresh is scheduled only once, even if the load event
        /// fires again.
        /// </summary>
        private bool flag = false;
        /// <summary>
        /// Paired by index with localizationTextID: UITexts[i] gets entry "UI_" plus
        /// localizationTextID[i], so localizationTextID needs at least as many elements as UITexts.
        /// </summary>
        public TextMeshProUGUI[] UITexts;
        public int[] localizationTextID;
        
        private IntType _valI;
        private StringType _stringValue;

        /// <summary>
        /// These three objects each carry a bl_SingleSettingsBinding whose optionsNames array must
        /// hold at least 6, 4 and 2 entries respectively for the refresh below.
        /// </summary>
        public GameObject gameQuality;
        public GameObject fullScreenMode;
        public GameObject audioEnable;
        public GameObject Sandboxbutton;

        private Menu _menu;

        private void OnEnable()
        {
            UILocalizedStatic.OnDatabaseLoaded += DatabaseLoaded;
            
            UILocalizedStatic.LoadDatabase("UILocalizedStatic");
        }

        private void OnDisable()
        {
            UILocalizedStatic.OnDatabaseLoaded -= DatabaseLoaded;
        }

        /// <summary>
        /// Marks the string database as ready and attempts the one-time setup.
        /// </summary>
        private void DatabaseLoaded()
        {
            dataready = true;
            tryInit();
        }

        private void tryInit()
        {
            if (dataready && !flag)
            {           
                Initialize();
            }
        }

        private void Start()
        {
            _menu = gameObject.GetComponent<Menu>();
        }


        /// <summary>
        /// The refresh is delayed one second by delayedInit instead of running straight from the
        /// load event.
        /// </summary>
        private void Initialize()
        {
            flag = true;

            StartCoroutine(delayedInit());
        }

        /// <summary>
        /// Applies the current language everywhere: maps languageID 0 to 4 to a language name,
        /// stores it in tgsData.language, writes each paired UI text, then pushes translated
        /// strings into Menu and into the options of the settings controls.
        /// </summary>
        public void refreshLocalization1()
        {
            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "languageID");

            
            

            switch (_valI.Value)
            {
                case 0:
                    language = "english";
                    break;
                case 1:
                    language = "german";
                    break;
                case 2:
                    language = "french";
                    break;
                case 3:
                    language = "portugese";
                    break;
                case 4:
                    language = "spanish";
                    break;
            }

            // The chosen language name is written into the shared settings asset, where other
            // objects holding that asset can read it.
            tgsData.language = language;
            
            for (int i = 0; i < UITexts.Length; i++)
            {
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_" + localizationTextID[i].ToString(), language);
                UITexts[i].text = _stringValue.Value;
            }

            // In demo mode the sandbox button is hidden and the first UI text is replaced with
            // entry UI_515, overriding what the loop just wrote there.
            if (tgsData.demo)
            {
                Sandboxbutton.SetActive(false);
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_515", language);
                UITexts[0].text = _stringValue.Value;
            }
            // l_empty must be updated before RefreshNewPanel runs, so that empty slots are redrawn
            // with the translated label.
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_8", language);
            _menu.l_empty = _stringValue.Value;

            _menu.RefreshNewPanel();

            // The feedback strings are only copied into Menu fields here; they appear the next
            // time feedback, LoadGameFromSlotsPressed or recycleGameSlot uses them.
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_40", language);
            _menu.l_feedback1 = _stringValue.Value;

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_41", language);
            _menu.l_feedback2 = _stringValue.Value;

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_42", language);
            _menu.l_feedback3 = _stringValue.Value;

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_339", language);
            _menu.l_feedback4 = _stringValue.Value;

            // Quality options take entries UI_22 to UI_27 in order, filling option indices 0 to 5.
            bl_SingleSettingsBinding gameQualityBinding = gameQuality.GetComponent<bl_SingleSettingsBinding>();

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_22", language);
            gameQualityBinding.optionsNames[0] = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_23", language);
            gameQualityBinding.optionsNames[1] = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_24", language);
            gameQualityBinding.optionsNames[2] = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_25", language);
            gameQualityBinding.optionsNames[3] = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_26", language);
            gameQualityBinding.optionsNames[4] = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_27", language);
            gameQualityBinding.optionsNames[5] = _stringValue.Value;

            // Full-screen mode options take entries UI_30 to UI_33, filling indices 0 to 3.
            bl_SingleSettingsBinding fullScreenModeBinding = fullScreenMode.GetComponent<bl_SingleSettingsBinding>();

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_30", language);
            fullScreenModeBinding.optionsNames[0] = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_31", language);
            fullScreenModeBinding.optionsNames[1] = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_32", language);
            fullScreenModeBinding.optionsNames[2] = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_33", language);
            fullScreenModeBinding.optionsNames[3] = _stringValue.Value;

            // Audio options take entries UI_36 and UI_37, filling indices 0 and 1.
            bl_SingleSettingsBinding audioEnableBinding = audioEnable.GetComponent<bl_SingleSettingsBinding>();

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_36", language);
            audioEnableBinding.optionsNames[0] = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_37", language);
            audioEnableBinding.optionsNames[1] = _stringValue.Value;
        }

        /// <summary>
        /// Waits one second after the string database loads before the first refresh, so Start has
        /// already set _menu by the time it is used.
        /// </summary>
        private IEnumerator delayedInit()
        {
            yield return new WaitForSeconds(1f);
            refreshLocalization1();
        }
    }
}
