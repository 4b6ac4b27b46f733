/*
 * Runs the factory phase of each day. A coroutine ticks at an interval set by the play and
 * fast-forward controls. On each tick it counts down machine timers in the FactorySlots table,
 * applies each running machine's effects to the batch's compounds, moisture, oxidation, protection
 * and damage values in LeafProperties, and recomputes flavours and four tea-style quality scores
 * for the holding-area labels and the Leaf Inspector. Most state is shared through Databox tables
 * and class fields such as leafCollectionID, factoryID and count, which updateData sets before
 * calling its helpers. Initialize runs once after GameState loads. StartFactory begins ticking,
 * and StopFactory resets the UI and workers and ends the day.
 */
namespace ChartUtil.Demo {
  using UnityEngine;
  using TMPro;
  using Databox;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine.UI;
  using UnityEngine.SceneManagement;
  using System.Linq;
  using Databox.Dictionary;
  using Steamworks;

  /// <summary>
  /// Expects LeafInspector, UIManager, MachineInstall, SalesManager, Automation, DayProgress,
  /// sfxPlay and Achievement components on the same GameObject. Start and updateData look them up
  /// with GetComponent, so a missing one fails only when first used.
  /// </summary>
  public class LeafLoop : MonoBehaviour {

    /// <summary>
    /// Shared game data read and written here: the currently selected leaf and factory IDs, the
    /// language used for every localized lookup, the demo flag that gates achievements, and
    /// todayExpense, which overtime adds to.
    /// </summary>
    public TGSScriptableObjects tgsData;

    [Header("Databox")]
    public DataboxObject UILocalizedStatic;
    public DataboxObject LeafCompoundStatic;
    public DataboxObject LeafChemicalsStatic;
    public DataboxObject GameState;
    public DataboxObject LeafProperties;
    public DataboxObject Machine;
    public DataboxObject FactorySlots;
    public DataboxObject Seasons;
    /// <summary>
    /// Field keys in each leafCollection entry. updateData adds their values together to get the
    /// batch's raw weight before scaling it by moisture.
    /// </summary>
    string[] pluckTypeKgs = new string[]        {
      "bud","firstLeaf","2ndLeaf","3rdLeaf","motherLeaf","fishLeaf"
    };

    //Action
    private sfxPlay _sfxPlay;
    private SpriteRenderer _sprite;

    //UI
    public Button dayProgressButton;
    public Button playButton;
    public Button fastForwardButton;
    public Button fastForwardButton2;
    public Button SkipButton;
    public Sprite playTex;
    public Sprite ffTex;
    public Sprite pauseTex;
    public Image playSprite;
    public Image ffplaySprite;
    public Image ffplaySprite2;
    private float _waitTime;
    private LeafInspector _leafInspector;
    private UIManager _UIManager;
    private HoldingAreaSelectButton _holdingArea;
    private MachineInstall _machineInstall;
    private Automation _automation;

    /// <summary>
    /// Per-batch values that updateData overwrites for each holding area it processes. When the
    /// loop ends they hold the last processed batch, so only the call made for the selected batch
    /// passes the right values to the Leaf Inspector.
    /// </summary>
    private float oxidation;
    private float moisture;
    private float whiteQ;
    private float greenQ;
    private float oolongQ;
    private float blackQ;
    private string leafType;
    private float leafQuality;
    private float leafKgs;
    private bool _ready;
    /// <summary>
    /// Keeps Counter's while loop running. StartFactory, cancelSkip, overtime and tryBackContinue
    /// set it; StopFactory clears it and stops the coroutine.
    /// </summary>
    public bool _factTime;
    private float temp;

    /// <summary>
    /// Eleven flavour values indexed the same way as flavourName. CalculateFlavours writes them and
    /// the table, and updateData reads them back from the table before passing them to the
    /// inspector.
    /// </summary>
    public float[] flavour = new float[11] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

    /// <summary>
    /// This order fixes the index shared by flavour and by the four flavourMul weight arrays. Each
    /// name is also the field key for that flavour in a LeafProperties entry.
    /// </summary>
    private string[] flavourName = new string[]        {
      "green",
      "floral",
      "fruit",
      "spice",
      "wood",
      "nuts",
      "cream",
      "mineral",
      "bitter",
      "umami",
      "sweet"
    };


    //normal  green,floral,fruit,spice,wood,nuts,cream,mineral,bitter,umami,sweet
    public float[] flavourMulWhite = new float[11]{
                                                1,3,3,0,0,2,0,0,-1,0,1
                                           };

    /// <summary>
    /// Green taste weights. The weighted mean divides by the sum of the weights, 16 here. If every
    /// flavour is 1, the mean is 1 and the taste score is sqrt(1/5)*5, about 2.24.
    /// </summary>
    public float[] flavourMulGreen = new float[11]{
                                                5,4,2,0,1,2,1,0,0,1,0
                                           };

    /// <summary>
    /// Oolong taste weights, which sum to 10. Floral has the heaviest weight (5), so a floral-heavy
    /// batch raises oolong's taste score the most.
    /// </summary>
    public float[] flavourMulOolong = new float[11]{
                                                2,5,1,0,1,0,1,0,0,0,0
                                           };

    /// <summary>
    /// Black taste weights, which sum to 10. Sweet and fruit carry 3 each, and green has no effect
    /// on black's taste score.
    /// </summary>
    public float[] flavourMulBlack = new float[11]{
                                                0,2,3,0,0,0,1,0,1,0,3
                                           };

    //Databox Table and GameStates
    string uItableName = "UILocalizedStatic";
    string leafCompoundStaticTableName = "LeafCompoundsStatic";
    string leafChemicalsStaticTableName = "LeafChemicalsStatic";
    string landPropertiesTableName = "LandProperties";
    string gameStateTableName = "GameState";
    /// <summary>
    /// Name of the GameState row that holds workers, maxWorkers, absent, money and wage.
    /// </summary>
    string globals = "globals";
    string language = "language";
    string leafPropertiesTableName = "LeafProperties";
    string factorySlotsTableName = "FactorySlots";
    string machineTableName = "Machine";
    string seasonsTableName = "Seasons";
    /// <summary>
    /// Set when GameState finishes loading. Together with flag, it makes sure Initialize runs only
    /// after the data exists and only once.
    /// </summary>
    bool dataready;
    /// <summary>
    /// These four texts are reset to empty strings for each batch and passed unchanged to
    /// UpdateInspector.
    /// </summary>
    string whiteText = "";
    string greenText = "";
    string oolongText = "";
    string blackText = "";

    Color whiteColor = new Color(253f / 255f, 224f / 255f, 155f / 255f, 1);
    Color greenColor = new Color(174f / 255f, 229f / 255f, 102f / 255f, 1);
    Color oolongColor = new Color(255f / 255f, 165f / 255f, 165f / 255f, 1);
    Color blackColor = new Color(1f, 0.3197148f, 0.03301889f, 1);



    public TextMeshProUGUI whiteDom;
    private float dominant;
    private int dominantID;


    //CompoundRows
    private LeafCompoundRow _leafCompoundRow;

    //initialize
    void OnEnable() {
      // Subscribes so that tryInit can start Initialize once the GameState database reports it has
      // loaded.
      GameState.OnDatabaseLoaded += DatabaseLoaded;

    }

    void OnDisable(){
      // Removes the handler so a disabled component gets no load callbacks.
      GameState.OnDatabaseLoaded -= DatabaseLoaded;
    }

    /// <summary>
    /// Marks the data as available before tryInit checks it, so Initialize can run.
    /// </summary>
    void DatabaseLoaded() {
      dataready = true;
      tryInit();
    }

    /// <summary>
    /// flag is set inside Initialize, so a second load event does not rebuild the compound rows.
    /// </summary>
    void tryInit() {
      if (dataready && flag == false) {
        Initialize();
      }

    }


    /// <summary>
    /// One LeafCompoundRow per GameObject, grouped by tea style. Initialize fills their static
    /// labels, and play or pause toggles their flow1 and flow2 objects.
    /// </summary>
    public GameObject[] whiteCompounds;
    public GameObject[] greenCompounds;
    public GameObject[] oolongCompounds;
    public GameObject[] blackCompounds;
    string[] settingsArray = new string[] { "settings1", "settings2", "settings3" };

    /// <summary>
    /// Scratch holders reused for Databox reads across almost every method. A value left in one of
    /// them by an earlier call should not be relied on after another method runs.
    /// </summary>
    StringType _stringValue;
    string _entryName;
    StringType _stringValue1;
    FloatType _val;
    FloatType _val1;
    IntType _valI;
    IntType _valI1;
    BoolType _valB;
    float val;
    Transform _child;
    Transform _child1;
    string factoryID;
    string machineID;
    string settingsID;
    string leafCollectionID;
    float effect;
    float current;
    /// <summary>
    /// Number of entries in the chemicals table, refreshed by updateData. Compound loops treat
    /// compounds as compound1 through compound{count}, so the table keys must follow that pattern.
    /// </summary>
    int count;
    /// <summary>
    /// Number of FactorySlots entries, set by updateData. Slots are addressed as slot1..slotN, and
    /// the matching _factorySlots element is at index N-1.
    /// </summary>
    int factoryCount;
    float compoundValue;
    float maxValue;
    TextMeshPro _kgs;
    Image _img;
    float enzymes;
    float roundedValue;
    float timerS;
    float timeL;
    float timeGauge;
    int noOfHoldingArea;
    int ID;
    int selectedLeafID;
    bool _isFactory;
    float machineSettings;
    float machineSettings1;
    float property;
    /// <summary>
    /// True while time should advance. Counter ticks only when this is true and at least one
    /// machine or the blender is on.
    /// </summary>
    public bool playing;
    private SalesManager _salesManager;
    private DayProgress _dayprogress;
    public Button NextDayButton;
    public Image factoryTimeCounter;
    /// <summary>
    /// Counts completed ticks in the current shift. Counter compares it with factoryTime, and
    /// overtime resets it to half of factoryTime.
    /// </summary>
    public float factoryTimeProgress;
    public Image farmWorkBG;
    public Image factoryWorkBG;
    public Sprite greenBox;
    public Sprite darkGreyBox;
    private SpriteRenderer _coinColor;
    private TextMeshPro _text;
    /// <summary>
    /// Handle from StartCoroutine. StopFactory uses it to stop the tick loop.
    /// </summary>
    private Coroutine _counter;
    /// <summary>
    /// Seconds Counter waits before each tick: timesStepN, timeStepF1 or timeStepF2.
    /// </summary>
    public float timeStep;
    public bool fast;
    public bool fast2;
    /// <summary>
    /// Set by MachinesPause after it switches the machine animations. It stops that work from
    /// repeating every frame while stopped, and Counter clears it after each tick.
    /// </summary>
    private bool paused;
    public CanvasGroup _factoryCanvas;
    public GameObject factoryCover;
    public TextMeshProUGUI debug;
    public GameObject shed0;
    public GameObject shed1;
    public GameObject shed1Cover;
    private Shed0Viz _shed0;
    private Shed0Viz _shed1;
    public GameObject _nextDayArrow;
    private int _workers;
    /// <summary>
    /// Set once by Initialize, which tryInit checks to prevent a second initialization.
    /// </summary>
    bool flag;
    private Coroutine _coroutine;
    private bool _nextFrame;
    private float nCompound;
    private float pCompound;
    public GameObject _trash;
    public GameObject _overtime;
    public GameObject _skipTrash;
    public GameObject _cancelSkip;
    public GameObject _backPanel;
    public Button overTimeButton;
    /// <summary>
    /// False after play or a speed change. machineUpdate restarts the machine animation and sets
    /// its speed only while this is false, then sets it to true at the end of the pass.
    /// </summary>
    private bool animUpdated;
    public TMP_InputField ox;
    public TMP_InputField mois;
    public TMP_InputField cell;
    public Toggle use;
    public TextMeshProUGUI statusTime;
    /// <summary>
    /// When true, MachinesCheckIfOn reports activity even if no factory machine is running, so
    /// Counter keeps ticking.
    /// </summary>
    public bool blenderOn;


    /// <summary>
    /// Switches to normal speed, then fills the static data of every compound row in all four
    /// groups through setRowData.
    /// </summary>
    void Initialize() {

      flag = true;
      timeStep = timesStepN;
      for (int i = 0; i < whiteCompounds.Length; i++) {

        _leafCompoundRow = whiteCompounds[i].GetComponent<LeafCompoundRow>();
        setRowData(_leafCompoundRow);

      }
      for (int i = 0; i < greenCompounds.Length; i++) {

        _leafCompoundRow = greenCompounds[i].GetComponent<LeafCompoundRow>();
        setRowData(_leafCompoundRow);

      }
      for (int i = 0; i < oolongCompounds.Length; i++) {

        _leafCompoundRow = oolongCompounds[i].GetComponent<LeafCompoundRow>();
        setRowData(_leafCompoundRow);

      }
      for (int i = 0; i < blackCompounds.Length; i++) {

        _leafCompoundRow = blackCompounds[i].GetComponent<LeafCompoundRow>();
        setRowData(_leafCompoundRow);

      }
    }

    /// <summary>
    /// Fills one inspector row from the static chemicals entry "compound{ID}": precursor and
    /// compound names, hover IDs, and five process-effect markers. For each effect, a positive
    /// value shows a marker before the compound and a negative value shows one after it. The marker
    /// is at full scale when the magnitude is above 1 and at scaleLow otherwise. For example,
    /// uvDamage 1.5 shows preUV at full size, and -0.4 shows postUV at 0.7 scale.
    /// </summary>
    void setRowData(LeafCompoundRow _leafCompoundR) {
      _stringValue = LeafChemicalsStatic.GetData<StringType>(leafChemicalsStaticTableName, "compound" + _leafCompoundR.ID, "precursor");
      _leafCompoundR.sourceName.text = _stringValue.Value;
      _stringValue = LeafChemicalsStatic.GetData<StringType>(leafChemicalsStaticTableName, "compound" + _leafCompoundR.ID, "precursorID");
      _leafCompoundR.sourceHoverID = _stringValue.Value;
      _stringValue = LeafChemicalsStatic.GetData<StringType>(leafChemicalsStaticTableName, "compound" + _leafCompoundR.ID, "name");
      _leafCompoundR.derivativeName.text = _stringValue.Value;
      _leafCompoundR.derivativeHoverID = "compound" + _leafCompoundR.ID;
      _val = LeafChemicalsStatic.GetData<FloatType>(leafChemicalsStaticTableName, "compound" + _leafCompoundR.ID, "uvDamage");
      // Positive UV effect: show only the pre marker. A value of exactly 1 still counts as low
      // strength, because the full-scale test is strictly greater than 1.
      if (_val.Value > 0) {
        _leafCompoundR.preUV.SetActive(true);
        _leafCompoundR.postUV.SetActive(false);
        if (_val.Value > 1) {
          _leafCompoundR.preUV.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.preUV.transform.localScale = scaleLow;
        }


      } else if (_val.Value < 0) {
        _leafCompoundR.preUV.SetActive(false);
        _leafCompoundR.postUV.SetActive(true);
        if (_val.Value < -1) {
          _leafCompoundR.postUV.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.postUV.transform.localScale = scaleLow;
        }
      } else {
        // Zero UV effect hides both UV markers.
        _leafCompoundR.preUV.SetActive(false);
        _leafCompoundR.postUV.SetActive(false);
        if (_val.Value < -1) {
          _leafCompoundR.postUV.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.postUV.transform.localScale = scaleLow;
        }
      }
      // Moisture loss has only a pre marker. Zero or negative values hide it.
      _val = LeafChemicalsStatic.GetData<FloatType>(leafChemicalsStaticTableName, "compound" + _leafCompoundR.ID, "moistureLoss");
      if (_val.Value > 0) {
        _leafCompoundR.preM.SetActive(true);
        if (_val.Value > 1) {
          _leafCompoundR.preM.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.preM.transform.localScale = scaleLow;
        }

      } else {
        _leafCompoundR.preM.SetActive(false);
      }
      // Cell damage uses the same pre/post and scale rules as UV: above 1 full scale, 0 to 1 low,
      // below 0 post marker.
      _val = LeafChemicalsStatic.GetData<FloatType>(leafChemicalsStaticTableName, "compound" + _leafCompoundR.ID, "cellDamage");
      if (_val.Value > 0) {
        _leafCompoundR.preCD.SetActive(true);
        _leafCompoundR.postCD.SetActive(false);
        if (_val.Value > 1) {
          _leafCompoundR.preCD.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.preCD.transform.localScale = scaleLow;
        }
      } else if (_val.Value < 0) {
        _leafCompoundR.preCD.SetActive(false);
        _leafCompoundR.postCD.SetActive(true);
        if (_val.Value < -1) {
          _leafCompoundR.postCD.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.postCD.transform.localScale = scaleLow;
        }
      } else {
        _leafCompoundR.preCD.SetActive(false);
        _leafCompoundR.postCD.SetActive(false);

        if (_val.Value < -1) {
          _leafCompoundR.postCD.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.postCD.transform.localScale = scaleLow;
        }
      }
      // Enzymatic oxidation markers use the same rules. The eOxidation key here is the same impact
      // name CalculateImpact passes to CalculateImpactOnChemicals.
      _val = LeafChemicalsStatic.GetData<FloatType>(leafChemicalsStaticTableName, "compound" + _leafCompoundR.ID, "eOxidation");
      if (_val.Value > 0) {
        _leafCompoundR.preO.SetActive(true);
        _leafCompoundR.postO.SetActive(false);
        if (_val.Value > 1) {
          _leafCompoundR.preO.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.preO.transform.localScale = scaleLow;
        }
      } else if (_val.Value < 0) {
        _leafCompoundR.preO.SetActive(false);
        _leafCompoundR.postO.SetActive(true);
        if (_val.Value < -1) {
          _leafCompoundR.postO.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.postO.transform.localScale = scaleLow;
        }
      } else {
        _leafCompoundR.preO.SetActive(false);
        _leafCompoundR.postO.SetActive(false);
        if (_val.Value < -1) {
          _leafCompoundR.postO.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.postO.transform.localScale = scaleLow;
        }
      }
      // Evaporation has only a post marker. It is shown only for negative values, at full scale
      // below -1.
      _val = LeafChemicalsStatic.GetData<FloatType>(leafChemicalsStaticTableName, "compound" + _leafCompoundR.ID, "evaporation");
      if (_val.Value < 0) {
        _leafCompoundR.postE.SetActive(true);
        if (_val.Value < -1) {
          _leafCompoundR.postE.transform.localScale = scaleNormal;
        } else {
          _leafCompoundR.postE.transform.localScale = scaleLow;
        }
      } else {
        _leafCompoundR.postE.SetActive(false);
      }
    }



    /// <summary>
    /// Caches sibling components and the Shed0Viz of both sheds. The holding-area count is also
    /// re-read later, because updateData and the machine methods take it fresh on each call.
    /// </summary>
    void Start() {
      _leafInspector = GetComponent<LeafInspector>();
      _UIManager = GetComponent<UIManager>();
      _machineInstall = GetComponent<MachineInstall>();
      _salesManager = GetComponent<SalesManager>();
      _automation = GetComponent<Automation>();
      _dayprogress = GetComponent<DayProgress>();
      noOfHoldingArea = _UIManager.holdingArea.Length;
      _sfxPlay = GetComponent<sfxPlay>();
      _shed0 = shed0.GetComponent<Shed0Viz>();
      _shed1 = shed1.GetComponent<Shed0Viz>();
    }


    /// <summary>
    /// Clears both fast-forward flags first, so play() always falls into its normal-speed branch
    /// when reached from this button, then toggles between playing and paused.
    /// </summary>
    public void playButtonClicked() {
      _sfxPlay.sfxButton(1);
      fast = false;
      fast2 = false;
      ffplaySprite.color = new Color(1f, 1f, 1f, 1f);
      ffplaySprite2.color = new Color(1f, 1f, 1f, 1f);
      play();
    }
    /// <summary>
    /// Returns to normal speed and resets the animator speed of every slot with a machine to 1.
    /// factoryCount is only set by updateData, so before the first tick this loop runs zero times.
    /// </summary>
    public void resetStimeStep() {
      fast = false;
      fast2 = false;
      ffplaySprite.color = new Color(1f, 1f, 1f, 1f);
      ffplaySprite2.color = new Color(1f, 1f, 1f, 1f);

      timeStep = timesStepN;
      for (int i = 0; i < factoryCount; i++) {
        string slotName = "slot" + (i + 1).ToString();
        _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, slotName, "hasMachine");
        if (_valB.Value == true) {
          _child = _machineInstall._factorySlots[i].transform.Find("isoIconRoot/machine");
          _child.GetComponent<Animator>().speed = 1;
        }
      }
    }

    /// <summary>
    /// Picks the time step from the fast flags (fast2 is checked after fast, so it wins if both are
    /// set), then toggles playing. Pausing hides the inspector flow objects, shows the play icon
    /// and calls RefreshSaleButton(1); resuming does the reverse with 0. It does not start Counter;
    /// it only changes the state Counter reads.
    /// </summary>
    public void play() {
      animUpdated = false;
      if (fast || fast2) {
        if (fast) {
          timeStep = timeStepF1;
        }
        if (fast2) {
          timeStep = timeStepF2;
        }
        ffplaySprite.color = new Color(0.9f, 0.8f, 0.3f, 1f);
      } else {
        timeStep = timesStepN;
        ffplaySprite.color = new Color(1f, 1f, 1f, 1f);
      }
      if (playing == true) {
        leafInspectorFlowPause();
        playing = false;
        playSprite.sprite = playTex;
        _salesManager.RefreshSaleButton(1);


      } else {
        leafInspectorFlowPlay();
        playing = true;

        playSprite.sprite = pauseTex;

        _salesManager.RefreshSaleButton(0);
      }

    }

    /// <summary>
    /// Turns on both flow objects of every compound row in all four groups while time runs.
    /// </summary>
    private void leafInspectorFlowPlay() {
      for (int i = 0; i < whiteCompounds.Length; i++) {
        _leafCompoundRow = whiteCompounds[i].GetComponent<LeafCompoundRow>();
        _leafCompoundRow.flow1.SetActive(true);
        _leafCompoundRow.flow2.SetActive(true);
      }
      for (int i = 0; i < greenCompounds.Length; i++) {
        _leafCompoundRow = greenCompounds[i].GetComponent<LeafCompoundRow>();
        _leafCompoundRow.flow1.SetActive(true);
        _leafCompoundRow.flow2.SetActive(true);
      }
      for (int i = 0; i < oolongCompounds.Length; i++) {
        _leafCompoundRow = oolongCompounds[i].GetComponent<LeafCompoundRow>();
        _leafCompoundRow.flow1.SetActive(true);
        _leafCompoundRow.flow2.SetActive(true);
      }
      for (int i = 0; i < blackCompounds.Length; i++) {
        _leafCompoundRow = blackCompounds[i].GetComponent<LeafCompoundRow>();
        _leafCompoundRow.flow1.SetActive(true);
        _leafCompoundRow.flow2.SetActive(true);
      }
    }

    /// <summary>
    /// Hides the same flow objects when play pauses.
    /// </summary>
    private void leafInspectorFlowPause() {
      for (int i = 0; i < whiteCompounds.Length; i++) {
        _leafCompoundRow = whiteCompounds[i].GetComponent<LeafCompoundRow>();
        _leafCompoundRow.flow1.SetActive(false);
        _leafCompoundRow.flow2.SetActive(false);
      }
      for (int i = 0; i < greenCompounds.Length; i++) {
        _leafCompoundRow = greenCompounds[i].GetComponent<LeafCompoundRow>();
        _leafCompoundRow.flow1.SetActive(false);
        _leafCompoundRow.flow2.SetActive(false);
      }
      for (int i = 0; i < oolongCompounds.Length; i++) {
        _leafCompoundRow = oolongCompounds[i].GetComponent<LeafCompoundRow>();
        _leafCompoundRow.flow1.SetActive(false);
        _leafCompoundRow.flow2.SetActive(false);
      }
      for (int i = 0; i < blackCompounds.Length; i++) {
        _leafCompoundRow = blackCompounds[i].GetComponent<LeafCompoundRow>();
        _leafCompoundRow.flow1.SetActive(false);
        _leafCompoundRow.flow2.SetActive(false);
      }
    }

    /// <summary>
    /// Switches to the first fast speed and sets playing directly instead of going through play().
    /// A click while paused resumes without the inspector flow or sale-button changes that play()
    /// makes.
    /// </summary>
    public void fastForwardButtonClicked() {
      _sfxPlay.sfxButton(1);
      animUpdated = false;
      timeStep = timeStepF1;
      fast = true;
      fast2 = false;
      playSprite.sprite = pauseTex;
      playing = true;
      ffplaySprite.color = new Color(0.9f, 0.8f, 0.3f, 1f);
      ffplaySprite2.color = new Color(1f, 1f, 1f, 1f);
    }
    /// <summary>
    /// Switches to the fastest step. fast is not cleared here, but play and machineUpdate check
    /// fast2 after fast, so when both are set the fastest speed is used.
    /// </summary>
    public void fastForwardButtonClicked2() {
      _sfxPlay.sfxButton(1);
      animUpdated = false;
      timeStep = timeStepF2;
      fast2 = true;
      playSprite.sprite = pauseTex;
      playing = true;
      ffplaySprite2.color = new Color(0.9f, 0.8f, 0.3f, 1f);
      ffplaySprite.color = new Color(1f, 1f, 1f, 1f);
    }
    /// <summary>
    /// One factory tick. It refreshes the table counts, advances machine timers through
    /// machineUpdate, then handles every visible holding area whose batch is in the factory. For
    /// each one it saves the previous compounds, applies machine effects, recomputes flavours,
    /// classifies the tea style by oxidation, scores all four styles, updates the coin, weight and
    /// time labels, stores the quality, and refreshes the Leaf Inspector when that batch is
    /// selected.
    /// </summary>
    public void updateData() {

      //Check how many DataBoxObject Entries thre are in the LeafCompoundTable
      Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> LeafChemicalsDict = LeafChemicalsStatic.GetEntriesFromTable(leafChemicalsStaticTableName);
      // Recounted every tick, so compounds added to the chemicals table are included in the
      // compound loops below.
      count = LeafChemicalsDict.Count;

      Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> factorySlotsDict = FactorySlots.GetEntriesFromTable(factorySlotsTableName);
      // Must be set before machineUpdate, which loops over slot1..slot{factoryCount}.
      factoryCount = factorySlotsDict.Count;
      //Check for hoopers with leaves and update moisture, kgs, color and box if they are updated.

      machineUpdate();

      // Read once per tick. Only the holding area whose leafID matches this ID is sent to the Leaf
      // Inspector.
      selectedLeafID = tgsData._currentlySelectedLeafID;
      noOfHoldingArea = _UIManager.holdingArea.Length;

      for (int i = 0; i < noOfHoldingArea; i++) {
        _child = _UIManager.holdingArea[i].transform.Find("Leaf");
        // Only holding areas whose Leaf child is active hold a batch. The others are skipped.
        if (_child.gameObject.activeSelf == true) {

          _holdingArea = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();
          ID = _holdingArea.leafID;

          leafCollectionID = "leafCollection" + ID;
          // Leaf IDs without a LeafProperties entry are skipped, so a stale holding-area ID does
          // not cause a lookup failure.
          if (LeafProperties.EntryExists(leafPropertiesTableName, leafCollectionID)) {
            _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, leafCollectionID, "factory");
            // Only batches flagged as in the factory are processed. Field batches keep their
            // values between factory ticks.
            if (_valB.Value == true) {


              _stringValue = LeafProperties.GetData<StringType>(leafPropertiesTableName, leafCollectionID, "factoryID");
              factoryID = _stringValue.Value;

              //Determine the machine type of the factory slot
              _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, factoryID, "machineID");
              machineID = _stringValue.Value;


              _stringValue = Machine.GetData<StringType>(machineTableName, machineID, "title");
              // The localized key is the machine's title with "S" appended; for a title X the
              // lookup key is "XS" in the current language.
              _entryName = _stringValue.Value + "S";
              _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, _entryName, tgsData.language);
              settingsID = _stringValue.Value;
              int inspectorLeaftype;
              double _number;

              // Copies each compound into "Lcompound{c}" before CalculateImpact changes it, so
              // those fields hold the values from the start of this tick.
              for (int c = 1; c <= count; c++) {
                //Store the current compound/chemical properties for Leaf Inspector
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound" + c.ToString());
                LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Lcompound" + c.ToString(), new FloatType(_val.Value));
              }

              string[] options = settingsID.Split(char.Parse(","));

              // Order matters here. CalculateImpact changes compounds, moisture and oxidation
              // through factoryID and the leafCollectionID field. CalculateFlavours then sums the
              // updated compounds, and the classification below reads the new oxidation.
              CalculateImpact(leafCollectionID);
              CalculateFlavours();



              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "oxidation");
              oxidation = _val.Value;
              // Oxidation sets the style code: above 70 is 4, above 30 is 3, above 10 is 2, and
              // anything else is 1. For example, 45 gives 3. The bounds are strict, so exactly 70
              // gives 3 and exactly 10 gives 1.
              if (oxidation > 70) {
                inspectorLeaftype = 4;
              } else if (oxidation > 30) {
                inspectorLeaftype = 3;
              } else if (oxidation > 10) {
                inspectorLeaftype = 2;
              } else {
                inspectorLeaftype = 1;
              }
              LeafProperties.SetData<IntType>(leafPropertiesTableName, leafCollectionID, "leafType", new IntType(inspectorLeaftype));
              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "oxidation");
              oxidation = _val.Value;
              temp = 0;
              whiteText = "";
              _number = 0;
              // White compound score: the sum of the six compounds in whiteA divided by 2.7. If
              // each is 0.45, the sum is 2.7 and whiteQ is 1.0, which the results section later
              // multiplies by 5.
              for (int c = 0; c < whiteA.Length; c++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound" + whiteA[c]);
                temp += _val.Value;
              }
              whiteQ = temp / 2.7f;



              temp = 0;
              greenText = "";
              _number = 0;
              for (int c = 0; c < greenA.Length; c++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound" + greenA[c]);
                temp += _val.Value;
              }
              // Green divides the sum of its seven compounds by 3.0.
              greenQ = temp / 3.0f;

              temp = 0;
              oolongText = "";
              _number = 0;
              for (int c = 0; c < oolongA.Length; c++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound" + oolongA[c]);
                temp += _val.Value;
              }
              // Oolong divides the sum of its eight compounds by 3.2. Compound 13 also appears in
              // blackA, so it counts toward both styles.
              oolongQ = temp / 3.2f;

              temp = 0;
              blackText = "";
              _number = 0;
              for (int c = 0; c < blackA.Length; c++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound" + blackA[c]);
                temp += _val.Value;
              }
              // Black divides the sum of its seven compounds by 2.9.
              blackQ = temp / 2.9f;

              // Reloads flavour from the values CalculateFlavours just stored, so the inspector
              // gets what was written this tick.
              for (int j = 0; j < flavourName.Length; j++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, flavourName[j]);
                flavour[j] = _val.Value;
              }


              //Update Leaf kgs
              float boxKgs = 0;
              // Adds up the weights of all pluck types to get the batch's raw weight.
              for (int j = 0; j < pluckTypeKgs.Length; j++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, pluckTypeKgs[j]);
                boxKgs += _val.Value;
              }
              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "moisture");
              moisture = _val.Value;
              // Current weight is the raw weight times moisture percent. For example, 40 kg at
              // moisture 75 gives 30 kg, rounded to one decimal and stored as "kgs".
              leafKgs = boxKgs * moisture / 100;
              _number = Math.Round(leafKgs, 1);
              leafKgs = (float)_number;
              LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "kgs", new FloatType(leafKgs));

              // A batch already marked ready shows its coin, coloured by style code through
              // UIManager.colorcodes. The label is the stored quality rounded to one decimal, so
              // 3.46 shows as 3.5.
              _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, leafCollectionID, "ready");
              if (_valB.Value == true) {
                _child = _UIManager.holdingArea[i].transform.Find("coin");
                _valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, leafCollectionID, "leafType");

                _coinColor = _child.GetComponent<SpriteRenderer>();
                _coinColor.color = _UIManager.colorcodes[_valI.Value];
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "quality");

                _child1 = _child.transform.Find("rating");
                _text = _child1.gameObject.GetComponent<TextMeshPro>();
                _text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
                _child.gameObject.SetActive(true);

                _ready = true;
              } else {

                // Moisture below 20 makes the batch ready the first time. The ready flag is stored
                // so later ticks take the branch above. The quality read here is the one stored on
                // the previous tick, because this tick's quality is written further down.
                if (moisture < 20) {
                  _child = _UIManager.holdingArea[i].transform.Find("coin");
                  _valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, leafCollectionID, "leafType");

                  _coinColor = _child.GetComponent<SpriteRenderer>();
                  _coinColor.color = _UIManager.colorcodes[_valI.Value];
                  _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "quality");

                  _child1 = _child.transform.Find("rating");
                  _text = _child1.gameObject.GetComponent<TextMeshPro>();
                  leafQuality = _val.Value;
                  _text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
                  _child.gameObject.SetActive(true);

                  _ready = true;

                  LeafProperties.SetData<BoolType>(leafPropertiesTableName, leafCollectionID, "ready", new BoolType(true));
                  _stringValue = LeafProperties.GetData<StringType>(leafPropertiesTableName, leafCollectionID, "factoryID");
                  // Achievements are skipped in the demo. Each style (code 1 to 4) has tiers at
                  // quality 2, 3 and 4. GetAchievement reports whether one is already unlocked, so
                  // SetAchievement and RefreshAchievements (indices 5 to 16 in style-then-tier
                  // order) run once per achievement.
                  if (!tgsData.demo) {
                    bool statsDone = false;
                    Achievement _achievement = this.gameObject.GetComponent<Achievement>();
                    if (inspectorLeaftype == 1 && leafQuality >= 2) {
                      SteamUserStats.GetAchievement("white2", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("white2");
                        _achievement.RefreshAchievements(5);
                      }
                    }

                    if (inspectorLeaftype == 1 && leafQuality >= 3) {
                      SteamUserStats.GetAchievement("white3", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("white3");
                        _achievement.RefreshAchievements(6);
                      }
                    }
                    if (inspectorLeaftype == 1 && leafQuality >= 4) {
                      SteamUserStats.GetAchievement("white4", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("white4");
                        _achievement.RefreshAchievements(7);
                      }
                    }

                    if (inspectorLeaftype == 2 && leafQuality >= 2) {
                      SteamUserStats.GetAchievement("green2", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("green2");
                        _achievement.RefreshAchievements(8);
                      }
                    }
                    if (inspectorLeaftype == 2 && leafQuality >= 3) {
                      SteamUserStats.GetAchievement("green3", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("green3");
                        _achievement.RefreshAchievements(9);
                      }
                    }
                    if (inspectorLeaftype == 2 && leafQuality >= 4) {
                      SteamUserStats.GetAchievement("green4", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("green4");
                        _achievement.RefreshAchievements(10);
                      }
                    }

                    if (inspectorLeaftype == 3 && leafQuality >= 2) {
                      SteamUserStats.GetAchievement("oolong2", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("oolong2");
                        _achievement.RefreshAchievements(11);
                      }
                    }
                    if (inspectorLeaftype == 3 && leafQuality >= 3) {
                      SteamUserStats.GetAchievement("oolong3", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("oolong3");
                        _achievement.RefreshAchievements(12);
                      }
                    }
                    if (inspectorLeaftype == 3 && leafQuality >= 4) {
                      SteamUserStats.GetAchievement("oolong4", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("oolong4");
                        _achievement.RefreshAchievements(13);
                      }
                    }

                    if (inspectorLeaftype == 4 && leafQuality >= 2) {
                      SteamUserStats.GetAchievement("black2", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("black2");
                        _achievement.RefreshAchievements(14);
                      }
                    }
                    if (inspectorLeaftype == 4 && leafQuality >= 3) {
                      SteamUserStats.GetAchievement("black3", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("black3");
                        _achievement.RefreshAchievements(15);
                      }
                    }
                    if (inspectorLeaftype == 4 && leafQuality >= 4) {
                      SteamUserStats.GetAchievement("black4", out statsDone);
                      if (statsDone == false) {
                        SteamUserStats.SetAchievement("black4");
                        _achievement.RefreshAchievements(16);
                      }
                    }

                    // The combined achievements all2, all3 and all4 unlock only when the matching
                    // tier is unlocked for all four styles. They are checked after the per-style
                    // ones within the same call.
                    bool collectw = false;
                    bool collectg = false;
                    bool collecto = false;
                    bool collectb = false;
                    SteamUserStats.GetAchievement("white2", out collectw);
                    SteamUserStats.GetAchievement("green2", out collectg);
                    SteamUserStats.GetAchievement("oolong2", out collecto);
                    SteamUserStats.GetAchievement("black2", out collectb);
                    SteamUserStats.GetAchievement("all2", out statsDone);
                    if (statsDone == false && collectw && collectg && collecto && collectb) {
                      SteamUserStats.SetAchievement("all2");
                      _achievement.RefreshAchievements(17);
                    }

                    SteamUserStats.GetAchievement("white3", out collectw);
                    SteamUserStats.GetAchievement("green3", out collectg);
                    SteamUserStats.GetAchievement("oolong3", out collecto);
                    SteamUserStats.GetAchievement("black3", out collectb);
                    SteamUserStats.GetAchievement("all3", out statsDone);
                    if (statsDone == false && collectw && collectg && collecto && collectb) {
                      SteamUserStats.SetAchievement("all3");
                      _achievement.RefreshAchievements(18);
                    }

                    SteamUserStats.GetAchievement("white4", out collectw);
                    SteamUserStats.GetAchievement("green4", out collectg);
                    SteamUserStats.GetAchievement("oolong4", out collecto);
                    SteamUserStats.GetAchievement("black4", out collectb);
                    SteamUserStats.GetAchievement("all4", out statsDone);
                    if (statsDone == false && collectw && collectg && collecto && collectb) {
                      SteamUserStats.SetAchievement("all4");
                      _achievement.RefreshAchievements(19);
                    }
                  }
                } else {
                  // A batch that is not ready and still at 20 moisture or more has its coin
                  // hidden.
                  _child1 = _UIManager.holdingArea[i].transform.Find("coin");
                  _child1.gameObject.SetActive(false);
                  _ready = false;
                }

              }


              // leafKgs is already rounded to one decimal, so this two-decimal rounding prints
              // values such as "30 kg" or "29.5 kg".
              _child1 = _UIManager.holdingArea[i].transform.Find("kgs");
              _kgs = _child1.gameObject.GetComponent<TextMeshPro>();
              _number = Math.Round(leafKgs, 2);
              _kgs.text = _number.ToString() + " kg";

              // Shows the remaining timer of the batch's slot, which machineUpdate already counted
              // down this tick.
              _valI1 = FactorySlots.GetData<IntType>(factorySlotsTableName, factoryID, "timeLeft");
              _child1 = _UIManager.holdingArea[i].transform.Find("time");
              _text = _child1.gameObject.GetComponent<TextMeshPro>();
              _text.text = _valI1.Value.ToString();


              // Re-reads the style code stored above, so the switch at the end uses this tick's
              // classification.
              _valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, leafCollectionID, "leafType");
              inspectorLeaftype = _valI.Value;

              float preQ;
              float flavourDiv;
              float flavourMul;

              float deliveryDamage;

              float O;//target oxidation
              float currentOx;//oxidation
              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "oxidation");
              currentOx = _val.Value;
              float E;//enzymes
              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound1");
              E = _val.Value;
              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "leafDestruction");

              // Leaf destruction is scaled by 0.01. For example, 40 gives 0.4, which the
              // destruction penalty then raises to the power 1.5.
              deliveryDamage = _val.Value * 0.01f;

              float Q;//white
              float Q1;//green
              float Q2;//oolong
              float Q3;//black

              float Qtaste;

              float EnzymeMul;
              float TasteMul;

              float Ccolor;
              float Coxidize;

              float deliveryMax1;
              float destructionRatio1;


              _holdingArea = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();


              // Fixed weights for all four styles: taste counts 0.2 and the compound score 0.8.
              // Only the part of a score above 1.5 is reduced by leaf destruction.
              TasteMul = 0.2f;
              Ccolor = 1.0f;
              Coxidize = 0.8f;
              deliveryMax1 = 1.5f;

              // Enzyme level E (compound1) lowers every style's score through 1 - E^3 * 0.5. E = 0
              // gives 1, E = 0.6 gives 0.892, and E = 1 gives 0.5.
              EnzymeMul = 1.0f - (float)Math.Pow(E, 3) * 0.5f;
              Ccolor = EnzymeMul * Ccolor;

              Debug.Log("EnzymeMul=" + EnzymeMul.ToString());
              Debug.Log("leafDestruction=" + deliveryDamage.ToString());

              #region results
              //White
              //*****

              O = 0;
              // White uses target oxidation 0 with width 100. Only 80% of the excess above 1.5 is
              // exposed to the destruction penalty.
              destructionRatio1 = 0.8f;
              flavourDiv = 0;
              flavourMul = 0;
              // Oxidation fit is 1 - (distance/width)^2, floored at 0. White at oxidation 20 gives
              // 1 - 0.04 = 0.96; oxidation 100 or more gives 0.
              Q = Mathf.Max(0f, (float)(1 - Math.Pow((Math.Abs(O - currentOx) / 100), 2)));
              for (int j = 0; j < flavourName.Length; j++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, flavourName[j]);
                preQ = _val.Value * flavourMulWhite[j];
                flavourDiv += flavourMulWhite[j];
                flavourMul += preQ;
              }
              // Taste score is sqrt(weighted mean / 5) * 5. A mean of 5 gives 5, and 1.25 gives
              // 2.5. CalculateFlavours floors every flavour at 0.01, so the mean is positive as
              // long as the weights sum is positive.
              Qtaste = Mathf.Sqrt((flavourMul / flavourDiv) / 5) * 5;
              // Scales the compound score to the 0 to 5 range used by the taste score. A compound
              // score of 1.0 becomes 5.
              whiteQ *= 5;


              Debug.Log("WhiteOxidationQ=" + Q.ToString());
              Debug.Log("WhitetasteBasedQ=" + Qtaste.ToString());
              Debug.Log("WhiteCompoundQ=" + whiteQ.ToString());

              // Example: fit 0.96, taste 2.5, compound 5, enzyme factor 1 gives 0.96 * (0.5 + 4.0)
              // = 4.32.
              Q *= (Qtaste * TasteMul + whiteQ * Coxidize) * Ccolor;
              Debug.Log("WhiteResult w/o leafDestruction =" + Q.ToString());

              // Continuing the example with deliveryDamage 0.25: 0.25^1.5 = 0.125, so the penalty
              // is (4.32 - 1.5) * 0.8 * 0.125 = 0.282, leaving 4.038 before the clamp to 0 to 5.
              Q -= Mathf.Max(0f, Q - deliveryMax1) * destructionRatio1 * (float)Math.Pow(deliveryDamage, 1.5);
              Q = Mathf.Clamp(Q, 0, 5);
              Debug.Log("WhiteResult=" + Q.ToString());

              // Removing the oldest entry before adding keeps the list length fixed as a rolling
              // history. RemoveAt(0) throws ArgumentOutOfRangeException if the list is empty, so
              // the list must be filled beforehand.
              _holdingArea.whiteList.RemoveAt(0);
              _holdingArea.whiteList.Add(Q);




              //Green
              //*****

              O = 20;
              // Green targets oxidation 20 with width 80 and a destruction ratio of 0.6.
              destructionRatio1 = 0.6f;
              flavourDiv = 0;
              flavourMul = 0;
              // Example: oxidation 50 is 30 from the target, giving 1 - (30/80)^2, about 0.86. The
              // fit reaches 0 at oxidation 100.
              Q1 = Mathf.Max(0f, (float)(1 - Math.Pow((Math.Abs(O - currentOx) / 80), 2)));
              for (int j = 0; j < flavourName.Length; j++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, flavourName[j]);
                preQ = _val.Value * flavourMulGreen[j];
                flavourDiv += flavourMulGreen[j];
                flavourMul += preQ;
              }
              Qtaste = Mathf.Sqrt((flavourMul / flavourDiv) / 5) * 5;
              greenQ *= 5;


              Debug.Log("GreenOxidationQ=" + Q1.ToString());
              Debug.Log("GreentasteBasedQ=" + Qtaste.ToString());
              Debug.Log("GreenCompoundQ=" + greenQ.ToString());

              Q1 *= (Qtaste * TasteMul + greenQ * Coxidize) * Ccolor;
              Debug.Log("greenQuality w/o leafDestruction =" + Q1.ToString());

              Q1 -= Mathf.Max(0f, Q1 - deliveryMax1) * destructionRatio1 * (float)Math.Pow(deliveryDamage, 1.5);
              Q1 = Mathf.Clamp(Q1, 0, 5);
              Debug.Log("GreenResult=" + Q1.ToString());

              _holdingArea.greenList.RemoveAt(0);
              _holdingArea.greenList.Add(Q1);




              //Oolong
              //*****

              O = 50;
              // Oolong targets oxidation 50 with width 50, so both 0 and 100 give a fit of 0.
              // Destruction ratio is 0.6.
              destructionRatio1 = 0.6f;
              flavourDiv = 0;
              flavourMul = 0;
              Q2 = Mathf.Max(0f, (float)(1 - Math.Pow((Math.Abs(O - currentOx) / 50), 2)));
              for (int j = 0; j < flavourName.Length; j++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, flavourName[j]);
                preQ = _val.Value * flavourMulOolong[j];
                flavourDiv += flavourMulOolong[j];
                flavourMul += preQ;
              }
              Qtaste = Mathf.Sqrt((flavourMul / flavourDiv) / 5) * 5;
              oolongQ *= 5;


              Debug.Log("OolongOxidationQ=" + Q2.ToString());
              Debug.Log("OolongtasteBasedQ=" + Qtaste.ToString());
              Debug.Log("OolongompoundQ=" + oolongQ.ToString());

              Q2 *= (Qtaste * TasteMul + oolongQ * Coxidize) * Ccolor;
              Debug.Log("oolongQuality w/o leafDestruction =" + Q2.ToString());

              Q2 -= Mathf.Max(0f, Q2 - deliveryMax1) * destructionRatio1 * (float)Math.Pow(deliveryDamage, 1.5);
              Q2 = Mathf.Clamp(Q2, 0, 5);
              Debug.Log("OolongResult=" + Q2.ToString());

              _holdingArea.oolongList.RemoveAt(0);
              _holdingArea.oolongList.Add(Q2);




              //Black
              //*****

              O = 85;
              // Black targets oxidation 85 with width 85, and its destruction ratio is 0.5.
              destructionRatio1 = 0.5f;
              flavourDiv = 0;
              flavourMul = 0;
              Q3 = Mathf.Max(0f, (float)(1 - Math.Pow((Math.Abs(O - currentOx) / 85), 2)));
              for (int j = 0; j < flavourName.Length; j++) {
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, flavourName[j]);
                preQ = _val.Value * flavourMulBlack[j];
                flavourDiv += flavourMulBlack[j];
                flavourMul += preQ;
              }
              Qtaste = Mathf.Sqrt((flavourMul / flavourDiv) / 5) * 5;
              blackQ *= 5;


              Debug.Log("BlackOxidationQ=" + Q3.ToString());
              Debug.Log("BlacktasteBasedQ=" + Qtaste.ToString());
              Debug.Log("BlackCompoundQ=" + blackQ.ToString());

              Q3 *= (Qtaste * TasteMul + blackQ * Coxidize) * Ccolor;
              Debug.Log("blackQuality w/o leafDestruction =" + Q3.ToString());

              Q3 -= Mathf.Max(0f, Q3 - deliveryMax1) * destructionRatio1 * (float)Math.Pow(deliveryDamage, 1.5);
              Q3 = Mathf.Clamp(Q3, 0, 5);
              Debug.Log("BlackResult=" + Q3.ToString());

              _holdingArea.blackList.RemoveAt(0);
              _holdingArea.blackList.Add(Q3);
              #endregion

              // Keeps only the score for the batch's own style. Code 0 gives 0, and any code
              // outside 0 to 4 leaves leafQuality unchanged.
              switch (inspectorLeaftype) {
              case 0:
                leafQuality = 0;
                break;
              case 1: //white
                leafQuality = Q;
                break;
              case 2: //green
                leafQuality = Q1;
                break;
              case 3: //oolong
                leafQuality = Q2;
                break;
              case 4: //black
                leafQuality = Q3;
                break;

              }


              // Stored here and read on the next tick by the ready branches above for the coin
              // label and achievements.
              LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "quality", new FloatType(leafQuality));

              // Only the selected batch updates the inspector. The style text comes from the code,
              // and slot index i identifies the holding area.
              if (ID == selectedLeafID) {
                //if the leaf is selected, update Leaf Inspector.
                if (inspectorLeaftype == 1) {
                  leafType = "White";
                }
                if (inspectorLeaftype == 2) {
                  leafType = "Green";
                }
                if (inspectorLeaftype == 3) {
                  leafType = "Oolong";
                }
                if (inspectorLeaftype == 4) {
                  leafType = "Black";
                }

                _leafInspector.UpdateInspector(oxidation, moisture, i, flavour, leafType, leafQuality, leafKgs, _ready, whiteText, greenText, oolongText, blackText);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs only while the slot's machine is on. It applies, in order: UV, cell damage, leaf
    /// destruction, moisture loss, protection, evaporation, enzymatic oxidation and denaturing.
    /// Each step passes the machine's setting to CalculateImpactOnChemicals together with addup,
    /// the running total of impacts so far this tick, which that method uses to decide when to
    /// reset the per-compound deltas.
    /// </summary>
    void CalculateImpact(string leafCollectionID) {
      _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, factoryID, "machineOn");
      if (_valB.Value == true) {
        float addup = 0;
        // Tuning factors: oxidation grows 15 times enzyme strength, cell damage advances 5% of the
        // machine value per tick, and leaf destruction advances 20% of the machine's static value.
        float enzymeMul1 = 15;
        float moistMul = 1.0f;
        float defMul = 0.05f;
        float defMul2 = 0.2f;
        float defPresent = 0;
        float current;

        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "cellDamage");
        float cellDamage = _val.Value;
        // The damage steps (UV, cell damage, leaf destruction) run only while the stored cell
        // damage is at most 100.
        if (cellDamage <= 100) {
          //レーザーを計算する
          _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, factoryID, "uvDamage");
          current = _val.Value;
          addup += current;
          CalculateImpactOnChemicals("uvDamage", current, addup);


          _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, factoryID, "cellDamage");
          current = _val.Value;
          _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, factoryID, "machineID");
          _val = Machine.GetData<FloatType>(machineTableName, _stringValue.Value, "cellDamageMax");
          // Cell damage grows only while below the machine's cellDamageMax. For example, 0.2 with
          // a machine value of 4 becomes 0.2 + 0.2 = 0.4, clamped to 0 to 1. The chemicals receive
          // the unscaled machine value, while addup receives the scaled one.
          if (cellDamage < _val.Value) {
            addup += current * defMul;

            CalculateImpactOnChemicals("cellDamage", current, addup);
            cellDamage += current * defMul;
            cellDamage = Mathf.Clamp(cellDamage, 0, 1f);
            LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "cellDamage", new FloatType(cellDamage));
          }

          _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "leafDestruction");
          defPresent = _val.Value;



          _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, factoryID, "machineID");
          _val = Machine.GetData<FloatType>(machineTableName, _stringValue.Value, "leafDesMax");
          float machineleafDesMax = _val.Value;
          // Leaf destruction grows by the machine's leafDesStatic times 0.2 while below
          // leafDesMax. For example, 0.5 adds 0.1, clamped to 0 to 1.
          if (defPresent < machineleafDesMax) {
            _val = Machine.GetData<FloatType>(machineTableName, _stringValue.Value, "leafDesStatic");
            float machineleafDesStatic = _val.Value;
            defPresent += machineleafDesStatic * defMul2;
            defPresent = Mathf.Clamp(defPresent, 0, 1f);
            LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "leafDestruction", new FloatType(defPresent));
          }
        }


        //moisture
        float currMoist;
        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "moisture");
        currMoist = _val.Value;
        // Above 2 moisture, the slot's moistureLoss is subtracted and the result is clamped to 10
        // to 100. For example, 60 minus 5 gives 55, and 12 minus 5 gives 10 because of the floor.
        if (currMoist > 2) {
          _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, factoryID, "moistureLoss");
          current = _val.Value;
          addup += current * moistMul;
          CalculateImpactOnChemicals("moistureLoss", current, addup);
          currMoist -= current * moistMul;
          currMoist = Mathf.Clamp(currMoist, 10, 100);

          LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "moisture", new FloatType(currMoist));
        }

        //Shell
        float Maxprotection;
        _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, factoryID, "machineID");
        _val = Machine.GetData<FloatType>(machineTableName, _stringValue.Value, "protectionMax");
        Maxprotection = _val.Value;
        _val = Machine.GetData<FloatType>(machineTableName, _stringValue.Value, "protectionStatic");
        _val1 = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "protection");
        float currentprotection = _val1.Value;
        // Protection gains the machine's protectionStatic, clamped to 0 to 1. The cap is checked
        // before adding, so one step can carry protection past protectionMax. For example, 0.4 +
        // 0.3 gives 0.7 with a max of 0.5.
        if (currentprotection < Maxprotection) {
          currentprotection = Mathf.Clamp(_val1.Value + _val.Value, 0, 1);
          LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "protection", new FloatType(currentprotection));
        }

        //Evaporation        
        _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, factoryID, "evaporation");
        // Evaporation is reduced by protection and floored at 0. For example, 2 with protection
        // 0.7 gives 0.6.
        current = Mathf.Max(0, _val.Value * (1 - currentprotection));
        Debug.Log("evaporation" + _val.Value.ToString() + ";protection=" + currentprotection.ToString() + ";current=" + current.ToString());
        addup += current;
        CalculateImpactOnChemicals("evaporation", current, addup);

        //Oxidation
        float currOx;
        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "oxidation");
        currOx = _val.Value;
        // Below 100, oxidation grows by eOxidation * enzymes * 15 * (0.3 + 0.7 * cellDamage). For
        // example, 1 * 0.5 * 15 * 0.58 = 4.35 at cell damage 0.4. A step can pass 100; the next
        // tick then takes the else branch, which pins the value at 100.
        if (currOx < 100) {
          _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound1");
          enzymes = _val.Value;
          if (enzymes > 0) {
            _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, factoryID, "eOxidation");
            current = _val.Value;
            float eOxidationImpact = current * enzymes * enzymeMul1 * (0.3f + 0.7f * cellDamage);
            addup += eOxidationImpact;
            CalculateImpactOnChemicals("eOxidation", current, addup);
            currOx += eOxidationImpact;
          }

          LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "oxidation", new FloatType(currOx));
        } else {
          // At full oxidation the eOxidation pass still runs with a value of 0, so compounds can
          // have their deltas reset.
          CalculateImpactOnChemicals("eOxidation", 0, addup);
          LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "oxidation", new FloatType(100));
        }

        //Denature
        _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, factoryID, "denature");
        current = _val.Value;
        addup += current;
        CalculateImpactOnChemicals("denature", current, addup);

        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound1");
        enzymes = _val.Value;
        // Once enzymes fall below 0.01, compound1's growth limit is set to 500, which
        // CalculateImpactOnChemicals treats as "no further positive growth".
        if (enzymes < 0.01f) {
          LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Mcompound1", new FloatType(500));
        }
      }

    }


    /// <summary>
    /// Applies one kind of impact to every compound of the batch named by the leafCollectionID
    /// field; updateData sets that field before CalculateImpact runs. Each compound's effect is
    /// impactValue times its static coefficient for this impact. inPlant compounds are only marked
    /// with limit 500. The others grow, decay or reset their P/N delta fields as described below,
    /// and the new value is stored.
    /// </summary>
    void CalculateImpactOnChemicals(string impact, float impactValue, float addup) {
      dominant = 0;
      float denativeDiff = 0;
      // For denaturing and cell damage, compound1 is saved first, so any drop can be passed on to
      // the enzymes field after the loop.
      if (impact.Contains("denature") || impact.Contains("cellDamage")) {
        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound1");
        denativeDiff = _val.Value;
      }

      for (int i = 1; i <= count; i++) {
        string compName = "compound" + i;

        _entryName = "compound" + i;
        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, _entryName);
        compoundValue = _val.Value;
        _val = LeafChemicalsStatic.GetData<FloatType>(leafChemicalsStaticTableName, compName, impact);
        effect = impactValue * _val.Value;
        _valB = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, "compound" + i, "inPlant");
        // Compounds present in the plant are not changed by processing. Only their limit is set to
        // 500.
        if (_valB.Value == true) {
          LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Mcompound" + i.ToString(), new FloatType(500));
        } else {
          _entryName = "Mcompound" + i;
          _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, _entryName);
          maxValue = _val.Value;


          // Positive effect: grow by effect * 0.05 while the "Mcompound" limit is below 500, and
          // add the same amount to "Pcompound". A limit of 500 blocks growth and zeroes Pcompound
          // instead.
          if (effect > 0) {
            if (maxValue < 500) {

              compoundValue += effect * 0.05f;
              //Clamp min is 0 max is inPlant enzymes.
              if (i == 1) {
                // compound1 is capped at the enzymes field times 0.01, so enzymes 60 allows at
                // most 0.6. Other compounds are capped at 1.
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "enzymes");
                compoundValue = Mathf.Clamp(compoundValue, 0, _val.Value * 0.01f);
              } else {
                compoundValue = Mathf.Clamp(compoundValue, 0, 1f);
              }

              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Pcompound" + i.ToString());
              LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Pcompound" + i.ToString(), new FloatType((_val.Value + (effect * 0.05f))));
            } else {
              LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Pcompound" + i.ToString(), new FloatType(0f));
            }

            // A used-up limit becomes 500, so growth stops from the next positive effect onward.
            // For example, a limit of 0.1 with effect 1 falls to 0.05, then 0, then is set to 500
            // on the following tick.
            if (maxValue <= 0f) {
              LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, _entryName, new FloatType(500));
            }
          }
          // Negative effect: decay in proportion to the current value. For example, 0.5 with
          // effect -2 becomes 0.5 - 0.1 * 0.5 = 0.45, and "Ncompound" grows by 0.1. A compound at
          // 0 or below only has Ncompound zeroed.
          if (effect < 0) {
            if (compoundValue > 0) {
              compoundValue += (effect * 0.05f * compoundValue);

              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Ncompound" + i.ToString());
              LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Ncompound" + i.ToString(), new FloatType((_val.Value + (effect * -0.05f))));
            } else {
              LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Ncompound" + i.ToString(), new FloatType(0f));

            }
          }

          // Both deltas are cleared only when this impact does nothing and no earlier step this
          // tick added anything to addup.
          if (effect == 0 && addup == 0) {
            LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Ncompound" + i.ToString(), new FloatType(0f));
            LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Pcompound" + i.ToString(), new FloatType(0f));


          }

          // The compound is written back even when the effect was zero, in which case its stored
          // value does not change.
          _entryName = "compound" + i;
          LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, _entryName, new FloatType(compoundValue));



          _entryName = "Mcompound" + i;
          _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, _entryName);
          maxValue = _val.Value;
          // After growth, the limit is lowered by the same step and clamped to 0 to 1. A limit
          // just set to 500 above is not lowered, because the check is strictly below 500.
          if (effect > 0 && maxValue < 500) {
            Debug.Log("SD");
            LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, _entryName, new FloatType(Mathf.Clamp(maxValue - (effect * 0.05f), 0, 1)));
          }


        }
      }

      // A drop in compound1 during denaturing or cell damage is taken from enzymes at 100 times
      // the change. For example, 0.60 to 0.55 removes 5.
      if (impact.Contains("denature") || impact.Contains("cellDamage")) {
        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "compound1");
        float newValue = _val.Value;
        if (newValue < denativeDiff) {
          //enzymes
          _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "enzymes");
          // Uses the shared temp field, which updateData overwrites again before its next use.
          temp = _val.Value - (denativeDiff - newValue) * 100;
          LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "enzymes", new FloatType(temp));
        }

      }
    }
    /// <summary>
    /// Rebuilds all eleven flavours from the current compounds of the batch in the leafCollectionID
    /// field. Every compound with "calc" set adds its value to each flavour it is flagged for. For
    /// example, a compound at 0.3 flagged floral and sweet adds 0.3 to both. Each total is floored
    /// at 0.01 and written to flavour and to the table.
    /// </summary>
    void CalculateFlavours() {
      float[] _flav = new float[11];
      // The loop starts at 2, so compound1 (the enzyme value used elsewhere) never adds to a
      // flavour.
      for (int i = 2; i <= count; i++) {
        string name = "compound" + i.ToString();
        _valB = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "calc");
        if (_valB.Value == true) {

          for (int j = 0; j < flavour.Length; j++) {
            _valB = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, flavourName[j]);
            if (_valB.Value == true) {
              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, name);
              float cVal = _val.Value;
              _flav[j] += cVal;
            }
          }
        }
      }
      for (int i = 0; i < flavour.Length; i++) {
        flavour[i] = Mathf.Max(_flav[i], 0.01f);
        LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, flavourName[i], new FloatType(flavour[i]));
      }


    }

    /// <summary>
    /// Advances every running slot by one tick. While time remains and its batch is not ready, it
    /// counts down and keeps the beacon green. When time runs out or the batch is ready, it
    /// switches the slot off, returns a worker and may start the delivery target slot. It also
    /// refreshes the settings panel of the selected slot on every call, running or not.
    /// </summary>
    private void machineUpdate() {
      string slotName = "";
      float sliderValue = 0;



      int timeLeft = 0;
      for (int i = 0; i < factoryCount; i++) {
        slotName = "slot" + (i + 1).ToString();
        _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, slotName, "machineOn");
        if (_valB.Value == true) {
          _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, slotName, "timeLeft");
          timeLeft = _valI.Value;
          _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, slotName, "leafCollectionID");
          // "leafCollection0" marks an empty slot, which never counts as ready.
          if (!_stringValue.Value.Contains("leafCollection0")) {
            _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, _stringValue.Value, "ready");
            _ready = _valB.Value;
          } else {
            _ready = false;
          }
          _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, slotName, "timeLeft");
          timeLeft = _valI.Value;
          // For example, timeLeft 1 becomes 0 here, and the check below then finishes the slot in
          // the same call rather than on the next tick.
          if (timeLeft > 0 && _ready == false) {
            for (int j = 1; j <= 2; j++) {
              _entryName = "slider" + j.ToString();

              _val = FactorySlots.GetData<FloatType>(factorySlotsTableName, slotName, _entryName);
              sliderValue = _val.Value;
              _entryName = "slider" + j.ToString();
              FactorySlots.SetData<FloatType>(factorySlotsTableName, slotName, _entryName, new FloatType(sliderValue));
            }
            timeLeft -= 1;
            FactorySlots.SetData<IntType>(factorySlotsTableName, slotName, "timeLeft", new IntType(timeLeft));
            _child = _machineInstall._factorySlots[i].transform.Find("beacon");
            _child.gameObject.GetComponent<SpriteRenderer>().color = Color.green;
            // The machine's "anim" trigger and speed (1, 1.5 or 2) are set only on the first pass
            // after play or a speed change, not on every tick.
            if (!animUpdated) {
              _child = _machineInstall._factorySlots[i].transform.Find("isoIconRoot/machine");
              Animator an = _child.GetComponent<Animator>();
              an.SetTrigger("anim");
              if (fast || fast2) {
                if (fast) {
                  an.speed = 1.5f;
                }
                if (fast2) {
                  an.speed = 2f;
                }
              } else {
                an.speed = 1;
              }
            }

          }

          // Finishing returns the slot's worker to the pool, clears the on flag in the table and
          // on the component, and turns the beacon red.
          if (timeLeft <= 0 || _ready == true) {

            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
            int currWorker = _valI.Value;
            currWorker += 1;
            GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(currWorker));

            FactorySlots.SetData<BoolType>(factorySlotsTableName, slotName, "machineOn", new BoolType(false));
            _machineInstall._factorySlots[i].GetComponent<HoldingAreaSelectButton>().machineOn = false;
            _child = _machineInstall._factorySlots[i].transform.Find("beacon");
            _child.gameObject.GetComponent<SpriteRenderer>().color = Color.red;
            _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, slotName, "deliverToSlotID");
            _child = _machineInstall._factorySlots[i].transform.Find("isoIconRoot/machine");
            // With no delivery target (0), the machine shows "full" if the slot still holds a
            // leaf, otherwise "idle".
            if (_child != null && _valI.Value == 0) {
              //check if leaf exists in factory
              _child1 = _machineInstall._factorySlots[i].transform.Find("Leaf");
              //if leaf exists in factor, then make the machine animation full otherwise, go idle.
              if (_child1.gameObject.activeSelf) {
                _child.GetComponent<Animator>().SetTrigger("full");
              } else {
                _child.GetComponent<Animator>().SetTrigger("idle");
              }
            }

            _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, slotName, "deliverToSlotID");
            int deliveryID = _valI.Value;
            // Targets 1 to 99 name slot{deliveryID}, found at _factorySlots index deliveryID - 1.
            if (deliveryID > 0 && deliveryID < 100) {
              string targetSlotName = "slot" + deliveryID.ToString();

              _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, targetSlotName, "leafCollectionID");
              _entryName = _stringValue.Value;

              // Handing off is possible only when the target slot is empty. It takes a worker,
              // switches the target on with a green beacon, and starts its timer.
              if (_entryName.Contains("leafCollection0")) {
                _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
                currWorker = _valI.Value;
                currWorker -= 1;
                GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(currWorker));

                FactorySlots.SetData<BoolType>(factorySlotsTableName, targetSlotName, "machineOn", new BoolType(true));

                _child = _machineInstall._factorySlots[deliveryID - 1].transform.Find("beacon");
                _child.gameObject.GetComponent<SpriteRenderer>().color = Color.green;
                _machineInstall._factorySlots[deliveryID - 1].GetComponent<HoldingAreaSelectButton>().machineOn = true;
                _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, targetSlotName, "timerSettings");
                // The target's timer restarts from its own "timerSettings" value.
                FactorySlots.SetData<IntType>(factorySlotsTableName, targetSlotName, "timeLeft", new IntType(_valI.Value));

                // Calls AutomationTransfer with the 1-based source slot, the target slot, and
                // false.
                _UIManager.AutomationTransfer(i + 1, deliveryID, false);
              } else {
                // If the target is occupied, the finished machine stays off and shows "full".
                _child = _machineInstall._factorySlots[i].transform.Find("isoIconRoot/machine");
                _child.GetComponent<Animator>().SetTrigger("full");
              }
            }
          }
          // Runs once for each running slot, so the stats reflect worker changes made above.
          _UIManager.StatsRefresh();
        }
        // The selected factory ID is 1-based, matching slot numbers.
        if (tgsData._currentlySelectedFactoryID == (i + 1)) {
          _machineInstall.DisplayMachineSettings(i + 1, false);
        }
      }
      // Later ticks leave the animations running until play or a speed change clears this flag
      // again.
      animUpdated = true;
    }
    /// <summary>
    /// For factory holding areas with an installed, running machine that holds a batch (not
    /// "leafCollection0"), fires the "anim" trigger and sets speed 1, 1.5 or 2 from the fast flags,
    /// the same way machineUpdate does.
    /// </summary>
    private void MachinesStart() {
      bool cont = false;
      noOfHoldingArea = _UIManager.holdingArea.Length;
      for (int i = 0; i < noOfHoldingArea; i++) {
        _holdingArea = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();
        if (_holdingArea.factory == true) {
          ID = _holdingArea.factorySlotID;
          _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, "slot" + ID, "hasMachine");
          if (_valB.Value == true) {
            _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, "slot" + ID, "machineOn");
            if (_valB.Value == true) {

              _child = _UIManager.holdingArea[i].transform.Find("isoIconRoot/machine");
              if (_child != null) {

                _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, "slot" + ID, "leafCollectionID");
                if (_stringValue.Value.Equals("leafCollection0")) {
                  cont = false;
                } else {
                  cont = true;
                }
                if (cont) {
                  _child = _UIManager.holdingArea[i].transform.Find("isoIconRoot/machine");
                  Animator an = _child.GetComponent<Animator>();
                  an.SetTrigger("anim");
                  if (fast || fast2) {
                    if (fast) {
                      an.speed = 1.5f;
                    }
                    if (fast2) {
                      an.speed = 2f;
                    }
                  } else {
                    an.speed = 1;
                  }
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// True if any factory holding area reports its machine on, or the blender is on. Counter uses
    /// this to decide between ticking and pausing.
    /// </summary>
    bool MachinesCheckIfOn() {
      noOfHoldingArea = _UIManager.holdingArea.Length;
      // This local hides the class field of the same name, so the initialization guard is not
      // changed here.
      bool flag = false;
      for (int i = 0; i < noOfHoldingArea; i++) {
        _holdingArea = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();
        if (_holdingArea.factory == true && _holdingArea.machineOn == true) {
          flag = true;
        }
      }
      if (blenderOn) {
        flag = true;
      }
      return flag;
    }

    /// <summary>
    /// Shuts the factory down for the day. Every installed machine's beacon turns red. Running
    /// machines are switched off, return a worker, and show "full" or "idle" depending on whether a
    /// leaf is present. Machines already off show "idle" for an empty slot and "full" otherwise.
    /// </summary>
    private void MachinesStop() {
      noOfHoldingArea = _UIManager.holdingArea.Length;
      for (int i = 0; i < noOfHoldingArea; i++) {
        _holdingArea = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();
        if (_holdingArea.factory == true) {
          ID = _holdingArea.factorySlotID;
          _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, "slot" + ID, "hasMachine");
          if (_valB.Value == true) {
            _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, "slot" + ID, "machineOn");
            _child = _UIManager.holdingArea[i].transform.Find("beacon");
            _sprite = _child.GetComponent<SpriteRenderer>();
            _sprite.color = Color.red;
            if (_valB.Value == true) {

              FactorySlots.SetData<BoolType>(factorySlotsTableName, "slot" + ID, "machineOn", new BoolType(false));
              _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>().machineOn = false;
              _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
              int currWorker = _valI.Value;
              currWorker += 1;
              GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(currWorker));
              _child = _UIManager.holdingArea[i].transform.Find("isoIconRoot/machine");
              if (_child != null) {
                //check if leaf exists in factory
                _child1 = _UIManager.holdingArea[i].transform.Find("Leaf");
                Animator an = _child.GetComponent<Animator>();
                //if leaf exists in factor, then make the machine animation full otherwise, go idle.
                if (_child1.gameObject.activeSelf) {
                  an.SetTrigger("full");
                } else {
                  an.SetTrigger("idle");
                }
              }
            } else {
              _child = _UIManager.holdingArea[i].transform.Find("isoIconRoot/machine");
              if (_child != null) {
                Animator an = _child.GetComponent<Animator>();
                _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, "slot" + ID, "leafCollectionID");
                if (_stringValue.Value.Contains("leafCollection0")) {
                  an.SetTrigger("idle");
                } else {
                  an.SetTrigger("full");
                }
              }
            }
          }
        }
      }
      // The final worker count replaces the increments made in the loop: maxWorkers minus absent.
      // For example, 10 and 2 give 8.
      _valI = GameState.GetData<IntType>(gameStateTableName, globals, "absent");
      int absent = _valI.Value;
      _valI = GameState.GetData<IntType>(gameStateTableName, globals, "maxWorkers");
      GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_valI.Value - absent));
      _UIManager.StatsRefresh();
    }
    void MachinesPause() {
      noOfHoldingArea = _UIManager.holdingArea.Length;
      // Acts only on the first call after a tick. Running machines go to "standby", and stopped
      // ones go to "idle" or "full" depending on whether the slot holds a batch.
      if (!paused) {
        paused = true;
        for (int i = 0; i < noOfHoldingArea; i++) {
          _holdingArea = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();
          if (_holdingArea.factory == true) {
            ID = _holdingArea.factorySlotID;
            _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, "slot" + ID, "hasMachine");
            if (_valB.Value == true) {

              _child = _UIManager.holdingArea[i].transform.Find("isoIconRoot/machine");

              Animator an = _child.GetComponent<Animator>();
              _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, "slot" + ID, "machineOn");
              if (_valB.Value == true) {
                an.SetTrigger("standby");

              } else {

                _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, "slot" + ID, "leafCollectionID");
                if (_stringValue.Value.Contains("leafCollection0")) {
                  an.SetTrigger("idle");


                } else {
                  an.SetTrigger("full");
                }


              }

            }
          }
        }
      }
    }
    /// <summary>
    /// Tick loop for one shift. While playing and something is running, it waits timeStep seconds,
    /// then ticks. With factoryTime 100 that takes 150 s at normal speed or 37.5 s at the first
    /// fast speed. Otherwise it pauses the machine animations. In either case it checks the time
    /// limit and then waits for the end of the frame.
    /// </summary>
    IEnumerator Counter() {
      while (_factTime) {
        bool isOn = MachinesCheckIfOn();
        if (playing && isOn) {
          yield return new WaitForSeconds(timeStep);

          // paused is cleared after the tick, so the next stop switches machines to standby again.
          updateData();
          paused = false;
          factoryTimeProgress += 1;
          // For example, after 40 ticks of 100 the bar is 40% full and the status label reads 60.
          factoryTimeCounter.fillAmount = factoryTimeProgress / factoryTime;
          statusTime.text = (factoryTime - factoryTimeProgress).ToString();

        } else {
          MachinesPause();
        }
        // overtimeOption clears playing but progress stays at the limit, so this call repeats
        // every frame until overtime lowers progress or StopFactory ends the coroutine.
        if (factoryTimeProgress >= factoryTime) {
          overtimeOption();
        }

        // Yielding every pass, even while idle, keeps the loop from blocking a frame.
        yield return new WaitForEndOfFrame();

      }
    }
    /// <summary>
    /// Hides the toolbox and shows the skip choices.
    /// </summary>
    public void SkipFactory() {
      _sfxPlay.sfxButton(1);
      _UIManager.toolBox.SetActive(false);

      factorySkipOptions();
    }
    /// <summary>
    /// Stops time and shows the skip and cancel buttons instead of trash and overtime. If every
    /// LeafProperties entry except "leafCollection0" is ready, the day ends at once. Otherwise a
    /// message is shown built from UI_386, the unprocessed weight rounded to one decimal, and
    /// UI_387.
    /// </summary>
    void factorySkipOptions() {
      //add icon
      _trash.SetActive(false);
      _overtime.SetActive(false);
      _skipTrash.SetActive(true);
      _cancelSkip.SetActive(true);
      playing = false;
      Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> LeafProperties_DataDict = LeafProperties.GetEntriesFromTable(leafPropertiesTableName);
      bool allLeavesReady = true;
      foreach (string key in LeafProperties_DataDict.Keys) {
        _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, key, "ready");
        // This check covers every entry in the table, including batches not shown in any holding
        // area.
        if ((key != "leafCollection0") && (_valB.Value == false)) {
          allLeavesReady = false;
        }
      }
      if (!allLeavesReady) {
        double kgNumber = Math.Round(calculateUnprocessed(), 1);
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_386", tgsData.language);
        StringType _stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_387", tgsData.language);
        overtimeMessage.text = _stringValue.Value + kgNumber.ToString() + _stringValue2.Value;
        overtimePanel.SetActive(true);
      } else {
        overtimePanel.SetActive(false);
        StopFactory();
      }


    }
    /// <summary>
    /// Accepting the skip closes the panel and ends the factory phase, leaving unready batches as
    /// they are.
    /// </summary>
    public void skiptrash() {

      overtimePanel.SetActive(false);
      StopFactory();
    }
    /// <summary>
    /// Cancelling sets playing directly, so Counter resumes ticking on its next pass without going
    /// through play().
    /// </summary>
    public void cancelSkip() {
      overtimePanel.SetActive(false);
      _factTime = true;
      playing = true;
    }

    /// <summary>
    /// Opens the factory: hides the shed overlays (shed1 and its cover only at level 3), enables
    /// the factory canvas and time controls, and starts Counter. playing is not changed here, so
    /// ticks begin once play or fast-forward sets it.
    /// </summary>
    public void StartFactory() {
      shed0.SetActive(false);
      if (level3) {
        shed1.SetActive(false);
      }
      if (level3) {
        shed1Cover.SetActive(false);
      }
      _factoryCanvas.interactable = true;
      _factoryCanvas.blocksRaycasts = true;
      _factTime = true;
      playButton.interactable = true;
      fastForwardButton.interactable = true;
      fastForwardButton2.interactable = true;
      SkipButton.interactable = true;
      _UIManager.StatsRefresh();
      // The handle is kept so StopFactory can stop this coroutine.
      _counter = StartCoroutine(Counter());
      factoryCover.SetActive(false);
    }

    public GameObject overtimePanel;
    public TextMeshProUGUI overtimeCost;
    public TextMeshProUGUI overtimeMessage;
    public bool level3;

    /// <summary>
    /// Reached when the shift runs out. It offers trash or overtime when any batch is unready, and
    /// otherwise ends the day directly.
    /// </summary>
    private void overtimeOption() {
      //add icon
      _trash.SetActive(true);
      _overtime.SetActive(true);
      _skipTrash.SetActive(false);
      _cancelSkip.SetActive(false);
      playing = false;
      Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> LeafProperties_DataDict = LeafProperties.GetEntriesFromTable(leafPropertiesTableName);
      bool allLeavesReady = true;
      foreach (string key in LeafProperties_DataDict.Keys) {
        _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, key, "ready");
        if ((key != "leafCollection0") && (_valB.Value == false)) {
          allLeavesReady = false;
        }
      }
      if (!allLeavesReady) {
        _valI = GameState.GetData<IntType>(gameStateTableName, globals, "maxWorkers");
        _workers = _valI.Value;
        _valI = GameState.GetData<IntType>(gameStateTableName, globals, "wage");
        int wage = _valI.Value;
        double kgNumber = Math.Round(calculateUnprocessed(), 1);
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_386", tgsData.language);
        StringType _stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_387", tgsData.language);
        overtimeMessage.text = _stringValue.Value + kgNumber.ToString() + _stringValue2.Value;
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_388", tgsData.language);
        _stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_389", tgsData.language);
        // Overtime costs half a shift's wages, using integer division. For example, 7 workers at
        // wage 15 cost 105 / 2 = 52.
        overtimeCost.text = _stringValue.Value + (_workers * wage / 2).ToString() + _stringValue2.Value;
        overtimePanel.SetActive(true);
      } else {
        StopFactory();
      }
    }

    /// <summary>
    /// Adds up the stored kgs of batches that are not ready, in visible holding areas and in
    /// facility holding areas. Holding areas without an active Leaf child, or whose ID has no
    /// entry, add nothing.
    /// </summary>
    private float calculateUnprocessed() {
      float totalKg = 0;
      for (int i = 0; i < _UIManager.holdingArea.Length; i++) {
        _child = _UIManager.holdingArea[i].transform.Find("Leaf");
        if (_child.gameObject.activeSelf == true) {
          HoldingAreaSelectButton hold = _UIManager.holdingArea[i].GetComponent<HoldingAreaSelectButton>();
          ID = hold.leafID;
          if (LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + ID)) {
            _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, "leafCollection" + ID, "ready");
            if (_valB.Value == false) {
              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, "leafCollection" + ID, "kgs");
              totalKg += _val.Value;
            }
          }
        }
      }
      // Facility holding areas are a list, so the loop uses Count rather than Length.
      for (int i = 0; i < _UIManager.facilityHoldingAreas.Count; i++) {
        _child = _UIManager.facilityHoldingAreas[i].transform.Find("Leaf");
        if (_child.gameObject.activeSelf == true) {
          HoldingAreaSelectButton hold = _UIManager.facilityHoldingAreas[i].GetComponent<HoldingAreaSelectButton>();
          ID = hold.leafID;
          if (LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + ID)) {
            _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, "leafCollection" + ID, "ready");
            if (_valB.Value == false) {
              _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, "leafCollection" + ID, "kgs");
              totalKg += _val.Value;
            }
          }
        }
      }
      return totalKg;
    }

    /// <summary>
    /// Discarding ends the factory phase the same way a confirmed skip does.
    /// </summary>
    public void trash() {
      overtimePanel.SetActive(false);
      StopFactory();
    }
    /// <summary>
    /// Buys half a shift more for maxWorkers * wage / 2, using the same integer formula as the
    /// quoted cost.
    /// </summary>
    public void overtime() {
      overtimePanel.SetActive(false);
      _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
      int money = _valI.Value;
      _valI = GameState.GetData<IntType>(gameStateTableName, globals, "maxWorkers");
      _workers = _valI.Value;
      _valI = GameState.GetData<IntType>(gameStateTableName, globals, "wage");
      int wage = _valI.Value;

      money -= _workers * wage / 2;
      // Requires money left over after paying. For example, 100 minus 52 leaves 48, so it
      // proceeds; a result of exactly 0 is refused and money is not changed.
      if (money > 0) {
        // Setting progress to half of factoryTime gives half a shift of extra ticks before the
        // limit is reached again.
        factoryTimeProgress = factoryTime * 0.5f;
        factoryTimeCounter.fillAmount = 0.5f;
        GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(money));
        tgsData.todayExpense += (_workers * wage / 2);
        _factTime = true;
        playing = true;
        // Disabled until StopFactory re-enables it, so overtime can be bought once per day.
        overTimeButton.interactable = false;
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_336", tgsData.language);
        _UIManager.warningMessage(_stringValue.Value + " " + (_workers * wage / 2).ToString() + "/-");

        _UIManager.StatsRefresh();
      } else {
        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_329", tgsData.language);
        _UIManager.warningMessage(_stringValue.Value);
      }
    }

    /// <summary>
    /// Closes the factory. It restores the sheds and cover, stops Counter, resets progress and the
    /// controls, shuts down machines and workers, resets speed, and finally calls dayEnd.
    /// </summary>
    public void StopFactory() {
      shed0.SetActive(true);
      shed1.SetActive(true);
      if (level3) {
        shed1Cover.SetActive(true);
      }
      factoryCover.SetActive(true);
      _factoryCanvas.interactable = false;
      _factoryCanvas.blocksRaycasts = false;
      // The handle is null if StartFactory never ran, so StopCoroutine is only called when a
      // coroutine exists.
      if (_counter != null) {
        StopCoroutine(_counter);
      }

      factoryTimeProgress = 0;
      factoryTimeCounter.fillAmount = 0;
      statusTime.text = "500";
      _factTime = false;
      playing = false;
      playButton.interactable = false;
      fastForwardButton.interactable = false;
      fastForwardButton2.interactable = false;
      SkipButton.interactable = false;
      _nextDayArrow.SetActive(false);
      farmWorkBG.sprite = darkGreyBox;
      factoryWorkBG.sprite = darkGreyBox;
      playSprite.sprite = playTex;
      // Runs before resetStimeStep and dayEnd, so machines are off and the worker count is
      // restored before the day closes.
      MachinesStop();
      _salesManager.RefreshSaleButton(1);
      ffplaySprite.color = new Color(1f, 1f, 1f, 1f);
      _dayprogress.automationCanvas.interactable = false;
      _dayprogress.automationCanvas.blocksRaycasts = false;
      // Also sets every installed machine's animator speed back to 1.
      resetStimeStep();
      overTimeButton.interactable = true;
      _dayprogress.dayEnd();

    }
    /// <summary>
    /// During a shift, pauses time and asks for confirmation. Otherwise it goes straight to the
    /// "menu" scene.
    /// </summary>
    public void tryBack() {
      if (_factTime) {
        _backPanel.SetActive(true);
        playing = false;
      } else {
        SceneManager.LoadScene("menu");
      }
    }
    /// <summary>
    /// Leaves the shift unfinished and loads the "menu" scene without calling StopFactory.
    /// </summary>
    public void tryBackQuit() {

      SceneManager.LoadScene("menu");
    }
    /// <summary>
    /// Closes the prompt and sets playing directly, so Counter resumes.
    /// </summary>
    public void tryBackContinue() {
      _backPanel.SetActive(false);
      _factTime = true;
      playing = true;
    }


    /// <summary>
    /// Number of ticks in a shift. progress divided by this value drives the time gauge.
    /// </summary>
    public float factoryTime = 100;
    /// <summary>
    /// Seconds per tick: normal 1.5, first fast step 0.375 (4 times faster), second fast step 0.093
    /// (about 16 times faster).
    /// </summary>
    public float timesStepN = 1.5f;
    public float timeStepF1 = 0.375f;
    public float timeStepF2 = 0.093f;

    Color processHigh = new Color(174f / 255f, 229f / 255f, 102f / 255f);
    Color processLow = new Color(130f / 255f, 164f / 255f, 85f / 255f);


    /// <summary>
    /// Marker sizes setRowData uses for strong effects (magnitude above 1) and weak ones.
    /// </summary>
    Vector3 scaleNormal = new Vector3(1, 1, 1);
    Vector3 scaleLow = new Vector3(0.7f, 0.7f, 0.7f);

    /// <summary>
    /// Maps value linearly from the range [from1, to1] to [from2, to2]. For example, 5 in 0..10
    /// maps to 0.5 in 0..1. Equal from1 and to1 divide by zero and give infinity or NaN.
    /// </summary>
    public float Remap(float value, float from1, float to1, float from2, float to2) {
      return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
    /// <summary>
    /// The median is the max, so the result comes out as (min(value, max) / max)^0.7 scaled to 0 to
    /// 1. For example, value 50 with max 100 gives about 0.62. A negative value makes Math.Pow
    /// return NaN.
    /// </summary>
    private float reinterpolate(float min, float max, float value) {
      double exponent = 0.7;
      float median = max;
      float result = 0;
      result = (float)(min + (max - min) * Math.Pow(Mathf.Min(value, median) / median, exponent));

      result = Remap(result, min, max, 0f, 1f);
      return result;
    }

    /// <summary>
    /// Compound numbers added up for each style's compound score in updateData. Each list's sum is
    /// divided by its own constant (2.7, 3.0, 3.2 and 2.9).
    /// </summary>
    public int[] whiteA = {16,33,8,10,7,12};
    public int[] greenA = {14,15,32,17,18,20,21};
    public int[] oolongA = {28,29,30,31,22,34,9,13};
    public int[] blackA = {38,39,40,41,42,43,13};

  }
}
