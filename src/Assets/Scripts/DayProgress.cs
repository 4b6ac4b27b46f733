/*
 * Runs the farm half of each turn and then hands control to the factory half. Once the GameState
 * database reports that it has loaded, a three-second coroutine calls InitDay. InitDay resets the
 * daily totals, works out how many workers are tied up by farms and facilities, refreshes the date
 * and popups, and generates orders or store sales. ProgressDay, or waterWarningYes after the
 * low-water prompt, runs UpdateDay: it counts down busy timers, plucks leaf into leaf collections,
 * drifts soil values, simulates water, pests, weeds and leaf growth, ticks facility timers and
 * pays wages, then animates and switches the UI to factory mode in AnimatedDayProgressStop. dayEnd
 * later recycles unprocessed leaf, advances the stored day by 7, saves and calls InitDay again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Databox;
using System;

namespace ChartUtil.Demo
{
	/// <summary>
	/// Start fetches LandPropertiesLoader, PlantManage, UIManager, LeafLoop and the other helpers
	/// with GetComponent, so they must sit on the same GameObject. The DataboxObject and UI fields
	/// are public and set from outside. Game state is read from and written to Databox tables
	/// through the shared scratch fields declared below.
	/// </summary>
	public class DayProgress : MonoBehaviour
    {
		/// <summary>
		/// Table names used in every GetData and SetData call. Each one must match a table inside
		/// its DataboxObject, for example landPropertiesTableName inside LandProperties and
		/// gameStateTableName inside GameState.
		/// </summary>
		string salesTableName = "Sales";
		public string prefixLevel = "level";
		private string uItableName = "UILocalizedStatic";
		string leafCompoundStaticTableName = "LeafCompoundsStatic";
		string leafChemicalsStaticTableName = "LeafChemicalsStatic";
		string pluckingTableName = "PluckingManagement";
		string landPropertiesTableName = "LandProperties";
		string landManagementTableName = "LandManagement";
		string gameStateTableName = "GameState";
		string clonePropertiesTableName = "CloneProperties";
		string plantPropertiesTableName = "PlantProperties";
		string factorySlotsTableName = "FactorySlots";
		string machineTableName = "Machine";
		string plantManageTableName = "PlantManagement";
		string facilitySlotsTableName = "FacilitySlots";
		string facilityTableName = "Facility";
		string seasonsTableName = "Seasons";
		string gameDataTableName = "GameData";
		/// <summary>
		/// Entry names. runTimeData is the GameData entry holding demoCounter, currentSlot and the
		/// gameProgressN values. globals is the GameState entry holding money, workers, maxWorkers,
		/// wage, level and dayProgress. Seasons values are read from the entry named by
		/// interpolate.
		/// </summary>
		string runTimeData = "runtimeData";
		string globals = "globals";
		string language = "language";
		string leafPropertiesTableName = "LeafProperties";
		/// <summary>
		/// Twelve months of 28 days add up to 336, the value of daysInAYear. calculateDay only ever
		/// reads daysOfMonth[0], so every month gets that first length.
		/// </summary>
		int[] daysOfMonth = { 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28 };
		string[] monthName = { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
		/// <summary>
		/// One weight per flavourName entry; both arrays hold 11 items.
		/// </summary>
		float[] flavour = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
		string[] flavourName = { "green", "floral", "fruit", "spice", "wood", "nuts", "cream", "mineral", "bitter", "umami", "sweet" };
		/// <summary>
		/// Parallel six-entry lists. pluckTypeKgs holds the same column names (bud, firstLeaf,
		/// 2ndLeaf, 3rdLeaf, motherLeaf, fishLeaf) that CalculateYieldAndSave writes as literals.
		/// </summary>
		string[] pluckType = { "bud", "first", "second", "third", "mother", "fish" };
		string[] pluckTypeKgs = { "bud", "firstLeaf", "2ndLeaf", "3rdLeaf", "motherLeaf", "fishLeaf" };
		/// <summary>
		/// Ten compound columns. TransferChemicals writes all ten by index 0 to 9 from
		/// precursorCalc. The daily drift in UpdateDay starts at index 1, so enzymes never drifts.
		/// </summary>
		string[] compoundName = { "enzymes", "flavonols", "aminoAcids", "carotenoids", "trichomes", "caffeine", "theanine", "chloroplast", "violaxanthin", "isoprenes" };
		/// <summary>
		/// Pest value above which UpdateDay stops a plant: busy is set to 0 and plucking is
		/// switched off. The test is strict, so a pest of exactly 50 still passes.
		/// </summary>
		public float pestCutoff = 50;
		public TGSScriptableObjects tgsData;
		public DataboxObject UILocalizedStatic;
		public DataboxObject LeafCompoundStatic;
		public DataboxObject LeafChemicalsStatic;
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
		public DataboxObject Seasons;
		public DataboxObject Sales;
		public DataboxObject FacilitySlots;
		public DataboxObject Facility;
		public DataboxObject GameData;
		private sfxPlay _sfxPlay;
		private LandPropertiesLoader _landpropertiesloader;
		private CloneLoader _cloneLoader;
		private PlantManage _plantManage;
		private Plucking _plucking;
		private LeafInspector _leafInspector;
		private MachineInstall _machineInstall;
		private UIManager _UIManager;
		private SeasonsLoader _seasons;
		private OrderGenerator _orderGenerator;
		private StoreLoader _storeLoader;
		public TextMeshProUGUI _currentDate;
		public Button _dayprogress;
		public GameObject progressCycle;
		public GameObject bankRuptPanel;
		string factoryID;
		private CanvasGroup _canvasGroup;
		string interpolate = "interpolate";
		/// <summary>
		/// Reusable Databox value holders. Each GetData result lands in one of these and is read at
		/// once, so a value has to be copied to a local before the next GetData on the same field
		/// replaces it.
		/// </summary>
		StringType _language;
		FloatType plantTreatableAge;
		StringType _stringValue;
		StringType _stringValue1;

		FloatType _val;
		FloatType _val1;
		IntType _valI;
		IntType _valI1;
		FloatType _wt;
		BoolType _valB;
		BoolType _valB1;
		private string entryName;
		string _entryName;
		private string buttonID;
		/// <summary>
		/// dataready is set by the database load event. flagX records that Initialize has already
		/// run, so a second load event does not start another StartWaiter.
		/// </summary>
		bool dataready = false;
		/// <summary>
		/// Loop control inside calculateDay. UpdateDay declares its own local flag with the same
		/// name, so the two never interact.
		/// </summary>
		bool flag;
		int temp;
		/// <summary>
		/// Mirrors GameState dayProgress. It is read in InitDay and advanced by 7 in nextDay.
		/// </summary>
		public int day;
		public float _temp;
		int year;
		private int workers, workersReq;
		private int currentDay;
		private string _day;
		private int farmNos;
		private int holdingAreaNos;
		private int facilityAreaNos;
		private int ID;
		private string landID;
		private string farmID;
		private string plantTreatmentID;
		private string landTreatmentID;
		public int busy;
		private Transform _child, _child1;
		private TextMeshPro _text;
		float pH, npk, drainage, iron;
		/// <summary>
		/// Set by calculateDay to 1..12. UpdateDay uses it to choose the "month"+month Seasons
		/// entry for the pest rate.
		/// </summary>
		int month;
		float rain, effect, texture, depth, water, humidity, plantAge, root, rooting, height, yield, pluckingTable, pest, weed, pestM1, pestMax, lpAltitude,
			cloneAltitude, growthM1, shade, growth, tenderLeaves, matureLeaves, shoot;
		int absent;
		string facilityID;
		int constructing;
		/// <summary>
		/// Must equal the sum of daysOfMonth, because calculateDay splits a day count into years
		/// with it. UpdateDay also uses it as the age unit (plantAge / 336) in the root, height and
		/// plucking-table formulas.
		/// </summary>
		int daysInAYear = 336;
		LeafLoop _LeafLoop;
		SalesManager _salesManager;
		ChallengeLoader _challengeLoader;
		public Button playButton;
		public Button fastForwardButton;
		public Button fastForwardButton2;
		public Button skipButton;
		public Button NextDayButton;
		public CanvasGroup farmlandCanvas;
		public CanvasGroup facilityCanvas;
		public CanvasGroup factoryCanvas;
		public CanvasGroup machinePanelCanvas;
		public Image farmWorkBG;
		public Image factoryWorkBG;
		public Sprite greenBox;
		public Sprite darkGreyBox;
		public GameObject recycleChild;
		public GameObject recycleChildParent;
		/// <summary>
		/// startCo holds StartWaiter so InitDay can stop it. farmCo holds Waiter so
		/// AnimatedDayProgressStop can cancel the pending call when it runs first.
		/// </summary>
		private Coroutine startCo;
		private Coroutine farmCo;
		public CanvasGroup automationCanvas;
		private float roundedValue;
		private bool flagX;
		public TMPro.TextMeshProUGUI debug;
		/// <summary>
		/// Set when UpdateDay found no busy plant, busy land or running facility timer. The
		/// progress animation and the two-second wait are then skipped, and factory mode starts at
		/// once.
		/// </summary>
		public bool skipday;
		public GameObject[] goats;
		private int goatNos;
		/// <summary>
		/// Lets dayEnd stop a pending nextDayWaiter before starting a new one, so rapid calls
		/// produce a single end-of-day run.
		/// </summary>
		private Coroutine _nextdaywaiter;
		private Tutorial _tutorial;
		/// <summary>
		/// True only while InitDay runs: set near its start and cleared as its last step.
		/// </summary>
		public bool _initDay = false;
		private float waterSub;
		public BarButton _leafInspectorButton;
		public GameObject cloudMask;
		public GameObject cloudMaskSmall;
		/// <summary>
		/// Makes the factory-time tutorial step open at most once while this component exists.
		/// </summary>
		bool factorytimeTutSeen;
		public TMP_InputField var1;
		public TMP_InputField var2;
		public TMP_InputField var3;
		public Toggle use;

		public GameObject demoText;
		public GameObject demoPanel;

		public GameObject waterWarningPanel;
		
		/// <summary>
		/// Each helper is fetched once here and used through these fields afterwards. A missing
		/// helper leaves its field null, and the first call through that field then throws.
		/// </summary>
		void Start()
		{
			_landpropertiesloader = GetComponent<LandPropertiesLoader>();
			_plantManage = GetComponent<PlantManage>();
			_cloneLoader = GetComponent<CloneLoader>();
			_plucking = GetComponent<Plucking>();
			_leafInspector = GetComponent<LeafInspector>();
			_machineInstall = GetComponent<MachineInstall>();
			_UIManager = GetComponent<UIManager>();
			_LeafLoop = GetComponent<LeafLoop>();
			_salesManager = GetComponent<SalesManager>();
			_seasons = GetComponent<SeasonsLoader>();
			_orderGenerator = GetComponent<OrderGenerator>();
			_challengeLoader = GetComponent<ChallengeLoader>();
			_sfxPlay = GetComponent<sfxPlay>();
			_storeLoader = GetComponent<StoreLoader>();
			_tutorial = GetComponent<Tutorial>();
		}
		/// <summary>
		/// Locks every time control until the first factory phase enables them and subscribes to
		/// the database load that starts the first day. Both work-area backgrounds show grey until
		/// InitDay picks the farm side.
		/// </summary>
		private void OnEnable()
		{
			NextDayButton.interactable = false;
			playButton.interactable = false;
			fastForwardButton2.interactable = false;
			fastForwardButton.interactable = false;
			skipButton.interactable = false;

			GameState.OnDatabaseLoaded += DatabaseLoaded;
			farmWorkBG.sprite = darkGreyBox;
			factoryWorkBG.sprite = darkGreyBox;
			demoText.SetActive(false);
		}

		/// <summary>
		/// Unsubscribes so the disabled component stops reacting to later database loads. A later
		/// enable subscribes again.
		/// </summary>
		private void OnDisable()
		{
			GameState.OnDatabaseLoaded -= DatabaseLoaded;
		}
		/// <summary>
		/// Load-event handler. It records that data is available and then tries to start.
		/// </summary>
		private void DatabaseLoaded()
		{
			dataready = true;
			tryInit();
		}
		/// <summary>
		/// Starts at most once, and only after the data has loaded.
		/// </summary>
		private void tryInit()
		{
			if (dataready && !flagX)
			{
				Initialize();
			}
		}
		/// <summary>
		/// flagX is set before the coroutine starts, so nothing that reaches tryInit during the
		/// wait can begin a second start.
		/// </summary>
		void Initialize()
		{
			flagX = true;
			startCo = StartCoroutine(StartWaiter());
		}
		/// <summary>
		/// Handler for the farm-day button. If any farmed plot is at 10 water or less, the warning
		/// panel opens and the day does not advance until waterWarningYes is chosen; otherwise
		/// UpdateDay runs at once with skipday cleared.
		/// </summary>
		public void ProgressDay()
		{
			_sfxPlay.sfxButton(1);
			if(checkforWaterWarning())
            {
				waterWarningPanel.SetActive(true);
				return;
            }
			else
            {
				skipday = false;
				UpdateDay();
			}
		}
		/// <summary>
		/// Player chose to go on despite low water. Same path as ProgressDay without the water
		/// check.
		/// </summary>
		public void waterWarningYes()
        {
			waterWarningPanel.SetActive(false);
			skipday = false;
			UpdateDay();
		}
		/// <summary>
		/// Player declined. The panel closes and nothing in the day changes.
		/// </summary>
		public void waterWarningNo()
        {
			waterWarningPanel.SetActive(false);
        }
		public void SkipDay()
		{

		}
		void start()
		{
			_sfxPlay = GetComponent<sfxPlay>();
		}
		/// <summary>
		/// Prepares a new farm day. It runs once after the first load, through StartWaiter, and
		/// then at the end of every nextDay. Workers are reset to maxWorkers before the
		/// reservations below subtract from them. calculateDay runs here as well, storing
		/// currentWeek and currentMonth and reinitialising the seasons for the new date.
		/// </summary>
		void InitDay()
		{
			cloudMask.SetActive(false);
			cloudMaskSmall.SetActive(false);
			waterWarningPanel.SetActive(false);
			tgsData.todayIncome = 0;
			tgsData.todayExpense = 0;
			tgsData.todaySales = 0;

			_initDay = true;
			_UIManager.warningCacheClear();

			// Number of days a demo run may play.
			int dayLimit = 96;

			// Demo counter, traced. A stored 10 gives count 11; the label shows 85 remaining and
			// 11 is saved. A stored 95 gives count 96; the label shows 0 and the demo panel opens.
			// At or past the limit the counter is not saved, so it stays at 95 and every later day
			// opens the panel again.
			if (tgsData.demo)
			{
                demoText.SetActive(true);
                _valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "demoCounter");
                int count = _valI.Value;
				count++;

				TextMeshProUGUI textMeshProUGUI = demoText.GetComponent<TextMeshProUGUI>();
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_516", tgsData.language);
                textMeshProUGUI.text = (dayLimit - count).ToString() + " " + _stringValue.Value;

				if (count >= dayLimit)
				{
					demoPanel.SetActive(true);
				}
				else
				{
					GameData.SetData(gameDataTableName, runTimeData, "demoCounter", new IntType(count));
				}
				
            }
            else
            {
				demoText.SetActive(false);
            }

			
			automationCanvas.interactable = false;
			automationCanvas.blocksRaycasts = false;
			_UIManager._crowd = true;
			_UIManager.crowdRefresh();

			// When InitDay is reached through nextDay while StartWaiter is still waiting, stopping
			// it here keeps InitDay from running a second time.
			if (startCo != null)
			{
				StopCoroutine(startCo);
			}
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
			// Money at the start of the day, kept in tgsData as the day's baseline.
			tgsData.initMoney = _valI.Value;

			// Farm mode: farmland and facility canvases take input while the factory and machine
			// panels do not. AnimatedDayProgressStop swaps these states back.
			farmWorkBG.sprite = greenBox;
			factoryWorkBG.sprite = darkGreyBox;
			farmlandCanvas.interactable = true;
			farmlandCanvas.blocksRaycasts = true;
			facilityCanvas.interactable = true;
			facilityCanvas.blocksRaycasts = true;
			factoryCanvas.interactable = false;
			factoryCanvas.blocksRaycasts = false;
			machinePanelCanvas.interactable = false;
			machinePanelCanvas.blocksRaycasts = false;
			tgsData._currentlySelectedFactoryID = 0;


			// Hides the selection mark on every field holding area.
			holdingAreaNos = _UIManager.holdingArea.Length;
			for (int x = 0; x <= holdingAreaNos - 1; x++)
			{
				_child = _UIManager.holdingArea[x].transform.Find("Select");
				_child.gameObject.SetActive(false);
			}

			// The stored day count becomes the date label. calculateDay also writes the week and
			// month to GameState and reinitialises the seasons.
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "dayProgress");
			day = _valI.Value;
			_currentDate.text = calculateDay(day);
			
			farmNos = _UIManager.farmland.Length;
			facilityAreaNos = _UIManager.facilityArea.Length;
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "absent");
			absent = _valI.Value;
			// Every day starts with the full workforce. Later steps subtract workers for jobs
			// still running, and nextDay subtracts the absent count.
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "maxWorkers");
			GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_valI.Value));
			// When workers are absent, running field work is cancelled rather than staffed. Every
			// plant and land busy counter is zeroed, plucking is turned off, and any facility
			// still being built (constructing 0..499) loses its facility flag and has its timer
			// cleared. No workers are reserved in this branch.
			if (absent > 0)
			{
				for (int k = 0; k < farmNos; k++)
				{
					LandSelectButton _LandSelectButton = _UIManager.farmland[k].GetComponent<LandSelectButton>();
					ID = _LandSelectButton.ID;
					landID = "land" + ID;
					farmID = "farm" + ID;
					PlantProperties.SetData(plantPropertiesTableName, farmID, "busy", new IntType(0));
					PlantProperties.SetData(plantPropertiesTableName, farmID, "pluckingActive", new BoolType(false));
					LandProperties.SetData(landPropertiesTableName, landID, "busy", new IntType(0));
				}
				for (int k = 0; k < facilityAreaNos; k++)
				{
					facilityID = "facilitySlot" + (k + 1);
					_valB = FacilitySlots.GetData<BoolType>(facilitySlotsTableName, facilityID, "hasFacility");
					if (_valB.Value)
					{
						_valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, facilityID, "constructing");
						constructing = _valI.Value;
						// constructing counts down inside 0..499. Below 0 means construction has
						// finished. 500 is what a finished deconstruction writes back, so that
						// value sits outside the counting range.
						if (constructing >= 0 && constructing < 500)
						{
							FacilitySlots.SetData<BoolType>(facilitySlotsTableName, facilityID, "hasFacility", new BoolType(false));
							FacilitySlots.SetData<IntType>(facilitySlotsTableName, facilityID, "constructing", new IntType(0));
						}

					}
				}
			}
			else
			{
				// Each facility being built or taken down ties up its workersReq for the day.
				// Example: 20 workers and one slot building a facility with workersReq 4 leaves
				// 16. A slot that is both constructing and deconstructing inside the range is
				// charged twice.
				for (int k = 0; k < facilityAreaNos; k++)
				{

					facilityID = "facilitySlot" + (k + 1);
					_valB = FacilitySlots.GetData<BoolType>(facilitySlotsTableName, facilityID, "hasFacility");
					if (_valB.Value)
					{
						_valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, facilityID, "constructing");
						constructing = _valI.Value;

						if (constructing >= 0 && constructing < 500)
						{
							_stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID, "facilityID");
							_valI = Facility.GetData<IntType>(facilityTableName, _stringValue.Value, "workersReq");
							_valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
							workers = _valI1.Value - _valI.Value;
							GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(workers));
						}
						_valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, facilityID, "deconstructing");
						int deconstructing = _valI.Value;
						if (deconstructing >= 0 && deconstructing < 500)
						{
							_stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID, "facilityID");
							_valI = Facility.GetData<IntType>(facilityTableName, _stringValue.Value, "workersReq");
							_valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
							workers = _valI1.Value - _valI.Value;
							GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(workers));
						}
					}

				}

				// Clears the selection, callout and hover marks on each facility area. A slot that
				// has a facility object and whose deconstruction counter went below 0 in UpdateDay
				// is removed here.
				for (int p = 0; p < _UIManager.facilityArea.Length; p++)
				{
					_child = _UIManager.facilityArea[p].transform.Find("Select");
					_child.gameObject.SetActive(false);
					_child = _UIManager.facilityArea[p].transform.Find("callout");
					_child.gameObject.SetActive(false);
					_child = _UIManager.facilityArea[p].transform.Find("Hover");
					_child.gameObject.SetActive(false);
					_child = _UIManager.facilityArea[p].transform.Find("isoIconRoot/facility");

					if (_child)
					{
						facilityID = "facilitySlot" + (p + 1);
						_valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, facilityID, "deconstructing");

						// Deconstruction has finished. The facility object is destroyed, and the
						// slot is reset to facility0 with constructing 0 and deconstructing parked
						// at 500. For facility1, workerinQuarter is taken off both maxWorkers and
						// workers, each floored at 0, undoing the bonus UpdateDay added when it
						// was built.
						if (_valI.Value < 0)
						{
							_stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID, "facilityID");
							if (_stringValue.Value == "facility1")
							{
								//minus workers
								_valI = GameState.GetData<IntType>(gameStateTableName, globals, "maxWorkers");
								int maxWorkers = _valI.Value;
								maxWorkers = Mathf.Max(maxWorkers - _UIManager.workerinQuarter, 0);

								_valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
								int workers = _valI.Value;
								workers = _valI.Value;
								workers = Mathf.Max(workers - _UIManager.workerinQuarter, 0);
								GameState.SetData<IntType>(gameStateTableName, globals, "maxWorkers", new IntType(maxWorkers));
								GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(workers));

								_UIManager.StatsRefresh();
							}

							_stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID, "facilityID");
							_child = _UIManager.facilityArea[p].transform.Find("isoIconRoot/facility");
							Destroy(_child.gameObject);
							FacilitySlots.SetData<BoolType>(facilitySlotsTableName, facilityID, "hasFacility", new BoolType(false));
							FacilitySlots.SetData<StringType>(facilitySlotsTableName, facilityID, "facilityID", new StringType("facility0"));
							FacilitySlots.SetData<IntType>(facilitySlotsTableName, facilityID, "constructing", new IntType(0));
							FacilitySlots.SetData<IntType>(facilitySlotsTableName, facilityID, "deconstructing", new IntType(500));
						}
					}
				}
				// Facility holding areas lose their selection and hover marks.
				for(int q=0; q < _UIManager.facilityHoldingAreas.Count; q++)
                {
					_child = _UIManager.facilityHoldingAreas[q].transform.Find("Select");
					_child.gameObject.SetActive(false);
					_child = _UIManager.facilityHoldingAreas[q].transform.Find("Hover");
					_child.gameObject.SetActive(false);
				}


                // Reserves workers for each farm's running job. A plucking plant costs its pluck
                // instrument's workerReq, a plant treatment costs that treatment's workerReq, and
                // a busy plant with no treatment ID costs 1. Running land treatments are charged
                // from LandManagement the same way.
                for (int k = 0; k < farmNos; k++)
				{
					LandSelectButton _LandSelectButton = _UIManager.farmland[k].GetComponent<LandSelectButton>();
					ID = _LandSelectButton.ID;
					landID = "land" + ID;
					farmID = "farm" + ID;
					_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "busy");
					busy = _valI.Value;
					if (busy > 0)
					{
						_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive");
						if (_valB.Value)
						{
							_valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
							workers = _valI1.Value;
							_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "pluckInstrumentID");
							string pluckInstrumentID = "pluckInstrument" + _valI.Value;
							_valI = PluckingManagement.GetData<IntType>(pluckingTableName, pluckInstrumentID, "workerReq");
							workersReq = _valI.Value;
							workers -= workersReq;
							GameState.SetData(gameStateTableName, globals, "workers", new IntType(workers));

						}
						else
						{
							_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "treatmendID");
							if (_valI.Value > 0)
							{
								plantTreatmentID = "ptreatment" + _valI.Value;
								_valI = PlantManagement.GetData<IntType>(plantManageTableName, plantTreatmentID, "workerReq");
								_valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
								workers = _valI1.Value - _valI.Value;
								GameState.SetData(gameStateTableName, globals, "workers", new IntType(workers));
							}
							else
							{
								_valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
								workers = _valI1.Value - 1;
								GameState.SetData(gameStateTableName, globals, "workers", new IntType(workers));
							}
						}
					}
					_valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "busy");
					busy = _valI.Value;
					_valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "shadeTreePlanted");
					// Shade-tree state steps once at the start of each day: 1 becomes 2, and 4
					// becomes 0. Both tests use the one value read before either write, so a plot
					// moves through only one of these steps per day.
					if(_valI.Value ==1)
                    {
						LandProperties.SetData<IntType>(landPropertiesTableName, landID, "shadeTreePlanted",new IntType(2));

					}
					if (_valI.Value == 4)
					{
						LandProperties.SetData<IntType>(landPropertiesTableName, landID, "shadeTreePlanted", new IntType(0));

					}
					
					if (busy > 0)
					{
						_valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "treatmendID");
						if (_valI.Value > 0)
						{
							landTreatmentID = "treatment" + _valI.Value;
							_valI = LandManagement.GetData<IntType>(landManagementTableName, landTreatmentID, "workerReq");
							_valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
							workers = _valI1.Value - _valI.Value;
							GameState.SetData(gameStateTableName, globals, "workers", new IntType(workers));
						}
					}

				}
			}

			// Popup indexes are 1-based, so area x is passed as x + 1.
			for (int x = 0; x < farmNos; x++)
            {
				_UIManager.UpdateLandPopup(x + 1);
            }
			int len = _UIManager.facilityArea.Length;
			for (int x = 0; x < len; x++)
            {
				_UIManager.UpdateFacilityPopup(x + 1);
            }

			//==========================================orders======================================
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "level");
			// Below level 3 the order generator makes orders; from level 3 on, the store sells
			// instead.
			if (_valI.Value < 3)
			{
				_orderGenerator.checkAndGenerateOrder();
			}
			else
			{
				_storeLoader.SellFromStore();
			}
			             
			// LandSelected(0) leaves no land selected. StatsRefresh then shows the workers and
			// money settled above.
			_UIManager.LandSelected(0);
			_UIManager.StatsRefresh();
			_initDay = false;
		}

		/// <summary>
		/// Returns true when at least one land with a farm has water of 10 or less on its 0-100
		/// scale. Plots at 35, 8 and 60 give true. Land without a farm is skipped. The method also
		/// overwrites the shared farmNos, ID, landID and farmID fields.
		/// </summary>
		private bool checkforWaterWarning()
        {
			bool result = false;
			farmNos = _UIManager.farmland.Length;
			float currentWater;
			for (int k = 0; k < farmNos; k++)
            {
				LandSelectButton _LandSelectButton = _UIManager.farmland[k].GetComponent<LandSelectButton>();
				ID = _LandSelectButton.ID;
				landID = "land" + ID;
				farmID = "farm" + ID;
				_valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "bought");
				bool lpBought = _valB.Value;
				_valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "hasFarm");
				if (_valB.Value)
                {
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "water");
					currentWater = _val.Value;
					if (currentWater <= 10)
						result = true;

				}
			}
			return result;
        }
		/// <summary>
		/// Simulates one farm day for every farmland in UIManager order, then ticks facility timers
		/// and pays wages. Inside each plot the order is: busy counters, plucking, soil drift,
		/// water, then growth. Plucking comes before growth, so today's growth is added to the
		/// leaves left after the harvest. If wages leave the money at 0 or less, the method returns
		/// before any animation.
		/// </summary>
		private void UpdateDay()
		{
			
			bool flag= false;
			farmNos = _UIManager.farmland.Length;

			//==========================================caclulate growth===========================
			for (int x = 0; x < farmNos; x++)
			{
				
				// The button's ID builds the "landN" and "farmN" keys shared by the land and plant
				// tables. cloneID keeps clone0 unless the land is bought, because only the bought
				// branch reads the plant's clone.
				LandSelectButton _LandSelectButton = _UIManager.farmland[x].GetComponent<LandSelectButton>();
				ID = _LandSelectButton.ID;
				landID = "land" + ID;
				farmID = "farm" + ID;
				_valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "bought");
				bool lpBought = _valB.Value;
				_valB = LandProperties.GetData<BoolType>(landPropertiesTableName, landID, "hasFarm");
				bool lpHasFarm = _valB.Value;
				string cloneID = "clone0";
				if (lpHasFarm)
				{
					// The plant busy counter drops by one per day; when it reaches 0 the plant
					// treatment ID is cleared. Any counter still running sets flag, which means
					// the day is animated rather than skipped.
					_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "busy");
					busy = _valI.Value;
					if (busy > 0)
					{
						flag = true;
						busy--;
						busy = Mathf.Max(0, busy);
						PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(busy));
						if (busy <= 0)
						{
							PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "treatmendID", new IntType(0));
						}
					}

				}
				if (lpBought)
				{
					// The land busy counter drops by one per day. Its treatment ID is left as it
					// is.
					_valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "busy");
					busy = _valI.Value;
					if (busy > 0)
					{
						flag = true;
						busy--;
						busy = Mathf.Max(0, busy);
						LandProperties.SetData<IntType>(landPropertiesTableName, landID, "busy", new IntType(busy));
					}
					//update each crop action
					if (lpHasFarm)
					{
						_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive");

						// An active plucking keeps busy at 1 every day, so the plant stays counted
						// as busy and flag is set again on the next day.
						if (_valB.Value)
						{
							//**plucking does not reset landTreatment and plantTreatment to 0, it's handled separately by _plucking.checkEndPlucking() since it has to animate
							PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(1)); //set plantbusy to 1 to make plucking do the transition
							//rest days: after a plucking day the field rests restDays days (restDaysCounter 1..restDays), then plucks again
							_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "restDaysCounter");
							// Rest cycle, traced with restDays 2. A counter of 0 means pluck today
							// and store 1. Next day 1 means rest and store 2. Then 2 means rest, 3
							// is over the limit, so store 0. Then 0 means pluck again. The field
							// plucks every restDays + 1 days, and every day when restDays is 0.
							// The stored rest flag describes the following day.
							_valI1 = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "restDays");
							bool rest = _valI.Value > 0;
							int restDaysCounter = rest ? _valI.Value + 1 : 1;
							if (restDaysCounter > _valI1.Value)
							{
								restDaysCounter = 0;
							}
							PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "restDaysCounter", new IntType(restDaysCounter));
							PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "rest", new BoolType(restDaysCounter > 0));
							// An existing collection gets today's harvest added to it. Otherwise a
							// new one is registered first.
							_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "leafCollectionID");
							_entryName = "leafCollection" + _valI.Value;
							if (rest)
							{
								//resting: no plucking today
							}
							else if (LeafProperties.EntryExists(leafPropertiesTableName, _entryName))
							{
								CalculateYieldAndSave(ID);
								TransferChemicals(ID);
							}
							else
							{
								// First harvest for this farm. A new "leafCollection"+ID entry is
								// registered from the leafCollection0 template, the harvest is
								// added to it, and holding area ID - 1 switches from its empty
								// look to its full look. The code takes holding area ID - 1 to be
								// farm ID's area.
								LeafProperties.RegisterToDatabase(LeafProperties, leafPropertiesTableName, "leafCollection0", "leafCollection" + ID);
								//this is done after pluck so don't search for _LeafLoop.LeafInfo[i].CurrentLeafID since leaf has not been harvested yet
								CalculateYieldAndSave(ID);
								TransferChemicals(ID);

								_child = _UIManager.holdingArea[ID - 1].transform.Find("empty");
								_child1 = _UIManager.holdingArea[ID - 1].transform.Find("full");
								_child1.gameObject.SetActive(true);
								_child.gameObject.SetActive(false);
							}
						}
					}
					//get values
					_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
					cloneID = "clone" + _valI.Value;
					// Drift speed for soil values. Example: drainage 50 and rain 30 give 150 - 40
					// = 110, so each value moves 1/110 of its gap toward the baseline today. More
					// drainage and rain give a smaller divider and a faster drift.
					_val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "rain");
					rain = _val.Value;
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "drainage");
					drainage = _val.Value;
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "iron");
					iron = _val.Value;
					float rateDivider = (150 - ((drainage + rain) / 2f));
					//ph
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "pH");
					pH = _val.Value;
					// pH drifts toward 70, iron toward 1 and npk toward 10. The growth block
					// further down uses the pH and npk read here, before today's drift.
					LandProperties.SetData<FloatType>(landPropertiesTableName, landID, "pH", new FloatType(converge(pH, 70, rateDivider)));
					//iron
					LandProperties.SetData<FloatType>(landPropertiesTableName, landID, "iron", new FloatType(converge(iron, 1, rateDivider)));
					//npk
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "npk");
					npk = _val.Value;
					LandProperties.SetData<FloatType>(landPropertiesTableName, landID, "npk", new FloatType(converge(npk, 10, rateDivider)));
					//all the other compounds
					float compoundValue = 0;
					// The other compounds drift toward 5. A farmed plot drifts both its plant and
					// its land values; land without a farm drifts only its land values.
					float baselineValue = 5;
					for (int i = 1; i < compoundName.Length; i++)
					{
						if (lpHasFarm)
						{
							_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, compoundName[i]);
							compoundValue = _val.Value;
							PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, compoundName[i], new FloatType(converge(compoundValue, baselineValue, rateDivider)));

							_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, compoundName[i]);
							compoundValue = _val.Value;
							LandProperties.SetData<FloatType>(landPropertiesTableName, landID, compoundName[i], new FloatType(converge(compoundValue, baselineValue, rateDivider)));
						}
						else
						{
							_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, compoundName[i]);
							compoundValue = _val.Value;
							LandProperties.SetData<FloatType>(landPropertiesTableName, landID, compoundName[i], new FloatType(converge(compoundValue, baselineValue, rateDivider)));
						}

					}

					//==========================================growth algortithm======================================
					float k = 0.2f; //how fast objects dry up
					float l = 0.1f; //how fast dry objects absorb water
					float m = 0.5f; //how fast overspill gets created
					//get currentWater
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "water");
					// The water model works on a 0-1 scale. Stored percentages are multiplied by
					// 0.01 on the way in and by 100 on the way out.
					float currentWater = _val.Value * 0.01f;
					Debug.Log("currentWater" + currentWater);
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "terroirWater");
					float terroirWater = _val.Value * 0.01f;
					Debug.Log("terroirWater" + terroirWater);
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "drainage");
					drainage = _val.Value * 0.01f; //to convert 0-100% to 0-1
					Debug.Log("drainage" + drainage);
					_val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "humidity");
					humidity = _val.Value * 0.01f;
					Debug.Log("humidity" + humidity);
					_val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "tempH");
					float tempH = _val.Value;
					_val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "tempL");
					float tempL = _val.Value;
					float currentTemp = (tempH + tempL) / 2.0f;
					Debug.Log("currentTemp" + currentTemp);
					_val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "rain");
					float currentRain = _val.Value * 0.01f;
					Debug.Log("currentRain" + currentRain);
					//calculate the changes
					float newDrain = currentWater - terroirWater * Mathf.Max(0, currentWater - terroirWater);
					// newDrain takes away part of any water above the terroir level. newDry is
					// evaporation, larger when humidity is low and the mean temperature is high.
					// newAdd is rain plus a pull up toward terroir when the soil is drier than it.
					Debug.Log("newDrain" + newDrain);
					float newDry = currentWater - k * (1 - humidity) * currentTemp / 40;
					Debug.Log("newDry" + newDry);
					float newAdd = m * (currentRain + l * Mathf.Max(0, terroirWater - currentWater));
					Debug.Log("newAdd" + newAdd);
					// The larger of the two losses wins. Example: water 0.6, terroir 0.5, humidity
					// 0.7, mean temperature 25 and rain 0.2. Then newDrain = 0.6 - 0.5 * 0.1 =
					// 0.55, newDry = 0.6 - 0.2 * 0.3 * 25 / 40 = 0.5625 and newAdd = 0.5 * 0.2 =
					// 0.1. The result is min(0.55, 0.5625) + 0.1 = 0.65, stored as 65.
					float newWater = Mathf.Clamp(Mathf.Min(newDrain, newDry) + newAdd, 0, 1);
					Debug.Log("newWater" + newWater);
					LandProperties.SetData<FloatType>(landPropertiesTableName, landID, "water", new FloatType(newWater*100));
					water = newWater*100;
				}
				// Growth runs for every plot with a farm. It uses the pH, npk, drainage and water
				// fields set in the land block above.
				if (lpHasFarm)
				{
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "plantAge");
					plantAge = _val.Value;
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "root");
					root = _val.Value;
					_val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, "rooting");
					rooting = _val.Value;
					// Root gain gets smaller with age in years. Age 100 counts as 1 year and gives
					// 9/10 = 0.9; age 672 is 2 years and gives 0.8. Root 40 with rooting 60 adds
					// 100/2000 = 0.05, for a total of 0.85. The age term reaches 0 at 10 years.
					// Root is kept inside 0..100.
					effect = Mathf.Clamp(10 - Mathf.Max(1, plantAge / daysInAYear), 0, 10) / 10f + (root + rooting) / 2000f;
					root = root + effect;
					root = Mathf.Clamp(root, 0, 100);
					PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "root", new FloatType(root));

					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "height");
					height = _val.Value;
					_val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, "yield");
					yield = _val.Value;
					// Height uses the same age term plus the clone's yield/1000, so yield 50 adds
					// 0.05. Height is kept inside 0..100.
					effect = Mathf.Clamp(10 - Mathf.Max(1, plantAge / daysInAYear), 0, 10) / 10f + yield / 1000f;
					height += effect;
					height = Mathf.Clamp(height, 0, 100);
					PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "height", new FloatType(height));

					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pluckingTable");
					pluckingTable = _val.Value;
					// The plucking table drops by at least 0.1 per day, and by more after the
					// first year: age 672 gives 2 / 10 = 0.2.
					effect = Mathf.Max(1, plantAge / daysInAYear) / 10f;
					pluckingTable -= effect;
					pluckingTable = Mathf.Clamp(pluckingTable, 0, 100);
					PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "pluckingTable", new FloatType(pluckingTable));
					//==pest
					_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
					int currentSlot = _valI.Value;
					_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot);
					int gameProgress = _valI.Value;
					_val = GameState.GetData<FloatType>(gameStateTableName, globals, "pluckableDays");
					float pluckableDays = _val.Value;
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");
					pest = _val.Value;
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "weed");
					weed = _val.Value;

					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "plantAge");
					if (_val.Value > pluckableDays && gameProgress > 1)
					{
						_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pestProtection");
						if (_val.Value <= 0)
						{
							//increase pest
							_val = Seasons.GetData<FloatType>(seasonsTableName, "month" + month, "pestM1");
							pestM1 = _val.Value;
							_val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, "pestMax");
							pestMax = _val.Value;
							// Base daily pest gain is pestM1 percent of weed: pestM1 10 and weed
							// 20 give 2. Texture, drainage (now on the 0-1 scale) and water
							// multiply it. Pest is capped at the clone's pestMax and can pass
							// pestCutoff only if pestMax lets it.
							effect = pestM1 / 100f * weed;

							float text_effect = 1f + .2f * (texture / 100f);
							float drain_effect = 1f + .3f * Mathf.Pow(drainage, 2);
							float water_effect = 0.6f + 0.4f * Mathf.Pow(water / 100f, 0.5f);
							float pest_factor = text_effect * drain_effect * water_effect;
							pest = Mathf.Clamp(pest + effect * pest_factor, 0, pestMax);
							PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "pest", new FloatType(pest));
							if (pest > pestCutoff)
							{
								//plant is dead
								PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(0));
								PlantProperties.SetData<BoolType>(plantPropertiesTableName, farmID, "pluckingActive", new BoolType(false));
							}
						}
					}
					// Protection drops by one per day, floored at 0, and after the pest check. So
					// a plant with 1 day left is protected today and exposed tomorrow.
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pestProtection");
					float pestProtection = _val.Value;
					pestProtection--;
					pestProtection = Mathf.Max(pestProtection, 0);
					PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "pestProtection", new FloatType(pestProtection));
					//==weed
					float text_effect2 = 1f + .25f * (texture / 100f);
					float drain_effect2 = 1f + .5f * Mathf.Pow(drainage, 2);
					float water_effect2 = .3f + .7f * Mathf.Pow(water / 100f, 0.5f);
					float weed_factor = text_effect2 * drain_effect2 * water_effect2;
					effect = rain / 1000f;
					weed = (weed + effect) * weed_factor;
					weed = Mathf.Clamp(weed, 0, 100);
					PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "weed", new FloatType(weed));
					//==========================================compute growth======================================
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "altitude");
					lpAltitude = _val.Value;
					_val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, "altitude");
					cloneAltitude = _val.Value;
					_val = LandProperties.GetData<FloatType>(landPropertiesTableName, landID, "shade");
					shade = _val.Value;
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "growthFactor");
					growthM1 = _val.Value;

					//ph
					float factor_pH = 1f - 0.7f * (float)Math.Pow(Math.Abs((pH - 50f) / 50f), 2);

					//npk
					float factor_NPK = (float)Math.Pow(npk / 100f, 0.2f);
					//texture
					float factor_texture = 0.75f + 0.25f * Mathf.Pow(texture / 100f, 0.2f);
					//depth
					float factor_depth = 0.75f + 0.25f * Mathf.Pow(depth / 100f, 0.2f);
					//water
					float factor_water = (float)Math.Pow(water / 100f, 0.2f);
					//shade
					float factor_shade = 1f - 0.5f * (float)Math.Pow(shade / 100f, 2);
					//do same for cloudCover, clamp between old factor_shade value and 1 after cloudCover added
					_val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "cloudCover");
					// Cloud cover lifts the shade factor toward 1 by that share of the remaining
					// gap. Full shade gives 0.5, and 40% cloud raises it to 0.5 + 0.5 * 0.4 = 0.7.
					float cloudCover = _val.Value * 0.01f;
					Debug.Log("cloudCover" + cloudCover);
					factor_shade += (1 - factor_shade) * cloudCover;
					//height
					float factor_height = (float)Math.Pow(height / 100f, 0.5f);
					//plucking table
					float factor_pluckingTable = 0.5f + 0.5f * (float)Math.Pow(pluckingTable / 100f, 0.5f);
					//root
					float factor_root = 0.5f + 0.5f * (float)Math.Pow(root / 100f, 0.5f);
					//pest
					float factor_pest = .25f + .75f * (float)Math.Pow((100f - pest) / 100f, 0.3f);
					//weed
					float factor_weed = 0.5f + 0.5f * (float)Math.Pow((100f - weed) / 100f, 2);

					//growth
					growthM1 = Math.Max(0, growthM1 * factor_height * factor_root * factor_pluckingTable * factor_pest * factor_weed);
					// Growth is the clone's yield times the square root of all the factors
					// multiplied together. Yield 50 with a product of 0.36 gives 30. The result is
					// kept inside 0..100 and stored.
					effect = yield * Mathf.Sqrt(growthM1 * factor_pH * factor_NPK * factor_texture * factor_depth * factor_water * factor_shade);
					growth = Mathf.Clamp(effect, 0, 100);

					Debug.Log("height_factor" + factor_height);
					Debug.Log("pluckingTable_factor" + factor_pluckingTable);
					Debug.Log("root_factor" + factor_root);
					Debug.Log("pest_factor" + factor_pest);
					Debug.Log("growth Factor" + growthM1);
					Debug.Log("yield" + yield);
					Debug.Log("pH" + pH);
					Debug.Log("factor_pH" + factor_pH);
					Debug.Log("factor_NPK" + factor_NPK);
					Debug.Log("factor_texture" + factor_texture);
					Debug.Log("factor_depth" + factor_depth);
					Debug.Log("factor_water" + factor_water);
					Debug.Log("factor_shade" + factor_shade);


					Debug.Log("growth" + growth);
					PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "growth", new FloatType(growth));
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "tenderLeaves");
					tenderLeaves = _val.Value;
					_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "matureLeaves");
					matureLeaves = _val.Value;
					_val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, "shoot");
					shoot = _val.Value;
					_valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "area");
					int area = _valI.Value;
					// The seasonal multiplier is scaled by 0.005. Example: growth 40 and a
					// seasonal value of 50 give 0.25, so tender leaves gain 10 and mature leaves
					// gain 5. Area 1000 with yield 50 caps tender leaves at 75 and mature leaves
					// at 45.
					_val1 = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "growthM1");
					float growthM1_val = _val1.Value * 0.005f;
					Debug.Log("growthImpactsYield"+ growthM1_val);
					Debug.Log("growth" + growth);
					Debug.Log("tenderLeaves before add" + tenderLeaves);
					tenderLeaves = Mathf.Clamp(tenderLeaves + growth * growthM1_val, 0, (area * yield) * 0.0015f);
					Debug.Log("tenderLeaves after add" + tenderLeaves);
					matureLeaves = Mathf.Clamp(matureLeaves + growth * 0.5f * growthM1_val, 0, (area * yield) * 0.0009f);
					PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "tenderLeaves", new FloatType(tenderLeaves));
					PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "matureLeaves", new FloatType(matureLeaves));
					// Age rises by one each day, stored as a float.
					plantAge++;
					PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "plantAge", new FloatType(plantAge));
					
				}
			}

			//set HoldingArea to current day manager state
			if (LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + tgsData._currentlySelectedLeafID) && tgsData._currentlySelectedLeafID > 0)
			{

				// Re-selects the currently selected leaf holding area so it shows today's values,
				// unless that collection is flagged as in the factory.
				_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, "leafCollection" + tgsData._currentlySelectedLeafID, "factory");
				if (!_valB.Value)
				{
					_UIManager.HoldingAreaSelected(tgsData._currentlySelectedLeafID, false, 0);
				}
			}

			holdingAreaNos = _UIManager.holdingArea.Length;

			// Refreshes every holding area from the tables. Factory-linked areas show their
			// factory slot's collection, and field areas show their own leaf collection.
			for (int x = 0; x < holdingAreaNos; x++)
			{
				HoldingAreaSelectButton _HoldingAreaSelectButton = _UIManager.holdingArea[x].GetComponent<HoldingAreaSelectButton>();
				ID = _HoldingAreaSelectButton.factorySlotID;
				if (_HoldingAreaSelectButton.factory)
				{
					
					factoryID = "slot" + _HoldingAreaSelectButton.factorySlotID;
					
					_stringValue = FactorySlots.GetData<StringType>(factorySlotsTableName, factoryID, "leafCollectionID");
					string leafCollectionID = _stringValue.Value;
					// A factory slot holding a real collection (anything other than
					// leafCollection0 that exists) shows its kg rounded to 0.1, plus a coin once
					// the leaf is ready. Otherwise the area shows 0 kg with no leaf.
					if (!leafCollectionID.Equals("leafCollection0") && LeafProperties.EntryExists(leafPropertiesTableName, leafCollectionID))
					{
						_child = _UIManager.holdingArea[x].transform.Find("Leaf");
						_child.gameObject.SetActive(true);
						_child = _UIManager.holdingArea[x].transform.Find("kgs");
						_text = _child.GetComponent<TextMeshPro>();
						_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "kgs");
						double roundedValue = System.Math.Round(_val.Value, 1);
						_text.text = roundedValue.ToString() + " kg";
						_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, leafCollectionID, "ready");
						if (_valB.Value)
						{
							_child = _UIManager.holdingArea[x].transform.Find("coin");
							_child.gameObject.SetActive(true);
						}
					}
					else
					{
						_child = _UIManager.holdingArea[x].transform.Find("kgs");
						_text = _child.GetComponent<TextMeshPro>();
						_text.text = "0 kg";
						_child = _UIManager.holdingArea[x].transform.Find("Leaf");
						_child.gameObject.SetActive(false);
					}
					
				}
				else
				{
					// A field area shows full or empty depending on whether its leafID's
					// collection exists. The kg label reads the collection numbered by the area's
					// position, x + 1.
					int ID1 = _HoldingAreaSelectButton.leafID;
					bool entryExist = LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + ID1);
					_child = _UIManager.holdingArea[x].transform.Find("empty");
					 _child1 = _UIManager.holdingArea[x].transform.Find("full");
					
					if (entryExist)
					{
						_child1.gameObject.SetActive(true);
						_child.gameObject.SetActive(false);

						_child = _UIManager.holdingArea[x].transform.Find("Leaf");
						_child.gameObject.SetActive(true);
						
						_child = _UIManager.holdingArea[x].transform.Find("kgs");
						_text = _child.GetComponent<TextMeshPro>();
						_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, "leafCollection" + (x + 1), "kgs");
						roundedValue = (float)System.Math.Round(_val.Value, 1);
						_text.text = roundedValue.ToString() + " kg";

					}
					else
                    {
						_child.gameObject.SetActive(true);
						_child1.gameObject.SetActive(false);

						_child = _UIManager.holdingArea[x].transform.Find("Leaf");
						_child.gameObject.SetActive(false);

						_child = _UIManager.holdingArea[x].transform.Find("kgs");
						_text = _child.GetComponent<TextMeshPro>();
						_text.text = "0 kg";
					}
					
				}
				
			}

			//==========================================facility construction or decon======================================
			int facilityLen = _UIManager.facilityArea.Length;
			// Facility timers, traced with constructing 3. Later days store 2, 1, 0, then -1 as
			// construction finishes, with the callout shown on each of those days. A finished
			// facility then counts down deconstructing in the same way once a deconstruction value
			// inside 0..499 has been set.
			for (int i = 0; i < facilityLen; i++)
			{
				facilityID = "facilitySlot" + (i + 1);
				_valB = FacilitySlots.GetData<BoolType>(facilitySlotsTableName, facilityID, "hasFacility");
				if (_valB.Value)
				{
					_valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, facilityID, "constructing");
					int constructing = _valI.Value;
					if (constructing >= 0 && constructing < 500)
					{
						flag = true;
						constructing--;
						FacilitySlots.SetData<IntType>(facilitySlotsTableName, facilityID, "constructing", new IntType(constructing));
						_child = _UIManager.facilityArea[i].transform.Find("callout");
						_child.gameObject.SetActive(true);

					}
					else
					{
						_child = _UIManager.facilityArea[i].transform.Find("callout");
						_child.gameObject.SetActive(false);
					}
					// Equal to 0 only on the day the counter steps from 1 to 0, so facility1 adds
					// workerinQuarter to maxWorkers and workers once per build.
					if (constructing == 0)
					{
						_stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID, "facilityID");
						if (_stringValue.Value == "facility1")
						{
							//add workers

							_valI = GameState.GetData<IntType>(gameStateTableName, globals, "maxWorkers");
							int maxWorkers = _valI.Value;
							maxWorkers = maxWorkers + _UIManager.workerinQuarter;

							_valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
							int workers = _valI.Value;
							workers = workers + _UIManager.workerinQuarter;
							GameState.SetData<IntType>(gameStateTableName, globals, "maxWorkers", new IntType(maxWorkers));
							GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(workers));


							_UIManager.StatsRefresh();
						}
					}

					_valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, facilityID, "deconstructing");
					int deconstructing = _valI.Value;
					// Deconstruction only ticks after construction is complete. When it drops
					// below 0, the next InitDay removes the facility.
					if (constructing < 0)
					{
						if (deconstructing >= 0 && deconstructing < 500)
						{
							flag = true;
							deconstructing--;
							FacilitySlots.SetData<IntType>(facilitySlotsTableName, facilityID, "deconstructing", new IntType(deconstructing));
							_child = _UIManager.facilityArea[i].transform.Find("callout");
							_child.gameObject.SetActive(true);
						}
						else
						{
							_child = _UIManager.facilityArea[i].transform.Find("callout");
							_child.gameObject.SetActive(false);
						}
					}
				}

			}
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
			int availableWorkers = _valI.Value;
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "maxWorkers");
			int totalWorkers = _valI.Value;
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "wage");
			int wage = _valI.Value;
			// Wages are charged on the whole workforce, not only the working part. Example: wage
			// 20 and maxWorkers 30 cost 600, so money 5000 becomes 4400, while money 600 becomes 0
			// and bankrupts.
			tgsData.labourExpense = wage * totalWorkers;

			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
			int currentMoney = _valI.Value;
			currentMoney = currentMoney - (wage * totalWorkers);
            // On bankruptcy the new money is not saved, stats are not refreshed and the animation
            // does not start; only the bankrupt panel appears.
            if (currentMoney <= 0)
            {
				bankRuptPanel.SetActive(true);
				return;
            }
            else
            {
				GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(currentMoney));
			}
			

			_UIManager.StatsRefresh();


			// A day with no running counter or facility timer goes straight to factory mode.
			if (!flag)
			{
				skipday = true;
			}
			AnimatedDayProgressStart();
		}
		/// <summary>
		/// Splits a 1-based day count into year, month and week, stores the week and month, and
		/// returns a label. Day 60 gives year 1, month 3, day 4 of the month, "Mar, Week 1, 2022".
		/// Day 337 gives year 2, day 1, "Jan, Week 1, 2023". Day 336 stays in year 1 as December's
		/// day 28, week 4. Day 0 yields week 0.
		/// </summary>
		string calculateDay(int day)
		{
			if (day > daysInAYear)
			{
				year = (day - 1) / daysInAYear;
				temp = day - (year * daysInAYear);
				year++;
			}
			else
			{
				year = 1;
				temp = day;
			}
			flag = true;
			int tempday = 0;
			month = 1;
			while (flag)
			{
				if (temp > daysOfMonth[0])
				{
					temp = temp - daysOfMonth[0];
					tempday++;
					month++;
				}
				else
				{
					currentDay = temp;
					flag = false;
				}
			}
			
			// Days 1-7 of the month are week 1, 8-14 week 2, 15-21 week 3, and any later day week
			// 4. nextDay adds 7 each time, so the dates run 1, 8, 15, 22, then 29, which is day 1
			// of the next month.
			if (currentDay > 0 && currentDay <= 7)
				tempday = 1;
			if (currentDay > 7 && currentDay <= 14)
				tempday = 2;
			if (currentDay > 14 && currentDay <= 21)
				tempday = 3;
			if (currentDay > 21)
				tempday = 4;
			GameState.SetData<IntType>(gameStateTableName, globals, "currentWeek", new IntType(tempday));

			
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "currentMonth");
			GameState.SetData<IntType>(gameStateTableName, globals, "currentMonth", new IntType(month));

            _seasons.ReInitialize();
			// The calendar label shows year 1 as 2022.
			_day = monthName[month - 1] + ", Week " + tempday + ", " + (year + 2021);
			
			tgsData.currentDay = currentDay;
			// Outside demo mode, each recalculated date checks the year bands 5-9, 10-14 and 15 or
			// more. The matching Steam achievement is set only when GetAchievement reports it as
			// not yet reached, and the Achievement component is then refreshed with that
			// achievement's index.
			if (!tgsData.demo)
			{
				if (year >= 5 && year < 10)
				{
					bool achievementReached;
					Steamworks.SteamUserStats.GetAchievement("bus3", out achievementReached);
					if (!achievementReached)
					{
						Steamworks.SteamUserStats.SetAchievement("bus3");
						gameObject.GetComponent<Achievement>().RefreshAchievements(22);
					}
				}
				if (year >= 10 && year < 15)
				{
					bool achievementReached;
					Steamworks.SteamUserStats.GetAchievement("bus7", out achievementReached);
					if (!achievementReached)
					{
						Steamworks.SteamUserStats.SetAchievement("bus7");
						gameObject.GetComponent<Achievement>().RefreshAchievements(23);
					}
				}
				if (year >= 15)
				{
					bool achievementReached;
					Steamworks.SteamUserStats.GetAchievement("bus8", out achievementReached);
					if (!achievementReached)
					{
						Steamworks.SteamUserStats.SetAchievement("bus8");
						gameObject.GetComponent<Achievement>().RefreshAchievements(24);
					}
				}
			}
			return (_day);
		}
		/// <summary>
		/// Moves a value toward the baseline by 1/rateDivider of the gap. Example: 80 toward 70
		/// with a divider of 110 gives 80 - 10/110, about 79.91. A divider of 1 lands exactly on
		/// the baseline.
		/// </summary>
		private float converge(float currentValue, float baselineValue, float rateDivider)
		{
			return (currentValue - (currentValue - baselineValue) / rateDivider);
		}
		/// <summary>
		/// Harvests one farm into its leaf collection. Each enabled pluck type takes a fixed share
		/// of the tender or mature leaf stock, scaled by the pluck instrument's yield. The scaled
		/// amounts are taken off the plant and added to the collection's per-type totals and its kg
		/// total. UpdateDay must have resolved or registered the collection beforehand.
		/// </summary>
		void CalculateYieldAndSave(int ID)
		{
			//yield, pluck, chemical
			float _bud = 0;
			float _first = 0;
			float _2nd = 0;
			float _3rd = 0;
			float _mother = 0;
			float _fish = 0;
			matureLeaves = 0;
			tenderLeaves = 0;
			float kgs = 0;
			farmID = "farm" + ID;
			landID = "land" + ID;

			_val = GameState.GetData<FloatType>(gameStateTableName, globals, "kgsDivider");
			float kgsDivider = _val.Value;

			_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
			string cloneID = "clone" + _valI.Value;
			_valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "area");
			int area = _valI.Value;
			_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "growth");
			float growth = _val.Value;
			_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pluckingTable");
			float pluckingTable = _val.Value;
			_val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, "shoot");
			float shoot = _val.Value;
			_val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, "yield");
			float yield = _val.Value;
			_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pest");
			float pest = _val.Value;
			_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "pluckInstrumentID");
			int pluckInstrumentID = _valI.Value;
			_val = PluckingManagement.GetData<FloatType>(pluckingTableName, "pluckInstrument" + pluckInstrumentID, "yield");
			float pluckingInstrumentFactor = _val.Value;
			Debug.Log("pluckingInstrumentFactor" + pluckingInstrumentFactor);
			_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "tenderLeaves");
			tenderLeaves = _val.Value;
			_val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "matureLeaves");
			matureLeaves = _val.Value;
			_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "bud");
			if (_valB.Value)
			{
				// Shares of stock: bud 10%, first and second leaf 20% each of tender leaves; third
				// and mother leaf 20% each, and fish leaf 10%, of mature leaves.
				_bud = tenderLeaves * 0.1f;
			}
			else
				_bud = 0;
			_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "firstLeaf");
			if (_valB.Value)
			{
				_first = tenderLeaves * 0.2f;
			}
			else
				_first = 0;
			_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "2ndLeaf");
			if (_valB.Value)
			{
				_2nd = tenderLeaves * 0.2f;

			}
			else
				_2nd = 0;
			_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "3rdLeaf");
			if (_valB.Value)
			{
				_3rd = matureLeaves * 0.2f;
			}
			else
				_3rd = 0;
			_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "motherLeaf");
			if (_valB.Value)
			{
				_mother = matureLeaves * 0.2f;
			}
			else
				_mother = 0;
			_valB = PlantProperties.GetData<BoolType>(plantPropertiesTableName, farmID, "fishLeaf");
			if (_valB.Value)
			{
				_fish = matureLeaves * 0.1f;
			}
			else
				_fish = 0;
			// Example: tender 75 with bud, first and second leaf enabled gives 7.5 + 15 + 15 =
			// 37.5; an instrument factor of 0.8 makes 30 kg, rounded to 0.1.
			kgs = (_bud + _first + _2nd + _3rd + _mother + _fish) * pluckingInstrumentFactor;
			kgs = (float)System.Math.Round(kgs, 1);
			_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "leafCollectionID");
			string leafCollectionID = "leafCollection" + _valI.Value;
			float valueToSave = 0;
			Debug.Log("tenderLeaves before sub" + tenderLeaves);
			// The stock loses the scaled amount, so 75 tender leaves become 45 in the example. The
			// later growth step in UpdateDay reads these reduced values back.
			tenderLeaves = tenderLeaves - (_bud + _first + _2nd) * pluckingInstrumentFactor;
			Debug.Log("tender sub" + (_bud + _first + _2nd) * pluckingInstrumentFactor);
			Debug.Log("tenderLeaves after sub" + tenderLeaves);
			matureLeaves = matureLeaves - (_3rd + _mother + _fish) * pluckingInstrumentFactor;
			Debug.Log("mature sub" + (_3rd + _mother + _fish) * pluckingInstrumentFactor);
			Debug.Log("tenderLeaves" + tenderLeaves);
			PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "tenderLeaves", new FloatType(tenderLeaves));
			Debug.Log("matureLeaves" + matureLeaves);
			PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "matureLeaves", new FloatType(matureLeaves));

			_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
			// The collection records which clone its leaf came from.
			LeafProperties.SetData<IntType>(leafPropertiesTableName, leafCollectionID, "cloneID", new IntType(_valI.Value));

			// Each pluck type is added to the running total already in the collection, so repeated
			// harvests into the same collection accumulate.
			entryName = "bud";
			valueToSave = _bud * pluckingInstrumentFactor; 
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName);
			valueToSave += _val.Value;
			LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName, new FloatType(valueToSave));

			entryName = "firstLeaf";
			valueToSave = _first * pluckingInstrumentFactor;
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName);
			valueToSave += _val.Value;
			LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName, new FloatType(valueToSave));

			entryName = "2ndLeaf";
			valueToSave = _2nd * pluckingInstrumentFactor;
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName);
			valueToSave += _val.Value;
			LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName, new FloatType(valueToSave));

			entryName = "3rdLeaf";
			valueToSave = _3rd * pluckingInstrumentFactor;
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName);
			valueToSave += _val.Value;
			LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName, new FloatType(valueToSave));

			entryName = "motherLeaf";
			valueToSave = _mother * pluckingInstrumentFactor;
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName);
			valueToSave += _val.Value;
			LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName, new FloatType(valueToSave));

			entryName = "fishLeaf";
			valueToSave = _fish * pluckingInstrumentFactor;
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName);
			valueToSave += _val.Value;
			LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName, new FloatType(valueToSave));

			entryName = "kgs";
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName);
			// The kg total is rounded again after adding, which keeps it at one decimal place.
			kgs = (float)System.Math.Round(kgs + _val.Value, 1);
			LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName, new FloatType(kgs));
		}
		/// <summary>
		/// Fills a leaf collection's chemistry. The ten precursor compounds come from
		/// Plucking.precursorCalc. Each compound row from compound2 upward is then derived from its
		/// precursor and the clone's value for it. Plant-side compounds are written under their own
		/// name, the rest under an "M" prefix.
		/// </summary>
		void TransferChemicals(int ID)
		{
			string name;
			float value = 0; ;
			float value2 = 0;
			farmID = "farm" + ID;

			_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "leafCollectionID");
			string leafCollectionID = "leafCollection" + _valI.Value;
			int compounds = LeafChemicalsStatic.GetEntriesFromTable(leafChemicalsStaticTableName).Count;
			int flavourLen = flavour.Length;
			int pluckTypeLen = pluckType.Length;
			float value3 = 0;
			//precursorCalc
			float[] precursors = _plucking.precursorCalc(ID);
			// precursorCalc must return at least ten values, one for each compoundName index.
			for (int i = 0; i <= 9; i++)
			{
				LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, compoundName[i], new FloatType(precursors[i]));
			}
			// The rows must be named compound1 to compoundN without gaps, where N is the number of
			// entries in the static table; compound1 is set from enzymes after the loop. Example:
			// precursor 40 with a clone value of 50 gives 40 * 50 * 0.01 = 20, clamped to 1.
			// Precursor 40 with no clone column gives 0.4.
			for (int x = 2; x <= compounds; x++)
			{
				name = "compound" + x;
				value = 0;
				_valB = LeafChemicalsStatic.GetData<BoolType>(leafChemicalsStaticTableName, name, "inPlant");
				bool inPlant = _valB.Value;
				_stringValue = LeafChemicalsStatic.GetData<StringType>(leafChemicalsStaticTableName, name, "name");
				_stringValue = LeafChemicalsStatic.GetData<StringType>(leafChemicalsStaticTableName, name, "precursor");
				entryName = _stringValue.Value; //this get's the name of the precursor in leaf so the actual factor can be calculated
				_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, entryName);
				value2 = _val.Value; //this is the initial value in leaf
				_valI = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "cloneID");
				string cloneID = "clone" + _valI.Value;
				bool valueExists = CloneProperties.ValueExists(clonePropertiesTableName, cloneID, name);
				if (valueExists)
				{
					_val = CloneProperties.GetData<FloatType>(clonePropertiesTableName, cloneID, name);
					value3 = _val.Value; //this is to obtain compound value from clone
				}
				else
				{
					value3 = 0;
				}
				//check if clone has it; calculate value
				if (valueExists)
				{
					value = value2 * value3 * 0.01f;
				}
				else
				{
					value = value2 * 0.01f;
				}
				value = Mathf.Clamp(value, 0, 1);
				if (inPlant)
				{
					LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, name, new FloatType(value));
				}//transfer to M table
				else
				{
					LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "M" + name, new FloatType(value));
				}
			}
			//transfer enzyme from Compound1 to M-Compound1
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, leafCollectionID, "enzymes");
			// Mcompound1 is enzymes scaled by 0.01, with no clamp.
			LeafProperties.SetData<FloatType>(leafPropertiesTableName, leafCollectionID, "Mcompound1", new FloatType(_val.Value * 0.01f));
		}
		//============================================animated day progress======================

		void AnimatedDayProgressStart()
		{
			// Locks the controls, then plays the day animation, or shows the localized skip
			// message when skipday is set. Scheduled plucking, treatment, clone-planting and
			// facility work markers play their animations. Factory mode follows straight away on a
			// skipped day, or after two seconds through Waiter.
			farmNos = _UIManager.farmland.Length;
			playButton.interactable = false;
			fastForwardButton.interactable = false;
			fastForwardButton2.interactable = false;
			skipButton.interactable = false;
			_dayprogress.interactable = false;
			
			if (!skipday)
			{
				progressCycle.GetComponent<Animator>().SetTrigger("anim");
			}
			else
            {
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_348", tgsData.language);
				_UIManager.simpleMessage(_stringValue.Value); //language update
			}

			// Each scheduled job hides the plot's callout and triggers its marker's animation.
			// Treatment markers animate every child that has an Animator.
			for (int i = 0; i < farmNos; i++)
			{
				LandSelectButton _LandSelectButton = _UIManager.farmland[i].GetComponent<LandSelectButton>();
				if (_LandSelectButton.pluckingScheduled != null)
				{
					_child = _UIManager.farmland[i].transform.Find("callout");
					_child.gameObject.SetActive(false);
					_LandSelectButton.pluckingScheduled.GetComponent<Animator>().SetTrigger("anim");

				}
				if (_LandSelectButton.treatmentScheduled != null)
				{
					_child = _UIManager.farmland[i].transform.Find("callout");
					_child.gameObject.SetActive(false);
					for (int j = 0; j < _LandSelectButton.treatmentScheduled.transform.childCount; j++)
					{
						Animator _Animator = _LandSelectButton.treatmentScheduled.transform.GetChild(j).GetComponent<Animator>();
						if (_Animator != null)
						{
							_Animator.SetTrigger("anim");
						}
					}
				}
				if (_LandSelectButton.clonePlantingScheduled != null)
				{
					_child = _UIManager.farmland[i].transform.Find("callout");
					_child.gameObject.SetActive(false);
					_LandSelectButton.clonePlantingScheduled.GetComponent<Animator>().SetTrigger("anim");
				}
			}
			for (int i = 0; i < _UIManager.facilityArea.Length; i++)
			{
				FacilitySelectButton _facilitySelectButton = _UIManager.facilityArea[i].GetComponent<FacilitySelectButton>();
				if (_facilitySelectButton.facilityWIP != null)
				{
					 _child = _facilitySelectButton.facilityWIP.transform.Find("WIP");
					_child.GetComponent<Animator>().SetTrigger("anim");
				}
				if (_facilitySelectButton.facilityDWIP != null)
				{
					_child = _facilitySelectButton.facilityDWIP.transform.Find("DWIP");
					_child.GetComponent<Animator>().SetTrigger("anim");
				}

			}
			// A skipped day calls the stop step directly, with no delay.
			if(skipday)
			{
				AnimatedDayProgressStop();
            }
			else
			farmCo = StartCoroutine(Waiter());
		}
		/// <summary>
		/// Ends the farm phase and enters factory mode. It cancels a pending Waiter, shows FieldB
		/// on plots with clone planting scheduled, clears callouts and selection marks, resets the
		/// selected land, facility and leaf IDs, and swaps canvas input from farm to factory. It
		/// then starts the LeafLoop factory run and opens the leaf inspector.
		/// </summary>
		void AnimatedDayProgressStop()
		{
			if (farmCo != null)
			{
				StopCoroutine(farmCo);
			}
			farmNos = _UIManager.farmland.Length;
			int facilityNos = _UIManager.facilityArea.Length;
			for (int i = 0; i < farmNos; i++)
			{
				LandSelectButton _LandSelectButton = _UIManager.farmland[i].GetComponent<LandSelectButton>();
				if (_LandSelectButton.clonePlantingScheduled != null)
				{
					_child = _UIManager.farmland[i].transform.Find("FieldB");
					_child.gameObject.SetActive(true);
				}
				//delete callout
				_child = _UIManager.farmland[i].transform.Find("callout");
				_child.gameObject.SetActive(false);
			}

			for (int i = 0; i <= farmNos - 1; i++)
			{
				_child = _UIManager.farmland[i].transform.Find("Select");
				_child.gameObject.SetActive(false);
			}
			for (int i = 0; i <= facilityNos - 1; i++)
			{
				_child = _UIManager.facilityArea[i].transform.Find("Select");
				_child.gameObject.SetActive(false);
				_child = _UIManager.facilityArea[i].transform.Find("Hover");
				_child.gameObject.SetActive(false);
				_child = _UIManager.facilityArea[i].transform.Find("callout");
				_child.gameObject.SetActive(false);

				facilityID = "facilitySlot" + (i + 1);
				_valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, facilityID, "constructing");
				int constructing = _valI.Value;
			}

			tgsData._currentlySelectedLandID = 0;
			tgsData._currentlySelectedFacilityID = 0;
			tgsData._currentlySelectedLeafID = 0;

			farmlandCanvas.interactable = false;
			farmlandCanvas.blocksRaycasts = false;
			facilityCanvas.interactable = false;
			facilityCanvas.blocksRaycasts = false;
			factoryCanvas.interactable = true;
			factoryCanvas.blocksRaycasts = true;
			machinePanelCanvas.interactable = true;
			machinePanelCanvas.blocksRaycasts = true;

			playButton.interactable = true;
			fastForwardButton.interactable = true;
			fastForwardButton2.interactable = true;
			skipButton.interactable = true;

			farmWorkBG.sprite = darkGreyBox;
			factoryWorkBG.sprite = greenBox;

			// StartFactory is called before play.
			_LeafLoop.StartFactory();

			_LeafLoop.play();

			_leafInspectorButton.ButtonClicked();

			automationCanvas.interactable = true;
			automationCanvas.blocksRaycasts = true;
			_UIManager._crowd = false;

			_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
			int currentSlot = _valI.Value;
			_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot);
			int gameProgress = _valI.Value;
			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "level");
			// The large cloud mask appears once the slot's gameProgress reaches 100 or the level
			// is above 2; otherwise the small one is used. InitDay hides both again.
			if (gameProgress >= 100 || _valI.Value > 2)
			{
				cloudMask.SetActive(true);
			}
			else
			{
				cloudMaskSmall.SetActive(true);
			}

			// Opens tutorial step 103 the first time factory mode starts while the order number is
			// 2.
			if (_orderGenerator.orderNo == 2 && !factorytimeTutSeen)
            {
				_tutorial.tutInitialized = true;
				_tutorial.progress = 103;
				_tutorial.Tut();
				factorytimeTutSeen = true;
            }


			_UIManager.crowdRefresh();


		}
		/// <summary>
		/// Called when the factory day ends. Any pending wait is restarted, so one
		/// recycle-and-advance run follows half a second after the last call.
		/// </summary>
		public void dayEnd()
		{
			if(_nextdaywaiter != null)
            {
				StopCoroutine(_nextdaywaiter);
            }
			_nextdaywaiter = StartCoroutine(nextDayWaiter());
		}

		/// <summary>
		/// Before the day advances, every holding area that shows leaf whose collection is not
		/// marked ready is recycled. The selected leaf ID is reset to 0 for each area and set to
		/// that area's collection just before recycle is called. Field holding areas also hide
		/// their leaf; facility holding areas leave theirs visible.
		/// </summary>
		void recycleAllUnprocessed()
        {
			float kgs = 0;
			for (int x = 0; x < _UIManager.holdingArea.Length; x++)
            {

				tgsData._currentlySelectedLeafID = 0;

				_child = _UIManager.holdingArea[x].transform.Find("Leaf");
				if (_child.gameObject.activeSelf)
                {
					HoldingAreaSelectButton _holdingAreaSelectButton = _UIManager.holdingArea[x].GetComponent<HoldingAreaSelectButton>();
					
					ID = _holdingAreaSelectButton.leafID;
					if (LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + ID))
					{
						_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, "leafCollection" + ID, "ready");
						if (!_valB.Value)
						{
							_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, "leafCollection" + ID, "kgs");
							kgs += _val.Value;
							tgsData._currentlySelectedLeafID = ID;
							_child = _UIManager.holdingArea[x].transform.Find("Leaf");
							
							_child.gameObject.SetActive(false);
							_UIManager.recycle();
						}

					}

					
				}
            }
			for (int x = 0; x < _UIManager.facilityHoldingAreas.Count; x++)
			{

				tgsData._currentlySelectedLeafID = 0;
				
				_child = _UIManager.facilityHoldingAreas[x].transform.Find("Leaf");
				if (_child.gameObject.activeSelf)
				{
					HoldingAreaSelectButton _holdingAreaSelectButton = _UIManager.facilityHoldingAreas[x].GetComponent<HoldingAreaSelectButton>();

					ID = _holdingAreaSelectButton.leafID;
					if (LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + ID))
					{
						_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, "leafCollection" + ID, "ready");
						if (!_valB.Value)
						{
							_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, "leafCollection" + ID, "kgs");
							kgs += _val.Value;
							tgsData._currentlySelectedLeafID = ID;
							_UIManager.recycle();
						}

					}
				}
			}
			// If anything was recycled, a warning shows the total kg rounded to 0.1 with the
			// localized text.
			if(kgs>0)
            {
				double dkgs = System.Math.Round(kgs, 1);

				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_332", tgsData.language);

				_UIManager.warningMessage(dkgs + " " + _stringValue.Value);
            }
			nextDay();
		}
		/// <summary>
		/// Advances to the next turn. It updates revenue, adds 7 to the stored day, resets workers
		/// to maxWorkers minus the absent count from the last InitDay, saves, re-enables the
		/// farm-day button, runs the level-up check and finally starts the new day with InitDay.
		/// </summary>
		public void nextDay()
		{
			_salesManager.updateRevenue();

			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "level");
			int level = _valI.Value;

			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "dayProgress");
			day = _valI.Value;
			// Each turn is one week of game days.
			day = day + 7;
			Debug.Log("dday" + day);
			GameState.SetData<IntType>(gameStateTableName, globals, "dayProgress", new IntType((int)day));

			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "maxWorkers");
			GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_valI.Value - absent));
			
			// The save runs before InitDay, so it holds the new day number and workers but none of
			// the new day's reservations.
			gameObject.GetComponent<DataboxSaver>().Savegame();

			_dayprogress.interactable = true;
			NextDayButton.interactable = false;

			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
			int money = _valI.Value;

			Debug.Log("invoked");
			_challengeLoader.levelUpCheck();

			InitDay();
			
		}

		/// <summary>
		/// Gives the farm animation two seconds before factory mode.
		/// </summary>
		IEnumerator Waiter()
		{
			yield return new WaitForSeconds(2);
			AnimatedDayProgressStop();
		}

		/// <summary>
		/// Waits three seconds after the first load before the first day is set up.
		/// </summary>
		IEnumerator StartWaiter()
		{
			yield return new WaitForSeconds(3);
			InitDay();
		}
		/// <summary>
		/// Half-second delay between the end of the factory day and the recycle-and-advance step.
		/// </summary>
		IEnumerator nextDayWaiter()
		{
			yield return new WaitForSeconds(0.5f);
			recycleAllUnprocessed();

		}
	}
}
