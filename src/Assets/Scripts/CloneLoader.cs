/*
 * Runs the clone selection screen: it builds one button per entry of the CloneProperties table and
 * shows the chosen clone's property bars, altitude fit, tea-type fit, aroma chemicals and flavour
 * radar. It also charges money and one worker when a clone is bought for the selected land.
 * Nothing is built until the GameState database raises OnDatabaseLoaded, after which Initialize
 * runs once to create the buttons and fill chart labels from the localized UI table.
 * RefreshCloneLoader switches the panel between close, buy, manage and factsheet modes.
 * CloneButtonSelected and CloneProperty feed the chart-filling methods through shared scratch
 * fields. Table keys are built as "clone"+n, "land"+n and "farm"+n, with n taken from
 * tgsData._currentlySelectedLandID or a clone number, so those entries must exist under exactly
 * those names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Databox;
using Databox.Dictionary;
using TMPro;
using Steamworks;

namespace ChartUtil.Demo 
{
    /// <summary>
    /// Expects UIManager, PlantManage, LeafLoop and sfxPlay on the same GameObject, because Start
    /// fetches all four with GetComponent and later methods use them without null checks.
    /// </summary>
    public class CloneLoader : MonoBehaviour
    {
        /// <summary>
        /// Shared game data: supplies the language column used for every localized lookup, the
        /// selected land ID, the demo flag and the running todayExpense total.
        /// </summary>
        public TGSScriptableObjects tgsData;
        private string uItableName = "UILocalizedStatic";
        private string leafCompoundStaticTableName = "LeafCompoundsStatic";
        private string leafChemicalsStaticTableName = "LeafChemicalsStatic";
        private string landPropertiesTableName = "LandProperties";
        private string gameStateTableName = "GameState";
        private string clonePropertiesTableName = "CloneProperties";
        private string plantPropertiesTableName = "PlantProperties";
        /// <summary>
        /// Entry name in the GameState table that holds the level, money, workers and headStart
        /// values.
        /// </summary>
        private string globals = "globals";
        private string language = "language";

        [Header("Databox")]
        public DataboxObject UILocalizedStatic;
        public DataboxObject LeafCompoundStatic;
        public DataboxObject LeafChemicalsStatic;
        public DataboxObject GameState;
        public DataboxObject CloneProperties;
        public DataboxObject PlantProperties;
        public DataboxObject LandProperties;

        // Clone Selection Screen
        public RectTransform clonePanel;
        /// <summary>
        /// Shown whenever the land or farm is busy and in factsheet mode, alongside or instead of
        /// the buy controls.
        /// </summary>
        public RectTransform busyPanel;
        /// <summary>
        /// The A subpanels are active in buy and factsheet modes; the B subpanels are active in
        /// manage mode.
        /// </summary>
        public GameObject subpanelA1, subpanelA2, subpanelA3;
        public GameObject subpanelB1, subpanelB2, subpanelB3; 

        private CanvasGroup _canvasGroup;
        /// <summary>
        /// Scratch holders reused by almost every method, so a value left here by one call is
        /// overwritten by the next and must not be read across calls.
        /// </summary>
        private StringType _stringValue,_stringValue1;
        private FloatType _val, _val1;
        private IntType _valI, _valI1;
        private int val;
        private FloatType _wt;
        private BoolType _valB, _valB1;
        private string entryName, buttonID, landID, farmID; 
        /// <summary>
        /// Passed as the second argument of every chart Data point; this class never assigns it, so
        /// every point gets the float default of zero.
        /// </summary>
        private float x;
        
        private Button _aromaButton;
        private float value;
        private string[] flavour;
        /// <summary>
        /// Set only by DatabaseLoaded; together with flag it decides whether tryInit may build the
        /// screen.
        /// </summary>
        private bool dataready;

        [Header("Clone Buttons")]
        public int noOfCloneButtons;
        /// <summary>
        /// Buttons in creation order, so index i always belongs to entry "clone"+(i+1);
        /// refreshLevels relies on that mapping.
        /// </summary>
        private List<GameObject> buttoncache = new List<GameObject>();
        public GameObject cloneButtonPrefab;
        public GameObject cloneButtonParent;
        private Transform _child, _child1;
        
        private GameObject createdButton;
        
        TextMeshProUGUI _name, price;

        // Clone Overview Buy Panel localization keys
        public string prefixCloneDetails;
        public string prefixcloneProperties;
        public string prefixclonePropertiesDetails;
        public string prefixFlavours;
        public string prefixPlantTreatmentImpact;
        public string prefixPlantTreatmentDetails ;
        public string prefixPlantManageLeavesLegends ;
        public string prefixleafCompoundDetails;
        public string prefixLeafCompundLegends ;
        
        // Clone Overview Buy Panel
        [Header("Clone Buy Panel")]
        public Chart clonePropertieschart;
        public Chart flavourChart;
        public Chart plantPropertiesChart;
        
        public Chart chemicalsChart;
        public Chart leavesChart;
        
        public GameObject flavourChartLabelParent;
        public GameObject dominantChemicalsLabelParent;

        /// <summary>
        /// The clone whose details are on screen and which cloneBuyButtonPressed will buy;
        /// CloneProperty overwrites it every time it runs.
        /// </summary>
        public int _currentlySelectedcloneID = 1;
        private int selectedCloneButtonID;
        /// <summary>
        /// Ten compound keys in chart order; the buy code copies each from the land to the farm,
        /// and bar k of the chemicals chart matches entry "compound"+(k+1).
        /// </summary>
        private string[] compoundName= {"enzymes", "flavonols","aminoAcids", "carotenoids", "trichomes", "caffeine","theanine", "chloroplast", "violaxanthin", "isoprenes"};
        private string[] compoundNames= {"enzymes", "flavonols","aminoAcids", "carotenoids", "trichomes", "caffeine","theanine", "chloroplast", "violaxanthin", "isoprenes"};

        public TextMeshProUGUI cloneName, cloneDetails,cloneOrigin,priceR;
        public TextMeshProUGUI plantPropertiesHeader,plantPropertiesDetails;
        public TextMeshProUGUI chemicalsChartHeader, chemicalsChartBody;
        public TextMeshProUGUI age;
        public TextMeshProUGUI cultivar;
        
        IntType _level;
        int level;

        public TextMeshProUGUI propDetails, chemicalsDetails;

        UIManager _UIManager;
        PlantManage _plantManage;

        private sfxPlay _sfxPlay;

        /// <summary>
        /// Becomes true at the start of Initialize so the buttons are never created twice.
        /// </summary>
        bool flag = false;

        public TextMeshProUGUI altitude, lAltitude, altitudeWarning;
        string warning = "";

        /// <summary>
        /// Altitude warning colours: green for a good match, yellow for a partial one, red for a
        /// poor one.
        /// </summary>
        Color _green = new Color(0.4862745f, 0.7843138f, 0.2313726f);
        Color _yellow = new Color(0.9372550f, 0.8039216f, 0.3882353f);
        Color _red = new Color(1.0000000f, 0.3197148f, 0.0330189f);

        Color _tempW = new Color(0.9372550f, 0.8039216f, 0.3882353f);
        Color _tempG = new Color(0.5098040f, 0.6431373f, 0.3333333f);
        Color _tempO = new Color(1.0000000f, 0.6470588f, 0.6470588f);
        Color _tempB = new Color(0.5094340f, 0.1642864f, 0.0024030f);

        LeafLoop _leafloop;

        /// <summary>
        /// Bar images whose fillAmount shows how well the selected clone suits each tea type.
        /// </summary>
        public Image whiteW;  // Reference to the Image component
        public Image oolongW;  // Reference to the Image component
        public Image greenW;  // Reference to the Image component
        public Image blackW;
        /// <summary>
        /// Opened when a purchase starts while the headStart flag in GameState is false.
        /// </summary>
        public GameObject headStartPanel;

        /// <summary>
        /// Caches the sibling components; Initialize and the refresh methods depend on these
        /// references, so they must be set before those run.
        /// </summary>
        void Start()
        {
            _UIManager = GetComponent<UIManager>();
            _plantManage = GetComponent<PlantManage>();
            _leafloop = GetComponent<LeafLoop>();
            _sfxPlay = GetComponent<sfxPlay>();
        }

        /// <summary>
        /// Subscribes while enabled and OnDisable removes the handler, so a disabled loader does
        /// not react to a database load.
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
        /// Records that data is available and attempts the one-time setup.
        /// </summary>
        private void DatabaseLoaded()
        {
            dataready = true;
            tryInit();
        }
        //
        // Checks if the clones have been intialized otherwise initializes them 
        private void tryInit()
        {
            // Both conditions are required: the data must be loaded and setup must not have run
            // yet.
            if (dataready && !flag)
            {
                Initialize();
            }
        }
        //
        // Logic to set up the clone buttons and their properties
        private void Initialize()
        {

            // Set before any work so that a second load event during or after setup does nothing.
            flag = true;

            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
            level = _level.Value;

            Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> cloneData;
            cloneData = CloneProperties.GetEntriesFromTable(clonePropertiesTableName);
            // The loop assumes the entries are named clone1 through cloneN with no gaps; with
            // three entries it builds buttons for clone1, clone2 and clone3.
            noOfCloneButtons = cloneData.Count;
            for (int i = 1; i <= noOfCloneButtons; i++)
            {
                buttonID = "clone" + i.ToString();
                // Each button is parented under cloneButtonParent, and CloneButtonSelected later
                // finds them there by child index.
                createdButton = Instantiate(cloneButtonPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity, cloneButtonParent.transform);
                createdButton.name = "treatment" + i.ToString();
                // The CloneButton ID is the 1-based clone number used to build the "clone"+ID key
                // when the button is clicked.
                createdButton.GetComponent<CloneButton>().ID = i;
                _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, buttonID, "name");

                _child = createdButton.transform.Find("Title");
                _name = _child.GetComponent<TextMeshProUGUI>();
                _name.text = _stringValue.Value;
                
                _valI = CloneProperties.GetData<IntType>(clonePropertiesTableName, buttonID, "price");
                _child = createdButton.transform.Find("Price");
                price = _child.GetComponent<TextMeshProUGUI>();
                price.text = "$" + _valI.Value.ToString();

                _child = createdButton.transform.Find("level");
                _valI = CloneProperties.GetData<IntType>(clonePropertiesTableName, buttonID, "level");
                Button _aButton = createdButton.GetComponent<Button>();
                // Locks the button when the player's level is below the clone's required level,
                // e.g. level 2 against required 4 disables it and shows the level badge.
                if (level >= _valI.Value)
                {
                    _aButton.interactable = true;
                    _child.gameObject.SetActive(false);
                }
                else
                {
                    _child.gameObject.SetActive(true);
                    _aButton.interactable = false;

                    _child = _child.transform.Find("levelT");
                    // The badge text is the localized UI_325 string followed by the required level
                    // number.
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);
                    entryName = _stringValue.Value + " " + _valI.Value.ToString();
                    _name = _child.GetComponent<TextMeshProUGUI>();
                    _name.text = entryName;

                }

                buttoncache.Add(createdButton);
            }

            //productionProperties
            for (int i = 1; i <= 6; i++)
            {
                entryName = prefixcloneProperties + i.ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                clonePropertieschart.chartData.categories[i - 1] = _stringValue.Value;
            }
            clonePropertieschart.UpdateChart();

            //leafflavour1 //flavour 2 for the grid
            for (int i = 1; i <= 11; i++)
            {

                entryName = prefixFlavours + i.ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                
                _child = flavourChartLabelParent.transform.GetChild(i - 1);
                _name = _child.GetComponent<TextMeshProUGUI>();
                _name.text = _stringValue.Value;

                flavourChart.chartData.categories[i - 1] = _stringValue.Value;
            }
            flavourChart.UpdateChart();


            //dominantChemcailsDetails
            for (int i = 1; i <= 27; i++)
            {
                _child = dominantChemicalsLabelParent.transform.GetChild(i - 1);

                // Getting aromabutton ID
                int ID=0;
                // The AromaButton ID, not the child index, is what the LeafLoop tea-type arrays
                // contain.
                ID = _child.GetComponent<AromaButton>().ID;
                

                string chemicalsAromaButtonID = _child.name;
                _stringValue = LeafChemicalsStatic.GetData<StringType>(leafChemicalsStaticTableName, chemicalsAromaButtonID, "name");
                _child = dominantChemicalsLabelParent.transform.GetChild(i - 1).GetChild(0);
                _name = _child.GetComponent<TextMeshProUGUI>();
                // The first child of each aroma button holds its label text.
                _name.text = _stringValue.Value;

                // coloring the aroma buttons acordingly to the teatype they are in 

                bool _flag = false;

                // Each tea type has its own dot under "dots"; a dot is active only if the button's
                // ID appears anywhere in that tea type's LeafLoop array, so one chemical can show
                // several dots.
                _child = dominantChemicalsLabelParent.transform.GetChild(i - 1).Find("dots/colorW");

                for (int j = 0; j < _leafloop.whiteA.Length; j++)
                {

                    if (_leafloop.whiteA[j] == ID)
                    {

                        _flag = true;

                    }
                }

                if (_flag)
                {
                    _child.gameObject.SetActive(true);
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }

                _flag = false;

                _child = dominantChemicalsLabelParent.transform.GetChild(i - 1).Find("dots/colorG");

                for (int j = 0; j < _leafloop.greenA.Length; j++)
                {

                    if (_leafloop.greenA[j] == ID)
                    {

                        _flag = true;
                    }
                }

                if (_flag)
                {
                    _child.gameObject.SetActive(true);
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }

                _flag = false;

                _child = dominantChemicalsLabelParent.transform.GetChild(i - 1).Find("dots/colorO"); ;

                for (int j = 0; j < _leafloop.oolongA.Length; j++)
                {

                    if (_leafloop.oolongA[j] == ID)
                    {
                        _flag = true;
                    }
                }

                if (_flag)
                {

                    _child.gameObject.SetActive(true);
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }

                _flag = false;

                _child = dominantChemicalsLabelParent.transform.GetChild(i - 1).Find("dots/colorB"); ;

                for (int j = 0; j < _leafloop.blackA.Length; j++)
                {

                    if (_leafloop.blackA[j] == ID)
                    {
                        _flag = true;
                    }
                }

                if (_flag)
                {

                    _child.gameObject.SetActive(true);
                }
                else
                {
                    _child.gameObject.SetActive(false);
                }

            }

            //plant properties

            for (int i = 1; i <= 6; i++)
            {
                entryName = prefixPlantTreatmentImpact + i.ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                plantPropertiesChart.chartData.categories[i - 1] = _stringValue.Value;
            }
            plantPropertiesChart.UpdateChart();
            
            // Series 0 of the leaves chart takes legend 1 and holds tender leaves; series 1 takes
            // legend 2 and holds mature leaves, as filled in manage mode.
            entryName = prefixPlantManageLeavesLegends + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            leavesChart.chartData.series[0].name = _stringValue.Value;
            entryName = prefixPlantManageLeavesLegends + "2";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            leavesChart.chartData.series[1].name = _stringValue.Value;

            // Reapplies the level locks and adds the demo locks, which the loop above does not
            // check.
            refreshLevels();
        }
        //
        // Refreshing Clone selection screen for buying, managing or purchasing
        public void RefreshCloneLoader(int ID) //0 close, 1 buy, 2 manage, 3 factsheets
        {
            // Read on every call, so the panel needs a CanvasGroup component.
            _canvasGroup = clonePanel.GetComponent<CanvasGroup>();

            // ID = 0 --> close
            // ID = 1 --> buy
            // ID = 2 --> manage
            // ID = 3 --> factsheets

            //close
            if (ID == 0)
            {
                // Hiding uses alpha plus interactable and blocksRaycasts, so the panel stays
                // active but invisible and ignores clicks.
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;

                busyPanel.gameObject.SetActive(false);

            }

            //buy
            if (ID == 1)
            {
                // The land's busy value decides whether the buy panel can be used.
                landID = "land" + tgsData._currentlySelectedLandID.ToString();

                _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "busy");

                //remove clone production details
                subpanelA1.SetActive(true);
                subpanelA2.SetActive(true);
                subpanelA3.SetActive(true);

                subpanelB1.SetActive(false);
                subpanelB2.SetActive(false);
                subpanelB3.SetActive(false);

                // Any busy value above zero hides the buy panel and shows the busy panel; zero
                // opens the panel for buying.
                if (_valI.Value > 0)
                {
                    _canvasGroup.alpha = 0;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;
                    // Opening the buy screen always selects clone 1, which also updates
                    // _currentlySelectedcloneID and the price for the current land.
                    CloneButtonSelected(1);
                    busyPanel.gameObject.SetActive(true);
                }
                else
                {
                    _canvasGroup.alpha = 1;
                    _canvasGroup.interactable = true;
                    _canvasGroup.blocksRaycasts = true;
                    CloneButtonSelected(1);
                    busyPanel.gameObject.SetActive(false);
                } 
               

            }

            //factsheets
            if (ID == 3)
            {

                // Factsheet mode is visible but not clickable, and shows the clone already planted
                // on this farm.
                _canvasGroup.alpha = 1;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;

                subpanelA1.SetActive(true);
                subpanelA2.SetActive(true);
                subpanelA3.SetActive(true);

                subpanelB1.SetActive(false);
                subpanelB2.SetActive(false);
                subpanelB3.SetActive(false);

                farmID = "farm" + tgsData._currentlySelectedLandID.ToString();

                // The farm record stores which clone was bought, written by cloneBuyButtonPressed.
                _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
                string cloneEntry = "clone" + _valI.Value.ToString();
                _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, cloneEntry, "name");
                cultivar.text = _stringValue.Value;

                // This also sets _currentlySelectedcloneID to the farm's clone.
                CloneProperty(_valI.Value);

                DisplayChemicalCompounds();

                busyPanel.gameObject.SetActive(true);
            }

            //manage
            if (ID == 2)
            {
                landID = "land" + tgsData._currentlySelectedLandID.ToString();
                farmID = "farm" + tgsData._currentlySelectedLandID.ToString();
                _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "busy");
                _valI1 = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "busy");
                // The manage panel becomes read-only while either the farm or the land is busy.
                if (_valI.Value > 0 || _valI1.Value > 0)
                {
                    _canvasGroup.alpha = 1;
                    _canvasGroup.interactable = false;
                    _canvasGroup.blocksRaycasts = false;

                    subpanelA1.SetActive(false);
                    subpanelA2.SetActive(false);
                    subpanelA3.SetActive(false);

                    subpanelB1.SetActive(true);
                    subpanelB2.SetActive(true);
                    subpanelB3.SetActive(true);

                    busyPanel.gameObject.SetActive(true);

                }
                else
                {
                    busyPanel.gameObject.SetActive(false);
                    _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");

                    _canvasGroup.alpha = 1;
                    _canvasGroup.interactable = true;
                    _canvasGroup.blocksRaycasts = true;

                    subpanelA1.SetActive(false);
                    subpanelA2.SetActive(false);
                    subpanelA3.SetActive(false);

                    subpanelB1.SetActive(true);
                    subpanelB2.SetActive(true);
                    subpanelB3.SetActive(true);
                }

                _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
                entryName = "clone" + _valI.Value.ToString();
                _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, entryName, "name");
                cultivar.text = _stringValue.Value;

                _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, entryName, "origin");
                _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "cloneProperties8", tgsData.language);

                //cloneDetails
                entryName = prefixCloneDetails + _valI.Value.ToString();
                // Leaves 
                farmID = "farm" + tgsData._currentlySelectedLandID.ToString();

                // Each leaves series is cleared and given one point from the farm record, so the
                // chart always shows the current values.
                Series _series = leavesChart.chartData.series[0];
                _series.data.Clear();
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "tenderLeaves");
                value = _val.Value;
                _series.data.Add(new Data(value, x));

                 _series = leavesChart.chartData.series[1];
                _series.data.Clear();
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "matureLeaves");
                value = _val.Value;
                _series.data.Add(new Data(value, x));

                leavesChart.UpdateChart();
                
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "plantAge");
                // The age is truncated, e.g. 12.9 becomes 12, before PlantManage.calculateDay1
                // turns it into the displayed text.
                val = ((int)_val.Value);
                entryName = _plantManage.calculateDay1(val);
                age.text = entryName;

                _valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
                string cloneEntry = "clone" + _valI.Value.ToString();
                _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, cloneEntry, "name");
                cultivar.text = _stringValue.Value;

                // Refreshes the property bars, altitude and tea-type bars, aroma grid and plant
                // graph for the farm's clone, then the farm's compound chart.
                CloneProperty(_valI.Value);
                DisplayChemicalCompounds();

            }

        }
        //
        // Getting the Selected Clone, which in turn is used to calculate the price of the clone for the current Land
        public void CloneButtonSelected(int ID)
        {
            _sfxPlay.sfxButton(1);
            selectedCloneButtonID = ID;

            entryName = "clone" + ID.ToString();
            _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, entryName, "name");
            cloneName.text = _stringValue.Value;

            _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, entryName, "origin");
            _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "cloneProperties8", tgsData.language);
            // The origin line is the localized label, a dash, then the clone's origin value.
            cloneOrigin.text = _stringValue1.Value + "- " + _stringValue.Value;

            _valI = CloneProperties.GetData<IntType>(clonePropertiesTableName, entryName, "price");

            int price = _valI.Value;

            string landID;
            landID = "land" + tgsData._currentlySelectedLandID.ToString();

            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "area");

            // The shown price is per-area price times land area, e.g. 20 per unit on an area of 5
            // shows $100.
            price *= _valI.Value;

            priceR.text = "$" + price.ToString();

            entryName = prefixCloneDetails + ID.ToString();

            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            cloneDetails.text = _stringValue.Value;

            entryName = prefixclonePropertiesDetails + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            propDetails.text = _stringValue.Value;

            // Walks the first noOfCloneButtons children of cloneButtonParent and turns on the
            // border only on the button whose ID matches the click.
            for (int i = 1; i <= noOfCloneButtons; i++)
            {
                _child = cloneButtonParent.transform.GetChild(i - 1);
                _child1 = _child.Find("border");
                if (_child.gameObject.GetComponent<CloneButton>().ID == ID)
                {
                    _child1.gameObject.SetActive(true);
                }
                else
                {
                    _child1.gameObject.SetActive(false);
                }

            }
            CloneProperty(ID);
        }

        //
        // This block of code is responsible for populating the clone-specific properties
        public void CloneProperty(int ID)
        {
            _currentlySelectedcloneID = ID;

            buttonID = "clone" + ID.ToString();

            entryName = prefixclonePropertiesDetails + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            propDetails.text = _stringValue.Value;

            // Values are added in the order yield, frame, leafType, shoot, rooting, pestMax,
            // matching the six categories set in Initialize and the index
            // OnItemClonePropertiesClick receives.
            Series _series = clonePropertieschart.chartData.series[0];
            _series.data.Clear();

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "yield");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "frame");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "leafType");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "shoot");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "rooting");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "pestMax");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            // Get the clone's preferred altitude
            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "altitude");
            altitude.text = _val.Value.ToString();
            float _altitude = _val.Value;

            // Get the land's average altitude
            landID = "land" + tgsData._currentlySelectedLandID.ToString();
            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "altitude");
            float _lAltitude = _val.Value;

            lAltitude.text = _lAltitude.ToString();
            // Calculate the absolute difference
            // Calculate the suitability based on the ratio of the difference to the range
            float ratio = Mathf.Max(0, 1 - Mathf.Abs(_altitude - _lAltitude) / 700f); // 700 is the range of difference between min and max altitudes suitable

            // The ratio always lies between 0 and 1, so exactly one band applies: 0.7 and up is
            // green, 0.3 up to 0.7 is yellow, below 0.3 is red.
            if(ratio >= 0.7f && ratio <= 1f)
            {
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_429", tgsData.language);
                warning = _stringValue.Value;
                altitudeWarning.color = _green;
            } 

            if (ratio >= 0.3f && ratio < 0.7f)
            {
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_430", tgsData.language);
                warning = _stringValue.Value;
                altitudeWarning.color = _yellow;
            }

            if (ratio >= 0f && ratio < 0.3f)
            {
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_431", tgsData.language);
                warning = _stringValue.Value;
                altitudeWarning.color = _red;
            }

            // Update the fill of each tea type to match the clone's suitability for it.
            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "White");
            // Suitability 0.5 maps to an empty bar and 1 to a full one, e.g. 0.75 gives 0.5; Remap
            // does not clamp, so values outside 0.5 to 1 give results outside 0 to 1.
            whiteW.fillAmount = Remap(_val.Value, 0.5f, 1f, 0, 1);

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "Green");
            greenW.fillAmount = Remap(_val.Value, 0.5f, 1f, 0, 1);

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "Oolong");
            oolongW.fillAmount = Remap(_val.Value, 0.5f, 1f, 0, 1);

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "Black");
            blackW.fillAmount = Remap(_val.Value, 0.5f, 1f, 0, 1);

            // Applied once, after the bands above have chosen the text and colour.
            altitudeWarning.text = warning;

            clonePropertieschart.UpdateChart();

            // DominantChemicalsGrid also builds and draws the flavour radar through CloneFlavour.
            DominantChemicalsGrid(ID);

            PlantPropertiesGraph(ID);
        }

        // Function to remap a value from one range to another
        private float Remap(float value, float from1, float to1, float from2, float to2)
        {
            return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
        }
        //
        // This code sets wether the flavours are on or off depending on the clone being selected 
        public void DominantChemicalsGrid(int ID)
        {
            buttonID = "clone" + ID.ToString();
            Image _image;
            Color _absentColor = new Color(0.5f, 0.5f, 0.5f);
            Color _presentColor = new Color(0.7764707f, 0.7529413f, 0.3882353f);

            // Every total starts at 1, so a flavour with no contributing chemical still plots a
            // small base value instead of zero.
            float[] flavour = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            for (int i = 1; i <= 27; i++)
            {

                _child = dominantChemicalsLabelParent.transform.GetChild(i - 1);
                string name = _child.name;
                _image = _child.GetComponent<Image>();
                _aromaButton = _child.GetComponent<Button>();

                // The child's name doubles as the column name in CloneProperties, so the button
                // names and the clone columns must match.
                _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, name);

                if (_val.Value > 0)
                {
                    // Strength sets the opacity, clamped so faint chemicals stay visible, e.g.
                    // 0.05 shows at 0.2 and 1.4 at 1.
                    _presentColor.a = Mathf.Clamp(_val.Value, 0.2f, 1);
                    _image.color = _presentColor;
                    _aromaButton.interactable = true;

                    // Green 

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "green");

                    if (_valB1.Value)
                    {
                        flavour[0] += _val.Value;
                    }

                    // floral 

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "floral");
                    if (_valB1.Value)
                    {
                        flavour[1] += _val.Value;
                    }

                    // fruit

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "fruit");

                    if (_valB1.Value)
                    {
                        flavour[2] += _val.Value;
                    }

                    // spice

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "spice");
                    if (_valB1.Value)
                    {
                        flavour[3] += _val.Value;
                    }

                    // wood

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "wood");
                    if (_valB1.Value)
                    {

                        flavour[4] += _val.Value;
                    }

                    // nuts

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "nuts");

                    if (_valB1.Value)
                    {

                        flavour[5] += _val.Value;
                    }

                    // cream

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "cream");

                    if (_valB1.Value)
                    {

                        flavour[6] += _val.Value;
                    }

                    // mineral

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "mineral");

                    if (_valB1.Value)
                    {

                        flavour[7] += _val.Value;
                    }

                    // Bitter  

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "bitter");

                    if (_valB1.Value)
                    {

                        flavour[8] += _val.Value;

                    }

                    //umami

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "umami");

                    if (_valB1.Value)
                    {
                        flavour[9] += _val.Value;
                    }

                    // sweet

                    _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "sweet");

                    if (_valB1.Value)
                    {

                        flavour[10] += _val.Value;
                    }

                }
                else
                {
                    // A strength of zero or less greys the button and disables it, and adds
                    // nothing to any flavour.
                    _image.color = _absentColor;
                    _aromaButton.interactable = false;
                }
            }
            CloneFlavour(flavour, ID);


        }
        //
        // Responsible code for generating the bar graph for temperature, soil nutrients and water
        private void PlantPropertiesGraph(int ID)
        {
            string farmID = "farm" + tgsData._currentlySelectedLandID.ToString();


            entryName = prefixPlantTreatmentImpact + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            plantPropertiesHeader.text = _stringValue.Value;

            entryName = prefixPlantTreatmentDetails + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            plantPropertiesDetails.text = _stringValue.Value;

            // Values go in the order growthFactor, root, height, pluckingTable, pest, weed,
            // matching the categories set from prefixPlantTreatmentImpact in Initialize.
            Series _series = plantPropertiesChart.chartData.series[0];
            _series.data.Clear();
            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "growthFactor");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "root");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "height");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pluckingTable");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "weed");
            value = _val.Value;
            _series.data.Add(new Data(value, x));

            plantPropertiesChart.UpdateChart();


        }
        //
        // Responsible code for generating the bar graph for plant compounds
        private void DisplayChemicalCompounds()
        {
            string farmID = "farm" + tgsData._currentlySelectedLandID.ToString();

            entryName = "compound" + 1;
            _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundStaticTableName, entryName, "name");
            chemicalsChartHeader.text = _stringValue.Value;

            entryName = prefixleafCompoundDetails + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            chemicalsChartBody.text = _stringValue.Value;

            Series _series = chemicalsChart.chartData.series[0];
            _series.data.Clear();

            // One bar per key in compoundNames, so bar k always corresponds to "compound"+(k+1) in
            // the click handler.
            for (int i = 0; i < compoundNames.Length; i++)
            {
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, compoundNames[i]);
                value = _val.Value;
                _series.data.Add(new Data(value, x));
            }
            chemicalsChart.UpdateChart();
        }

        //
        // Generates the radar graph for flavour profiling 
        public void CloneFlavour(float[] flavours, int ID)
        {
            Series _series = flavourChart.chartData.series[0];


            _series.data.Clear();

            for (int i = 0; i <= 10; i++)
            {
                // Each total is divided by 27 and multiplied by 11, e.g. a total of 3.5 plots
                // about 1.43 and the base total of 1 plots about 0.41.
                _series.data.Add(new Data(flavours[i] / 27 * 11, x));
            }

            flavourChart.UpdateChart();
      
        }
        /// <summary>
        /// cateIndex is zero-based, so clicking the third bar shows the details entry with suffix
        /// 3; seriesIndex is not used.
        /// </summary>
        public void OnItemClonePropertiesClick(int cateIndex, int seriesIndex)
        {
            entryName = prefixclonePropertiesDetails + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            propDetails.text = _stringValue.Value;
        }
        //
        //The Conditions to be met before istantiating a clone
        //The Price must be available money and the minimum amount of water required to start the clone cultivation
        //And the button displays a message reflecting its state after the player clicks it
        public void cloneBuyButtonPressed()
        {
            _sfxPlay.sfxButton(1);

            // Water is checked first, so a dry land shows only the water warning, even when money
            // or workers are also short.
            string _landID = "land" + tgsData._currentlySelectedLandID.ToString();
            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, _landID, "water");

            if (_val.Value > 10f)
            {

                _valB = GameState.GetData<BoolType>(gameStateTableName, globals, "headStart");
                // The head-start panel opens on top, but the purchase below still proceeds in the
                // same call.
                if (!_valB.Value)
                {
                    headStartPanel.SetActive(true);
                }


                string farmID = "farm" + tgsData._currentlySelectedLandID.ToString();
                _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                int money = _valI.Value;
                _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                int workers = _valI.Value;

                // Getting price for selected clone 
                string buttonID = "clone" + _currentlySelectedcloneID.ToString();
                _valI = CloneProperties.GetData<IntType>(clonePropertiesTableName, buttonID, "price");
                int price = _valI.Value;

                // Getting the area of the land a clone will be placed in
                string landID = "land" + tgsData._currentlySelectedLandID.ToString();

                _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "area");

                // Total cost = price per unit area * area of land
                price *= _valI.Value;

                
                // With 500 money, a per-area price of 20 and an area of 5, the cost is 100, so the
                // purchase succeeds if a worker is free.
                if (money >= price && workers >= 1) // Clone can be bought
                {
                    // Writing to Data to the selected clones 
                    money -= price;
                    // Money and workers are written back at once; todayExpense also grows by the
                    // full cost.
                    GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(money));
                    tgsData.todayExpense += price;
                    workers -= 1; // Hiring a worker to clone 
                    GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(workers));

                    // Marks the farm as planted with the chosen clone, treatment 0, age 1 and
                    // busy, which is what manage and factsheet modes read back.
                    PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "cloneID", new IntType(_currentlySelectedcloneID));
                    PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "treatmendID", new IntType(0));
                    PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "plantAge", new FloatType(1));
                    PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(1));

                    // Copies the land's ten compound values into the farm, clamped to 0 to 100,
                    // e.g. 130 becomes 100 and -5 becomes 0.
                    for (int i = 0; i < 10; i++)
                    {
                        entryName = compoundName[i];  // Richness is taken from the land and stays constant for the clone cultivation phase 
                        _val1 = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, entryName);
                        PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, entryName, new FloatType(Mathf.Clamp(_val1.Value, 0, 100)));
                    }
                    LandProperties.SetData<BoolType>(landPropertiesTableName, landID, "hasFarm", new BoolType(true));

                    // Lets UIManager redraw the land now that it has a farm.
                    _UIManager.LandRefresh(tgsData._currentlySelectedLandID);
                }
                else // Clone cant be bought
                {
                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");

                    money = _valI.Value;
                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");

                    workers = _valI.Value;

                    _valI = CloneProperties.GetData<IntType>(clonePropertiesTableName, buttonID, "price");
                    // Compares against the area-scaled total cost; when money and workers are both
                    // short, both warnings are shown in turn.
                    if (price > money)
                    {
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_329", tgsData.language);
                        _UIManager.warningMessage(_stringValue.Value);
                    }

                    if (workers < 1)
                    {
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_330", tgsData.language);
                        _UIManager.warningMessage(_stringValue.Value);
                    }
                }
            }
            else
            {
                // Raised only when the water check fails.
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_331", tgsData.language);
                _UIManager.warningMessage(_stringValue.Value);
            }


        }
        //
        // Aroma Information Panel
        public void aromaButtonPressed(string name)
        {
            _sfxPlay.sfxButton(1);
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, name, tgsData.language);
            chemicalsDetails.text = _stringValue.Value;
        }
        //
        // GUI detailed information for Plant Compound and Plant Properties
        public void OnItemPlantPropertiesClick(int cateIndex, int seriesIndex)
        {
            entryName = prefixPlantTreatmentImpact + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            plantPropertiesHeader.text = _stringValue.Value;

            entryName = prefixPlantTreatmentDetails + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            plantPropertiesDetails.text = _stringValue.Value;
        }
        /// <summary>
        /// The header comes from LeafCompoundStatic and the body from the localized UI table, both
        /// keyed by cateIndex+1.
        /// </summary>
        public void OnItemChemicalsClick(int cateIndex, int seriesIndex)
        {
            entryName = "compound" + (cateIndex + 1).ToString();
            _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundStaticTableName, entryName, "name");
            chemicalsChartHeader.text = _stringValue.Value;

            entryName = prefixleafCompoundDetails + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            chemicalsChartBody.text = _stringValue.Value;
        }
        //
        // Refresh levels to check for any level ups during farm and land refresh calls
        public void refreshLevels()
        {
            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
            level = _level.Value;

            for (int i = 0; i < buttoncache.Count; i++)
            {
                buttonID = "clone" + (i + 1).ToString();
                Button _aButton = buttoncache[i].GetComponent<Button>();
                _child = buttoncache[i].transform.Find("level");

                _valI = CloneProperties.GetData<IntType>(clonePropertiesTableName, buttonID, "level");
                _valB = CloneProperties.GetData<BoolType>(clonePropertiesTableName, buttonID, "demo");
                bool _demo = _valB.Value;


                // The demo check comes first, so in a demo build a clone not flagged for the demo
                // stays locked with the UI_518 text whatever the player's level.
                if (tgsData.demo && !_demo)
                {
                    _child.gameObject.SetActive(true);
                    _aButton.interactable = false;

                    _child = _child.transform.Find("levelT");
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_518", tgsData.language);
                    entryName =  _stringValue.Value ;
                    _name = _child.GetComponent<TextMeshProUGUI>();
                    _name.text = entryName;
                }
                else if (level >= _valI.Value)
                {
                    _aButton.interactable = true;
                    _child.gameObject.SetActive(false);
                }
                else
                {
                    _child.gameObject.SetActive(true);
                    _aButton.interactable = false;

                    // The badge again shows the UI_325 text plus the required level, replacing any
                    // demo text set earlier.
                    _child = _child.transform.Find("levelT");
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);
                    entryName = _stringValue.Value + " " + _valI.Value.ToString();
                    _name = _child.GetComponent<TextMeshProUGUI>();
                    _name.text = entryName;

                }
            }

        }
    }
}
