/*
 * Runs the tea-plucking panel. It reads plant, land, clone, season and plucking-instrument rows
 * from Databox objects and shows them in two charts and a set of leaf toggles. It writes the
 * chosen leaf flags, instrument, rest days and busy state back into PlantProperties, and charges
 * or refunds money and workers in GameState. Setup waits for GameState's OnDatabaseLoaded event;
 * Initialize then builds one button per instrument entry, once per component. RefreshPlucking
 * opens the panel for tgsData._currentlySelectedLandID. The toggle handlers write flags and call
 * DisplayChemicalCompounds, which recomputes the charts and the yield. CalculateYield can start
 * plucking by itself through AutomaticallySchdeule. Scratch fields such as _valI, _valB, _val,
 * farmID and entryName are shared and overwritten by nearly every method.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Databox;
using Databox.Dictionary;
using UnityEngine.UI;
using UnityEngine.Serialization;
using TMPro;
using Steamworks;

namespace ChartUtil.Demo
{
    /// <summary>
    /// Needs UIManager, PlantManage, DayProgress and sfxPlay components on the same GameObject,
    /// because Start fetches them with GetComponent and later methods call them without null
    /// checks. All farm-specific work targets tgsData._currentlySelectedLandID, and a land and its
    /// farm share the same number, so land 3 is read from row "land3" of LandProperties and row
    /// "farm3" of PlantProperties.
    /// </summary>
    public class Plucking : MonoBehaviour 
    {
        /// <summary>
        /// Shared settings object. It supplies the UI language used as the column key for every
        /// localized string, the selected land ID, the demo flag checked in refreshLevels, and the
        /// todayExpense counter that start and refund paths adjust by each instrument's price.
        /// </summary>
        public TGSScriptableObjects tgsData;

        // Database
        [Header("Databox")]
        public DataboxObject UILocalizedStatic;
        /// <summary>
        /// Each DataboxObject in this block is read through the table-name string of the same topic
        /// declared below. A typo in either the object assignment or the table name makes every
        /// GetData call for that table fail at runtime.
        /// </summary>
        public DataboxObject LeafCompoundStatic;
        public DataboxObject LeafChemicalsStatic;
        /// <summary>
        /// Besides holding the global level, money, workers and kgsDivider values, this object
        /// raises OnDatabaseLoaded. That event is the only trigger for Initialize in this class.
        /// </summary>
        public DataboxObject GameState;
        public DataboxObject CloneProperties;
        public DataboxObject PlantProperties;
        public DataboxObject LandProperties;
        public DataboxObject PlantManagement;
        public DataboxObject PluckingManagement;
        public DataboxObject Seasons;

        private string uItableName = "UILocalizedStatic";
        private string leafCompoundStaticTableName = "LeafCompoundsStatic";
        private string leafChemicalsStaticTableName = "LeafChemicalsStatic";
        private string landPropertiesTableName = "LandProperties";
        private string gameStateTableName = "GameState";
        private string clonePropertiesTableName = "CloneProperties";
        private string plantPropertiesTableName = "PlantProperties";
        private string pluckingTableName = "PluckingManagement";
        private string plantManageTableName = "PlantManagement";
        /// <summary>
        /// Row key in the GameState table that holds the global "level", "money", "workers" and
        /// "kgsDivider" columns read by this class.
        /// </summary>
        private string globals = "globals";
        private string language = "language";
        private string seasonsTableName = "Seasons";
        /// <summary>
        /// Ten compound columns in a fixed order. Index i is also the chart category, the
        /// LeafCompoundStatic row "compound" + (i + 1), and slot i in the arrays returned by
        /// terroirCalc and precursorCalc. Reordering this array without matching the compoundN rows
        /// and the precursorCalc blocks would mislabel chart points.
        /// </summary>
        private string[] compoundName = new string[] { "enzymes", "flavonols", "aminoAcids", "carotenoids", "trichomes", "caffeine", "theanine", "chloroplast", "violaxanthin", "isoprenes" };
        /// <summary>
        /// The six per-farm boolean columns that mark which leaf positions are plucked.
        /// StartStopPluckButtonPressed loops over them to clear every flag when plucking stops. The
        /// same six keys are written one by one in writePluck, writePluck2Group and writePluckAll.
        /// </summary>
        private string[] pluckTypeKgs = new string[] { "bud", "firstLeaf", "2ndLeaf", "3rdLeaf", "motherLeaf", "fishLeaf" };
        /// <summary>
        /// Instrument number, 1-based, used to build "pluckInstrument" + ID keys for price,
        /// workerReq, yield and grouping. The start and stop paths charge and refund by this value.
        /// Refunds match the original charge only if this still equals the instrument stored when
        /// plucking began; RefreshPlucking restores it from the farm's pluckInstrumentID when
        /// plucking is active.
        /// </summary>
        private int _currentlySelectedPluckingID = 1;
        /// <summary>
        /// Instantiated instrument buttons in creation order. Index i corresponds to row
        /// "pluckInstrument" + (i + 1), which refreshLevels and the altitude check in
        /// RefreshPlucking rely on when they rebuild the key from the loop index.
        /// </summary>
        public List<GameObject> buttoncache = new List<GameObject>();
        /// <summary>
        /// Scratch holders for Databox reads. They are reused across methods, so each method must
        /// re-read a value rather than trust one left over from an earlier call.
        /// </summary>
        private StringType _stringValue;
        private TextMeshProUGUI _name;
        private StringType _stringValue1;
        private FloatType _val;
        private FloatType _val1;
        private IntType _valI;
        private IntType _valI1;
        private FloatType _wt;
        private BoolType _valB;
        private BoolType _valB1;
        private string entryName;
        private int val;
        private string buttonID;
        /// <summary>
        /// Row key in the Seasons table. Its columns are compound name + "M1", for example
        /// "caffeineM1", and supply the season series and the season multiplier in precursorCalc.
        /// </summary>
        private string interpolate = "interpolate";
        /// <summary>
        /// Stays at 0 and is passed as the second argument to every chart Data point, so each
        /// series entry is placed by its list position.
        /// </summary>
        float x = 0.0f;
        float value = 0.0f;
        float leafWt;
        float compound;

        // GameState
        bool dataready;
        /// <summary>
        /// _level and level both hold the GameState level read in Initialize and refreshLevels. An
        /// instrument button unlocks when level is at least the instrument's "level" column.
        /// </summary>
        int _level;
        int level;
        bool _checked = false;
        string[] flavour;
        int _money;
        int _workers;

        float budKgs;
        float firstLeafKgs;
        float secondLeafKgs;
        float thirdLeafKgs;
        float motherLeafKgs;
        float fishLeafKgs;

        // UILocalized
        [Header("UI")]
        public TextMeshProUGUI cultivar;
        public TextMeshProUGUI age;
        public TextMeshProUGUI priceR;
        public TextMeshProUGUI kgsR;
        public TextMeshProUGUI workers;
        public TextMeshProUGUI chemicalsChartHeader;
        public TextMeshProUGUI chemicalsChartBody;
        public TextMeshProUGUI pluckingInstrumentHeader;
        public TextMeshProUGUI pluckingInstrumentBody;
        public TextMeshProUGUI leafTypesHeader;
        public TextMeshProUGUI leafTypesBody;
        public TextMeshProUGUI startStopPluck;
        public GameObject startStopPluckButton;
        /// <summary>
        /// Localized-key prefixes. A 1-based index is appended directly, so
        /// prefixPluckingInstrument + 2 looks up the entry named prefix + "2" in UILocalizedStatic
        /// for the current language.
        /// </summary>
        public string prefixLeafCompundLegends;
        public string prefixleafCompoundDetails;
        public string prefixPluckingInstrument;
        public string prefixPluckingInstrumentDetails;
        public string prefixLeafType;
        public string prefixLeafTypeDetails;
        public string prefixPlantManageLeavesLegends;
        /// <summary>
        /// Overwritten in Initialize with the number of rows in the PluckingManagement table. The
        /// border-highlight loops assume pluckingButtonsParent has at least this many children, in
        /// the same order the buttons were created.
        /// </summary>
        public int noOfButtons;
        public GameObject buttonPrefab;
        public GameObject pluckingButtonsParent;
        /// <summary>
        /// Three containers, one per instrument grouping value (1, 2 or 3). The code shows exactly
        /// one at a time: individual leaf toggles for 1, two group toggles for 2, one all-leaves
        /// toggle for 3.
        /// </summary>
        public GameObject groupingCheckbox1;
        public GameObject groupingCheckbox2;
        public GameObject groupingCheckbox3;
        /// <summary>
        /// Individual leaf toggles used with grouping 1. writePluck copies them into the six leaf
        /// flags, and readPluck copies the flags back into them.
        /// </summary>
        public Toggle budsCheckBox;
        public Toggle firstleafCheckBox;
        public Toggle secondleafCheckBox;
        public Toggle thirdleafCheckBox;
        public Toggle fishleafCheckBox;
        public Toggle motherleafCheckBox;
        /// <summary>
        /// Group toggles. group1CheckBox controls bud, firstLeaf and 2ndLeaf together,
        /// group2CheckBox controls 3rdLeaf, motherLeaf and fishLeaf, and groupAllCheckBox controls
        /// all six.
        /// </summary>
        public Toggle group1CheckBox;
        public Toggle group2CheckBox;
        public Toggle groupAllCheckBox;
        public GameObject leafButton1;
        public GameObject leafButton2;
        public GameObject leafButton3;
        public GameObject leafButton4;
        public GameObject leafButton5;
        public GameObject leafButton6;
        public Sprite lightGreen;
        public Sprite darkGreen;
        /// <summary>
        /// Rest-days slider. RefreshPlucking loads it from the farm's restDays column, and
        /// RestDaysValuesChanged writes it back as an integer.
        /// </summary>
        public Slider restDaysSlider;
        public TextMeshProUGUI restValuetext;

        Transform _child;
        Transform _child1;
        GameObject createdButton;
        string landID;
        string farmID;
        TextMeshProUGUI title;
        TextMeshProUGUI _text;
        RawImage pluckingIcon;
        Image _image;
        bool tog;
        float matureLeaves;
        float tenderLeaves;
        float totalLeaves;
        /// <summary>
        /// Public copy of the last total computed by DisplayChemicalCompounds. It is 0 whenever no
        /// leaf or group toggle is on.
        /// </summary>
        public float leavesToBePlucked;
        RectTransform canvasRect;

        // Panel
        public RectTransform pluckingPanel;
        /// <summary>
        /// Overlay shown by RefreshPlucking when the farm or land is busy with something other than
        /// plucking. It is hidden again on every other path through RefreshPlucking.
        /// </summary>
        public RectTransform busyPanel;
        CanvasGroup _canvasGroup;

        // Charts
        [Header("Charts")]
        public Chart chemicalsChart;
        /// <summary>
        /// The leaves chart uses two series with one point each: series 0 holds tender leaves and
        /// series 1 mature leaves. RefreshPlucking, PluckingtButtonSelected and CalculateYield all
        /// clear and refill them.
        /// </summary>
        public Chart leavesChart;

        // Buttons
        public Button _startStopPluckButton;

        // Scripts
        UIManager _UIManager;
        PlantManage _plantManage;
        DayProgress _dayprogress;

        Button _button;
        sfxPlay _sfxPlay;

        /// <summary>
        /// Caches sibling components. LeafButtonSelected uses _sfxPlay, and the plucking actions
        /// use _UIManager and _dayprogress, so those methods depend on Start having run first.
        /// </summary>
        void Start()
        {
            _UIManager = GetComponent<UIManager>();
            _plantManage = GetComponent<PlantManage>();
            _dayprogress = GetComponent<DayProgress>();
            _sfxPlay = GetComponent<sfxPlay>();
        }

        /// <summary>
        /// Subscribes in OnEnable and unsubscribes in OnDisable, so the handler is attached only
        /// while the component is enabled and is not left on GameState after disabling.
        /// </summary>
        void OnEnable()
        {
            GameState.OnDatabaseLoaded += DatabaseLoaded;
        }

        void OnDisable()
        {
            GameState.OnDatabaseLoaded -= DatabaseLoaded;
        }

        /// <summary>
        /// Records that data is available, then attempts setup. The dataready flag lets tryInit be
        /// called from elsewhere without running Initialize before the database exists.
        /// </summary>
        private void DatabaseLoaded()
        {
            dataready = true;
            tryInit();
        }

        /// <summary>
        /// Runs Initialize at most once: it needs dataready to be true and flag to be false, and
        /// Initialize sets flag as its first step.
        /// </summary>
        private void tryInit()
        {
            if (dataready && !flag)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Set true at the start of Initialize, so a second OnDatabaseLoaded event does not
        /// instantiate the instrument buttons again.
        /// </summary>
        bool flag;
        /// <summary>
        /// Builds the instrument buttons and localizes the charts and leaf buttons. It then selects
        /// "no instrument" so the start button is disabled, reapplies level and demo locks, and
        /// shows the first leaf description.
        /// </summary>
        void Initialize()
        {
            flag = true;
            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level").Value;
            level = _level;
            Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> tempEntries;
            // The button count equals the row count of the plucking table. Rows are addressed as
            // "pluckInstrument1" through "pluckInstrumentN", so the table must use contiguous
            // 1-based keys. With four rows, buttons pluckInstrument1 through pluckInstrument4 are
            // created.
            tempEntries = PluckingManagement.GetEntriesFromTable(pluckingTableName);
            noOfButtons = tempEntries.Count;

            for (int i = 1; i <= noOfButtons; i++)
            {
                buttonID = "pluckInstrument" + i;

                // Each button is parented under pluckingButtonsParent. Its order there matters,
                // because later loops find buttons by child index j - 1.
                createdButton = Instantiate(buttonPrefab, new Vector3(0, 0, 0), Quaternion.identity, pluckingButtonsParent.transform);
                createdButton.name = "pluckInstrument" + i;
                // This ID is compared against the selected or stored instrument to decide which
                // button shows its "border" child.
                createdButton.GetComponent<PluckingInstrumentButton>().ID = i;

                // The instrument's "icon" resource is loaded and cast to Texture2D. If the
                // resource is not a Texture2D, the cast yields null and the icon is cleared.
                Texture2D pluckingIconTexture = PluckingManagement.GetData<ResourceType>(pluckingTableName, buttonID, "icon").Load() as Texture2D;

                _child = createdButton.transform.Find("icon");
                pluckingIcon = _child.GetComponent<RawImage>();
                pluckingIcon.texture = pluckingIconTexture;

                entryName = prefixPluckingInstrument + i;
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                _child = createdButton.transform.Find("Title");
                _text = _child.GetComponent<TextMeshProUGUI>();
                _text.text = _stringValue.Value;
                _valI = PluckingManagement.GetData<IntType>(pluckingTableName, buttonID, "price");
                _child = createdButton.transform.Find("Price");
                _text = _child.GetComponent<TextMeshProUGUI>();
                // The price is shown with a "$" prefix and no formatting, so a price of 150
                // displays as "$150".
                _text.text = "$" + _valI.Value;
                _child = createdButton.transform.Find("level");
                _valI = PluckingManagement.GetData<IntType>(pluckingTableName, buttonID, "level");
                Button button = createdButton.GetComponent<Button>();

                // Level gate. If the global level is at least the instrument's required level, the
                // button is enabled and the "level" lock child is hidden. Otherwise the lock shows
                // the localized text plus the required level, so level 2 against a requirement of
                // 5 shows "<text> 5". refreshLevels repeats this check with the demo check first.
                if (level >= _valI.Value)
                {
                    button.interactable = true;
                    _child.gameObject.SetActive(false);

                }
                else
                {
                    _child.gameObject.SetActive(true);
                    button.interactable = false;
                    _child = _child.transform.Find("levelT");
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);
                    entryName = _stringValue.Value + " " + _valI.Value;
                    title = _child.GetComponent<TextMeshProUGUI>();
                    title.text = entryName;
                }

                buttoncache.Add(createdButton);
            }


            // Legend names for the leaves chart: prefixPlantManageLeavesLegends + "1" names series
            // 0 and + "2" names series 1. The chart must already have at least two series.
            entryName = prefixPlantManageLeavesLegends + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            leavesChart.chartData.series[0].name = _stringValue.Value;
            entryName = prefixPlantManageLeavesLegends + "2";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            leavesChart.chartData.series[1].name = _stringValue.Value;
            leavesChart.UpdateChart();

            // Names the four chemicals-chart series. DisplayChemicalCompounds fills them in this
            // order: plant values in 0, season values in 1, terroir in 2 and precursors in 3. The
            // chart must already define all four.
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_379", tgsData.language);
            chemicalsChart.chartData.series[0].name = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_380", tgsData.language);
            chemicalsChart.chartData.series[1].name = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_432", tgsData.language);
            chemicalsChart.chartData.series[2].name = _stringValue.Value;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_381", tgsData.language);
            chemicalsChart.chartData.series[3].name = _stringValue.Value;

            chemicalsChart.UpdateChart();

            // Leaf buttons 1 to 3 get the lightGreen sprite and 4 to 6 get darkGreen. Each takes
            // its title from prefixLeafType plus its number.
            _image = leafButton1.GetComponent<Image>();
            _image.sprite = lightGreen;
            entryName = prefixLeafType + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            _child = leafButton1.transform.Find("Title");
            title = _child.GetComponent<TextMeshProUGUI>();
            title.text = _stringValue.Value;

            _image = leafButton2.GetComponent<Image>();
            _image.sprite = lightGreen;
            entryName = prefixLeafType + "2";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            _child = leafButton2.transform.Find("Title");
            title = _child.GetComponent<TextMeshProUGUI>();
            title.text = _stringValue.Value;

            _image = leafButton3.GetComponent<Image>();
            _image.sprite = lightGreen;
            entryName = prefixLeafType + "3";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            _child = leafButton3.transform.Find("Title");
            title = _child.GetComponent<TextMeshProUGUI>();
            title.text = _stringValue.Value;

            _image = leafButton4.GetComponent<Image>();
            _image.sprite = darkGreen;
            entryName = prefixLeafType + "4";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            _child = leafButton4.transform.Find("Title");
            title = _child.GetComponent<TextMeshProUGUI>();
            title.text = _stringValue.Value;

            _image = leafButton5.GetComponent<Image>();
            _image.sprite = darkGreen;
            entryName = prefixLeafType + "5";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            _child = leafButton5.transform.Find("Title");
            title = _child.GetComponent<TextMeshProUGUI>();
            title.text = _stringValue.Value;

            _image = leafButton6.GetComponent<Image>();
            _image.sprite = darkGreen;
            entryName = prefixLeafType + "6";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            _child = leafButton6.transform.Find("Title");
            title = _child.GetComponent<TextMeshProUGUI>();
            title.text = _stringValue.Value;

            // All grouping containers start hidden. A grouping is shown only once an instrument is
            // selected or restored in RefreshPlucking or PluckingtButtonSelected.
            groupingCheckbox1.SetActive(false);
            groupingCheckbox2.SetActive(false);
            groupingCheckbox3.SetActive(false);

            // Order matters. PluckingtButtonSelected(0) zeroes the price and worker labels and
            // disables start. refreshLevels then overrides the level locks set above, applying
            // demo locks. LeafButtonSelected(1) fills the leaf description and plays a button
            // sound.
            PluckingtButtonSelected(0);

            refreshLevels();

            LeafButtonSelected(1);
        }

        /// <summary>
        /// Panel entry point. ID 0 hides the panel and ID 1 shows it for the selected land; any
        /// other value does nothing. The ID parameter is reused inside the ID 1 path to hold the
        /// farm's stored instrument number.
        /// </summary>
        public void RefreshPlucking(int ID)
        {
            _canvasGroup = pluckingPanel.GetComponent<CanvasGroup>();

            // Hiding sets alpha to 0 and turns off interaction and raycast blocking, so the panel
            // stays in the hierarchy but cannot be seen or clicked.
            if (ID == 0)
            {
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;
                busyPanel.gameObject.SetActive(false);
            }

            if (ID == 1)
            {
                priceR.gameObject.SetActive(true);
                // A land and its farm share the same index, so land 7 reads "land7" from
                // LandProperties and "farm7" from PlantProperties.
                landID = "land" + tgsData._currentlySelectedLandID;
                farmID = "farm" + tgsData._currentlySelectedLandID;

                _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "busy");
                _valI1 = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "busy");
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive");
                // If either the farm or the land is busy and the busy work is not plucking, the
                // panel is shown behind the busy overlay. It stays visible and blocks clicks
                // (interactable false, blocksRaycasts true), and the method returns before any
                // data is loaded. A farm that is busy because plucking is active continues into
                // the normal view.
                if (_valI.Value > 0 || _valI1.Value > 0)
                {
                    if (!_valB.Value)
                    {
                        busyPanel.gameObject.SetActive(true);
                        _canvasGroup.alpha = 1;
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = true;
                        return;
                    }
                }

                // Altitude cap. Any instrument whose altitudeCapping is below the land's altitude
                // is disabled. For example, a land at 1400 disables an instrument capped at 1200.
                // Equal values stay enabled because the test is strictly greater than.
                _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "altitude");
                float _landAltitude = _val.Value;
                float _buttonAltitude = 0f;
                // refreshLevels runs first because it re-enables every unlocked button. Running it
                // after the altitude loop would undo the altitude locks.
                refreshLevels();
                for (int i = 0; i < buttoncache.Count; i++)
                {
                    buttonID = "pluckInstrument" + (i + 1);
                    Button button = buttoncache[i].GetComponent<Button>();
                    _val = PluckingManagement.GetData<FloatType>(pluckingTableName, buttonID, "altitudeCapping");
                    _buttonAltitude = _val.Value;
                    if (_landAltitude > _buttonAltitude)
                    {
                        button.interactable = false;
                    }
                }
                busyPanel.gameObject.SetActive(false);
                _canvasGroup.alpha = 1;
                _canvasGroup.interactable = true;
                _canvasGroup.blocksRaycasts = true;

                farmID = "farm" + tgsData._currentlySelectedLandID;
                // These points show the farm's raw tenderLeaves and matureLeaves.
                // PluckingtButtonSelected and CalculateYield later replace them with values scaled
                // by the instrument's yield factor.
                Series leavestemp = leavesChart.chartData.series[0];
                leavestemp.data.Clear();
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "tenderLeaves");
                value = _val.Value;
                leavestemp.data.Add(new Data(value, x, true));
                Series leavesmatures = leavesChart.chartData.series[1];
                leavesmatures.data.Clear();
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "matureLeaves");
                value = _val.Value;
                leavesmatures.data.Add(new Data(value, x, true));
                leavesChart.UpdateChart();
                // plantAge is truncated to an int, so 45.9 becomes 45, and
                // PlantManage.calculateDay1 formats it into the age label.
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "plantAge");
                val = (int)_val.Value;
                entryName = _plantManage.calculateDay1(val);
                age.text = entryName;
                // The farm's cloneID selects the CloneProperties row "clone" + ID, whose "name"
                // column becomes the cultivar label.
                _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
                string entryID = "clone" + _valI.Value;
                _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, entryID, "name");
                cultivar.text = _stringValue.Value;
                // restDays is stored as an int. Assigning it to the slider may fire the slider's
                // change callback; RestDaysValuesChanged writes back the same value.
                _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "restDays");
                value = _valI.Value;
                restDaysSlider.value = value;
                restValuetext.text = "" + value;

                // Plucking already active: restore the stored instrument, its texts, border,
                // worker count, grouping container and leaf toggles, instead of resetting to
                // instrument 1.
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive");
                if (_valB.Value == true)
                {
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_354", tgsData.language);
                    startStopPluck.text = _stringValue.Value;
                    _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "pluckInstrumentID");
                    ID = _valI.Value;
                    entryName = prefixPluckingInstrument + ID;
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    pluckingInstrumentHeader.text = _stringValue.Value;
                    entryName = prefixPluckingInstrumentDetails + ID;
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    pluckingInstrumentBody.text = _stringValue.Value;

                    // Highlights the border of the button whose PluckingInstrumentButton.ID
                    // matches the stored instrument and hides every other border. It assumes the
                    // parent's first noOfButtons children are the instrument buttons.
                    for (int j = 1; j <= noOfButtons; j++)
                    {
                        _child = pluckingButtonsParent.transform.GetChild(j - 1);
                        _child1 = _child.Find("border");
                        if (_child.gameObject.GetComponent<PluckingInstrumentButton>().ID == ID)
                        {
                            _child1.gameObject.SetActive(true);
                        }
                        else
                        {
                            _child1.gameObject.SetActive(false);
                        }
                    }
                    // The stored instrument's "grouping" column (1, 2 or 3) picks which toggle
                    // container to show. Any other value leaves all three containers as they were.
                    val = _valI.Value;
                    _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + val, "grouping");
                    val = _valI.Value;
                    _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + ID, "workerReq");
                    workers.text = _valI.Value + "";
                    // Realigns the selected instrument with the one actually running, so a later
                    // stop or cancel refunds that instrument's price and workers.
                    _currentlySelectedPluckingID = ID;
                    if (val == 1)
                    {
                        groupingCheckbox1.SetActive(true);
                        groupingCheckbox2.SetActive(false);
                        groupingCheckbox3.SetActive(false);
                    }
                    if (val == 2)
                    {
                        groupingCheckbox2.SetActive(true);
                        groupingCheckbox1.SetActive(false);
                        groupingCheckbox3.SetActive(false);
                    }
                    if (val == 3)
                    {
                        groupingCheckbox3.SetActive(true);
                        groupingCheckbox1.SetActive(false);
                        groupingCheckbox2.SetActive(false);
                    }
                    // readPluck sets the toggles from the stored leaf flags and already calls
                    // DisplayChemicalCompounds; the call below recomputes it once more after the
                    // pest check.
                    readPluck();

                    // The start or stop button becomes interactable only when the farm's pest
                    // value is at or below DayProgress.pestCutoff. If pest is above the cutoff,
                    // the button is left in whatever state it had.
                    _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");
                    Button button = startStopPluckButton.GetComponent<UnityEngine.UI.Button>();
                    if (_val.Value <= _dayprogress.pestCutoff)
                    {
                        button.interactable = true;
                    }
                    DisplayChemicalCompounds();

                }
                else
                {
                    // No plucking running: show the start label and the grouping-1 container,
                    // clear the toggles via resetPluck, show instrument 1 and leaf type 1 texts,
                    // then select instrument 1. That selection resets the toggles again and
                    // recomputes the leaves chart.
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_353", tgsData.language);
                    startStopPluck.text = _stringValue.Value;
                    groupingCheckbox1.SetActive(true);
                    groupingCheckbox2.SetActive(false);
                    groupingCheckbox3.SetActive(false);
                    resetPluck();
                    entryName = prefixPluckingInstrument + 1;
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    pluckingInstrumentHeader.text = _stringValue.Value;
                    entryName = prefixPluckingInstrumentDetails + 1;
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    pluckingInstrumentBody.text = _stringValue.Value;
                    entryName = prefixLeafType + 1;
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    leafTypesHeader.text = _stringValue.Value;
                    entryName = prefixLeafTypeDetails + 1;
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    leafTypesBody.text = _stringValue.Value;
                    PluckingtButtonSelected(1);
                }
            }
        }

        /// <summary>
        /// Refills all four chemicals-chart series with ten points each, in compoundName order,
        /// then updates the yield label. It does nothing when no land is selected (ID 0 or below).
        /// It is called after nearly every toggle change, and through CalculateYield it can start
        /// plucking automatically.
        /// </summary>
        void DisplayChemicalCompounds()
        {
            int _currentlySelectedLandID = tgsData._currentlySelectedLandID;
            if (_currentlySelectedLandID > 0)
            {
                landID = "land" + _currentlySelectedLandID;
                farmID = "farm" + _currentlySelectedLandID;

                // Resets the info text to compound 1, overwriting whatever compound or legend the
                // player last clicked.
                entryName = "compound1";
                _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundStaticTableName, entryName, "name");
                chemicalsChartHeader.text = _stringValue.Value;
                entryName = prefixleafCompoundDetails + 1;
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                chemicalsChartBody.text = _stringValue.Value;


                flavour = new string[] { "white", "green", "oolong", "black" };

                leafWt = 0;

                // Series 0 is the farm's current value for each compound, clamped to 0..100. A
                // stored 130 is drawn as 100, and -4 as 0.
                Series plantTemp = chemicalsChart.chartData.series[0];
                plantTemp.data.Clear();
                for (int i = 0; i <= 9; i++)
                {
                    _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, compoundName[i]);
                    value = Mathf.Clamp(_val.Value, 0f, 100f);
                    plantTemp.data.Add(new Data(value, x, true));
                }

                Series seasonTemp = chemicalsChart.chartData.series[1];
                seasonTemp.data.Clear();
                for (int i = 0; i <= 9; i++)
                {
                    _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, compoundName[i] + "M1");
                    value = _val.Value;
                    // Pow(v / 100, 1) * 100 returns v, so the season value is only clamped: 85
                    // stays 85 and 120 becomes 100.
                    value = Mathf.Clamp((float)System.Math.Pow((value / 100), 1) * 100, 0f, 100f);
                    seasonTemp.data.Add(new Data(value, x, true));
                }

                Series terroirTemp = chemicalsChart.chartData.series[2];
                terroirTemp.data.Clear();
                // terroirCalc and precursorCalc each return ten values in compoundName order,
                // already clamped to 0..100, and each entry becomes one chart point.
                float[] terroirValues = terroirCalc(_currentlySelectedLandID);
                for (int i = 0; i <= 9; i++)
                {
                    terroirTemp.data.Add(new Data(terroirValues[i], x, true));
                }

                Series precursorTemp = chemicalsChart.chartData.series[3];
                precursorTemp.data.Clear();
                float[] precursorValues = precursorCalc(_currentlySelectedLandID);
                for (int i = 0; i <= 9; i++)
                {
                    precursorTemp.data.Add(new Data(precursorValues[i], x, true));
                }

                chemicalsChart.UpdateChart();

                // The yield is computed only when at least one toggle is on. The toggles are the
                // source of truth for the check, while CalculateYield reads the stored leaf flags,
                // so the two must have been synced by a write method or readPluck first.
                if (budsCheckBox.isOn || firstleafCheckBox.isOn || secondleafCheckBox.isOn || thirdleafCheckBox.isOn || motherleafCheckBox.isOn || fishleafCheckBox.isOn ||
                    group1CheckBox.isOn || group2CheckBox.isOn || groupAllCheckBox.isOn)
                {
                    // CalculateYield also redraws the leaves chart. When the total is above zero
                    // and pest is within the cutoff, it calls AutomaticallySchdeule, which can
                    // charge money and workers.
                    totalLeaves = CalculateYield(_currentlySelectedLandID);
                    kgsR.text = totalLeaves + "";
                }
                else
                {
                    totalLeaves = 0;
                    kgsR.text = totalLeaves + "";
                }
                // Stores the last computed total. It is 0 whenever all toggles are off.
                leavesToBePlucked = totalLeaves;

            }
        }

        /// <summary>
        /// Computes ten terroir scores (0..100) for a farm from land soil values and the gap
        /// between the clone's preferred altitude and the land's altitude. Each score is 100 times
        /// a product of factors, each factor at most 1 when inputs stay in 0..100.
        /// </summary>
        public float[] terroirCalc(int ID)
        {
            float[] terroirvalues = new float[10];
            landID = "land" + ID;
            farmID = "farm" + ID;

            _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
            string entryID = "clone" + _valI.Value;
            float cultivar = CloneProperties.GetData<FloatType>(clonePropertiesTableName, entryID, "altitude").Value;
            float altitude = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "altitude").Value;

            // Altitude match: 1 - (|clone altitude - land altitude| / 1200)^1.5, floored at 0. A
            // clone at 1500 on land at 900 gives a gap of 600, so (0.5)^1.5 ≈ 0.354 and the factor
            // is ≈ 0.646. Any gap of 1200 or more gives 0, which zeroes every terroir and
            // precursor value.
            float factor_cultivar = Math.Max(0, 1 - (float)Math.Pow((Math.Abs(cultivar - altitude) / 1200), 1.5));

            float iron = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "iron").Value;
            // Ranges from 0.5 at iron 0 to 1 at iron 100 along a square-root curve. Iron 25 gives
            // 0.5 + 0.5 × 0.5 = 0.75.
            float factor_iron = (0.5f + 0.5f * (Mathf.Pow(iron / 100f, 0.5f)));

            float fertilisers = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "npk").Value;
            // Ranges from 0.25 at npk 0 to 1 at npk 100. The fourth root rises steeply near zero:
            // npk 16 gives 0.16^0.25 ≈ 0.632, so the factor is 0.25 + 0.474 ≈ 0.724.
            float factor_fertilisers = (0.25f + 0.75f * (Mathf.Pow(fertilisers / 100f, 0.25f)));

            float depth = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "depth").Value;
            // Ranges from 0.75 to 1. Depth 25 gives 0.75 + 0.25 × 0.5 = 0.875.
            float factor_depth = (0.75f + 0.25f * (Mathf.Pow(depth / 100f, 0.5f)));

            float shade = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "shade").Value;
            // Three shade curves with floors of 0.8, 0.7 and 0.7, each reaching 1 at shade 100.
            // The green curve uses exponent 0.35, so shade 10 already gives about 0.70 + 0.30 ×
            // 0.447 ≈ 0.834.
            float shade_uv = (0.8f + 0.2f * (Mathf.Pow(shade / 100f, 0.5f)));
            float shade_green = (0.70f + 0.30f * (Mathf.Pow(shade / 100f, 0.35f)));
            float shade_temp = (0.7f + 0.3f * (Mathf.Pow(shade / 100f, 0.5f)));

            float water = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "water").Value;
            // Falls from 1 at water 0 to 0.7 at water 100 along a square curve. Water 50 gives 1 -
            // 0.3 × 0.25 = 0.925.
            float oxidation = (1f - 0.3f * (Mathf.Pow((water / 100f), 2f)));

            // Each slot multiplies 100 by the altitude factor and the soil or shade factors used
            // for that compound, then clamps. Slots 3 and 6 use the altitude factor alone, so they
            // equal 100 × factor_cultivar.
            value = Mathf.Clamp(100 * factor_cultivar * factor_fertilisers * factor_depth, 0f, 100);   //enzymes
            terroirvalues[0] = value;
            value = Mathf.Clamp(100 * factor_cultivar * factor_iron * factor_depth, 0f, 100);   //flavonols
            terroirvalues[1] = value;
            value = Mathf.Clamp(100 * factor_cultivar * factor_depth, 0f, 100);   //amino acids
            terroirvalues[2] = value;
            value = Mathf.Clamp(100 * factor_cultivar, 0f, 100f);   //carotenoids
            terroirvalues[3] = value;
            value = Mathf.Clamp(100 * factor_cultivar * shade_green, 0f, 100f);   //trichomes
            terroirvalues[4] = value;
            value = Mathf.Clamp(100 * factor_cultivar * shade_uv, 0f, 100f);   //caffeine
            terroirvalues[5] = value;
            value = Mathf.Clamp(100 * factor_cultivar, 0f, 100f);   //theanine
            terroirvalues[6] = value;
            value = Mathf.Clamp(100 * factor_cultivar * shade_temp, 0f, 100f);   //chloroplasts
            terroirvalues[7] = value;
            value = Mathf.Clamp(100 * factor_cultivar * oxidation, 0f, 100f);   //violaxanthin
            terroirvalues[8] = value;
            value = Mathf.Clamp(100 * factor_cultivar * shade_green, 0f, 100f);   //isoprenes
            terroirvalues[9] = value;

            return terroirvalues;
        }

        /// <summary>
        /// Computes ten precursor scores (0..100). Each is the farm's stored compound value, scaled
        /// by the season value / 100 and by the average leaf weight of the selected leaf types,
        /// then by the same land factors as terroirCalc plus a weed-based humidity factor. If no
        /// leaf type is selected, every result is 0.
        /// </summary>
        public float[] precursorCalc(int ID)
        {
            float[] precursorvalues = new float[10];
            landID = "land" + ID;
            farmID = "farm" + ID;

            _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
            string entryID = "clone" + _valI.Value;
            float cultivar = CloneProperties.GetData<FloatType>(clonePropertiesTableName, entryID, "altitude").Value;
            float altitude = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "altitude").Value;

            // These factor formulas are duplicated from terroirCalc, so a change to one curve must
            // be made in both methods to keep the terroir and precursor series consistent.
            float factor_cultivar = Math.Max(0, 1 - (float)Math.Pow((Math.Abs(cultivar - altitude) / 1200), 1.5));

            float iron = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "iron").Value;
            float factor_iron = (0.5f + 0.5f * (Mathf.Pow(iron / 100f, 0.5f)));

            float fertilisers = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "npk").Value;
            float factor_fertilisers = (0.25f + 0.75f * (Mathf.Pow(fertilisers / 100f, 0.25f)));

            float depth = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "depth").Value;
            float factor_depth = (0.75f + 0.25f * (Mathf.Pow(depth / 100f, 0.5f)));

            float shade = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "shade").Value;
            float shade_uv = (0.8f + 0.2f * (Mathf.Pow(shade / 100f, 0.5f)));
            float shade_green = (0.70f + 0.30f * (Mathf.Pow(shade / 100f, 0.35f)));
            float shade_temp = (0.7f + 0.3f * (Mathf.Pow(shade / 100f, 0.5f)));

            float water = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "water").Value;
            float oxidation = (1f - 0.3f * (Mathf.Pow((water / 100f), 2f)));

            float weed = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "weed").Value;
            // Ranges from 1 at weed 0 to 0.7 at weed 100. Weed 50 gives 0.7 + 0.3 × 0.5^0.3 ≈
            // 0.944. Weed above 100 makes the base negative, and a float power of a negative base
            // is NaN.
            float humidity = (0.7f + 0.3f * (Mathf.Pow(((100 - weed) / 100), 0.3f)));

            // b1 is the season exponent. At 1, a1 is simply plant value × season / 100.
            float a1 = 0, b1 = 1;
            //Precursors: m * W * factor_cultivar * factor_iron * factor_depth
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "enzymes");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "enzymesM1");
            // Example: a stored enzymes value of 80 with enzymesM1 at 50 gives a1 = 40. With an
            // average leaf weight of 1.5 and factors of 0.646, 0.724 and 0.875, the result is 40 ×
            // 1.5 × 0.409 ≈ 24.6. The clamp caps large products at 100.
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            // Leaf weights are looked up per compound row: "compound1" matches enzymes, and so on
            // up to "compound10" for isoprenes. This follows the compoundName order.
            leafWt = calculateLeafWt(farmID, "compound1");
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * factor_fertilisers * factor_depth, 0f, 100);
            precursorvalues[0] = value;

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "flavonols");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "flavonolsM1");
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            leafWt = calculateLeafWt(farmID, "compound2");
            Debug.Log("In Plant" + _val.Value);
            Debug.Log("Season Flav" + _val1.Value);
            Debug.Log("Weather factor" + ((float)System.Math.Pow((_val1.Value / 100), b1)));
            Debug.Log("leafWt" + leafWt);
            Debug.Log("cultivarOpt" + factor_cultivar);
            Debug.Log("factor_iron" + factor_iron);
            Debug.Log("factor_depth" + factor_depth);
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * factor_iron * factor_depth, 0f, 100);
            Debug.Log("Final Flavonol" + value);
            precursorvalues[1] = value;

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "aminoAcids");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "aminoAcidsM1");
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            leafWt = calculateLeafWt(farmID, "compound3");
            // Amino acids, carotenoids, theanine and isoprenes include the humidity factor, so
            // weed on the farm lowers these four precursors. Terroir ignores weed entirely.
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * factor_depth * humidity, 0f, 100);
            precursorvalues[2] = value;

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "carotenoids");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "carotenoidsM1");
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            leafWt = calculateLeafWt(farmID, "compound4");
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * humidity, 0f, 100);
            precursorvalues[3] = value;

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "trichomes");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "trichomesM1");
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            leafWt = calculateLeafWt(farmID, "compound5");
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * shade_green, 0f, 100);
            precursorvalues[4] = value;

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "caffeine");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "caffeineM1");
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            leafWt = calculateLeafWt(farmID, "compound6");
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * shade_uv, 0f, 100);
            precursorvalues[5] = value;

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "theanine");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "theanineM1");
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            leafWt = calculateLeafWt(farmID, "compound7");
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * humidity, 0f, 100);
            precursorvalues[6] = value;

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "chloroplast");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "chloroplastM1");
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            leafWt = calculateLeafWt(farmID, "compound8");
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * shade_temp, 0f, 100);
            precursorvalues[7] = value;

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "violaxanthin");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "violaxanthinM1");
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            leafWt = calculateLeafWt(farmID, "compound9");
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * oxidation, 0f, 100);
            precursorvalues[8] = value;

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "isoprenes");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "isoprenesM1");
            a1 = _val.Value * (float)System.Math.Pow((_val1.Value / 100), b1);
            leafWt = calculateLeafWt(farmID, "compound10");
            value = Mathf.Clamp((a1 * leafWt) * factor_cultivar * shade_green * humidity, 0f, 100);
            precursorvalues[9] = value;

            return precursorvalues;
        }

        /// <summary>
        /// Returns the mean LeafCompoundStatic weight, for the given compound, over the leaf
        /// positions whose flag is set on the farm. It also writes the shared leafWt field. With
        /// bud weight 1.2 and firstLeaf weight 0.8 both enabled, it returns (1.2 + 0.8) / 2 = 1.0.
        /// </summary>
        public float calculateLeafWt(string farmID, string compound)
        {
            leafWt = 0;
            float count = 0;
            string pluckType;
            pluckType = "bud";
            // "farm0" is the ID produced when no land is selected. The lookups are skipped, so
            // count stays 0 and the method returns 0.
            if (farmID != "farm0")
            {
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, pluckType);
                if (_valB.Value == true)
                {
                    _wt = LeafCompoundStatic.GetData<FloatType>(leafCompoundStaticTableName, compound, pluckType);
                    leafWt = leafWt + _wt.Value;
                    count++;
                }
                pluckType = "firstLeaf";
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, pluckType);
                if (_valB.Value == true)
                {
                    _wt = LeafCompoundStatic.GetData<FloatType>(leafCompoundStaticTableName, compound, pluckType);
                    leafWt = leafWt + _wt.Value;
                    count++;
                }

                pluckType = "2ndLeaf";
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, pluckType);
                if (_valB.Value == true)
                {
                    _wt = LeafCompoundStatic.GetData<FloatType>(leafCompoundStaticTableName, compound, pluckType);
                    leafWt = leafWt + _wt.Value;
                    count++;
                }

                pluckType = "3rdLeaf";
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, pluckType);
                if (_valB.Value == true)
                {
                    _wt = LeafCompoundStatic.GetData<FloatType>(leafCompoundStaticTableName, compound, pluckType);
                    leafWt = leafWt + _wt.Value;
                    count++;
                }

                pluckType = "motherLeaf";
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, pluckType);
                if (_valB.Value == true)
                {
                    _wt = LeafCompoundStatic.GetData<FloatType>(leafCompoundStaticTableName, compound, pluckType);
                    leafWt = leafWt + _wt.Value;
                    count++;
                }

                pluckType = "fishLeaf";
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, pluckType);
                if (_valB.Value == true)
                {
                    _wt = LeafCompoundStatic.GetData<FloatType>(leafCompoundStaticTableName, compound, pluckType);
                    leafWt = leafWt + _wt.Value;
                    count++;
                }
            }
            // Guards the division. With no leaf flags set, the result is 0 rather than NaN, which
            // zeroes the precursor values built from it.
            if (count == 0)
            {
                return 0;
            }
            return leafWt / count;
        }

        /// <summary>
        /// Copies the farm's stored leaf flags into the toggles that fit the stored instrument's
        /// number, then recomputes the charts. Every toggle is cleared first, so the toggles of the
        /// other groupings always end up off.
        /// </summary>
        public void readPluck()
        {
            farmID = "farm" + tgsData._currentlySelectedLandID;
            _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "pluckInstrumentID");
            int instrumentID = _valI.Value;

            budsCheckBox.isOn = false;
            firstleafCheckBox.isOn = false;
            secondleafCheckBox.isOn = false;
            thirdleafCheckBox.isOn = false;
            fishleafCheckBox.isOn = false;
            motherleafCheckBox.isOn = false;
            group1CheckBox.isOn = false;
            group2CheckBox.isOn = false;
            groupAllCheckBox.isOn = false;

            // An instrument ID of 0 or below means none was stored. All toggles stay off and only
            // the chart refresh runs.
            if (_valI.Value > 0)
            {
                // Instrument 1 maps each toggle to its own flag. This matching of instrument
                // numbers to toggle sets assumes instruments 1, 2 and 3 have groupings 1, 2 and 3.
                if (instrumentID == 1)
                {
                    _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "bud");
                    if (_valB.Value == true)
                    {
                        budsCheckBox.isOn = true;
                    }
                    else
                    {
                        budsCheckBox.isOn = false;
                    }
                    _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf");
                    if (_valB.Value == true)
                    {
                        firstleafCheckBox.isOn = true;
                    }
                    else
                    {
                        firstleafCheckBox.isOn = false;
                    }
                    _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf");
                    if (_valB.Value == true)
                    {
                        secondleafCheckBox.isOn = true;
                    }
                    else
                    {
                        secondleafCheckBox.isOn = false;
                    }
                    _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf");
                    if (_valB.Value == true)
                    {
                        thirdleafCheckBox.isOn = true;
                    }
                    else
                    {
                        thirdleafCheckBox.isOn = false;
                    }
                    _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf");
                    if (_valB.Value == true)
                    {
                        motherleafCheckBox.isOn = true;
                    }
                    else
                    {
                        motherleafCheckBox.isOn = false;
                    }
                    _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf");
                    if (_valB.Value == true)
                    {
                        fishleafCheckBox.isOn = true;
                    }
                    else
                    {
                        fishleafCheckBox.isOn = false;
                    }
                }
                // For instrument 2, the bud flag stands for group 1 and the 3rdLeaf flag for group
                // 2. This mirrors writePluck2Group, which always writes bud/firstLeaf/2ndLeaf
                // together and 3rdLeaf/motherLeaf/fishLeaf together.
                if (instrumentID == 2)
                {
                    _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "bud");
                    if (_valB.Value == true)
                    {
                        group1CheckBox.isOn = true;
                    }
                    else
                    {
                        group1CheckBox.isOn = false;
                    }
                    _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf");
                    if (_valB.Value == true)
                    {
                        group2CheckBox.isOn = true;
                    }
                    else
                    {
                        group2CheckBox.isOn = false;
                    }
                }
                // For instrument 3, the bud flag alone stands for the all-leaves toggle, since
                // writePluckAll writes all six flags to the same value.
                if (instrumentID == 3)
                {
                    _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "bud");
                    if (_valB.Value == true)
                    {
                        groupAllCheckBox.isOn = true;
                    }
                    else
                    {
                        groupAllCheckBox.isOn = false;
                    }
                }
            }
            DisplayChemicalCompounds();
        }

        /// <summary>
        /// Clears every toggle. If plucking was active, it also clears all six leaf flags, ends
        /// plucking, zeroes restDaysCounter and busy, and returns the stored instrument's workers
        /// to the global pool. It then refreshes the land popup and the charts. When plucking is
        /// not active, only the toggles, popup and charts change.
        /// </summary>
        public void resetPluck() //to reset buttons for plucking
        {
            farmID = "farm" + tgsData._currentlySelectedLandID;
            budsCheckBox.isOn = false;
            firstleafCheckBox.isOn = false;
            secondleafCheckBox.isOn = false;
            thirdleafCheckBox.isOn = false;
            fishleafCheckBox.isOn = false;
            motherleafCheckBox.isOn = false;
            group1CheckBox.isOn = false;
            group2CheckBox.isOn = false;
            groupAllCheckBox.isOn = false;

            // This branch refunds workers but no money, unlike cancelPluck and the stop path of
            // StartStopPluckButtonPressed, which refund both.
            _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive");
            if (_valB.Value == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "bud", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive", new BoolType(false));
                PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "restDaysCounter", new IntType(0));
                PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(0));

                // return workers if plucking is stopped 
                _valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                _workers = _valI1.Value;

                _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "pluckInstrumentID");
                _valI1 = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _valI.Value, "workerReq");
                _money = _money + _valI.Value;
                _workers = _workers + _valI1.Value;
                GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_353", tgsData.language);
                startStopPluck.text = _stringValue.Value;
            }
            // The popup refresh and chart recompute run whether or not plucking was active. The
            // chart recompute sees all toggles off, so the yield label becomes 0.
            _UIManager.UpdateLandPopup(tgsData._currentlySelectedLandID);
            DisplayChemicalCompounds();
        }

        /// <summary>
        /// Handler for the individual leaf toggles, used with grouping 1. It writes each toggle
        /// into its leaf flag and recomputes the charts. That recompute can auto-start plucking
        /// through CalculateYield, so the flags must be written before it.
        /// </summary>
        public void writePluck()
        {
            farmID = "farm" + tgsData._currentlySelectedLandID;

            if (budsCheckBox.isOn == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "bud", new BoolType(true));
            }
            else
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "bud", new BoolType(false));
            }
            if (firstleafCheckBox.isOn == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf", new BoolType(true));
            }
            else
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf", new BoolType(false));
            }
            if (secondleafCheckBox.isOn == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf", new BoolType(true));
            }
            else
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf", new BoolType(false));
            }
            if (thirdleafCheckBox.isOn == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf", new BoolType(true));
            }
            else
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf", new BoolType(false));
            }
            if (motherleafCheckBox.isOn == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf", new BoolType(true));
            }
            else
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf", new BoolType(false));
            }
            if (fishleafCheckBox.isOn == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf", new BoolType(true));
            }
            else
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf", new BoolType(false));
            }
            DisplayChemicalCompounds();

            _button = startStopPluckButton.GetComponent<Button>();
            farmID = "farm" + tgsData._currentlySelectedLandID;
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");
            // The button check and cancel run only while the PlayerPrefs key "firstTut" is absent.
            // Once the key exists, this method only writes the flags and recomputes the charts.
            if (!PlayerPrefs.HasKey("firstTut"))
            {
                // Start stays enabled only if some leaf is chosen and pest is at or below the
                // cutoff. Otherwise the button is disabled and cancelPluck refunds any plucking in
                // progress. Clearing the last toggle on a running farm therefore stops it.
                if (budsCheckBox.isOn == true || firstleafCheckBox.isOn == true || secondleafCheckBox.isOn == true || thirdleafCheckBox.isOn == true || motherleafCheckBox.isOn == true || fishleafCheckBox.isOn == true)
                {
                    if (_val.Value <= _dayprogress.pestCutoff)
                    {
                        _button.interactable = true;
                        return;
                    }

                }
                _button.interactable = false;
                cancelPluck();
            }
        }

        /// <summary>
        /// Handler for the two group toggles (grouping 2). Group 1 sets or clears bud, firstLeaf
        /// and 2ndLeaf together; group 2 sets or clears 3rdLeaf, motherLeaf and fishLeaf. It then
        /// recomputes the charts, which may auto-start plucking.
        /// </summary>
        public void writePluck2Group()
        {
            farmID = "farm" + tgsData._currentlySelectedLandID;

            if (group1CheckBox.isOn == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "bud", new BoolType(true));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf", new BoolType(true));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf", new BoolType(true));
            }
            else
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "bud", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf", new BoolType(false));
            }
            if (group2CheckBox.isOn == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf", new BoolType(true));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf", new BoolType(true));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf", new BoolType(true));
            }
            else
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf", new BoolType(false));
            }
            DisplayChemicalCompounds();

            _button = startStopPluckButton.GetComponent<Button>();
            farmID = "farm" + tgsData._currentlySelectedLandID;
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");
            // Same gate as writePluck, without the tutorial key check. If neither group is on, or
            // pest exceeds the cutoff, start is disabled and cancelPluck refunds any running
            // plucking.
            if (group1CheckBox.isOn == true || group2CheckBox.isOn == true)
            {
                if (_val.Value <= _dayprogress.pestCutoff)
                {
                    _button.interactable = true;
                    return;
                }

            }
            _button.interactable = false;
            cancelPluck();
        }

        /// <summary>
        /// Handler for the single all-leaves toggle (grouping 3). It sets all six leaf flags to the
        /// toggle's state, recomputes the charts, and enables start or cancels plucking under the
        /// same rule as the other write methods.
        /// </summary>
        public void writePluckAll()
        {
            farmID = "farm" + tgsData._currentlySelectedLandID;

            if (groupAllCheckBox.isOn == true)
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "bud", new BoolType(true));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf", new BoolType(true));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf", new BoolType(true));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf", new BoolType(true));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf", new BoolType(true));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf", new BoolType(true));
            }
            else
            {
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "bud", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf", new BoolType(false));
                PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf", new BoolType(false));
            }
            DisplayChemicalCompounds();

            _button = startStopPluckButton.GetComponent<Button>();
            farmID = "farm" + tgsData._currentlySelectedLandID;
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");
            if (groupAllCheckBox.isOn == true)
            {
                if (_val.Value <= _dayprogress.pestCutoff)
                {
                _button.interactable = true;
                return;
                }

            }
            _button.interactable = false;
            cancelPluck();
        }

        /// <summary>
        /// Called when an instrument button is chosen. ID 0 shows a zero price and worker count and
        /// disables start. Any other ID selects that instrument and shows its texts, price and
        /// workers. It redraws the leaves chart scaled by the instrument's yield, highlights its
        /// border, shows the matching grouping container, and calls resetPluck.
        /// </summary>
        public void PluckingtButtonSelected(int ID) //to select plucking type
        {
            // ID 0 returns early, so the StatsRefresh call at the end runs only for a real
            // selection.
            if (ID == 0)
            {
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_433", tgsData.language);
                priceR.text = "$0" + _stringValue.Value;
                workers.text = "0";
                Button button = startStopPluckButton.GetComponent<Button>();
                button.interactable = false;
                return;
            }
            else
            {
                farmID = "farm" + tgsData._currentlySelectedLandID;
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");
                Button button = startStopPluckButton.GetComponent<Button>();
                // Start is briefly enabled when pest is within the cutoff, but it is turned off
                // again after the chart update below. The button ends up non-interactable until a
                // write method enables it.
                if (_val.Value <= _dayprogress.pestCutoff)
                {
                    button.interactable = true;
                }

                _currentlySelectedPluckingID = ID;
                entryName = prefixPluckingInstrument + ID;
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                pluckingInstrumentHeader.text = _stringValue.Value;
                entryName = prefixPluckingInstrumentDetails + ID;
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                pluckingInstrumentBody.text = _stringValue.Value;

                string index = "pluckInstrument" + ID;

                _valI = PluckingManagement.GetData<IntType>(pluckingTableName, index, "price");
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_433", tgsData.language);
                priceR.text = "$" + _valI.Value + _stringValue.Value;

                // The instrument's yield factor scales the displayed leaf amounts. With
                // tenderLeaves 100 and a factor of 0.8, the tender bar shows 80.
                _val = PluckingManagement.GetData<FloatType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "yield");
                float _pluckingInstrumentFactor = _val.Value;
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "tenderLeaves");
                Debug.Log("tenderLeavesXXX" + _val.Value);
                tenderLeaves = _val.Value * _pluckingInstrumentFactor;
                Debug.Log("pluckingInstrumentFactor" + _pluckingInstrumentFactor);
                Debug.Log("tenderLeavesYYY" + tenderLeaves);

                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "matureLeaves");
                matureLeaves = _val.Value * _pluckingInstrumentFactor;
                Debug.Log("matureLeavesXXX" + matureLeaves);

                Series leavestemp = leavesChart.chartData.series[0];
                leavestemp.data.Clear();
                leavestemp.data.Add(new Data(tenderLeaves, x, true));
                Series leavesmatures = leavesChart.chartData.series[1];
                leavesmatures.data.Clear();
                leavesmatures.data.Add(new Data(matureLeaves, x, true));
                leavesChart.UpdateChart();
                button.interactable = false;

                _valI = PluckingManagement.GetData<IntType>(pluckingTableName, index, "workerReq");
                workers.text = _valI.Value + "";

                _valI = PluckingManagement.GetData<IntType>(pluckingTableName, index, "grouping");

                // Clearing every toggle means a new instrument selection starts with no leaves
                // chosen. The write methods are what re-enable start.
                budsCheckBox.isOn = false;
                firstleafCheckBox.isOn = false;
                secondleafCheckBox.isOn = false;
                thirdleafCheckBox.isOn = false;
                fishleafCheckBox.isOn = false;
                motherleafCheckBox.isOn = false;
                group1CheckBox.isOn = false;
                group2CheckBox.isOn = false;
                groupAllCheckBox.isOn = false;

                val = _valI.Value;
                // Same border-highlight loop as in RefreshPlucking, keyed on the newly chosen ID
                // instead of the stored one.
                for (int j = 1; j <= noOfButtons; j++)
                {
                    _child = pluckingButtonsParent.transform.GetChild(j - 1);
                    _child1 = _child.Find("border");
                    if (_child.gameObject.GetComponent<PluckingInstrumentButton>().ID == ID)
                    {
                        _child1.gameObject.SetActive(true);
                    }
                    else
                    {
                        _child1.gameObject.SetActive(false);
                    }
                }

                _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "pluckInstrumentID");
                int instrumentID = _valI.Value;
                // Grouping 1, 2 or 3 shows the matching container and hides the other two. Any
                // other grouping value leaves the containers unchanged.
                if (val == 1)
                {
                    groupingCheckbox1.SetActive(true);
                    groupingCheckbox2.SetActive(false);
                    groupingCheckbox3.SetActive(false);

                }
                if (val == 2)
                {
                    groupingCheckbox2.SetActive(true);
                    groupingCheckbox1.SetActive(false);
                    groupingCheckbox3.SetActive(false);
                }
                if (val == 3)
                {
                    groupingCheckbox3.SetActive(true);
                    groupingCheckbox1.SetActive(false);
                    groupingCheckbox2.SetActive(false);
                }
                // resetPluck runs last, after the selection is applied. If this farm was plucking,
                // choosing another instrument stops it and returns its workers.
                resetPluck();
            }
            _UIManager.StatsRefresh();
        }

        /// <summary>
        /// Plays button sound 1 and shows the localized header and description for leaf type ID. It
        /// does not change any leaf flag or toggle.
        /// </summary>
        public void LeafButtonSelected(int ID)
        {
            _sfxPlay.sfxButton(1);
            entryName = prefixLeafType + ID;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            leafTypesHeader.text = _stringValue.Value;
            entryName = prefixLeafTypeDetails + ID;
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            leafTypesBody.text = _stringValue.Value;
        }

        /// <summary>
        /// Shows the clicked chemicals-series name as the header. The description comes from the
        /// localized entry "hover" + (seriesIndex + 50), so series 0 reads "hover50" and series 3
        /// reads "hover53". The togg argument is not read.
        /// </summary>
        public void OnLegendClick(int seriesIndex, bool togg)
        {
            Series _chemicalsChartSeries = chemicalsChart.chartData.series[seriesIndex];
            chemicalsChartHeader.text = _chemicalsChartSeries.name;
            entryName = "hover" + (seriesIndex + 50);
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            chemicalsChartBody.text = _stringValue.Value;
        }
        /// <summary>
        /// cateIndex is the 0-based compound category in compoundName order. Category 0 shows the
        /// name of LeafCompoundStatic row "compound1" and the localized text
        /// prefixleafCompoundDetails + "1".
        /// </summary>
        public void OnItemChemicalsOnLeafClick(int cateIndex, int seriesIndex)
        {
            entryName = "compound" + (cateIndex + 1);
            _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundStaticTableName, entryName, "name");
            chemicalsChartHeader.text = _stringValue.Value;
            entryName = prefixleafCompoundDetails + (cateIndex + 1);
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            chemicalsChartBody.text = _stringValue.Value;
        }

        /// <summary>
        /// Stores the slider value as the farm's restDays. The cast truncates, so 3.7 would be
        /// saved as 3, while the label shows the unrounded float.
        /// </summary>
        public void RestDaysValuesChanged()
        {
            float value = restDaysSlider.value;
            farmID = "farm" + tgsData._currentlySelectedLandID;
            restValuetext.text = "" + value;
            PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "restDays", new IntType((int)value));

        }


        /// <summary>
        /// Stops plucking on the selected farm, if active, without clearing the leaf flags. It
        /// refunds the current instrument's price and workers and lowers todayExpense by that
        /// price. Whether or not it stopped anything, it refreshes the land popup and the land view
        /// for a selected land.
        /// </summary>
        public void cancelPluck()
        {
            Debug.Log("cancelPluck");
            if (tgsData._currentlySelectedLandID > 0)
            {
                farmID = "farm" + tgsData._currentlySelectedLandID;
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive");

                if (_valB.Value == true)
                {
                    PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive", new BoolType(false));
                    PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "restDaysCounter", new IntType(0));
                    PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(0));
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_353", tgsData.language);
                    startStopPluck.text = _stringValue.Value;
                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                    _money = _valI.Value;
                    // The refund uses _currentlySelectedPluckingID. If another instrument were
                    // selected after starting, the refund would follow that instrument's price and
                    // workers rather than the one charged.
                    _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "price");
                    _valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                    _workers = _valI1.Value;
                    _valI1 = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "workerReq");
                    _money = _money + _valI.Value;
                    _workers = _workers + _valI1.Value;
                    GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(_money));
                    // todayExpense is reduced by the refunded price, reversing the increase made
                    // when plucking started.
                    tgsData.todayExpense = tgsData.todayExpense - _valI.Value;

                    GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));
                    priceR.gameObject.SetActive(true);
                }
                _UIManager.UpdateLandPopup(tgsData._currentlySelectedLandID);
                _UIManager.LandRefreshFromPlucking(tgsData._currentlySelectedLandID);
            }
        }

        /// <summary>
        /// Toggles plucking on the selected land. Stopping refunds the instrument's price and
        /// workers, clears all leaf flags and resets the toggles. Starting charges the price and
        /// workers only if both are affordable, then marks the farm as plucking and busy and stores
        /// the instrument. Both paths end by refreshing the land popup, the land view and the
        /// stats.
        /// </summary>
        public void StartStopPluckButtonPressed()
        {
            if (tgsData._currentlySelectedLandID > 0)
            {
                farmID = "farm" + tgsData._currentlySelectedLandID;
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive");

                if (_valB.Value == true)
                {
                    _sfxPlay.sfxButton(5);
                    PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive", new BoolType(false));
                    PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "restDaysCounter", new IntType(0));
                    PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(0));
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_353", tgsData.language);
                    startStopPluck.text = _stringValue.Value;
                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                    _money = _valI.Value;
                    _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "price");
                    _valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                    _workers = _valI1.Value;
                    _valI1 = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "workerReq");
                    _money = _money + _valI.Value;
                    _workers = _workers + _valI1.Value;
                    GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(_money));
                    tgsData.todayExpense = tgsData.todayExpense - _valI.Value;

                    GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));
                    priceR.gameObject.SetActive(true);

                    // Clears the six leaf flags before resetPluck. Because pluckingActive is
                    // already false at that point, resetPluck skips its refund branch and only
                    // clears toggles and refreshes the display.
                    for (int i = 0; i < pluckTypeKgs.Length; i++)
                    {
                        PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, pluckTypeKgs[i], new BoolType(false));
                    }
                    resetPluck();

                }
                else
                {
                    _sfxPlay.sfxButton(1);

                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                    _money = _valI.Value;
                    _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "price");
                    _valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                    _workers = _valI1.Value;
                    _valI1 = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "workerReq");


                    // Both resources must cover the cost. With money 100, price 150, workers 10
                    // and workerReq 4, nothing is charged and the money warning is shown.
                    if (_money >= _valI.Value && _workers >= _valI1.Value)
                    {
                        _money = _money - _valI.Value;
                        GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(_money));
                        tgsData.todayExpense = tgsData.todayExpense + _valI.Value;

                        _workers = _workers - _valI1.Value;
                        GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));
                        // Sets pluckingActive, resets restDaysCounter, sets busy to 1 and stores
                        // the instrument ID. RefreshPlucking and readPluck later rely on these
                        // values to restore this state.
                        PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive", new BoolType(true));
                        Debug.Log("SSTop_21");
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_354", tgsData.language);
                        startStopPluck.text = _stringValue.Value;
                        PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "restDaysCounter", new IntType(0));
                        PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(1));
                        PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "pluckInstrumentID", new IntType(_currentlySelectedPluckingID));
                        _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "grouping");

                    }
                    else
                    {
                        _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                        _money = _valI.Value;
                        _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                        _workers = _valI.Value;
                        _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "price");
                        _valI1 = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "workerReq");
                        // Each shortfall raises its own warning, so lacking both money and workers
                        // shows two messages in sequence.
                        if (_valI.Value > _money)
                        {
                            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_329", tgsData.language);
                            _UIManager.warningMessage(_stringValue.Value);
                        }
                        if (_valI1.Value > _workers)
                        {
                            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_330", tgsData.language);
                            _UIManager.warningMessage(_stringValue.Value);
                        }
                    }
                }
                _UIManager.UpdateLandPopup(tgsData._currentlySelectedLandID);
                _UIManager.LandRefresh(tgsData._currentlySelectedLandID);
                _UIManager.StatsRefresh();
            }
        }

        /// <summary>
        /// One-way version of the start path. If the farm is not plucking and money and workers
        /// suffice, it charges them, starts plucking with the current instrument and marks the
        /// panels busy through UIManager. If the farm is already plucking, nothing is charged. In
        /// every case it refreshes the popup and stats for a selected land.
        /// </summary>
        public void AutomaticallySchdeule()
        {
            if (tgsData._currentlySelectedLandID > 0)
            {
                farmID = "farm" + tgsData._currentlySelectedLandID;
                _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive");
                bool pluckingActive = _valB.Value;

                _sfxPlay.sfxButton(1);

                _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                _money = _valI.Value;
                _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "price");
                _valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                _workers = _valI1.Value;
                _valI1 = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "workerReq");

                // Checking pluckingActive is what stops repeated recomputes from charging the same
                // farm again. CalculateYield calls this on every positive-yield refresh.
                if (pluckingActive == false)
                {
                    if (_money >= _valI.Value && _workers >= _valI1.Value)
                    {
                        _money = _money - _valI.Value;
                        GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(_money));
                        tgsData.todayExpense = tgsData.todayExpense + _valI.Value;

                        _workers = _workers - _valI1.Value;
                        GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));
                        PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive", new BoolType(true));
                        Debug.Log("SSTop_21");
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_354", tgsData.language);
                        startStopPluck.text = _stringValue.Value;
                        PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "restDaysCounter", new IntType(0));
                        PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(1));
                        PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "pluckInstrumentID", new IntType(_currentlySelectedPluckingID));
                        _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "grouping");

                        _UIManager.SetAllPanelsBusyFromPlucking(tgsData._currentlySelectedLandID);
                    }
                    else
                    {
                        _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                        _money = _valI.Value;
                        _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                        _workers = _valI.Value;
                        _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "price");
                        _valI1 = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "workerReq");
                        if (_valI.Value > _money)
                        {
                            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_329", tgsData.language);
                            _UIManager.warningMessage(_stringValue.Value);
                        }
                        if (_valI1.Value > _workers)
                        {
                            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_330", tgsData.language);
                            _UIManager.warningMessage(_stringValue.Value);
                        }
                    }
                }
                _UIManager.UpdateLandPopup(tgsData._currentlySelectedLandID);
                _UIManager.StatsRefresh();
            }
        }

        /// <summary>
        /// Sends a preview to the write method that matches the current instrument's grouping (1, 2
        /// or 3). Other grouping values do nothing.
        /// </summary>
        public void previewPluck()
        {
            _valI = PluckingManagement.GetData<IntType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "grouping");

            if (_valI.Value == 1)
            {
                writePluck();
            }
            if (_valI.Value == 2)
            {
                writePluck2Group();
            }
            if (_valI.Value == 3)
            {
                writePluckAll();
            }
        }

        /// <summary>
        /// Estimates the plucked amount for farm ID. The farm's tender and mature leaves are scaled
        /// by the instrument's yield factor, and each enabled leaf flag adds a fixed share. If the
        /// total is positive and pest is within the cutoff, plucking is started automatically. The
        /// leaves chart is redrawn along the way.
        /// </summary>
        float CalculateYield(int ID)
        {
            float bud = 0, firstLeaf = 0, secondleaf = 0, thirdLeaf = 0, motherLeaf = 0, fishLeaf = 0;
            float matureLeaf;
            float tenderLeaf;
            farmID = "farm" + ID;
            landID = "land" + ID;

            _val = GameState.GetData<FloatType>(gameStateTableName, globals, "kgsDivider");
            float kgsDivider = _val.Value;

            _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
            string entryID = "clone" + _valI.Value;
            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "area");
            int area = _valI.Value;
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "growth");
            float growth = _val.Value;
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pluckingTable");
            float pluckingTable = _val.Value;
            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, entryID, "shoot");
            float shoot = _val.Value;
            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, entryID, "yield");
            float maxYield = _val.Value;
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");
            float pest = _val.Value;

            // The yield factor comes from _currentlySelectedPluckingID, not from the farm's stored
            // instrument, so the estimate follows the instrument currently selected in the panel.
            _val = PluckingManagement.GetData<FloatType>(pluckingTableName, "pluckInstrument" + _currentlySelectedPluckingID, "yield");
            float _pluckingInstrumentFactor = _val.Value;
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "tenderLeaves");
            tenderLeaf = _val.Value * _pluckingInstrumentFactor;
            Debug.Log("tenderLeavesXXX" + tenderLeaf);

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "matureLeaves");
            matureLeaf = _val.Value * _pluckingInstrumentFactor;
            Debug.Log("matureLeavesXXX" + matureLeaf);

            Series leavestemp = leavesChart.chartData.series[0];
            leavestemp.data.Clear();
            leavestemp.data.Add(new Data(tenderLeaf, x, true));
            Series leavesmatures = leavesChart.chartData.series[1];
            leavesmatures.data.Clear();
            leavesmatures.data.Add(new Data(matureLeaf, x, true));
            leavesChart.UpdateChart();

            // Tender leaves feed bud (10%), firstLeaf (20%) and 2ndLeaf (20%). Mature leaves feed
            // 3rdLeaf (20%), motherLeaf (20%) and fishLeaf (10%). With all flags on, the total is
            // half the tender amount plus half the mature amount.
            _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "bud");
            if (_valB.Value == true) { bud = tenderLeaf * 0.10f; }
            else { bud = 0; }
            _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf");
            if (_valB.Value == true) { firstLeaf = tenderLeaf * 0.20f; }
            else { firstLeaf = 0; }
            _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf");
            if (_valB.Value == true) { secondleaf = tenderLeaf * 0.20f; }
            else { secondleaf = 0; }
            _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf");
            if (_valB.Value == true) { thirdLeaf = matureLeaf * 0.20f; }
            else { thirdLeaf = 0; }
            _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf");
            if (_valB.Value == true) { motherLeaf = matureLeaf * 0.20f; }
            else { motherLeaf = 0; }
            _valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf");
            if (_valB.Value == true) { fishLeaf = matureLeaf * 0.10f; }
            else { fishLeaf = 0; }

            // Example: tender 80 and mature 40 with every flag set give 8 + 16 + 16 + 8 + 8 + 4 =
            // 40. The sum is rounded to one decimal place, so 12.34 becomes 12.3.
            float total = (float)Math.Round(bud + firstLeaf + secondleaf + thirdLeaf + motherLeaf + fishLeaf, 1);

            // The pest check uses the selected land, not the ID argument. DisplayChemicalCompounds
            // passes the selected land, so the two agree on that path.
            farmID = "farm" + tgsData._currentlySelectedLandID;
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");

            // A positive total within the pest cutoff enables start and immediately calls
            // AutomaticallySchdeule, so choosing leaves can charge money and workers without
            // pressing start. This path returns before the land refresh below.
            if (total > 0 && _val.Value <= _dayprogress.pestCutoff)
            {
                Debug.Log("bug1");
                _startStopPluckButton.interactable = true;
                AutomaticallySchdeule();
                return total;
            }
            else
            {
                Debug.Log("bug");
                _startStopPluckButton.interactable = false;
            }
            // Reached only when start is disabled (zero total or pest too high); it refreshes the
            // land view for the selected land.
            _UIManager.LandRefreshFromPlucking(tgsData._currentlySelectedLandID);

            return total;
        }

        /// <summary>
        /// Re-reads the global level and re-applies locks to every cached instrument button. Demo
        /// mode takes precedence: in a demo, any instrument whose "demo" column is false is locked
        /// with the demo message, whatever its level. Otherwise the same level rule as Initialize
        /// applies.
        /// </summary>
        public void refreshLevels()
        {
            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level").Value;
            level = _level;
            for (int i = 0; i < buttoncache.Count; i++)
            {
                buttonID = "pluckInstrument" + (i + 1);
                Button button = buttoncache[i].GetComponent<Button>();
                _child = buttoncache[i].transform.Find("level");
                _valI = PluckingManagement.GetData<IntType>(pluckingTableName, buttonID, "level");
                _valB = PluckingManagement.GetData<BoolType>(pluckingTableName, buttonID, "demo");
                bool D_check = _valB.Value;

                if (tgsData.demo && !D_check)
                {
                    _child.gameObject.SetActive(true);
                    button.interactable = false;
                    _child = _child.transform.Find("levelT");
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_518", tgsData.language);
                    entryName = _stringValue.Value;
                    _name = _child.GetComponent<TextMeshProUGUI>();
                    _name.text = entryName;
                }
                else if (level >= _valI.Value)
                {
                    button.interactable = true;
                    _child.gameObject.SetActive(false);

                }
                else
                {
                    // Locked by level. The "levelT" text shows the localized prefix and the
                    // required level, for example "<text> 4", and the button is disabled.
                    // RefreshPlucking may still disable an unlocked button afterwards for
                    // altitude.
                    _child.gameObject.SetActive(true);
                    button.interactable = false;
                    _child = _child.transform.Find("levelT");
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);
                    entryName = _stringValue.Value + " " + _valI.Value;
                    _name = _child.GetComponent<TextMeshProUGUI>();
                    _name.text = entryName;


                }

            }

        }

    }
}
