/*
 * Writes the current game's databases into per-slot saves. Savegame reads currentSlot from
 * GameData and saves ten tables as name plus slot number, plus GameData under its fixed name. It
 * shows the saving object for one second; Initialize only caches and logs the slot once GameData
 * loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Databox;

namespace ChartUtil.Demo{
public class DataboxSaver : MonoBehaviour {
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

	public GameObject saving;

	int currentSlot;
	string gameDataTableName = "GameData";
	string runTimeData = "runtimeData";

	bool loadflag1=false;
	bool dataready;

	IntType _valI;

	void OnEnable(){
		GameData.OnDatabaseLoaded += DatabaseLoaded;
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
		_valI = GameData.GetData<IntType> (gameDataTableName, runTimeData, "currentSlot");
		currentSlot = _valI.Value;
		Debug.Log ("currentSlot"+currentSlot.ToString());
	}

	/// <summary>
	/// The slot is re-read on each call, so a slot changed after load is still honoured.
	/// </summary>
	public void Savegame(){
		_valI = GameData.GetData<IntType> (gameDataTableName, runTimeData, "currentSlot");
		currentSlot = _valI.Value;
		Debug.Log ("gamesaved");
		Debug.Log ("currentSlot"+currentSlot.ToString());
		saving.SetActive (true);
		// The indicator hides after 1 s, independent of the SaveDatabase calls that follow.
		StartCoroutine (waiter ());
		ChallengeBank.SaveDatabase ("ChallengeBank"+currentSlot.ToString());
		FacilitySlots.SaveDatabase ("FacilitySlots"+currentSlot.ToString());
		FactorySlots.SaveDatabase ("FactorySlots"+currentSlot.ToString());
		GameState.SaveDatabase ("GameState"+currentSlot.ToString());
		LandProperties.SaveDatabase ("LandProperties"+currentSlot.ToString());
		LeafProperties.SaveDatabase ("LeafProperties"+currentSlot.ToString());
		PlantProperties.SaveDatabase ("PlantProperties"+currentSlot.ToString());
		Sales.SaveDatabase ("Sales"+currentSlot.ToString());
		MonthlySales.SaveDatabase ("MonthlySales"+currentSlot.ToString());
		StoreBank.SaveDatabase ("StoreBank"+currentSlot.ToString());
		// GameData is shared by all slots, so it is saved without a slot suffix.
		GameData.SaveDatabase ("GameData");
	}

	/// <summary>
	/// Stops every coroutine on this component, including the waiter that calls it.
	/// </summary>
	void saved(){
		StopAllCoroutines ();
	}

	IEnumerator waiter(){
		yield return new WaitForSeconds (1f);
		saving.SetActive (false);
		saved ();
	}
}//end of main
}//end of namespace
