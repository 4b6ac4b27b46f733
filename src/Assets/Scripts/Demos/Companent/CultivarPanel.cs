/*
 * Builds and runs a clone selection panel from Databox tables. Once the GameState database reports
 * it has loaded, Initialize does the setup: it creates one button per clone entry, locks clones
 * above the player's level, fills localized labels for the property and flavour charts, and marks
 * 27 chemical tiles with dots from four LeafLoop arrays. Selecting a clone runs a fixed chain,
 * CloneButtonSelected to CloneProperty to DominantChemicalsGrid to CloneFlavour, which rewrites
 * the text, property chart, fill bars, tile colours and flavour chart. Working values sit in
 * shared fields that each method overwrites before use. Hover handlers show one compound's
 * description and highlight its flavours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random=UnityEngine.Random;
using Databox;
using Databox.Dictionary;

namespace ChartUtil.Demo{
public class CultivarPanel : MonoBehaviour
{
    
    /// <summary>
    /// Supplies the language column used for every localized lookup in UILocalizedStatic.
    /// </summary>
    public TGSScriptableObjects tgsData;
    //Databox variables
    string uItableName = "UILocalizedStatic";
    string leafCompoundStaticTableName = "LeafCompoundsStatic";
     string leafChemicalsStaticTableName = "LeafChemicalsStatic";
    string landPropertiesTableName = "LandProperties";
    string gameStateTableName = "GameState";
    string clonePropertiesTableName = "CloneProperties";
    string plantPropertiesTableName = "PlantProperties";
    string globals = "globals";
    string language = "language";
    /// <summary>
    /// CloneProperty sets this to the clone it last showed; it starts at 1, the clone Initialize
    /// selects first.
    /// </summary>
    public int _currentlySelectedcloneID = 1;
    //List to store all the created clone buttons
    List<GameObject> buttoncache = new List<GameObject>();

    /// <summary>
    /// Flavour column names in LeafChemicalsStatic; each index matches flavourText, the flavour
    /// chart categories and the sums built in DominantChemicalsGrid.
    /// </summary>
    string[] flavourName= new string[] {"green", "floral", "fruit", "spice", "wood", "nuts", "cream", "mineral", "bitter", "umami", "sweet"};

    [Header("Databox")]
    public DataboxObject UILocalizedStatic;
    public DataboxObject LeafCompoundStatic;
    public DataboxObject LeafChemicalsStatic;
    public DataboxObject GameState;
    public DataboxObject CloneProperties;
    private CanvasGroup _canvasGroup;

    private StringType _stringValue; 
    private StringType _stringValue1; 
    private FloatType _val;
    private FloatType _val1;
    private IntType _valI;
    private int val;
    private IntType _valI1;
    private FloatType _wt;
    private BoolType _valB;
    private BoolType _valB1;


    //variable to store the data in the databox
    string entryName, buttonID, landID, farmID;
    
    /// <summary>
    /// Passed as the second Data argument for every chart point; this class never assigns it, so it
    /// stays 0.
    /// </summary>
    float x;
    private Button _aromaButton;
    
    float value;
    string[] flavour;
    /// <summary>
    /// Flavour label objects, indexed the same way as flavourName.
    /// </summary>
    public GameObject[] flavourText;

    [Header("Clone Buy Panel")]
    public Chart clonePropertieschart;
    public Chart flavourChart;
    public GameObject flavourChartLabelParent;
    public GameObject dominantChemicalsLabelParent;
    /// <summary>
    /// Set when the GameState database reports loaded; tryInit checks it together with flag.
    /// </summary>
    private bool dataready;
    
    //The prefab that is used to create the clone buttons by duplication.
    public GameObject cloneButtonPrefab;
    //The parent of all the clone button.
    public GameObject cloneButtonParent;
    //To access the clone button's child.
    private Transform _child;
    private Transform _child1;

   

    private GameObject createdButton;
    private TextMeshProUGUI _name;
    private TextMeshProUGUI price;
    private int selectedCloneButtonID = 0;


    public TextMeshProUGUI cloneName, cloneDetails, cloneOrigin;
    public string prefixCloneDetails, prefixcloneProperties, prefixclonePropertiesDetails, prefixFlavours, prefixPlantTreatmentImpact, prefixPlantTreatmentDetails, prefixPlantManageLeavesLegends, prefixleafCompoundDetails, prefixLeafCompundLegends;
    IntType _level;
    int level;
    [Header("Clone Buttons")]
    int noOfCloneButtons=8;
    string[] compoundName = new string[] {"enzymes", "flavonols", "aminoAcids", "carotenoids", "trichomes", "caffeine", "theanine", "chloroplast", "violaxanthin", "isoprenes"};
    string[] compoundNames = new string[] {"flavonols", "aminoAcids", "carotenoids", "trichomes", "caffeine", "theanine", "chloroplast", "violaxanthin", "isoprenes", "enzymes"};
    public TextMeshProUGUI propDetails, chemicalsDetails;
    UIManager _UIManager;
    PlantManage _plantManage;
    private sfxPlay _sfxPlay;
    /// <summary>
    /// Set on entry to Initialize, so buttons and labels are built only once even if the load event
    /// fires again.
    /// </summary>
    private bool flag;
    Color greenColor = new Color((float)130/(float)255, (float)164/(float)255, (float)85/(float)255, (float)255/(float)255);
    Color yellowColor = new Color((float)253/(float)255, (float)224/(float)255, (float)155/(float)255, (float)255/(float)255);
    Color _tempW = new Color((float)239/(float)255, (float)205/(float)255, (float)99/(float)255);
    Color _tempG = new Color((float)130/(float)255, (float)164/(float)255, (float)85/(float)255);
    Color _tempO = new Color((float)255/(float)255, (float)165/(float)255, (float)165/(float)255);
    Color _tempB = new Color(0.509434f, 0.1642864f, 0.002402996f);
    LeafLoop _leafloop;
    public TextMeshProUGUI altitude;
    public Image whiteW, oolongW, greenW, blackW;
    // Start is called before the first frame update
    void Start()
    {
        // These components are looked up on this same GameObject; Initialize needs _leafloop and
        // CloneButtonSelected needs _sfxPlay.
        _UIManager = GetComponent<UIManager>();
        _plantManage = GetComponent<PlantManage>();
        _sfxPlay = GetComponent<sfxPlay>();
        _leafloop = GetComponent<LeafLoop>();
    }

    void OnEnable()
    {
        // Initialize runs only after GameState raises OnDatabaseLoaded while this component is
        // enabled; OnDisable removes the handler again.
        GameState.OnDatabaseLoaded += DatabaseLoaded;
    }

    void OnDisable()
    {
        GameState.OnDatabaseLoaded -= DatabaseLoaded;
    }
    
    void DatabaseLoaded()
    {
        dataready = true;
        tryInit();
    }

     void tryInit()
    {
        // Needs both the loaded signal and no earlier run.
        if (dataready && !flag)
            Initialize();
    }
    void Initialize()
    {
        flag = true;
        // Player level from the globals entry, compared below with each clone's required level.
        _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
        level = _level.Value;
        // Only the count of this table is used; it sets how many buttons are made.
        Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> cloneEntries = CloneProperties.GetEntriesFromTable(clonePropertiesTableName);
        noOfCloneButtons = cloneEntries.Count;
        // Clone keys are built as clone1 to cloneN, N being the table's entry count, so the table
        // is expected to use those keys. Each button's CultivarButton.ID holds a, which links a
        // later click back to the same key.
        for(int a=1; a<=noOfCloneButtons; a++){
            buttonID = "clone"+a.ToString();
            createdButton = Instantiate(cloneButtonPrefab, new Vector3(0,0,0), Quaternion.identity, cloneButtonParent.transform);
            createdButton.name = "treatment"+a.ToString();
            createdButton.GetComponent<CultivarButton>().ID = a;
            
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
            Button _cloneButton = createdButton.GetComponent<Button>();
            

            // A clone unlocks when the level is at least its required level. At level 3, a clone
            // needing 3 is clickable with its badge hidden, while one needing 4 is not clickable
            // and its badge shows the localized UI_325 text followed by 4.
            if(level >= _valI.Value){
                _cloneButton.interactable = true;
                _child.gameObject.SetActive(false);
            }
            else{
                _child.gameObject.SetActive(true);
                _cloneButton.interactable = false;
                // _child moves from the badge to its levelT text child.
                _child = _child.transform.Find("levelT");
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);
                entryName = _stringValue.Value + " " + _valI.Value.ToString();
                _name = _child.GetComponent<TextMeshProUGUI>();
                _name.text = entryName;
            }

            buttoncache.Add(createdButton);
        }
        //clone properties
        for(int a=1; a<=6; a++){
            // Six localized labels, prefixcloneProperties1 to 6, fill category slots 0 to 5;
            // CloneProperty adds its six values in the same order.
            entryName = prefixcloneProperties + a.ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            clonePropertieschart.chartData.categories[a-1] = _stringValue.Value;
        }
        clonePropertieschart.UpdateChart();
        //clone flavour properties
        for(int a=1; a<=11; a++){
            // Each of the 11 flavour labels goes to both the matching text child and the flavour
            // chart category, in flavourName order.
            entryName = prefixFlavours + a.ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            _child = flavourChartLabelParent.transform.GetChild(a-1);
            _name = _child.GetComponent<TextMeshProUGUI>();
            _name.text = _stringValue.Value;
            flavourChart.chartData.categories[a-1] = _stringValue.Value;
            
        }
        flavourChart.UpdateChart();

        //clone dominant chemicals
        for(int a=1; a<=27; a++){
            // Expects at least 27 children under dominantChemicalsLabelParent, each with a
            // CultivarAromaButton. A child's name is its key in LeafChemicalsStatic here and in
            // CloneProperties in DominantChemicalsGrid.
            _child = dominantChemicalsLabelParent.transform.GetChild(a-1);
            int _id = 0;
            _id = _child.GetComponent<CultivarAromaButton>().ID;
            string _name1 = _child.name;
           
            _stringValue = LeafChemicalsStatic.GetData<StringType>(leafChemicalsStaticTableName, _name1, "name");
            // The first child of each tile holds its name label.
            _child = dominantChemicalsLabelParent.transform.GetChild(a-1).GetChild(0);
            _name = _child.GetComponent<TextMeshProUGUI>();
            _name.text = _stringValue.Value;
            bool flag1 = false;
            // Each of the four dots is shown only if the tile's ID appears in the matching
            // LeafLoop array. flag1 is reset before each search so a match cannot carry over to
            // the next dot.
            _child = dominantChemicalsLabelParent.transform.GetChild(a-1).Find("dots/colorW");
            for(int b=0; b<_leafloop.whiteA.Length; b++){
                
                if(_leafloop.whiteA[b] == _id){
                    flag1 = true;
                }
               
            }
            
            if(flag1){
                _child.gameObject.SetActive(true);
                
            }
            else{
                _child.gameObject.SetActive(false);
                
            }
            flag1 = false;
            // Same search, against greenA for the colorG dot.
            _child = dominantChemicalsLabelParent.transform.GetChild(a-1).Find("dots/colorG");
            for(int b=0; b<_leafloop.greenA.Length; b++){
               
                if(_leafloop.greenA[b] == _id){
                    flag1 = true;
                }
               
            }
            
            if(flag1){
                _child.gameObject.SetActive(true);
            }
            else{
                _child.gameObject.SetActive(false);
            }
            flag1 = false;
             _child = dominantChemicalsLabelParent.transform.GetChild(a-1).Find("dots/colorO");
            for(int b=0; b<_leafloop.oolongA.Length; b++){
               
                if(_leafloop.oolongA[b] == _id){
                    flag1 = true;
                }
               
            }
            
            if(flag1){
                _child.gameObject.SetActive(true);
            }
            else{
                _child.gameObject.SetActive(false);
            }
            flag1 = false;
             _child = dominantChemicalsLabelParent.transform.GetChild(a-1).Find("dots/colorB");
            for(int b=0; b<_leafloop.blackA.Length; b++){
               
                if(_leafloop.blackA[b] == _id){
                    flag1 = true;
                }
               
            }
            
            if(flag1){
                _child.gameObject.SetActive(true);
            }
            else{
                _child.gameObject.SetActive(false);
            }
            
        }

        // Shows the first clone once setup ends; this plays a sound, so Start must already have
        // set _sfxPlay.
        CloneButtonSelected(1);
        
    }

    

    /// <summary>
    /// Called by CultivarButton with a button's ID, and by Initialize with 1.
    /// </summary>
    public void CloneButtonSelected(int ID)
    {
        _sfxPlay.sfxButton(1);
        selectedCloneButtonID = ID;
        entryName = "clone"+ID.ToString();
        _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, entryName, "name");
        cloneName.text = _stringValue.Value;
        _stringValue = CloneProperties.GetData<StringType>(clonePropertiesTableName, entryName, "origin");
        // The origin line reads as the localized cloneProperties8 label, then "- ", then the
        // clone's origin value.
        _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "cloneProperties8", tgsData.language);
        cloneOrigin.text = _stringValue1.Value + "- "+ _stringValue.Value;
        
        entryName = prefixCloneDetails + ID.ToString();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
        cloneDetails.text = _stringValue.Value;
        // Resets the property description to the first category's text for the newly chosen clone.
        entryName = prefixclonePropertiesDetails + "1";
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
        propDetails.text = _stringValue.Value;
        // Shows the border only on the button whose CultivarButton.ID equals ID; the first
        // noOfCloneButtons children of cloneButtonParent must be those buttons.
        for(int a=1; a<=noOfCloneButtons; a++){
            _child = cloneButtonParent.transform.GetChild(a-1);
            _child1 = _child.Find("border");
            int _ID = _child.gameObject.GetComponent<CultivarButton>().ID;
            if(_ID == ID){
                _child1.gameObject.SetActive(true);
            }
            else{
                _child1.gameObject.SetActive(false);
            }

        }

        // Continues the refresh into the property chart, fill bars, chemical grid and flavour
        // chart.
        CloneProperty(ID);
    }

     /// <summary>
     /// Can be called on its own; it updates the charts and bars but not the name text or button
     /// borders.
     /// </summary>
     public void CloneProperty(int ID)
    {
        _currentlySelectedcloneID = ID;
        buttonID = "clone"+ID.ToString();

        entryName = prefixclonePropertiesDetails + "1";
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
        propDetails.text = _stringValue.Value;

        // Series 0 is cleared and refilled with six values: yield, frame, leafType, shoot,
        // rooting, pestMax. This order must match the category labels set in Initialize.
        Series cs = clonePropertieschart.chartData.series[0];
        cs.data.Clear();
         _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "yield");
        
        value = _val.Value;
        cs.data.Add(new Data(value, x, true)); 
        
        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "frame");
        value = _val.Value;
        cs.data.Add(new Data(value, x, true));
        
        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "leafType");
        value = _val.Value;
        cs.data.Add(new Data(value, x, true));  

        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "shoot");
        value = _val.Value;
        cs.data.Add(new Data(value, x, true));     

        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "rooting");
        value = _val.Value;
        cs.data.Add(new Data(value, x, true));  

        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "pestMax");
        value = _val.Value;
        cs.data.Add(new Data(value, x, true));
        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "altitude");
        
        altitude.text = _val.Value.ToString();

        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "White");
        // Remap maps 0.5..1 onto 0..1, so 0.75 fills half the bar and 1 fills it all; values under
        // 0.5 give a negative amount, which Unity's Image clamps to empty.
        whiteW.fillAmount = Remap(_val.Value, 0.5f, 1, 0, 1);

        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "Green");
        greenW.fillAmount = Remap(_val.Value, 0.5f, 1, 0, 1);
        
        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "Oolong");
        oolongW.fillAmount = Remap(_val.Value, 0.5f, 1, 0, 1);
        _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, "Black");
        blackW.fillAmount = Remap(_val.Value, 0.5f, 1, 0, 1);

        clonePropertieschart.UpdateChart();
        DominantChemicalsGrid(ID);

    }

     /// <summary>
     /// Colours each of the 27 tiles by the selected clone's value for that chemical, and adds
     /// those values into 11 flavour totals that are passed to CloneFlavour.
     /// </summary>
     public void DominantChemicalsGrid(int ID)
    {
        buttonID = "clone"+ID.ToString();
        
        Image _icsA;
        Color _greyColor = new Color(0.5f,0.5f,0.5f);
        Color _yellowColor = new Color((float)198/(float)255, (float)192/(float)255, (float)99/(float)255);
        // Each flavour total starts at 1 rather than 0, so a flavour with no present chemical
        // still gets a small bar.
        float[] _flavour = new float[] {1,1,1,1,1,1,1,1,1,1,1};
        for(int a=1; a<=27; a++){
            _child = dominantChemicalsLabelParent.transform.GetChild(a-1);
            
            string _name1 = _child.name;
           
            _icsA = _child.GetComponent<Image>();
            _aromaButton = _child.GetComponent<Button>();

            _val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, buttonID, _name1);

            // A positive value lights the tile yellow with alpha clamped to 0.2..1, so 0.05 shows
            // at 0.2 alpha and 1.5 at full. Zero or below greys the tile and disables its button.
            if(_val.Value > 0f){
                _yellowColor.a = Mathf.Clamp(_val.Value, 0.2f, 1);
                _icsA.color = _yellowColor;
                _aromaButton.interactable = true;
                // Every flavour flag that is true for this chemical adds the chemical's value to
                // that flavour, so one chemical can raise several totals. A chemical at 0.6 marked
                // floral and sweet lifts both from 1 to 1.6.
                _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "green");
                if(_valB1.Value){
                    _flavour[0] = _flavour[0]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "floral");
                if(_valB1.Value){
                    _flavour[1] = _flavour[1]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "fruit");
                if(_valB1.Value){
                    _flavour[2] = _flavour[2]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "spice");
                if(_valB1.Value){
                    _flavour[3] = _flavour[3]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "wood");
                if(_valB1.Value){
                    _flavour[4] = _flavour[4]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "nuts");
                if(_valB1.Value){
                    _flavour[5] = _flavour[5]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "cream");
                if(_valB1.Value){
                    _flavour[6] = _flavour[6]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "mineral");
                if(_valB1.Value){
                    _flavour[7] = _flavour[7]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "bitter");
                if(_valB1.Value){
                    _flavour[8] = _flavour[8]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "umami");
                if(_valB1.Value){
                    _flavour[9] = _flavour[9]+_val.Value;
                }
                 _valB1 = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, _name1, "sweet");
                if(_valB1.Value){
                    _flavour[10] = _flavour[10]+_val.Value;
                }
                

            }
            else{
                _icsA.color = _greyColor;
                _aromaButton.interactable = false;
            }
        }
        
        CloneFlavour(_flavour, ID);
    }
    public void CloneFlavour(float[] flavours, int ID)
    {
        buttonID = "clone"+ID.ToString();
        Series fc = flavourChart.chartData.series[0];
        fc.data.Clear();
        for(int a=0; a<=10; a++){
            
            // Each total is scaled by 11/27: the baseline 1 becomes about 0.41, and 1.6 about
            // 0.65. flavours must hold at least 11 values.
            fc.data.Add(new Data(flavours[a]/27*11, x, true));
        }
       
        
        flavourChart.UpdateChart();
    }

    //this generic function is used for several charts for onclick function
    public void OnItemClonePropertiesClick(int cateIndex, int seriesIndex)
    {
        // cateIndex is zero-based but detail entries start at 1, so clicking category index 2
        // shows prefixclonePropertiesDetails3.
        entryName = prefixclonePropertiesDetails + (cateIndex+1).ToString();
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
        propDetails.text = _stringValue.Value;


        
    }
    public void aromaButtonHoverIn(int ID){
        _sfxPlay.sfxButton(1);
        // ID is the hovered tile's CultivarAromaButton ID, used to build the compound key for both
        // the description and the flavour flags.
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "compound"+ID.ToString(), tgsData.language);
        chemicalsDetails.text = _stringValue.Value;
        for(int a=0; a<flavourName.Length; a++){
            _valB = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, "compound"+ID.ToString(), flavourName[a]);
            TextMeshProUGUI tmp = flavourText[a].GetComponent<TextMeshProUGUI>();
            // Flavours this compound has turn yellow and the rest green; flavourText needs at
            // least as many entries as flavourName.
            if(_valB.Value){
               tmp.color = yellowColor;
            }
            else{
                tmp.color = greenColor;
            }
        }
    }

    public void aromaButtonHoverOut(){
        // Clears the description and returns every flavour label to green, undoing
        // aromaButtonHoverIn.
        chemicalsDetails.text = ""; 
        for(int a=0; a<flavourName.Length; a++){
            TextMeshProUGUI tmp = flavourText[a].GetComponent<TextMeshProUGUI>();
            tmp.color = greenColor;
        }
    }

    private float Remap(float value, float from1, float to1, float from2, float to2)
    {
        // Linear remap without clamping. For 0.75 from 0.5..1 onto 0..1: (0.25 / 0.5) * 1 + 0 =
        // 0.5. If from1 equals to1, it divides by zero.
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
}
