/*
 * Drives the on-screen state of a tea-farming game's map from Databox tables. It waits for the
 * GameState database to load, then builds the farmland, factory holding areas, facility slots and
 * their storages once, and afterwards redraws them whenever other components report a change.
 * Selection handlers for land, holding areas and facilities record the choice in tgsData and
 * switch the sibling panel components into matching modes. Moving a tea lot takes two steps:
 * HoldingAreaTransferDrop remembers the drop target and opens the weight slider, and
 * HoldingAreaTransferDropButtonPressed later uses that target and the chosen dropKgs to move,
 * split or sell the lot. Most methods share scratch fields such as _child, _val and _valI, so a
 * value read in one step holds only until the next lookup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Databox;
using TMPro;

namespace ChartUtil.Demo {

	/// <summary>
	/// Start takes every panel component (LandPropertiesLoader, CloneLoader, PlantManage, Plucking
	/// and the rest) with GetComponent on this same GameObject, so they must all sit beside this
	/// script or the cached references stay null.
	/// </summary>
	public class UIManager : MonoBehaviour
	{

		/// <summary>
		/// Shared scriptable state that holds the current selection IDs (land, leaf, factory,
		/// facility), the language key for every localized lookup, the demo switch and the running
		/// todaySales total.
		/// </summary>
		public TGSScriptableObjects tgsData;
		/// <summary>
		/// Land i is farmland[i-1]. Every farmland object must have the named children that the
		/// code looks up (FieldA/B/C, FieldP, callout, TreatmentRoot, PluckerRoot, WaterLevel,
		/// WaterWarning, Select, level and others), because Find results are used without null
		/// checks.
		/// </summary>
		public GameObject[] farmland; 
		/// <summary>
		/// A holding area's ID is its array index plus one. Factory slot n is drawn by the holding
		/// area with ID n+10, at array index n+9, which is why the code adds 10 or 9 when it turns
		/// a slot number into a holding area.
		/// </summary>
		public GameObject[] holdingArea;
		/// <summary>
		/// Facility slot areas. Each one carries a FacilitySelectButton, whose ID picks the
		/// FacilitySlots row "facilitySlot"+ID and whose WIP/DWIP fields record an unfinished
		/// construction or deconstruction.
		/// </summary>
		public GameObject[] facilityArea;
		public GameObject warningBox;
		public GameObject messageBox;
		public DataboxObject UILocalizedStatic;
		public DataboxObject LeafCompoundStatic;
		public DataboxObject LeafChemicalsStatic;
		/// <summary>
		/// Besides holding game-wide values, this table raises OnDatabaseLoaded, the event that
		/// starts Initialize.
		/// </summary>
		public DataboxObject GameState;
		public DataboxObject CloneProperties;
		public DataboxObject PlantProperties;
		public DataboxObject LandProperties;
		public DataboxObject LandManagement;
		public DataboxObject PlantManagement;
		public DataboxObject PluckingManagement;
		public DataboxObject LeafProperties;
		public DataboxObject FactorySlots;
		public DataboxObject Machine;
		public DataboxObject Sales;
		public DataboxObject Facility;
		public DataboxObject FacilitySlots;
		public DataboxObject Seasons;

		/// <summary>
		/// These three counts are cached from the array lengths in Start and serve as inclusive
		/// upper bounds for the 1-based ID loops. A holding-area ID above noOfHoldingArea is
		/// treated as a facility storage instead.
		/// </summary>
		private int noOfFarmlands;
		private int noOfHoldingArea;
		private int noOfFacilityAreas;

		/// <summary>
		/// Combined with the current level number to form a localized key, for example "level"+3
		/// gives "level3".
		/// </summary>
		public string prefixLevel = "level";

		public TextMeshProUGUI money;
		public TextMeshProUGUI workers;
		public TextMeshProUGUI workers1;
		public TextMeshProUGUI level;
		public TextMeshProUGUI rating;
		public TextMeshProUGUI processText;
		/// <summary>
		/// Prefix for the process description keys that processClicked looks up; a "B" is inserted
		/// before the ID below level 2.
		/// </summary>
		public string prefixProcess;

		/// <summary>
		/// Databox table names. Each DataboxObject field above is read with the matching name here,
		/// so each string must equal a table name inside its database.
		/// </summary>
		string seasonsTableName = "Seasons";
		string uItableName = "UILocalizedStatic";
		string leafCompoundStaticTableName = "LeafCompoundsStatic";
		string leafChemicalsStaticTableName = "LeafChemicalsStatic";
		string landPropertiesTableName = "LandProperties";
		string gameStateTableName = "GameState";
		string clonePropertiesTableName = "CloneProperties";
		string plantPropertiesTableName = "PlantProperties";
		string factorySlotsTableName = "FactorySlots";
		string machineTableName = "Machine";
		string pluckingTableName = "PluckingManagement";
		/// <summary>
		/// Row key of the GameState table that holds game-wide values such as money, level,
		/// workers, maxWorkers, currentMonth and pluckableDays.
		/// </summary>
		string globals = "globals";
		/// <summary>
		/// Column holding the language code, read during Initialize. The localized lookups
		/// themselves use tgsData.language.
		/// </summary>
		string language = "language";
		string leafPropertiesTableName = "LeafProperties";
		string facilityTableName = "Facility";
		string facilitySlotsTableName = "FacilitySlots";
		string landManageTableName = "LandManagement";
		string plantManageTableName = "PlantManagement";
		string salesTableName = "Sales";
		[HideInInspector]
		public int _currentlySelectedcloneID = 1;
		[HideInInspector]
		public List<float> leafList = new List<float>();
		[HideInInspector]
		public bool picked;
		public bool dropped;
		/// <summary>
		/// Compound fields shared by the plant and land rows. When a crop dies of drought, each
		/// value is copied from the farm row back onto the land row.
		/// </summary>
		string[] compoundNames = new string[]{"enzymes","flavonols","aminoAcids","carotenoids","trichomes","caffeine","theanine","chloroplast","violaxanthin","isoprenes"}; 
		/// <summary>
		/// Weight fields for each leaf part. On a partial transfer each one is split in proportion
		/// to how many kilograms stay behind.
		/// </summary>
		string[] pluckTypeKgs = new string[]{"bud","firstLeaf","2ndLeaf","3rdLeaf","motherLeaf","fishLeaf"}; 
		/// <summary>
		/// Price columns for each tea type in the Sales table. simulateDelivery fixes areaOption at
		/// 1, so only the first entry of each array is read.
		/// </summary>
		string[] whiteTeaPrices = new string[]{"whiteA","whiteB","whiteC","whiteD","whiteE"}; 
		string[] greenTeaPrices = new string[]{"greenA","greenB","greenC","greenD","greenE"}; 
		string[] oolongTeaPrices = new string[]{"oolongA","oolongB","oolongC","oolongD","oolongE"}; 
		string[] blackteaPrices = new string[]{"blackA","blackB","blackC","blackD","blackE"}; 

		//primary
		LandPropertiesLoader _landpropertiesloader;
		CloneLoader _cloneLoader;
		PlantManage _plantManage;
		Plucking _plucking;
		LeafInspector _leafInspector;
		MachineInstall _machineInstall;
		LeafLoop _LeafLoop;
		SalesManager _salesManager;
		FacilityManage _facilityManager;
		ChallengeLoader _challengeLoader;
		Tutorial _tutorial;
		OrderGenerator _orderGenerator;
		string factoryID;
		string IDCheck = "";
		private string entryName;
		private string buttonID;
		CanvasGroup _canvasGroup;
		/// <summary>
		/// This field and the typed value and Transform fields after it are shared scratch slots.
		/// Almost every method overwrites them, and loadFacilityTea reads _child exactly as its
		/// caller left it, so calls must not be reordered without checking that dependency.
		/// </summary>
		StringType _language;
		FloatType plantTreatableAge;
		StringType _stringValue;
		FloatType _val;
		IntType _valI;
		StringType _stringValue1;
		FloatType _wt;
		float x;
		BoolType _valB;
		BoolType _valB1;
		Button _aromaButton;
		float value;
		int valueI;
		FloatType _pluckableDays;
		GameObject createdMachine;
		RectTransform _createdMachine;
		GameObject createdFacility;
		RectTransform _createdFacility;
		string newID;
		string oldID;
		IntType _valI1;
		TextMeshPro _text;
		int workerReq;
		string landID;
		string farmID;
		Transform _child;
		Transform _child1;
		GameObject createdButton;
		HoldingAreaSelectButton _holdingArea;
		HoldingAreaSelectButton _holdingArea1;
		FacilitySelectButton _facilitySelectButton;
		LandSelectButton _landselectButton;
		DayProgress _dayProgress;
		StoreLoader _storeLoader;
		/// <summary>
		/// Storage GameObjects created for facility2 and facility3 slots during Initialize. Their
		/// leaf IDs (101, 102, ... 403) do not index holdingArea, so every method that handles them
		/// searches this list by leafID.
		/// </summary>
		public List<GameObject> facilityHoldingAreas = new List<GameObject>();
		//Slider
		bool dataready;
		HoldingAreaSelectButton _childStorage;

		/// <summary>
		/// Weight picker for a transfer. WeightSliderViz shows it by giving the CanvasGroup full
		/// alpha and turning on raycasts and interaction; WeightSliderNoViz hides it again.
		/// </summary>
		public CanvasGroup _weightSliderPanel;
		public Slider _weightSlider;
		public TMP_InputField _weightInput;
		public TextMeshProUGUI _showKgs;
		public TextMeshProUGUI _showPercentage;
		float wt;
		int index1;
		float wt1;
		/// <summary>
		/// Drop target (holding or order ID, factory flag, factory slot) saved by
		/// HoldingAreaTransferDrop so the confirm button can run the transfer later without any
		/// parameters.
		/// </summary>
		int dropID;
		bool dropIsfactory;
		int dropFactoryID;
		/// <summary>
		/// Kilograms the player chose to move. It is written by the slider and input handlers and
		/// read when the transfer is confirmed. WeightSliderViz zeroes it before recomputing it
		/// from the slider.
		/// </summary>
		float dropKgs;
		float pickedKgs;
		float pickedKgsPerc;
		float roundedValue;
		float wt2;
		float oldKgs;
		float remainingKgs;
		int index;
		int index2;
		/// <summary>
		/// Coin tint for each leafType. It is indexed directly with the stored leafType, so it
		/// needs an entry for every leafType value in use.
		/// </summary>
		public Color[] colorcodes;
		SpriteRenderer _coinColor;


		/// <summary>
		/// Leaf ID of the lot being moved, taken from the current selection when a transfer or
		/// recycle starts.
		/// </summary>
		int _transferfromLeafID;
		bool ready;
		bool _ok;
		public bool linkMode;
		public GameObject toolBox;
		public GameObject hover1;
		public GameObject hover2;
		public GameObject hover3;
		CanvasGroup _hover;
		public TextMeshProUGUI hover1Text;
		public TextMeshProUGUI hover2Text;
		public TextMeshProUGUI hover3Text;
		Coroutine _hv;
        Transform _leaf;
        GameObject full;
        GameObject empty;
        public GameObject[] crowd;
		/// <summary>
		/// Water gauge sprites. UpdateLandPopup picks index 9-level with level clamped to 0..9, so
		/// ten sprites are needed, and index 0 is the fullest gauge.
		/// </summary>
		public Sprite[] waterSprites;
		SpriteRenderer _spr;
		Color _col;
		/// <summary>
		/// When false, crowdRefresh hides every crowd figure whatever the worker count.
		/// </summary>
		public bool _crowd;
        int _workers;
		/// <summary>
		/// Set at the start of Initialize so that later database-load events do not build the scene
		/// a second time.
		/// </summary>
		bool flag;
        int _oldID;
        int _newID;
        string _fromFactoryID;
        string _toFactoryID;
        public GameObject warningMessageRoot; 
        public GameObject warningMessagePrefab; 
        public GameObject warningTitle; 
		/// <summary>
		/// Warning log entries on screen, oldest first. warningMessage keeps at most five.
		/// </summary>
		public List<GameObject> warningCache = new List<GameObject>();
		double valR;
		string interpolate = "interpolate";
		/// <summary>
		/// Workers added to both maxWorkers and workers for each finished facility1 found during
		/// Initialize.
		/// </summary>
		public int workerinQuarter = 6;
		/// <summary>
		/// Bar buttons whose ButtonClicked is invoked in code to switch the bottom bar to the
		/// plucking or the land tab after a land refresh.
		/// </summary>
		public GameObject pluckingButton;
		public GameObject landButton;
		bool mature;
        // Use this for initialization
        void Start()
        {

			// All these panels come from this GameObject. The area counts are cached here before
			// the database event can trigger Initialize, which reads them.
			_landpropertiesloader = this.GetComponent<LandPropertiesLoader>();
			_plantManage  = this.GetComponent<PlantManage>();
			_cloneLoader = this.GetComponent<CloneLoader>();
			_plucking = this.GetComponent<Plucking>();
			_leafInspector = this.GetComponent<LeafInspector>();
			_machineInstall = this.GetComponent<MachineInstall>();
			_LeafLoop = this.GetComponent<LeafLoop>();
			_salesManager = this.GetComponent<SalesManager>();
			_facilityManager = this.GetComponent<FacilityManage>();
			_challengeLoader = this.GetComponent<ChallengeLoader>();
			_tutorial = this.GetComponent<Tutorial>();
			_orderGenerator = this.GetComponent<OrderGenerator> ();
			_dayProgress = this.GetComponent<DayProgress> ();
			_storeLoader = this.GetComponent<StoreLoader> ();
			noOfFarmlands = farmland.Length;
			noOfHoldingArea = holdingArea.Length;
			noOfFacilityAreas = facilityArea.Length;
			// The warning log starts empty, and its title stays hidden until the first
			// warningMessage call turns it on.
			warningCache.Clear();
			warningTitle.SetActive(false);

        }
        /// <summary>
        /// Initialize is tied to the GameState load event rather than to Start, so the scene is
        /// built only once the table data exists.
        /// </summary>
        void OnEnable(){
			GameState.OnDatabaseLoaded += DatabaseLoaded;
		}

        /// <summary>
        /// Unsubscribing keeps a disabled or destroyed UIManager from receiving later load events.
        /// </summary>
        void OnDisable(){
			GameState.OnDatabaseLoaded -= DatabaseLoaded;
		}

		void DatabaseLoaded(){
			dataready = true;
			tryInit();
		}

		/// <summary>
		/// Initialize runs only when data is ready and it has not run yet, so repeated database
		/// loads rebuild nothing.
		/// </summary>
		void tryInit(){
			if(dataready && !flag){
				Initialize();
			}
		}

        private void Initialize()
        {
			// The flag is raised before any work so that a load event arriving during this call
			// cannot start a second build.
			flag = true;
			// Both worker counters start at zero and are rebuilt later in this method from
			// finished facility1 slots. For example, two finished facility1 slots with
			// workerinQuarter 6 give maxWorkers 12 and workers 12.
			GameState.SetData(gameStateTableName, globals, "maxWorkers", new IntType(0));
            GameState.SetData(gameStateTableName, globals, "workers", new IntType(0));
			for(int i=1;i<=noOfFarmlands;i++){
				landID = "land"+i.ToString();
				BoolType _bought = LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"bought"); 
				_language = GameState.GetData<StringType>(gameStateTableName,globals,language);
				// All three field stages are hidden first so that exactly one is shown below.
				_child = farmland[i-1].transform.Find("FieldA");
				_child.gameObject.SetActive(false);
				_child = farmland[i-1].transform.Find("FieldB");
				_child.gameObject.SetActive(false);
				_child = farmland[i-1].transform.Find("FieldC");
				_child.gameObject.SetActive(false);
				// On bought land the stage follows plant age: above pluckableDays shows FieldC,
				// exactly 1 shows FieldA, anything else shows FieldB. Bought land without a farm
				// shows FieldA. UpdateLandPopup(i) further down redraws these children again.
				if(_bought.Value){
					_valB = LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"hasFarm");
					if(_valB.Value){
						farmID = "farm"+i.ToString();
						_pluckableDays = GameState.GetData<FloatType>(gameStateTableName,globals,"pluckableDays");
						_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"plantAge");
						if(_val.Value > _pluckableDays.Value){
							_child = farmland[i-1].transform.Find("FieldC");
							_child.gameObject.SetActive(true);
						}else{
							if(_val.Value == 1){
								_child = farmland[i-1].transform.Find("FieldA");
								_child.gameObject.SetActive(true);
							}else{
								_child = farmland[i-1].transform.Find("FieldB");
								_child.gameObject.SetActive(true);
							}
						}
					}else{
						_child = farmland[i-1].transform.Find("FieldA");
						_child.gameObject.SetActive(true);
					}
					// The second test runs after the first, so the shade tree ends hidden for 0
					// and shown for any value of 1 or more.
					_valI = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"shadeTreePlanted");
					_child = farmland[i-1].transform.Find("ShadeTree");
					if(_valI.Value < 2){
						_child.gameObject.SetActive(false);
					}
					if(_valI.Value >= 1){
						_child.gameObject.SetActive(true);
					}
				}
				// Locking applies to every land, bought or not. The lock overlay is the land's
				// "level" child, and turning off raycastTarget on the land image makes it
				// unclickable.
				_valI = GameState.GetData<IntType>(gameStateTableName,globals,"level");
				int currentLevel = _valI.Value;
				_valI = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"level");
				_child = farmland[i-1].transform.Find("level");
				Image _farmimage = farmland[i-1].GetComponent<Image>();
				_valB = LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"demo");
				bool _demo = _valB.Value;
				// In a demo build any land not flagged demo is locked with text UI_518. Otherwise
				// the land locks while the player level is below the land's level, and the text is
				// UI_325 followed by that level, e.g. "… 4".
				if(tgsData.demo && !_demo){ 
					_child.gameObject.SetActive(true);
					_farmimage.raycastTarget = false;
					_child = _child.transform.Find("levelT"); 
					_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_518",tgsData.language); 
					entryName = _stringValue.Value;
					TextMeshPro _firstLineP = _child.GetComponent<TextMeshPro>();
					_firstLineP.text = entryName;
				}else{
					if(currentLevel >= _valI.Value){
						_farmimage.raycastTarget = true;
						_child.gameObject.SetActive(false);
					}else{
						_child.gameObject.SetActive(true);
						_farmimage.raycastTarget = false;
						_child = _child.transform.Find("levelT"); 
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_325",tgsData.language); 
						entryName = _stringValue.Value + " " + _valI.Value.ToString();
						TextMeshPro _firstLineP = _child.GetComponent<TextMeshPro>();
						_firstLineP.text = entryName;
					}
				}
				UpdateLandPopup(i);
			}
			// Passing 0 starts the game with no land selected and every land-related panel in its
			// empty state.
			LandSelected(0);
			for(int j=1;j<=noOfHoldingArea;j++){
				 _holdingArea = holdingArea[j-1].GetComponent<HoldingAreaSelectButton>();
				 // A factory holding area shows the machine in FactorySlots row
				 // "slot"+factorySlotID. A plain storage instead shows the LeafProperties entry
				 // "leafCollection"+leafID.
				 if(_holdingArea.factory){
					 string slot = "slot"+_holdingArea.factorySlotID.ToString();
					 _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, slot, "hasMachine");
					 if(_valB.Value){
						// Every installed machine is switched off when the scene is rebuilt.
						FactorySlots.SetData(factorySlotsTableName, slot, "machineOn", new BoolType(false));
						_child = holdingArea[j-1].transform.Find("kgs");
						_child.gameObject.SetActive(true);
						_child = holdingArea[j-1].transform.Find("beacon");
						_child.gameObject.SetActive(true);
						_child = holdingArea[j-1].transform.Find("beaconButton");
						_child.gameObject.SetActive(true);
						_child = holdingArea[j-1].transform.Find("time");
						_child.gameObject.SetActive(true);
						_stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, slot, "machineID");
						// The machine prefab comes from the Machine table's resource column. The
						// instance is renamed "machine" because other methods find it by the path
						// "isoIconRoot/machine".
						GameObject go = Machine.GetData<ResourceType>(machineTableName,_stringValue.Value,"prefab").Load() as GameObject;
						_child = holdingArea[j-1].transform.Find("isoIconRoot");
						createdMachine = Instantiate(go, new Vector3(0f, 0f, 0f), Quaternion.identity, _child);
						_createdMachine = createdMachine.GetComponent<RectTransform>();
						_createdMachine.anchoredPosition = new Vector2(0f, 0f);
						_createdMachine.name = "machine";

						_valI1 = FactorySlots.GetData<IntType>(factorySlotsTableName, slot, "timerSettings");
						// The countdown restarts from the slot's timerSettings value, and the time
						// label shows the same number.
						FactorySlots.SetData(factorySlotsTableName, slot, "timeLeft", new IntType(_valI1.Value));
						_child = holdingArea[j-1].transform.Find("time");
						_child.gameObject.GetComponent<TextMeshPro>().text = _valI1.Value.ToString();
						_stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, slot, "leafCollectionID");
						string _leafID = _stringValue.Value;
						// The slot value "leafCollection0" means the machine is empty. Any other
						// value names the lot inside it, which switches the animator to "full".
						if(!_leafID.Contains("leafCollection0")){
							
							_child = holdingArea[j-1].transform.Find("Leaf");
							_child.gameObject.SetActive(true);

							_child = holdingArea[j-1].transform.Find("isoIconRoot/machine");
							Animator _anim = _child.GetComponent<Animator>();
							_anim.SetTrigger("full");
							
							_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, _leafID, "kgs");
							_child = holdingArea[j-1].transform.Find("kgs");
							TextMeshPro _kgsText = _child.gameObject.GetComponent<TextMeshPro>();
							// The kilogram label is rounded to one decimal: 12.34 becomes
							// Mathf.Round(123.4) = 123, then 12.3.
							roundedValue= Mathf.Round(_val.Value * 10f) * 0.1f;
							_kgsText.text= roundedValue.ToString() + " kg"; 


							_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName,_leafID,"ready");
							
                            if (_valB.Value)
                            {
								_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, _leafID, "ready");
								if (_valB.Value)
								{
									_child = holdingArea[j-1].transform.Find("coin");
									// The coin is tinted by leafType and shows quality rounded to
									// one decimal, e.g. quality 3.46 shows "3.5".
									_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName,_leafID,"leafType");
									_coinColor = _child.GetComponent<SpriteRenderer>();
									_coinColor.color = colorcodes[_valI.Value];
									_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName,_leafID,"quality");
									_child1 = _child.transform.Find("rating");
									_text = _child1.gameObject.GetComponent<TextMeshPro>();
									_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString(); 
									_child.gameObject.SetActive(true);
								}
								else
								{
									_child = holdingArea[j-1].transform.Find("coin");
									_child.gameObject.SetActive(false);
								}
							}

						}else{
							_child = holdingArea[j-1].transform.Find("isoIconRoot/machine");
							Animator _anim = _child.GetComponent<Animator>();
							_anim.SetTrigger("idle");
						}
					 }

					 // activate the line with its position

					FactorySlots.SetData(factorySlotsTableName, slot, "machineOn", new BoolType(false));
					// A positive deliverToSlotID draws a two-point line from this area's Line
					// child to the holding area of the target slot, at array index target+9 (slot
					// 2 is drawn at holdingArea[11]). Zero points hides the line.
					_valI1 = FactorySlots.GetData<IntType>(factorySlotsTableName, slot, "deliverToSlotID");
					if(_valI1.Value > 0){
						_child = holdingArea[j-1].transform.Find("Line");
						LineRenderer _lr = _child.gameObject.GetComponent<LineRenderer>();
						_lr.positionCount = 2;
						_lr.SetPosition(0, _child.position);
						_child = holdingArea[_valI1.Value+9].transform;
						_lr.SetPosition(1, _child.position);
					}else{
						_child = holdingArea[j-1].transform.Find("Line");
						LineRenderer _lr = _child.gameObject.GetComponent<LineRenderer>();
						_lr.positionCount = 0;
					}
				 }else{


					// A plain storage is full exactly when its LeafProperties entry exists, and it
					// swaps its full and empty children to match.
					int _leafID = _holdingArea.leafID;
					bool _ok = LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection"+_leafID.ToString());
					_child = holdingArea[j-1].transform.Find("empty");
					_child1 = holdingArea[j-1].transform.Find("full");
					if(_ok){
						_child1.gameObject.SetActive(true);
						_child.gameObject.SetActive(false);
						_child = holdingArea[j-1].transform.Find("Leaf");
						_child.gameObject.SetActive(true);
						
						_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, "leafCollection"+_leafID.ToString(), "kgs");
						_child = holdingArea[j-1].transform.Find("kgs");
						TextMeshPro _text = _child.gameObject.GetComponent<TextMeshPro>();
						roundedValue= Mathf.Round(_val.Value * 10f) * 0.1f;
						_text.text= roundedValue.ToString() +" kg"; 
					}else{
						
						_child.gameObject.SetActive(true);
						_child1.gameObject.SetActive(false);
						_child = holdingArea[j-1].transform.Find("Leaf");
						_child.gameObject.SetActive(false);
					}
				 }
			}
			
			for(int i =1; i<=noOfFacilityAreas; i++){
				_facilitySelectButton = facilityArea[i-1].GetComponent<FacilitySelectButton>();
				// The row comes from the button's ID, not from the loop index.
				string slot = "facilitySlot"+_facilitySelectButton.ID.ToString();
				_valB = FacilitySlots.GetData<BoolType>(facilitySlotsTableName,slot, "hasFacility");
				if(_valB.Value){
					 _stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, slot, "facilityID"); 
					 GameObject go = Facility.GetData<ResourceType>(facilityTableName,_stringValue.Value,"prefab").Load() as GameObject;
					 _child = facilityArea[i-1].transform.Find("isoIconRoot");
					 // The facility prefab is placed under isoIconRoot and renamed "facility",
					 // which is the path UpdateFacilityPopup and the storage setup below look up.
					 createdFacility = Instantiate(go, new Vector3(0f, 0f, 0f), Quaternion.identity, _child);
					 _createdFacility = createdFacility.GetComponent<RectTransform>();
					 _createdFacility.anchoredPosition = new Vector2(0f, 0f);
					 _createdFacility.name = "facility";
					 UnityEngine.Rendering.SortingGroup _factorySG = _createdFacility.GetComponent<UnityEngine.Rendering.SortingGroup>();
					 int _factorySGInt = _facilitySelectButton.layerSort;
					 // Each slot's layerSort becomes the SortingGroup order, so overlapping
					 // isometric facilities draw in the intended order.
					 _factorySG.sortingOrder = _factorySGInt;
					 _valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, slot, "constructing");
					 // A constructing or deconstructing counter in 0..499 means the work is still
					 // in progress. The new instance is then kept as the WIP or DWIP marker, and
					 // UpdateFacilityPopup uses that marker to choose which stage child to show.
					 if(_valI.Value >= 0 && _valI.Value < 500) _facilitySelectButton.facilityWIP = createdFacility;
					 _valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, slot, "deconstructing");
					 if(_valI.Value >= 0 && _valI.Value < 500) _facilitySelectButton.facilityDWIP = createdFacility;
				}
				UpdateFacilityPopup(i);
			}
			// This second pass uses i+1 as the slot number, so it relies on facilityArea being
			// ordered by slot ID.
			for(int i = 0; i < facilityArea.Length ; i++){
				string slot = "facilitySlot"+(i+1).ToString();
				_valB = FacilitySlots.GetData<BoolType>(facilitySlotsTableName,slot, "hasFacility");
				if(_valB.Value){
					 _valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, slot, "constructing"); 
						_stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, slot, "facilityID"); 
						// Only a finished facility1 (constructing below 0) adds workerinQuarter to
						// both counters, so each such slot adds 6 workers with the default
						// setting.
						if(_stringValue.Value == "facility1" && _valI.Value < 0){
							_valI = GameState.GetData<IntType>(gameStateTableName,globals ,"maxWorkers"); 
							int _maxWorkers = _valI.Value;
							_maxWorkers = _maxWorkers + workerinQuarter;
							_valI = GameState.GetData<IntType>(gameStateTableName,globals ,"workers"); 
							int _works = _valI.Value;
							_works = _works + workerinQuarter;
							Debug.Log("_workers"+_works.ToString());
							GameState.SetData(gameStateTableName, globals, "maxWorkers", new IntType(_maxWorkers));
							GameState.SetData(gameStateTableName, globals, "workers", new IntType(_works));
						}
						// spawning a holing area initial
						if(_stringValue.Value == "facility2"){
							_child = facilityArea[i].transform.Find("isoIconRoot/facility");
							// The facility root's CanvasGroup is made interactable and
							// raycast-blocking so its storages can be clicked.
							var _can = _child.GetComponent<CanvasGroup>();
							_can.interactable = true;
							_can.blocksRaycasts = true;
							_child = facilityArea[i].transform.Find("isoIconRoot/facility/Done/StorageA");
							_childStorage = _child.GetComponent<HoldingAreaSelectButton>();
							_childStorage.leafID = (((i+1)*100)+1);
							facilityHoldingAreas.Add(_child.gameObject);
							// loadFacilityTea reads the storage from the shared _child set just
							// above, so each assignment must come right before its call.
							loadFacilityTea(((i+1)*100)+1);

							_child = facilityArea[i].transform.Find("isoIconRoot/facility/Done/StorageB");
							_childStorage = _child.GetComponent<HoldingAreaSelectButton>();
							_childStorage.leafID = (((i+1)*100)+2);
							facilityHoldingAreas.Add(_child.gameObject);
							loadFacilityTea(((i+1)*100)+2);

							_child = facilityArea[i].transform.Find("isoIconRoot/facility/Done/StorageC");
							Debug.Log(_child);
							_childStorage = _child.GetComponent<HoldingAreaSelectButton>();
							_childStorage.leafID = (((i+1)*100)+3);
							facilityHoldingAreas.Add(_child.gameObject);

							loadFacilityTea(((i+1)*100)+3);

							_child = facilityArea[i].transform.Find("isoIconRoot/facility/Done/button");
							Debug.Log(_child);
							// The blending button gets the same three storage IDs, in the same
							// order as storages A to C.
							BlendingFacility _blendingFacility = _child.GetComponent<BlendingFacility>();
							_blendingFacility.storageIDs[0] = (((i+1)*100)+1);
							_blendingFacility.storageIDs[1] = (((i+1)*100)+2);
							_blendingFacility.storageIDs[2] = (((i+1)*100)+3);



						}
						if(_stringValue.Value == "facility3"){
							_child = facilityArea[i].transform.Find("isoIconRoot/facility");
							var _can = _child.GetComponent<CanvasGroup>();
							_can.interactable = true;
							_can.blocksRaycasts = true;
							_child = facilityArea[i].transform.Find("isoIconRoot/facility/Done/StorageA");
							_childStorage = _child.GetComponent<HoldingAreaSelectButton>();
							_childStorage.leafID = (((i+1)*100)+1);
							facilityHoldingAreas.Add(_child.gameObject);
							loadFacilityTea(((i+1)*100)+1);

							_child = facilityArea[i].transform.Find("isoIconRoot/facility/Done/StorageB");
							_childStorage = _child.GetComponent<HoldingAreaSelectButton>();
							_childStorage.leafID = (((i+1)*100)+2);
							facilityHoldingAreas.Add(_child.gameObject);
							loadFacilityTea(((i+1)*100)+2);

							_child = facilityArea[i].transform.Find("isoIconRoot/facility/Done/StorageC");
							_childStorage = _child.GetComponent<HoldingAreaSelectButton>();
							_childStorage.leafID = (((i+1)*100)+3);
							facilityHoldingAreas.Add(_child.gameObject);
							loadFacilityTea(((i+1)*100)+3);

							_child = facilityArea[i].transform.Find("isoIconRoot/facility/Done/StorageD");
							_childStorage = _child.GetComponent<HoldingAreaSelectButton>();
							_childStorage.leafID = (((i+1)*100)+4);
							facilityHoldingAreas.Add(_child.gameObject);
							loadFacilityTea(((i+1)*100)+4);


						}
				}
			}
			// Stats are refreshed last, after the worker counters have been rebuilt from the
			// facilities.
			StatsRefresh();
        }

		/// <summary>
		/// Fills one facility storage from LeafProperties entry "leafCollection"+ID. It acts on the
		/// storage transform that the caller left in _child and reassigns _child while it works. If
		/// the entry is missing, nothing changes and the storage keeps its default look.
		/// </summary>
		void loadFacilityTea(int ID){
			IDCheck = "leafCollection"+ID.ToString();
				_ok = LeafProperties.EntryExists(leafPropertiesTableName,IDCheck);
				if(_ok){
					_leaf = _child.Find("Leaf");
					full = _child.Find("full").gameObject;
					empty = _child.Find("empty").gameObject;
					_leaf.gameObject.SetActive(true);
					full.SetActive(true);
					empty.SetActive(false);
					// The storage is kept in a local because _child is reused for the kgs and coin
					// lookups below.
					Transform _storage = _child;
					_child = _storage.transform.Find("kgs");
					_text = _child.GetComponent<TextMeshPro>();

					
					_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, IDCheck, "kgs");
					roundedValue= Mathf.Round(_val.Value * 10f) * 0.1f;
					_text.text= roundedValue.ToString() + " kg"; 
					_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, IDCheck, "ready");
					ready = _valB.Value;
					// The coin is set only for a finished lot; for an unfinished lot the coin
					// child is left in whatever state the prefab gave it.
					if(ready){
							_child = _storage.transform.Find("coin");
							_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName,IDCheck,"leafType");
							_coinColor = _child.GetComponent<SpriteRenderer>();
							_coinColor.color = colorcodes[_valI.Value];
							_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName,IDCheck,"quality");
							_child1 = _child.transform.Find("rating");
							_text = _child1.gameObject.GetComponent<TextMeshPro>();
							_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString(); 
							_child.gameObject.SetActive(true);
					}
				}
		}
		/// <summary>
		/// Selects land ID, or clears the land selection when ID is 0. It hides the toolbox and
		/// every holding-area Select marker; facility storage markers are left alone. For ID above
		/// 0 it stores the land, clears the leaf selection, marks the land and refreshes its
		/// panels. For 0 it puts every land panel into its empty state. Both paths then reset the
		/// leaf inspector, sale button, facility and achievement panels.
		/// </summary>
		public void LandSelected(int ID){
                toolBox.SetActive(false);

            for (int j = 0; j <= noOfHoldingArea - 1; j++)
            {
				_child = holdingArea[j].transform.Find("Select");
				_child.gameObject.SetActive(false);
            }

				
			if(ID > 0){
				// Selecting a land clears the leaf selection, so the land and a holding area are
				// never selected together.
				tgsData._currentlySelectedLandID = ID;
				tgsData._currentlySelectedLeafID = 0;
				for (int j = 0; j <= noOfFarmlands-1; j++)
				{
					_child = farmland[j].transform.Find("Select");
					_child.gameObject.SetActive(false);
				}
				_child = farmland[ID-1].transform.Find("Select");
				_child.gameObject.SetActive(true);
					LandRefresh(ID);
					_machineInstall.RefreshMachineInstall(0, 0);           
                // Selecting a land advances the tutorial to step 1, but only while the tutorial is
                // running.
                if (_tutorial.tutInitialized)
                {
                    _tutorial.ProgressTutorial(1);
                }

            }else{
				_landpropertiesloader.landNull();
				_cloneLoader.RefreshCloneLoader(0);
				_plantManage.RefreshPlantManage(0);
				_plucking.RefreshPlucking(0);
                // Mode 1 for the machine installer when nothing is selected, compared with mode 0
                // when a land is selected.
                _machineInstall.RefreshMachineInstall(1, 0);           

            }
			_leafInspector.NoLeafSelected();
			_salesManager.RefreshSaleButton(0);
			_facilityManager.refreshFacility(0);
			_challengeLoader.RefreshAchievements(0);
		}
		/// <summary>
		/// Redraws land ID and chooses which panels allow actions. Unbought land opens the buy
		/// view. Bought land without a farm enables cloning (mode 1). A farm enables plant
		/// treatments above plantTreatableAge and plucking above pluckableDays, and clone mode is 3
		/// at age 1 and 2 otherwise. Example: pluckableDays 30 and age 31 enables plucking and
		/// switches the bar to the plucking tab.
		/// </summary>
		public void LandRefresh(int ID){
			StatsRefresh();
			UpdateLandPopup(ID);
			landID = "land"+ID.ToString();
			farmID = "farm"+ID.ToString();
			if(LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"bought").Value){
				_landpropertiesloader.landManage(ID);
				farmID = "farm"+ID.ToString();
				if(LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"hasFarm").Value){
					plantTreatableAge = GameState.GetData<FloatType>(gameStateTableName,globals,"plantTreatableAge");
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"plantAge");
					float _plantAge = _val.Value;
					if(_val.Value > plantTreatableAge.Value){
						_plantManage.RefreshPlantManage(1);
					}else{
						_plantManage.RefreshPlantManage(0);
					}
					_pluckableDays = GameState.GetData<FloatType>(gameStateTableName,globals,"pluckableDays");
					if(_plantAge > _pluckableDays.Value){
						_plucking.RefreshPlucking(1);
						// The bottom bar follows the state: pluckable crops open the plucking tab
						// and every other case opens the land tab.
						simLPluckButton();
					}else{
						_plucking.RefreshPlucking(0);
						simLandButton();
					}
					if(_plantAge == 1){
						_cloneLoader.RefreshCloneLoader(3);
					}else{
						_cloneLoader.RefreshCloneLoader(2);
					}
				}else{
					_cloneLoader.RefreshCloneLoader(1);
					_plantManage.RefreshPlantManage(0);
					_plucking.RefreshPlucking(0);
					simLandButton();
				}

			}else{
				Debug.Log("landby");
				_landpropertiesloader.landbuy(ID);
				_cloneLoader.RefreshCloneLoader(0);
				_plantManage.RefreshPlantManage(0);
				_plucking.RefreshPlucking(0);
					simLandButton();

			}		

		}

		/// <summary>
		/// Same refresh as LandRefresh, except that for a bought land with a farm it leaves the
		/// plucking panel and the bar tab alone, so the plucking view the call came from stays
		/// open.
		/// </summary>
		public void LandRefreshFromPlucking(int ID){

			StatsRefresh();
			UpdateLandPopup(ID);
			landID = "land"+ID.ToString();
			farmID = "farm"+ID.ToString();
			if(LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"bought").Value){
				_landpropertiesloader.landManage(ID);
				farmID = "farm"+ID.ToString();
				if(LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"hasFarm").Value){
					plantTreatableAge = GameState.GetData<FloatType>(gameStateTableName,globals,"plantTreatableAge");
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"plantAge");
					float _plantAge = _val.Value;
					if(_val.Value > plantTreatableAge.Value){
						_plantManage.RefreshPlantManage(1);

					}else{
						_plantManage.RefreshPlantManage(0);
					}
					
					if(_plantAge == 1){
						_cloneLoader.RefreshCloneLoader(3);
					}else{
						_cloneLoader.RefreshCloneLoader(2);
					}
				}else{
					_cloneLoader.RefreshCloneLoader(1);
					_plantManage.RefreshPlantManage(0);
					simLandButton();
				}

			}else{
				_landpropertiesloader.landbuy(ID);
				_cloneLoader.RefreshCloneLoader(0);
				_plantManage.RefreshPlantManage(0);
					simLandButton();

			}		
			

		}

		void simLandButton(){
			landButton.GetComponent<BarButton>().ButtonClicked();
		}
		void simLPluckButton(){
			pluckingButton.GetComponent<BarButton>().ButtonClicked();
		}
		/// <summary>
		/// Puts the land and plant panels into their busy mode for land ID without redrawing the
		/// map.
		/// </summary>
		public void SetAllPanelsBusyFromPlucking(int ID){
				_landpropertiesloader.landManage(ID);
				_plantManage.RefreshPlantManage(1);
			
		}
		
		/// <summary>
		/// Rebuilds every visual on land ID from the tables: field stage, pest and protection
		/// markers, shade tree, water gauge, busy animations, the callout message, the worker count
		/// and drought handling. Everything is hidden first and then switched on by state, so
		/// calling it again never leaves stale children. It also writes data: high pest stops
		/// plucking, shade tree values 2–3 become 3, and water at or below zero kills the crop.
		/// </summary>
		public void UpdateLandPopup(int ID){
			landID = "land"+ID.ToString();
			BoolType _bought = LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"bought"); 
			_child = farmland[ID-1].transform.Find("FieldA");
			_child.gameObject.SetActive(false);
			_child = farmland[ID-1].transform.Find("FieldB");
			_child.gameObject.SetActive(false);
			_child = farmland[ID-1].transform.Find("FieldC");
			_child.gameObject.SetActive(false);
			_child = farmland[ID-1].transform.Find("callout");
			_child.gameObject.SetActive(false);
			_child = farmland[ID-1].transform.Find("ClonePlantRoot");
			_child.gameObject.SetActive(false);
			_child = farmland[ID-1].transform.Find("TreatmentRoot");
			_child.gameObject.SetActive(false);
			for(int i =0; i < _child.childCount; i++)
       	    {
                _child1 = _child.GetChild(i);
                _child1.gameObject.SetActive(false);
       	    }
			// Clearing the message first matters because farmMessage applies messages in call
			// order after a short delay; whichever message is set last in this method is the one
			// that remains.
			farmMessage(ID-1,"");
			if(_bought.Value){
				_valB = LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"hasFarm");
				if(_valB.Value){
					farmID = "farm"+ID.ToString();
					_pluckableDays = GameState.GetData<FloatType>(gameStateTableName,globals,"pluckableDays");
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"plantAge");
					// The mature flag is set only on bought land with a farm, and it is left
					// unchanged on every other path.
					if(_val.Value > _pluckableDays.Value){
						_child = farmland[ID-1].transform.Find("FieldC");
						_child.gameObject.SetActive(true);
						mature = true;
					}else{
						mature = false;
						if(_val.Value == 1){
							_child = farmland[ID-1].transform.Find("FieldA");
							_child.gameObject.SetActive(true);
						}else{
							_child = farmland[ID-1].transform.Find("FieldB");
							_child.gameObject.SetActive(true);
							_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_358",tgsData.language); 
							_stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName,"UI_359",tgsData.language);
							// The countdown shows pluckableDays-plantAge+1, e.g. pluckableDays 30
							// and age 25 shows 6.
							farmMessage(ID-1,_stringValue.Value+(_pluckableDays.Value-_val.Value+1).ToString()+" "+_stringValue1.Value);
						}
					}
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"pest");
					// Pest above 50 turns plucking off on every refresh. The warning UI_340
					// appears only when FieldP was hidden before, so the same infestation is not
					// reported again.
					if(_val.Value > 50){
						_child = farmland[ID-1].transform.Find("FieldP");
						if(!_child.gameObject.activeSelf){
							_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_340",tgsData.language); 
							warningMessage(_stringValue.Value);
							_child = farmland[ID-1].transform.Find("FieldP");
							_child.gameObject.SetActive(true);
						}
						PlantProperties.SetData(plantPropertiesTableName,farmID,"pluckingActive",new BoolType(false));
					}else{
						_child = farmland[ID-1].transform.Find("FieldP");
						_child.gameObject.SetActive(false);
					}

					
				// Any positive pestProtection shows the Protection marker.
				_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"pestProtection"); 
				if(_val.Value <= 0){
						_child = farmland[ID-1].transform.Find("Protection");
						_child.gameObject.SetActive(false);
					}else{
						_child = farmland[ID-1].transform.Find("Protection");
						_child.gameObject.SetActive(true);
					}
						
				}else{
					_child = farmland[ID-1].transform.Find("FieldP");
					_child.gameObject.SetActive(false);
					_valI = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"treatmendID");
					int _treatmentID = _valI.Value;
					_valI1 = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"busy");
					// Bare land that is busy with land treatment 10 still shows the crop stage
					// from the farm row's plantAge (FieldC when mature, FieldB otherwise) instead
					// of FieldA.
					if(_valI1.Value > 0 && _treatmentID == 10  ){
						farmID = "farm"+ID.ToString();
						_pluckableDays = GameState.GetData<FloatType>(gameStateTableName,globals,"pluckableDays");
						_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"plantAge");
						if(_val.Value > _pluckableDays.Value){
							_child = farmland[ID-1].transform.Find("FieldC");
							_child.gameObject.SetActive(true);
						}else{
							_child = farmland[ID-1].transform.Find("FieldB");
							_child.gameObject.SetActive(true);
						}
					}else{
						_child = farmland[ID-1].transform.Find("FieldA");
						_child.gameObject.SetActive(true);
					}
				}
				_valI = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"shadeTreePlanted");
				_child = farmland[ID-1].transform.Find("ShadeTree");
				// Values 0–1 hide the tree. Values 2 and 3 are stored as 3 and show it. At 4 and
				// above the visibility is left as it was.
				if(_valI.Value < 2){
							_child.gameObject.SetActive(false);
						}
				if(_valI.Value >= 2 && _valI.Value < 4){
					LandProperties.SetData(landPropertiesTableName,landID,"shadeTreePlanted",new IntType(3));
					_child.gameObject.SetActive(true);
				}

				_val = LandProperties.GetData<FloatType>(landPropertiesTableName,landID,"water");
				// The water value is cast to int before dividing, then clamped: 47 gives level 4
				// and sprite waterSprites[5]; 100 gives 10, clamped to 9, and sprite 0.
				int level = (int)_val.Value/10;
				level = Mathf.Clamp(level,0,9);
				_child = farmland[ID-1].transform.Find("WaterLevel");
				_child.GetComponent<SpriteRenderer>().sprite = waterSprites[9-level];
				_child.gameObject.SetActive(true);
		}else{
			_child = farmland[ID-1].transform.Find("WaterLevel");
			_child.gameObject.SetActive(false);
			_child = farmland[ID-1].transform.Find("FieldP");
			_child.gameObject.SetActive(false);
			_child = farmland[ID-1].transform.Find("Protection");
			_child.gameObject.SetActive(false);
		}
			_child = farmland[ID-1].transform.Find("PluckerRoot");
				_child.gameObject.SetActive(false);
				for(int i =0; i < _child.childCount; i++)
				{
					_child1 = _child.GetChild(i);
					_child1.gameObject.SetActive(false);
				}
				
			landID = "land"+ID.ToString();
			farmID = "farm"+ID.ToString();
			_valI = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"busy");
			_valI1 = PlantProperties.GetData<IntType>(plantPropertiesTableName,farmID,"busy");
			int _plantBusy = _valI1.Value;
			int _landBusy = _valI.Value;
						_landselectButton = farmland[ID-1].GetComponent<LandSelectButton>();
						// Scheduled-animation references are cleared before the busy checks below
						// set them again, so LandSelectButton never keeps an animation that is no
						// longer shown.
						_landselectButton.pluckingScheduled = null;
						_landselectButton.treatmentScheduled = null;
						_landselectButton.clonePlantingScheduled = null;
			// Land busy counts are displayed as UI_360 + count + UI_361. The animation child is
			// chosen by the treatment's animID, with a "Young" variant unless the crop is past
			// pluckableDays.
			if(_landBusy>0){
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_360",tgsData.language); 
				_stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName,"UI_361",tgsData.language); 
				farmMessage(ID-1,_stringValue.Value+_landBusy.ToString()+_stringValue1.Value);
				_child = farmland[ID-1].transform.Find("TreatmentRoot");
				_child.gameObject.SetActive(true);
				_valI = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"treatmendID");
				_valI1 = LandManagement.GetData<IntType>(landManageTableName,"treatment"+(_valI.Value).ToString(),"animID");
				_valB = LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"hasFarm");
				if(_valB.Value){
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"plantAge");
					if(_val.Value > _pluckableDays.Value){
						_child1 = _child.transform.Find("TreatmentAnim"+(_valI1.Value).ToString());
					}else{
					_child1 = _child.transform.Find("TreatmentAnimYoung"+(_valI1.Value).ToString());
					}
				}else{
					_child1 = _child.transform.Find("TreatmentAnimYoung"+(_valI1.Value).ToString());
				}

				_child1.gameObject.SetActive(true);
						_landselectButton = farmland[ID-1].GetComponent<LandSelectButton>();
						_landselectButton.treatmentScheduled = _child1.gameObject;
			}


			// Plant busy work runs after the land block, so its message and treatment animation
			// replace those of a land treatment when both are active.
			if(_plantBusy>0){
				_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"plantAge");
				// At plant age 1 the busy state is the clone planting, which gets its own
				// animation.
				if(_val.Value == 1){
					_child = farmland[ID-1].transform.Find("ClonePlantRoot");
					_child.gameObject.SetActive(true);

					_child1 = _child.transform.Find("ClonePlanting");

					_landselectButton = farmland[ID-1].GetComponent<LandSelectButton>();
					_landselectButton.clonePlantingScheduled = _child1.gameObject;

				}
				_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName,farmID,"treatmendID");
				// A positive plant treatment shows UI_362 + busy count + UI_363 and the animation
				// given by the treatment's animID in PlantManagement.
				if(_valI.Value > 0){
					_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_362",tgsData.language); 
					_stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName,"UI_363",tgsData.language);
					farmMessage(ID-1,_stringValue.Value+_plantBusy.ToString()+_stringValue1.Value);
					_child = farmland[ID-1].transform.Find("TreatmentRoot");
					_child.gameObject.SetActive(true);
					_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName,farmID,"treatmendID");
					_valI1 = PlantManagement.GetData<IntType>(plantManageTableName,"ptreatment"+(_valI.Value).ToString(),"animID"); 
					_child1 = _child.transform.Find("TreatmentAnim"+(_valI1.Value).ToString());
					_child1.gameObject.SetActive(true);
						_landselectButton = farmland[ID-1].GetComponent<LandSelectButton>();
						_landselectButton.treatmentScheduled = _child1.gameObject;
				}else{

					_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName,farmID,"pluckingActive");
					if(_valB.Value){
						_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName,farmID,"rest");
						if(_valB.Value){
							_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName,farmID,"restDaysCounter");
							_valI1 = PlantProperties.GetData<IntType>(plantPropertiesTableName,farmID,"restDays");
							// During rest the remaining count is restDays-restDaysCounter+1, and
							// the message adds one more. For example, restDays 5 and counter 2
							// gives 4, shown as 5.
							int _remainingDays = (_valI1.Value - _valI.Value) + 1;
							_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_364",tgsData.language); 
							_stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName,"UI_365",tgsData.language);
							farmMessage(ID-1,_stringValue.Value+(_remainingDays+1).ToString()+_stringValue1.Value);
						}else{
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_366",tgsData.language); 
						farmMessage(ID-1,_stringValue.Value); 
						_child = farmland[ID-1].transform.Find("PluckerRoot");
						_child.gameObject.SetActive(true);
						// The active plucker animation child is chosen by pluckInstrumentID, e.g.
						// instrument 2 shows PluckingAnim2.
						_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName,farmID,"pluckInstrumentID");
						_child1 = _child.transform.Find("PluckingAnim"+(_valI.Value).ToString());
						_child1.gameObject.SetActive(true);

						_landselectButton = farmland[ID-1].GetComponent<LandSelectButton>();
						_landselectButton.pluckingScheduled = _child1.gameObject;
						}
					}else{
						_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName,farmID,"plantAge");
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_367",tgsData.language); 
						if(_val.Value <= 0){
							farmMessage(ID-1,_stringValue.Value);
						}
					}	
				}
				
			}
			
			_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName,farmID,"busy");
			// The callout starts at "0" workers. A busy plant shows the workerReq of its pluck
			// instrument or plant treatment, or "1" if it has neither.
			int _busy = _valI.Value; // get worker number required per land
			_child = farmland[ID-1].transform.Find("callout/workerText");
			TextMeshPro _workerText = _child.GetComponent<TextMeshPro>(); 
			_workerText.text = "0";
			if(_busy > 0){
							_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName,farmID,"pluckingActive");
							if(_valB.Value){
								_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName,farmID,"pluckInstrumentID");
								string _pluckTypeName = "pluckInstrument"+(_valI.Value).ToString();
								_valI = PluckingManagement.GetData<IntType>(pluckingTableName,_pluckTypeName,"workerReq"); 
								workerReq = _valI.Value;
								_workerText.text = workerReq.ToString();
							}else{
								_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName,farmID,"treatmendID");
								if(_valI.Value > 0){
									string _plantTreatmentName = "ptreatment"+(_valI.Value).ToString();
									_valI = PlantManagement.GetData<IntType>(plantManageTableName,_plantTreatmentName,"workerReq"); 
									workerReq = _valI.Value;
									_workerText.text = workerReq.ToString();
								}else{
									_workerText.text = "1";
								}
							}
			}
			// A running land treatment's workerReq is written after the plant value and replaces
			// it.
			_valI = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"busy");
			if(_valI.Value>0){
				_valI = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"treatmendID");
				if(_valI.Value > 0){
					string _landTreatmentName = "treatment"+(_valI.Value).ToString();
					_valI = LandManagement.GetData<IntType>(landManageTableName,_landTreatmentName,"workerReq"); 
					workerReq = _valI.Value;
					_workerText.text = workerReq.ToString();
				}
			}

			//water shortage? here
			// -------------------------------------------------------------
			_valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "hasFarm");
			bool _farm = _valB.Value;
			_val = LandProperties.GetData<FloatType>(landPropertiesTableName,landID,"water");
			_child = farmland[ID-1].transform.Find("WaterWarning");
			// Only farmed land below 10 water is handled. At 0 or less the crop is removed:
			// hasFarm becomes false, plucking stops, the plant's compound values are copied back
			// onto the land row, and the visuals return to FieldA.
			if(_val.Value <= 10f && _farm){
				
				if(_val.Value <= 0){
					_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_341",tgsData.language);
					warningMessage(_stringValue.Value);
					LandProperties.SetData(landPropertiesTableName, landID, "hasFarm", new BoolType(false));
					PlantProperties.SetData(plantPropertiesTableName,farmID,"pluckingActive", new BoolType(false));
					for(int i =0;i<compoundNames.Length;i++){
						_val =  PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID,compoundNames[i]);
						LandProperties.SetData(landPropertiesTableName, landID,compoundNames[i],new FloatType(_val.Value));
					}
					_child = farmland[ID-1].transform.Find("FieldA");
					_child.gameObject.SetActive(true);
					_child = farmland[ID-1].transform.Find("FieldB");
					_child.gameObject.SetActive(false);
					_child = farmland[ID-1].transform.Find("FieldC");
					_child.gameObject.SetActive(false);
					_child = farmland[ID-1].transform.Find("callout");
					_child.gameObject.SetActive(false);
					_child = farmland[ID-1].transform.Find("ClonePlantRoot");
					_child.gameObject.SetActive(false);
					_child = farmland[ID-1].transform.Find("TreatmentRoot");
					_child.gameObject.SetActive(false);
					_child = farmland[ID-1].transform.Find("WaterWarning");
					_child.gameObject.SetActive(false);
					_child = farmland[ID-1].transform.Find("FieldP");
					_child.gameObject.SetActive(false);


				}else{
					_child = farmland[ID-1].transform.Find("WaterWarning");
					// The UI_342 low-water warning repeats only when the warning icon was hidden
					// before, or when DayProgress reports the start of a day.
					if(!_child.gameObject.activeSelf || _dayProgress._initDay){
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_342",tgsData.language); 
						warningMessage(_stringValue.Value);
						_child = farmland[ID-1].transform.Find("WaterWarning");
						_child.gameObject.SetActive(true);
					}
				}
			}else{
				_child = farmland[ID-1].transform.Find("WaterWarning");
				_child.gameObject.SetActive(false);
			}	
		}

		/// <summary>
		/// Draws the construction state of facility slot ID. Counters in 0..499 mean work is in
		/// progress, and the callout then shows counter+1 (3 shows 4) together with the facility's
		/// workersReq. A deconstruction counter in range replaces the construction callout. The
		/// WIP/DWIP markers are cleared once work ends and then decide whether the Done, WIP or
		/// DWIP child is visible.
		/// </summary>
		public void UpdateFacilityPopup(int ID){
			// cosntruction area update here
			string slot = "facilitySlot"+ID.ToString();
            _valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName,slot, "constructing");
            _valB = FacilitySlots.GetData<BoolType>(facilitySlotsTableName,slot, "hasFacility");
			bool _hasFacility = _valB.Value;
			int _constructIn = _valI.Value;
            FacilitySelectButton selectButton = facilityArea[ID-1].GetComponent<FacilitySelectButton>();
            if(_valB.Value && _valI.Value >= 0 && _valI.Value <500){ //if facility exists but not completed yet, build here
                 _child = facilityArea[ID-1].transform.Find("callout"); 
                 _child.gameObject.SetActive(true);
                 _child1 = _child.transform.Find("calloutText"); 
                 TextMeshPro _text = _child1.GetComponent<TextMeshPro>();
				 _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_368",tgsData.language); 
				 _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName,"UI_369",tgsData.language); 
                 _text.text = _stringValue.Value+(_valI.Value+1).ToString()+_stringValue1.Value;
                 _child1 = _child.transform.Find("workerText"); 
                 _text = _child1.GetComponent<TextMeshPro>();

                 _stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName,slot, "facilityID");
                 _valI = Facility.GetData<IntType>(facilityTableName,_stringValue.Value,"workersReq");
                 _text.text = _valI.Value.ToString();
            }else{
                 _child = facilityArea[ID-1].transform.Find("callout"); 
                 _child.gameObject.SetActive(false);
                 // Clearing the WIP marker here lets the Done stage appear below once construction
                 // has ended.
                 selectButton.facilityWIP = null;
            } 




            _valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName,slot, "deconstructing");
			int _deconstructIn = _valI.Value;
            if(_valI.Value >= 0 && _valI.Value <500){
                 _child = facilityArea[ID-1].transform.Find("callout"); 
                 _child.gameObject.SetActive(true);
                 _child1 = _child.transform.Find("calloutText"); 
                 TextMeshPro _text = _child1.GetComponent<TextMeshPro>();
				 _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_370",tgsData.language); 
				 _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName,"UI_371",tgsData.language); 
                 _text.text = _stringValue.Value+(_valI.Value+1).ToString()+_stringValue1.Value;
                 _child1 = _child.transform.Find("workerText"); 
                 _text = _child1.GetComponent<TextMeshPro>();

                 _stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName,slot, "facilityID");
                 _valI = Facility.GetData<IntType>(facilityTableName,_stringValue.Value,"workersReq");
                 _text.text = _valI.Value.ToString();
            }else{
				_valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName,slot, "constructing");
				// The callout is hidden only when construction is also finished, so a slot still
				// under construction keeps its construction callout.
				if(_valI.Value < 0){
					 _child = facilityArea[ID-1].transform.Find("callout"); 
					 _child.gameObject.SetActive(false);
					 selectButton.facilityDWIP = null; 
				}
            }
			
			if(_hasFacility){
				// With neither marker set the facility is complete, and only its Done child is
				// shown.
				if(selectButton.facilityWIP == null && selectButton.facilityDWIP == null){
					_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/Done");
					_child1.gameObject.SetActive(true);
					_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/WIP");
					_child1.gameObject.SetActive(false);
					_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/DWIP");
					_child1.gameObject.SetActive(false);
				}else{
					if(selectButton.facilityWIP != null){
						if(_constructIn >= 0){
							_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/WIP");
							_child1.gameObject.SetActive(true);
							_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/Done");
							_child1.gameObject.SetActive(false);
							_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/DWIP");
							_child1.gameObject.SetActive(false);
						}else{
							_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/WIP");
							_child1.gameObject.SetActive(false);
						}
					}
					if(selectButton.facilityDWIP != null){
						if(_deconstructIn < 500){
							_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/DWIP");
							_child1.gameObject.SetActive(true);
							_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/Done");
							_child1.gameObject.SetActive(false);
							_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/WIP");
							_child1.gameObject.SetActive(false);
						}else{
							_child1 = facilityArea[ID-1].transform.Find("isoIconRoot/facility/DWIP");
							_child1.gameObject.SetActive(false);
						}
					}
				}
			}
		}
		/// <summary>
		/// Selects holding area or storage ID; factoryID is the machine slot for a factory area. It
		/// first clears the land selection, so LandSelected(0) must run before the new leaf ID is
		/// stored. Factory areas with a machine show the toolbox and machine mode 2, and a finished
		/// lot enables selling. Factory areas without a machine show the install view (mode 1).
		/// Facility storages (ID over 100) enable selling when their lot is ready.
		/// </summary>
		public void HoldingAreaSelected(int ID, bool _isfactory, int factoryID){
			_facilityManager.refreshFacility(0);

            for (int j = 0; j <= noOfFarmlands - 1; j++)
            {
				_child = farmland[j].transform.Find("Select");
				_child.gameObject.SetActive(false);
            }
			LandSelected(0);
			if(ID > 0){
				tgsData._currentlySelectedLeafID = ID;

				if(tgsData._currentlySelectedLeafID > 0){
					// The store panel is told about the new selection only after the leaf ID has
					// been set.
					_storeLoader.teaSelected();
					_storeLoader.checkBeforeSelect();
				}
				for (int j = 0; j <= noOfHoldingArea-1; j++){
					_child = holdingArea[j].transform.Find("Select");
					_child.gameObject.SetActive(false);
				}
				foreach (GameObject facilityHoldingArea in facilityHoldingAreas)
				{
					_child = facilityHoldingArea.transform.Find("Select");
					_child.gameObject.SetActive(false);
				}
				// IDs up to noOfHoldingArea index the holdingArea array. Larger IDs are facility
				// storages, found by matching their leafID.
				if(ID <= noOfHoldingArea){
					_child = holdingArea[ID-1].transform.Find("Select");
					_child.gameObject.SetActive(true);
				} else {
					foreach (GameObject facilityHoldingArea in facilityHoldingAreas)
					{
						_childStorage = facilityHoldingArea.GetComponent<HoldingAreaSelectButton>();
						if(_childStorage.leafID == ID){
							_child = facilityHoldingArea.transform.Find("Select");
							_child.gameObject.SetActive(true);
						}
					}
				}
					tgsData._currentlySelectedLandID = 0;
					_leafInspector.LeafSelected(ID);
				string slot = "slot"+factoryID.ToString();
				tgsData._currentlySelectedFactoryID = factoryID;
				if(_isfactory){
					_valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, slot, "hasMachine");
					if(_valB.Value){
						// The toolbox moves to the selected factory area, which is at
						// holdingArea[ID-1] because factory area IDs are slot+10.
						toolBox.transform.position = holdingArea[ID-1].transform.position;
						toolBox.SetActive(true);
						_machineInstall.RefreshMachineInstall(2, factoryID); 
						_stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, slot, "leafCollectionID");
						string _leafID = _stringValue.Value;
						if(!_leafID.Contains("leafCollection0")){
							
							if(_tutorial.tutInitialized)
        					{
            					_tutorial.ProgressTutorial(4);
        					}
							newID = "leafCollection"+((tgsData._currentlySelectedLeafID)).ToString();
							
							if(LeafProperties.EntryExists(leafPropertiesTableName,newID)){
								_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName,newID,"ready");
								if(_valB.Value){
									_challengeLoader.RefreshAchievements(1);
									_salesManager.RefreshSaleButton(1);
								}else{
									_challengeLoader.RefreshAchievements(0);
									_salesManager.RefreshSaleButton(0);
								}
							}
						}
					}else{
					toolBox.SetActive(false);
						if(_tutorial.tutInitialized)
        				{
            				_tutorial.ProgressTutorial(3);
        				}
						_machineInstall.RefreshMachineInstall(1, factoryID); 
					}
				}else{
					// Leaf IDs over 100 are facility storages. The sale button and achievements
					// follow the lot's ready flag; lower IDs leave them as LandSelected(0) set
					// them.
					if(tgsData._currentlySelectedLeafID > 100){
						toolBox.SetActive(false);
						newID = "leafCollection"+(tgsData._currentlySelectedLeafID).ToString();
						if(LeafProperties.EntryExists(leafPropertiesTableName,newID)){
								_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName,newID,"ready");
								if(_valB.Value){
									_challengeLoader.RefreshAchievements(1);
									_salesManager.RefreshSaleButton(1);
								}else{
									_challengeLoader.RefreshAchievements(0);
									_salesManager.RefreshSaleButton(0);
								}
						}
					}
				toolBox.SetActive(false);
					_machineInstall.RefreshMachineInstall(0, 0);
				}
				
			}
		}
		/// <summary>
		/// Slider handler. It treats the slider value as a percentage of the selected lot and
		/// stores that share in dropKgs. Example: a lot of 12.5 kg at slider 40 shows "40%" and
		/// "5/12.5 kg" and sets dropKgs to 5.
		/// </summary>
		public void WeightsliderChanged()
        {
            if (tgsData._currentlySelectedLeafID > 0)
            {
                wt = _weightSlider.value;
                
                _showPercentage.text = Mathf.Round(wt).ToString() + "%";
                oldID = "leafCollection" + tgsData._currentlySelectedLeafID.ToString();
                if (LeafProperties.EntryExists(leafPropertiesTableName, oldID))
                {
                    _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "kgs");
                    wt1 = _val.Value;
                    pickedKgs = wt1;
                    pickedKgsPerc = (wt / 100) * wt1;
                    double _a = System.Math.Round((double)pickedKgsPerc, 1);
                    double _b = System.Math.Round((double)pickedKgs, 1);
                    _showKgs.text = _a.ToString() + "/" + _b.ToString() + " kg";
                    dropKgs = (wt / 100) * wt1;
                }
            }
            
        }
        /// <summary>
        /// Typed-input handler. It parses kilograms (an empty field counts as 0), clamps them to
        /// 0..lot weight, stores them in dropKgs and moves the slider without triggering its
        /// handler. Example: lot 20, input "5" gives 100/(20/5) = 25%. Input 0 gives 20/0 =
        /// infinity, so the percentage comes out as 0.
        /// </summary>
        public void WeightSliderInputChanged()
        {
            if (tgsData._currentlySelectedLeafID > 0)
            {
                oldID = "leafCollection" + tgsData._currentlySelectedLeafID.ToString();
                if (LeafProperties.EntryExists(leafPropertiesTableName, oldID))
                {
                    _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "kgs");
                    wt1 = _val.Value;

                    if (_weightInput.text.Length > 0)
                    {
                        // If parsing fails, TryParse leaves wt2 at 0, and the clamp below keeps it
                        // there.
                        float.TryParse(_weightInput.text, out wt2);
                    }
                    else
                    {
                        wt2 = 0f;
                    }
                    wt2 = Mathf.Clamp(wt2, 0f, wt1);
                    
                    dropKgs = wt2;
                        pickedKgs = wt1;
                        pickedKgsPerc = 100 / (wt1 / wt2);
                        double _a = System.Math.Round((double)wt2, 1);
                        double _b = System.Math.Round((double)pickedKgs, 1);
                        _showKgs.text = _a.ToString() + "/" + _b.ToString() + " kg";
                        _showPercentage.text = (Mathf.Round(pickedKgsPerc * 10f) * 0.1f).ToString() + "%";
                        _weightSlider.SetValueWithoutNotify(100 / (wt1 / wt2));
                }
            }
            
        }
        /// <summary>
        /// Opens the weight slider for the selected lot. snap is the preferred amount, such as a
        /// machine capacity or an order size: the slider starts at snap as a percentage of the lot,
        /// and snap 0 starts at 100%. It then calls WeightsliderChanged, so dropKgs starts at that
        /// amount. Example: capacity 10 and a 40 kg lot start at 25%, giving 10 kg.
        /// </summary>
        void WeightSliderViz(float snap)
        {
			// Set before the checks, so Escape handling in Update is armed even when no lot is
			// selected.
			_wtSlider = true;
            if (tgsData._currentlySelectedLeafID > 0)
            {

                oldID = "leafCollection" + tgsData._currentlySelectedLeafID.ToString();
                if (LeafProperties.EntryExists(leafPropertiesTableName, oldID))
                {
                    _weightSliderPanel.blocksRaycasts = true;
                    _weightSliderPanel.alpha = 1f;
                    _weightSliderPanel.interactable = true;
                    _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "kgs");
                    double _dbl = System.Math.Round((double)_val.Value, 1);
                    pickedKgs = _val.Value;
                    double _dbl1 = System.Math.Round((double)snap, 1);
                    _showKgs.text = _dbl1.ToString() +"/" + _dbl.ToString() + " kg";
                    if (snap > 0)
                    {
                        snap = snap / (pickedKgs);
                        _weightSlider.SetValueWithoutNotify(snap * 100);
                    }
                    else
                    {
                        snap = pickedKgs;
                        _weightSlider.SetValueWithoutNotify(100f);
                    }
                    _showPercentage.text = "0%";
                    _weightInput.text = "";
                    dropKgs = 0f;
                    WeightsliderChanged();
                }
            }
        }
        /// <summary>
        /// Hides the slider and makes it ignore clicks. Escape and the confirm button both come
        /// here.
        /// </summary>
        void WeightSliderNoViz()
        {
			_wtSlider = false;
            _weightSliderPanel.blocksRaycasts = false;
            _weightSliderPanel.alpha = 0f;
            _weightSliderPanel.interactable = false;

        }
		/// <summary>
		/// True while the weight slider is treated as open, which is what lets Escape close it.
		/// </summary>
		bool _wtSlider;
		void Update(){
			if(_wtSlider){
			if(Input.GetKeyDown(KeyCode.Escape)){
                WeightSliderNoViz();
            }
			}
		}
		/// <summary>
		/// First step of a drag-and-drop transfer. Valid targets are saved in the drop fields and
		/// the slider is opened, so nothing moves until HoldingAreaTransferDropButtonPressed runs.
		/// A factory target must have a machine and be empty. An order (factoryID 0, _isfactory
		/// true) opens with the order's kgs. A facility storage must be empty and opens at the full
		/// lot. machine1 refuses lots while the interpolated season rain is above zero.
		/// </summary>
		public void HoldingAreaTransferDrop(int ID, bool _isfactory, int factoryID, int type){
                if (ID > 0)
                {
                    if (factoryID > 0)
                    {
                        string slot = "slot" + factoryID.ToString();
                        _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, slot, "machineID");
                        _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "rain");
                        if(_stringValue.Value.Equals("machine1")){
                            if(_val.Value > 0){
                                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_343", tgsData.language);
                                warningMessage(_stringValue.Value);
                                return;
                            }
                        }
                        _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, slot, "hasMachine");
                        if (_valB.Value)
                        {
                            if (tgsData._currentlySelectedFactoryID > 0)
                            {

                                // The countdown of the currently selected factory slot is reset as
                                // soon as a drop onto another factory is attempted. Its label is
                                // found at array index slot+9.
                                _valI = FactorySlots.GetData<IntType>(factorySlotsTableName, "slot" + tgsData._currentlySelectedFactoryID.ToString(), "timerSettings");
                                FactorySlots.SetData(factorySlotsTableName, "slot" + tgsData._currentlySelectedFactoryID.ToString(), "timeLeft", new IntType(_valI.Value));
                                Debug.Log("time reset" + (tgsData._currentlySelectedFactoryID - 1 + 10).ToString());
                                _child = holdingArea[tgsData._currentlySelectedFactoryID - 1 + 10].transform.Find("time");
                                if (_child != null)
                                {
                                    _child.gameObject.GetComponent<TextMeshPro>().text = _valI.Value.ToString();
                                }
                            }
                        }

                        _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, slot, "leafCollectionID");
                        entryName = _stringValue.Value;
                        // _valB here still holds the target's hasMachine value, because the timer
                        // block above does not touch it.
                        if (_valB.Value && entryName.Contains("leafCollection0"))
                        {
                                    dropID = ID;
                                    dropIsfactory = _isfactory;
                                    dropFactoryID = factoryID;
                                _stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, slot, "machineID");
                                _valI = Machine.GetData<IntType>(machineTableName, _stringValue.Value, "capacity");
                                WeightSliderViz(_valI.Value);
                                return;
                        }
                    }
                    else
                    { 
                    if(_isfactory) // from order
                    {
                        dropID = ID;
                        dropIsfactory = _isfactory;
                        dropFactoryID = factoryID;
                        index = 0;
                        // The order is found by its ID. If none matches, index stays 0 and the
                        // first order is used; if several match, the last one wins.
                        for (int i = 0; i < _orderGenerator.orderCache.Count; i++)
                        {
                            OrderButton _apOrder = _orderGenerator.orderCache[i].GetComponent<OrderButton>();
                            if (_apOrder.ID == ID)
                            {
                                index = i;
                            }
                        }
                        OrderButton _aOrder = _orderGenerator.orderCache[index].GetComponent<OrderButton>();
                        WeightSliderViz(_aOrder.kgs);
                        return;
                    }
                    Debug.Log("Dropped on facility storage");
                    if (!LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + ID.ToString()))
                    {
                        dropID = ID;
                        dropIsfactory = _isfactory;
                        dropFactoryID = factoryID;
                        Debug.Log("AAA" + dropID.ToString());
                        WeightSliderViz(0f);
                    }
                    }
                }
		}
		/// <summary>
		/// Confirms the transfer saved by HoldingAreaTransferDrop using dropKgs. There are three
		/// branches. A factory slot accepts up to the machine's capacity, then moves the whole lot
		/// or splits it. An order must match tea type and be ready, and delivering it subtracts the
		/// weight and pays. A facility storage takes the lot with no capacity limit. The leaf
		/// inspector is then pointed at the drop target ID.
		/// </summary>
		public void HoldingAreaTransferDropButtonPressed(){
			WeightSliderNoViz();
			int ID = dropID;
			bool _isfactory = dropIsfactory;
			int factoryID = dropFactoryID;
			string slot = "";
			string _fromSlot = "";
			// Clearing the land selection first resets the shared panels before the transfer
			// redraws the holding areas.
			LandSelected(0);
			if (ID > 0)
			{
				if (factoryID > 0)
				{
					if (!LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + ID.ToString()))
					{
						if (_isfactory)
						{
							slot = "slot" + factoryID.ToString();
							_valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, slot, "hasMachine");
							if (_valB.Value)
							{
								picked = false;
								_transferfromLeafID = tgsData._currentlySelectedLeafID;
								tgsData._currentlySelectedLeafID = ID;
								oldID = "leafCollection" + _transferfromLeafID.ToString();
								newID = "leafCollection" + ID.ToString();
								_ok = LeafProperties.EntryExists(leafPropertiesTableName, oldID);
								// Only kilograms are compared with capacity, and the fraction is
								// dropped first: 10.7 kg passes a capacity of 10.
								if (_ok && dropKgs > 0)
								{
									_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "kgs");
									oldKgs = _val.Value;
									remainingKgs = _val.Value - dropKgs;
									_stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, slot, "machineID");
									_valI = Machine.GetData<IntType>(machineTableName, _stringValue.Value, "capacity");
									if (Mathf.Floor(dropKgs) <= _valI.Value)
									{
										// Taking at least the lot's full weight moves the whole
										// entry. The source entry is registered under the target
										// ID, removed, and marked as in a factory, and the slot
										// that held the source is reset to "leafCollection0".
										if (dropKgs >= _val.Value)
										{
											_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, oldID, "ready");
											ready = _valB.Value;
											_stringValue = LeafProperties.GetData<StringType>(leafPropertiesTableName, oldID, "factoryID");
											_fromSlot = _stringValue.Value;
											LeafProperties.RegisterToDatabase(LeafProperties, leafPropertiesTableName, oldID, newID);
											LeafProperties.RemoveEntry(leafPropertiesTableName, oldID);
											Debug.Log("RemoveEntry" + oldID);
											LeafProperties.SetData(leafPropertiesTableName, newID, "factory", new BoolType(true));
											LeafProperties.SetData(leafPropertiesTableName, newID, "factoryID", new StringType(slot));
											FactorySlots.SetData(factorySlotsTableName, slot, "leafCollectionID", new StringType(newID));
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "leafDestruction");
											float _destruction = _val.Value;
											// Each full move into a machine adds 0.01 to
											// leafDestruction, capped at 1: 0.995 becomes 1.
											_destruction += 0.01f;
											_destruction = Mathf.Clamp(_destruction, 0f, 1f);
											LeafProperties.SetData(leafPropertiesTableName, newID, "leafDestruction", new FloatType(_destruction));
											FactorySlots.SetData(factorySlotsTableName, _fromSlot, "leafCollectionID", new StringType("leafCollection0"));
											Debug.Log("transferred to" + ID.ToString());
											for (int k = 0; k <= noOfHoldingArea - 1; k++)
											{
												_child = holdingArea[k].transform.Find("Select");
												_child.gameObject.SetActive(false);
											}
											_child = holdingArea[ID - 1].transform.Find("Select");
											_child.gameObject.SetActive(true);
											_child = holdingArea[ID - 1].transform.Find("Leaf");
											_child.gameObject.SetActive(true);
											_child = holdingArea[ID - 1].transform.Find("kgs");
											_text = _child.GetComponent<TextMeshPro>();
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "kgs");
											valR = System.Math.Round((double)_val.Value, 1);
											_text.text = valR.ToString() + " kg";
											_valI = FactorySlots.GetData<IntType>(factorySlotsTableName, slot, "timerSettings");
											FactorySlots.SetData(factorySlotsTableName, slot, "timeLeft", new IntType(_valI.Value));
											_child = holdingArea[ID - 1].transform.Find("time");
											if (_child != null)
											{
												_child.gameObject.GetComponent<TextMeshPro>().text = _valI.Value.ToString();
											}
											Debug.Log("noOfHoldingArea from" + noOfHoldingArea.ToString());
											// A source ID up to noOfHoldingArea is a holding area
											// and is found by index; otherwise it is a facility
											// storage found by leafID. Either way the source is
											// drawn as empty and its four 15-entry tea lists move
											// to the target and are zeroed.
											if (_transferfromLeafID <= noOfHoldingArea)
											{
												if (ready)
												{
													_child = holdingArea[ID - 1].transform.Find("coin");
													_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, newID, "leafType");
													_coinColor = _child.GetComponent<SpriteRenderer>();
													_coinColor.color = colorcodes[_valI.Value];
													_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "quality");
													_child1 = _child.transform.Find("rating");
													_text = _child1.gameObject.GetComponent<TextMeshPro>();
													_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
													_child.gameObject.SetActive(true);

													_child = holdingArea[_transferfromLeafID - 1].transform.Find("coin");
													_child.gameObject.SetActive(false);
												}
												Debug.Log("transferred from" + _transferfromLeafID.ToString());
												_child = holdingArea[_transferfromLeafID - 1].transform.Find("kgs");
												_text = _child.GetComponent<TextMeshPro>();
												_text.text = "0 kg";
												_child = holdingArea[_transferfromLeafID - 1].transform.Find("Leaf");
												_child.gameObject.SetActive(false);
												_child1 = holdingArea[_transferfromLeafID - 1].transform.Find("empty");
												if (_child1)
												{
													_child1.gameObject.SetActive(true);
													_child1 = holdingArea[_transferfromLeafID - 1].transform.Find("full");
													_child1.gameObject.SetActive(false);
												}
												_child = holdingArea[_transferfromLeafID - 1].transform.Find("isoIconRoot/machine");
												if (_child != null)
												{
													Animator _anim = _child.GetComponent<Animator>();
													_anim.SetTrigger("idle");
												}
												for (int j = 0; j < 15; j++)
												{
													_holdingArea = holdingArea[_transferfromLeafID - 1].GetComponent<HoldingAreaSelectButton>();
													_holdingArea1 = holdingArea[ID - 1].GetComponent<HoldingAreaSelectButton>();
													_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
													_holdingArea.whiteList[j] = 0;
													_holdingArea1.greenList[j] = _holdingArea.greenList[j];
													_holdingArea.greenList[j] = 0;
													_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
													_holdingArea.oolongList[j] = 0;
													_holdingArea1.blackList[j] = _holdingArea.blackList[j];
													_holdingArea.blackList[j] = 0;
												}
											}
											else
											{
												for (int k = 0; k < facilityHoldingAreas.Count; k++)
												{
													_childStorage = facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>();
													if (_childStorage.leafID == _transferfromLeafID)
													{
														_child1 = facilityHoldingAreas[k].transform.Find("kgs");
														_text = _child1.GetComponent<TextMeshPro>();
														_text.text = "0 kg";
														index = k;
														for (int j = 0; j < 15; j++)
														{
															_holdingArea = facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>();
															_holdingArea1 = holdingArea[ID - 1].GetComponent<HoldingAreaSelectButton>();
															_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
															_holdingArea.whiteList[j] = 0;
															_holdingArea1.greenList[j] = _holdingArea.greenList[j];
															_holdingArea.greenList[j] = 0;
															_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
															_holdingArea.oolongList[j] = 0;
															_holdingArea1.blackList[j] = _holdingArea.blackList[j];
															_holdingArea.blackList[j] = 0;
														}
													}
												}
												if (ready)
												{
													_child = holdingArea[ID - 1].transform.Find("coin");
													_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, newID, "leafType");
													_coinColor = _child.GetComponent<SpriteRenderer>();
													_coinColor.color = colorcodes[_valI.Value];
													_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "quality");
													_child1 = _child.transform.Find("rating");
													_text = _child1.gameObject.GetComponent<TextMeshPro>();
													_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
													_child.gameObject.SetActive(true);

													_child = facilityHoldingAreas[index].transform.Find("coin");
													_child.gameObject.SetActive(false);
												}
												_child1 = facilityHoldingAreas[index].transform.Find("empty");
												if (_child1)
												{
													_child1.gameObject.SetActive(true);
													_child1 = facilityHoldingAreas[index].transform.Find("full");
													_child1.gameObject.SetActive(false);
												}
											}
											_child = holdingArea[ID - 1].transform.Find("isoIconRoot/machine");
											if (_child != null)
											{
												_holdingArea = holdingArea[ID - 1].GetComponent<HoldingAreaSelectButton>();
												Animator _anim = _child.GetComponent<Animator>();
												// A machine that is already running goes to
												// "standby"; otherwise the newly filled machine
												// shows "full".
												if (_holdingArea.machineOn)
												{
													_anim.SetTrigger("standby");
												}
												else
												{
													_anim.SetTrigger("full");
												}
											}
											_machineInstall.RefreshMachineInstall(2, factoryID);
											if (_tutorial.tutInitialized)
											{
												_tutorial.ProgressTutorial(4);
											}
										}
										else
										{
											_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, oldID, "ready");
											ready = _valB.Value;
											_stringValue = LeafProperties.GetData<StringType>(leafPropertiesTableName, oldID, "factoryID");
											_fromSlot = _stringValue.Value;
											// A partial drop creates the target entry from the
											// source and then splits the weights. The source keeps
											// remainingKgs and the target gets dropKgs. For each
											// leaf part the source keeps part/oldKgs*remainingKgs
											// and the target gets the rest. Example: oldKgs 20 and
											// dropKgs 5 leave 15, so a bud value of 8 splits into
											// 6 at the source and 2 at the target.
											LeafProperties.RegisterToDatabase(LeafProperties, leafPropertiesTableName, oldID, newID);
											LeafProperties.SetData(leafPropertiesTableName, newID, "factory", new BoolType(true));
											LeafProperties.SetData(leafPropertiesTableName, newID, "factoryID", new StringType(slot));
											LeafProperties.SetData(leafPropertiesTableName, oldID, "kgs", new FloatType(remainingKgs));
											float _sub;
											for (int i = 0; i < pluckTypeKgs.Length; i++)
											{
												_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, pluckTypeKgs[i]);
												_sub = (_val.Value / oldKgs) * remainingKgs;
												LeafProperties.SetData(leafPropertiesTableName, newID, pluckTypeKgs[i], new FloatType(_val.Value - _sub));
												LeafProperties.SetData(leafPropertiesTableName, oldID, pluckTypeKgs[i], new FloatType(_sub));
											}
											LeafProperties.SetData(leafPropertiesTableName, newID, "kgs", new FloatType(dropKgs));
											FactorySlots.SetData(factorySlotsTableName, slot, "leafCollectionID", new StringType(newID));
											if (ready)
											{
												_child = holdingArea[ID - 1].transform.Find("coin");
												_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, newID, "leafType");
												_coinColor = _child.GetComponent<SpriteRenderer>();
												_coinColor.color = colorcodes[_valI.Value];
												_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "quality");
												_child1 = _child.transform.Find("rating");
												_text = _child1.gameObject.GetComponent<TextMeshPro>();
												_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
												_child.gameObject.SetActive(true);
											}
											for (int k = 0; k <= noOfHoldingArea - 1; k++)
											{
												_child = holdingArea[k].transform.Find("Select");
												_child.gameObject.SetActive(false);
											}
											_child = holdingArea[ID - 1].transform.Find("Select");
											_child.gameObject.SetActive(true);
											_child = holdingArea[ID - 1].transform.Find("Leaf");
											_child.gameObject.SetActive(true);
											_child = holdingArea[ID - 1].transform.Find("kgs");
											_text = _child.GetComponent<TextMeshPro>();
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "kgs");
											valR = System.Math.Round((double)_val.Value, 1);
											_text.text = valR.ToString() + " kg";
											if (_transferfromLeafID <= noOfHoldingArea)
											{
												Debug.Log("this");
												_child = holdingArea[_transferfromLeafID - 1].transform.Find("kgs");
												_text = _child.GetComponent<TextMeshPro>();
												double _R = System.Math.Round((double)remainingKgs, 1);
												_text.text = _R.ToString() + " kg";
												_child = holdingArea[_transferfromLeafID - 1].transform.Find("Leaf");
												_child.gameObject.SetActive(true);
												// On a split the tea lists are copied to the target
												// without clearing the source, since both parts
												// still hold tea.
												for (int j = 0; j < 15; j++)
												{
													_holdingArea = holdingArea[_transferfromLeafID - 1].GetComponent<HoldingAreaSelectButton>();
													_holdingArea1 = holdingArea[ID - 1].GetComponent<HoldingAreaSelectButton>();
													_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
													_holdingArea1.greenList[j] = _holdingArea.greenList[j];
													_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
													_holdingArea1.blackList[j] = _holdingArea.blackList[j];
												}
											}
											else
											{
												Debug.Log("this");
												for (int k = 0; k < facilityHoldingAreas.Count; k++)
												{
													_childStorage = facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>();
													if (_childStorage.leafID == _transferfromLeafID)
													{
														_child1 = facilityHoldingAreas[k].transform.Find("kgs");
														_text = _child1.GetComponent<TextMeshPro>();
														double _R = System.Math.Round((double)remainingKgs, 1);
														_text.text = _R.ToString() + " kg";
														_child = facilityHoldingAreas[k].transform.Find("Leaf");
														_child.gameObject.SetActive(true);
														for (int j = 0; j < 15; j++)
														{
															_holdingArea = facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>();
															_holdingArea1 = holdingArea[ID - 1].GetComponent<HoldingAreaSelectButton>();
															_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
															_holdingArea1.greenList[j] = _holdingArea.greenList[j];
															_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
															_holdingArea1.blackList[j] = _holdingArea.blackList[j];
														}
													}
												}
											}
											_child = holdingArea[ID - 1].transform.Find("isoIconRoot/machine");
											if (_child != null)
											{
												_holdingArea = holdingArea[ID - 1].GetComponent<HoldingAreaSelectButton>();
												Animator _anim = _child.GetComponent<Animator>();
												if (_holdingArea.machineOn)
												{
													_anim.SetTrigger("standby");
												}
												else
												{
													_anim.SetTrigger("full");
												}
											}
											_machineInstall.RefreshMachineInstall(2, factoryID);
										}
									}
									else
									{
										// UI_344 is shown when the chosen amount exceeds the
										// machine capacity; nothing moves.
										_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_344", tgsData.language);
										warningMessage(_stringValue.Value);
									}
								}
							}
							else
							{
								picked = true;
							}
						}
					}
				}
				else if (_isfactory) // from order
				{
					Debug.Log("Dropped on order");
					_transferfromLeafID = tgsData._currentlySelectedLeafID;
					oldID = "leafCollection" + _transferfromLeafID.ToString();
					_ok = LeafProperties.EntryExists(leafPropertiesTableName, oldID);
					_stringValue = LeafProperties.GetData<StringType>(leafPropertiesTableName, oldID, "factoryID");
					_fromSlot = _stringValue.Value;
					_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, oldID, "ready");
					ready = _valB.Value;
					// An order accepts only an existing, finished lot with a positive amount.
					// Otherwise UI_346 is shown.
					if (_ok && dropKgs > 0 && ready)
					{
						index = 0;
						for (int i = 0; i < _orderGenerator.orderCache.Count; i++)
						{
							OrderButton _apOrder = _orderGenerator.orderCache[i].GetComponent<OrderButton>();
							if (_apOrder.ID == ID)
							{
								index = i;
							}
						}
						OrderButton _aOrder = _orderGenerator.orderCache[index].GetComponent<OrderButton>();
						_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, oldID, "leafType");
						int _teaType = _aOrder.teaType;
						// A lot whose leafType differs from the order's teaType is refused with
						// UI_345.
						if (_aOrder.teaType == _valI.Value)
						{
							// The amount is rounded up before it is compared with the order size.
							// 4.2 kg becomes 5 and can fill a 5 kg order; an amount still below
							// the order size does nothing and shows no message.
							dropKgs = Mathf.Ceil(dropKgs);
							if (dropKgs >= _aOrder.kgs)
							{
								_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, oldID, "leafType");
								_teaType = _valI.Value;
								_valI = GameState.GetData<IntType>(gameStateTableName, globals, "currentMonth");
								int _month = _valI.Value;
								_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "quality");
								float _quality = _val.Value;
								_aOrder.quality = _val.Value;
								int _orderValue = 0;
								// Payment is the order's kgs times the store price for this tea
								// type and quality, truncated to an integer: 5 kg at 12.8 pays
								// 5*12 = 60.
								_orderValue = _aOrder.kgs * (int)_storeLoader.checkprice(_teaType, _quality);
								_orderGenerator.orderCache[index].GetComponent<Button>().interactable = false;
								_aOrder._enabled = false;
								_orderGenerator.orderItemDelivered(_orderValue, index);
								_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "kgs");
								oldKgs = _val.Value;
								remainingKgs = _val.Value - dropKgs;
								// The remainder is rounded to one decimal, so a 7.3 kg lot that
								// gives 5 kg keeps 2.3. Zero or less deletes the lot and frees its
								// slot.
								remainingKgs = (float)System.Math.Round((double)remainingKgs, 1);
								if (remainingKgs <= 0f)
								{
									Debug.Log("ALL DROP");
									LeafProperties.RemoveEntry(leafPropertiesTableName, oldID);
									FactorySlots.SetData(factorySlotsTableName, _fromSlot, "leafCollectionID", new StringType("leafCollection0"));
									if (_transferfromLeafID <= noOfHoldingArea)
									{
										Debug.Log("From normal storage/factory");
										for (int k = 0; k <= noOfHoldingArea - 1; k++)
										{
											_child = holdingArea[k].transform.Find("Select");
											_child.gameObject.SetActive(false);
										}
										_child = holdingArea[_transferfromLeafID - 1].transform.Find("coin");
										_child.gameObject.SetActive(false);
										_child = holdingArea[_transferfromLeafID - 1].transform.Find("kgs");
										_text = _child.GetComponent<TextMeshPro>();
										_text.text = "0 kg";
										_child = holdingArea[_transferfromLeafID - 1].transform.Find("Leaf");
										_child.gameObject.SetActive(false);
										_child1 = holdingArea[_transferfromLeafID - 1].transform.Find("empty");
										if (_child1)
										{
											_child1.gameObject.SetActive(true);
											_child1 = holdingArea[_transferfromLeafID - 1].transform.Find("full");
											_child1.gameObject.SetActive(false);
										}
										_child = holdingArea[_transferfromLeafID - 1].transform.Find("isoIconRoot/machine");
										if (_child != null)
										{
											Animator _anim = _child.GetComponent<Animator>();
											_anim.SetTrigger("idle");
										}
										for (int k = 0; k < 15; k++)
										{
											_holdingArea = holdingArea[_transferfromLeafID - 1].GetComponent<HoldingAreaSelectButton>();
											_holdingArea.whiteList[k] = 0;
											_holdingArea.greenList[k] = 0;
											_holdingArea.oolongList[k] = 0;
											_holdingArea.blackList[k] = 0;
										}
									}
									else
									{
										for (int k = 0; k < facilityHoldingAreas.Count; k++)
										{
											_childStorage = facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>();
											if (_childStorage.leafID == _transferfromLeafID)
											{
												index1 = k;
											}
											_child = facilityHoldingAreas[k].transform.Find("Select");
											_child.gameObject.SetActive(false);
										}
										_child = facilityHoldingAreas[index1].transform.Find("Select");
										_child.gameObject.SetActive(false);
										_child = facilityHoldingAreas[index1].transform.Find("kgs");
										_text = _child.GetComponent<TextMeshPro>();
										_text.text = "0 kg";
										_child = facilityHoldingAreas[index1].transform.Find("coin");
										_child.gameObject.SetActive(false);
										_child = facilityHoldingAreas[index1].transform.Find("Leaf");
										_child.gameObject.SetActive(false);
										_child1 = facilityHoldingAreas[index1].transform.Find("empty");
										if (_child1)
										{
											_child1.gameObject.SetActive(true);
											_child1 = facilityHoldingAreas[index1].transform.Find("full");
											_child1.gameObject.SetActive(false);
										}
									}
								}
								else
								{
									for (int k = 0; k <= noOfHoldingArea - 1; k++)
									{
										_child = holdingArea[k].transform.Find("Select");
										_child.gameObject.SetActive(false);
									}
									if (_transferfromLeafID <= noOfHoldingArea)
									{
										LeafProperties.SetData(leafPropertiesTableName, oldID, "kgs", new FloatType(remainingKgs));
										_child = holdingArea[_transferfromLeafID - 1].transform.Find("kgs");
										_text = _child.GetComponent<TextMeshPro>();
										double _R = System.Math.Round((double)remainingKgs, 1);
										_text.text = _R.ToString() + " kg";
										// After a partial delivery each leaf-part weight is scaled
										// by remainingKgs/oldKgs, so the parts still add up in the
										// same proportions.
										for (int i = 0; i < pluckTypeKgs.Length; i++)
										{
											float _sub;
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, pluckTypeKgs[i]);
											_sub = (_val.Value / oldKgs) * remainingKgs;
											LeafProperties.SetData(leafPropertiesTableName, oldID, pluckTypeKgs[i], new FloatType(_sub));
										}
									}
									else
									{
										Debug.Log("From  facility storage");
										for (int k = 0; k < facilityHoldingAreas.Count; k++)
										{
											_child = facilityHoldingAreas[k].transform.Find("Select");
											_child.gameObject.SetActive(false);
											_childStorage = facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>();
											if (_childStorage.leafID == _transferfromLeafID)
											{
												index1 = k;
											}
										}
										LeafProperties.SetData(leafPropertiesTableName, oldID, "kgs", new FloatType(remainingKgs));
										_child = facilityHoldingAreas[index1].transform.Find("kgs");
										Debug.Log("_transferfromLeafID=" + _transferfromLeafID.ToString() + "index1=" + index1.ToString());
										Debug.Log("From  facility storage remainingKgs" + remainingKgs.ToString());
										_text = _child.GetComponent<TextMeshPro>();
										double _R = System.Math.Round((double)remainingKgs, 1);
										_text.text = _R.ToString() + " kg";
									}
								}
							}
						}
						else
						{
							_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_345", tgsData.language);
							warningMessage(_stringValue.Value);
						}
					}
					else
					{
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_346", tgsData.language);
						warningMessage(_stringValue.Value);
					}
				}
				else
				{
							slot = "slot" + factoryID.ToString();

							_transferfromLeafID = tgsData._currentlySelectedLeafID;
							oldID = "leafCollection" + _transferfromLeafID.ToString();
							newID = "leafCollection" + ID.ToString();
							_ok = LeafProperties.EntryExists(leafPropertiesTableName, oldID);
							// Facility storage branch. It has no capacity limit and marks the lot
							// as not in a factory. Full and partial moves follow the same rules as
							// the factory branch, except that the target is found in
							// facilityHoldingAreas by leafID.
							if (_ok && dropKgs > 0)
							{
								picked = false;

								for (int k = 0; k < facilityHoldingAreas.Count; k++)
								{
									_childStorage = facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>();
									if (_childStorage.leafID == ID)
									{
										index = k;
									}
									_child = facilityHoldingAreas[k].transform.Find("Select");
									_child.gameObject.SetActive(false);
								}
								_child = facilityHoldingAreas[index].transform.Find("empty");
								_child1 = facilityHoldingAreas[index].transform.Find("full");

								_child1.gameObject.SetActive(true);
								_child.gameObject.SetActive(false);
								_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "kgs");
								oldKgs = _val.Value;
								remainingKgs = _val.Value - dropKgs;
								if (dropKgs >= _val.Value)
								{
									_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, oldID, "ready");
									ready = _valB.Value;
									_stringValue = LeafProperties.GetData<StringType>(leafPropertiesTableName, oldID, "factoryID");
									_fromSlot = _stringValue.Value;
									LeafProperties.RegisterToDatabase(LeafProperties, leafPropertiesTableName, oldID, newID);
									LeafProperties.RemoveEntry(leafPropertiesTableName, oldID);
									LeafProperties.SetData(leafPropertiesTableName, newID, "factory", new BoolType(false));
									LeafProperties.SetData(leafPropertiesTableName, newID, "factoryID", new StringType(slot));
									FactorySlots.SetData(factorySlotsTableName, slot, "leafCollectionID", new StringType(newID));
									FactorySlots.SetData(factorySlotsTableName, _fromSlot, "leafCollectionID", new StringType("leafCollection0"));
									//update holding Area stats
									double _R;
									for (int k = 0; k <= noOfHoldingArea - 1; k++)
									{
										_child = holdingArea[k].transform.Find("Select");
										_child.gameObject.SetActive(false);
									}
									_child1 = facilityHoldingAreas[index].transform.Find("Select");
									_child1.gameObject.SetActive(true);
									_child = facilityHoldingAreas[index].transform.Find("kgs");
									_text = _child.GetComponent<TextMeshPro>();
									_child = facilityHoldingAreas[index].transform.Find("Leaf");
									_child.gameObject.SetActive(true);
									_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "kgs");
									_R = System.Math.Round((double)_val.Value, 1);
									_text.text = _R.ToString() + " kg";
									if (_transferfromLeafID <= noOfHoldingArea)
									{
										if (ready)
										{
											_child = facilityHoldingAreas[index].transform.Find("coin");
											_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, newID, "leafType");
											_coinColor = _child.GetComponent<SpriteRenderer>();
											_coinColor.color = colorcodes[_valI.Value];
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "quality");
											_child1 = _child.transform.Find("rating");
											_text = _child1.gameObject.GetComponent<TextMeshPro>();
											_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
											_child.gameObject.SetActive(true);

											_child = holdingArea[_transferfromLeafID - 1].transform.Find("coin");
											_child.gameObject.SetActive(false);
										}
										_child = holdingArea[_transferfromLeafID - 1].transform.Find("kgs");
										_text = _child.GetComponent<TextMeshPro>();
										_text.text = "0 kg";
										_child = holdingArea[_transferfromLeafID - 1].transform.Find("Leaf");
										_child.gameObject.SetActive(false);
										_child1 = holdingArea[_transferfromLeafID - 1].transform.Find("empty");
										if (_child1)
										{
											_child1.gameObject.SetActive(true);
											_child1 = holdingArea[_transferfromLeafID - 1].transform.Find("full");
											_child1.gameObject.SetActive(false);
										}

											_child = holdingArea[_transferfromLeafID - 1].transform.Find("isoIconRoot/machine"); 
											if (_child != null)
											{
												Animator _anim = _child.GetComponent<Animator>();
												_anim.SetTrigger("idle");
											}

										for (int j = 0; j < 15; j++)
										{
											_holdingArea = holdingArea[_transferfromLeafID - 1].GetComponent<HoldingAreaSelectButton>();
											_holdingArea1 = facilityHoldingAreas[index].GetComponent<HoldingAreaSelectButton>();
											_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
											_holdingArea.whiteList[j] = 0;
											_holdingArea1.greenList[j] = _holdingArea.greenList[j];
											_holdingArea.greenList[j] = 0;
											_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
											_holdingArea.oolongList[j] = 0;
											_holdingArea1.blackList[j] = _holdingArea.blackList[j];
											_holdingArea.blackList[j] = 0;
										}
									}
									else
									{
											_child1 = facilityHoldingAreas[index].transform.Find("Select");
											_child1.gameObject.SetActive(true);
											_child = facilityHoldingAreas[index].transform.Find("kgs");
											_text = _child.GetComponent<TextMeshPro>();
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "kgs");
											_R = System.Math.Round((double)_val.Value, 1);
											_text.text = _R.ToString() + " kg";
											for (int k = 0; k < facilityHoldingAreas.Count; k++)
											{
												if (facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>().leafID == _transferfromLeafID)
												{
													_child1 = facilityHoldingAreas[k].transform.Find("kgs");
													_text = _child1.GetComponent<TextMeshPro>();
													_text.text = "0 kg";
													index2 = k;

													for (int j = 0; j < 15; j++)
													{
														_holdingArea = facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>();
														_holdingArea1 = facilityHoldingAreas[index].GetComponent<HoldingAreaSelectButton>();
														_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
														_holdingArea.whiteList[j] = 0;
														_holdingArea1.greenList[j] = _holdingArea.greenList[j];
														_holdingArea.greenList[j] = 0;
														_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
														_holdingArea.oolongList[j] = 0;
														_holdingArea1.blackList[j] = _holdingArea.blackList[j];
														_holdingArea.blackList[j] = 0;
													}
												}
											}
											if (ready)
											{
												_child = facilityHoldingAreas[index].transform.Find("coin");
												_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, newID, "leafType");
												_coinColor = _child.GetComponent<SpriteRenderer>();
												_coinColor.color = colorcodes[_valI.Value];
												_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "quality");
												_child1 = _child.transform.Find("rating");
												_text = _child1.gameObject.GetComponent<TextMeshPro>();
												_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
												_child.gameObject.SetActive(true);

												_child = facilityHoldingAreas[index2].transform.Find("coin");
												_child.gameObject.SetActive(false);
											}
											_child1 = facilityHoldingAreas[index2].transform.Find("empty");
											if (_child1)
											{
												_child1.gameObject.SetActive(true);
												_child1 = facilityHoldingAreas[index2].transform.Find("full");
												_child1.gameObject.SetActive(false);
											}
											_child1 = facilityHoldingAreas[index].transform.Find("empty");
											if (_child1)
											{
												_child1.gameObject.SetActive(false);
												_child1 = facilityHoldingAreas[index].transform.Find("full");
												_child1.gameObject.SetActive(true);
											}
									}
								}
								else
								{
										// As in the factory split, the source keeps the
										// remainingKgs share of each leaf part and the storage
										// receives the rest together with dropKgs.
										float _sub;
										for (int k = 0; k <= noOfHoldingArea - 1; k++)
										{
											_child = holdingArea[k].transform.Find("Select");
											_child.gameObject.SetActive(false);
										}
										for (int k = 0; k < facilityHoldingAreas.Count; k++)
										{
											_child = facilityHoldingAreas[k].transform.Find("Select");
											_child.gameObject.SetActive(false);
											if (facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>().leafID == ID)
											{
												index = k;
											}
										}
										_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, oldID, "ready");
										ready = _valB.Value;
										_stringValue = LeafProperties.GetData<StringType>(leafPropertiesTableName, oldID, "factoryID");
										_fromSlot = _stringValue.Value;
										LeafProperties.RegisterToDatabase(LeafProperties, leafPropertiesTableName, oldID, newID);
										LeafProperties.SetData(leafPropertiesTableName, oldID, "kgs", new FloatType(remainingKgs));
										for (int i = 0; i < pluckTypeKgs.Length; i++)
										{
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, pluckTypeKgs[i]);
											_sub = (_val.Value / oldKgs) * remainingKgs;
											LeafProperties.SetData(leafPropertiesTableName, newID, pluckTypeKgs[i], new FloatType(_val.Value - _sub));
											LeafProperties.SetData(leafPropertiesTableName, oldID, pluckTypeKgs[i], new FloatType(_sub));
										}
										LeafProperties.SetData(leafPropertiesTableName, newID, "kgs", new FloatType(dropKgs));
										FactorySlots.SetData(factorySlotsTableName, slot, "leafCollectionID", new StringType(newID));
										//update holding Area stats
										
										_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, oldID, "ready");
										ready = _valB.Value;
										if (ready)
										{
											_child = facilityHoldingAreas[index].transform.Find("coin");
											_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, newID, "leafType");
											_coinColor = _child.GetComponent<SpriteRenderer>();
											_coinColor.color = colorcodes[_valI.Value];
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "quality");
											_child1 = _child.transform.Find("rating");
											_text = _child1.gameObject.GetComponent<TextMeshPro>();
											_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
											_child.gameObject.SetActive(true);
										}
										_child = facilityHoldingAreas[index].transform.Find("Select");
										_child.gameObject.SetActive(true);
										_child = facilityHoldingAreas[index].transform.Find("Leaf");
										_child.gameObject.SetActive(true);
										_child = facilityHoldingAreas[index].transform.Find("kgs");
										_text = _child.GetComponent<TextMeshPro>();
										_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "kgs");
										roundedValue = Mathf.Round(_val.Value * 10f) * 0.1f;
										_text.text = roundedValue.ToString() + " kg";
										if (_transferfromLeafID <= noOfHoldingArea)
										{
											_child = holdingArea[_transferfromLeafID - 1].transform.Find("kgs");
											_text = _child.GetComponent<TextMeshPro>();
											double _R = System.Math.Round((double)remainingKgs, 1);
											_text.text = _R.ToString() + " kg";

											_child = holdingArea[_transferfromLeafID - 1].transform.Find("Leaf");
										_child.gameObject.SetActive(true);
											for (int j = 0; j < 15; j++)
											{
												_holdingArea = holdingArea[_transferfromLeafID - 1].GetComponent<HoldingAreaSelectButton>();
												_holdingArea1 = facilityHoldingAreas[index].GetComponent<HoldingAreaSelectButton>();
												_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
												_holdingArea1.greenList[j] = _holdingArea.greenList[j];
												_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
												_holdingArea1.blackList[j] = _holdingArea.blackList[j];
											}
										}
										else
										{
											for (int k = 0; k < facilityHoldingAreas.Count; k++)
											{
												if (facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>().leafID == _transferfromLeafID)
												{
													_child1 = facilityHoldingAreas[k].transform.Find("kgs");
													_text = _child1.GetComponent<TextMeshPro>();
													double _R = System.Math.Round((double)remainingKgs, 1);
													_text.text = _R.ToString() + " kg";
													 for (int j = 0; j < 15; j++)
												{
													_holdingArea = facilityHoldingAreas[k].GetComponent<HoldingAreaSelectButton>();
													_holdingArea1 = facilityHoldingAreas[index].GetComponent<HoldingAreaSelectButton>();
													_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
													_holdingArea1.greenList[j] = _holdingArea.greenList[j];
													_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
													_holdingArea1.blackList[j] = _holdingArea.blackList[j];
												}
												}
													
											}

										}
									
								}
							}
				}
			}
            _leafInspector.LeafSelected(ID);
		}
		/// <summary>
		/// Moves a lot automatically into factory slot toFactoryID, carrying up to that machine's
		/// capacity. The source is machine fromFactoryID (its holding area ID is that plus 10), or
		/// storage ID fromFactoryID when fromStorage is true. Example: a 25 kg source and capacity
		/// 10 leave 15 kg behind and put 10 kg in the target. Targets of 100 or more are ignored.
		/// If the source slot was selected, the selection follows the lot.
		/// </summary>
		public void AutomationTransfer(int fromFactoryID, int toFactoryID, bool fromStorage){
			if (toFactoryID < 100)
			{
				_fromFactoryID = "slot" + fromFactoryID.ToString();
				_toFactoryID = "slot" + toFactoryID.ToString();

				_oldID = 0;

				if(!fromStorage){
					_oldID = fromFactoryID+10;
				 	oldID = "leafCollection" + (fromFactoryID + 10).ToString();
				}else{
					_oldID = fromFactoryID;
				 	oldID = "leafCollection" + (fromFactoryID).ToString();
				}
				newID = "leafCollection" + (toFactoryID + 10).ToString();
				_newID = toFactoryID+10;
				if (LeafProperties.EntryExists(leafPropertiesTableName, oldID))
				{
					// The source's countdown restarts from its timerSettings value before the lot
					// leaves.
					_child = holdingArea[_oldID - 1].transform.Find("time");

					_valI = FactorySlots.GetData<IntType>(factorySlotsTableName, _fromFactoryID, "timerSettings");
					FactorySlots.SetData(factorySlotsTableName, _fromFactoryID, "timeLeft", new IntType(_valI.Value));
					_text = _child.GetComponent<TextMeshPro>();
					_text.text = _valI.Value.ToString();


					_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "kgs");
					oldKgs = _val.Value;
					_stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, _toFactoryID, "machineID");
					_valI = Machine.GetData<IntType>(machineTableName, _stringValue.Value, "capacity");
					int _kgs = _valI.Value;
					if(!fromStorage){
						_stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, _fromFactoryID, "leafCollectionID");
						_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, _stringValue.Value, "kgs");
					}else{
						_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, "leafCollection"+fromFactoryID.ToString(), "kgs");
						Debug.Log("leafCollection"+fromFactoryID.ToString());
					}
					remainingKgs = _val.Value-_kgs;
					// When the source holds no more than the capacity, the whole entry moves and
					// its tea lists are cleared. The source slot is emptied only when it is a
					// machine, and a storage source shows its empty child instead.
					if (remainingKgs <= 0f)
					{
						LeafProperties.RegisterToDatabase(LeafProperties, leafPropertiesTableName, oldID, newID);
						LeafProperties.RemoveEntry(leafPropertiesTableName, oldID);
						LeafProperties.SetData(leafPropertiesTableName, newID, "factory", new BoolType(true));
						LeafProperties.SetData(leafPropertiesTableName, newID, "factoryID", new StringType(_toFactoryID));
						FactorySlots.SetData(factorySlotsTableName, _toFactoryID, "leafCollectionID", new StringType(newID));
						if(!fromStorage){
							FactorySlots.SetData(factorySlotsTableName, _fromFactoryID, "leafCollectionID", new StringType("leafCollection0"));
						}

										for (int j = 0; j < 15; j++)
										{
											_holdingArea = holdingArea[_oldID - 1].GetComponent<HoldingAreaSelectButton>();
											_holdingArea1 = holdingArea[_newID - 1].GetComponent<HoldingAreaSelectButton>();
											_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
											_holdingArea.whiteList[j] = 0;
											_holdingArea1.greenList[j] = _holdingArea.greenList[j];
											_holdingArea.greenList[j] = 0;
											_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
											_holdingArea.oolongList[j] = 0;
											_holdingArea1.blackList[j] = _holdingArea.blackList[j];
											_holdingArea.blackList[j] = 0;
										}
											if (!fromStorage)
											{
												_child = holdingArea[_oldID - 1].transform.Find("Leaf");
												_child.gameObject.SetActive(false);
												_child = holdingArea[_oldID - 1].transform.Find("kgs");
												_text = _child.GetComponent<TextMeshPro>();
												_text.text = "0 kg";
												_child = holdingArea[_oldID - 1].transform.Find("coin");
												_child.gameObject.SetActive(false);

												_child = holdingArea[_oldID - 1].transform.Find("isoIconRoot/machine"); 
												if (_child != null)
												{
													Animator _anim = _child.GetComponent<Animator>();
													_anim.SetTrigger("idle");
												}
											}
											else
											{
												_child = holdingArea[_oldID - 1].transform.Find("Leaf");
												_child.gameObject.SetActive(false);
												_child = holdingArea[_oldID - 1].transform.Find("kgs");
												_text = _child.GetComponent<TextMeshPro>();
												_text.text = "0 kg";
												_child = holdingArea[_oldID - 1].transform.Find("full");
												_child.gameObject.SetActive(false);
												_child = holdingArea[_oldID - 1].transform.Find("empty");
												_child.gameObject.SetActive(true);

											}


										//update holding Area stats
										_child = holdingArea[_newID - 1].transform.Find("Leaf");
										_child.gameObject.SetActive(true);
										_child = holdingArea[_newID - 1].transform.Find("kgs");
										_text = _child.GetComponent<TextMeshPro>();
										_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "kgs");
										roundedValue = Mathf.Round(_val.Value * 10f) * 0.1f;
										_text.text = roundedValue.ToString() + " kg";


										_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, newID, "ready");
										ready = _valB.Value;
										if (ready)
										{
											_child = holdingArea[_newID - 1].transform.Find("coin");
											_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, newID, "leafType");
											_coinColor = _child.GetComponent<SpriteRenderer>();
											_coinColor.color = colorcodes[_valI.Value];
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "quality");
											_child1 = _child.transform.Find("rating");
											_text = _child1.gameObject.GetComponent<TextMeshPro>();
											_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
											_child.gameObject.SetActive(true);
										}else{
											_child = holdingArea[_newID - 1].transform.Find("coin");
											_child.gameObject.SetActive(false);

											_child = holdingArea[_newID - 1].transform.Find("isoIconRoot/machine"); 
											if (_child != null)
											{
												Animator _anim = _child.GetComponent<Animator>();
												// An unfinished lot sets the target machine's "anim"
												// trigger; a finished one shows its coin.
												_anim.SetTrigger("anim");
											}
										}

					}else{
										// Split path: the source keeps remainingKgs, the target
										// gets exactly the capacity, and each leaf part is divided
										// in proportion as in the manual split.
										Debug.Log("Partial Drop");
										Debug.Log(oldID);
										Debug.Log(newID);
										LeafProperties.RegisterToDatabase(LeafProperties, leafPropertiesTableName, oldID, newID);
										LeafProperties.SetData(leafPropertiesTableName, newID, "factory", new BoolType(true));
										LeafProperties.SetData(leafPropertiesTableName, newID, "factoryID", new StringType(_toFactoryID));
										LeafProperties.SetData(leafPropertiesTableName, oldID, "kgs", new FloatType(remainingKgs));
										LeafProperties.SetData(leafPropertiesTableName, newID, "kgs", new FloatType(_kgs));
										Debug.Log(_oldID);
										Debug.Log(_newID);
											{
												float _sub;
												for (int i = 0; i < pluckTypeKgs.Length; i++)
												{
													_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, pluckTypeKgs[i]);
													_sub = (_val.Value / oldKgs) * remainingKgs;
													LeafProperties.SetData(leafPropertiesTableName, newID, pluckTypeKgs[i], new FloatType(_val.Value - _sub));
													LeafProperties.SetData(leafPropertiesTableName, oldID, pluckTypeKgs[i], new FloatType(_sub));
												}
											}

											FactorySlots.SetData(factorySlotsTableName, _toFactoryID, "leafCollectionID", new StringType(newID));
											//update holding Area stats
											for (int j = 0; j < 15; j++)
											{
												_holdingArea = holdingArea[_oldID - 1].GetComponent<HoldingAreaSelectButton>();
												_holdingArea1 = holdingArea[_newID - 1].GetComponent<HoldingAreaSelectButton>();
												_holdingArea1.whiteList[j] = _holdingArea.whiteList[j];
												_holdingArea1.greenList[j] = _holdingArea.greenList[j];
												_holdingArea1.oolongList[j] = _holdingArea.oolongList[j];
												_holdingArea1.blackList[j] = _holdingArea.blackList[j];
											}
											if (!fromStorage)
											{
												_child = holdingArea[_oldID - 1].transform.Find("kgs");
												_text = _child.GetComponent<TextMeshPro>();
												_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "kgs");
												roundedValue = Mathf.Round(_val.Value * 10f) * 0.1f;
												_text.text = roundedValue.ToString() + " kg";
												_child = holdingArea[_oldID - 1].transform.Find("isoIconRoot/machine"); 
												if(_child != null){
													Animator _anim = _child.GetComponent<Animator>();
													_anim.SetTrigger("full");
												}
											}
											else
											{
												_child = holdingArea[_oldID - 1].transform.Find("kgs");
												_text = _child.GetComponent<TextMeshPro>();
												_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, oldID, "kgs");
												roundedValue = Mathf.Round(_val.Value * 10f) * 0.1f;
												Debug.Log("roun" + roundedValue.ToString());
												_text.text = roundedValue.ToString() + " kg";
											}
											//update holding Area stats
											_child = holdingArea[_newID - 1].transform.Find("Leaf");
											_child.gameObject.SetActive(true);
											_child = holdingArea[_newID - 1].transform.Find("kgs");
											_text = _child.GetComponent<TextMeshPro>();
											_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "kgs");
											roundedValue = Mathf.Round(_val.Value * 10f) * 0.1f;
											_text.text = roundedValue.ToString() + " kg";
											_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, newID, "ready");
											ready = _valB.Value;
											if (ready)
											{
												_child = holdingArea[_newID - 1].transform.Find("coin");
												_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, newID, "leafType");
												_coinColor = _child.GetComponent<SpriteRenderer>();
												_coinColor.color = colorcodes[_valI.Value];
												_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, newID, "quality");
												_child1 = _child.transform.Find("rating");
												_text = _child1.gameObject.GetComponent<TextMeshPro>();
												_text.text = (Mathf.Round(_val.Value * 10f) * 0.1f).ToString();
												_child.gameObject.SetActive(true);
											}else{
												_child = holdingArea[_newID - 1].transform.Find("coin");
												_child.gameObject.SetActive(false);

												_child = holdingArea[_newID - 1].transform.Find("isoIconRoot/machine"); 
												if (_child != null)
												{
													Animator _anim = _child.GetComponent<Animator>();
													_anim.SetTrigger("anim");
												}
											}

					}
				}
			}
			// If the source slot was the selected factory, the target area (ID toFactoryID+10) is
			// selected so the inspector keeps showing the lot.
			if(fromFactoryID == tgsData._currentlySelectedFactoryID){
				HoldingAreaSelected(toFactoryID+10,true,toFactoryID);
			}
		}
		/// <summary>
		/// Redraws the money, workers, level and rating readouts and the crowd. In non-demo builds
		/// it unlocks Steam achievements at 500,000, 1,000,000 and 2,000,000 money and above 15 max
		/// workers; GetAchievement is checked first so each unlock runs once. The worker label is
		/// max(0, maxWorkers-workers)/maxWorkers, e.g. 12 max and 8 workers shows "4/12".
		/// </summary>
		public void StatsRefresh(){
			_valI = GameState.GetData<IntType>(gameStateTableName,globals ,"money"); // connect this to UI game state
			money.text = _valI.Value.ToString();
			int _money = _valI.Value;
			
			if(!tgsData.demo){
				if(_money >= 500000){
                    bool b;
                    Steamworks.SteamUserStats.GetAchievement("bus4", out b);
                    if(!b){
                        Steamworks.SteamUserStats.SetAchievement("bus4");
                        gameObject.GetComponent<Achievement>().RefreshAchievements(25);
                    }
				}
                if (_money >= 1000000)
                {
                    bool b;
                    Steamworks.SteamUserStats.GetAchievement("bus5", out b);
                    if (!b)
                    {
                        Steamworks.SteamUserStats.SetAchievement("bus5");
                        gameObject.GetComponent<Achievement>().RefreshAchievements(26);
                    }
                }
                if (_money >= 2000000)
                {
                    bool b;
                    Steamworks.SteamUserStats.GetAchievement("bus6", out b);
                    if (!b)
                    {
                        Steamworks.SteamUserStats.SetAchievement("bus6");
                        gameObject.GetComponent<Achievement>().RefreshAchievements(27);
                    }
                }
			}
			_valI = GameState.GetData<IntType>(gameStateTableName,globals ,"workers"); 
			_workers = _valI.Value;
			_valI = GameState.GetData<IntType>(gameStateTableName,globals ,"maxWorkers"); 
			int _maxWorkers = _valI.Value;
			if(!tgsData.demo && _maxWorkers > 15){
				bool b;
				Steamworks.SteamUserStats.GetAchievement("bus2",out b);
				if(!b){
					Steamworks.SteamUserStats.SetAchievement("bus2");
					gameObject.GetComponent<Achievement>().RefreshAchievements(21);
				}
			}
			workers.text = (Mathf.Max(0,(_maxWorkers-_workers))).ToString()+"/"+_maxWorkers.ToString();
			_valI = GameState.GetData<IntType>(gameStateTableName,globals ,"level"); 
			valueI = _valI.Value;
			entryName = prefixLevel+valueI.ToString();
			_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,entryName,tgsData.language); 
			level.text = _stringValue.Value;
			_valI = GameState.GetData<IntType>(gameStateTableName,globals ,"level"); 
			int _level = _valI.Value;
			// At level 1 the progress target adds tgsData.todaySales and then zeroes it, so each
			// sale amount is counted once however often this runs.
			if(_level == 1){
				_valI1 = GameState.GetData<IntType>(gameStateTableName,globals ,"targetMoney"); 
				int _target = _valI1.Value;
				_target = _target + tgsData.todaySales;
				tgsData.todaySales = 0;
				_challengeLoader._levelBarT.text = "$ "+_target.ToString();
				_challengeLoader._levelProgressBar.value = (float)_target/(float)_challengeLoader.level1Target;
				GameState.SetData(gameStateTableName,globals,"targetMoney",new IntType(_target));
			}
			_val = GameState.GetData<FloatType>(gameStateTableName,globals ,"avgRating"); 
			float _avgRating = _val.Value;
			// A NaN average, as when there are no ratings, is shown as 0.
			if(float.IsNaN(_avgRating)){
				_avgRating = 0;
			}
			double _roundedRating = System.Math.Round((double)_avgRating, 1);
			rating.text = _roundedRating.ToString();
			// At level 2 the bar shows the rating halved: 3.0 stars sets it to 1.5.
			if(_level == 2){
				_challengeLoader._levelBarT.text = _roundedRating.ToString()+" Stars";
				_challengeLoader._levelProgressBar.value = _avgRating/2;
			}
			crowdRefresh();
		}
		/// <summary>
		/// Shows one crowd figure for each worker, up to ten, and only while _crowd is set. crowd
		/// needs at least ten entries because all of indexes 0..9 are visited.
		/// </summary>
		public void crowdRefresh(){
			int _maxCrowd = 0;
			if(_crowd){
				_valI = GameState.GetData<IntType>(gameStateTableName,globals ,"workers"); 
				_workers = _valI.Value;
				int _legit = Mathf.Clamp(_workers,0,10);
				_maxCrowd = _legit;
			}else{
				_maxCrowd = 0;
			}
			for(int i =0; i<= 9; i++){
				_child = crowd[i].transform;
				if(i < _maxCrowd){
					_child.gameObject.SetActive(true);
				}else{
					_child.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Selects facility slot ID. It moves the Select marker, clears the land and leaf panels
		/// through LandSelected(0) and the panel refreshes, stores the facility ID, and opens the
		/// facility panel in mode 1.
		/// </summary>
		public void FacilitySelected(int ID){

			toolBox.SetActive(false);
            for (int j = 0; j <= noOfFacilityAreas-1; j++)
            {
				_child = facilityArea[j].transform.Find("Select");
				_child.gameObject.SetActive(false);
            }
				_child = facilityArea[ID-1].transform.Find("Select");
				_child.gameObject.SetActive(true);
				LandSelected(0);
				_landpropertiesloader.landNull();
				_cloneLoader.RefreshCloneLoader(0);
				_plantManage.RefreshPlantManage(0);
				_plucking.RefreshPlucking(0);
				_leafInspector.NoLeafSelected();
				Debug.Log("z3");
				_machineInstall.RefreshMachineInstall(0, 0);
				_salesManager.RefreshSaleButton(0);

			tgsData._currentlySelectedFacilityID = ID;
			_facilityManager.refreshFacility(1);
		}
		/// <summary>
		/// ID is the zero-based farmland index. The text is applied 0.2 seconds later by the waiter
		/// coroutine; calls made in the same frame therefore land in order, and the last one is
		/// what stays.
		/// </summary>
		public void farmMessage(int ID, string message){
			StartCoroutine(waiter(ID,message));
		}
		/// <summary>
		/// An empty message hides the land's callout, and any other text is written into its
		/// calloutText child.
		/// </summary>
		void farmMessageDelayed(int ID, string message){
			_child = farmland[ID].transform.Find("callout");
			if(message.Length > 0){
				_child.gameObject.SetActive(true);
				_child1 = _child.transform.Find("calloutText");
				_child1.GetComponent<TextMeshPro>().text = message;
			}else{
				_child.gameObject.SetActive(false);
			}
			StopCoroutine(waiter(ID,message));
		}

		//FOR SIMPLE MESSAGE, NON-IMPORTANTS
		public void simpleMessage(string message){
			_canvasGroup = messageBox.GetComponent<CanvasGroup>();
			_child = messageBox.transform.Find("messageText");
		    TextMeshProUGUI _firstLine = _child.GetComponent<TextMeshProUGUI>();
			_canvasGroup.alpha = 1;
			_firstLine.text = message;
			StartCoroutine(sMessage(_canvasGroup));
		}

		/// <summary>
		/// Shows message in the warning box for two seconds and also appends it to the warning log.
		/// Once five entries exist the oldest is destroyed before the new one is added, so the log
		/// never holds more than five.
		/// </summary>
		public void warningMessage(string message){
            warningTitle.SetActive(true);
			_canvasGroup = warningBox.GetComponent<CanvasGroup>();
			_child = warningBox.transform.Find("messageText");
		    TextMeshProUGUI _firstLine = _child.GetComponent<TextMeshProUGUI>();
			_canvasGroup.alpha = 1;
			_firstLine.text = message;
            createdButton = Instantiate(warningMessagePrefab, new Vector3(0f, 0f, 0f), Quaternion.identity, warningMessageRoot.transform);
            createdButton.GetComponent<TextMeshProUGUI>().text = message;
            if (warningCache.Count >= 5)
            {
                GameObject _oldest = warningCache[0];
                warningCache.RemoveAt(0);
                Destroy(_oldest);
            }
            warningCache.Add(createdButton);        

StartCoroutine(sMessage(_canvasGroup));
		}
		/// <summary>
		/// Destroys every log entry under the root, not only the cached ones, and hides both the
		/// warning box and the message box.
		/// </summary>
		public void warningCacheClear(){
			warningCache.Clear();
			foreach(Transform child in warningMessageRoot.transform){
				Destroy(child.gameObject);
			}
			_canvasGroup = warningBox.GetComponent<CanvasGroup>();
			_canvasGroup.alpha = 0;
			_canvasGroup = messageBox.GetComponent<CanvasGroup>();
			_canvasGroup.alpha = 0;
		}
		/// <summary>
		/// Runs after the level changes. It reapplies the demo and level locks on every land, using
		/// the same rules as Initialize, and then has the clone, land, plant, plucking and machine
		/// panels refresh their level-gated options.
		/// </summary>
		public void levelUp(){
			//set bigger field for those with farms
			for(int i=1;i<=noOfFarmlands;i++){
				landID = "land"+i.ToString();
				_valI = GameState.GetData<IntType>(gameStateTableName,globals ,"level"); 
				int currentLevel = _valI.Value;
				_valI = LandProperties.GetData<IntType>(landPropertiesTableName,landID,"level");
				_child = farmland[i-1].transform.Find("level");
				Image _farmimage = farmland[i-1].GetComponent<Image>();
				_valB = LandProperties.GetData<BoolType>(landPropertiesTableName,landID,"demo");
				bool _demo = _valB.Value;
				if(tgsData.demo && !_demo){
					_child.gameObject.SetActive(true);
					_farmimage.raycastTarget = false;
					_child = _child.transform.Find("levelT"); 
					_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_518",tgsData.language); 
					entryName = _stringValue.Value;
					TextMeshPro _firstLineP = _child.GetComponent<TextMeshPro>();
					_firstLineP.text = entryName;
				}else{
					if(currentLevel >= _valI.Value){
						_farmimage.raycastTarget = true;
						_child.gameObject.SetActive(false);
					}else{
						_child.gameObject.SetActive(true);
						_farmimage.raycastTarget = false;
						_child = _child.transform.Find("levelT");
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_325",tgsData.language);
						entryName = _stringValue.Value + " " + _valI.Value.ToString();
						TextMeshPro _firstLineP = _child.GetComponent<TextMeshPro>();
						_firstLineP.text = entryName;
					}
				}
			}
            _cloneLoader.refreshLevels();
            _landpropertiesloader.refreshLevels();
            _plantManage.refreshLevels();
            _plucking.refreshLevels();
			_machineInstall.refreshLevels();
		}
		/// <summary>
		/// Discards the selected lot: its entry is deleted, its holding area or storage is drawn
		/// empty, its tea lists are zeroed and the selection is cleared. For a lot in a machine (ID
		/// under 100 and the factory flag set), the slot is also emptied, its beacon turns red, and
		/// a running machine is stopped and gives one worker back.
		/// </summary>
		public void recycle(){
			GameObject holdingH = null;
			_dayProgress.recycleChild.SetActive(false);
            _transferfromLeafID = tgsData._currentlySelectedLeafID;
            Debug.Log("_transferfromLeafID" + _transferfromLeafID.ToString());

			if (_transferfromLeafID > 0)
			{

				picked = false;
				oldID = "leafCollection" + _transferfromLeafID.ToString();
				if (LeafProperties.EntryExists(leafPropertiesTableName, oldID))
				{
					_stringValue = LeafProperties.GetData<StringType>(leafPropertiesTableName, oldID, "factoryID");
					string _factoryID = _stringValue.Value;
					_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, oldID, "factory");
					if (_valB.Value && _transferfromLeafID < 100)
					{
						holdingH = holdingArea[_transferfromLeafID - 1]; 
						holdingH.GetComponent<HoldingAreaSelectButton>()._select.SetActive(false);
						_child = holdingH.transform.Find("kgs");
						_text = _child.GetComponent<TextMeshPro>();
						_text.text = "0 kg";
						_child = holdingH.transform.Find("Leaf");
						_child.gameObject.SetActive(false);
						_child = holdingH.transform.Find("beacon");
						SpriteRenderer _coinColor;
						_coinColor = _child.GetComponent<SpriteRenderer>();
						_coinColor.color = Color.red;


						_child = holdingH.transform.Find("coin");
						_child.gameObject.SetActive(false);
						 _valB = FactorySlots.GetData<BoolType>(factorySlotsTableName, _factoryID, "machineOn");
						if(_valB.Value){
							 FactorySlots.SetData(factorySlotsTableName, _factoryID, "machineOn", new BoolType(false));
							holdingH.GetComponent<HoldingAreaSelectButton>().machineOn = false;
							_valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
							int _works = _valI.Value;
							_works++;
							GameState.SetData(gameStateTableName, globals, "workers", new IntType(_works));
						}
							    _child = holdingH.transform.Find("isoIconRoot/machine"); 
							    Animator _anim = _child.GetComponent<Animator>();
							    _anim.SetTrigger("idle");
						FactorySlots.SetData(factorySlotsTableName, _factoryID, "leafCollectionID", new StringType("leafCollection0"));
					}
					else if (_transferfromLeafID >= 100) 
					{
						Debug.Log("facilty storage recycle");
						if(_transferfromLeafID <= noOfHoldingArea){
							holdingH = holdingArea[_transferfromLeafID-1];
						}else{
							for (int j = 0; j < facilityHoldingAreas.Count; j++)
									{
										if (facilityHoldingAreas[j].GetComponent<HoldingAreaSelectButton>().leafID == _transferfromLeafID)
										{
											holdingH = facilityHoldingAreas[j];
										}
									}
						}
						_child = holdingH.transform.Find("coin");
								if (_child)
								{
									_child.gameObject.SetActive(false);
								}
								HoldingAreaSelectButton _holdingArea;

                        _holdingArea = holdingH.GetComponent<HoldingAreaSelectButton>();
                        _holdingArea._full.SetActive(false);
						_holdingArea._select.SetActive(false);
						_holdingArea._empty.SetActive(true);
						_child = holdingH.transform.Find("kgs");
						_text = _child.GetComponent<TextMeshPro>();
						_text.text = "0 kg";
						_child = holdingH.transform.Find("Leaf");
						_child.gameObject.SetActive(false);

					}
						else
						{
							holdingH = holdingArea[_transferfromLeafID-1];
							HoldingAreaSelectButton _holdingArea;

                        _holdingArea = holdingH.GetComponent<HoldingAreaSelectButton>();
                        _holdingArea._full.SetActive(false);
						_holdingArea._select.SetActive(false);
						_holdingArea._empty.SetActive(true);
						_child = holdingH.transform.Find("kgs");
						_text = _child.GetComponent<TextMeshPro>();
						_text.text = "0 kg";
						_child = holdingH.transform.Find("Leaf");
						_child.gameObject.SetActive(false);
						}
					for (int j = 0; j < 15; j++)
					{
						_holdingArea = holdingH.GetComponent<HoldingAreaSelectButton>();
						_holdingArea.whiteList[j] = 0;
						_holdingArea.greenList[j] = 0;
						_holdingArea.oolongList[j] = 0;
						_holdingArea.blackList[j] = 0;
					}
					LeafProperties.RemoveEntry(leafPropertiesTableName, oldID);
					tgsData._currentlySelectedLeafID = 0;
				}
			}
		}
		/// <summary>
		/// Shows the description of process ID. At level 2 or above it uses prefixProcess+ID and
		/// returns at once, so the tutorial hooks below run only at level 1, where the key is
		/// prefixProcess+"B"+ID.
		/// </summary>
		public void processClicked(int ID){
            _valI  = GameState.GetData<IntType>(gameStateTableName,globals,"level");

            if (_valI.Value >= 2)
            { 
                  entryName = prefixProcess + ID.ToString();
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                    processText.text = _stringValue.Value;
                    return;
            }else{
                entryName = prefixProcess +"B"+ ID.ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                processText.text = _stringValue.Value;
            }

		// Process 5 advances the tutorial to step 2 once the firstTut PlayerPrefs key exists.
		// Processes 23, 24 and 25 each advance a black-tea step only at tutorial progress 15, 99
		// and 100 respectively.
		if(ID == 5 && PlayerPrefs.HasKey("firstTut"))
		{
			_tutorial.ProgressTutorial(2);
		} 
		if(ID == 23 && _tutorial.progress == 15)
		{
			_tutorial._blackTeaStep1Clicked();
		}
		if(ID == 24 && _tutorial.progress == 99)
		{
			_tutorial._blackTeaStep2Clicked();
		}
		if(ID == 25 && _tutorial.progress == 100)
		{
			_tutorial._blackTeaStep3Clicked();
		}
		}
		/// <summary>
		/// Hides the given box two seconds after it was shown. A newer message does not cancel an
		/// older timer, so the older timer can hide it early.
		/// </summary>
		IEnumerator sMessage(CanvasGroup _canvasGroup){
			yield return new WaitForSeconds(2);
			_canvasGroup.alpha = 0;
			messageDone();
		}
		void messageDone(){
		}
		IEnumerator waiter(int ID, string message){
			yield return new WaitForSeconds(0.2f);
			farmMessageDelayed(ID, message);
		}

		//orderstuff
		public void simulateDelivery(int ID){
			int areaOption = 1;
			int _moneyEarned;
			index = 0;
			for (int i = 0; i < _orderGenerator.orderCache.Count; i++)
            {
                OrderButton _apOrder = _orderGenerator.orderCache[i].GetComponent<OrderButton>();
                if (_apOrder.ID == ID)
                {
                    index = i;
                }
            }
			OrderButton _aOrder = _orderGenerator.orderCache[index].GetComponent<OrderButton>();
			_valI = GameState.GetData<IntType>(gameStateTableName,globals,"currentMonth");
			int _month = _valI.Value;
			int _teaType = _aOrder.teaType;
			_moneyEarned = 0;

			if(_teaType == 1){
				entryName = whiteTeaPrices[areaOption-1].ToString();
				_val = Sales.GetData<FloatType>(salesTableName,"month"+_month.ToString(),entryName);
				_moneyEarned = _aOrder.kgs * (int)_val.Value;
			}
			if(_teaType == 2){
				entryName = greenTeaPrices[areaOption-1].ToString();
				_val = Sales.GetData<FloatType>(salesTableName,"month"+_month.ToString(),entryName);
				_moneyEarned = _aOrder.kgs * (int)_val.Value;
			}
			if(_teaType == 3){
				entryName = oolongTeaPrices[areaOption-1].ToString();
				_val = Sales.GetData<FloatType>(salesTableName,"month"+_month.ToString(),entryName);
				_moneyEarned = _aOrder.kgs * (int)_val.Value;
			}
			if(_teaType == 4){
                entryName = blackteaPrices[areaOption-1].ToString();
				_val = Sales.GetData<FloatType>(salesTableName,"month"+_month.ToString(),entryName);
				_moneyEarned = _aOrder.kgs * (int)_val.Value;
			}
			_orderGenerator.orderItemDelivered(_moneyEarned,index);
		}
		IEnumerator waitInit(){
			yield return new WaitForSeconds(1f);
			Initialize();
		}
		/// <summary>
		/// Shows localized tip "hover"+ID at _transform after a one-second delay, in hover2 when
		/// top is set and in hover1 otherwise. Only the latest delay coroutine is kept in _hv, so
		/// UIHoverOut can stop just that one.
		/// </summary>
		public void UIHoverIn(int ID, bool top, Transform _transform){
			entryName = "hover"+ID.ToString();
			_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,entryName,tgsData.language);
			if(!top){
				hover1Text.text = _stringValue.Value;
				hover1.transform.position = _transform.position;
				_hover = hover1.GetComponent<CanvasGroup>();
				_hv = StartCoroutine(delayedHover(_hover));
			}else{	
				hover2Text.text = _stringValue.Value;
				hover2.transform.position = _transform.position;
				_hover = hover2.GetComponent<CanvasGroup>();
				_hv = StartCoroutine(delayedHover(_hover));
			}
		}
		public void UIHoverOut(){
			_hover = hover1.GetComponent<CanvasGroup>();
			_hover.alpha = 0f;
			_hover = hover2.GetComponent<CanvasGroup>();
			_hover.alpha = 0f;
			if (_hv != null)
        	{
				StopCoroutine(_hv);
			}
		}
		/// <summary>
		/// The tip becomes visible only if the pointer stays long enough for this delay to finish
		/// before a hover-out stops it.
		/// </summary>
		IEnumerator delayedHover(CanvasGroup hover){
        	yield return new WaitForSeconds(1);
			hover.alpha = 1f;
		}
		/// <summary>
		/// Like UIHoverIn, but ID is the full localized key. Small tips whose key contains hover32
		/// or hover31 also show the oxidation helper with text hover39 or hover40. Large tips use
		/// hover3, and with flavour set they append a fixed note that points to the Flavour Profile
		/// Panel.
		/// </summary>
		public void LIHoverIn(string ID, bool big, bool flavour, Transform _transform){
			entryName = ID;
			_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,entryName,tgsData.language);
			if(!big){
				hover1Text.text = _stringValue.Value;
				hover1.transform.position = _transform.position;
				_hover = hover1.GetComponent<CanvasGroup>();
				_hv = StartCoroutine(delayedHover(_hover));
                if(ID.Contains("hover32")){
                    hoverO_T.text = UILocalizedStatic.GetData<StringType>(uItableName, "hover39", tgsData.language).Value;
                    hoverO_C.alpha = 1;
                    oxidationHelper.SetActive(true);
                }
                if(ID.Contains("hover31")){
                    hoverO_T.text = UILocalizedStatic.GetData<StringType>(uItableName, "hover40", tgsData.language).Value;
                    hoverO_C.alpha = 1;
                    oxidationHelper.SetActive(true);
                }
			}else{	
				if(flavour){
					hover3Text.text = _stringValue.Value+"<br><color=#FFFFFF>(Flavour is indicated in the Flavour Profile Panel)</color>";
					hover3.transform.position = _transform.position;
					_hover = hover3.GetComponent<CanvasGroup>();
					_hv = StartCoroutine(delayedHover(_hover));
				}else{
					hover3Text.text = _stringValue.Value;
					hover3.transform.position = _transform.position;
					_hover = hover3.GetComponent<CanvasGroup>();
					_hv = StartCoroutine(delayedHover(_hover));
				}
			}
		}
		/// <summary>
		/// Hides both tip boxes used by LIHoverIn and the oxidation helper, and stops the pending
		/// delay if there is one.
		/// </summary>
		public void LIHoverOut(){
			_hover = hover1.GetComponent<CanvasGroup>();
			_hover.alpha = 0f;
			_hover = hover3.GetComponent<CanvasGroup>();
			_hover.alpha = 0f;
            oxidationHelper.SetActive(false);
			if (_hv != null)
        	{
				StopCoroutine(_hv);
			}
		}
		public void WarningButtonPressed(){
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_330", tgsData.language);
            warningMessage(_stringValue.Value);
		}
        /// <summary>
        /// Extra tip shown next to the small hover for the oxidation-related keys in LIHoverIn and
        /// hidden by LIHoverOut.
        /// </summary>
        public GameObject oxidationHelper;
        public CanvasGroup hoverO_C;
        public TextMeshProUGUI hoverO_T;


	}
}
