/*
 * Waits for the GameState database to report that it has loaded, then runs a loading sequence
 * once. The sequence reads the current save slot's progress and tutorial flag from GameData, may
 * show a tutorial recommendation, picks a tutorial stage or sandbox setup from the progress value,
 * and then fades out and hides the loading canvas. OnEnable must run before the load event fires,
 * because it subscribes the handler and caches the components the sequence uses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Steamworks;
using Databox;
using ChartUtil.Demo;
using TMPro;

namespace ChartUtil.Demo
{
public class LevelLoader : MonoBehaviour 
{
    string gameStateTableName = "GameState";
    string uItableName = "UILocalizedStatic";
    string globals = "globals";

    string gameDataTableName = "GameData";
    string runTimeData = "runtimeData";

	public TGSScriptableObjects tgsData;
	public DataboxObject GameState;
	public DataboxObject GameData;
	public DataboxObject UILocalizedStatic;
	public GameObject canvasLoader;

	private LeafLoop _leafLoop;
	private BoolType _valB;

	//database
    private bool dataready = false;
    public GameObject tutRecommendMessage;
    public GameObject arrowIfTutNotSeen;
    public GameObject processPanelButton;
	private Button _button;
	private Tutorial _tutorial;
	private DataboxSaver _databoxSaver;

	//game progress
	private bool flag = false;

	public GameObject Shed1Level;
	public GameObject Shed1Cover;

	private Shed0Viz _shedViz;
	public GameObject _shed1;

	int currentSlot;

	private StringType _stringValue;
	private IntType _valI;

    bool tutDone;

	//steams
    public GameObject steamManager;
    public GameObject achievementButton;

    void OnEnable()
    {
        canvasLoader.SetActive(true);
        // Subscribing here and unsubscribing in OnDisable keeps a disabled loader from reacting to
        // later load events.
        GameState.OnDatabaseLoaded += DatabaseLoaded;
        _tutorial = GetComponent<Tutorial>();
		_leafLoop = GetComponent<LeafLoop>();
		_databoxSaver = GetComponent<DataboxSaver>();
		_shedViz = _shed1.GetComponent<Shed0Viz>();

		// In the demo build the Steam manager and achievement button are switched off, and Loader
		// also skips the achievement query when demo is true.
		if(tgsData.demo == true){
			steamManager.SetActive(false);
			achievementButton.SetActive(false);
		}
    }

    void OnDisable()
    {
        GameState.OnDatabaseLoaded -= DatabaseLoaded;
    }

    private void DatabaseLoaded()
    {
        dataready = true;
        tryInit();
    }

    private void tryInit()
    {
        // The flag guard stops a second load event from starting Loader again.
        if (dataready && !flag)
        {
           Initialize();
        }
    }

    private void Initialize()
    {
        // flag is set before the coroutine starts, so the guard in tryInit holds from this point
        // on.
        flag = true;
        StartCoroutine(Loader());
    }

    public void menuBack()
	{
		StartCoroutine(waiter());
	}

	IEnumerator Loader()
	{
		//load state
		_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "currentSlot");
		currentSlot = _valI.Value;
		// Progress and tutorial keys carry the slot number as a suffix; for example, slot 2 reads
		// gameProgress2 and tutDone2.
		_valI = GameData.GetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot);
		int gameProgress = _valI.Value;
		_valB = GameData.GetData<BoolType>(gameDataTableName, runTimeData, "tutDone" + currentSlot);
		tutDone = _valB.Value;

		if(tgsData.demo == false)
		{
			//check if tut is done
			bool tutBool;
			// The recommendation appears only when the tutorial achievement is still locked and
			// progress is at least 100; in every other case the message object is hidden.
			SteamUserStats.GetAchievement("tutorial", out tutBool);
			if(tutBool == false && gameProgress >= 100)
			{
				//tutorial message recommended
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_502", tgsData.language);
				tutRecommendMessage.GetComponent<TextMeshProUGUI>().text = _stringValue.Value;
				tutRecommendMessage.SetActive(true);
			}
			else
			{
				tutRecommendMessage.SetActive(false);
			}
		}
			
		yield return new WaitForSeconds(3f); //buffer for database load time

		// level3 is reset first and set back to true only by the progress 7 branch or the progress
		// 100 and above branch.
		_leafLoop.level3 = false;
		//check game progress for tutorial
		if(gameProgress == 1 && tutDone == false)
		{
			_tutorial.FirstTut();
		}

		if(gameProgress == 1 && tutDone == true)
		{
			_tutorial.FirstTutDone();
		}

		// Only progress values 1, 3, 5, 7 and 100 or more are handled here; any other value, such
		// as 2, matches no branch, and only the fade-out runs.
		if(gameProgress == 3 && tutDone == false)
		{
			_tutorial.SecondTut();
		}

		if(gameProgress == 5 && tutDone == false)
		{
			_tutorial.ThirdTut();
		}

		if(gameProgress == 7 && tutDone == false)
		{
			// Progress 7 with the tutorial not done hides Shed1Level, raises the shed sprite to
			// sorting order 20 and enables its visualisation before starting Level3.
			Shed1Level.SetActive(false);
			_shed1.GetComponent<SpriteRenderer>().sortingOrder = 20;
			_shedViz._enabled = true;
			_tutorial.Level3();
			_leafLoop.level3 = true;
		}

		if(gameProgress >= 100)
		{
			// Any progress of 100 or more is rewritten as 101 for this slot, and the global level
			// is set to 3. The same shed setup used for progress 7 is then applied before sandbox
			// mode starts.
			GameData.SetData<IntType>(gameDataTableName, runTimeData, "gameProgress" + currentSlot, new IntType(101));
			GameState.SetData<IntType>(gameStateTableName, globals, "level", new IntType(3));

			Shed1Level.SetActive(false);
			_shed1.GetComponent<SpriteRenderer>().sortingOrder = 20;
			_shedViz._enabled = true;

			_tutorial.SandboxMode();
			_leafLoop.level3 = true;
		}
		yield return new WaitForSeconds(1f);
		// The fadeIn trigger plays one second after the tutorial setup, and the canvas is disabled
		// two seconds after that.
		canvasLoader.GetComponent<Animator>().SetTrigger("fadeIn");
        yield return new WaitForSeconds(2f);
		canvasLoader.SetActive(false);
	}

    IEnumerator waiter()
    {   
        // This waits one second, loads the menu scene, and then stops every coroutine running on
        // this component.
        yield return new WaitForSeconds(1f);
            SceneManager.LoadScene ("menu");
        loaded();
    }

    void processButtonClicked()
    {
        arrowIfTutNotSeen.SetActive(false);
    }

	void loaded()
	{
		StopAllCoroutines();
	}

	#region CheatCodes
	/// <summary>
	/// These write fixed values into the GameState globals: orderNo 5 and avgRating 1 here,
	/// targetMoney 6000 and avgRating 1 in skipL2, and avgRating 2 in skipL3.
	/// </summary>
	public void skipL1()
	{
		GameState.SetData<IntType>(gameStateTableName, globals, "orderNo", new IntType(5));
		GameState.SetData<FloatType>(gameStateTableName, globals, "avgRating", new FloatType(1));
	}
	public void skipL2()
	{
		GameState.SetData<IntType>(gameStateTableName, globals, "targetMoney", new IntType(6000));
		GameState.SetData<FloatType>(gameStateTableName, globals, "avgRating", new FloatType(1));
	}
	public void skipL3()
	{
		GameState.SetData<FloatType>(gameStateTableName, globals, "avgRating", new FloatType(2));
	}
	#endregion
}
}
