/*
 * Runs the land panels of a farming UI: a buy panel that shows a plot's soil values and
 * leaf-compound levels, and a manage panel that lists treatments and charts each treatment's
 * projected effect before applying it. Data is held in several Databox tables (game state, land,
 * land management, plant and localized text), and every lookup builds a row key such as "land3",
 * "farm3" or "treatment5" from a 1-based number. Setup waits for the game-state database's load
 * event, then builds one button per land-management entry and fills in the chart labels. Click
 * handlers wired in the scene switch panels, redraw charts and, on purchase, write new money,
 * worker and property values back to the tables. Many scratch fields are shared across methods, so
 * each method rebuilds the keys it needs instead of relying on values an earlier call left behind.
 */
using System.Collections.Generic;
using UnityEngine;
using Databox;
using Databox.Dictionary;
using UnityEngine.UI;
using TMPro;

namespace ChartUtil.Demo
{
    /// <summary>
    /// Keeps little state of its own beyond the selected treatment and the list of created buttons.
    /// The Databox tables hold the real values and are read again on every call, so the display
    /// follows whatever another script has written since.
    /// </summary>
    public class LandPropertiesLoader : MonoBehaviour
    {

        /// <summary>
        /// 1-based number of the treatment whose details are showing. It picks the "treatmentN" row
        /// that the impact charts and the buy action read, and landManage resets it to 1 each time
        /// the manage panel opens.
        /// </summary>
        public int _currentlySelectedID = 1;
        /// <summary>
        /// Treatment buttons in creation order, so index i holds the button for "treatment{i+1}".
        /// refreshLevels relies on this pairing to find each button's level and demo columns.
        /// </summary>
        List<GameObject> buttoncache = new List<GameObject>();

        /// <summary>
        /// Table names used with the DataboxObject fields below. Each GetData or SetData call pairs
        /// one of these names with the matching object, for example landPropertiesTableName with
        /// LandProperties.
        /// </summary>
        private string uItableName = "UILocalizedStatic";
        private string gameStateTableName = "GameState";
        private string landPropertiesTableName = "LandProperties";
        private string landManagementTableName = "LandManagement";
        private string leafCompoundsTableName = "LeafCompoundsStatic";
        private string plantPropertiesTableName = "PlantProperties";
        /// <summary>
        /// Row key in the GameState table for shared values such as level, money, workers and the
        /// selected land.
        /// </summary>
        private string globals = "globals";
        private string language = "language";
        /// <summary>
        /// Column names read for leaf compounds, in chart order. Point i of each compound chart
        /// comes from compoundNames[i], and the compound click handlers look up "compound{i+1}", so
        /// this order must match the compound rows and the chart categories.
        /// </summary>
        private string[] compoundNames = new string[] { "enzymes", "flavonols", "aminoAcids", "carotenoids", "trichomes", "caffeine", "theanine", "chloroplast", "violaxanthin", "isoprenes" };


        /// <summary>
        /// Supplies the current language column for localized text, the selected land ID, the demo
        /// switch and the day's income and expense totals.
        /// </summary>
        public TGSScriptableObjects tgsData;
        [Header("Databox")]
        public DataboxObject UILocalizedStatic;

        public DataboxObject LeafCompoundStatic;

        /// <summary>
        /// Its OnDatabaseLoaded event starts initialization. Its globals row also stores the money,
        /// workers and level that purchases read and write.
        /// </summary>
        public DataboxObject GameState;
        public DataboxObject LandProperties;
        public DataboxObject LandManagement;
        public DataboxObject PlantProperties;
        public RectTransform bottomPanelRoot;
        public RectTransform landPanel;
        public RectTransform landBuyPanel;
        public RectTransform landManagePanel;
        /// <summary>
        /// Overlay shown by landManage when the land or its farm still has busy days. landNull and
        /// landbuy hide it, and so does landManage on a plot that is not busy.
        /// </summary>
        public RectTransform busyPanel;

        [Header("Land Buy Panel")]
        public Chart LandPropertieschart1;
        public Chart compoundChart;
        public TextMeshProUGUI area;
        public TextMeshProUGUI altitude;
        public TextMeshProUGUI priceL;
        public TextMeshProUGUI priceR;
        public TextMeshProUGUI landFeature;
        public TextMeshProUGUI dayReq;
        public TextMeshProUGUI workerReq;

        /// <summary>
        /// Key prefixes for localized text. A 1-based number is appended to each, so
        /// prefixLandPropeties with 3 gives the third soil property's label.
        /// </summary>
        public string prefixLeafCompundLegends;
        public string prefixLeafCompounds;
        public string prefixLandDetails;

        public string prefixLandPropeties;


        public string prefixLandPropetiesDetails;

        public TextMeshProUGUI header;
        public TextMeshProUGUI body;
        public TextMeshProUGUI header1;
        public TextMeshProUGUI body1;

        [Header("Land Manage Panel")]
        public Chart LandPropertieschart2;
        public Chart compoundChart2;
        public TextMeshProUGUI area1;
        public TextMeshProUGUI altitude1;

        /// <summary>
        /// Overwritten in Initialize with the LandManagement entry count, replacing any Inspector
        /// value. Rows are then expected to be named treatment1 through treatmentN with no gaps.
        /// </summary>
        public int noOfLandTreatmentButtons;
        public GameObject landtreatmentButtonPrefab;
        public GameObject buttonParent;
        public string prefixTreatmentTitle;
        public string prefixtreatmentDetails;
        public string prefixManagementTitle;
        public string prefixManagementDetails;
        public string prefixLandTreatmentImpactLegends;

        public TextMeshProUGUI priceR1;
        public TextMeshProUGUI sellPriceR;
        public TextMeshProUGUI header2;
        public TextMeshProUGUI body2;
        public TextMeshProUGUI header3;
        public TextMeshProUGUI body3;
        public TextMeshProUGUI header4;
        public TextMeshProUGUI body4;

        public Button treatmentBuyButton;

        /// <summary>
        /// The fields below are temporaries reused by many methods. After any call they hold
        /// whatever that call read last, so no method should depend on their earlier contents.
        /// </summary>
        RawImage landTreatmentIcon;
        TextMeshProUGUI _name;
        TextMeshProUGUI price;
        Transform _child;
        Transform _child1;
        GameObject createdButton;
        CanvasGroup _canvasGroup;
        string[] flavour;
        IntType _level;
        int level;

        StringType _stringValue;
        FloatType _val;
        FloatType _val1;
        IntType _valI;
        IntType _valI1;
        FloatType _wt;
        BoolType _valB;
        string entryName;
        /// <summary>
        /// Set when the game-state database reports that it has loaded. tryInit needs it before
        /// Initialize may run.
        /// </summary>
        bool dataready;
        float x;
        float value;
        string buttonID;
        string landID;
        string farmID;
        FloatType _pluckableDays;
        UIManager _UIManager;
        sfxPlay _sfxPlay;

        /// <summary>
        /// Becomes true when Initialize starts, so a repeated load event does not build a second
        /// set of buttons.
        /// </summary>
        bool flag=false;
        /// <summary>
        /// Takes the UIManager and sfxPlay components from the same GameObject, so both must be
        /// attached alongside this script.
        /// </summary>
        void Start()
        {
            _UIManager = GetComponent<UIManager>();
            _sfxPlay = GetComponent<sfxPlay>();
        }
        /// <summary>
        /// The subscription exists only while the component is enabled. If the load event fires
        /// while it is disabled, Initialize is not started by it.
        /// </summary>
        private void OnEnable()
        {
            GameState.OnDatabaseLoaded += DatabaseLoaded;
        }

        private void OnDisable()
        {
            GameState.OnDatabaseLoaded -= DatabaseLoaded;
        }

        void DatabaseLoaded()
        {
            dataready = true;
            tryInit();
        }
        /// <summary>
        /// Runs Initialize at most once, and only after the load event. Both checks must pass.
        /// </summary>
        void tryInit()
        {
            if (dataready)
                if (flag == false)
                {
                    Initialize();
                }
        }

        /// <summary>
        /// Builds the treatment buttons and chart labels after data loads. For each entry N it
        /// instantiates the prefab under buttonParent and fills the children "icon", "Title",
        /// "Price" and "level" from the treatmentN row, so the prefab needs children with those
        /// exact names. It then selects treatment 1, writes localized category labels into both
        /// property charts and finally calls refreshLevels, which applies the lock state again with
        /// the demo rule on top.
        /// </summary>
        void Initialize()
        {
            flag = true;
            // The player's level gates which buttons start out interactable.
            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
            level = _level.Value;
            Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> entries= LandManagement.GetEntriesFromTable(landManagementTableName);
            noOfLandTreatmentButtons = entries.Count;
            // The loop is 1-based to match the row keys. With 10 entries it builds treatment1
            // through treatment10.
            for (int i = 1; i <= noOfLandTreatmentButtons; i++) {
                
                buttonID = "treatment" + i.ToString();
                createdButton = Instantiate(landtreatmentButtonPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity, buttonParent.transform);
                createdButton.name = "treatment" + i.ToString();
                LandTreatmentButton sc = createdButton.GetComponent<LandTreatmentButton>();
                // The button carries its number so landTreatmentSelected can find and highlight
                // it.
                sc.ID = i;
                Texture2D tex = LandManagement.GetData<ResourceType>(landManagementTableName, buttonID, "icon").Load() as Texture2D;
                 _child = createdButton.transform.Find("icon");
                landTreatmentIcon = _child.GetComponent<RawImage>();
                landTreatmentIcon.texture = tex;
                entryName = prefixTreatmentTitle + i.ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                _child = createdButton.transform.Find("Title");
                _name = _child.GetComponent<TextMeshProUGUI>();
                _name.text = _stringValue.Value;

                _valI = LandManagement.GetData<IntType>(landManagementTableName, buttonID, "price");
                _child = createdButton.transform.Find("Price");
                price = _child.GetComponent<TextMeshProUGUI>();
                price.text = "$" + _valI.Value.ToString();

                _child = createdButton.transform.Find("level");
                _valI = LandManagement.GetData<IntType>(landManagementTableName, buttonID, "level");
                Button button = createdButton.GetComponent<Button>();

                // Unlocked once the player's level reaches the treatment's level. At level 3, a
                // level-3 row is usable, while a level-4 row shows its lock child with a localized
                // label followed by " 4".
                if (level >= _valI.Value)
                {
                    button.interactable = true;
                    _child.gameObject.SetActive(false);
                }
                else
                {
                    _child.gameObject.SetActive(true);
                    button.interactable = false;
                    // _child is reused here to point at the lock's text object.
                    _child = _child.transform.Find("levelT");
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);
                    entryName = _stringValue.Value + " " + _valI.Value.ToString();
                    _name = _child.GetComponent<TextMeshProUGUI>();
                    _name.text = entryName;
                }
                buttoncache.Add(createdButton);
            }

            // Selects the first treatment so the manage panel has content before the player clicks
            // anything.
            landTreatmentSelected(1);
            
            //Properties 
            for (int i = 1; i <= 8; i++)
            {
                // Eight labels go into categories 0 to 7 and name the eight values PropertiesGraph
                // adds, in the same order. The chart's categories array must already have at least
                // eight slots.
                entryName = prefixLandPropeties + i.ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                LandPropertieschart1.chartData.categories[i - 1] = _stringValue.Value;
            }
            LandPropertieschart1.UpdateChart();

            for (int i = 1; i <= 5; i++)
            {
                // Five labels go into the management chart. OnItemLandManageChart1Click uses the
                // same prefix and numbering.
                entryName = prefixManagementTitle + i.ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                LandPropertieschart2.chartData.categories[i - 1] = _stringValue.Value;
            }
            LandPropertieschart2.UpdateChart();
            // Runs last so demo locks override the level-only state set in the loop above.
            refreshLevels();
        }

        /// <summary>
        /// Hides both land panels and the busy overlay. A CanvasGroup with alpha 0 and interactable
        /// and blocksRaycasts off leaves a panel active but invisible and click-through, so its
        /// contents stay built.
        /// </summary>
        public void landNull()
        {
            busyPanel.gameObject.SetActive(false);
            _canvasGroup = landBuyPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0f;
            _canvasGroup.interactable = false; ;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup = landManagePanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0f;
            _canvasGroup.interactable = false; ;
            _canvasGroup.blocksRaycasts = false;
        }
        /// <summary>
        /// Shows the buy panel for land ID and hides the manage panel. It then fills in area,
        /// altitude, price and description from the "landID" row and redraws both buy-panel charts.
        /// The same price goes into two text fields.
        /// </summary>
        public void landbuy(int ID)
        {
            busyPanel.gameObject.SetActive(false);
            _canvasGroup = landBuyPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1f;
            _canvasGroup.interactable =true; ;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup = landManagePanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0f;
            _canvasGroup.interactable = false; ;
            _canvasGroup.blocksRaycasts = false;
            landID = "land" + ID.ToString();
            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "area");
            area.text = _valI.Value.ToString() + " sq. mt";
            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "altitude");
            altitude.text = _val.Value.ToString() + " m.";
            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "price");
            priceL.text = "$" + _valI.Value.ToString();
            priceR.text = "$" + _valI.Value.ToString();

            entryName = prefixLandDetails + ID.ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            landFeature.text = _stringValue.Value;
            // Both graphs clear their series before adding points, so repeated calls for different
            // plots do not pile up data.
            PropertiesGraph(ID);
            CompoundGraph(ID);

        }

        /// <summary>
        /// Resets the detail text to property 1 and refills series 0 with the plot's eight soil
        /// values. The add order is pH, iron, npk, texture, drainage, depth, shade, water, and it
        /// must match the eight category labels written in Initialize.
        /// </summary>
        private void PropertiesGraph(int ID)
        {
            landID = "land" + ID.ToString();
            entryName = prefixLandPropeties + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header.text = _stringValue.Value;
            entryName = prefixLandPropetiesDetails + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body.text = _stringValue.Value;
            Series s1 = LandPropertieschart1.chartData.series[0];
            // Clearing first keeps exactly eight points per redraw.
            s1.data.Clear();
            
            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "pH");
            value = _val.Value;
            s1.data.Add(new Data(value, x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "iron");
            value = _val.Value;
            s1.data.Add(new Data(value, x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "npk");
            value = _val.Value;
            s1.data.Add(new Data(value, x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "texture");
            value = _val.Value;
            s1.data.Add(new Data(value, x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "drainage");
            value = _val.Value;
            s1.data.Add(new Data(value, x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "depth");
            value = _val.Value;
            s1.data.Add(new Data(value, x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "shade");
            value = _val.Value;
            s1.data.Add(new Data(value, x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "water");
            value = _val.Value;
            s1.data.Add(new Data(value, x));
            LandPropertieschart1.UpdateChart();
        }

        /// <summary>
        /// Charts the plot's ten compoundNames values from the land row, with compound 1's name and
        /// localized description as the default detail text. The header comes from
        /// LeafCompoundStatic's name column, which takes no language, while the body is localized.
        /// </summary>
        private void CompoundGraph(int ID)
        {
            landID = "land" + ID.ToString();
            entryName = "compound1";
            _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundsTableName, entryName, "name");
            header1.text = _stringValue.Value;
            entryName = prefixLeafCompounds + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body1.text = _stringValue.Value;
            Series s1 = compoundChart.chartData.series[0];
            s1.data.Clear();
            for (int i = 0; i < compoundNames.Length; i++)
            {
                _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, compoundNames[i]);
                value = _val.Value;
                s1.data.Add(new Data(value, x));
            }          
            compoundChart.UpdateChart();
        }

        /// <summary>
        /// Chart click callback. cateIndex is zero-based and the keys are 1-based, so clicking
        /// category 0 shows prefixLandPropeties+"1" and its details. seriesIndex is not used.
        /// </summary>
        public void OnItemLandPropertiesChart1Click(int cateIndex, int seriesIndex)
        {
            entryName = prefixLandPropeties + (cateIndex+1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header.text = _stringValue.Value;
            entryName = prefixLandPropetiesDetails + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body.text = _stringValue.Value;
        }
        /// <summary>
        /// Same pattern for the buy panel's compound chart: category 2 shows the name of
        /// "compound3" and its localized description.
        /// </summary>
        public void OnItemLandPropertiesChart2Click(int cateIndex, int seriesIndex)
        {
            entryName = "compound"+ (cateIndex +1).ToString();
            _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundsTableName, entryName, "name");
            header1.text = _stringValue.Value;
            entryName = prefixLeafCompounds + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body1.text = _stringValue.Value;
        }




        /// <summary>
        /// Buys the land selected in tgsData. The purchase needs money &gt;= price, so money 500
        /// against a price of 500 succeeds and leaves 0. On success it stores the new balance, adds
        /// the price to today's expense, marks the row bought and asks UIManager to refresh that
        /// plot. Otherwise it shows the localized UI_329 warning and changes nothing.
        /// </summary>
        public void landBuyButtonPressed()
        {
            _sfxPlay.sfxButton(1);
            int currLandID = tgsData._currentlySelectedLandID;

            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
            int _money = _valI.Value;
            landID = "land" + currLandID.ToString();
            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "price");
            if (_money >= _valI.Value)
            {
                _money -= _valI.Value;
                GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(_money));
                tgsData.todayExpense += _valI.Value;
                LandProperties.SetData<BoolType>(landPropertiesTableName, landID, "bought", new BoolType(true));
                _UIManager.LandRefresh(currLandID);
              
            }
            else
            {
                Debug.Log("No money");
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_329", tgsData.language);
                _UIManager.warningMessage(_stringValue.Value);
            }
        }

        /// <summary>
        /// Opens the manage panel for land ID. If the land row or the matching farm row has busy
        /// greater than 0, the panel is shown but is not interactive, the busy overlay covers it
        /// and none of its content is refilled.
        /// </summary>
        public void landManage(int ID)
        {
            landID = "land" + ID.ToString();
            farmID = "farm" + ID.ToString();
            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "busy");
            _valI1 = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "busy");
            if (_valI.Value > 0 || _valI1.Value > 0)
            {
                busyPanel.gameObject.SetActive(true);
                _canvasGroup = landManagePanel.GetComponent<CanvasGroup>();
                _canvasGroup.alpha = 1f;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;
                _canvasGroup = landBuyPanel.GetComponent<CanvasGroup>();
                _canvasGroup.alpha = 0f;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;
                return;
            }
                // The plot is not busy, so the manage panel becomes usable and the buy panel is
                // hidden.
                busyPanel.gameObject.SetActive(false);
            _canvasGroup = landManagePanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 1f;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup = landBuyPanel.GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0f;
            _canvasGroup.interactable = false; ;
            _canvasGroup.blocksRaycasts = false;

            // Each visit starts on treatment 1. The text set below is set again by
            // landTreatmentSelected(1).
            _currentlySelectedID = 1;
            entryName = prefixTreatmentTitle + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header2.text = _stringValue.Value;
            entryName = prefixtreatmentDetails + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body2.text = _stringValue.Value;


            _valI = LandManagement.GetData<IntType>(landManagementTableName, "treatment1", "price");
            priceR1.text = "$" + _valI.Value.ToString();
            _valI = LandManagement.GetData<IntType>(landManagementTableName, "treatment1", "workerReq");
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_352", tgsData.language);
            workerReq.text = _valI.Value.ToString()+" "+ _stringValue.Value;
            _valI = LandManagement.GetData<IntType>(landManagementTableName, "treatment1", "dayReq");
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_351", tgsData.language);

            dayReq.text = _valI.Value.ToString() + " "+ _stringValue.Value;
            // This also redraws the impact charts and sets the buy button's state, but it uses
            // tgsData's selected land rather than ID, so the two are expected to match.
            landTreatmentSelected(1);


            //land data
            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "area");
            area1.text = _valI.Value.ToString() + " sq. mt";
            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "altitude");
            altitude1.text = _val.Value.ToString() + " m.";
            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "price");
            sellPriceR.text = "$" + _valI.Value.ToString();

            // The property chart is drawn again for ID after the land details, followed by the
            // compound preview for treatment 1.
            PropertiesGraph1(ID);
            CompoundGraph1(1);
        }

        /// <summary>
        /// Makes treatment ID the current one. It fills the title, details, worker and day
        /// requirements and price from the treatmentID row, highlights only the button carrying
        /// that ID, redraws both impact charts and works out again whether the buy button may be
        /// pressed.
        /// </summary>
        public void landTreatmentSelected(int ID)
        {
            _currentlySelectedID = ID;
            buttonID = "treatment" + ID.ToString();
            entryName = prefixTreatmentTitle + ID.ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header2.text = _stringValue.Value;
            entryName = prefixtreatmentDetails + ID.ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body2.text = _stringValue.Value;


            _valI = LandManagement.GetData<IntType>(landManagementTableName, buttonID, "workerReq");
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_352", tgsData.language);
            workerReq.text = _valI.Value.ToString() + " " + _stringValue.Value;
            _valI = LandManagement.GetData<IntType>(landManagementTableName, buttonID, "dayReq");
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_351", tgsData.language);

            dayReq.text = _valI.Value.ToString() + " " + _stringValue.Value;

            entryName = "treatment" + ID.ToString();
            _valI = LandManagement.GetData<IntType>(landManagementTableName, entryName, "price");
            priceR1.text = "$" + _valI.Value.ToString();

            // Walks the first noOfLandTreatmentButtons children of buttonParent, so that parent
            // should hold only the treatment buttons. Each child's "border" object is turned on
            // only for the matching button.
            for (int i = 1; i <= noOfLandTreatmentButtons; i++)
            {
                _child = buttonParent.transform.GetChild(i - 1);
                _child1 = _child.Find("border");
                if (_child.gameObject.GetComponent<LandTreatmentButton>().ID == ID)
                {
                    _child1.gameObject.SetActive(true);
                }
                else
                {
                    _child1.gameObject.SetActive(false);
                }
            }

            // A land ID of 0 or less means no plot is selected, so the property impact chart is
            // skipped.
            if (tgsData._currentlySelectedLandID > 0)
            {
                PropertiesGraph1(tgsData._currentlySelectedLandID);
            }

            if (ID > 0)
            {
                CompoundGraph1(ID);

            }
            //buy button
            treatmentBuyButton.interactable = true;

            // The buy button starts enabled and is disabled below when a rule is broken. These
            // rules match the checks in treatmentBuyButtonPressed.
            if (tgsData._currentlySelectedLandID > 0)
            {
                _valB = LandProperties.GetData<BoolType>(landPropertiesTableName, "land" + tgsData._currentlySelectedLandID.ToString(), "hasFarm");
                // Treatment 10 needs a farm on the plot. Without one, the localized UI_333 warning
                // appears and buying is disabled.
                if (_currentlySelectedID == 10 && !_valB.Value)
                {
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_333", tgsData.language);
                    _UIManager.warningMessage(_stringValue.Value);
                    treatmentBuyButton.interactable = false;
                }
                
                // A shadeTreePlanted value above 0 counts as planted. Treatment 8 is blocked when
                // the plot is planted and treatment 9 when it is not, so at most one of the two
                // can be bought on a given plot.
                _valI = LandProperties.GetData<IntType>(landPropertiesTableName, "land" + tgsData._currentlySelectedLandID.ToString(), "shadeTreePlanted");
                bool _status = false;
                if (_valI.Value > 0)
                {
                    _status = true;
                }
                if (_currentlySelectedID == 8 & _status)
                {
                    treatmentBuyButton.interactable = false;
                }
                if (_currentlySelectedID == 9 && !_status)
                {
                    treatmentBuyButton.interactable = false;
                }
            }
        }

        /// <summary>
        /// Draws the manage panel's property chart for land ID. Series 0 holds the current shade,
        /// pH, iron, npk, water and growth; series 1 holds the values after the selected treatment,
        /// using the same formulas that treatmentBuyButtonPressed stores. Both series must keep
        /// this point order, because the show flags below are set by index 0 to 5.
        /// </summary>
        private void PropertiesGraph1(int ID)
        {
            landID = "land" + ID.ToString();
            farmID = "farm" + ID.ToString();
            buttonID = "treatment" + _currentlySelectedID.ToString();
            entryName = prefixManagementTitle + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header3.text = _stringValue.Value;
            entryName = prefixManagementDetails + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body3.text = _stringValue.Value;


            Series s1 = LandPropertieschart2.chartData.series[0];
            s1.data.Clear();
            entryName = prefixLandTreatmentImpactLegends + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            s1.name = _stringValue.Value;
            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "shade");
            value = _val.Value;
            // Current values are clamped to 0..100 for display only; the stored value stays as it
            // is.
            s1.data.Add(new Data(Mathf.Clamp(value,0f,100f), x));
           
            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "pH");
            value = _val.Value;
            s1.data.Add(new Data(Mathf.Clamp(value, 0f, 100f), x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "iron");
            value = _val.Value;
            s1.data.Add(new Data(Mathf.Clamp(value, 0f, 100f), x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "npk");
            value = _val.Value;
            s1.data.Add(new Data(Mathf.Clamp(value, 0f, 100f), x));

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "water");
            value = _val.Value;
            s1.data.Add(new Data(Mathf.Clamp(value, 0f, 100f), x));

            _valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "hasFarm");
            // Growth comes from the farm row only when the land has a farm. Otherwise a 0 keeps
            // the sixth point in place.
            if (_valB.Value)
            {
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "growthFactor");
                value = _val.Value;
                s1.data.Add(new Data(Mathf.Clamp(value, 0f, 100f), x));
            }
            else
            {
                s1.data.Add(new Data(0, x));
            }

            s1 = LandPropertieschart2.chartData.series[1];
            s1.data.Clear();
            entryName = prefixLandTreatmentImpactLegends + "2";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            s1.name = _stringValue.Value;
            // Each preview point uses CalculatePositive for a positive treatment weight and
            // CalculateNegative for a zero or negative one. For example, shade 40 with weight 50
            // previews as 70, and shade 40 with weight -25 previews as 30.
            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "shade");
            _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "shade");
            if (_wt.Value > 0f)
            {
                value = CalculatePositive(_val.Value, _wt.Value);
            }
            else
            {
                value = CalculateNegative(_val.Value, _wt.Value);
            }
            // The preview range is -10..100, while stored results clamp to 0..100, so a preview
            // point can sit slightly below zero.
            s1.data.Add(new Data(Mathf.Clamp(value, -10f, 100f), x));
            // A zero weight hides the point, so the preview series draws only the properties this
            // treatment changes.
            if (_wt.Value != 0f)
            {
                s1.data[0].show = true;
            }
            else
            {
                s1.data[0].show = false;
            }

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "pH");
            _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "pH");
            if (_wt.Value > 0f)
            {
                value = CalculatePositive(_val.Value, _wt.Value);
            }
            else
            {
                value = CalculateNegative(_val.Value, _wt.Value);
            }
            value = Mathf.Clamp(value, -10f, 100f);
            s1.data.Add(new Data(value, x));
            if (_wt.Value != 0f)
            {
                s1.data[1].show = true;
            }
            else
            {
                s1.data[1].show = false;
            }

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "iron");
            _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "iron");
            if (_wt.Value > 0f)
            {
                value = CalculatePositive(_val.Value, _wt.Value);
            }
            else
            {
                value = CalculateNegative(_val.Value, _wt.Value);
            }
            value = Mathf.Clamp(value, -10f, 100f);
            s1.data.Add(new Data(value, x));
            if (_wt.Value != 0f)
            {
                s1.data[2].show = true;
            }
            else
            {
                s1.data[2].show = false;
            }

            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "npk");
            _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "npk");
            if (_wt.Value > 0f)
            {
                value = CalculatePositive(_val.Value, _wt.Value);
            }
            else
            {
                value = CalculateNegative(_val.Value, _wt.Value);
            }
            value = Mathf.Clamp(value, -10f, 100f);
            s1.data.Add(new Data(value, x));
            if (_wt.Value != 0f)
            {
                s1.data[3].show = true;
            }
            else
            {
                s1.data[3].show = false;
            }

           
            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "water");
            _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "water");
            if (_wt.Value > 0f)
            {
                value = CalculatePositive(_val.Value, _wt.Value);
            }
            else
            {
                value = CalculateNegative(_val.Value, _wt.Value);
            }

            value = Mathf.Clamp(value, -10f, 100f);
            s1.data.Add(new Data(value, x));
            if (_wt.Value != 0f)
            {
                s1.data[4].show = true;
            }
            else
            {
                s1.data[4].show = false;
            }

            _valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "hasFarm");
            if (_valB.Value)
            {
                // The growth preview applies the treatment's "growth" column to the farm's
                // growthFactor.
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "growthFactor");
                buttonID = "treatment" + _currentlySelectedID.ToString();
                _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "growth");
                if (_wt.Value > 0f)
                {
                    value = CalculatePositive(_val.Value, _wt.Value);
                }
                else
                {
                    value = CalculateNegative(_val.Value, _wt.Value);
                }
                value = Mathf.Clamp(value, -10f, 100f);
                s1.data.Add(new Data(value, x));
                if (_wt.Value != 0f)
                {
                    s1.data[5].show = true;
                }
                else
                {
                    s1.data[5].show = false;
                }
            }
            else
            {
                // With no farm, a hidden zero keeps six points in the series so that index 5
                // exists.
                s1.data.Add(new Data(0, x));
                s1.data[5].show = false;
            }
            LandPropertieschart2.UpdateChart();
        }

        /// <summary>
        /// Moves a 0..100 value toward 100 by _diff percent of the remaining gap. 40 with 50
        /// becomes (0.4 + 0.5 * 0.6) * 100 = 70. A _diff of 100 reaches exactly 100, and anything
        /// above that overshoots, which callers clamp.
        /// </summary>
        public float CalculatePositive(float _start, float _diff)
        {
            _start = _start * 0.01f;
            _diff = _diff * 0.01f;
            return((_start + (_diff * (1 - _start))) * 100);
        }
        /// <summary>
        /// Scales a 0..100 value in proportion to itself. 40 with -25 becomes (0.4 - 0.25 * 0.4) *
        /// 100 = 30, and -100 gives 0. With 0 it returns the input unchanged, which is why callers
        /// send zero weights here.
        /// </summary>
        public float CalculateNegative(float _start, float _diff)
        {
            _start = _start * 0.01f;
            _diff = _diff * 0.01f;
            return ((_start + (_diff * _start)) * 100);
        }
        /// <summary>
        /// Draws the manage panel's compound chart for treatment ID. Values come from the farm row
        /// when the selected land has a farm and from the land row otherwise; with no land selected
        /// it uses land1 and farm1. Series 0 is the current value clamped to 0..100. Series 1 is
        /// the projected value, clamped to -10..100 and hidden wherever the treatment's weight for
        /// that compound is 0.
        /// </summary>
        private void CompoundGraph1(int ID)
        {
            buttonID = "treatment" + ID.ToString();
            entryName = "compound1";
            _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundsTableName, entryName, "name");
            header4.text = _stringValue.Value;
            entryName = prefixLeafCompounds + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body4.text = _stringValue.Value;
            if (tgsData._currentlySelectedLandID > 0)
            {
                landID = "land" + tgsData._currentlySelectedLandID.ToString();
                farmID = "farm" + tgsData._currentlySelectedLandID.ToString();
            }
            else
            {
                landID = "land1";
                farmID = "farm1";
            }
            bool _hasFarm = false;
            _valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "hasFarm");
            _hasFarm = _valB.Value;
            Series s1 = compoundChart2.chartData.series[0];
            s1.data.Clear();
            for (int i = 0; i < compoundNames.Length; i++)
            {
                if (_hasFarm)
                {
                    _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, compoundNames[i]);
                }
                else
                {
                    _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, compoundNames[i]);
                }
                value = Mathf.Clamp(_val.Value,0f,100f);
                s1.data.Add(new Data(value, x));
            }
            Series s2 = compoundChart2.chartData.series[1];
            s2.data.Clear();
            for (int i = 0; i < compoundNames.Length; i++)
            {
                if (_hasFarm)
                {
                    _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, compoundNames[i]);
                    _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, compoundNames[i]);
                }
                else
                {
                    _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, compoundNames[i]);
                    _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, compoundNames[i]);
                }
                if (_wt.Value > 0f)
                {
                    value = CalculatePositive(_val.Value, _wt.Value);
                }
                else
                {
                    value = CalculateNegative(_val.Value, _wt.Value);
                }
                value = Mathf.Clamp(value, -10f, 100f);
                s2.data.Add(new Data(value, x));
                // Index i matches the point just added, because the series was cleared before the
                // loop.
                if (_wt.Value == 0f)
                {
                    s2.data[i].show = false;
                }
                else
                {
                    s2.data[i].show = true;
                }

            }
            compoundChart2.UpdateChart();
        }

        /// <summary>
        /// Ignores negative indexes, then shows the management title and details numbered
        /// cateIndex+1. seriesIndex is not used.
        /// </summary>
        public void OnItemLandManageChart1Click(int cateIndex, int seriesIndex)
        {
            if (cateIndex >= 0)
            {
                entryName = prefixManagementTitle + (cateIndex +1).ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                header3.text = _stringValue.Value;
                entryName = prefixManagementDetails + (cateIndex + 1).ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                body3.text = _stringValue.Value;
            }
        }
        /// <summary>
        /// Compound detail for the manage chart. It uses the same numbering as
        /// OnItemLandPropertiesChart2Click but writes header4 and body4.
        /// </summary>
        public void OnItemCompoundsChart2Click(int cateIndex, int seriesIndex)
        {
            entryName = "compound"+ (cateIndex +1).ToString();
            _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundsTableName, entryName, "name");
            header4.text = _stringValue.Value;
            entryName = prefixLeafCompounds + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body4.text = _stringValue.Value;
        }

        /// <summary>
        /// Sells the selected land for its listed price. It adds the full price to money and to
        /// today's income, sets bought and hasFarm to false and then refreshes the plot. This
        /// method does not change the PlantProperties farm row.
        /// </summary>
        public void landSellButtonPressed()
        {
            _sfxPlay.sfxButton(5);
            int _selectedLandID = tgsData._currentlySelectedLandID;
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
            int _money = _valI.Value;
            landID = "land" + _selectedLandID.ToString();
            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "price");
           
            _money += _valI.Value;
            GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(_money));
            tgsData.todayIncome += _valI.Value;
            _valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "hasFarm");
            bool _status = _valB.Value;
            
            LandProperties.SetData<BoolType>(landPropertiesTableName, landID, "bought", new BoolType(false));
            LandProperties.SetData<BoolType>(landPropertiesTableName, landID, "hasFarm", new BoolType(false));
            _UIManager.LandRefresh(_selectedLandID);
        }
        /// <summary>
        /// Applies the selected treatment to the selected land. Treatment 10 on a plot without a
        /// farm only shows a warning and disables the button. Otherwise the shade-tree rule and the
        /// cost check decide the outcome; on success, money, workers, soil values, growth,
        /// chloroplast and compounds are rewritten and the plot is marked busy for dayReq days.
        /// Every path except the treatment-10 block refreshes the popup and the land, and every
        /// path ends with a stats refresh.
        /// </summary>
        public void treatmentBuyButtonPressed()
        {
            // Set when a shade-tree rule blocks the purchase, so the cost check below fails even
            // when money and workers are enough.
            bool demohold = false;
            _sfxPlay.sfxButton(1);
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "currentlySelectedLandID");
            string treatmentID = "treatment" + _currentlySelectedID.ToString();
            int currLandID = tgsData._currentlySelectedLandID;
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
            int _money = _valI.Value;
            landID = "land" + currLandID.ToString();
            _valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "hasFarm");
            if (_currentlySelectedID == 10 && !_valB.Value)
            {
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_333", tgsData.language);
                _UIManager.warningMessage(_stringValue.Value);
                treatmentBuyButton.interactable = false;
            }
            else
            {
                _valI = LandManagement.GetData<IntType>(landManagementTableName, treatmentID, "price");
                int _price = _valI.Value;
                _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                int _workers = _valI.Value;
                _valI1 = LandManagement.GetData<IntType>(landManagementTableName, treatmentID, "workerReq");
                int _workerReq = _valI1.Value;
                _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "shadeTreePlanted");
                bool _status = false;
                if (_valI.Value > 0)
                {
                    _status = true;
                }
                // Same shade-tree rule as in landTreatmentSelected: 8 is blocked when planted and
                // 9 when not, each with its own localized warning.
                if (_currentlySelectedID == 8 & _status)
                {
                    demohold = true;
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_334", tgsData.language);
                    _UIManager.warningMessage(_stringValue.Value);
                }
                if (_currentlySelectedID == 9 && !_status)
                {
                    demohold = true;
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_335", tgsData.language);
                    _UIManager.warningMessage(_stringValue.Value);
                }
                // All three conditions must hold. For example, money 300, price 200, workers 5 and
                // workerReq 6 fails on workers and drops to the warnings below.
                if (_money >= _price && _workers >= _workerReq && !demohold)
                {
                    _money -= _price;
                    GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(_money));
                    tgsData.todayExpense += _price;

                    // Workers are taken from the shared pool along with the money.
                    _workers -= _workerReq;
                    GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));
                    // The land is also marked bought.
                    LandProperties.SetData<BoolType>(landPropertiesTableName, landID, "bought", new BoolType(true));

                    // The keys are rebuilt here because other calls share these fields.
                    landID = "land" + currLandID.ToString();
                    farmID = "farm" + currLandID.ToString();
                    buttonID = "treatment" + _currentlySelectedID.ToString();
                    //land properties impact
                    _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "shade");
                    _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "shade");
                    if (_wt.Value > 0f)
                    {
                        value = CalculatePositive(_val.Value, _wt.Value);
                    }
                    else
                    {
                        value = CalculateNegative(_val.Value, _wt.Value);
                    }
                    // Stored values clamp to 0..100, unlike the preview's lower bound of -10, so a
                    // preview of -5 is saved as 0.
                    value = Mathf.Clamp(value, 0f, 100f);
                    LandProperties.SetData<FloatType>(landPropertiesTableName, landID, "shade", new FloatType(value));

                    _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "pH");
                    _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "pH");
                    if (_wt.Value > 0f)
                    {
                        value = CalculatePositive(_val.Value, _wt.Value);
                    }
                    else
                    {
                        value = CalculateNegative(_val.Value, _wt.Value);
                    }
                    value = Mathf.Clamp(value, 0f, 100f);
                    LandProperties.SetData<FloatType>(landPropertiesTableName, landID, "pH", new FloatType(value));

                    _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "iron");
                    _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "iron");
                    if (_wt.Value > 0f)
                    {
                        value = CalculatePositive(_val.Value, _wt.Value);
                    }
                    else
                    {
                        value = CalculateNegative(_val.Value, _wt.Value);
                    }
                    value = Mathf.Clamp(value, 0f, 100f);
                    LandProperties.SetData<FloatType>(landPropertiesTableName, landID, "iron", new FloatType(value));

                    _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "npk");
                    _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "npk");
                    if (_wt.Value > 0f)
                    {
                        value = CalculatePositive(_val.Value, _wt.Value);
                    }
                    else
                    {
                        value = CalculateNegative(_val.Value, _wt.Value);
                    }
                    value = Mathf.Clamp(value, 0f, 100f);
                    LandProperties.SetData<FloatType>(landPropertiesTableName, landID, "npk", new FloatType(value));

                 
                    _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "water");
                    _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "water");
                    if (_wt.Value > 0f)
                    {
                        value = CalculatePositive(_val.Value, _wt.Value);
                    }
                    else
                    {
                        value = CalculateNegative(_val.Value, _wt.Value);
                    }
                    value = Mathf.Clamp(value, 0f, 100f);
                    LandProperties.SetData<FloatType>(landPropertiesTableName, landID, "water", new FloatType(value));

                    //plant properties impact
                    _valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "hasFarm");
                    // Read before treatment 10 clears hasFarm below, so the growth and compound
                    // updates in this call still use the farm row. Treatment 10 reaches this point
                    // only when a farm exists, since the first branch stops it otherwise.
                    bool _hasFarm = _valB.Value;
                    if(_hasFarm)
                    {
                        _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "growthFactor");
                        _wt = LandManagement.GetData<FloatType>(landManagementTableName, buttonID, "growth");
                        if (_wt.Value > 0f)
                        {
                            value = CalculatePositive(_val.Value, _wt.Value);
                        }
                        else
                        {
                            value = CalculateNegative(_val.Value, _wt.Value);
                        }
                        value = Mathf.Clamp(value, 0f, 100f);
                        PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "growthFactor", new FloatType(value));
                    }
                    
                    // Treatment 8 gets here only when shadeTreePlanted is 0 or less. It records 1
                    // and, if there is a farm, applies the treatment's chloroplast weight to the
                    // farm row. chloroplast is also in compoundNames, so the loop below adjusts
                    // the farm's chloroplast again on top of this change.
                    if (_currentlySelectedID == 8)
                    {
                        _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "shadeTreePlanted");
                        if (_valI.Value <= 0)
                        {
                            LandProperties.SetData<IntType>(landPropertiesTableName, landID, "shadeTreePlanted", new IntType(1));
                            if (_hasFarm)
                            {
                                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "chloroplast");
                                _wt = LandManagement.GetData<FloatType>(landManagementTableName, treatmentID, "chloroplast");
                                if (_wt.Value > 0f)
                                {
                                    value = CalculatePositive(_val.Value, _wt.Value);
                                }
                                else
                                {
                                    value = CalculateNegative(_val.Value, _wt.Value);
                                }
                                value = Mathf.Clamp(value, 0f, 100f);
                                PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "chloroplast", new FloatType(value));
                            }
                        }
                    }
                    // Treatment 9 passes only when shadeTreePlanted is above 0, but it sets the
                    // value to 4 and applies chloroplast only when the value is above 2. Values of
                    // 1 and 2 leave the count and chloroplast unchanged, while the rest of the
                    // treatment still applies.
                    if (_currentlySelectedID == 9)
                    {
                        _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "shadeTreePlanted");
                        if (_valI.Value > 2)
                        {
                            LandProperties.SetData<IntType>(landPropertiesTableName, landID, "shadeTreePlanted", new IntType(4));
                            if (_hasFarm)
                            {
                                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "chloroplast");
                                _wt = LandManagement.GetData<FloatType>(landManagementTableName, treatmentID, "chloroplast");
                                if (_wt.Value > 0f)
                                {
                                    value = CalculatePositive(_val.Value, _wt.Value);
                                }
                                else
                                {
                                    value = CalculateNegative(_val.Value, _wt.Value);
                                }
                                value = Mathf.Clamp(value, 0f, 100f);
                                PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "chloroplast", new FloatType(value));
                            }
                        }
                    }
                    // Removes the farm and marks the land busy for the treatment's dayReq. The
                    // busy write after the loop stores the same value again.
                    if(_currentlySelectedID == 10)
                    {
                        LandProperties.SetData<BoolType>(landPropertiesTableName, landID, "hasFarm", new BoolType(false));
                        _valI = LandManagement.GetData<IntType>(landManagementTableName, treatmentID, "dayReq");
                        int _days = _valI.Value;
                        LandProperties.SetData<IntType>(landPropertiesTableName, landID, "busy", new IntType(_days));
                    }
                    // With a farm, each compound is updated on both the farm row and the land row;
                    // without one, only the land row changes.
                    for(int i=0;i<compoundNames.Length;i++)
                    {
                        if (_hasFarm)
                        {
                            _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, compoundNames[i]);
                            _wt = LandManagement.GetData<FloatType>(landManagementTableName, treatmentID, compoundNames[i]);
                            if (_wt.Value > 0f)
                            {
                                value = CalculatePositive(_val.Value, _wt.Value);
                            }
                            else
                            {
                                value = CalculateNegative(_val.Value, _wt.Value);
                            }
                            value = Mathf.Clamp(value, 0f,100f);
                            PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, compoundNames[i], new FloatType(value));

                            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, compoundNames[i]);
                            _wt = LandManagement.GetData<FloatType>(landManagementTableName, treatmentID, compoundNames[i]);
                            if (_wt.Value > 0f)
                            {
                                value = CalculatePositive(_val.Value, _wt.Value);
                            }
                            else
                            {
                                value = CalculateNegative(_val.Value, _wt.Value);
                            }
                            value = Mathf.Clamp(value, 0f, 100f);
                            LandProperties.SetData<FloatType>(landPropertiesTableName, landID, compoundNames[i], new FloatType(value));

                        }
                        else
                        {
                            _val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, compoundNames[i]);
                            _wt = LandManagement.GetData<FloatType>(landManagementTableName, treatmentID, compoundNames[i]);
                            if (_wt.Value > 0f)
                            {
                                value = CalculatePositive(_val.Value, _wt.Value);
                            }
                            else
                            {
                                value = CalculateNegative(_val.Value, _wt.Value);
                            }
                            value = Mathf.Clamp(value, 0f, 100f);
                            LandProperties.SetData<FloatType>(landPropertiesTableName, landID, compoundNames[i], new FloatType(value));
                        }
                      
                        
                    }

                    // Records the applied treatment number under the column "treatmendID" and
                    // stores the busy days that landManage later checks to lock the panel.
                    LandProperties.SetData<IntType>(landPropertiesTableName, landID, "treatmendID", new IntType(_currentlySelectedID));
                    _valI=LandManagement.GetData<IntType>(landManagementTableName, "treatment" + _currentlySelectedID.ToString(), "dayReq");
                    LandProperties.SetData<IntType>(landPropertiesTableName, landID, "busy", new IntType(_valI.Value));


                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_349", tgsData.language);
                    _UIManager.simpleMessage(_stringValue.Value);
                  
                }
                else
                {

                    //workerReq & money
                    treatmentID = "treatment" + _currentlySelectedID.ToString();
                    // On failure the values are read again so each shortfall gets its own warning,
                    // and both warnings appear when money and workers are both short. A shade-tree
                    // block with enough money and workers shows neither warning here, only the one
                    // raised above.
                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
                    _money = _valI.Value;
                    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                    _workers = _valI.Value;
                    _valI = LandManagement.GetData<IntType>(landManagementTableName, treatmentID, "price");
                    _valI1 = LandManagement.GetData<IntType>(landManagementTableName, treatmentID, "workerReq");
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
                // The popup and plot are refreshed after either outcome; only the treatment-10
                // block above skips this.
                _UIManager.UpdateLandPopup(tgsData._currentlySelectedLandID);
                _UIManager.LandRefresh(tgsData._currentlySelectedLandID);
                
            }
            // Stats are refreshed on every path, including the treatment-10 block.
            _UIManager.StatsRefresh();
        }


        /// <summary>
        /// Works out the lock state again for every cached button. In demo mode, a treatment whose
        /// demo column is false is locked with the UI_518 label whatever its level; otherwise the
        /// level rule from Initialize applies. Each branch sets both the button and its lock child,
        /// so the method can be called again after the level or demo flag changes.
        /// </summary>
        public void refreshLevels()
        {
            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
            level = _level.Value;
            for (int i = 0; i < buttoncache.Count; i++)
            {
                buttonID= "treatment" + (i+1).ToString();
                Button button = buttoncache[i].GetComponent<Button>();
                _child = buttoncache[i].transform.Find("level");
                _valI = LandManagement.GetData<IntType>(landManagementTableName, buttonID, "level");

                _valB = LandManagement.GetData<BoolType>(landManagementTableName, buttonID, "demo");
                bool _status = _valB.Value;
                // The demo check comes first, so in demo mode a non-demo treatment stays locked
                // even at a high level.
                if (tgsData.demo && _status == false)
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
                    _child.gameObject.SetActive(true);
                    button.interactable = false;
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
