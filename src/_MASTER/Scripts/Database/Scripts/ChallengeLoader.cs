/*
 * Runs level progression for the current save slot. OnEnable subscribes to GameState's
 * database-loaded event. When that event fires, Initialize runs at most once per instance and
 * calls levelUpCheck, which reads the level, the slot and the slot's gameProgress from the two
 * Databox objects, sets up the UI for that level, and writes the next gameProgress value when the
 * level's goal is met. proceedButtonPressed then starts LoadScene, which turns gameProgress 2, 4
 * or 6 into level 1, 2 or 3, saves, and loads the matching cutscene.
 */
using Databox;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

namespace ChartUtil.Demo
{
    public class ChallengeLoader : MonoBehaviour
    {
        /// <summary>
        /// Table and entry keys for Databox lookups; the UI table is read with tgsData.language as
        /// the value name, so each entry holds one string per language.
        /// </summary>
        string uItableName = "UILocalizedStatic";
        string gameStateTableName = "GameState";
        string challengeSlotsTableName = "ChallengeBank";
        string globals = "globals";
        string language = "language";
        string leafPropertiesTableName = "LeafProperties";
        string gameDataTableName = "GameData";
        string runTimeData = "runtimeData";

        public TGSScriptableObjects tgsData;

        [Header("Databox")]
        public DataboxObject UILocalizedStatic;
        public DataboxObject GameState;
        public DataboxObject ChallengeBank;
        public DataboxObject LeafProperties;
        public DataboxObject GameData;
        public GameObject levelUpPanel;
        public GameObject ordersPanel;
        public GameObject challengeButtonPrefab;
        public GameObject[] teaCompoundUnlockables;
        public GameObject[] level1UnLockables;

        bool dataready;

        List<GameObject> buttoncache = new List<GameObject>();
        StringType _stringValue;
        FloatType _val;
        IntType _valI, _valI1;
        BoolType _valB, _valB1;
        string entryName;

        /// <summary>
        /// Both flavour arrays have 11 slots, and each index lines up with the flavour name at the
        /// same index in flavourName.
        /// </summary>
        float[] leafFlavour = new float[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
        float[] leafFlavourSelected = new float[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
        string[] flavourName = new string[] { "green", "floral", "fruit", "spice", "wood", "nuts", "cream", "mineral", "bitter", "umami", "sweet" };
        string leaf = "";


        public int[] noOfChallengePerLevel;
        public GameObject[] buttonParents;
        public GameObject[] levelCanvasGroups;
        public GameObject chemicalsButton;
        public GameObject cultivarsButton;

        Color _grey = new Color(0.5188679f, 0.5188679f, 0.5188679f);
        Color _golden = new Color(0.9882354f, 0.7960785f, 0f);

        public string prefixChallenge;
        public string prefixChallengeDetails;

        public TextMeshProUGUI challengeTitle;
        public TextMeshProUGUI challengeDetails;
        public RawImage challengeIcon;
        public TextMeshProUGUI leafType;
        public Image[] star;

        int _leafType;
        int _leafTypeSelected;
        int quality;
        int qualitySelected;


        public TextMeshProUGUI leafTypeSelected;
        public Image[] starSelected;

        public GameObject match, noMatch;

        IntType _level;
        int level;
        string buttonID;
        TextMeshProUGUI _text; Transform _child;
        GameObject createdButton;
        public Button compareButton;
        Button _button; CanvasGroup _canvasGroup;
        public GameObject details1, details0, detailsPicked1, detailsPicked0;
        public GameObject toolBox;

        float x;

        public Chart flavourChart;
        public Chart flavourSelectedChart;

        UIManager _UIManager;

        bool select1, select2;
        int selectedID;
        public TextMeshProUGUI _levelCurrentT, _levelBarT, _levelNextT, _levelCurrentDetailsT;
        public Slider _levelProgressBar;
        int valI;
        float val;

        public CanvasGroup automationPanel;
        public GameObject teaHouseClosed, teaHouseOpened;

        public GameObject shed;

        /// <summary>
        /// Caches UIManager and sfxPlay from this same GameObject; levelUpCheck and
        /// proceedButtonPressed use them, so both components must be on this object.
        /// </summary>
        void Start()
        {
            _UIManager = GetComponent<UIManager>();
            _sfxPlay = GetComponent<sfxPlay>();
        }

        /// <summary>
        /// Set by Initialize and never cleared here, so a second database-loaded event does not
        /// re-run level setup.
        /// </summary>
        bool flag;

        /// <summary>
        /// Hides the automation panel until levelUpCheck shows it. Only levels 1 to 3 make it
        /// visible, so at level 0 it stays hidden.
        /// </summary>
        void OnEnable()
        {
            // Check if databases loaded
            GameState.OnDatabaseLoaded += DatabaseLoaded;

            automationPanel.alpha = 0;
            automationPanel.interactable = false;
            automationPanel.blocksRaycasts = false;
        }

        /// <summary>
        /// Unsubscribing here pairs with the subscribe in OnEnable, so disabling and re-enabling
        /// the component never adds the handler twice.
        /// </summary>
        void OnDisable()
        {
            GameState.OnDatabaseLoaded -= DatabaseLoaded;
        }

        /// <summary>
        /// Records that the data is ready, then tries to initialize; tryInit does nothing unless
        /// both the ready flag is set and flag is still false.
        /// </summary>
        void DatabaseLoaded()
        {
            dataready = true;
            tryInit();
        }

        void tryInit()
        {
            if (dataready)
            {
                if (!flag)
                {
                    // Initialize
                    Initialize();

                }
            }
        }

        AsyncOperation asyncOperation;

        float _avgRating;
        int currentSlot;
        int gameProgress;

        /// <summary>
        /// Sets flag before anything else so that re-entry through tryInit is blocked. levelUpCheck
        /// reads currentSlot again itself, so the read here only seeds the field early.
        /// </summary>
        void Initialize()
        {
            flag = true;

            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
            currentSlot = _valI.Value;

            levelUpCheck();
        }

        public void RefreshAchievements(int ID)
        {
        }

        public Button fieldNotes;

        public TextMeshProUGUI processTitle;
        public CanvasGroup newLevelUnlocked;
        public GameObject lightSprite;

        public GameObject level1Unlocked;
        public GameObject level2Unlocked;
        public GameObject level3Unlocked;

        /// <summary>
        /// Money goal for leaving level 1. The progress bar divides targetMoney by it, so a
        /// targetMoney of 1000 gives a bar value of 0.25.
        /// </summary>
        public int level1Target = 4000;

        /// <summary>
        /// Reads the stored level and applies one case per level: text from the localized table,
        /// bar text and fill, button and panel states, and the holding-area slots. A case that sees
        /// its goal met writes a new gameProgress and opens the new-level panel. Level values
        /// outside 0 to 3 match no case and only reach the UIManager refresh at the end.
        /// </summary>
        public void levelUpCheck()
        {

            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
            level = _level.Value;

            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
            currentSlot = _valI.Value;

            // The progress key carries the slot number as a suffix, so slot 2 reads
            // "gameProgress2".
            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot);
            gameProgress = _valI.Value;
            // A progress of 100 or more forces level 3 and writes it back to GameState before the
            // switch, overriding the stored level.
            if (gameProgress >= 100)
            {
                GameState.SetData<IntType>(gameStateTableName, globals, "level", new IntType(3));
                level = 3;
            }


            Debug.Log("gameProgress" + gameProgress);

            Debug.Log("levelupCheck" + level);

            switch (level)
            {
                case 0:
                    entryName = "level0";
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    _levelCurrentT.text = _stringValue.Value;

                    entryName = "level1";
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    _levelNextT.text = _stringValue.Value;

                    entryName = "levelD0";
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    _levelCurrentDetailsT.text = _stringValue.Value;



                    // At level 0 the bar tracks orderNo and fills at four orders; for example,
                    // orderNo 2 gives a bar value of 0.5.
                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "orderNo");
                    valI = _valI.Value;
                    val = valI;

                    _levelBarT.text = "Order #" + valI;

                    Debug.Log("_levelBarT.textOrder #" + valI);





                    _levelProgressBar.value = val / 4;


                    _button = chemicalsButton.GetComponent<Button>();
                    _button.interactable = false;
                    _button = cultivarsButton.GetComponent<Button>();
                    _button.interactable = false;
                    toolBox.SetActive(false);

                    // Hides holding-area slots 35 through 59, which is 25 entries, so holdingArea
                    // needs at least 60 elements. Only level 3 turns them back on.
                    for (int i = 35; i <= 59; i++)
                    {
                        _UIManager.holdingArea[i].SetActive(false);
                    }


                    // Reads orderNo and the slot's progress fresh for the unlock test below.
                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "orderNo");
                    valI = _valI.Value;
                    _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot);
                    gameProgress = _valI.Value;

                    Debug.Log("orderNo" + _valI.Value);
                    Debug.Log("gameProgress" + gameProgress);

                    // Unlocks only once the order count exceeds four and progress is exactly 1;
                    // for example, orderNo 5 with progress 1 passes. Writing 2 means later calls
                    // fail the progress == 1 test, and LoadScene maps 2 to level 1.
                    if (valI > 4 && gameProgress == 1)
                    {
                        GameData.SetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot,new IntType(2));

                        // Turns off input on the listed canvas groups so that only the new-level
                        // panel can be used until proceedButtonPressed leaves the scene.
                        for (int i = 0; i < _lockTheseBeforeExit.Length; i++)
                        {
                            _lockTheseBeforeExit[i].interactable = false;
                            _lockTheseBeforeExit[i].blocksRaycasts = false;
                        }

                        newLevelUnlocked.alpha = 1;
                        newLevelUnlocked.interactable = true;
                        newLevelUnlocked.blocksRaycasts = true;
                        lightSprite.SetActive(true);
                        level1Unlocked.SetActive(true);
                        // In a non-demo build, the Steam achievement is set only if Steam reports
                        // it as not yet earned; the Achievement component on this object is then
                        // refreshed with index 2.
                        if (tgsData.demo == false)
                        {
                            bool achieved;
                            Steamworks.SteamUserStats.GetAchievement("level1", out achieved);
                            if (achieved == false)
                            {
                                Steamworks.SteamUserStats.SetAchievement("level1");
                                this.gameObject.GetComponent<Achievement>().RefreshAchievements(2);
                            }
                        }

                        fieldNotes.interactable = false;
                    }

                    break;

                case 1:

                    entryName = "level1";
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    _levelCurrentT.text = _stringValue.Value;

                    entryName = "level2";
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    _levelNextT.text = _stringValue.Value;

                    // The bar text first shows money, but it is overwritten below with
                    // targetMoney, so at level 1 both the label and the fill follow targetMoney.
                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                    valI = _valI.Value;

                    _levelBarT.text = "$ " + valI;
                    val = valI;

                    automationPanel.alpha = 1;
                    automationPanel.interactable = true;
                    automationPanel.blocksRaycasts = true;
                    ordersPanel.SetActive(true);
                    teaHouseClosed.SetActive(true);
                    teaHouseOpened.SetActive(false);
                    _button = chemicalsButton.GetComponent<Button>();
                    _button.interactable = false;
                    _button = cultivarsButton.GetComponent<Button>();
                    _button.interactable = true;
                    toolBox.SetActive(false);

                    // Level 1 and above hide every level1UnLockables object.
                    for (int i = 0; i < level1UnLockables.Length; i++)
                    {
                        level1UnLockables[i].SetActive(false);
                    }

                    for (int i = 35; i <= 59; i++)
                    {
                        _UIManager.holdingArea[i].SetActive(false);
                    }

                    _valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "targetMoney");
                    int _tTarget = _valI1.Value;
                    _levelProgressBar.value = (float)_tTarget / (float)level1Target;
                    _levelBarT.text = "$ " + _tTarget;
                    entryName = "levelD1";
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    _levelCurrentDetailsT.text = _stringValue.Value;

                    // When targetMoney reaches the goal, the goal is taken out of money with a
                    // floor of zero. For example, money 3000 against a goal of 4000 becomes 0, and
                    // money 5000 becomes 1000. The goal is also added to todayExpense, and
                    // progress 4 is written, which LoadScene maps to level 2.
                    if(_tTarget >= level1Target)
                    {
                        _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                        valI = Mathf.Max(0, _valI.Value - level1Target);
                        GameState.SetData<IntType>(gameStateTableName, globals, "money",new  IntType(valI));
                        tgsData.todayExpense += level1Target;
                        GameData.SetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot, new IntType(4));

                        for (int i = 0; i < _lockTheseBeforeExit.Length; i++)
                        {
                            _lockTheseBeforeExit[i].interactable = false;
                            _lockTheseBeforeExit[i].blocksRaycasts = false;
                        }

                        newLevelUnlocked.alpha = 1;
                        newLevelUnlocked.interactable = true;
                        newLevelUnlocked.blocksRaycasts = true;
                        lightSprite.SetActive(true);
                        level2Unlocked.SetActive(true);

                        if (tgsData.demo == false)
                        {
                            bool achieved;
                            Steamworks.SteamUserStats.GetAchievement("level2", out achieved);
                            if (achieved == false)
                            {
                                Steamworks.SteamUserStats.SetAchievement("level2");
                                // Same achievement pattern as level 0, using the "level2"
                                // achievement and refresh index 3.
                                this.gameObject.GetComponent<Achievement>().RefreshAchievements(3);
                            }
                        }

                    }

                    fieldNotes.interactable = false;
                    break;

                case 2:

                    entryName = "level2";
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    _levelCurrentT.text = _stringValue.Value;

                    entryName = "level3";
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    _levelNextT.text = _stringValue.Value;

                    entryName = "levelD2";
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    _levelCurrentDetailsT.text = _stringValue.Value;

                    automationPanel.alpha = 1;
                    automationPanel.interactable = true;
                    automationPanel.blocksRaycasts = true;

                    for (int i = 0; i < level1UnLockables.Length; i++)
                    {
                        level1UnLockables[i].SetActive(false);
                    }

                    for (int i = 0; i < teaCompoundUnlockables.Length; i++)
                    {
                        teaCompoundUnlockables[i].SetActive(false);
                    }

                    // Reads the stored rating totals; only avgRating drives the bar and the unlock
                    // test.
                    _val = GameState.GetData<FloatType>(gameStateTableName, globals, "totalRatingKgs");
                    totalRatingKgs = _val.Value;
                    _val = GameState.GetData<FloatType>(gameStateTableName, globals, "totalShippedKgs");
                    totalShippedKgs = _val.Value;
                    _val = GameState.GetData<FloatType>(gameStateTableName, globals, "avgRating");
                    _avgRating = _val.Value;

                    // The rating is rounded to two decimals for the label, so 1.456 shows as "1.46
                    // Stars". The fill is the rating halved, so 1.5 stars gives 0.75.
                    _levelBarT.text = System.Math.Round(_avgRating, 2).ToString() + " Stars";
                    _levelProgressBar.value = _avgRating / 2f;
                    _button = chemicalsButton.GetComponent<Button>();
                    _button.interactable = true;
                    _button = cultivarsButton.GetComponent<Button>();
                    _button.interactable = true;
                    ordersPanel.SetActive(true);
                    teaHouseClosed.SetActive(true);
                    teaHouseOpened.SetActive(false);
                    toolBox.SetActive(true);
                    processTitle.text = "Advanced Tea Cultivation and Processing Chart";

                    for (int i = 35; i <= 59; i++)
                    {
                        _UIManager.holdingArea[i].SetActive(false);
                    }

                    // An average rating of 2 or more writes progress 6, which LoadScene maps to
                    // level 3. This case opens the panel without locking the _lockTheseBeforeExit
                    // groups.
                    if (_avgRating >= 2)
                    {
                        GameData.SetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot, new IntType(6));
                        newLevelUnlocked.alpha = 1;
                        newLevelUnlocked.interactable = true;
                        newLevelUnlocked.blocksRaycasts = true;
                        lightSprite.SetActive(true);
                        level3Unlocked.SetActive(true);

                        if (tgsData.demo == false)
                        {
                            bool achieved;
                            Steamworks.SteamUserStats.GetAchievement("level3", out achieved);
                            if (achieved == false)
                            {
                                Steamworks.SteamUserStats.SetAchievement("level3");
                                this.gameObject.GetComponent<Achievement>().RefreshAchievements(4);
                            }
                        }

                    }

                    fieldNotes.interactable = false;
                    break;
 



                // Final level: the tea house opens, the orders and level-up panels close, all
                // tools are enabled, and the 25 holding-area slots from 35 to 59 are shown. No
                // further unlock is checked.
                case 3:

                    fieldNotes.interactable = true;

                    toolBox.SetActive(true);
                    levelUpPanel.SetActive(false);
                    ordersPanel.SetActive(false);
                    teaHouseClosed.SetActive(false);
                    teaHouseOpened.SetActive(true);
                    automationPanel.alpha = 1;
                    automationPanel.interactable = true;
                    automationPanel.blocksRaycasts = true;

                    for (int i = 0; i < level1UnLockables.Length; i++)
                    {
                        level1UnLockables[i].SetActive(false);
                    }

                    for (int i = 0; i < teaCompoundUnlockables.Length; i++)
                    {
                        teaCompoundUnlockables[i].SetActive(false);
                    }

                    _button = chemicalsButton.GetComponent<Button>();
                    _button.interactable = true;
                    _button = cultivarsButton.GetComponent<Button>();
                    _button.interactable = true;

                    processTitle.text = "Advanced Tea Cultivation and Processing Chart";

                    for (int i = 35; i <= 59; i++)
                    {
                        _UIManager.holdingArea[i].SetActive(true);



                    }

                    fieldNotes.interactable = true;
                    break;

            }
            // Runs after every case, so the UIManager updates its level display and stats even
            // when no case matched.
            _UIManager.levelUp();
            _UIManager.StatsRefresh();


        }

        /// <summary>
        /// Turns off the panel's input right away so that a second press cannot start another load
        /// while the coroutine is waiting.
        /// </summary>
        public void proceedButtonPressed()
        {
            _sfxPlay.sfxButton(1);
            newLevelUnlocked.interactable = false;
            newLevelUnlocked.blocksRaycasts = false;
           StartCoroutine(LoadScene(0));
            
        }

        /// <summary>
        /// Re-reads the slot and its progress after the delay. Progress 2, 4 and 6 each clear the
        /// slot's tutDone flag, set level 1, 2 or 3, and start loading the cutscene; every other
        /// listed value leaves state and asyncOperation unchanged.
        /// </summary>
        IEnumerator LoadScene(float delay)
        {
            yield return new WaitForSeconds(delay);

            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
            currentSlot = _valI.Value;

            _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot);
            gameProgress = _valI.Value;
            switch (gameProgress)
            {
                case 0:

                    break;

                case 1:

                    break;

                case 2:
                    GameData.SetData<BoolType>(gameDataTableName, runTimeData, "tutDone" + currentSlot, new BoolType(false));
                    GameState.SetData<IntType>(gameStateTableName, globals, "level", new IntType(1));
                    
                    asyncOperation = SceneManager.LoadSceneAsync("cutscene2");
                    break;


                case 3:

                    break;

                case 4:
                    GameData.SetData<BoolType>(gameDataTableName, runTimeData, "tutDone" + currentSlot, new BoolType(false));
                    GameState.SetData<IntType>(gameStateTableName, globals, "level", new IntType(2));
                    
                    asyncOperation = SceneManager.LoadSceneAsync("cutscene3");
                    
                    break;

                case 5:

                    break;

                case 6:
                    GameData.SetData<BoolType>(gameDataTableName, runTimeData, "tutDone" + currentSlot, new BoolType(false));
                    GameState.SetData<IntType>(gameStateTableName, globals, "level", new IntType(3));
                    
                    asyncOperation = SceneManager.LoadSceneAsync("cutscene4");
                    
                    break;

                
                case 7:

                    break;


                case 100:

                    break;
                
                case 101:

                    break;
            }

            // Saves after the level and tutDone writes, so the new state is on disk before the
            // scene changes.
            this.gameObject.GetComponent<DataboxSaver>().Savegame();
            // Scene activation is held first; Unity's async load stops reporting progress at 0.9
            // while activation is held, so reaching 0.9 means loading is done and activation can
            // be released.
            asyncOperation.allowSceneActivation = false;
            while (!asyncOperation.isDone)
            {
                if (asyncOperation.progress >= 0.9f)
                {
                    asyncOperation.allowSceneActivation = true;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Canvas groups whose input is turned off while a new-level panel is shown.
        /// </summary>
        public CanvasGroup[] _lockTheseBeforeExit;
        sfxPlay _sfxPlay;
        /// <summary>
        /// Filled only by the level 2 case in levelUpCheck.
        /// </summary>
        float totalRatingKgs;
        float totalShippedKgs;
    }
}
