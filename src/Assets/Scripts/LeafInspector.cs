/*
 * Shows the stored properties of one leaf collection in an inspector panel. When a leaf is
 * selected, values are read from Databox tables under the key "leafCollection"+ID and written into
 * charts, fill bars, star icons, labels and per-compound rows. Start caches sibling components,
 * and the GameState database-loaded event triggers a one-time Initialize that caches the chart
 * series; every later chart update depends on it having run. LeafSelected is the main path: it
 * fills the leaf-part chart and leaf images, UpdateMachineandClone prepares each compound row,
 * UpdateInspector refreshes the charts and rows, and the last used tea tab is reopened.
 * FixedUpdate then steps compound values toward targets set during the row refresh, while click
 * and hover handlers swap descriptive text, highlights and tooltips.
 */
using Databox;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace ChartUtil.Demo
{
    /// <summary>
    /// Must share its GameObject with UIManager, LeafLoop and sfxPlay, because Start finds them
    /// with GetComponent. LeafLoop supplies the compound ID arrays (whiteA, greenA, oolongA,
    /// blackA), the matching row objects, the playing flag and the per-tea flavour multipliers that
    /// this panel reads.
    /// </summary>
    public class LeafInspector : MonoBehaviour
    {
        /// <summary>
        /// Source of the currently selected leaf ID and of the language column used for every
        /// localized UI lookup.
        /// </summary>
        public TGSScriptableObjects tgsData;
        [Header("Databox")]
        public DataboxObject UILocalizedStatic;
        public DataboxObject LeafCompoundStatic;
        public DataboxObject LeafChemicalsStatic;
        public DataboxObject GameState;
        /// <summary>
        /// LeafProperties is both read and written here: teaTypeClickedFromLeafInspector stores the
        /// chosen tea tab back into the leaf's entry so the next selection can restore it.
        /// </summary>
        public DataboxObject LeafProperties;
        public DataboxObject CloneProperties;
        public DataboxObject FactorySlots;
        public DataboxObject Machine;
        public RectTransform leafInspectorPanel;
        public TextMeshProUGUI _leafType;
        public Image star1;
        public Image star2;
        public Image star3;
        public Image star4;
        public Image star5;
        /// <summary>
        /// Scratch transform reused by Initialize and DominantChemicalsGridX while walking the
        /// label children; it holds nothing between calls.
        /// </summary>
        private Transform _child;
        public TextMeshProUGUI _kgs;
        public TextMeshProUGUI _quality;
        public string prefixLeafType;
        private string[] flavour;
        /// <summary>
        /// Flavour values of the selected leaf, filled by LeafSelected in flavourName order;
        /// updateFlavourChart reads exactly 11 slots, so this array and flavourName must both keep
        /// 11 entries.
        /// </summary>
        float[] LeafFlavour = new float[11]{1,1,1,1,1,1,1,1,1,1,1};
        public string[] _leafTypefield = new string[]{"bud","firstLeaf","2ndLeaf", "3rdLeaf","motherLeaf", "fishLeaf"};
        /// <summary>
        /// This order fixes the index used by LeafFlavour, flavourText, flavorStars, the LeafLoop
        /// flavour multipliers and the ID argument of highlightTaste, so all of them must follow
        /// it.
        /// </summary>
        public string[] flavourName =  new string[]{"green", "floral", "fruit", "spice", "wood", "nuts", "cream", "mineral", "bitter", "umami", "sweet"};
        private CanvasGroup _hover;
        public GameObject whiteComps, greenComps, oolongComps, blackComps;
        public GameObject[] flavourText;
        /// <summary>
        /// Indexed by the leaf-part numbers collected in leavesID (0 for bud up to 6 for stem), so
        /// it needs an entry for every part that can have weight.
        /// </summary>
        public Material[] _leafmat;
        private RawImage _leafImage;
        public GameObject leafVizRoot;
        private Color _tempColor;
        public TextMeshProUGUI message;
        /// <summary>
        /// Column keys in the LeafProperties entry; DisplayChemicalCompounds and
        /// UpdateChemicalCompounds add one chemicals-chart bar per name, in this order.
        /// </summary>
        public string[] compoundNames = new string[]{"enzymes", "flavonols", "aminoAcids", "carotenoids", "trichomes", "caffeine", "theanine", "chloroplast", "violaxanthin", "isoprenes"};
        private UIManager _UIManager;
        private LeafLoop _LeafLoop;
        [Header("Charts")]
        public Chart dominantTeaCompoundsChart;
        public Chart oxidationChart;
        public Chart moistureChart;
        public Chart flavourChart;
        public Chart leafTypeChart;
        private Series dominant_white;
        /// <summary>
        /// These series references stay null until Initialize has run, so chart updates only work
        /// after the database has loaded.
        /// </summary>
        private Series dominant_green, dominant_oolong, dominant_black, _oxidation, _moisture, _flavour, _flavour1;
        private Series s;
        private Series _leafTypeChart;
        public Chart chemicalsChart;
        public TextMeshProUGUI chemicalsChartHeader;
        public TextMeshProUGUI chemicalsChartBody;
        public TextMeshProUGUI leafCompBody;
        IntType _level;
        int level;
        private CanvasGroup _canvasGroup;
        /// <summary>
        /// Scratch Databox value holders shared by all methods; each lookup replaces them, so a
        /// value is copied into a local or field before the next GetData call.
        /// </summary>
        StringType _stringValue, _stringValue1;
        FloatType _val, _val1, _val2;
        IntType _valI, _valI1;
        FloatType _wt;
        BoolType _valB, _valB1;
        string entryName, valueName, buttonID;
        float x, value;
        /// <summary>
        /// dataready is set by the database event. flag marks that Initialize has run, which keeps
        /// it to a single run even if the event fires again.
        /// </summary>
        private bool dataready;
        private bool _ready;
        public string prefixleafCompoundDetails, prefixLeafCompundLegends;
        public TextMeshProUGUI ready;
        public TextMeshProUGUI clone;
        float oxidation, moisture;
        string leafType;
        float leafQuality, kgs;
        private bool flag;
        private string _whiteText, _greenText, _oolongText, _blackText;
        int childCount, _leavesIDlast;
        /// <summary>
        /// Leaf-part indices (0 bud, 1 first leaf, 2 second, 3 third, 4 mother, 5 fish, 6 stem)
        /// whose weight in the selected collection is above zero; rebuilt on each selection and
        /// used to pick leaf-image materials at random.
        /// </summary>
        public System.Collections.Generic.List<int> leavesID = new System.Collections.Generic.List<int>();
        public Image enzymeActivityBar;
        public Image leafDesBar;
        public Image leafDesBarMax;
        /// <summary>
        /// The private float copies keep the raw maxima so LeafHoverIn can print them in tooltips
        /// after the bars have been drawn.
        /// </summary>
        private float _leafDesBarMax;
        public Image enzymeActivityBarMax;
        private float _enzymeActivityBarMax;
        public Image cellDamageBar;
        public Image cellDamageBarMax;
        private float _cellDamageBarMax;
        public Image ProtectionBar;
        public Image ProtectionBarMax;
        private float _protectionBarMax;
        sfxPlay _sfxPlay;
        LeafCompoundRow _leafCompoundRow;
        public TextMeshProUGUI _flavourComp;
        Color _grey = new Color(0.5188679f,0.5188679f,0.5188679f);
        Color _golden = new Color(252f/255f,203f/255f,0f);
        /// <summary>
        /// Fifteen-slot buffers for the per-tea compound fractions copied from the holding-area
        /// button; each slot becomes one bar in the dominant compounds chart.
        /// </summary>
        float[] whiteArray = new float[15];
        float[] greenArray = new float[15];
        float[] oolongArray = new float[15];
        float[] blackArray = new float[15];
        /// <summary>
        /// Table names passed with every Databox lookup; they must match the table names inside the
        /// Databox assets, or lookups will not find the entries.
        /// </summary>
        string uItableName = "UILocalizedStatic";
        string leafCompoundStaticTableName = "LeafCompoundsStatic";
        string leafChemicalsStaticTableName = "LeafChemicalsStatic";
        string leafPropertiesTableName = "LeafProperties";
        string gameStateTableName = "GameState";
        string clonePropertiesTableName = "CloneProperties";
        string globals = "globals";
        string language = "language";
        string factorySlotsTableName = "FactorySlots";
        string machineTableName = "Machine";
        string leafCollectionID = "";
        int _currentlySelectedTreatmentID = 1;
        string cloneID = "";
        bool exists;
        float cultivarWt;
        float machineImpact;
        string factoryID = "", machineID = "";
        /// <summary>
        /// Only the alpha of these colours changes, once per machine stat, just before each
        /// assignment. Color is a struct, so every graphic keeps the alpha it was given even when
        /// the field changes afterwards.
        /// </summary>
        Color processGreen = new Color(174f/255f,229f/255f,102f/255f,1);
        Color processRed = new Color(0.8679245f,0.4646275f,0.3561766f,1);
        public float timeTweak = 0.001f;
        Animator flowAnim1;
        Animator flowAnim2;
        public GameObject dominantChemicalsLabelParent;
        TextMeshProUGUI _name;
        public CanvasGroup _leafPropertiesCanvas;
        public TextMeshProUGUI[] TeaTypeTexts;
        Color Textcolor;
        /// <summary>
        /// Indexed by compound ID, not by row position, so both arrays must be longer than the
        /// largest ID in LeafLoop's four ID arrays. _rapidText holds the value being shown and
        /// _rapidInc the step FixedUpdate adds to it.
        /// </summary>
        public float[] _rapidText;
        public float[] _rapidInc;
        double _rap;
        bool rapidActive;
        float nCompound = 0;
        float pCompound = 0;
        float lCompound = 0;
        /// <summary>
        /// Starts fully transparent; its alpha is replaced by each row's derivative value before it
        /// is copied onto that row's glow image.
        /// </summary>
        Color glowColor = new Color(253f/255f,224f/255f,155f/255f,0);
        Color greenColor = new Color(130f/255f,164f/255f,85f/255f,1);
        Color yellowColor = new Color(253f/255f,224f/255f,155f/255f,1);
        public GameObject naPanel;
        public CanvasGroup _teaButtons;
        /// <summary>
        /// highlightTaste paints a row background with highlightColor, and resetHighlight sets it
        /// back to regularColor.
        /// </summary>
        Color highlightColor = new Color(0.4433962f,0.3467585f,0,0.3f);
        Color regularColor = new Color(29f/255f,29f/255f,29f/255f,1f);
        /// <summary>
        /// Eleven star images in flavourName order; teaTypeClickedFromLeafInspector sets their
        /// alpha from the selected tea's flavour multipliers.
        /// </summary>
        public UnityEngine.UI.Image[] flavorStars;
        float _flav;
        Color redColor = new Color(1,0,0,0.5f);
        public TextMeshProUGUI enzymeVal;
        public TextMeshProUGUI cellDamageVal;
        public TextMeshProUGUI protectionVal;
        public TextMeshProUGUI leafDVal;
        /// <summary>
        /// Handle of the most recently started delayed hover; LeafHoverOut can stop only this one.
        /// </summary>
        Coroutine _hv;
        /// <summary>
        /// Caches sibling components and the panel's CanvasGroup. The panel must carry a
        /// CanvasGroup, because every show and hide in this class goes through _canvasGroup.
        /// </summary>
        void Start()
        {
            _UIManager = gameObject.GetComponent<UIManager>();
            _LeafLoop = gameObject.GetComponent<LeafLoop>();
            _canvasGroup = leafInspectorPanel.GetComponent<CanvasGroup>();
            _sfxPlay = gameObject.GetComponent<sfxPlay>();
        }
        /// <summary>
        /// Subscribes to the database event; OnDisable removes the same handler so it is not left
        /// attached while the component is disabled.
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
        /// Goes through tryInit, so a second load event after initialization changes nothing except
        /// the ready flag.
        /// </summary>
        private void DatabaseLoaded()
        {
            // initialize whatever depends on the data having been loaded
            dataready = true;
            tryInit();
        }
        private void tryInit()
        {
            // Both conditions are required: no series exist before the data loads, and running
            // Initialize twice would only repeat the same caching.
            if(dataready && !flag)
            {
                Initialize();
            }
        }
        private void Initialize()
        {
            // initialize whatever depends on the data having been loaded
            flag = true;
            // Series positions 0 to 3 are white, green, oolong and black.
            // teaTypeClickedFromLeafInspector and the dominant compound loops assume this order.
            dominant_white = dominantTeaCompoundsChart.chartData.series[0];
            dominant_green = dominantTeaCompoundsChart.chartData.series[1];
            dominant_oolong = dominantTeaCompoundsChart.chartData.series[2];
            dominant_black = dominantTeaCompoundsChart.chartData.series[3];
            _oxidation = oxidationChart.chartData.series[0];
            _moisture = moistureChart.chartData.series[0];
            _flavour = flavourChart.chartData.series[0];
            _leafTypeChart = leafTypeChart.chartData.series[0];
            // The compound description stays empty until leafcompoundsClicked fills it.
            leafCompBody.text ="";
            // text of chemical compounds label
            for(int j = 1; j <=24; j++)
            {
                // Each of the first 24 children is named after a row key in the
                // LeafChemicalsStatic table. Its first child holds the label that receives that
                // row's "name" value, so renaming a child breaks its lookup.
                _child = dominantChemicalsLabelParent.transform.GetChild(j-1);
                string _cloneCompound = _child.name;
                _stringValue = LeafChemicalsStatic.GetData<StringType>(leafChemicalsStaticTableName, _cloneCompound, "name");
                _child = dominantChemicalsLabelParent.transform.GetChild(j-1).GetChild(0);
                _name = _child.GetComponent<TextMeshProUGUI>();
                _name.text = _stringValue.Value;
            }
        }
        /// <summary>
        /// Showing and hiding goes through the CanvasGroup's alpha, interactable and blocksRaycasts
        /// together, so the sub-panel stays active and keeps its state while invisible and
        /// unclickable.
        /// </summary>
        public void LeafPropertieOpen()
        {
            _leafPropertiesCanvas.alpha = 1;
            _leafPropertiesCanvas.interactable = true;
            _leafPropertiesCanvas.blocksRaycasts = true;
        }
        public void LeafPropertieClose()
        {
            _leafPropertiesCanvas.alpha = 0;
            _leafPropertiesCanvas.interactable = false;
            _leafPropertiesCanvas.blocksRaycasts = false;
        }
        /// <summary>
        /// Hides the whole inspector without touching the charts; their old values reappear the
        /// next time the panel is shown.
        /// </summary>
        public void NoLeafSelected()
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            message.text = "Select Any Leaf Holding Area";
        }
        public void LeafInspectorButtonPressed()
        {
            // IDs of zero or below mean no holding area is selected, so the button does nothing in
            // that case.
            if(tgsData._currentlySelectedLeafID > 0)
            {
                LeafSelected(tgsData._currentlySelectedLeafID);
            }
        }
        /// <summary>
        /// _ID is the 1-based leaf collection number. A missing entry hides the panel and shows "No
        /// leaves"; otherwise every chart, bar, row and label is rebuilt from the entry.
        /// </summary>
        public void LeafSelected(int _ID)
        {
           
            // Closes the properties sub-panel so it never stays open over a different leaf.
            LeafPropertieClose();
            
            if(LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection"+_ID))
            {
                // Default value labels for the case where updateDominantCompoundChart does not
                // reach them; it normally replaces all four moments later.
                enzymeVal.text =  "0.00";
                cellDamageVal.text =  "0.00";
                protectionVal.text =  "0.00";
                leafDVal.text =  "1.00";
                _canvasGroup.alpha = 1;
                _canvasGroup.interactable = true;
                _canvasGroup.blocksRaycasts = true;
                // Both collections are cleared first so parts and bars from the previous leaf do
                // not carry over into this one.
                leavesID.Clear();
                _leafTypeChart.data.Clear();
                entryName = "leafCollection"+_ID;
                string _entryName = entryName;
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, _entryName, "enzymes");
                // Raw value for now; updateDominantCompoundChart later sets this same fill to the
                // value times 0.01, and that is the one left on screen.
                enzymeActivityBarMax.fillAmount = _val.Value;
                _enzymeActivityBarMax = _val.Value;
                // The clone is stored as an integer, and the CloneProperties row key is "clone"
                // followed by that number.
                _valI = LeafProperties.GetData< IntType > (leafPropertiesTableName, entryName, "cloneID");
                _stringValue = CloneProperties.GetData< StringType > (clonePropertiesTableName,"clone"+_valI.Value, "name");
                clone.text = _stringValue.Value;
                // bud
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, entryName, "bud");
                value = _val.Value;
                 _leafTypeChart.data.Add(new Data( value, x));
                 if(value >0)
                 {
                     leavesID.Add(0);
                 }
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, entryName, "firstLeaf");
                value = _val.Value;
                _leafTypeChart.data.Add(new Data( value, x));
                 if(value >0)
                 {
                     leavesID.Add(1);
                 }
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, entryName, "2ndLeaf");
                value = _val.Value;
                _leafTypeChart.data.Add(new Data( value, x));
                 if(value >0)
                 {
                     leavesID.Add(2);
                 }
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, entryName, "3rdLeaf");
                value = _val.Value;
                _leafTypeChart.data.Add(new Data( value, x));
                 if(value >0)
                 {
                     leavesID.Add(3);
                 }
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, entryName, "motherLeaf");
                value = _val.Value;
                _leafTypeChart.data.Add(new Data( value, x));
                 if(value >0)
                 {
                     leavesID.Add(4);
                 }
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, entryName, "fishLeaf");
                value = _val.Value;
                _leafTypeChart.data.Add(new Data( value, x));
                 if(value >0)
                 {
                     leavesID.Add(5);
                 }
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, entryName, "stem");
                value = _val.Value;
                _leafTypeChart.data.Add(new Data( value, x));
                 if(value >0)
                 {
                     leavesID.Add(6);
                 }
                leafTypeChart.UpdateChart();
                // check leaves options
                childCount = leafVizRoot.transform.childCount;
                _leavesIDlast = leavesID.Count;
                _leavesIDlast --;
                // When no part has weight, leavesID is empty and the loop is skipped, so the leaf
                // images keep the materials of the previous selection.
                for (int i= 0; i < childCount && leavesID.Count > 0; i++)
                {
                    _leafImage = leafVizRoot.transform.GetChild(i).GetComponent<RawImage>();
					
					// For example, with leavesID = {0, 6} each image gets _leafmat[0] or
					// _leafmat[6] independently, so the images show a random mix of the parts
					// actually present.
					int _randomL = UnityEngine.Random.Range(0, _leavesIDlast + 1);
                    _leafImage.material = _leafmat[leavesID[_randomL]];
                }
                // Reads one value per flavour name into LeafFlavour; a name missing from the entry
                // would make its lookup fail at this point.
                for (int i =0; i < flavourName.Length; i++)
                {
                    _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, _entryName, flavourName[i]);
                    LeafFlavour [i] = _val.Value;
                }
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, _entryName, "oxidation");
                oxidation = _val.Value;
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, _entryName, "moisture");
                moisture = _val.Value;
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, _entryName, "kgs");
                kgs = _val.Value;
                _valI = LeafProperties.GetData< IntType > (leafPropertiesTableName, _entryName, "leafType");
                // Codes 0 to 4 map to display names. Any other code leaves leafType unchanged, so
                // the name from the previous selection would be shown.
                if(_valI.Value == 0)
                {
                    leafType = "Unprocessed";
                }
                if(_valI.Value == 1)
                {
                    leafType = "White";
                }
                if(_valI.Value == 2)
                {
                    leafType = "Green";
                }
                if(_valI.Value == 3)
                {
                    leafType = "Oolong";
                }
                if(_valI.Value == 4)
                {
                    leafType = "Black";
                }
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, _entryName, "quality");
                leafQuality = _val.Value;
                _valB = LeafProperties.GetData< BoolType > (leafPropertiesTableName, _entryName, "ready");
                if(_valB.Value)
                {
                    _ready = true;
                }
                else
                {
                    _ready = false;
                }
                // The same empty string is passed for all four tea texts; UpdateInspector clears
                // them anyway before its loops.
                string _chemicalsText ="";
                // _ID minus 1 is the zero-based index; both callees turn it back into
                // "leafCollection"+_ID. The order matters: UpdateMachineandClone zeroes the
                // animation arrays and colours the rows first, then UpdateInspector's updateRow
                // writes the final source fill and the animation targets.
                UpdateMachineandClone(_ID-1);
                UpdateInspector(oxidation,moisture,_ID-1,LeafFlavour,
                leafType,leafQuality,kgs,_ready,_chemicalsText,_chemicalsText,_chemicalsText,_chemicalsText);
                // Reads tgsData._currentlySelectedLeafID instead of _ID, so the chemicals chart
                // follows the globally selected leaf.
                DisplayChemicalCompounds();
                {
                    // pick previous box
                    entryName = "leafCollection"+_ID;
                    // leafInspectorType is the tab saved by teaTypeClickedFromLeafInspector. A
                    // value of zero or less, as on a never-opened leaf, falls back to tab 1,
                    // white. Reopening the tab also plays the button sound.
                    _valI = LeafProperties.GetData< IntType > (leafPropertiesTableName, entryName, "leafInspectorType");
                    if(_valI.Value >0)
                    {
                        teaTypeClickedFromLeafInspector(_valI.Value);
                    }
                    else
                    {
                        teaTypeClickedFromLeafInspector(1);
                    }
                    
                }
            }else
            {
                // With no entry the panel is hidden, but the white tab is still selected, which
                // also writes leafInspectorType under the currently selected leaf ID.
                _canvasGroup.alpha = 0;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;
                message.text = "No leaves";
                teaTypeClickedFromLeafInspector(1);
            }
        }
        /// <summary>
        /// j is zero-based. Each LeafLoop ID array is paired by index with its row array, so the
        /// row arrays must be at least as long as the ID arrays. Every compound row of all four
        /// teas is prepared, not just those of the visible tab.
        /// </summary>
        void UpdateMachineandClone(int j)
        {
           leafCollectionID = "leafCollection"+(j+1) ;
            int[] _whiteID = _LeafLoop.whiteA;
            for(int i=0; i <_whiteID.Length; i ++)
            {
                _leafCompoundRow =_LeafLoop.whiteCompounds[i].GetComponent<LeafCompoundRow>();
                updateRowStatic(_leafCompoundRow,_whiteID[i],leafCollectionID);
            }
            int[] _greenID = _LeafLoop.greenA;
            for(int i=0; i <_greenID.Length; i ++)
            {
                _leafCompoundRow =_LeafLoop.greenCompounds[i].GetComponent<LeafCompoundRow>();
                updateRowStatic(_leafCompoundRow,_greenID[i],leafCollectionID);
            }
            int[] _oolongID = _LeafLoop.oolongA;
            for(int i=0; i <_oolongID.Length; i ++)
            {
                _leafCompoundRow =_LeafLoop.oolongCompounds[i].GetComponent<LeafCompoundRow>();
                updateRowStatic(_leafCompoundRow,_oolongID[i],leafCollectionID);
            }
            int[] _blackID = _LeafLoop.blackA;
            for(int i=0; i <_blackID.Length; i ++)
            {
                _leafCompoundRow =_LeafLoop.blackCompounds[i].GetComponent<LeafCompoundRow>();
                updateRowStatic(_leafCompoundRow,_blackID[i],leafCollectionID);
            }
        }
        private void updateRowStatic(LeafCompoundRow _leafCompoundR,int compoundID,string leafCollectionID)
        {
            // compound per clone
            _rapidText[compoundID] = 0;
            // Zeroing both the start value and the step keeps FixedUpdate from moving this
            // compound until updateRow's machine branch gives it new values; rows that branch
            // skips stay at 0.
            _rapidInc[compoundID] = 0;

            // The clone is looked up again for each row, and DominantChemicalsGridX repaints the
            // whole label grid each time with the same clone.
            _valI = LeafProperties.GetData< IntType > (leafPropertiesTableName, leafCollectionID, "cloneID");
            cloneID = "clone"+_valI.Value;
            DominantChemicalsGridX(_valI.Value);
            // which compound r we showing
            exists = CloneProperties.ValueExists(clonePropertiesTableName, cloneID, "compound"+compoundID);
            // check if null or <= 0
            cultivarWt = 0;
            // A missing clone column counts as weight 0 and is drawn in green below. Only a column
            // that exists with a negative weight greys the row and zeroes its fills and labels.
            if(exists)
            {
                _val =CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, "compound"+compoundID); 
            cultivarWt = _val.Value;
            }else
            {
                cultivarWt = 0;
            }
            
            if(exists)
            {
                if(cultivarWt >= 0)
                {
                    // fill bg color or change color indication maybe interactable non-interactable
                    _leafCompoundR.sourceName.color = greenColor;
                } else
                {
                    _leafCompoundR.sourceName.color = Color.grey;
                    _leafCompoundR.sourceHoverID="hover36";
                    _leafCompoundR.sourceFill.fillAmount = 0; 
                    _leafCompoundRow.sourceVal.text = "0.000";
                    _leafCompoundR.derivativeFill.fillAmount = 0; 
                    glowColor.a = 0; 
                    _leafCompoundR.glow.color = glowColor;
                     _leafCompoundRow.derivativeVal.text = "0.000";
                }
            }else
            {
                _leafCompoundR.sourceName.color = greenColor;
            }
             // how much compound in source does it exist
            _valB = LeafProperties.GetData< BoolType > (leafPropertiesTableName, leafCollectionID, "factory");
            // Machine indicators need the leaf to be in a factory slot; otherwise the else branch
            // makes all eight indicators transparent and hides the flow objects.
            if(_valB.Value)
            {
                _stringValue = LeafProperties.GetData< StringType > (leafPropertiesTableName, leafCollectionID, "factoryID");
                factoryID = _stringValue.Value;
                _stringValue = FactorySlots.GetData< StringType > (factorySlotsTableName, factoryID, "machineID");
                machineID = _stringValue.Value;
                _val = FactorySlots.GetData< FloatType > (factorySlotsTableName, factoryID, "uvDamage");
                // Remap from 0..3 to 0..1 divides the stat by 3. For example, uvDamage 1.5 gives
                // 0.5, so both UV indicators get alpha 0.5.
                machineImpact = Remap(_val.Value,0,3,0,1);
                // Any positive impact gets at least alpha 0.3 and at most 1. For example, uvDamage
                // 0.3 gives 0.1, which is raised to 0.3, and 6 gives 2, which is capped at 1; zero
                // or a negative value hides the indicator.
                if(machineImpact > 0)
                {
                    processGreen.a = Mathf.Clamp(machineImpact,0.3f,1);
                }else
                {
                    processGreen.a = 0;
                }
                _leafCompoundR.preProcessUVColor.color = processGreen;
                if(machineImpact > 0)
                {
                    processRed.a = Mathf.Clamp(machineImpact,0.3f,1);
                }else
                {
                    processRed.a = 0;
                }
                _leafCompoundR.postProcessUVColor.color = processRed;
                // Moisture loss drives only the pre-process moisture indicator, and evaporation
                // only the post-process one. Cell damage and oxidation, like UV, drive both a pre
                // and a post indicator.
                _val = FactorySlots.GetData< FloatType > (factorySlotsTableName, factoryID, "moistureLoss");
                machineImpact = Remap(_val.Value,0,3,0,1);
                if(machineImpact > 0)
                {
                    processGreen.a = Mathf.Clamp(machineImpact,0.3f,1);
                }else
                {
                    processGreen.a = 0;
                }
                _leafCompoundR.preProcessMColor.color = processGreen;
                _val = FactorySlots.GetData< FloatType > (factorySlotsTableName, factoryID, "evaporation");
                machineImpact = Remap(_val.Value,0,3,0,1);
                if(machineImpact > 0)
                {
                    processRed.a =Mathf.Clamp(machineImpact,0.3f,1);
                }else
                {
                    processRed.a = 0;
                }
                _leafCompoundR.postProcessEColor.color = processRed;
                _val = FactorySlots.GetData< FloatType > (factorySlotsTableName, factoryID, "cellDamage");
                machineImpact = Remap(_val.Value,0,3,0,1);
                if(machineImpact > 0)
                {
                    processGreen.a = Mathf.Clamp(machineImpact,0.3f,1);
                }else
                {
                    processGreen.a = 0;
                }
                _leafCompoundR.preProcessCDColor.color = processGreen;
                if(machineImpact > 0)
                {
                    processRed.a = Mathf.Clamp(machineImpact,0.3f,1);
                }else
                {
                    processRed.a = 0;
                }
                _leafCompoundR.postProcessCDColor.color = processRed;
                _val = FactorySlots.GetData< FloatType > (factorySlotsTableName, factoryID, "eOxidation");
                machineImpact = Remap(_val.Value,0,3,0,1);
                if(machineImpact > 0)
                {
                    processGreen.a = Mathf.Clamp(machineImpact,0.3f,1);
                }else
                {
                    processGreen.a = 0;
                }
                _leafCompoundR.preProcessOColor.color = processGreen;
                if(machineImpact > 0)
                {
                    processRed.a = Mathf.Clamp(machineImpact,0.3f,1);
                }else
                {
                    processRed.a = 0;
                }
                _leafCompoundR.postProcessOColor.color = processRed;
                // Enzyme values are stored on a 0 to 100 scale, so multiplying by 0.01 turns them
                // into a 0..1 fill; the machine maxima below are used as fills directly.
                _val =LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "enzymes");
                enzymeActivityBarMax.fillAmount = _val.Value * 0.01f; // CONVERT TO PERCENTAGE BY 100
                _enzymeActivityBarMax = _val.Value;
                 // get machine damages
                _val = Machine.GetData< FloatType > (machineTableName, machineID, "cellDamageMax");
                cellDamageBarMax.fillAmount = _val.Value;
                _cellDamageBarMax = _val.Value;
                _val = Machine.GetData< FloatType > (machineTableName, machineID, "leafDesMax");
                leafDesBarMax.fillAmount = _val.Value;
                _leafDesBarMax = _val.Value;
                _val = Machine.GetData< FloatType > (machineTableName, machineID, "protectionMax");
                ProtectionBarMax.fillAmount = _val.Value;
                _protectionBarMax = _val.Value;
				double _doub= 0;
                float _wt = 0;
                float _dwt =0;
                // Mcompound is the source amount and compound the derived amount; here the source
                // bar shows their difference. updateRow runs later and replaces the source bar
                // with the Mcompound value alone.
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, leafCollectionID, "Mcompound"+compoundID);
                _wt = _val.Value;
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, leafCollectionID, "compound"+compoundID);
                _dwt = _val.Value;
                // Source amounts of 0 or less, or of 500 or more, are shown as an empty bar and
                // "0.000".
                if(_wt > 0 && _wt < 500)
                {
                    _leafCompoundR.sourceFill.fillAmount = _wt - _dwt; 
                    _doub = System.Math.Round((_wt - _dwt), 3);
                    _leafCompoundRow.sourceVal.text = _doub.ToString("0.000");
                }else
                {
                    _leafCompoundR.sourceFill.fillAmount = 0;
                    _leafCompoundRow.sourceVal.text = "0.000";
                }
                // The derived amount sets both the bar and the glow alpha. For example, 0.25 gives
                // a quarter-filled bar, a faint glow and the label "0.250".
                _leafCompoundR.derivativeFill.fillAmount = _dwt; 
                glowColor.a = _dwt;
                _leafCompoundR.glow.color = glowColor;
                _doub = System.Math.Round(_dwt, 3);
                _leafCompoundRow.derivativeVal.text = _doub.ToString("0.000");
            }else
            {
                // Not in a factory: the alpha is 0, so every process indicator becomes fully
                // transparent, and the flow objects are hidden since no machine can be moving
                // compounds.
                processGreen.a = 0;
                _leafCompoundR.preProcessUVColor.color = processGreen;
                _leafCompoundR.postProcessUVColor.color = processGreen;
                _leafCompoundR.preProcessMColor.color = processGreen;
                _leafCompoundR.postProcessEColor.color = processGreen;
                _leafCompoundR.preProcessCDColor.color = processGreen;
                _leafCompoundR.postProcessCDColor.color = processGreen;
                _leafCompoundR.preProcessOColor.color = processGreen;
                _leafCompoundR.postProcessOColor.color = processGreen;
                // compound per clone
                  double _doub= 0;
                float _wt = 0;
                float _dwt =0;
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, leafCollectionID, "Mcompound"+compoundID);
                _wt = _val.Value;
                _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, leafCollectionID, "compound"+compoundID);
                _dwt = _val.Value;
                if(_wt > 0 && _wt < 500)
                {
                    _leafCompoundR.sourceFill.fillAmount = _wt- _dwt; 
                    _doub = System.Math.Round((_wt - _dwt), 3);
                    _leafCompoundRow.sourceVal.text = _doub.ToString("0.000");
                }else
                {
                    _leafCompoundR.sourceFill.fillAmount = 0;
                    _leafCompoundRow.sourceVal.text = "0.000";
                }
                 _leafCompoundR.derivativeFill.fillAmount = _dwt; 
                glowColor.a = _dwt;
                _leafCompoundR.glow.color = glowColor;
                _doub = System.Math.Round(_dwt, 3);
                _leafCompoundRow.derivativeVal.text = _doub.ToString("0.000");
                _leafCompoundR.flow1.SetActive(false);
                _leafCompoundR.flow2.SetActive(false);
            }
            
        }
        /// <summary>
        /// ID is the clone number. Each of the first 27 label children is named after a column in
        /// that clone's row, and its image is tinted by whether the clone has that compound.
        /// </summary>
        void DominantChemicalsGridX(int ID)
        {
                buttonID = "clone"+ID;
                Image _image;
                Color _absent = new Color(0.3f,0.3f,0.3f);
                Color _middle = new Color(0.7764707f,0.7529413f,0.3882353f);
                     for(int i = 1; i <=27; i++)
                    {
                        _child = dominantChemicalsLabelParent.transform.GetChild(i-1);
                        string _cloneCompound = _child.name;
                        _image = _child.GetComponent<UnityEngine.UI.Image>();
                        _val = CloneProperties.GetData< FloatType >  (clonePropertiesTableName,buttonID, _cloneCompound);
                        if(_val.Value > 0)
                        {
                            // Present compounds use the yellow tint with alpha equal to the value,
                            // kept between 0.2 and 1. For example, 0.05 is shown at 0.2 and 0.6 at
                            // 0.6; zero or below gets the flat dark grey.
                            _middle.a = Mathf.Clamp(_val.Value,0.2f,1);
                            _image.color = _middle; 
                        } else
                        {
                            _image.color =_absent;
                        }
                    }   
               
        }
        /// <summary>
        /// j is zero-based. Sets the ready or harvesting label, redraws the four charts, stars,
        /// weight and leaf images, then runs updateRow on every compound row of all four teas. The
        /// four text parameters are overwritten with empty strings before use.
        /// </summary>
        public void UpdateInspector(float oxidation, float moisture, int j, float[] flavour, 
        string leafType, float leafQuality,float kgs, bool isReady, string whiteText, string greenText, string oolongText, string blackText) 
        {
            _stringValue = UILocalizedStatic.GetData< StringType > (uItableName, "UI_378", tgsData.language); // Ready
            _stringValue1 = UILocalizedStatic.GetData< StringType > (uItableName, "UI_185", tgsData.language); // Harvesting the leaves
            if(isReady)
            {
                ready.text = _stringValue.Value;
            }else
            {
                ready.text = _stringValue1.Value;
            }
             updateDominantCompoundChart(j);
             updateOxidationChart(oxidation);
             updateMoistureChart(moisture);
             updateFlavourChart(flavour);
             otherUI( leafType,  leafQuality, kgs); 
             UpdateLeafViz(oxidation,moisture);
             // Rebuilds the 1-based entry key from j for the row loops below.
             leafCollectionID = "leafCollection"+(j+1);
            // Compounds Text Colors
            whiteText = "";
            int[] _whiteID = _LeafLoop.whiteA;
            for(int i=0; i <_whiteID.Length; i ++)
            {
                _leafCompoundRow =_LeafLoop.whiteCompounds[i].GetComponent<LeafCompoundRow>();
                updateRow(_leafCompoundRow,_whiteID[i],leafCollectionID);
            }
            greenText = "";
            int[] _greenID = _LeafLoop.greenA;
            for(int i=0; i <_greenID.Length; i ++)
            {
                _leafCompoundRow =_LeafLoop.greenCompounds[i].GetComponent<LeafCompoundRow>();
                updateRow(_leafCompoundRow,_greenID[i],leafCollectionID);
            }
            oolongText = "";
            int[] _oolongID = _LeafLoop.oolongA;
            for(int i=0; i <_oolongID.Length; i ++)
            {
                _leafCompoundRow =_LeafLoop.oolongCompounds[i].GetComponent<LeafCompoundRow>();
                updateRow(_leafCompoundRow,_oolongID[i],leafCollectionID);
            }
            blackText = "";
            int[] _blackID = _LeafLoop.blackA;
            for(int i=0; i <_blackID.Length; i ++)
            {
                _leafCompoundRow =_LeafLoop.blackCompounds[i].GetComponent<LeafCompoundRow>();
                updateRow(_leafCompoundRow,_blackID[i],leafCollectionID);
            }
        }
        /// <summary>
        /// Writes a row's final source bar and glow and, while a machine is running, sets the flow
        /// animations and the animation start and step that FixedUpdate uses. Runs after
        /// updateRowStatic for the same row.
        /// </summary>
        private void updateRow(LeafCompoundRow _leafCompoundR,int compoundID,string leafCollectionID)
        {
            // compound per clone
            double _doub= 0;
            float _wt = 0;
            float _dwt =0;
            _valI = LeafProperties.GetData< IntType > (leafPropertiesTableName, leafCollectionID, "cloneID");
            cloneID = "clone"+_valI.Value;
            // which compound r we showing
            exists = CloneProperties.ValueExists(clonePropertiesTableName, cloneID, "compound"+compoundID);
            // check if null or <= 0
            cultivarWt = 0;
            if(exists)
            {
                _val =CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, "compound"+compoundID); 
            cultivarWt = _val.Value;
            }else
            {
                cultivarWt = 0;
            }
            
            // Unlike updateRowStatic, a clone weight of exactly 0 in an existing column falls into
            // the greyed branch here; only a positive weight or a missing column keeps the row
            // live.
            if(cultivarWt > 0 || !exists)
            {
            // Source Percent in leaf source
            _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, leafCollectionID, "Mcompound"+compoundID);
            _wt = _val.Value;
            _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, leafCollectionID, "compound"+compoundID);
            _dwt = _val.Value;
             // Here the source bar shows the Mcompound value itself. The same (0, 500) range rule
             // applies: anything outside it shows empty and "0.000".
             if(_wt > 0 && _wt < 500)
            {
                _leafCompoundR.sourceFill.fillAmount = _wt; 
                _doub = System.Math.Round(_wt, 3);
                _leafCompoundRow.sourceVal.text = _doub.ToString("0.000");
            }
            else
            {
                _leafCompoundR.sourceFill.fillAmount = 0;
                _leafCompoundRow.sourceVal.text = "0.000";
            }
            // Source glow
            glowColor.a = _dwt;
            _leafCompoundR.glow.color = glowColor;
            _doub = System.Math.Round(_dwt, 3);
            // Flow Anim check if any machine on
            _valB = LeafProperties.GetData< BoolType > (leafPropertiesTableName, leafCollectionID, "factory");
            if(_valB.Value)
            {
                _stringValue = LeafProperties.GetData< StringType > (leafPropertiesTableName, leafCollectionID, "factoryID");
                factoryID = _stringValue.Value;
                _valB = FactorySlots.GetData< BoolType > (factorySlotsTableName, factoryID, "machineOn");
                if(_valB.Value && _LeafLoop.playing)
                {
                    _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, leafCollectionID, "Lcompound"+compoundID);
                    lCompound = _val.Value;
                    // Lcompound is compared with the current derived amount, so a zero difference
                    // means nothing changed and both flows stay hidden.
                    float _deri = Mathf.Abs(_dwt - lCompound);
                    _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, leafCollectionID, "Pcompound"+compoundID);
                    pCompound = _val.Value;
                    // Flow speed is five times the P amount, kept between 0.2 and 2. For example,
                    // 0.1 gives 0.5, 0.01 gives 0.05 which is raised to 0.2, and 1 gives 5 which
                    // is capped at 2. The N flow below uses the same rule.
                    if(pCompound > 0.001f && _dwt > 0.001f && _deri > 0)
                     {
                         _leafCompoundR.flow1.SetActive(true);
                         if(_leafCompoundR.flow1Anim.isActiveAndEnabled)
                         {
                             _leafCompoundR.flow1Anim.SetFloat("aSpeed", Mathf.Clamp(pCompound * 5,0.2f,2));
                         }
                     }else
                     {
                         _leafCompoundR.flow1.SetActive(false);
                     }
                     _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, leafCollectionID, "Ncompound"+compoundID);
                     nCompound = _val.Value;
                     if(nCompound > 0.001f && _dwt > 0.001f && _deri > 0)
                     {
                         _leafCompoundR.flow2.SetActive(true);
                         if(_leafCompoundR.flow2Anim.isActiveAndEnabled)
                         {
                             _leafCompoundR.flow2Anim.SetFloat("aSpeed", Mathf.Clamp(nCompound * 5,0.2f,2));
                         }
                     }else
                     {
                          _leafCompoundR.flow2.SetActive(false);
                     }
                     // gravity start
                    _rapidInc[compoundID] =  (_dwt - lCompound) / 60;
                    _rapidText[compoundID] = lCompound;
                    rapidActive = true;
                }else
                {
                    rapidActive = false;
                     _leafCompoundR.flow1.SetActive(false);
                     _leafCompoundR.flow2.SetActive(false);
                }
            }else
            {
                rapidActive = false;
                _leafCompoundR.flow1.SetActive(false);
                _leafCompoundR.flow2.SetActive(false);
            }
            }else
            {

                    // fill bg color or change color indication maybe interactable non-interactable
                  
                    _leafCompoundR.sourceName.color = Color.grey;
                    // Greyed rows get the hover key "hover36" and have every fill, glow, label and
                    // flow cleared.
                    _leafCompoundR.sourceHoverID="hover36";
                    _leafCompoundR.sourceFill.fillAmount = 0; 
                    _leafCompoundRow.sourceVal.text = "0.000";
                    _leafCompoundR.derivativeFill.fillAmount = 0; 
                    glowColor.a = 0; 
                    _leafCompoundR.glow.color = glowColor;
                     _leafCompoundRow.derivativeVal.text = "0.000";
                    _leafCompoundR.flow1.SetActive(false);
                     _leafCompoundR.flow2.SetActive(false);
            }
           
            
        }
        /// <summary>
        /// While rapidActive is set, adds each row's step to its shown value on every physics step.
        /// At Unity's default 0.02 s fixed step, the 60 steps set in updateRow take 1.2 s. All four
        /// tea groups are stepped, not only the visible one.
        /// </summary>
        void FixedUpdate()
        {
                if(rapidActive)
                {
                    for(int i=0; i <_LeafLoop.whiteCompounds.Length; i ++)
                    {
                    // rapid while player on inspect tea- gravity affect
                    _leafCompoundRow =_LeafLoop.whiteCompounds[i].GetComponent<LeafCompoundRow>();
                    // Indexed by the row's own ID, which must equal the compound ID updateRow used
                    // as the array index.
                    _rapidText[_leafCompoundRow.ID] +=_rapidInc[_leafCompoundRow.ID];
                    // The shown value is kept between 0 and 1 and rounded to three decimals;
                    // anything under 0.001 shows as exactly 0. For example, 0.00049 shows "0.000"
                    // and 1.2 shows "1.000".
                    _rap = System.Math.Round(Mathf.Clamp(_rapidText[_leafCompoundRow.ID],0,1), 3);
                    if(_rap <0.001f)
                    {
                        _rap = 0;
                    }
                    // When playback stops, the bar and label keep their last value and only the
                    // flow objects are hidden.
                    if(_LeafLoop.playing)
                    {
                        _leafCompoundRow.derivativeFill.fillAmount =(float)_rap;
                        _leafCompoundRow.derivativeVal.text = _rap.ToString("0.000");
                    }else
                    {
                        _leafCompoundRow.flow1.SetActive(false);
                         _leafCompoundRow.flow2.SetActive(false);
                    }

                    }
                    for(int i=0; i <_LeafLoop.greenCompounds.Length; i ++)
                    {
                    // rapid while player on inspect tea- gravity affect
                    _leafCompoundRow =_LeafLoop.greenCompounds[i].GetComponent<LeafCompoundRow>();
                    _rapidText[_leafCompoundRow.ID] +=_rapidInc[_leafCompoundRow.ID];
                    _rap = System.Math.Round(Mathf.Clamp(_rapidText[_leafCompoundRow.ID],0,1), 3);
                    if(_rap <0.001f)
                    {
                        _rap = 0;
                    }
                    
				if(_LeafLoop.playing)
                    {
                        _leafCompoundRow.derivativeFill.fillAmount =(float)_rap;
                        _leafCompoundRow.derivativeVal.text = _rap.ToString("0.000");
                    }else
                    {
                        _leafCompoundRow.flow1.SetActive(false);
                         _leafCompoundRow.flow2.SetActive(false);
                    }

                    }
                    for(int i=0; i <_LeafLoop.oolongCompounds.Length; i ++)
                    {
                    // rapid while player on inspect tea- gravity affect
                    _leafCompoundRow =_LeafLoop.oolongCompounds[i].GetComponent<LeafCompoundRow>();
                    _rapidText[_leafCompoundRow.ID] +=_rapidInc[_leafCompoundRow.ID];
                    _rap = System.Math.Round(Mathf.Clamp(_rapidText[_leafCompoundRow.ID],0,1), 3);
                    if(_rap <0.001f)
                    {
                        _rap = 0;
                    }
                    if(_LeafLoop.playing)
                    {
                        _leafCompoundRow.derivativeFill.fillAmount =(float)_rap;
                        _leafCompoundRow.derivativeVal.text = _rap.ToString("0.000");
                    }else
                    {
                        _leafCompoundRow.flow1.SetActive(false);
                         _leafCompoundRow.flow2.SetActive(false);
                    }

                    }
                    for(int i=0; i <_LeafLoop.blackCompounds.Length; i ++)
                    {
                    // rapid while player on inspect tea- gravity affect
                    _leafCompoundRow =_LeafLoop.blackCompounds[i].GetComponent<LeafCompoundRow>();
                    _rapidText[_leafCompoundRow.ID] +=_rapidInc[_leafCompoundRow.ID];
                    _rap = System.Math.Round(Mathf.Clamp(_rapidText[_leafCompoundRow.ID],0,1), 3);
                    if(_rap <0.001f)
                    {
                        _rap = 0;
                    }
					if(_LeafLoop.playing)
                    {
                        _leafCompoundRow.derivativeFill.fillAmount =(float)_rap;
                        _leafCompoundRow.derivativeVal.text = _rap.ToString("0.000");
                    }else
                    {
                        _leafCompoundRow.flow1.SetActive(false);
                         _leafCompoundRow.flow2.SetActive(false);
                    }

                    }
                }
        }
        /// <summary>
        /// j is zero-based. Finds the holding-area button that owns this leaf, fills the four
        /// status bars and their labels, then copies that button's per-tea compound fractions into
        /// the dominant compounds chart.
        /// </summary>
        private void updateDominantCompoundChart( int j) 
        {
             // Leaf inspector Leaf choices stock
            string _entryName = "leafCollection"+(j+1);
            HoldingAreaSelectButton _holdingAreaSelect;
            // Indices within the fixed holding areas map directly. Beyond them, facility holding
            // areas are searched for leafID j+1; the last match wins, and index 0 is used if none
            // matches.
            if(j < _UIManager.holdingArea.Length)
            {
              _holdingAreaSelect = _UIManager.holdingArea[j].GetComponent<HoldingAreaSelectButton>();
            }else
            {
                int _b=0;
                for(int i=0; i <_UIManager.facilityHoldingAreas.Count; i ++)
                {
                    _holdingAreaSelect = _UIManager.facilityHoldingAreas[i].GetComponent<HoldingAreaSelectButton>();
                    if(_holdingAreaSelect.leafID == j +1)
                    {
                        _b =i;
                    }
                }
                _holdingAreaSelect = _UIManager.facilityHoldingAreas[_b].GetComponent<HoldingAreaSelectButton>();
            }
           
            // Enzyme
            _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName, _entryName, "enzymes");
            // This leaves the enzyme maximum bar on a 0..1 scale, replacing the raw value
            // LeafSelected wrote earlier.
            enzymeActivityBarMax.fillAmount = _val.Value * 0.01f; // CONVERT TO PERCENTAGE BY 100
            _enzymeActivityBarMax = _val.Value;
            _valB = LeafProperties.GetData< BoolType > (leafPropertiesTableName,_entryName, "factory");
            // Machine maxima are only read for leaves in a factory; for other leaves the three max
            // bars keep whatever the last machine lookup set.
            if(_valB.Value)
            {
                _stringValue = LeafProperties.GetData< StringType > (leafPropertiesTableName, _entryName, "factoryID");
                factoryID = _stringValue.Value;
                _stringValue = FactorySlots.GetData< StringType > (factorySlotsTableName, factoryID, "machineID");
                machineID = _stringValue.Value;
                _val = Machine.GetData< FloatType > (machineTableName, machineID, "cellDamageMax");
                cellDamageBarMax.fillAmount = _val.Value;
                _cellDamageBarMax = _val.Value;
                _val = Machine.GetData< FloatType > (machineTableName, machineID, "leafDesMax");
                leafDesBarMax.fillAmount = _val.Value;
                _leafDesBarMax = _val.Value;
                _val = Machine.GetData< FloatType > (machineTableName, machineID, "protectionMax");
                ProtectionBarMax.fillAmount = _val.Value;
                _protectionBarMax = _val.Value;
            }
            
            
             // The enzyme activity bar and label come from the compound1 column, not from the
             // enzymes column used for the maximum.
             _val =LeafProperties.GetData<FloatType>(leafPropertiesTableName, _entryName, "compound1");
            enzymeActivityBar.fillAmount = _val.Value ;
            enzymeVal.text =System.Math.Round(_val.Value, 2).ToString("0.00");
             _val =LeafProperties.GetData<FloatType>(leafPropertiesTableName, _entryName, "cellDamage");
            cellDamageBar.fillAmount = _val.Value;
            cellDamageVal.text =System.Math.Round(_val.Value , 2).ToString("0.00");
             _val =LeafProperties.GetData<FloatType>(leafPropertiesTableName, _entryName, "protection");
            ProtectionBar.fillAmount = _val.Value;
                protectionVal.text =System.Math.Round(_val.Value, 2).ToString("0.00");
             _val =LeafProperties.GetData<FloatType>(leafPropertiesTableName, _entryName, "leafDestruction");
            // Negative leaf destruction is shown as 0 on both the bar and the label.
            leafDesBar.fillAmount = Mathf.Max(0,_val.Value);
            leafDVal.text =System.Math.Round(Mathf.Max(0,_val.Value), 2).ToString("0.00");
            
            // display leaf compounds fractions
            _holdingAreaSelect.whiteList.CopyTo(whiteArray);
            dominant_white.data.Clear();
            for(int i=0; i < whiteArray.Length; i++)
            {
                float _tempf = Mathf.Max(0.01f,whiteArray[i]);
                dominant_white.data.Add(new Data(_tempf, x)); 
            }
            _holdingAreaSelect.greenList.CopyTo(greenArray);
            dominant_green.data.Clear();
            for(int i=0; i <greenArray.Length; i++)
            {
                float _tempf = Mathf.Max(0.01f,greenArray[i]);
                dominant_green.data.Add(new Data(_tempf, x)); 
            }
            _holdingAreaSelect.oolongList.CopyTo(oolongArray);
            dominant_oolong.data.Clear();
            for(int i=0; i <oolongArray.Length; i++)
            {
                float _tempf = Mathf.Max(0.01f,oolongArray[i]);
                dominant_oolong.data.Add(new Data(_tempf, x)); 
            }
            _holdingAreaSelect.blackList.CopyTo(blackArray);
            dominant_black.data.Clear();
            for(int i=0; i <blackArray.Length; i++)
            {
                float _tempf = Mathf.Max(0.01f,blackArray[i]);
                dominant_black.data.Add(new Data(_tempf, x)); 
            }
            dominantTeaCompoundsChart.UpdateChart();
        }
        /// <summary>
        /// Removing the first point and adding one keeps the point count constant, so the series
        /// must already hold at least one point. Values below 0.01, such as 0, are drawn as 0.01.
        /// </summary>
        private void updateOxidationChart(float oxidation) 
        {
            _oxidation.data.RemoveAt(0);
            float _tempf = Mathf.Max(0.01f,oxidation);
            _oxidation.data.Add(new Data(_tempf, x)); 
            oxidationChart.UpdateChart();
        }
        private void updateMoistureChart(float moisture) 
        {
            _moisture.data.RemoveAt(0);
            float _tempf = Mathf.Max(0.01f,moisture);
            _moisture.data.Add(new Data(_tempf, x)); 
            moistureChart.UpdateChart();
        }
        /// <summary>
        /// Always draws 11 bars, so the flavour array must have at least 11 entries; each value has
        /// a floor of 0.01.
        /// </summary>
        private void updateFlavourChart(float[] flavour) 
        {
           // update flavour chart when click on holding area
            _flavour.data.Clear();
            for(int i= 0; i < 11; i++)
            {
                float _tempf = Mathf.Max(0.01f,flavour[i]);
                _flavour.data.Add(new Data(_tempf, x)); 
            }
            flavourChart.UpdateChart();
        }
        // on off flavour- find stars
        public void compoundflavourIndicatorOn( int ID)
        {
            // Each flavour label turns yellow when the compound's LeafChemicalsStatic row has that
            // flavour set to true, and green otherwise; flavourText must line up with flavourName.
            for(int i=0;i < flavourName.Length;i ++)
            {
                //  static name
                _valB = LeafChemicalsStatic.GetData< BoolType > (leafChemicalsStaticTableName, "compound"+ID, flavourName[i]);
               
                
                TextMeshProUGUI _flavourLabel = flavourText[i].GetComponent<TextMeshProUGUI>();
                if(_valB.Value)
                {
                     
                    _flavourLabel.color = yellowColor;
                }else
                {
                    _flavourLabel.color = greenColor;
                }
            }
        } 
        /// <summary>
        /// Returns every flavour label to green, undoing compoundflavourIndicatorOn.
        /// </summary>
        public void compoundflavourIndicatorOff()
        {
            for(int i=0;i < flavourName.Length;i ++)
            {
                TextMeshProUGUI _flavourLabel = flavourText[i].GetComponent<TextMeshProUGUI>();
                _flavourLabel.color = greenColor;
            }
        }
        /// <summary>
        /// Resets all five stars to grey, then lights as many as the quality rounded up, and prints
        /// quality and weight to one decimal.
        /// </summary>
        private void otherUI(string leafType, float leafQuality,float kgs)
        {
            _leafType.text = leafType;
			double _doub = 0;
            star1.color = _grey;
            star2.color = _grey;
            star3.color = _grey;
            star4.color = _grey;
            star5.color = _grey;
            // NaN point problem so presolving   
            if(float.IsNaN(leafQuality))
            {
                leafQuality = 0;
            }
            _doub = System.Math.Round(leafQuality,1);
            _quality.text =_doub.ToString();
            // The star count is the quality rounded up. For example, 3.2 lights 4 stars, 0.1
            // lights 1, 0 lights none, and anything above 5 goes to default, which leaves all five
            // grey.
            switch((int)Mathf.Ceil(leafQuality))
            {
                case 0 : 
                    star1.color = _grey;
                    break;
                case 1 : 
                    star1.color = _golden;
                    break;
                case 2 : 
                    star1.color = _golden;
                    star2.color = _golden;
                    break;
                case 3 : 
                    star1.color = _golden;
                    star2.color = _golden;
                    star3.color = _golden;
                    break;
                case 4 : 
                    star1.color = _golden;
                    star2.color = _golden;
                    star3.color = _golden;
                    star4.color = _golden;
                    break;
                case 5 : 
                    star1.color = _golden;
                    star2.color = _golden;
                    star3.color = _golden;
                    star4.color = _golden;
                    star5.color = _golden;
                    break;
                default : 
                    star1.color = _grey;
                    break;
            }
            // Weight is rounded to one decimal before " kg" is added. For example, 12.34 becomes
            // "12.3 kg".
            _doub = System.Math.Round(kgs,1);
                _kgs.text =_doub.ToString()+" kg";
        }
        /// <summary>
        /// Sets three shader values on every leaf image from 0 to 100 percent inputs. For example,
        /// oxidation 60 and moisture 40 give _Tint 0.6, _Dark (0.6 + 0.6) / 4 = 0.3 and _Sat 0.4;
        /// drier and more oxidized leaves come out darker.
        /// </summary>
        void UpdateLeafViz(float oxidation, float moisture)
        {
                childCount = leafVizRoot.transform.childCount;
                _leavesIDlast = leavesID.Count;
                _leavesIDlast--;
                for (int i = 0; i < childCount; i++)
                {
                    _leafImage = leafVizRoot.transform.GetChild(i).GetComponent<RawImage>();
                    _leafImage.material.SetFloat("_Tint", oxidation/100);
                    _leafImage.material.SetFloat("_Dark",(oxidation/100 + (100 -moisture)/100)/4);
                    _leafImage.material.SetFloat("_Sat", moisture/100);
                }
        }
        /// <summary>
        /// Resets the chemicals panel to compound1's name and details, then draws one bar per
        /// compoundNames column for the selected leaf. Nothing changes when the entry is missing.
        /// </summary>
        private void DisplayChemicalCompounds( ) 
        {
             leafCollectionID = "leafCollection"+tgsData._currentlySelectedLeafID ;
             if(LeafProperties.EntryExists(leafPropertiesTableName, leafCollectionID))
            {
                  // display leaf compounds fractions
                entryName = "compound1";
                _stringValue = LeafCompoundStatic.GetData< StringType > (leafCompoundStaticTableName,entryName,"name");
                chemicalsChartHeader.text = _stringValue.Value;
                entryName =prefixleafCompoundDetails+"1";
                _stringValue = UILocalizedStatic.GetData< StringType > (uItableName, entryName, tgsData.language);
                chemicalsChartBody.text = _stringValue.Value; // details text
                Series _series1 = chemicalsChart.chartData.series[0];
                _series1.data.Clear();
                for( int j = 0; j < compoundNames.Length; j ++)
                {
                    _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName,leafCollectionID, compoundNames[j]);
                    value = _val.Value;
                    _series1.data.Add(new Data( value, x));
                }
                chemicalsChart.UpdateChart();
            }
        }
         /// <summary>
         /// Redraws the same bars as DisplayChemicalCompounds but keeps the current header and
         /// detail text.
         /// </summary>
         private void UpdateChemicalCompounds( ) 
        {
             leafCollectionID = "leafCollection"+tgsData._currentlySelectedLeafID ;
             if(LeafProperties.EntryExists(leafPropertiesTableName, leafCollectionID))
            {
                 Series _series1 = chemicalsChart.chartData.series[0];
                _series1.data.Clear();
                for( int j = 0; j < compoundNames.Length; j ++)
                {
                    _val = LeafProperties.GetData< FloatType > (leafPropertiesTableName,leafCollectionID, compoundNames[j]);
                    value = _val.Value;
                    _series1.data.Add(new Data( value, x));
                }
                chemicalsChart.UpdateChart();
            }
        }
        /// <summary>
        /// Chart click handler: cateIndex is the zero-based bar index, so bar 0 maps to
        /// "compound1". An index with no static entry plays the sound but leaves the texts
        /// unchanged.
        /// </summary>
        public void OnItemChemicalsClick(int cateIndex, int seriesIndex) 
        {
            _sfxPlay.sfxButton(1);
            entryName = "compound"+(cateIndex+1);
            // static name
            if( LeafCompoundStatic.EntryExists(leafCompoundStaticTableName, entryName))
            {
                _stringValue = LeafCompoundStatic.GetData< StringType >  (leafCompoundStaticTableName, entryName,"name");
            chemicalsChartHeader.text = _stringValue.Value; // title
                entryName = prefixleafCompoundDetails+(cateIndex+1);
                _stringValue = UILocalizedStatic.GetData< StringType > ( uItableName, entryName, tgsData.language);
            chemicalsChartBody.text = _stringValue.Value; // details text
            }
        }
        /// <summary>
        /// Builds the description from the compound's localized text, then two line breaks
        /// (TextMeshPro &lt;br&gt; tags), then the text of its precursor. The precursorID in
        /// LeafChemicalsStatic is itself a key into the UI table.
        /// </summary>
        public void leafcompoundsClicked(int ID)
        {
            Debug.Log("leafcompoundsClicked"+ID);
            _sfxPlay.sfxButton(1);
            entryName = "compound"+ID;
            _stringValue = UILocalizedStatic.GetData< StringType > (uItableName, entryName, tgsData.language);
            string _compound = _stringValue.Value;
            _stringValue1 = LeafChemicalsStatic.GetData< StringType > (leafChemicalsStaticTableName, "compound"+ID,"precursorID");
            _stringValue = UILocalizedStatic.GetData< StringType > (uItableName, _stringValue1.Value, tgsData.language);
            string _precursor = _stringValue.Value;
            leafCompBody.text =  _compound + "<br><br>"+_precursor;
        }
        /// <summary>
        /// ID is the tea tab, 1 to 4 for white, green, oolong and black. Any other value only
        /// closes the sub-panel, plays the sound and saves the ID.
        /// </summary>
        public void teaTypeClickedFromLeafInspector(int ID)
        {
              LeafPropertieClose();
            _sfxPlay.sfxButton(1);
            leafCollectionID = "leafCollection"+tgsData._currentlySelectedLeafID ;
            // Saving the tab under the selected leaf lets LeafSelected reopen the same tab the
            // next time this leaf is inspected.
            LeafProperties.SetData<IntType>(leafPropertiesTableName, leafCollectionID,  "leafInspectorType", new IntType(ID));
            switch(ID)
            {
                // white
                case 1 :
                    _stringValue = UILocalizedStatic.GetData< StringType > (uItableName, "UI_425", tgsData.language);
                    _flavourComp.text = _stringValue.Value;
                    whiteComps.SetActive(true);
                    greenComps.SetActive(false);
                    oolongComps.SetActive(false);
                    blackComps.SetActive(false);
                    // The selected tea's series gets colorIndex 0 to 3 by its position, and each
                    // other series gets 4 to 7; the selected name is shown at full alpha and the
                    // rest at 0.4.
                    dominantTeaCompoundsChart.chartData.series[0].colorIndex = 0;
                    Textcolor = TeaTypeTexts[0].color;
                    Textcolor.a = 1;
                    TeaTypeTexts[0].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[1].colorIndex = 5;
                    Textcolor = TeaTypeTexts[1].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[1].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[2].colorIndex = 6;
                    Textcolor = TeaTypeTexts[2].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[2].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[3].colorIndex = 7;
                    Textcolor = TeaTypeTexts[3].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[3].color = Textcolor;
                    _tempColor= _golden;
                    // Star alpha is the tea's flavour multiplier times 0.2. For example, 5 gives
                    // 1, 2 gives 0.4, 0 gives an invisible star, and any negative multiplier shows
                    // the star in translucent red instead.
                    for(int i = 0; i <11; i ++)
                    {
                        if(_LeafLoop.flavourMulWhite[i] >=0)
                        {
                            _flav = ((_LeafLoop.flavourMulWhite[i]) *0.2f);
                            _tempColor.a =_flav;
                            flavorStars[i].color = _tempColor;
                        }else
                        {
                           flavorStars[i].color = redColor;
                        }
                    }
                    break;
                case 2 :
                    _stringValue = UILocalizedStatic.GetData< StringType > (uItableName, "UI_426", tgsData.language);
                    _flavourComp.text = _stringValue.Value;
                    whiteComps.SetActive(false);
                    greenComps.SetActive(true);
                    oolongComps.SetActive(false);
                    blackComps.SetActive(false);
                    dominantTeaCompoundsChart.chartData.series[0].colorIndex = 4;
                    Textcolor = TeaTypeTexts[0].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[0].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[1].colorIndex = 1;
                    Textcolor = TeaTypeTexts[1].color;
                    Textcolor.a = 1;
                    TeaTypeTexts[1].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[2].colorIndex = 6;
                    Textcolor = TeaTypeTexts[2].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[2].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[3].colorIndex = 7;
                    Textcolor = TeaTypeTexts[3].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[3].color = Textcolor;
                    _tempColor= _golden;
                    for(int i = 0; i <11; i ++)
                    {
                        if(_LeafLoop.flavourMulGreen[i] >=0)
                        {
                            _flav = ((_LeafLoop.flavourMulGreen[i]) *0.2f);
							_tempColor.a =_flav;
                            flavorStars[i].color = _tempColor;
                        }else
                        {
                           flavorStars[i].color = redColor;
                        }
                    }
                    break;
                case 3:
                    _stringValue = UILocalizedStatic.GetData< StringType > (uItableName, "UI_427", tgsData.language);
                    _flavourComp.text = _stringValue.Value;
                    whiteComps.SetActive(false);
                    greenComps.SetActive(false);
                    oolongComps.SetActive(true);
                    blackComps.SetActive(false);
                    dominantTeaCompoundsChart.chartData.series[0].colorIndex =  4;
                    Textcolor = TeaTypeTexts[0].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[0].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[1].colorIndex = 5;
                    Textcolor = TeaTypeTexts[1].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[1].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[2].colorIndex = 2;
                    Textcolor = TeaTypeTexts[2].color;
                    Textcolor.a = 1;
                    TeaTypeTexts[2].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[3].colorIndex = 7;
                    Textcolor = TeaTypeTexts[3].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[3].color = Textcolor;
                    _tempColor= _golden;
                    for(int i = 0; i <11; i ++)
                    {
                        if(_LeafLoop.flavourMulOolong[i] >=0)
                        {
                            _flav = ((_LeafLoop.flavourMulOolong[i]) * 0.2f);
							_tempColor.a =_flav;
                            flavorStars[i].color = _tempColor;
                        }else
                        {
                            flavorStars[i].color = redColor;
                        }
                    }
                    break;
                case 4:
                    _stringValue = UILocalizedStatic.GetData< StringType > (uItableName, "UI_428", tgsData.language);
                    _flavourComp.text = _stringValue.Value;
                    whiteComps.SetActive(false);
                    greenComps.SetActive(false);
                    oolongComps.SetActive(false);
                    blackComps.SetActive(true);
                    dominantTeaCompoundsChart.chartData.series[0].colorIndex =  4;
                    Textcolor = TeaTypeTexts[0].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[0].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[1].colorIndex = 5;
                    Textcolor = TeaTypeTexts[1].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[1].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[2].colorIndex = 6;
                    Textcolor = TeaTypeTexts[2].color;
                    Textcolor.a = 0.4f;
                    TeaTypeTexts[2].color = Textcolor;
                    dominantTeaCompoundsChart.chartData.series[3].colorIndex = 3;
                    Textcolor = TeaTypeTexts[3].color;
                    Textcolor.a = 1;
                    TeaTypeTexts[3].color = Textcolor;
                    _tempColor= _golden;
                    for(int i = 0; i <11; i ++)
                    {
                        if(_LeafLoop.flavourMulBlack[i] >=0)
                        {
                            _flav = ((_LeafLoop.flavourMulBlack[i]) *0.2f);
							_tempColor.a =_flav;
                            flavorStars[i].color = _tempColor;
                        }else
                        {
                            flavorStars[i].color =  redColor;
                        }
                    }
                    break;
            }
            dominantTeaCompoundsChart.UpdateChart();
        }
        /// <summary>
        /// Legend toggle: cateIndex 0 to 3 shows or hides the white, green, oolong or black
        /// compound group; other values only play the sound.
        /// </summary>
        public void OnItemChemicalLegendsClick(int cateIndex, bool _isOn) 
        {
            _sfxPlay.sfxButton(1);
            if(cateIndex == 0)
            {
                whiteComps.gameObject.SetActive(_isOn);
            }
            if(cateIndex == 1)
            {
                greenComps.gameObject.SetActive(_isOn);
            }
            if(cateIndex == 2)
            {
                oolongComps.gameObject.SetActive(_isOn);
            }
            if(cateIndex == 3)
            {
                blackComps.gameObject.SetActive(_isOn);
            }
        }
        // remap
		private float Remap(float value, float from1, float to1, float from2, float to2) 
        {
             // Linear rescale from one range to another. Called with 0..3 to 0..1, an input of 2.4
             // gives 2.4 / 3 × 1 + 0 = 0.8.
             return ((value - from1 ) / (to1 - from1)) * (to2 - from2) + from2;
        }
        // highlight color
        public void highlightTaste(int ID)
        {
            // Only the visible groups are checked. Rows whose compound has the flavour flagged
            // true get the highlight, and other rows are left as they were, so resetHighlight is
            // needed to clear it.
            if(whiteComps.gameObject.activeSelf)
            {
                // highlight to yellow flavour for white
                 int[] _whiteID = _LeafLoop.whiteA;
                for(int i=0; i <_whiteID.Length; i ++)
                {
                    _leafCompoundRow =_LeafLoop.whiteCompounds[i].GetComponent<LeafCompoundRow>();
                    _valB = LeafChemicalsStatic.GetData< BoolType > (leafChemicalsStaticTableName, "compound"+_whiteID[i], flavourName[ID]);
                    if(_valB.Value)
                    {
                        _leafCompoundRow.derivatativeBGHighlight.color = highlightColor;
                    }
                }
            }
            if(greenComps.gameObject.activeSelf)
            {
                int[] _greenID = _LeafLoop.greenA;
                for(int i=0; i <_greenID.Length; i ++)
                {
                    _leafCompoundRow =_LeafLoop.greenCompounds[i].GetComponent<LeafCompoundRow>();
                    _valB = LeafChemicalsStatic.GetData< BoolType > (leafChemicalsStaticTableName, "compound"+_greenID[i], flavourName[ID]);
                    if(_valB.Value)
                    {
                        _leafCompoundRow.derivatativeBGHighlight.color = highlightColor;
                    }
                }
            }
            if(oolongComps.gameObject.activeSelf)
            {
                int[] _oolongID = _LeafLoop.oolongA;
                for(int i=0; i <_oolongID.Length; i ++)
                {
                    _leafCompoundRow =_LeafLoop.oolongCompounds[i].GetComponent<LeafCompoundRow>();
                    _valB = LeafChemicalsStatic.GetData< BoolType > (leafChemicalsStaticTableName, "compound"+_oolongID[i], flavourName[ID]);
                    if(_valB.Value)
                    {
                        _leafCompoundRow.derivatativeBGHighlight.color = highlightColor;
                    }
                }
                
            }
            if(blackComps.gameObject.activeSelf)
            {
                int[] _blackID = _LeafLoop.blackA;
                for(int i=0; i <_blackID.Length; i ++)
                {
                    _leafCompoundRow =_LeafLoop.blackCompounds[i].GetComponent<LeafCompoundRow>();
                    _valB = LeafChemicalsStatic.GetData< BoolType > (leafChemicalsStaticTableName, "compound"+_blackID[i], flavourName[ID]);
                    if(_valB.Value)
                    {
                        _leafCompoundRow.derivatativeBGHighlight.color = highlightColor;
                    }
                }
            }
        }
        /// <summary>
        /// Sets every row background in the visible groups back to the regular colour, whatever the
        /// flavour.
        /// </summary>
        public void resetHighlight(int ID)
        {
            if(whiteComps.gameObject.activeSelf)
            {
                int[] _whiteID = _LeafLoop.whiteA;
                for(int i=0; i <_whiteID.Length; i ++)
                {
                    _leafCompoundRow =_LeafLoop.whiteCompounds[i].GetComponent<LeafCompoundRow>();
                    _leafCompoundRow.derivatativeBGHighlight.color = regularColor;
                }
            }
            if(greenComps.gameObject.activeSelf)
            {
                int[] _greenID = _LeafLoop.greenA;
                for(int i=0; i <_greenID.Length; i ++)
                {
                    _leafCompoundRow =_LeafLoop.greenCompounds[i].GetComponent<LeafCompoundRow>();
                    _leafCompoundRow.derivatativeBGHighlight.color = regularColor;
                }
            }
            if(oolongComps.gameObject.activeSelf)
            {
                int[] _oolongID = _LeafLoop.oolongA;
                for(int i=0; i <_oolongID.Length; i ++)
                {
                    _leafCompoundRow =_LeafLoop.oolongCompounds[i].GetComponent<LeafCompoundRow>();
                    _leafCompoundRow.derivatativeBGHighlight.color = regularColor;
                }
                
            }
            if(blackComps.gameObject.activeSelf)
            {
                int[] _blackID = _LeafLoop.blackA;
                for(int i=0; i <_blackID.Length; i ++)
                {
                    _leafCompoundRow =_LeafLoop.blackCompounds[i].GetComponent<LeafCompoundRow>();
                    _leafCompoundRow.derivatativeBGHighlight.color = regularColor;
                }
            }
        }
        // hover
          public void LeafHoverIn(int ID, bool top, Transform _transform)
        {
			// Tooltip text is the localized string under "hover"+ID. IDs 42, 43, 44 and 54 append
			// the stored maxima. For example, a cell damage maximum of 0.35 on ID 43 appends
			// "35.00", while the enzyme maximum is printed unscaled.
			string _maxText = "";
            entryName = "hover" +ID;
            _stringValue = UILocalizedStatic.GetData< StringType > (uItableName, entryName, tgsData.language);
            string _hoverText = _stringValue.Value;
            switch(ID)
            {
                case 42 : 
                _maxText = _enzymeActivityBarMax.ToString("0.00");
                break;
                case 43 : 
                _maxText  = (_cellDamageBarMax*100).ToString("0.00");
                break;
                case 44 : 
                _maxText  = (_protectionBarMax*100).ToString("0.00");
                break;
                case 54 : 
                _maxText  = (_leafDesBarMax*100).ToString("0.00");
                break;
            }
             // top chooses the second tooltip and otherwise the first; either is moved to the
             // hovered element and only made visible after the delay.
             if(!top)
             {
                _UIManager.hover1Text.text = _hoverText+ _maxText;
                _UIManager.hover1.transform.position = _transform.position;
                _hover = _UIManager.hover1.GetComponent<CanvasGroup>();
                _hv = StartCoroutine(delayedHover(_hover));
             }else
             {
                _UIManager.hover2Text.text = _hoverText+ _maxText;
                _UIManager.hover2.transform.position = _transform.position;
                _hover = _UIManager.hover2.GetComponent<CanvasGroup>();
                _hv = StartCoroutine(delayedHover(_hover));
             }
            
        }
         /// <summary>
         /// Hides both tooltips at once and stops the pending delay, so a tooltip whose second has
         /// not yet passed never appears.
         /// </summary>
         public void LeafHoverOut()
        {
            _hover = _UIManager.hover1.GetComponent<CanvasGroup>();
            _hover.alpha = 0;
            _hover = _UIManager.hover2.GetComponent<CanvasGroup>();
            _hover.alpha = 0;
            if(_hv != null)
            {
                StopCoroutine(_hv);
            }
        }
        /// <summary>
        /// Waits one second of scaled game time before showing the tooltip; if the time scale is 0,
        /// it never appears.
        /// </summary>
        System.Collections.IEnumerator delayedHover(CanvasGroup hover) {
            yield return new WaitForSeconds(1f);
            hover.alpha = 1;
        }
    }
}
