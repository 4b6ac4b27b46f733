/*
 * Plays one numbered, localized dialogue cutscene and then loads the next scene. OnEnable loads
 * GameData and UILocalizedStatic; once UILocalizedStatic reports loaded, tryInit reads the current
 * save slot and loads that slot's GameState, and that load triggers Initialize. Initialize picks
 * the language column and this cutscene's frame range, then shows the first frame. The next and
 * previous buttons step progress through the range, and CutScenePlay shows the speaker for each
 * frame. ContinueToLevel records the cutscene in the slot's gameProgress, saves GameData and loads
 * "level"; MainMenu loads "menu".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Databox;
using TMPro;
using UnityEngine.SceneManagement;

namespace ChartUtil.Demo{
public class CutScene : MonoBehaviour {
	/// <summary>
	/// Table and key names passed to every GetData and SetData call in this class.
	/// </summary>
	string uItableName = "UILocalizedStatic";
	string globals = "globals";
	/// <summary>
	/// Used as the column key for localized lookups. Initialize overwrites it, but a languageID
	/// outside 0–4 leaves this initial value in place.
	/// </summary>
	string language = "language";

	string gameStateTableName = "GameState";
	string gameDataTableName = "GameData";
	string runTimeData = "runtimeData";

	public DataboxObject UILocalizedStatic;
	public DataboxObject GameState;
	public DataboxObject GameData;
	int currentSlot;
	/// <summary>
	/// dataready and flag make the GameState load start only once; dataready1 and flag1 do the same
	/// for Initialize.
	/// </summary>
	bool dataready;
	bool flag=false;
	bool dataready1;
	bool flag1;
	public UnityEngine.UI.Image bar;
	/// <summary>
	/// Current frame number, kept between progressStart and progressEnd by the button handlers.
	/// CutScenePlay switches on it, and text keys use progress minus 604.
	/// </summary>
	int progress;		//604 is begining of cutscene
	int progressStart;
	int progressEnd;
	CanvasGroup _canvasGroup;
	public GameObject _character1;
	public GameObject _character2;
	public GameObject _character3;
	sfxPlay _sfxPlay;
	public int cutsceneID;

	//text fields
	public TextMeshProUGUI title;
	public TextMeshProUGUI body;
	public TextMeshProUGUI bodyNarrator;
	public CanvasGroup _buttons;

	/// <summary>
	/// Joined with progress minus 604 to form the entry name of each frame's text.
	/// </summary>
	string prefix = "CutScene";
	string entryName;
	StringType _stringValue;

	public GameObject hover1;
	CanvasGroup _hover;
	public TextMeshProUGUI hover1Text;
	Coroutine _delayedHoverVanish;
	public Animator _forwardButton;
	TextAnim _textAnim;
	IntType _valI;
	float val;
	/// <summary>
	/// True after a character line (Typeon(1)) and false after a narrator line (Typeon(0)), so
	/// ContinueToLevel skips the field that is currently typing.
	/// </summary>
	bool typeflag;
	public Button nextFrameButton;
	public Button prevFrameButton;


	/// <summary>
	/// The handler is subscribed before LoadDatabase is called, so the loaded event cannot fire
	/// unseen.
	/// </summary>
	void OnEnable(){
		//Load in database
		UILocalizedStatic.OnDatabaseLoaded += DatabaseLoaded;
		GameData.LoadDatabase ("GameData");
		UILocalizedStatic.LoadDatabase ("UILocalizedStatic");
	}

	/// <summary>
	/// The GameState handler is added only in tryInit, but removing a handler that was never added
	/// is harmless.
	/// </summary>
	void OnDisable(){
		UILocalizedStatic.OnDatabaseLoaded -= DatabaseLoaded;
		GameState.OnDatabaseLoaded -= DatabaseLoaded1;
	}

	void Start(){
		_sfxPlay = GetComponent<sfxPlay> ();
	}

	//Wait for database to initialise
	void DatabaseLoaded(){
		Debug.Log ("dataready");
		dataready = true;
		tryInit ();
	}
	
	/// <summary>
	/// Runs only after UILocalizedStatic has loaded. The GameState handler is attached before the
	/// load starts, so DatabaseLoaded1 then runs Initialize.
	/// </summary>
	void tryInit(){
		if (dataready && flag==false) {
			flag = true;
			GameState.OnDatabaseLoaded += DatabaseLoaded1;
			_valI = GameData.GetData<IntType> (gameDataTableName, runTimeData, "currentSlot");	
			currentSlot = _valI.Value;
			// For slot 2 this loads "GameState2", the same name DataboxSaver.Savegame writes.
			GameState.LoadDatabase ("GameState"+currentSlot.ToString ());
		} 
	}
	//Wait for database to initialise
	void DatabaseLoaded1(){
		Debug.Log ("dataready1");
		dataready1 = true;
		tryInit1 ();
	}
	
	void tryInit1(){
		if (dataready1 && flag1==false) {
			Initialize ();
		}
	}

	/// <summary>
	/// Setting flag1 first means a second GameState load event does not re-run the setup.
	/// </summary>
	void Initialize(){
		Debug.Log ("init");
		flag1 = true;
		_valI = GameData.GetData<IntType> (gameDataTableName, runTimeData, "languageID");
		// Maps languageID 0–4 to a column name of UILocalizedStatic; other values change nothing.
		switch (_valI.Value) {
		case 0:
			language = "english";
			break;
		case 1:
			language = "german";
			break;
		case 2:
			language = "french";
			break;
		case 3:
			language = "portugese";
			break;
		case 4:
			language = "spanish";
			break;
		default:
			break;
		}

		_textAnim = GetComponent<TextAnim>();

		// Each cutscene owns a contiguous frame range, for example 2 → 629..638. A cutscene ID
		// outside 1–4 leaves progress at 0, which no case in CutScenePlay matches, so nothing is
		// shown.
		switch (cutsceneID) {
		case 1: 
			progressStart = 605;
			progress = 605;
			progressEnd = 628;
			break;
		case 2: 
			progressStart = 629;
			progress = 629;
			progressEnd = 638;
			break;
		case 3: 
			progressStart = 639;
			progress = 639;
			progressEnd = 649;
			break;
		case 4: 
			progressStart = 650;
			progress = 650;
			progressEnd = 666;
			break;
		}

		CutScenePlay ();
	}

	/// <summary>
	/// Advances one frame. For example, in cutscene 2, going from 637 to 638 reaches progressEnd
	/// and disables the next button.
	/// </summary>
	public void NextFrame(){
		progress += 1;
		if (progress >= progressEnd) {
			nextFrameButton.interactable = false;
		} else {
			nextFrameButton.interactable = true;
		}

		// After any forward step progress is above progressStart, so stepping back is enabled
		// again.
		if (progress >= progressStart) {
			prevFrameButton.interactable = true;
		}

		CutScenePlay ();
	}

	/// <summary>
	/// Steps back one frame. If that falls below progressStart (cutscene 1: 605 → 604), the step is
	/// undone and nothing is redrawn.
	/// </summary>
	public void PrevFrame(){
		progress -= 1;
		if (progress >= progressStart) {
			CutScenePlay ();
			prevFrameButton.interactable = true;
		} else {
			prevFrameButton.interactable = false;
			progress += 1;						//set back to higher
		}

		// Any frame before the end re-enables forward stepping, including after moving back from
		// the last frame.
		if (progress < progressEnd) {
			nextFrameButton.interactable = true;
		}
	}

	/// <summary>
	/// Stops the typing on the field the current frame used, then locks the buttons so the
	/// transition cannot start twice.
	/// </summary>
	public void ContinueToLevel(){
		if (typeflag) {
			_textAnim.TypeSkip (1); }
		else {
			_textAnim.TypeSkip (0);
		}
		_buttons.interactable = false;
		_buttons.blocksRaycasts = false;
		_valI = GameData.GetData<IntType>(gameDataTableName,runTimeData,"currentSlot");
		currentSlot = _valI.Value;
		// Cutscenes 1–4 write 1, 3, 5 or 7 into "gameProgress" plus the slot number, which
		// DataBoxLoader reads on the next scene.
		switch(cutsceneID){
		case 1:
			GameData.SetData<IntType> (gameDataTableName, runTimeData, "gameProgress"+currentSlot.ToString(),new IntType (1));
			break;
		case 2:
			GameData.SetData<IntType> (gameDataTableName, runTimeData, "gameProgress"+currentSlot.ToString(),new IntType (3));
			break;
		case 3:
			GameData.SetData<IntType> (gameDataTableName, runTimeData, "gameProgress"+currentSlot.ToString(),new IntType (5));
			break;
		case 4:
			GameData.SetData<IntType> (gameDataTableName, runTimeData, "gameProgress"+currentSlot.ToString(),new IntType (7));
			break;
		}
		// Saved under the fixed name "GameData", the same name OnEnable loads from.
		GameData.SaveDatabase ("GameData");

		StartCoroutine (LoadScene ());
	}

	/// <summary>
	/// Waits one frame, then loads "level" with activation held and fills the bar from the load
	/// progress.
	/// </summary>
	IEnumerator LoadScene(){
		yield return null;
		AsyncOperation asyncOperation = SceneManager.LoadSceneAsync ("level");
		asyncOperation.allowSceneActivation = false;

		while (!asyncOperation.isDone) {
			bar.fillAmount = asyncOperation.progress;
			// Unity reports about 0.9 while activation is held, so activation is allowed at that
			// point and isDone can then become true.
			if (asyncOperation.progress >= 0.9f) {
				asyncOperation.allowSceneActivation = true;
			}
			yield return null;
		}
	}

	public void MainMenu(){
		StartCoroutine (LoadMainMenu ());
	}

	/// <summary>
	/// Same held-activation loading as LoadScene, but for the "menu" scene.
	/// </summary>
	IEnumerator LoadMainMenu(){
		yield return null;
		AsyncOperation asyncOperation = SceneManager.LoadSceneAsync ("menu");
		asyncOperation.allowSceneActivation = false;

		while (!asyncOperation.isDone) {
			bar.fillAmount = asyncOperation.progress;
			if (asyncOperation.progress >= 0.9f) {
				asyncOperation.allowSceneActivation = true;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Frame numbers 605–666 each choose a speaker routine, and every routine reads its text from
	/// the entry key derived from progress.
	/// </summary>
	public void CutScenePlay(){
		switch (progress) {
		// The forward button pulses only on the first frame of cutscene 1; frame 606 turns the
		// pulse off.
		case 605:
			_forwardButton.SetBool ("pulse", true);
			Narrator ();
			break;
		case 606:
			_forwardButton.SetBool ("pulse", false);
			Character1 ();
			break;
		case 607:
			Character3 ();
			break;
		case 608:
			Narrator ();
			break;
		case 609:
			Character1 ();
			break;
		case 610:
			Character3 ();
			break;
		case 611:
			Character1 ();
			break;
		case 612:
			Character3 ();
			break;
		case 613:
			Narrator ();
			break;
		case 614:
			Character3 ();
			break;
		case 615:
			Character1 ();
			break;
		case 616:
			Character3 ();
			break;
		case 617:
			Character1 ();
			break;
		case 618:
			Character3 ();
			break;
		case 619:
			Narrator ();
			break;
		case 620:
			Character3 ();
			break;
		case 621:
			Character1 ();
			break;
		case 622:
			Character3 ();
			break;
		case 623:
			Character1 ();
			break;
		case 624:
			Narrator ();
			break;
		case 625:
			Character3 ();
			break;
		case 626:
			Character1 ();
			break;
		case 627:
			Character3 ();
			break;
		case 628:
			Character3 ();
			break;
		case 629:
			Character3 ();
			break;
		case 630:
			Character1 ();
			break;
		case 631:
			Character3 ();
			break;
		case 632:
			Character1 ();
			break;
		case 633:
			Character3 ();
			break;
		case 634:
			Character1 ();
			break;
		case 635:
			Character3 ();
			break;
		case 636:
			Character1 ();
			break;
		case 637:
			Character3 ();
			break;
		case 638:
			Character1 ();
			break;
		case 639:
			Character3 ();
			break;
		case 640:
			Character1 ();
			break;
		case 641:
			Character3 ();
			break;
		case 642:
			Character1 ();
			break;
		case 643:
			Character3 ();
			break;
		case 644:
			Character2 ();
			break;
		case 645:
			Character1 ();
			break;
		case 646:
			Character3 ();
			break;
		case 647:
			Character1 ();
			break;
		case 648:
			Character2 ();
			break;
		case 649:
			Character1 ();
			break;
		case 650:
			Character1 ();
			break;
		case 651:
			Character3 ();
			break;
		case 652:
			Character1 ();
			break;
		case 653:
			Character3 ();
			break;
		case 654:
			Character1 ();
			break;
		case 655:
			Character3 ();
			break;
		case 656:
			Character1 ();
			break;
		case 657:
			Character3 ();
			break;
		case 658:
			Character1 ();
			break;
		case 659:
			Character3 ();
			break;
		case 660:
			Character1 ();
			break;
		case 661:
			Character3 ();
			break;
		case 662:
			Character1 ();
			break;
		case 663:
			Character3 ();
			break;
		case 664:
			Character1 ();
			break;
		case 665:
			Character3 ();
			break;
		case 666:
			Character1 ();
			break;
		}
	}

	/// <summary>
	/// Narrator frames hide all three characters, clear the title and body, and put the text in
	/// bodyNarrator instead.
	/// </summary>
	void Narrator(){
		_character1.SetActive (false);
		_character2.SetActive (false);
		_character3.SetActive (false);

		title.text = "";
		// For example, progress 613 gives the entry "CutScene9", read in the current language
		// column.
		entryName = prefix+(progress-604).ToString();
		_stringValue = UILocalizedStatic.GetData<StringType> (uItableName, entryName, language);
		body.text = "";
		bodyNarrator.text = _stringValue.Value;
		_textAnim.Typeon (0);
		typeflag = false;
	}

	/// <summary>
	/// Character frames show one portrait with a "fadeIn" trigger, take the speaker name from an
	/// entry named after the character, and write the line to body.
	/// </summary>
	void Character1(){
		_character1.SetActive (true);
		_character1.GetComponent<Animator> ().SetTrigger ("fadeIn");
		_character2.SetActive (false);
		_character3.SetActive (false);

		entryName = "Character1";
		_stringValue = UILocalizedStatic.GetData<StringType> (uItableName, entryName, language);
		title.text = _stringValue.Value;

		entryName = prefix+(progress-604).ToString();
		_stringValue = UILocalizedStatic.GetData<StringType> (uItableName, entryName, language);
		bodyNarrator.text = "";
		body.text = _stringValue.Value;
		// Index 1 types the body field; narrator frames use 0.
		_textAnim.Typeon (1);
		typeflag = true;
	}

	/// <summary>
	/// Same as Character1 but with the second portrait and the "Character2" name entry.
	/// </summary>
	void Character2(){
		_character1.SetActive (false);
		_character2.SetActive (true);
		_character2.GetComponent<Animator> ().SetTrigger ("fadeIn");
		_character3.SetActive (false);

		entryName = "Character2";
		_stringValue = UILocalizedStatic.GetData<StringType> (uItableName, entryName, language);
		title.text = _stringValue.Value;

		entryName = prefix+(progress-604).ToString();
		_stringValue = UILocalizedStatic.GetData<StringType> (uItableName, entryName, language);
		bodyNarrator.text = "";
		body.text = _stringValue.Value;
		_textAnim.Typeon (1);
		typeflag = true;
	}

	/// <summary>
	/// Same as Character1 but with the third portrait and the "Character3" name entry.
	/// </summary>
	void Character3(){
		_character1.SetActive (false);
		_character2.SetActive (false);
		_character3.SetActive (true);
		_character3.GetComponent<Animator> ().SetTrigger ("fadeIn");

		entryName = "Character3";
		_stringValue = UILocalizedStatic.GetData<StringType> (uItableName, entryName, language);
		title.text = _stringValue.Value;

		entryName = prefix+(progress-604).ToString();
		_stringValue = UILocalizedStatic.GetData<StringType> (uItableName, entryName, language);
		bodyNarrator.text = "";
		body.text = _stringValue.Value;
		_textAnim.Typeon (1);
		typeflag = true;
	}

	/// <summary>
	/// Fills the tooltip from entry "hover"+ID (ID 3 → "hover3") and moves it to the hovered
	/// element.
	/// </summary>
	public void CutSceneHoverIn (int ID, Transform _transform){
		entryName = "hover"+ID.ToString ();
		_stringValue = UILocalizedStatic.GetData<StringType> (uItableName, entryName, language);
		hover1Text.text = _stringValue.Value;
		hover1.transform.position = _transform.position;
		_hover = hover1.GetComponent<CanvasGroup>();
		// Restarting the timer means a quick re-hover does not let an older coroutine hide the new
		// tooltip early.
		if (_delayedHoverVanish != null) {
			StopCoroutine (_delayedHoverVanish);
		}
		_delayedHoverVanish = StartCoroutine (delayedHoverVanish (_hover));
	}

	/// <summary>
	/// Hides the tooltip at once and cancels any pending show or hide.
	/// </summary>
	public void CutSceneHoverOut (){
		_hover = hover1.GetComponent<CanvasGroup>();
		_hover.alpha = 0f;
		if (_delayedHoverVanish != null) {
			StopCoroutine (_delayedHoverVanish);
		}
	}

	/// <summary>
	/// The tooltip becomes visible 0.5 s after hover-in and hides itself 1 s later.
	/// </summary>
	IEnumerator delayedHoverVanish(CanvasGroup hover){
		yield return new WaitForSeconds (0.5f);
		hover.alpha = 1f;
		yield return new WaitForSeconds (1f);
		hover.alpha = 0f;
	}
}//end of main
}//end of namespace
