/*
 * Loads the game's databases when a level starts and picks one of three paths from the slot's
 * progress. Static tables and GameData load in OnEnable; GameData's load event runs Initialize
 * once. Initialize then loads either fresh template tables (tutorial or sandbox) or the slot's
 * saved copies. After a fixed 2 s delay it loads GameState, and for new games it saves everything
 * into the slot through the DataboxSaver on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Databox;
using TMPro;

namespace ChartUtil.Demo{
public class DataBoxLoader : MonoBehaviour {
	public DataboxObject ChallengeBank;
	public DataboxObject CloneProperties;
	public DataboxObject Facility;
	public DataboxObject FacilitySlots;
	public DataboxObject FactorySlots;
	public DataboxObject GameState;
	public DataboxObject LandManagement;
	public DataboxObject LandProperties;
	public DataboxObject LeafChemicalsStatic;
	public DataboxObject LeafCompoundsStatic;
	public DataboxObject LeafProperties;
	public DataboxObject Machine;
	public DataboxObject PlantManagement;
	public DataboxObject PlantProperties;
	public DataboxObject PluckingManagement;
	public DataboxObject Sales;
	public DataboxObject MonthlySales;
	public DataboxObject Seasons;
	public DataboxObject StoreBank;
	public DataboxObject UILocalizedStatic;
	public DataboxObject GameData;

	bool _newGame = true;

	Coroutine wait1;
	Coroutine wait2;
	public TextMeshProUGUI log;
	string gameDataTableName = "GameData";
	string runTimeData = "runtimeData";
	int currentSlot;
	int gameProgress;

	DataboxSaver _databoxSaver;

	bool loadflag1=false;
	bool loadflag2=false;
	bool dataready;
	BoolType _valB;
	StringType _stringValue;
	IntType _valI;

	bool tutDone;

	/// <summary>
	/// GameData is loaded last and its handler is attached first, so Initialize can read
	/// currentSlot and gameProgress.
	/// </summary>
	void OnEnable(){
		StopAllCoroutines ();
		Debug.Log ("database start loading");
		_databoxSaver = GetComponent<DataboxSaver> ();
		GameData.OnDatabaseLoaded += DatabaseLoaded;
		UILocalizedStatic.LoadDatabase ("UILocalizedStatic");
		Machine.LoadDatabase ("Machine");
		PlantManagement.LoadDatabase ("PlantManagement");
		CloneProperties.LoadDatabase ("CloneProperties");
		PluckingManagement.LoadDatabase ("PluckingManagement");
		Facility.LoadDatabase ("Facility");
		LeafChemicalsStatic.LoadDatabase ("LeafChemicalsStatic");
		LeafCompoundsStatic.LoadDatabase ("LeafCompoundsStatic");
		Seasons.LoadDatabase ("Seasons");
		LandManagement.LoadDatabase ("LandManagement");
		GameData.LoadDatabase("GameData");
	}

	void OnDisable(){
		GameData.OnDatabaseLoaded -= DatabaseLoaded;
	}

	void DatabaseLoaded(){
		dataready = true;
		tryInit ();
	}

	void tryInit(){
		if (dataready && loadflag1==false) {
			Initialize ();
		}		
	}

	void Initialize(){
		loadflag1 = true;

		//Get currentSlot
		_valI = GameData.GetData<IntType> (gameDataTableName, runTimeData, "currentSlot");
		currentSlot = _valI.Value;

		//Get gameProgress
		_valI = GameData.GetData<IntType> (gameDataTableName, runTimeData, "gameProgress"+currentSlot.ToString());
		gameProgress = _valI.Value;

		//Don't load tutorial mode if gameProgress is 100 or above
		if (gameProgress >= 100) {
			Debug.Log ("Sandbox mode");

			//sandbox mode
			if (gameProgress == 101) {
				//load game
				loadGame ();
			} else {
				newGameSandbox ();
			}
		} else {
			//tutorial or cutscene
			Debug.Log ("tutorial mode");
			_valB = GameData.GetData<BoolType> (gameDataTableName, runTimeData, "tutDone"+currentSlot.ToString());
			tutDone = _valB.Value;

			// Only progress 1 with tutDone false starts the tutorial tables. Other values below
			// 100, such as the 3, 5 or 7 set by cutscenes, load the slot's save.
			if (gameProgress == 1 && tutDone == false) {
				//start tutorial
				newGame ();
			} else{
				//or just load the game
				loadGame ();
			}
		}
	}

	/// <summary>
	/// The tutorial uses the "T" variants of LandProperties, PlantProperties and GameState; the
	/// other tables are shared with the sandbox.
	/// </summary>
	void newGame(){
		Debug.Log ("new game");

		//loading new game
		//loading begins
		ChallengeBank.LoadDatabase ("ChallengeBank");
		FacilitySlots.LoadDatabase ("FacilitySlots");
		FactorySlots.LoadDatabase ("FactorySlots");
		LandProperties.LoadDatabase ("LandPropertiesT");
		LeafProperties.LoadDatabase ("LeafProperties");
		PlantProperties.LoadDatabase ("PlantPropertiesT");
		Sales.LoadDatabase ("Sales");
		MonthlySales.LoadDatabase ("MonthlySales");
		StoreBank.LoadDatabase ("StoreBank");
		StartCoroutine (DelayedNewGame ());
	}

	/// <summary>
	/// Same as newGame but with the plain template names.
	/// </summary>
	void newGameSandbox(){
		Debug.Log ("new game sandbox");
		//sandbox mode
		//loading new game
		//loading begins
		ChallengeBank.LoadDatabase ("ChallengeBank");
		FacilitySlots.LoadDatabase ("FacilitySlots");
		FactorySlots.LoadDatabase ("FactorySlots");
		LandProperties.LoadDatabase ("LandProperties");
		LeafProperties.LoadDatabase ("LeafProperties");
		PlantProperties.LoadDatabase ("PlantProperties");
		Sales.LoadDatabase ("Sales");
		MonthlySales.LoadDatabase ("MonthlySales");
		StoreBank.LoadDatabase ("StoreBank");
		StartCoroutine (DelayedNewGameSandbox ());
	}

	/// <summary>
	/// Loads each table's slot copy, for example slot 1 → "Sales1", matching the names
	/// DataboxSaver.Savegame writes.
	/// </summary>
	void loadGame(){
		Debug.Log ("load game");
		//loading old game
		//loading begins
		ChallengeBank.LoadDatabase ("ChallengeBank"+currentSlot.ToString ());
		FacilitySlots.LoadDatabase ("FacilitySlots"+currentSlot.ToString ());
		FactorySlots.LoadDatabase ("FactorySlots"+currentSlot.ToString ());
		LandProperties.LoadDatabase ("LandProperties"+currentSlot.ToString ());
		LeafProperties.LoadDatabase ("LeafProperties"+currentSlot.ToString ());
		PlantProperties.LoadDatabase ("PlantProperties"+currentSlot.ToString ());
		Sales.LoadDatabase ("Sales"+currentSlot.ToString ());
		MonthlySales.LoadDatabase ("MonthlySales"+currentSlot.ToString ());
		StoreBank.LoadDatabase ("StoreBank"+currentSlot.ToString ());
		StartCoroutine (DelayedOldGame ());
	}

	/// <summary>
	/// After the delay, Savegame writes the freshly loaded templates under the slot's names so
	/// later loadGame calls find them.
	/// </summary>
	IEnumerator DelayedNewGame(){
		yield return new WaitForSeconds (2f);
		GameState.LoadDatabase ("GameStateT");
		_databoxSaver.Savegame ();
	}

	IEnumerator DelayedNewGameSandbox(){
		yield return new WaitForSeconds (2f);
		GameState.LoadDatabase ("GameState");
		_databoxSaver.Savegame ();
	}

	/// <summary>
	/// Re-reads currentSlot from GameData before loading that slot's GameState.
	/// </summary>
	IEnumerator DelayedOldGame(){
		yield return new WaitForSeconds (2f);
		_valI = GameData.GetData<IntType> (gameDataTableName,runTimeData,"currentSlot");
		currentSlot = _valI.Value;
		GameState.LoadDatabase ("GameState"+currentSlot.ToString());
	}
}//end of main
}//end of namespace
