/*
 * Drives the panels for buying a machine into a numbered factory slot and for tuning, starting,
 * stopping and selling it, reading and writing Databox tables for machine specs, slot state, game
 * globals, seasons and localized text. Once the GameState database raises its loaded event,
 * Initialize builds one button per machine, after which RefreshMachineInstall switches between
 * hidden, install and settings views. Most handlers share the slot key held in
 * currentlySelectedFactoryID, rebuilt from tgsData._currentlySelectedFactoryID as "slot" plus the
 * 1-based slot number, which also indexes _factorySlots at that number minus one. Slider changes
 * feed a set of curve formulas whose six results fill the impact chart and are stored back on the
 * slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Databox;
using Databox.Dictionary;
using System;

namespace ChartUtil.Demo
{
    // Machine install and settings panels for the factory slots
    public class MachineInstall : MonoBehaviour
    {
        //variables

        public TGSScriptableObjects tgsData;

        /// <summary>
        /// Table names passed to the Databox GetData, SetData and GetEntriesFromTable calls; each
        /// DataboxObject field below is queried with its matching name.
        /// </summary>
        string leafChemicalsStaticTableName = "LeafChemicalsStatic";
        string uItableName = "UILocalizedStatic";
        string gameStateTableName = "GameState";
        string machineTableName = "Machine";
        string factorySlotsTableName = "FactorySlots";
        /// <summary>
        /// Entry name inside the GameState table that holds shared values such as level, money and
        /// workers.
        /// </summary>
        string globals = "globals";
        string language = "language";//key
        string leafPropertiesTableName = "LeafProperties";
        string seasonsTableName = "Seasons";

        public int _currentlySelectedcloneID = 1;
        /// <summary>
        /// Machine buttons in creation order, so index i holds the button for machine(i+1);
        /// refreshLevels and RefreshMachineInstall rely on that order.
        /// </summary>
        public List<GameObject> buttoncache = new List<GameObject>();

        //editor variables
        [Header("Databox")]//*******************************************************************************Databox
        public DataboxObject UILocalizedStatic;
        public DataboxObject GameState;
        public DataboxObject Machine;
        public DataboxObject FactorySlots;
        public DataboxObject LeafProperties;
        public DataboxObject Seasons;
        public DataboxObject LeafChemicalsStatic;
        /// <summary>
        /// Seasons entry name read for tempH, tempL, humidity and cloudCover.
        /// </summary>
        string interpolate = "interpolate";

        //scripts
        sfxPlay _sfxPlay;

        //editor variables
        public GameObject machineInstallPanel;
        public GameObject machineSettingsPanel;
        public GameObject clockPanel;
        public GameObject controlPanel1;
        public GameObject controlPanel2;

        public TextMeshProUGUI panelName;

        /// <summary>
        /// Slot objects indexed by slot number minus one, so slot 1 is element 0.
        /// </summary>
        public GameObject[] _factorySlots;

        SpriteRenderer _sprite;

        /// <summary>
        /// Current slot key such as "slot3", shared between handlers; settings1PeakSlider and
        /// settings2PeakSlider use whatever key the last caller left here.
        /// </summary>
        string currentlySelectedFactoryID;

        CanvasGroup _canvasGroup;
        CanvasGroup _canvasGroup1;

        /// <summary>
        /// Reused holders for the latest Databox reads; each read overwrites them, so a value must
        /// be copied out before the next GetData that reuses the same holder.
        /// </summary>
        StringType _stringValue;

        FloatType _val;
        FloatType _val1;
        IntType _valI;
        IntType _valI1;
        BoolType _valB;
        BoolType _valB1;

        string entryName;
        string entryName1;

        string buttonID;
        /// <summary>
        /// X coordinate for every chart point added here; nothing in the class assigns it, so it
        /// stays 0.
        /// </summary>
        float x = 0;

        float _sliderImpact;
        float value;

        /// <summary>
        /// Machine number chosen in the install list; 0 means none, and RefreshMachineInstall then
        /// falls back to machine 1.
        /// </summary>
        int _currentlySelectedmachineID;

        /// <summary>
        /// Set by the database-loaded event; tryInit builds the buttons only when this is true.
        /// </summary>
        bool dataready;

        //Button Var

        [Header("Machine Buttons")]//*******************************************************************************Machine Buttons
        public int[] noOfmachineButtons;
        public GameObject[] buttonParents;
        public string[] machineNamePrefixes;
        public string[] machineDetailsPrefixes;

        public GameObject machineButtonPrefab;

        public GameObject machineTitle;
        public GameObject machineDetails;
        public GameObject machineIcon;

        public GameObject priceR;
        public GameObject priceR1;

        /// <summary>
        /// Five tea-type badges in the order white, green, oolong, black, puer, each shown by the
        /// matching Machine flag.
        /// </summary>
        public GameObject[] teaTypes;

        /// <summary>
        /// Localization key prefixes; appending a number from 1 to 6 gives each impact category's
        /// name or detail text.
        /// </summary>
        public string prefixMachineImpactName;
        public string prefixMachineImpactDetails;

        GameObject factoryMachine;

        float timerS;
        float timeL;

        float timeGauge;

        //factory Machine Setings chart Var

        [Header("Machine Settings")]//*******************************************************************************Machine Settings
        //panel1 fields
        public GameObject machineTitle1;
        public GameObject machineDetails1;
        public GameObject machineIcon1;

        public GameObject[] teaTypes1;


        //installer
        public Slider _slider;
        public TextMeshProUGUI sliderText;
        public TMP_InputField sliderInputField;
        public TextMeshProUGUI clock;
        public TextMeshProUGUI header;
        public TextMeshProUGUI body;
        public GameObject settings1Panel;
        public GameObject settings2Panel;
        public TextMeshProUGUI settings1Min;
        public TextMeshProUGUI settings1Max;
        public TextMeshProUGUI settings2Min;
        public TextMeshProUGUI settings2Max;
        public TextMeshProUGUI settings3Min;
        public TextMeshProUGUI settings3Max;
        public GameObject settings1Spacer;
        public GameObject settings2Spacer;
        public GameObject settings3Spacer;

        public int factorySlotID;
        /// <summary>
        /// Entry count of the LeafChemicalsStatic table, set in Start.
        /// </summary>
        int count;

        public Chart settings1;
        public Chart settings2;
        public Chart settings3;
        /// <summary>
        /// impactChart shows the impacts at the slot's stored slider values; installIpactChart
        /// shows the install preview at the machine's upper limits.
        /// </summary>
        public Chart impactChart;
        public Chart installIpactChart;
        public TextMeshProUGUI settings1Title;
        public TextMeshProUGUI settings2Title;
        public TextMeshProUGUI settings3Title;
        public TextMeshProUGUI settings1AttackSlider;
        public TextMeshProUGUI settings1PeakSliderText;
        public TextMeshProUGUI settings2AttackSlider;
        public TextMeshProUGUI settings2PeakSliderText;
        public TextMeshProUGUI settings3AttackSlider;
        /// <summary>
        /// settings1Slider2 and settings2Slider2 are the sliders whose values feed every impact
        /// formula.
        /// </summary>
        public Slider settings1Slider;
        public Slider settings1Slider2;
        public Slider settings2Slider;
        public Slider settings2Slider2;
        public Slider settings3Slider;
        public TMP_InputField Settings3Input;
        public TextMeshProUGUI startStopButtonTitle;

        int _factorySlotID;
        TextMeshProUGUI _text;
        Transform _child;
        GameObject createdButton;
        GameObject createdMachine;
        RectTransform _createdMachine;
        IntType _level;
        int level;
        TextMeshProUGUI _name;
        RawImage _machineIcon;
        UIManager _UIManager;
        LeafLoop _LeafLoop;
        SpriteRenderer _machineSprite;
        Image _img;

        bool flag;
        bool flag1;
        bool flag2;

        public TextMeshProUGUI setTimerText;
        public TextMeshProUGUI capacityInstallT;

        public TextMeshProUGUI capacityT;
        int capacity;
        /// <summary>
        /// Marks that Initialize has run, so further load events do not create a second set of
        /// buttons.
        /// </summary>
        bool flagX;

        Series s;

        public TextMeshProUGUI peak1;
        public TextMeshProUGUI peak2;

        public GameObject airflowRoot;
        public GameObject tempRoot;
        public GameObject humidityRoot;
        public GameObject cloudRoot;
        public GameObject cellDRoot;
        public GameObject protectRoot;
        public TextMeshProUGUI airflowRext;
        public TextMeshProUGUI tempText;
        public TextMeshProUGUI humidityText;
        public TextMeshProUGUI cloudText;
        public TextMeshProUGUI cellDText;
        public TextMeshProUGUI protectText;
        public TextMeshProUGUI clockD1;
        public TextMeshProUGUI clockD2;
        public TextMeshProUGUI clockD3;
        public TextMeshProUGUI clockD4;

        /// <summary>
        /// Mean of the season's high and low temperature rounded to one decimal, set by
        /// DisplayMachineSettings and read by control1, control2 and the impact formulas; a
        /// machine's temperature slider is never treated as below it.
        /// </summary>
        public float avgTemp;

        /// <summary>
        /// Caches sibling components and the LeafChemicalsStatic row count; UIManager, LeafLoop and
        /// sfxPlay are looked up on this same GameObject only.
        /// </summary>
        void Start()
        {//start----------------------------------------------------------------------------

            _UIManager = GetComponent<UIManager>();
            _LeafLoop = GetComponent<LeafLoop>();
            _sfxPlay = GetComponent<sfxPlay>();

            Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> database =
            LeafChemicalsStatic.GetEntriesFromTable(leafChemicalsStaticTableName);

            count = database.Count;
        }

        void OnEnable()
        {
            // Subscribes while enabled so the button list is built on the load event; OnDisable
            // removes the same handler so a disabled panel is not called.
            GameState.OnDatabaseLoaded += DatabaseLoaded;
        }

        void OnDisable()
        {
            GameState.OnDatabaseLoaded -= DatabaseLoaded;
        }

        /// <summary>
        /// Load event handler: records readiness, then builds the UI at most once through tryInit.
        /// </summary>
        void DatabaseLoaded()
        {
            dataready = true;
            tryInit();
        }

        private void tryInit()
        {
            if (dataready)
            {
                if (!flagX)
                    Initialize();
            }
        }

        /// <summary>
        /// Builds the machine buttons from the group counts and the current player level, then
        /// shows machine 1's details and reapplies the level and demo locks.
        /// </summary>
        void Initialize()
        {
            flagX = true;

            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
            level = _level.Value;

            //machine buttons

            int m = 1;

            // m numbers machines across all groups while j restarts per group: with counts
            // {2,3,...}, group 0 gets machine1 and machine2 named prefix0+1 and prefix0+2, and
            // group 1 gets machine3 to machine5 named prefix1+1 to prefix1+3.
            for (int i = 0; i <= 6; i++)
            {
                for (int j = 1; j <= noOfmachineButtons[i]; j++)
                {
                    // Entry key in the Machine table for this button; the same number is stored on
                    // the button's machineButton as its ID for click handling.
                    buttonID = "machine" + m.ToString();
                    createdButton = Instantiate(machineButtonPrefab, new Vector3(0, 0, 0), Quaternion.identity, buttonParents[i].transform);
                    createdButton.name = machineNamePrefixes[i] + j.ToString();
                    createdButton.GetComponent<machineButton>().ID = m;

                    //icon
                    Texture2D iconTexture = Machine.GetData<ResourceType>(machineTableName, buttonID, "icon").Load() as Texture2D;

                    // The prefab needs children named icon, Title, Price and level, with levelT
                    // under level, for these Find calls to succeed.
                    _child = createdButton.transform.Find("icon");
                    _machineIcon = _child.GetComponent<RawImage>();
                    _machineIcon.texture = iconTexture;

                    //machineName
                    entryName = machineNamePrefixes[i] + j.ToString();
                    // Localized name is keyed by group prefix plus index within the group, not by
                    // the global machine number.
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);

                    _child = createdButton.transform.Find("Title");
                    _text = _child.GetComponent<TextMeshProUGUI>();
                    _text.text = _stringValue.Value;

                    //price
                    _valI = Machine.GetData<IntType>(machineTableName, buttonID, "price");
                    _child = createdButton.transform.Find("Price");

                    _text = _child.GetComponent<TextMeshProUGUI>();
                    _text.text = "$" + _valI.Value.ToString();

                    _child = createdButton.transform.Find("level");

                    _valI = Machine.GetData<IntType>(machineTableName, buttonID, "level");

                    Button _button = createdButton.GetComponent<Button>();

                    // Unlocked when the player level reaches the machine's required level, e.g.
                    // level 4 unlocks a machine needing 4; otherwise the button is disabled and
                    // the level badge shows the UI_325 text followed by the required level.
                    if (level >= _valI.Value)
                    {
                        _button.interactable = true;
                        _child.gameObject.SetActive(false);
                    }
                    else
                    {
                        _child.gameObject.SetActive(true);
                        _button.interactable = false;

                        _child = _child.transform.Find("levelT");
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);

                        entryName = _stringValue.Value + " " + _valI.Value.ToString();
                        _name = _child.GetComponent<TextMeshProUGUI>();
                        _name.text = entryName;
                    }

                    m++;

                    // Added in m order, which is what lets refreshLevels map cache index i to
                    // machine(i+1).
                    buttoncache.Add(createdButton);
                }
            }

            // Preselects machine 1 so the details pane is filled right after building.
            _currentlySelectedmachineID = 1;
            DisplayMachineDetails("machine1");

            // Reapplies locks with the demo rule, which the loop above does not check.
            refreshLevels();
        }

        /// <summary>
        /// Switches panels by ID: 0 hides both and clears the machine choice, 1 shows the install
        /// list, 2 shows the settings for the slot; other IDs only refresh stats and store the
        /// slot. The slot number is written to tgsData first, so the methods called below build
        /// their slot keys from it.
        /// </summary>
        public void RefreshMachineInstall(int ID, int factorySlotID)
        {//RefreshFactoryMachine-------------------------------------------------------------------------------------

            flag = true;
            flag1 = true;

            _UIManager.StatsRefresh();

            tgsData._currentlySelectedFactoryID = factorySlotID;

            _canvasGroup = machineInstallPanel.GetComponent<CanvasGroup>();
            _canvasGroup1 = machineSettingsPanel.GetComponent<CanvasGroup>();

            if (ID == 0)
            {
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;

                _canvasGroup1.alpha = 0;
                _canvasGroup1.interactable = false;
                _canvasGroup1.blocksRaycasts = false;
                _currentlySelectedmachineID = 0;
            }

            if (ID == 1)
            {
                _canvasGroup1.alpha = 0;
                _canvasGroup1.interactable = false;
                _canvasGroup1.blocksRaycasts = false;

                _canvasGroup.alpha = 1;
                _canvasGroup.interactable = true;
                _canvasGroup.blocksRaycasts = true;

                // Keeps the previous choice if there is one; otherwise highlights the first cached
                // button's border and selects machine 1.
                if (_currentlySelectedmachineID > 0)
                    DisplayMachineDetails("machine" + _currentlySelectedmachineID.ToString());
                else
                {
                    if (buttoncache.Count > 0)
                    {
                        _child = buttoncache[0].transform.Find("border");
                        machineButton _machineButton = buttoncache[0].gameObject.GetComponent<machineButton>();

                        _child.gameObject.SetActive(true);
                    }

                    _currentlySelectedmachineID = 1;

                    DisplayMachineDetails("machine1");
                }
            }

            if (ID == 2)
            {
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;

                _canvasGroup1.alpha = 1;
                _canvasGroup1.interactable = true;
                _canvasGroup1.blocksRaycasts = true;

                // Settings are filled only for slots that own a machine; an empty slot leaves the
                // settings panel shown with its previous contents.
                _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, "slot" + factorySlotID.ToString(), "hasMachine");


                if (_valB.Value == true)
                {
                    // DisplayMachineSettings already ends with impactGraph; the call below
                    // recomputes it for the stored machine key.
                    DisplayMachineSettings(factorySlotID, true);

                    _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, "slot" + factorySlotID.ToString(), "machineID");

                    impactGraph(_stringValue.Value);
                }

            }
        }

        /// <summary>
        /// Fills the install pane for a Machine entry key such as machine3: icon, localized title
        /// and details text, price, tea badges and capacity, then the preview impact chart at the
        /// machine's upper slider limits.
        /// </summary>
        void DisplayMachineDetails(string machineID)
        {//diplayMachine Details -----------------------------------------------------------------------------
            //icon
            Texture2D iconTexture = Machine.GetData<ResourceType>(machineTableName, machineID, "icon").Load() as Texture2D;
            _machineIcon = machineIcon.GetComponent<RawImage>();
            _machineIcon.texture = iconTexture;

            //machineName
            _stringValue = Machine.GetData<StringType>(machineTableName, machineID, "title");
            entryName1 = _stringValue.Value;

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName1, tgsData.language);
            _text = machineTitle.GetComponent<TextMeshProUGUI>();
            _text.text = _stringValue.Value;

            //details
            entryName = entryName1 + "D";

            // Details text key is the title key with D appended, so a title key K gives KD.
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            _text = machineDetails.GetComponent<TextMeshProUGUI>();
            _text.text = _stringValue.Value;

            //price
            _valI = Machine.GetData<IntType>(machineTableName, machineID, "price");
            _text = priceR.GetComponent<TextMeshProUGUI>();
            _text.text = "$" + _valI.Value.ToString();


            //tea types

            //white
            _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pWhite");

            // Badges map one-to-one to teaTypes[0] to teaTypes[4]; all five elements must be
            // assigned.
            if (_valB.Value == true)
                teaTypes[0].SetActive(true);
            else
                teaTypes[0].SetActive(false);

            //green
            _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pGreen");

            if (_valB.Value == true)
                teaTypes[1].SetActive(true);
            else
                teaTypes[1].SetActive(false);

            //oolong
            _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pOolong");

            if (_valB.Value == true)
                teaTypes[2].SetActive(true);
            else
                teaTypes[2].SetActive(false);

            //black
            _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pBlack");

            if (_valB.Value == true)
                teaTypes[3].SetActive(true);
            else
                teaTypes[3].SetActive(false);

            //puer
            _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pPuer");

            if (_valB.Value == true)
                teaTypes[4].SetActive(true);
            else
                teaTypes[4].SetActive(false);

            //capacity
            _valI = Machine.GetData<IntType>(machineTableName, machineID, "capacity");
            // Capacity is shown as a whole number with a kg suffix, e.g. 50 gives "50 kg".
            capacityInstallT.text = _valI.Value.ToString() + " kg";


            // Also overwrites humidityText and protectText with values taken at the upper slider
            // limits.
            installImpactGraph(machineID);
        }

        /// <summary>
        /// Selects machine ID from the list: the border is shown only on the cached button whose
        /// machineButton.ID matches, then the details pane is rebuilt.
        /// </summary>
        public void MachineButtonClicked(int ID)
        {//machineButtonlClicked-------------------------------------------------------------------------------

            _sfxPlay.sfxButton(1);

            buttonID = "machine" + ID.ToString();

            _currentlySelectedmachineID = ID;

            for (int i = 0; i < buttoncache.Count; i++)
            {
                _child = buttoncache[i].transform.Find("border");
                machineButton _machineButton = buttoncache[i].gameObject.GetComponent<machineButton>();

                if (_machineButton.ID == ID)
                    _child.gameObject.SetActive(true);
                else
                    _child.gameObject.SetActive(false);
            }

            DisplayMachineDetails(buttonID);
        }

        /// <summary>
        /// Buys the selected machine into the selected slot when both numbers are above zero and
        /// money covers the price; a shortfall shows a warning and an unset slot or machine does
        /// nothing.
        /// </summary>
        public void MachineBuyButtonClicked()
        {//machineBuyButtonClicked-------------------------------------------------------------

            _sfxPlay.sfxButton(1);

            if (tgsData._currentlySelectedFactoryID > 0)
            {
                if (_currentlySelectedmachineID > 0)
                {
                    currentlySelectedFactoryID = "slot" + tgsData._currentlySelectedFactoryID.ToString();
                    buttonID = "machine" + _currentlySelectedmachineID.ToString();

                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                    int sum = _valI.Value;
                    _valI = Machine.GetData<IntType>(machineTableName, buttonID, "price");

                    // Equal money is enough: with 500 and a price of 500 the balance drops to 0.
                    // The price also adds to tgsData.todayExpense.
                    if (sum >= _valI.Value)
                    {

                        sum = sum - _valI.Value;
                        GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(sum));
                        tgsData.todayExpense = tgsData.todayExpense + _valI.Value;
                        // Slot record gets the machine key and hasMachine before
                        // RefreshMachineInstall(2) below reads them.
                        FactorySlots.SetData<StringType>(factorySlotsTableName, currentlySelectedFactoryID, "machineID", new StringType(buttonID));

                        FactorySlots.SetData<BoolType>(factorySlotsTableName, currentlySelectedFactoryID, "hasMachine", new BoolType(true));

                        // The machine prefab from the Machine table is placed under the slot's
                        // isoIconRoot and renamed machine; later lookups of isoIconRoot/machine
                        // depend on that name.
                        _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("isoIconRoot");
                        GameObject _gameObject = Machine.GetData<ResourceType>(machineTableName, buttonID, "prefab").Load() as GameObject;
                        createdMachine = Instantiate(_gameObject, new Vector3(0, 0, 0), Quaternion.identity, _child);
                        _createdMachine = createdMachine.GetComponent<RectTransform>();
                        _createdMachine.anchoredPosition = new Vector2(0, 0);
                        _createdMachine.name = "machine";

                        // Turns on the slot's kgs, beacon, beaconButton and time children, which
                        // selling turns off again.
                        _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("kgs");
                        _child.gameObject.SetActive(true);

                        _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("beacon");
                        _child.gameObject.SetActive(true);
                        _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("beaconButton");
                        _child.gameObject.SetActive(true);
                        _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("time");
                        _child.gameObject.SetActive(true);

                        // Both stored slider positions start at the machine's upper limits,
                        // settings1U and settings2U, the same values the install preview chart
                        // uses.
                        _val = Machine.GetData<FloatType>(machineTableName, buttonID, "settings1U");
                        FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "slider1", new FloatType(_val.Value));

                        _val = Machine.GetData<FloatType>(machineTableName, buttonID, "settings2U");
                        FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "slider2", new FloatType(_val.Value));

                        // Switches to the settings panel for the slot and moves the toolbox onto
                        // the slot's position.
                        RefreshMachineInstall(2, tgsData._currentlySelectedFactoryID);
                        _UIManager.toolBox.transform.position = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.position;
                        _UIManager.toolBox.SetActive(true);
                    }
                    else
                    {
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_329", tgsData.language);
                        _UIManager.warningMessage(_stringValue.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the settings panel from the slot's stored machine; the machine0 key written on
        /// sale makes it do nothing. inPlay controls whether the timer slider and inputs are loaded
        /// from the slot's timerSettings.
        /// </summary>
        public void DisplayMachineSettings(int factorySlotID, bool inPlay)//machineInstall Settings
        {
            currentlySelectedFactoryID = "slot" + factorySlotID.ToString();

            _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, currentlySelectedFactoryID, "machineID");
            string machineID = _stringValue.Value;


            if (machineID != "machine0")
            {
                // A running machine locks the clock and both control panels and gives the
                // start/stop button the UI_377 text; a stopped one unlocks them and uses UI_376.
                _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, currentlySelectedFactoryID, "machineOn");

                if (_valB.Value == true)
                {
                    _canvasGroup = clockPanel.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = false;
                    _canvasGroup = controlPanel1.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = false;
                    _canvasGroup = controlPanel2.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = false;

                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_377", tgsData.language);
                    startStopButtonTitle.text = _stringValue.Value;
                }
                else
                {
                    _canvasGroup = clockPanel.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = true;
                    _canvasGroup = controlPanel1.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = true;
                    _canvasGroup = controlPanel2.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = true;

                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_376", tgsData.language);
                    startStopButtonTitle.text = _stringValue.Value;
                }

                //price
                _valI = Machine.GetData<IntType>(machineTableName, machineID, "price");
                _text = priceR1.GetComponent<TextMeshProUGUI>();

                // Integer division gives the same amount machineSellButtonPressed refunds, so a
                // price of 125 shows $62.
                _text.text = "$" + (_valI.Value / 2).ToString();//it's half price if you sell then delete

                //icon
                Texture2D iconTexture = Machine.GetData<ResourceType>(machineTableName, machineID, "icon").Load() as Texture2D;
                _machineIcon = machineIcon1.GetComponent<RawImage>();
                _machineIcon.texture = iconTexture;

                //machineName
                _stringValue = Machine.GetData<StringType>(machineTableName, machineID, "title");
                entryName1 = _stringValue.Value;

                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName1, tgsData.language);
                _text = machineTitle1.GetComponent<TextMeshProUGUI>();
                _text.text = _stringValue.Value;

                //details
                entryName = entryName1 + "D";
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                _text = machineDetails1.GetComponent<TextMeshProUGUI>();
                _text.text = _stringValue.Value;

                //tea types //white
                _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pWhite");

                if (_valB.Value == true)
                    teaTypes1[0].SetActive(true);
                else
                    teaTypes1[0].SetActive(false);

                //green
                _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pGreen");

                if (_valB.Value == true)
                    teaTypes1[1].SetActive(true);
                else
                    teaTypes1[1].SetActive(false);

                //oolong
                _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pOolong");

                if (_valB.Value == true)
                    teaTypes1[2].SetActive(true);
                else
                    teaTypes1[2].SetActive(false);

                //black
                _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pBlack");

                if (_valB.Value == true)
                    teaTypes1[3].SetActive(true);
                else
                    teaTypes1[3].SetActive(false);

                //puer
                _valB = Machine.GetData<BoolType>(machineTableName, machineID, "pPuer");

                if (_valB.Value == true)
                    teaTypes1[4].SetActive(true);
                else
                    teaTypes1[4].SetActive(false);

                //capacity
                _valI = Machine.GetData<IntType>(machineTableName, machineID, "capacity");
                capacityT.text = _valI.Value.ToString() + " kg";


                if (inPlay)
                {
                    //timer slider value
                    _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timerSettings");//get value
                    _slider.SetValueWithoutNotify(_valI.Value);//set value without interaction
                    setTimerText.text = _valI.Value.ToString();
                    sliderInputField.text = _valI.Value.ToString();
                }

                // sliderNos above 1 enables both settings panels; any other value, including 0,
                // enables only the first.
                _valI = Machine.GetData<IntType>(machineTableName, machineID, "sliderNos");
                int sliderNos = _valI.Value;

                settings1Panel.SetActive(false);
                settings2Panel.SetActive(false);
                settings1Spacer.SetActive(false);
                settings2Spacer.SetActive(false);
                settings3Spacer.SetActive(false);

                //settings1 slider base settings
                settings1Slider2.maxValue = 1000;
                settings1Slider2.minValue = 0;

                //settings2 slider base
                settings2Slider2.maxValue = 1000;
                settings2Slider2.minValue = 0;

                // get avg temp
                _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "tempH");
                float maxT = _val.Value;
                _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "tempL");
                float minT = _val1.Value;

                avgTemp = (maxT + minT) / 2;

                avgTemp = (float)Math.Round(avgTemp, 1);

                if (sliderNos > 1)
                {// sliderNo is 2
                    //activate panels
                    settings1Panel.SetActive(true);
                    settings2Panel.SetActive(true);
                    settings3Spacer.SetActive(true);

                    //set panel title
                    _stringValue = Machine.GetData<StringType>(machineTableName, machineID, "settings1Name");

                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, _stringValue.Value, tgsData.language);
                    settings1Title.text = _stringValue.Value;

                    //set panel title
                    _stringValue = Machine.GetData<StringType>(machineTableName, machineID, "settings2Name");

                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, _stringValue.Value, tgsData.language);
                    settings2Title.text = _stringValue.Value;

                    control1(machineID);
                    control2(machineID);
                }
                else
                {// sliderNo is 1
                    //activate panels
                    settings1Panel.SetActive(true);
                    settings2Spacer.SetActive(true);
                    settings3Spacer.SetActive(true);

                    //set panel title
                    _stringValue = Machine.GetData<StringType>(machineTableName, machineID, "settings1Name");

                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, _stringValue.Value, tgsData.language);
                    settings1Title.text = _stringValue.Value;

                    control1(machineID);
                }

                // The clock shows the remaining time, not the set time.
                _valI1 = FactorySlots.GetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timeLeft");
                entryName = timeconvert(_valI1.Value);
                clock.text = entryName;

                UpdateTimerGauge();

                // Recalculates the six impact values from the slider positions just loaded and
                // stores them on the slot.
                impactGraph(machineID);
                //=-------------------------------------------------------------------------------------

                //guages
                // avg air speed
                _val = Machine.GetData<FloatType>(machineTableName, machineID, "airFlowStatic");
                // Airflow gauge appears only for machines with a positive static airflow, shown in
                // CFM.
                if (_val.Value > 0)
                {

                    airflowRext.text = _val.Value.ToString() + " CFM";
                    airflowRoot.SetActive(true);
                }
                else
                    airflowRoot.SetActive(false);

                // avg temp
                tempText.text = avgTemp.ToString() + " °C";
                tempRoot.SetActive(true);

                //humidity
                double rh = Math.Round(relativeHumidity(settings1Slider2.value, settings2Slider2.value, machineID) * 100, 1);

                humidityText.text = rh.ToString() + " %";

                //cloud cover
                _valB = Machine.GetData<BoolType>(machineTableName, machineID, "uvDamage");

                // Cloud cover appears only for machines flagged uvDamage, the same machines for
                // which uvDamage() reads cloud cover.
                if (_valB.Value == true)
                {
                    _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "cloudCover");
                    cloudText.text = _val.Value.ToString() + " %";
                    cloudRoot.SetActive(true);
                }
                else
                    cloudRoot.SetActive(false);

                //protection
                _valI = Machine.GetData<IntType>(machineTableName, machineID, "protectionSlider");

                // Protection gauge appears only when protectionSlider is positive, although
                // protection() also returns a value for mode 0.
                if (_valI.Value > 0)
                {
                    protectText.text = Math.Round(protection(settings1Slider2.value, settings2Slider2.value, machineID), 1).ToString() + " %";
                    protectRoot.SetActive(true);
                }
                else
                    protectRoot.SetActive(false);

                cellDRoot.SetActive(false);
            }
        }

        /// <summary>
        /// Loads the slot's slider1 into the first settings slider and chart: label unit from
        /// settings1P, maximum from settings1U, minimum from settings1L, raised to avgTemp when the
        /// machine's tempSlider is 1. Example: avgTemp 22.5 and settings1L 10 make the minimum
        /// 22.5.
        /// </summary>
        void control1(string machineID)
        {
            _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "slider1");
            // SetValueWithoutNotify keeps the slider's change callbacks from firing while the
            // panel loads.
            settings1Slider2.SetValueWithoutNotify(_val.Value);

            double v = Math.Round(_val.Value, 1);
            settings1PeakSliderText.text = v.ToString();//peakSlider text

            _stringValue = Machine.GetData<StringType>(machineTableName, machineID, "settings1P");
            string unit = _stringValue.Value;

            // Chart labels show the value followed by the unit, so a unit U gives the format
            // "{data.value} U".
            settings1.chartOptions.label.format = "{data.value} " + _stringValue.Value;

            peak1.text = settings1Title.text + " " + unit;

            _val = Machine.GetData<FloatType>(machineTableName, machineID, "settings1U");
            settings1Slider2.maxValue = _val.Value;
            settings1.chartOptions.yAxis.max = _val.Value;

            settings1Max.text = _val.Value.ToString();

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "tempSlider");

            if (_valI.Value == 1)//temp varies in whole year
            {
                _val = Machine.GetData<FloatType>(machineTableName, machineID, "settings1L");
                settings1Slider2.minValue = Math.Max(avgTemp, _val.Value);
                settings1.chartOptions.yAxis.min = Math.Max(avgTemp, _val.Value);

                settings1Min.text = Math.Max(avgTemp, _val.Value).ToString();
            }
            else
            {
                _val = Machine.GetData<FloatType>(machineTableName, machineID, "settings1L");
                settings1Slider2.minValue = _val.Value;
                settings1.chartOptions.yAxis.min = _val.Value;

                settings1Min.text = _val.Value.ToString();
            }

            _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "slider1");

            // The chart holds a single point at the stored value; clearing first keeps repeated
            // loads from adding points.
            s = settings1.chartData.series[0];
            s.data.Clear();
            s.data.Add(new Data(_val.Value, x, true));

            settings1.UpdateChart();
        }

        /// <summary>
        /// Counterpart of control1 for slider2, using settings2P, settings2U and settings2L and
        /// raising the minimum to avgTemp when tempSlider is 2.
        /// </summary>
        void control2(string machineID)
        {
            _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "slider2");
            settings2Slider2.SetValueWithoutNotify(_val.Value);

            double v = Math.Round(_val.Value, 1);
            settings2PeakSliderText.text = v.ToString();//peakSlider text

            _stringValue = Machine.GetData<StringType>(machineTableName, machineID, "settings2P");
            string unit = _stringValue.Value;

            settings2.chartOptions.label.format = "{data.value} " + _stringValue.Value;

            peak2.text = settings2Title.text + " " + unit;

            _val = Machine.GetData<FloatType>(machineTableName, machineID, "settings2U");
            settings2Slider2.maxValue = _val.Value;
            settings2.chartOptions.yAxis.max = _val.Value;

            settings2Max.text = _val.Value.ToString();

            _val = Machine.GetData<FloatType>(machineTableName, machineID, "settings2L");
            settings2Slider2.minValue = _val.Value;
            settings2.chartOptions.yAxis.min = _val.Value;

            settings2Min.text = _val.Value.ToString();

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "tempSlider");

            if (_valI.Value == 2)//temp varies in whole year
            {
                _val = Machine.GetData<FloatType>(machineTableName, machineID, "settings2L");
                settings2Slider2.minValue = Math.Max(avgTemp, _val.Value);
                settings2.chartOptions.yAxis.min = Math.Max(avgTemp, _val.Value);

                settings2Min.text = Math.Max(avgTemp, _val.Value).ToString();
            }
            else
            {
                _val = Machine.GetData<FloatType>(machineTableName, machineID, "settings2L");
                settings2Slider2.minValue = _val.Value;
                settings2.chartOptions.yAxis.min = _val.Value;

                settings2Min.text = _val.Value.ToString();
            }

            _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "slider2");

            s = settings2.chartData.series[0];
            s.data.Clear();
            s.data.Add(new Data(_val.Value, x, true));

            settings2.UpdateChart();
        }

        /// <summary>
        /// Adds addTime seconds, negative to subtract, to the slot's remaining time, clamps to 0 to
        /// 3600 and stores the result as both timerSettings and timeLeft. With 3550 left and +60
        /// the result is 3600, shown as 60:00.
        /// </summary>
        public void timerButtonInput(int addTime)
        {//timer Buttons

            currentlySelectedFactoryID = "slot" + tgsData._currentlySelectedFactoryID.ToString();

            _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timeLeft");
            int t = _valI.Value + addTime;
            t = Mathf.Clamp(t, 0, 3600);

            entryName = timeconvert(t);
            clock.text = entryName;

            FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timerSettings", new IntType(t));
            FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timeLeft", new IntType(t));

            _slider.SetValueWithoutNotify(t);
            setTimerText.text = t.ToString();
            sliderInputField.text = t.ToString();

            UpdateTimerGauge();
        }

        /// <summary>
        /// Formats seconds as mm:ss and also writes the four digit labels. 125 gives 2 minutes and
        /// 5 seconds, padded to "02:05", so clockD1 to clockD4 show 0, 2, 0, 5.
        /// </summary>
        string timeconvert(int secs)
        {//int to time(string)

            int minutes = secs / 60;
            secs = secs - minutes * 60;

            string seconds = secs.ToString();

            // Padding gives each part two characters for the Substring calls; a minute count of
            // 100 or more, from 6000 seconds, has three digits and only the first two reach the
            // labels.
            if (seconds.Length < 2)
            {
                seconds = "0" + seconds;
            }

            string _mins = minutes.ToString();

            if (_mins.Length < 2)
            {
                _mins = "0" + _mins;
            }

            string time = _mins + ":" + seconds;

            clockD1.text = _mins.Substring(0, 1);
            clockD2.text = _mins.Substring(1, 1);
            clockD3.text = seconds.Substring(0, 1);
            clockD4.text = seconds.Substring(1, 1);

            return time;
        }

        /// <summary>
        /// Applies the typed timer value: non-numeric text returns with no change, numbers are
        /// clamped to 0 to 3600, and the input field keeps the text as typed.
        /// </summary>
        public void timerSliderInput()
        {//NumberSliderInputChange
            currentlySelectedFactoryID = "slot" + tgsData._currentlySelectedFactoryID.ToString();

            int f;
            if (!Int32.TryParse(sliderInputField.text, out f))
                return;
            f = Mathf.Clamp(f, 0, 3600);

            entryName = timeconvert(f);
            clock.text = entryName;

            FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timerSettings", new IntType(f));
            FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timeLeft", new IntType(f));

            _slider.SetValueWithoutNotify(f);
            setTimerText.text = f.ToString();

            UpdateTimerGauge();
        }

        /// <summary>
        /// Slider change: the label always follows the slider, but the slot's times are only
        /// written while the machine is off.
        /// </summary>
        public void timerSlider()
        {//NumberSliderChange

            int f = (int)_slider.value;
            setTimerText.text = f.ToString();

            currentlySelectedFactoryID = "slot" + tgsData._currentlySelectedFactoryID.ToString();

            _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, currentlySelectedFactoryID, "machineOn");
            if (_valB.Value == false)//no change while machine occupied
            {
                entryName = timeconvert(f);
                clock.text = entryName;

                FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timerSettings", new IntType(f));
                FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timeLeft", new IntType(f));
                UpdateTimerGauge();
            }
        }

        /// <summary>
        /// Stores the first slider's value as the slot's slider1, redraws its one-point chart and
        /// recomputes all impact values, using the slot key left in currentlySelectedFactoryID by
        /// the last display or timer call.
        /// </summary>
        public void settings1PeakSlider()
        {//control1PeakSliderInputChange
         //normal

            double v = Math.Round(settings1Slider2.value, 1);
            settings1PeakSliderText.text = v.ToString();

            FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "slider1", new FloatType(settings1Slider2.value));

            _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, currentlySelectedFactoryID, "machineID");

            s = settings1.chartData.series[0];

            s.data.Clear();
            s.data.Add(new Data(settings1Slider2.value, x, true));

            settings1.UpdateChart();

            impactGraph(_stringValue.Value);
        }

        /// <summary>
        /// Counterpart of settings1PeakSlider for slider2.
        /// </summary>
        public void settings2PeakSlider()
        {//control2PeakSliderInputChange
         //normal

            double v = Math.Round(settings2Slider2.value, 1);
            settings2PeakSliderText.text = v.ToString();

            FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "slider2", new FloatType(settings2Slider2.value));

            _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, currentlySelectedFactoryID, "machineID");

            s = settings2.chartData.series[0];

            s.data.Clear();
            s.data.Add(new Data(settings2Slider2.value, x, true));

            settings2.UpdateChart();

            impactGraph(_stringValue.Value);
        }

        /// <summary>
        /// Restarts the countdown: timeLeft is set back to the stored timerSettings, so 600 set and
        /// 137 left returns to 600, shown as 10:00.
        /// </summary>
        public void timerReset()
        {//Timer Reset
            currentlySelectedFactoryID = "slot" + tgsData._currentlySelectedFactoryID.ToString();

            _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timerSettings");

            entryName = timeconvert(_valI.Value);
            clock.text = entryName;

            FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timeLeft", new IntType(_valI.Value));

            UpdateTimerGauge();
        }

        /// <summary>
        /// Selects slot ID, opens its settings panel, then toggles its machine as the start/stop
        /// button would; the settings refresh comes first so the panel shows the slot being
        /// toggled.
        /// </summary>
        public void BeaconPressed(int ID)
        {//BeaconPressed
            _sfxPlay.sfxButton(1);

            tgsData._currentlySelectedFactoryID = ID;
            RefreshMachineInstall(2, tgsData._currentlySelectedFactoryID);

            startStopButtonPressed();
        }

        /// <summary>
        /// Same as BeaconPressed for the slot already selected.
        /// </summary>
        public void BeaconPressedFromToolbox()
        {//BeaconPressed from toolbox
            RefreshMachineInstall(2, tgsData._currentlySelectedFactoryID);

            startStopButtonPressed();
        }

        /// <summary>
        /// Toggles the selected slot's machine. Stopping returns a worker; starting needs a visible
        /// Leaf child or a positive sourceFromID plus at least one free worker, and takes that
        /// worker. With neither leaf nor source, a picked item only shows the slot's Leaf child and
        /// the machine stays off.
        /// </summary>
        public void startStopButtonPressed()
        {//StartStopButtonPressed
            _sfxPlay.sfxButton(1);

            currentlySelectedFactoryID = "slot" + tgsData._currentlySelectedFactoryID.ToString();

            int id = tgsData._currentlySelectedFactoryID;

            _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, currentlySelectedFactoryID, "machineOn");

            // Check if the id is within the bounds of the array
            if (id - 1 < _factorySlots.Length)
            {
                // The slot's HoldingAreaSelectButton mirrors the stored machineOn flag; both are
                // written together below.
                HoldingAreaSelectButton _HoldingAreaSelectButton = _factorySlots[id - 1].GetComponent<HoldingAreaSelectButton>();

                if (_valB.Value == true)
                {

                    _child = _factorySlots[id - 1].transform.Find("beacon");
                    _sprite = _child.GetComponent<SpriteRenderer>();
                    _sprite.color = Color.red;

                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_376", tgsData.language);
                    startStopButtonTitle.text = _stringValue.Value;

                    FactorySlots.SetData<BoolType>(factorySlotsTableName, currentlySelectedFactoryID, "machineOn", new BoolType(false));
                    _HoldingAreaSelectButton.machineOn = false;

                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                    int _workers = _valI.Value;
                    _workers++;

                    GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));

                    // Machine animator gets the full trigger on stop; starting uses anim or
                    // standby depending on whether LeafLoop is playing.
                    _child = _factorySlots[id - 1].transform.Find("isoIconRoot/machine");
                    Animator _animator = _child.GetComponent<Animator>();
                    _animator.SetTrigger("full");

                    _canvasGroup = clockPanel.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = true;

                    _canvasGroup = controlPanel1.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = true;

                    _canvasGroup = controlPanel2.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = true;

                    _UIManager.StatsRefresh();
                }
                else
                {
                    _child = _factorySlots[id - 1].transform.Find("Leaf");

                    bool hasLeaf = _child.gameObject.activeSelf;

                    _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "sourceFromID");

                    // Either a leaf already on the slot or a positive sourceFromID counts as input
                    // for starting.
                    if (hasLeaf || (_valI.Value > 0))
                    {
                        _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                        int _workers = _valI.Value;
                        // Workers is a shared pool in the GameState globals: starting with 1
                        // leaves 0, and a further start on any slot shows a warning until a
                        // machine stops.
                        if (_workers >= 1)
                        {
                            //deduct worker
                            _workers--;
                            GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));

                            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_377", tgsData.language);
                            startStopButtonTitle.text = _stringValue.Value;

                            _child = _factorySlots[id - 1].transform.Find("beacon");
                            _sprite = _child.GetComponent<SpriteRenderer>();
                            _sprite.color = Color.green;

                            FactorySlots.SetData<BoolType>(factorySlotsTableName, currentlySelectedFactoryID, "machineOn", new BoolType(true));
                            _HoldingAreaSelectButton.machineOn = true;

                            _UIManager.StatsRefresh();

                            _child = _factorySlots[id - 1].transform.Find("isoIconRoot/machine");
                            Animator _animator = _child.GetComponent<Animator>();

                            if (_LeafLoop.playing)
                                _animator.SetTrigger("anim");
                            else
                                _animator.SetTrigger("standby");
                        }
                        else
                        {
                            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_330", tgsData.language);
                            _UIManager.warningMessage(_stringValue.Value);
                        }
                    }
                    else
                    {
                        if (_UIManager.picked)
                        {
                            _child = _factorySlots[id - 1].transform.Find("Leaf");
                            _child.gameObject.SetActive(true);
                        }
                        else
                        {
                            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_337", tgsData.language);
                            _UIManager.warningMessage(_stringValue.Value);
                        }
                    }

                    // Panel interactivity follows the slot's resulting on/off state, so a failed
                    // start leaves the controls usable.
                    _canvasGroup = clockPanel.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = !_HoldingAreaSelectButton.machineOn;

                    _canvasGroup = controlPanel1.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = !_HoldingAreaSelectButton.machineOn;

                    _canvasGroup = controlPanel2.GetComponent<CanvasGroup>();
                    _canvasGroup.interactable = !_HoldingAreaSelectButton.machineOn;

                    currentlySelectedFactoryID = "slot" + tgsData._currentlySelectedFactoryID.ToString();
                }
            }
        }

        /// <summary>
        /// Stops slot _factID without checking its current state: beacon red, machineOn false, one
        /// worker returned, animator idle and controls unlocked. Precondition: the slot is running,
        /// since a worker is added whatever its state.
        /// </summary>
        public void StoppedOnDragOut(int _factID)
        {
            string _slot = "slot" + _factID.ToString();

            HoldingAreaSelectButton _HoldingAreaSelectButton = _factorySlots[_factID - 1].GetComponent<HoldingAreaSelectButton>();

            _child = _factorySlots[_factID - 1].transform.Find("beacon");
            _sprite = _child.GetComponent<SpriteRenderer>();
            _sprite.color = Color.red;

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_376", tgsData.language);
            startStopButtonTitle.text = _stringValue.Value;

            FactorySlots.SetData<BoolType>(factorySlotsTableName, _slot, "machineOn", new BoolType(false));
            _HoldingAreaSelectButton.machineOn = false;

            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
            int _workers = _valI.Value;
            _workers++;

            GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));

            _child = _factorySlots[_factID - 1].transform.Find("isoIconRoot/machine");
            Animator _animator = _child.GetComponent<Animator>();
            _animator.SetTrigger("idle");

            _canvasGroup = clockPanel.GetComponent<CanvasGroup>();
            _canvasGroup.interactable = true;

            _canvasGroup = controlPanel1.GetComponent<CanvasGroup>();
            _canvasGroup.interactable = true;

            _canvasGroup = controlPanel2.GetComponent<CanvasGroup>();
            _canvasGroup.interactable = true;

            _UIManager.StatsRefresh();
        }

        /// <summary>
        /// Sells the selected slot's machine when it is stopped; a running machine only gets a
        /// warning. Half the price, by integer division, goes to money and todayIncome, then the
        /// slot record, visuals, leaf entry and any deliveries into the slot are reset and the
        /// install panel is shown.
        /// </summary>
        public void machineSellButtonPressed()
        {//machineSellButtonPressed

            _sfxPlay.sfxButton(5);

            currentlySelectedFactoryID = "slot" + tgsData._currentlySelectedFactoryID.ToString();
            _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, currentlySelectedFactoryID, "machineOn");

            if (_valB.Value == false)
            {
                _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, currentlySelectedFactoryID, "machineID");
                _valI = Machine.GetData<IntType>(machineTableName, _stringValue.Value, "price");

                int sum = _valI.Value / 2;

                _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                int newbalance = _valI.Value;

                newbalance = newbalance + sum;
                GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(newbalance));

                tgsData.todayIncome = tgsData.todayIncome + sum;

                // Resets the slot record: no machine, off, machine key machine0 which
                // DisplayMachineSettings treats as empty, both timers 0 and all stored settings 0.
                FactorySlots.SetData<BoolType>(factorySlotsTableName, currentlySelectedFactoryID, "hasMachine", new BoolType(false));
                FactorySlots.SetData<BoolType>(factorySlotsTableName, currentlySelectedFactoryID, "machineOn", new BoolType(false));
                FactorySlots.SetData<StringType>(factorySlotsTableName, currentlySelectedFactoryID, "machineID", new StringType("machine0"));

                FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timerSettings", new IntType(0));
                FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timeLeft", new IntType(0));

                FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "settings1Attack", new FloatType(0.0f));
                FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "settings1", new FloatType(0.0f));
                FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "settings2Attack", new FloatType(0.0f));
                FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "settings2", new FloatType(0.0f));
                FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "settings3Attack", new FloatType(0.0f));
                FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "settings3", new FloatType(0.0f));

                //clear machine
                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("isoIconRoot");
                _child = _child.Find("machine");
                Destroy(_child.gameObject);

                //clear leaf 
                _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, currentlySelectedFactoryID, "leafCollectionID");

                // leafCollection0 marks no collection; any other ID has its LeafProperties row
                // removed before the slot is pointed back at leafCollection0.
                if (!_stringValue.Value.Equals("leafCollection0"))
                {
                    LeafProperties.RemoveEntry(leafPropertiesTableName, _stringValue.Value);
                }

                FactorySlots.SetData<StringType>(factorySlotsTableName, currentlySelectedFactoryID, "leafCollectionID", new StringType("leafCollection0"));

                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("Leaf");
                _child.gameObject.SetActive(false);
                // Clears the global leaf selection as well.
                tgsData._currentlySelectedLeafID = 0;

                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("Select");
                _child.gameObject.SetActive(false);

                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("kgs");
                _child.gameObject.SetActive(false);

                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("beacon");
                _child.gameObject.SetActive(false);
                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("beaconButton");
                _child.gameObject.SetActive(false);

                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("coin");
                _child.gameObject.SetActive(false);
                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("time");
                _child.gameObject.SetActive(false);

                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("isoIconRoot/machine");
                Destroy(_child.gameObject);

                _child = _factorySlots[tgsData._currentlySelectedFactoryID - 1].transform.Find("Line");
                LineRenderer _lineRenderer = _child.gameObject.GetComponent<LineRenderer>();

                // Zero positions removes the slot's drawn delivery line.
                _lineRenderer.positionCount = 0;

                FactorySlots.SetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "deliverToSlotID", new IntType(0));

                //clear all deliveries to this factory
                for (int i = 0; i < _UIManager.holdingArea.Length; i++)
                {
                    HoldingAreaSelectButton _HoldingAreaSelectButton = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();

                    if (_HoldingAreaSelectButton.factory == true)
                    {
                        string _slot = "slot" + _HoldingAreaSelectButton.factorySlotID.ToString();

                        _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, _slot, "deliverToSlotID");
                        int deliverID = _valI.Value;

                        if (tgsData._currentlySelectedFactoryID == deliverID)
                        {

                            FactorySlots.SetData<IntType>(factorySlotsTableName, _slot, "deliverToSlotID", new IntType(0));//change it to no delivery

                            _child = _UIManager.holdingArea[i].transform.Find("Line");
                            LineRenderer _lineRenderer1 = _child.gameObject.GetComponent<LineRenderer>();

                            _lineRenderer1.positionCount = 0;
                        }
                    }
                }

                // Shows the install list for the same slot, so another machine can be bought
                // there.
                RefreshMachineInstall(1, tgsData._currentlySelectedFactoryID);

                _UIManager.toolBox.SetActive(false);
            }
            else
            {
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_338", tgsData.language);
                _UIManager.warningMessage(_stringValue.Value);
            }

        }
        //######################################################################################################
        public void UpdateTimerGauge()
        {
            _factorySlotID = tgsData._currentlySelectedFactoryID;
            currentlySelectedFactoryID = "slot" + _factorySlotID.ToString();

            _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timerSettings");
            _valI1 = FactorySlots.GetData<IntType>(factorySlotsTableName, currentlySelectedFactoryID, "timeLeft");

            _child = _factorySlots[_factorySlotID - 1].transform.Find("time");

            if (_child != null)
                _child.gameObject.GetComponent<TextMeshPro>().text = _valI1.Value.ToString();
        }

        /// <summary>
        /// Recomputes the six impact values for machineID from the current slider positions and
        /// avgTemp, in the order of the six category names: uvDamage, moistureLoss, evaporation,
        /// cellDamage, oxidation, denature. Each value is drawn and also stored on the slot, so the
        /// two orders must stay aligned. Header and body reset to category 1.
        /// </summary>
        void impactGraph(string machineID)
        {//normolise peak values

            entryName = prefixMachineImpactName + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header.text = _stringValue.Value;

            entryName = prefixMachineImpactDetails + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body.text = _stringValue.Value;

            Series s = impactChart.chartData.series[0];

            // Categories are rebuilt from keys prefix+1 to prefix+6 on every call, in the same
            // list instance the chart holds.
            List<string> c = impactChart.chartData.categories;
            c.Clear();

            s.data.Clear();

            for (int i = 0; i < 6; i++)
            {
                entryName = prefixMachineImpactName + (i + 1).ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                c.Add(_stringValue.Value);
            }

            impactChart.chartData.categories = c;
            //uvDamage
            _factorySlotID = tgsData._currentlySelectedFactoryID;
            // The slot key comes from tgsData here, not from the caller.
            currentlySelectedFactoryID = "slot" + _factorySlotID.ToString();
            float _uvDamage = uvDamage(machineID);
            s.data.Add(new Data(_uvDamage, x, true));

            FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "uvDamage", new FloatType(_uvDamage));

            //humidity
            float _humidity = relativeHumidity(settings1Slider2.value, settings2Slider2.value, machineID);
            double rh = Math.Round(_humidity * 100, 1);
            humidityText.text = rh.ToString() + " %";

            //moistureLoss
            float _moistureLoss = moistureLoss(settings1Slider2.value, settings2Slider2.value, machineID, _humidity);
            s.data.Add(new Data(_moistureLoss, x, true));

            FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "moistureLoss", new FloatType(_moistureLoss));

            //protection
            double protectionET = Math.Round(protection(settings1Slider2.value, settings2Slider2.value, machineID), 1);
            protectText.text = protectionET.ToString() + " %";

            //evaporation
            float _evaporation = evaporation(settings1Slider2.value, settings2Slider2.value, machineID);

            s.data.Add(new Data(_evaporation, x, true));

            FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "evaporation", new FloatType(_evaporation));

            //cellDamage
            float _cellDamage = cellDamage(settings1Slider2.value, settings2Slider2.value, machineID);

            s.data.Add(new Data(_cellDamage, x, true));

            FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "cellDamage", new FloatType(_cellDamage));

            //oxidation
            float _oxidation = oxidation(settings1Slider2.value, settings2Slider2.value, machineID);

            s.data.Add(new Data(_oxidation, x, true));

            // Stored under the field name eOxidation.
            FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "eOxidation", new FloatType(_oxidation));

            //denature
            float _denature = deEnzyming(settings1Slider2.value, settings2Slider2.value, machineID);

            s.data.Add(new Data(_denature, x, true));

            FactorySlots.SetData<FloatType>(factorySlotsTableName, currentlySelectedFactoryID, "denature", new FloatType(_denature));

            impactChart.UpdateChart();
        }

        /// <summary>
        /// Preview version of impactGraph for the install pane: the same six values in the same
        /// order, but taken at the machine's upper limits settings1U and settings2U and not stored
        /// on any slot. It uses avgTemp as last set by DisplayMachineSettings.
        /// </summary>
        void installImpactGraph(string machineID)
        {//normolise peak values

            Series s = installIpactChart.chartData.series[0];

            List<string> c = installIpactChart.chartData.categories;
            c.Clear();

            s.data.Clear();

            for (int i = 0; i < 6; i++)
            {
                entryName = prefixMachineImpactName + (i + 1).ToString();

                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                c.Add(_stringValue.Value);
            }

            installIpactChart.chartData.categories = c;

            _val = Machine.GetData<FloatType>(machineTableName, machineID, "settings1U");
            _val1 = Machine.GetData<FloatType>(machineTableName, machineID, "settings2U");
            float s1 = _val.Value;
            float s2 = _val1.Value;

            //uvDamage
            float _uvDamage = uvDamage(machineID);
            s.data.Add(new Data(_uvDamage, x, true));

            //humidity
            float _humidity = relativeHumidity(s1, s2, machineID);
            double rh = Math.Round(_humidity * 100, 1);
            humidityText.text = rh.ToString() + " %";

            //moistureLoss
            float _moistureLoss = moistureLoss(s1, s2, machineID, _humidity);
            s.data.Add(new Data(_moistureLoss, x, true));

            //protection
            double protectionET = Math.Round(protection(s1, s2, machineID), 1);
            protectText.text = protectionET.ToString() + " %";

            //evaporation
            float _evaporation = evaporation(s1, s2, machineID);

            s.data.Add(new Data(_evaporation, x, true));

            //cellDamage
            float _cellDamage = cellDamage(s1, s2, machineID);

            s.data.Add(new Data(_cellDamage, x, true));

            //oxidation
            float _oxidation = oxidation(s1, s2, machineID);

            s.data.Add(new Data(_oxidation, x, true));

            //denature
            float _denature = deEnzyming(s1, s2, machineID);

            s.data.Add(new Data(_denature, x, true));

            installIpactChart.UpdateChart();
        }

        /// <summary>
        /// Returns relative humidity as a fraction by humiditySlider mode: 0 uses the season's
        /// humidity percent times 0.01; 1 rescales that by exp(17.625b/(243.04+b)) /
        /// exp(17.625a/(243.04+a)) with b the avgTemp and a the machine temperature; 2 returns
        /// humidityStatic unscaled. Other modes give 0, and results below 0 become 0.
        /// </summary>
        float relativeHumidity(float slider1, float slider2, string machineID)
        {
            float a = 0;
            float b = 0;
            float rH = 0;

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "humiditySlider");

            switch (_valI.Value)
            {
                case 0://default

                    _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "humidity");
                    rH = _val.Value * 0.01f;
                    break;

                // Example: avgTemp 20, slider temperature 60 and 60 % season humidity give
                // exponents 1.340 and 3.490, a ratio of about 0.117 and rH about 0.070, so a
                // hotter machine lowers humidity.
                case 1://temp var

                    _valI = Machine.GetData<IntType>(machineTableName, machineID, "tempSlider");

                    switch (_valI.Value)
                    {
                        case 0://default
                            a = avgTemp;
                            break;

                        // Temperature from a slider is never below avgTemp, matching the slider
                        // minimums set in control1 and control2.
                        case 1://slider1
                            a = Math.Max(avgTemp, slider1);
                            break;

                        case 2://slider2
                            a = Math.Max(avgTemp, slider2);
                            break;
                    }

                    b = avgTemp;

                    _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "humidity");
                    float rH1 = _val.Value * 0.01f;

                    float wVap = 17.625f * (b / (243.04f + b));
                    float mVap = 17.625f * (a / (243.04f + a));

                    rH = rH1 * (float)Math.Exp(wVap) / (float)Math.Exp(mVap);

                    break;

                case 2://static
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "humidityStatic");
                    rH = _val.Value;
                    break;
            }

            return Mathf.Max(0, rH);
        }

        /// <summary>
        /// Returns 0 unless the machine is flagged uvDamage; otherwise maps clear sky, 1 -
        /// cloudCover/100, onto 0 to 0.1 with exponent 1.5. At 40 % cloud: 0.6^1.5 × 0.1 ≈ 0.046;
        /// at 0 % cloud it is 0.1.
        /// </summary>
        float uvDamage(string machineID)
        {//uv damage
            float coefficient = 0;

            _valB = Machine.GetData<BoolType>(machineTableName, machineID, "uvDamage");

            if (_valB.Value == true)
            {
                _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "cloudCover");
                float c = _val.Value;

                coefficient = reinterpolate(0, 0.1f, 1.5f, 1, (1 - c * 0.01f));
            }

            return Mathf.Max(0, coefficient);
        }

        /// <summary>
        /// Product of a temperature term (0 to 3, exponent 0.75, capped at 400), an airflow term
        /// (0.3 to 1, exponent 0.5, capped at 200) and sqrt(1 - rHumidity). Example: avgTemp 20
        /// gives 3 × 0.05^0.75 ≈ 0.317, static airflow 100 gives 0.3 + 0.7 × 0.707 ≈ 0.795, rH 0.6
        /// gives 0.632, so the result is about 0.159.
        /// </summary>
        float moistureLoss(float slider1, float slider2, string machineID, float rHumidity)
        {//moisture Loss
            float temp = 0;
            float v = 0;
            float min = 0;
            float max = 3;
            float minA = 0.75f;
            float maxA = 400;
            float minV = 0.3f;
            float maxV = 1f;
            float minA1 = 0.5f;
            float maxA1 = 200;

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "tempSlider");

            // tempSlider picks the temperature source: 0 avgTemp, 1 slider1, 2 slider2, each
            // slider floored at avgTemp; any other value leaves the term 0, which zeroes the
            // result.
            switch (_valI.Value)
            {
                case 0://default
                    temp = reinterpolate(min, max, minA, maxA, avgTemp);
                    break;

                case 1://installer1
                    temp = reinterpolate(min, max, minA, maxA, Mathf.Max(avgTemp, slider1));
                    break;

                case 2://installer2
                    temp = reinterpolate(min, max, minA, maxA, Mathf.Max(avgTemp, slider2));
                    break;
            }

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "airflowSlider");

            // airflowSlider picks the airflow: 0 the machine's airFlowStatic, 1 slider1, 2
            // slider2; any other value zeroes the result.
            switch (_valI.Value)
            {
                case 0://default
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "airFlowStatic");
                    v = reinterpolate(minV, maxV, minA1, maxA1, _val.Value);
                    break;

                case 1://installer1
                    v = reinterpolate(minV, maxV, minA1, maxA1, slider1);
                    break;

                case 2://installer2
                    v = reinterpolate(minV, maxV, minA1, maxA1, slider2);
                    break;
            }

            return Mathf.Max(0, temp * v * Mathf.Sqrt(1 - rHumidity));
        }

        /// <summary>
        /// protectionSlider 0 returns protectionStatic, while 1 or 2 scale it by the chosen slider,
        /// e.g. slider1 50 and static 0.4 give 20. Other modes give 0 and negatives become 0.
        /// </summary>
        float protection(float slider1, float slider2, string machineID)
        {//protection
            float protection = 0;

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "protectionSlider");

            switch (_valI.Value)
            {
                case 0://default
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "protectionStatic");
                    protection = _val.Value;
                    break;

                case 1://installer1
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "protectionStatic");
                    protection = (slider1 * _val.Value);
                    break;

                case 2://installer2
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "protectionStatic");
                    protection = slider2 * _val.Value;
                    break;
            }

            return Mathf.Max(0, protection);
        }

        /// <summary>
        /// Temperature term runs from -0.015 to 0.3 with exponent 2 over 0 to 150, times an airflow
        /// term from 0.75 to 1 with exponent 0.2 over 0 to 200. Below a temperature of about 32.7
        /// the first term is negative and the result clamps to 0; at 20 it is -0.015 + 0.315 ×
        /// 0.0178 ≈ -0.0094, giving 0.
        /// </summary>
        float evaporation(float slider1, float slider2, string machineID)
        {//loss of total moisture

            float temp = 0;
            float v = 0;
            float min = -0.015f;
            float max = 0.3f;
            float minA = 2;
            float maxA = 150;
            float minV = 0.75f;
            float maxV = 1f;
            float minA1 = 0.2f;
            float maxA1 = 200;
            float prot = 0;

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "tempSlider");

            switch (_valI.Value)
            {
                case 0://default
                    temp = reinterpolate(min, max, minA, maxA, avgTemp);
                    break;

                case 1://installer1
                    temp = reinterpolate(min, max, minA, maxA, Mathf.Max(avgTemp, slider1));
                    break;

                case 2://installer2
                    temp = reinterpolate(min, max, minA, maxA, Mathf.Max(avgTemp, slider2));
                    break;
            }

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "airflowSlider");

            switch (_valI.Value)
            {
                case 0://default
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "airFlowStatic");
                    v = reinterpolate(minV, maxV, minA1, maxA1, _val.Value);
                    break;

                case 1://installer1
                    v = reinterpolate(minV, maxV, minA1, maxA1, slider1);
                    break;

                case 2://installer2
                    v = reinterpolate(minV, maxV, minA1, maxA1, slider2);
                    break;
            }

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "protectionSlider");

            switch (_valI.Value)
            {
                case 0://default
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "protectionStatic");
                    prot = _val.Value;
                    break;

                case 1://installer1
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "protectionStatic");
                    prot = _val.Value;
                    break;

                case 2://installer2
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "protectionStatic");
                    prot = _val.Value;
                    break;
            }

            return Mathf.Max(0, temp * v);
        }

        /// <summary>
        /// damageSlider 0 gives 0; 1 or 2 give a slider term from 0 to 0.5 (exponent 0.4, capped at
        /// 50) plus cellDamageMachineOffset; 3 gives the offset alone. Example: slider1 25 gives
        /// 0.5 × 0.5^0.4 ≈ 0.379 plus the offset. The offset is added after the clamp, so a
        /// negative offset can make the result negative.
        /// </summary>
        float cellDamage(float slider1, float slider2, string machineID)
        {//cell damage
            float or = 0;
            float a = 0;
            float min = 0;
            float max = 0.5f;
            float minA = 0.4f;
            float maxA = 50;

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "damageSlider");


            switch (_valI.Value)
            {
                case 0://default
                    a = 0;
                    or = 0;
                    break;

                case 1://installer1
                    a = reinterpolate(min, max, minA, maxA, slider1);
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "cellDamageMachineOffset");
                    or = _val.Value;
                    break;

                case 2://installer2
                    a = reinterpolate(min, max, minA, maxA, slider2);
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "cellDamageMachineOffset");
                    or = _val.Value;
                    break;

                case 3://static
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "cellDamageMachineOffset");
                    or = _val.Value;
                    break;
            }

            return (Mathf.Max(0, a) + or);
        }

        /// <summary>
        /// Temperature term is linear from 0 to 1 over 0 to 150 (exponent 1), times an airflow term
        /// from 0 to 1 with exponent 0.75 over 0 to 200. Example: temperature 75 and airflow 200
        /// give 0.5 × 1 = 0.5. An unmatched tempSlider or airflowSlider mode yields 0.
        /// </summary>
        float oxidation(float slider1, float slider2, string machineID)
        {//oxidation rate
            float ox = 0;
            float v = 0;
            float min = 0;
            float max = 1;
            float minA = 1;
            float maxA = 150;
            float minV = 0;
            float maxV = 1f;
            float minA1 = 0.75f;
            float maxA1 = 200;

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "tempSlider");

            switch (_valI.Value)
            {
                case 0://default
                    ox = reinterpolate(min, max, minA, maxA, avgTemp);
                    break;

                case 1://installer1
                    ox = reinterpolate(min, max, minA, maxA, Mathf.Max(avgTemp, slider1));
                    break;

                case 2://installer2
                    ox = reinterpolate(min, max, minA, maxA, Mathf.Max(avgTemp, slider2));
                    break;
            }

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "airflowSlider");

            switch (_valI.Value)
            {
                case 0://default
                    _val = Machine.GetData<FloatType>(machineTableName, machineID, "airFlowStatic");
                    v = reinterpolate(minV, maxV, minA1, maxA1, _val.Value);
                    break;

                case 1://installer1
                    v = reinterpolate(minV, maxV, minA1, maxA1, slider1);
                    break;

                case 2://installer2
                    v = reinterpolate(minV, maxV, minA1, maxA1, slider2);
                    break;
            }
            return Mathf.Max(0, ox * v);
        }

        /// <summary>
        /// Depends on temperature alone, mapped from -1.2 to 1 with exponent 0.8 over 0 to 200, so
        /// it stays 0 below about 93.8 and reaches 1 at 200; at 100 it is 2.2 × 0.5^0.8 - 1.2 ≈
        /// 0.063.
        /// </summary>
        float deEnzyming(float slider1, float slider2, string machineID)
        {//de-enzyming
            float enz = 0;
            float min = -1.2f;
            float max = 1;
            float minA = 0.8f;
            float maxA = 200;

            _valI = Machine.GetData<IntType>(machineTableName, machineID, "tempSlider");

            switch (_valI.Value)
            {
                case 0://default
                    enz = reinterpolate(min, max, minA, maxA, avgTemp);
                    break;

                case 1://installer1
                    enz = reinterpolate(min, max, minA, maxA, Mathf.Max(avgTemp, slider1));
                    break;

                case 2://installer2
                    enz = reinterpolate(min, max, minA, maxA, Mathf.Max(avgTemp, slider2));
                    break;
            }

            return Mathf.Max(0, enz);
        }

        /// <summary>
        /// Chart click handler: the category index is 0-based while the text keys are 1-based, so
        /// clicking the first bar shows prefix+1. seriesIndex is not read.
        /// </summary>
        public void OnItemImpactChart1Click(int cateIndex, int seriesIndex)
        {//impact chart-------------------------------------------------------------------------------
            entryName = prefixMachineImpactName + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header.text = _stringValue.Value;

            entryName = prefixMachineImpactDetails + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body.text = _stringValue.Value;
        }

        /// <summary>
        /// Reapplies button locks for the current level: in demo mode machines without the demo
        /// flag are locked with the UI_518 text first, otherwise the same level rule as Initialize
        /// applies. Buttons are matched to machine(i+1) by cache position.
        /// </summary>
        public void refreshLevels()
        {
            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
            level = _level.Value;

            for (int i = 0; i < buttoncache.Count; i++)
            {
                buttonID = "machine" + (i + 1).ToString();

                Button _button = buttoncache[i].GetComponent<Button>();

                _child = buttoncache[i].transform.Find("level");

                _valI = Machine.GetData<IntType>(machineTableName, buttonID, "level");
                _valB = Machine.GetData<BoolType>(machineTableName, buttonID, "demo");
                bool isDemoMachine = _valB.Value;

                if (tgsData.demo == true && isDemoMachine == false)
                {
                    _child.gameObject.SetActive(true);
                    _button.interactable = false;

                    _child = _child.transform.Find("levelT");
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_518", tgsData.language);// Demo Limitations

                    entryName = _stringValue.Value;
                    _name = _child.GetComponent<TextMeshProUGUI>();
                    _name.text = entryName;
                }
                else if (level >= _valI.Value)
                {
                    _button.interactable = true;
                    _child.gameObject.SetActive(false);
                }
                else
                {
                    _child.gameObject.SetActive(true);
                    _button.interactable = false;

                    _child = _child.transform.Find("levelT");
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);

                    entryName = _stringValue.Value + " " + _valI.Value.ToString();
                    _name = _child.GetComponent<TextMeshProUGUI>();
                    _name.text = entryName;
                }
            }
        }

        /// <summary>
        /// Curve used by the impact formulas: value is capped at valueScale, divided by it, raised
        /// to exponent and mapped onto min..max. With min 0, max 3, exponent 0.75, valueScale 400
        /// and value 20: (20/400)^0.75 ≈ 0.106, so the result is about 0.317; values at or above
        /// 400 give 3.
        /// </summary>
        float reinterpolate(float min, float max, float exponent, float valueScale, float value)
        {//interpolate Exponent
        //y = y1 + (Min(x,N) / N)^A * (y2 - y1)
            return (float)(min + (max - min) * (Math.Pow(Mathf.Min(value, valueScale) / valueScale, exponent)));
        }

        /// <summary>
        /// Linear map of value from from1..to1 onto from2..to2 with no clamping: Remap(5, 0, 10,
        /// 100, 200) is 150 and Remap(15, 0, 10, 100, 200) is 250.
        /// </summary>
        public float Remap(float value, float from1, float to1, float from2, float to2)
        {//interpolate Linear
            return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
        }
    }
}
