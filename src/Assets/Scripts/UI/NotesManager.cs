/*
 * Shows a notes panel whose input field is filled from the "notes" string in the GameData
 * database, and writes the edited text back and saves the database when the save button is
 * pressed. Opening the panel first closes another panel through the assigned CloseButton.
 * Visibility is switched by setting the panel's CanvasGroup alpha, interactable and blocksRaycasts
 * together. While the input is being edited, the CameraMovement on the same object is locked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using Random = UnityEngine.Random;
using Databox;

namespace ChartUtil.Demo
{
    public class NotesManager : MonoBehaviour
    {
	public DataboxObject GameData;
	public GameObject _notesButton;
	public GameObject _notesPanel;
	public TextMeshProUGUI _text;
	public TMP_InputField _input;
	public GameObject _saveAndClose;

	string gameDataTableName = "GameData";
	string runTimeData = "runtimeData";

	StringType _stringValue;
	bool flag = false;
	bool dataready;

	CameraMovement _CameraMovement;

	public CloseButton _processCloseButton;

	//subscribe to the onDatabaseLoaded event
	void OnEnable()
	{
	    GameData.OnDatabaseLoaded += DatabaseLoaded;
	}

	void OnDisable()
	{
	    GameData.OnDatabaseLoaded -= DatabaseLoaded;
	}

	void Start(){
	    _CameraMovement = GetComponent<CameraMovement>();
	}

	/// <summary>
	/// Runs when the database reports it has loaded. dataready and flag together let Initialize run
	/// at most once per component, and at present Initialize only sets flag.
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

	void Initialize()
	{
	    flag = true;
	}

	void LoadNotes(){
	    // Reads the saved text on every open rather than caching it, so the field always starts
	    // from the last saved value and unsaved edits from a previous opening are dropped.
	    _stringValue = GameData.GetData<StringType>(gameDataTableName, runTimeData, "notes");

	    _input.text = _stringValue.Value;

	}

	public void notesButtonPressed(){
	    LoadNotes();
	    _processCloseButton.ClosePanel();
	    var panel = _notesPanel.GetComponent<CanvasGroup>();
	    panel.alpha = 1f;
	    panel.interactable = true;
	    panel.blocksRaycasts = true;
	}

	public void editing(){
	    _CameraMovement.cameralocked = true;
	}

	public void doneEditing(){
	    _CameraMovement.cameralocked = false;
	}

	public void saveButtonPressed(){
	    string newNotes = _input.text;
	    GameData.SetData<StringType>(gameDataTableName, runTimeData, "notes", new StringType(newNotes));
	    GameData.SaveDatabase("GameData");
	    var panel = _notesPanel.GetComponent<CanvasGroup>();
	    panel.alpha = 0f;
	    panel.interactable = false;
	    panel.blocksRaycasts = false;
	}


    }
}
