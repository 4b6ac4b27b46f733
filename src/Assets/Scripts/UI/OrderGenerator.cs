/*
 * Creates the current batch of order buttons under a parent object, records deliveries against
 * them, and on shipping pays out the total, updates quality ratings in the GameState database and
 * destroys the orders. checkAndGenerateOrder chooses between a fixed tutorial order and
 * GenerateOrder. GenerateOrder either rolls random orders when level is above zero, or builds one
 * scripted order selected by orderNo when level is zero. orderItemDelivered fills one order at a
 * time, and deliveryButtonPressed settles the whole batch. Until Initialize runs, currentSlot
 * stays 0, so the per-slot keys read from GameData use slot 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random = UnityEngine.Random;
using Databox;

namespace ChartUtil.Demo
{
    public class OrderGenerator : MonoBehaviour {

	public TGSScriptableObjects tgsData;


	//to store game state data
	public DataboxObject GameState;
	//Sales Data
	public DataboxObject Sales;
	//localized strings
	public DataboxObject UILocalizedStatic;
	public DataboxObject GameData; // to store levels and tutorial completion data
	//seasonal order ranges
	public DataboxObject Seasons;

	//table and row names in Databox variables
	string gameStateTableName = "GameState";
	string globals = "globals";
	string salesTableName = "Sales";
	string uItableName = "UILocalizedStatic";
	string seasonsTableName = "Seasons";

	//variables from databox file
	bool dataready;

	string[] whiteTeaPrices = {"whiteA", "whiteB", "whiteC", "whiteD", "whiteE"};
	string[] greenTeaPrices = {"greenA", "greenB", "greenC", "greenD", "greenE"};
	string[] oolongTeaPrices = {"oolongA", "oolongB", "oolongC", "oolongD", "oolongE"};
	string[] blackteaPrices = {"blackA", "blackB", "blackC", "blackD", "blackE"};

	BoolType _valB;
	//prefab to generate for an individual order
	public GameObject orderButtonPrefab;

	//the prefab parent
	public GameObject orderButtonParent;
	public TextMeshProUGUI orderTotal;

	//button to deliver order to factory
	public Button deliveryButton;

	/// <summary>
	/// Both lists receive the same buttons. orderCache loses an entry on each delivery, while
	/// orderCache1 keeps the whole batch until deliveryButtonPressed reads quality and kgs from it
	/// and destroys the buttons.
	/// </summary>
	public List<GameObject> orderCache = new List<GameObject>();
	public List<GameObject> orderCache1 = new List<GameObject>();

	//number of orders generated
	int noOfOrders;
	IntType _level;
	int level;

	//button ID
	string buttonID;

	//temporary gameobject where order button prefab is created
	GameObject createdButton;

	// the generated tea type, kgs, ID, price
	int teaType;
	string leafType;
	int kgs;
	int price;
	IntType _valI;
	FloatType _val;

	//holds text content of created prefab
	string _entryName;
	TextMeshProUGUI _text;

	//holds the order number text
	public TextMeshProUGUI _orderNo;
	/// <summary>
	/// Copied from GameState in GenerateOrder and read again in deliveryButtonPressed to decide on
	/// the next-day arrow. The field is not updated when deliveryButtonPressed increments the
	/// stored value.
	/// </summary>
	public int orderNo;
	string language = "language";
	StringType _stringValue;
	Transform _child;
	int _quality;
	UIManager _UIManager;
	Tutorial _tutorial;
	ChallengeLoader _challengeLoader;

	/// <summary>
	/// The running sum of order values delivered in the current batch, in whole dollars. It is
	/// reset to 0 after each generation and each shipment.
	/// </summary>
	int _total;
	int simcounter;

	string gameDataTableName = "GameData";
	string runTimeData = "runtimeData";

	bool tutDone;
	bool flag;
	int tut;
	int gameProgress;
	int currentSlot;

	LeafLoop _leafLoop;

	OrderButton _orderButton;
	public GameObject _nextDayArrow;
	public Animator _newOrder;

	public CanvasGroup todoList;
	public TextMeshProUGUI todoText;
	public GameObject orderRoot;
	public Animator todoListBG;
	void OnEnable()
	{
		GameState.OnDatabaseLoaded += DatabaseLoaded;
	}

	void OnDisable()
	{
		GameState.OnDatabaseLoaded -= DatabaseLoaded;
	}

	/// <summary>
	/// dataready and flag make Initialize run once, after GameState reports it has loaded.
	/// Initialize then reads currentSlot from the GameData database.
	/// </summary>
	void DatabaseLoaded()
	{
		dataready = true;
		tryInit();
	}

	void tryInit()
	{
		if(dataready){
			if(!flag){
			    Initialize();
			}
		}
	}

	void Initialize(){
		flag = true;
		_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
		currentSlot = _valI.Value;

	}

	void Start(){
		_UIManager = GetComponent<UIManager>();
		_tutorial = GetComponent<Tutorial>();
		_challengeLoader = GetComponent<ChallengeLoader>();
		_leafLoop = GetComponent<LeafLoop>();
	}


	//function called by factory script when delivery van leaves
	public void checkAndGenerateOrder(){

		// Progress and tutorial state are stored per save slot by appending currentSlot to the
		// key. For example, slot 2 reads "gameProgress2" and "tutDone2".
		_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress"+currentSlot.ToString());
		gameProgress = _valI.Value;
		_valB = GameData.GetData<BoolType>(gameDataTableName, runTimeData, "tutDone"+currentSlot.ToString());
		tutDone = _valB.Value;

		// At progress 1 with the tutorial not done, the tutorial order is created without checking
		// pending orders. Otherwise a random or scripted batch is generated only when both caches
		// are empty.
		if(gameProgress == 1 && tutDone == false){
			Debug.Log("GenerateTutOrder");
			GenerateTutOrder();

		}else{
			if(orderCache.Count <= 0 && orderCache1.Count <= 0){
				Debug.Log("GenerateOrder");
				GenerateOrder();
			}
		}


	}

	/// <summary>
	/// Reads this month's rand1 and rand2 from Seasons as the tea type range, then the orderNo and
	/// level globals. After either branch, it resets the running total and its text, disables the
	/// delivery button and calls ChallengeLoader.levelUpCheck.
	/// </summary>
	public void GenerateOrder(){
		//gets today's weather from season's table
		IntType _month = GameState.GetData<IntType>(gameStateTableName, globals, "currentMonth");
		_val = Seasons.GetData<FloatType>(seasonsTableName, "month" + _month.Value.ToString(), "rand1");
		float _rand1 = _val.Value;
		_val = Seasons.GetData<FloatType>(seasonsTableName, "month" + _month.Value.ToString(), "rand2");
		float _rand2 = _val.Value;

	    _newOrder.SetTrigger("animate");

	    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "orderNo");
		Debug.Log("orderNo="+_valI.Value.ToString());
		orderNo = _valI.Value;


	    //get the level in the sales table
	    _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
	    level = _level.Value;
	    Debug.Log("level="+level.ToString());

		if(level >0){
			//roll the dice for the number of orders
			//if level 1 set number of orders to random from 2-3
			if(level == 1){
			    // The integer Random.Range excludes its upper bound, so this gives 2 or 3 orders,
			    // and the level 2 case gives 2 to 4. For levels above 2, noOfOrders is not
			    // assigned and keeps its previous value, which is 0 before any assignment.
			    noOfOrders = Random.Range(2,4);
			}

			//if level 2 set number of orders to random from 2-4
			if(level == 2){
			    noOfOrders = Random.Range(2,5);
			}

			Debug.Log("noOfOrder="+noOfOrders.ToString());
			for(int i = 1; i <= noOfOrders; i++){
			    //create a bunch of stuff for each order
			    createdButton = Instantiate(orderButtonPrefab, new Vector3(0,0,0), Quaternion.identity, orderButtonParent.transform);
			    // Orders are named and given IDs from 1 to noOfOrders, so the IDs restart at 1 in
			    // each batch.
			    createdButton.name = "order"+i.ToString();

			    _orderButton = createdButton.GetComponent<OrderButton>();

			    //set different ID for order
			    _orderButton.ID = i;

			    //set the type of tea
			    teaType = (int)Random.Range(_rand1, _rand2);
			    _orderButton.teaType = teaType;


			    //set the correct localized string
			    if(teaType == 1){
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_188",tgsData.language);
				leafType = _stringValue.Value;
			    }

			    if(teaType == 2){
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_189",tgsData.language);
				leafType = _stringValue.Value;
			    }

			    if(teaType == 3){
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_190",tgsData.language);
				leafType = _stringValue.Value;
			    }
			    if(teaType == 4){
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_191",tgsData.language);
				leafType = _stringValue.Value;
			    }
			    // The prefab is expected to have children named "Type", "kgs", "price" and "tick",
			    // which are found by name here and in orderItemDelivered.
			    _child = createdButton.transform.Find("Type");
			    _text = _child.GetComponent<TextMeshProUGUI>();
			    _text.text = leafType;



			    //roll the dice for the number of kgs per order
			    //level 1 = 1-4
			    //level 2 = 1-5
			    if(level ==0){
				kgs = Random.Range(1,3);
			    }
			    // The integer range excludes its upper bound, so level 1 gives 1 to 4 kg and level
			    // 2 gives 1 to 5 kg. For levels above 2, kgs is not assigned and keeps the value
			    // from the previous order.
			    if(level == 1){
				kgs = Random.Range(1,5);
			    }
			    if(level == 2){
				kgs = Random.Range(1,6);
			    }

			    _orderButton.kgs = kgs;

			    _child = createdButton.transform.Find("kgs");
			    _text = _child.GetComponent<TextMeshProUGUI>();
			    _text.text = kgs.ToString()+" kg";

			    orderCache.Add(createdButton);
			    orderCache1.Add(createdButton);
			    todoList.alpha = 0f;

			}

		}else{
				switch(orderNo){
				case 0:
					break;
				case 1:
				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_397",tgsData.language);
				    _orderNo.text = _stringValue.Value+" #1";
				    createdButton = Instantiate(orderButtonPrefab, new Vector3(0,0,0), Quaternion.identity, orderButtonParent.transform);
				    createdButton.name = _stringValue.Value+" 1";

				    _orderButton = createdButton.GetComponent<OrderButton>();

				    //set different ID for order
				    _orderButton.ID = 1;

				    //set the type of tea
				    teaType = 4;
				    _orderButton.teaType = teaType;

				    _child = createdButton.transform.Find("Type");
				    _text = _child.GetComponent<TextMeshProUGUI>();

				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_191",tgsData.language);
				    _text.text = _stringValue.Value;

				    kgs = 1;

				    _orderButton.kgs = kgs;

				    _child = createdButton.transform.Find("kgs");
				    _text = _child.GetComponent<TextMeshProUGUI>();
				    _text.text = kgs.ToString()+" kg";

				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"todo1",tgsData.language);
				    todoText.text = _stringValue.Value;
				    todoList.alpha = 1f;
				    todoListBG.SetTrigger("anim");

				    orderCache.Add(createdButton);
				    orderCache1.Add(createdButton);
				    break;

				case 2:
				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_397",tgsData.language);
				    _orderNo.text = _stringValue.Value+" #2";
				    createdButton = Instantiate(orderButtonPrefab, new Vector3(0,0,0), Quaternion.identity, orderButtonParent.transform);
				    createdButton.name = _stringValue.Value+" 2";

				    _orderButton = createdButton.GetComponent<OrderButton>();

				    //set different ID for order
				    _orderButton.ID = 2;

				    //set the type of tea
				    teaType = 2;
				    _orderButton.teaType = teaType;

				    _child = createdButton.transform.Find("Type");
				    _text = _child.GetComponent<TextMeshProUGUI>();

				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_189",tgsData.language);
				    _text.text = _stringValue.Value;

				    kgs = 1;

				    _orderButton.kgs = kgs;

				    _child = createdButton.transform.Find("kgs");
				    _text = _child.GetComponent<TextMeshProUGUI>();
				    _text.text = kgs.ToString()+" kg";

				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"todo2",tgsData.language);
				    todoText.text = _stringValue.Value;
				    todoList.alpha = 1f;
				    todoListBG.SetTrigger("anim");

				    orderCache.Add(createdButton);
				    orderCache1.Add(createdButton);
				    break;

				case 3:
				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_397",tgsData.language);
				    _orderNo.text = _stringValue.Value+" #3";
				    createdButton = Instantiate(orderButtonPrefab, new Vector3(0,0,0), Quaternion.identity, orderButtonParent.transform);
				    createdButton.name = _stringValue.Value+" 3";

				    _orderButton = createdButton.GetComponent<OrderButton>();

				    //set different ID for order
				    _orderButton.ID = 3;

				    //set the type of tea
				    teaType = 3;
				    _orderButton.teaType = teaType;

				    _child = createdButton.transform.Find("Type");
				    _text = _child.GetComponent<TextMeshProUGUI>();

				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_190",tgsData.language);
				    _text.text = _stringValue.Value;

				    kgs = 1;

				    _orderButton.kgs = kgs;

				    _child = createdButton.transform.Find("kgs");
				    _text = _child.GetComponent<TextMeshProUGUI>();
				    _text.text = kgs.ToString()+" kg";

				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"todo3",tgsData.language);
				    todoText.text = _stringValue.Value;
				    todoList.alpha = 1f;
				    todoListBG.SetTrigger("anim");

				    orderCache.Add(createdButton);
				    orderCache1.Add(createdButton);
				    break;

				case 4:
				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_397",tgsData.language);
				    _orderNo.text = _stringValue.Value+" #4";
				    createdButton = Instantiate(orderButtonPrefab, new Vector3(0,0,0), Quaternion.identity, orderButtonParent.transform);
				    createdButton.name = _stringValue.Value+" 4";

				    _orderButton = createdButton.GetComponent<OrderButton>();

				    //set different ID for order
				    _orderButton.ID = 1;

				    //set the type of tea
				    teaType = 1;
				    _orderButton.teaType = teaType;

				    _child = createdButton.transform.Find("Type");
				    _text = _child.GetComponent<TextMeshProUGUI>();

				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_188",tgsData.language);
				    _text.text = _stringValue.Value;

				    kgs = 1;

				    _orderButton.kgs = kgs;

				    _child = createdButton.transform.Find("kgs");
				    _text = _child.GetComponent<TextMeshProUGUI>();
				    _text.text = kgs.ToString()+" kg";

				    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"todo4",tgsData.language);
				    todoText.text = _stringValue.Value;
				    todoList.alpha = 1f;
				    todoListBG.SetTrigger("anim");

				    orderCache.Add(createdButton);
				    orderCache1.Add(createdButton);
				    break;
				}
			}


		// Both branches end here, so the total and the delivery button are reset even when no
		// button was created.
		_total = 0;
		orderTotal.text = "$0.00";

		//disable deliveryButton
		deliveryButton.interactable = false;
		_challengeLoader.levelUpCheck();
	}

	public void GenerateTutOrder(){

	_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"todo1",tgsData.language);
	todoText.text = _stringValue.Value;
	todoList.alpha = 0f;

	Debug.Log("tutorder");
	_stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_397",tgsData.language);
	_orderNo.text = _stringValue.Value+" #1";

	createdButton = Instantiate(orderButtonPrefab, new Vector3(0,0,0), Quaternion.identity, orderButtonParent.transform);
	createdButton.name = _stringValue.Value+" 1";

	// This local variable hides the _orderButton field, so the field keeps pointing at the last
	// button made by GenerateOrder.
	OrderButton _orderButton = createdButton.GetComponent<OrderButton>();

	//set different ID for order
	_orderButton.ID = 1;
	teaType = 4;
	_orderButton.teaType = teaType;

    _child = createdButton.transform.Find("Type");
    _text = _child.GetComponent<TextMeshProUGUI>();

    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName,"UI_191",tgsData.language);
    _text.text = _stringValue.Value;

    kgs = 1;

    _orderButton.kgs = kgs;

    _child = createdButton.transform.Find("kgs");
    _text = _child.GetComponent<TextMeshProUGUI>();
    _text.text = kgs.ToString()+" kg";

    orderCache.Add(createdButton);
    orderCache1.Add(createdButton);

    _total = 0;
    orderTotal.text = "$0.00";

    //disable deliveryButton
    deliveryButton.interactable = false;


	}

	//triggered when an item is dropped onto an order button
	public void orderItemDelivered(int orderValue, int index){
		_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress"+currentSlot.ToString());
		gameProgress = _valI.Value;

		// OrderDel runs only at progress 1 once the "firstTut" PlayerPrefs key exists.
		// deliveryButtonPressed calls OrderDel1 when that key is absent.
		if(gameProgress == 1 && PlayerPrefs.HasKey("firstTut")){
			_tutorial.OrderDel();
		}
	  createdButton = orderCache[index];

	    //output + cost to order delivery amount/price
	    _child = createdButton.transform.Find("price");
	    _text = _child.GetComponent<TextMeshProUGUI>();
	    // The value is shown in whole dollars, so 12 is displayed as "$ 12.00".
	    _text.text = "$ "+orderValue+".00";

	    _child = createdButton.transform.Find("tick");
	    _child.gameObject.SetActive(true);


	    _total +=orderValue;
	    orderTotal.text = "$ "+_total+".00";

			orderCache.RemoveAt(index);


		// The delivery button is enabled only when no OrderButton under orderRoot has _enabled
		// set, and this class never changes _enabled itself. Each child is expected to carry an
		// OrderButton. An orderRoot with no children also enables the button.
		bool allBut = true;
		foreach(Transform child in orderRoot.transform)
		{
			Debug.Log(child);
			if(child.GetComponent<OrderButton>()._enabled)
			{
				allBut = false;
			}
		}

		if(allBut){
	    	deliveryButton.interactable = true;
		}

	}

	//ship to factory button
	public void deliveryButtonPressed(){
	    // Adds the batch total to the stored money, adds it to today's income, sets today's sales
	    // to it and increments the stored orderNo.
	    _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
	    int _value = _valI.Value;
	    _value += _total;
	    GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(_value));

			tgsData.todayIncome = tgsData.todayIncome+_total;
			tgsData.todaySales = _total;

			Debug.Log("todayIncome"+tgsData.todayIncome.ToString()+"total"+_total.ToString());

			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "orderNo");
			int _orderNo = _valI.Value;
			_orderNo++;
			GameState.SetData<IntType>(gameStateTableName, globals, "orderNo", new IntType(_orderNo));

	    // Two quality figures are built here. For orders (quality 4, 2 kg) and (quality 2, 1 kg),
	    // _qualityScore = 4*2 + 2*1 = 10, _kgsTotal = 3, and _qualityScore2 = (4 + 2) / 2 = 3.
	    // With an empty orderCache1, _qualityScore2 becomes 0/0, which is NaN.
	    float _qualityScore = 0f;
	    float _kgsTotal = 0f;
			float _qualityScore2 = 0f;
			int _track = orderCache1.Count;
			//go through currentOrders and get the quality and kgs.
	    for(int i=0; i<orderCache1.Count; i++){
		OrderButton _o;
		_o = orderCache1[i].GetComponent<OrderButton>();
		_qualityScore += _o.quality*_o.kgs;
		_kgsTotal += _o.kgs;
		_qualityScore2 += _o.quality;

		Destroy(orderCache1[i]);
	    }
			_qualityScore2 /=_track;

			//clean up the current order
			foreach(Transform child in orderRoot.transform)
			{
				Destroy(child.gameObject);
			}

	    //Add quality score and kgsTotal to the totalshippedKgs and totalRatingKgs.
	    _val = GameState.GetData<FloatType>(gameStateTableName, globals, "totalRatingKgs");
	    // totalRatingKgs accumulates kg-weighted quality and totalShippedKgs accumulates
	    // kilograms. Their ratio is the lifetime kg-weighted average, so 10 over 3 kg gives about
	    // 3.33.
	    float _totalRatingKgs = _val.Value;
	    _val = GameState.GetData<FloatType>(gameStateTableName, globals, "totalShippedKgs");
	    float _totalShippedKgs = _val.Value;

	    _totalRatingKgs = _totalRatingKgs+_qualityScore;
	    _totalShippedKgs = _totalShippedKgs+_kgsTotal;

			float _avgRating = _totalRatingKgs/_totalShippedKgs;
	    GameState.SetData<FloatType>(gameStateTableName, globals, "totalRatingKgs", new FloatType(_totalRatingKgs));
	    GameState.SetData<FloatType>(gameStateTableName, globals, "totalShippedKgs", new FloatType(_totalShippedKgs));

			_valI = GameState.GetData<IntType>(gameStateTableName, globals, "currentWeek");
			int _currentWeek = _valI.Value;

			// Week 1 clears weeks 2 to 4 so their ratings from an earlier cycle are not counted.
			// This week's per-order mean is then stored under "avgRating" plus the week number,
			// for example "avgRating3".
			if(_currentWeek==1){
				GameState.SetData<FloatType>(gameStateTableName, globals, "avgRating2", new FloatType(0f));
				GameState.SetData<FloatType>(gameStateTableName, globals, "avgRating3", new FloatType(0f));
				GameState.SetData<FloatType>(gameStateTableName, globals, "avgRating4", new FloatType(0f));
			}

			//store average rating
			GameState.SetData<FloatType>(gameStateTableName, globals, "avgRating"+_currentWeek.ToString(), new FloatType(_qualityScore2));

	    float _avgTotal = 0f;
	    int _avgRatingsCount = 0;
	    // Only weeks rated above zero are averaged. Week ratings 3, 0, 4 and 0 give (3 + 4) / 2 =
	    // 3.5. A NaN rating fails the > 0 test and is skipped, and with no positive week the
	    // result is 0.
	    for(int i = 1; i <=4; i++){
		_val = GameState.GetData<FloatType>(gameStateTableName, globals, "avgRating"+i.ToString());
		if(_val.Value > 0){
		    _avgTotal = _avgTotal + _val.Value;
		    _avgRatingsCount++;
		}
	    }

	    if(_avgRatingsCount > 0){
		_avgTotal = _avgTotal/_avgRatingsCount;
	    }else{
		_avgTotal = 0f;
	    }


	    GameState.SetData<FloatType>(gameStateTableName, globals, "avgRating", new FloatType(_avgTotal));

	    // Both caches are emptied together, so checkAndGenerateOrder can create a new batch.
	    orderCache1.Clear();
	    orderCache.Clear();
	    _total = 0;
	    orderTotal.text = "$0.00";
	    //disable deliveryButton
	    deliveryButton.interactable = false;



		//tutorial related stuff
		_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress"+currentSlot.ToString());
		gameProgress = _valI.Value;

		// At progress 1 without the "firstTut" key, OrderDel1 runs after the shipment instead of
		// OrderDel.
		if(gameProgress==1 && PlayerPrefs.HasKey("firstTut")== false){
			_tutorial.OrderDel1();
		}

	    //update Stats;

	    _UIManager.StatsRefresh();

			// This uses the orderNo field read when the batch was generated, not the value
			// incremented above. For scripted orders 2 to 4 it shows the tutorial panel and the
			// next-day arrow, and otherwise it hides the arrow.
			if(orderNo >1 && orderNo < 5){
				_tutorial.tutorialPanel.GetComponent<CanvasGroup>().alpha = 1f;
				_nextDayArrow.SetActive(true);
			}else{
				_nextDayArrow.SetActive(false);
			}

	}



    }
}
