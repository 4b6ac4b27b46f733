/*
 * Blends the two leaf collections named by storageIDs[0] and storageIDs[1] into the one named by
 * storageIDs[2], all stored in the LeafProperties table. startBlendingButton checks that both
 * inputs exist and share leafType and cloneID. It then locks the three holding areas and starts
 * delayedBlend, which counts ticks of _LeafLoop.timeStep seconds while the game is playing. After
 * delay ticks, applyBlend writes kg-weighted averages into the target entry, removes both inputs
 * and refreshes the three holding-area displays. If play stops or _factTime turns false first,
 * skipBlend only unlocks the areas and the data is left unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Databox;
using Databox.Dictionary;
using System;

using UnityEngine.UI;

namespace ChartUtil.Demo
{
public class BlendingFacility : MonoBehaviour
{    public TGSScriptableObjects tgsData;
// Storages

public DataboxObject UILocalizedStatic;

public DataboxObject LeafProperties;
        public DataboxObject GameState;

        public DataboxObject LeafChemicalsStatic;

        public TextMeshPro progressBar;

        string uItableName = "UILocalizedStatic";
        string leafPropertiesTableName = "LeafProperties";


		UIManager _UIManager;
        LeafLoop _LeafLoop;
		LeafInspector _LeafInspector;
        
        /// <summary>
        /// Collection numbers for input 1, input 2 and the output. They become entry names such as
        /// "leafCollection4" and are matched against each holding area's leafID.
        /// </summary>
        public int[] storageIDs = new int[3];
        /// <summary>
        /// Number of ticks a blend lasts; progressBar counts down from this value.
        /// </summary>
        public float delay = 10;

        FloatType _val;
        FloatType _val1;

        IntType _valI;
        IntType _valI1;
        FloatType _wt;
        BoolType _valB;
        BoolType _valB1;
        StringType _stringValue;

		string leafChemicalsStaticTableName = "LeafChemicalsStatic";

        string entryName;
        
        float value;

        string ID1;
        string ID2;
        string ID3;

        int valI;
        int valI1;
        float val;
        float val1;

        float kgs1;
        float kgs2;

        /// <summary>
        /// Positions in _UIManager.facilityHoldingAreas of the holding areas for the three
        /// storageIDs. If no area matches, an index keeps its default of 0.
        /// </summary>
        int index1;
        int index2;
        int index3;

        HoldingAreaSelectButton _childStorage;
		Transform _child;
        Transform _child1;
		TextMeshPro _text;

        SpriteRenderer _coinColor;


        bool dataready;
        float wtAvgValue;
		/// <summary>
		/// Number of entries in the LeafChemicalsStatic table, used as the number of compoundN
		/// fields to average.
		/// </summary>
		int count;

		bool blendOn;
		bool _playing;
        
        public SpriteRenderer _sprite;

        float _progress;

		public UnityEngine.UI.Button nextDayButton;
		Coroutine _blend;

        /// <summary>
        /// Overwritten with _LeafLoop.timeStep on every tick, so the inspector value only applies
        /// until the first tick.
        /// </summary>
        public float bTimeSlice = 1;

        sfxPlay _sfxPlay;

        Animator _drumAnim;

		   void OnEnable()
    {
        GameState.OnDatabaseLoaded += DatabaseLoaded;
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
    void tryInit()
    {
        // flag is set in Start, so this only reinitializes when the database finishes loading
        // after Start; a load before Start is covered by the call in Start itself.
        if (dataready && flag)
        {
            Initialize();
        }
    }

    bool flag;
    void Start()
    {
        flag = true;
        GameObject gameman = GameObject.Find("GameManager");
        _UIManager = gameman.GetComponent<UIManager>();

		_LeafInspector = gameman.GetComponent<LeafInspector>();
        _LeafLoop = gameman.GetComponent<LeafLoop>();
		nextDayButton = _LeafLoop.NextDayButton;

        _sfxPlay = gameman.GetComponent<sfxPlay>();

        _drumAnim = GetComponentInParent<Animator>();

        Initialize();

    }

    /// <summary>
    /// Builds the three entry names, for example storageIDs {4, 5, 6} give "leafCollection4",
    /// "leafCollection5" and "leafCollection6". It then finds which holding area has each leafID.
    /// If several areas share a leafID, the last one found wins.
    /// </summary>
    void Initialize()
    {

		ID1 = "leafCollection" + storageIDs[0];
        ID2 = "leafCollection" + storageIDs[1];
        ID3 = "leafCollection" + storageIDs[2];

        for (int i = 0; i < _UIManager.facilityHoldingAreas.Count; i++)
		{
			_childStorage = _UIManager.facilityHoldingAreas[i].GetComponent<HoldingAreaSelectButton>();
			if (_childStorage.leafID == storageIDs[0])
			{
				index1 = i;
			}
			if (_childStorage.leafID == storageIDs[1])
			{
				index2 = i;
			}
			if (_childStorage.leafID == storageIDs[2])
			{
				index3 = i;
			}

		}
        
		////// Now access count of compounds

		Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> dataEntriesstaticLeaf = LeafChemicalsStatic.GetEntriesFromTable(leafChemicalsStaticTableName);

		// Read once here, so applyBlend's compound loop uses the table size at initialization
		// time.
		count = dataEntriesstaticLeaf.Count;
    }

    /// <summary>
    /// Starts a blend only when none is running and the next-day button is not interactable. On
    /// failure it shows a localized warning: key UI_327 if either input is missing, UI_499 if
    /// leafTypes differ, UI_326 if cloneIDs differ. The UI_328 check at the end is separate and
    /// fires whenever the game is not playing, even alongside another warning or after a blend has
    /// started.
    /// </summary>
    public void startBlendingButton()
    {

		_sfxPlay.sfxButton(1);

        Debug.Log("SSSSS");

			bool ID1dataExists = LeafProperties.EntryExists(leafPropertiesTableName, ID1);
			bool ID2dataExists = LeafProperties.EntryExists(leafPropertiesTableName, ID2);
					
			if (blendOn == false && nextDayButton.interactable == false) // toggle on
			{

				if (ID1dataExists == true && ID2dataExists == true) // check if both slots loaded with leaf
				{
					_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, ID1, "leafType");
					_valI1 = LeafProperties.GetData<IntType>(leafPropertiesTableName, ID2, "leafType");
					valI = _valI.Value;
					valI1 = _valI1.Value;
					if (valI == valI1)
					{
						_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, ID1, "cloneID");
						_valI1 = LeafProperties.GetData<IntType>(leafPropertiesTableName, ID2, "cloneID");
						valI = _valI.Value;
						valI1 = _valI1.Value;
						if (valI == valI1)
						{
							Debug.Log("Lock the inputs and go to delayed application");
							// lock global flags
							HoldingAreaSelectButton holdScript1 = _UIManager.facilityHoldingAreas[index1].GetComponent<HoldingAreaSelectButton>();
							holdScript1._enabled = false;
							holdScript1._selectEnabled = false;
							// lock global flags
							HoldingAreaSelectButton holdScript2 = _UIManager.facilityHoldingAreas[index2].GetComponent<HoldingAreaSelectButton>();
							holdScript2._enabled = false;
							holdScript2._selectEnabled = false;
							// lock global flags
							HoldingAreaSelectButton holdScript3 = _UIManager.facilityHoldingAreas[index3].GetComponent<HoldingAreaSelectButton>();
							holdScript3._enabled = false;
							holdScript3._selectEnabled = false;
							// switch on the blending
							blendOn = true;
							_LeafLoop.blenderOn = true;
							// update colour
							_sprite.color = Color.green;
							// The handle is kept so that applyBlend can stop this coroutine.
							_blend = StartCoroutine(delayedBlend());

						}
						else // selection different leaf type stains
						{
							_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_326", tgsData.language);

							_UIManager.warningMessage(_stringValue.Value);
						}
					}
					else // selection different leaf type stains
					{
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_499", tgsData.language);

						_UIManager.warningMessage(_stringValue.Value);
					}
				}
				else // selection empty
				{
					_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_327", tgsData.language);

					_UIManager.warningMessage(_stringValue.Value);
				}
			}

			if (_LeafLoop.playing == false) // playing = false
			{

				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_328", tgsData.language);

				_UIManager.warningMessage(_stringValue.Value);
			}

    }

	/// <summary>
	/// Called from inside delayedBlend once the blend completes. It reads both inputs before
	/// removing them, so the order of reads, writes and removals matters.
	/// </summary>
	private void applyBlend()
    {
		_LeafLoop.blenderOn = false;

		StopCoroutine(_blend);

		Debug.Log("Perform Blend on databse");

		LeafProperties.RegisterToDatabase(LeafProperties, leafPropertiesTableName, ID1, ID3);

		_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID1, "kgs");
		_val1 = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID2, "kgs");
		kgs1 = _val.Value;
		kgs2 = _val1.Value;

		// Output weight is the sum of the two input weights.
		LeafProperties.SetData(leafPropertiesTableName, ID3, "kgs", new FloatType(kgs1 + kgs2));

		//// Quality update ID1 ID2 to ID3
		_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID1, "quality");
		_val1 = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID2, "quality");
		// Weighted by kg, for example quality 4 at 10 kg and 6 at 30 kg give (40 + 180) / 40 =
		// 5.5. If both weights are 0, the float division 0/0 gives NaN.
		wtAvgValue = ((_val.Value * kgs1) + (_val1.Value * kgs2)) / (kgs1 + kgs2);
		LeafProperties.SetData(leafPropertiesTableName, ID3, "quality", new FloatType(wtAvgValue));

		//// Flavours update ID1 ID2 to ID3
		for (int i = 0; i < _LeafInspector.flavourName.Length; i++)
		{
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID1, _LeafInspector.flavourName[i]);
			_val1 = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID2, _LeafInspector.flavourName[i]);
			wtAvgValue = ((_val.Value * kgs1) + (_val1.Value * kgs2)) / (kgs1 + kgs2);
			LeafProperties.SetData(leafPropertiesTableName, ID3, _LeafInspector.flavourName[i], new FloatType(wtAvgValue));
		}

		//// PesticidesFungicides update ID1 ID2 to ID3
		for (int i = 0; i < _LeafInspector.compoundNames.Length; i++)
		{
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID1, _LeafInspector.compoundNames[i]);
			_val1 = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID2, _LeafInspector.compoundNames[i]);
			wtAvgValue = ((_val.Value * kgs1) + (_val1.Value * kgs2)) / (kgs1 + kgs2);
			LeafProperties.SetData(leafPropertiesTableName, ID3, _LeafInspector.compoundNames[i], new FloatType(wtAvgValue));
		}

		//// Chemicals update ID1 ID2 to ID3
		for (int i = 1; i <= count; i++)   // note count bunce from 1
		{
			entryName = "compound" + i.ToString();

			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID1, entryName);
			_val1 = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID2, entryName);
			wtAvgValue = ((_val.Value * kgs1) + (_val1.Value * kgs2)) / (kgs1 + kgs2);
			LeafProperties.SetData(leafPropertiesTableName, ID3, entryName, new FloatType(wtAvgValue));

		}

		//// update the leaf type (Sun or Shade)
		for (int i = 0; i < _LeafInspector._leafTypefield.Length; i++)
		{
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID1, _LeafInspector._leafTypefield[i]);
			_val1 = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID2, _LeafInspector._leafTypefield[i]);
			val = _val.Value;
			val1 = _val1.Value;
			LeafProperties.SetData(leafPropertiesTableName, ID3, _LeafInspector._leafTypefield[i], new FloatType(val + val1));
		}

		// Removed only after every field above has been read from them.
		LeafProperties.RemoveEntry(leafPropertiesTableName, ID1);
		LeafProperties.RemoveEntry(leafPropertiesTableName, ID2);

        // FIRST UPDATE the display 1
		_child = _UIManager.facilityHoldingAreas[index1].transform.Find("full");
		_child.gameObject.SetActive(false);
		_child = _UIManager.facilityHoldingAreas[index1].transform.Find("empty");
		_child.gameObject.SetActive(true);
		_child = _UIManager.facilityHoldingAreas[index1].transform.Find("Leaf");
		_child.gameObject.SetActive(false);
		_child = _UIManager.facilityHoldingAreas[index1].transform.Find("Hover");
		_child.gameObject.SetActive(false);
		_child = _UIManager.facilityHoldingAreas[index1].transform.Find("Select");
		_child.gameObject.SetActive(false);
        _child = _UIManager.facilityHoldingAreas[index1].transform.Find("coin");
		_child.gameObject.SetActive(false);

		_child = _UIManager.facilityHoldingAreas[index1].transform.Find("kgs");
		_text = _child.GetComponent<TextMeshPro>();
		_text.text = "0 kg";

        _child = _UIManager.facilityHoldingAreas[index2].transform.Find("full");
		_child.gameObject.SetActive(false);
		_child = _UIManager.facilityHoldingAreas[index2].transform.Find("empty");
		_child.gameObject.SetActive(true);
		_child = _UIManager.facilityHoldingAreas[index2].transform.Find("Leaf");
		_child.gameObject.SetActive(false);
		_child = _UIManager.facilityHoldingAreas[index2].transform.Find("Hover");
		_child.gameObject.SetActive(false);
		_child = _UIManager.facilityHoldingAreas[index2].transform.Find("Select");
		_child.gameObject.SetActive(false);
        _child = _UIManager.facilityHoldingAreas[index2].transform.Find("coin");
		_child.gameObject.SetActive(false);

		_child = _UIManager.facilityHoldingAreas[index2].transform.Find("kgs");
		_text = _child.GetComponent<TextMeshPro>();
		_text.text = "0 kg";

        // THEN UPDATE kgs information on 3
		_child = _UIManager.facilityHoldingAreas[index3].transform.Find("full");
		_child.gameObject.SetActive(true);
		_child = _UIManager.facilityHoldingAreas[index3].transform.Find("empty");
		_child.gameObject.SetActive(false);
		_child = _UIManager.facilityHoldingAreas[index3].transform.Find("Leaf");
		_child.gameObject.SetActive(false);
		_child = _UIManager.facilityHoldingAreas[index3].transform.Find("Hover");
		_child.gameObject.SetActive(false);
		_child = _UIManager.facilityHoldingAreas[index3].transform.Find("Select");
		_child.gameObject.SetActive(false);

		// The coin appears only if the output entry's ready flag is true. Its colour is colorcodes
		// indexed by leafType, so leafType must be a valid index there. The rating is quality
		// rounded to one decimal.
		_valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, ID3, "ready");
		if (_valB.Value == true)
		{
			_child = _UIManager.facilityHoldingAreas[index3].transform.Find("coin");
			_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, ID3, "leafType");
			_coinColor = _child.GetComponent<SpriteRenderer>();
			_coinColor.color = _UIManager.colorcodes[_valI.Value];

			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID3, "quality");
			_child1 = _child.transform.Find("rating");
			_text = _child1.gameObject.GetComponent<TextMeshPro>();
			_text.text = (Math.Round(_val.Value, 1)).ToString();

			_child.gameObject.SetActive(true);
		}

		_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, ID3, "kgs");
		_child = _UIManager.facilityHoldingAreas[index3].transform.Find("kgs");
		_text = _child.GetComponent<TextMeshPro>();
		// For example 12.34 kg shows as "12.3 kg".
		_text.text = (Math.Round(_val.Value, 1)).ToString() + " kg";


		// Unlocking comes last, so the areas stay locked until every display update above has
		// finished.
		HoldingAreaSelectButton holdScript1 = _UIManager.facilityHoldingAreas[index1].GetComponent<HoldingAreaSelectButton>();
		holdScript1._enabled = true;
		holdScript1._selectEnabled = true;

		HoldingAreaSelectButton holdScript2 = _UIManager.facilityHoldingAreas[index2].GetComponent<HoldingAreaSelectButton>();
		holdScript2._enabled = true;
		holdScript2._selectEnabled = true;

		HoldingAreaSelectButton holdScript3 = _UIManager.facilityHoldingAreas[index3].GetComponent<HoldingAreaSelectButton>();
		holdScript3._enabled = true;
		holdScript3._selectEnabled = true;
    }

    /// <summary>
    /// Cancels a blend without touching the database. Both inputs and the output are left as they
    /// were, and only the holding areas are unlocked.
    /// </summary>
    private void skipBlend()
    {
        _LeafLoop.blenderOn = false;

		HoldingAreaSelectButton holdScript1 = _UIManager.facilityHoldingAreas[index1].GetComponent<HoldingAreaSelectButton>();
		holdScript1._enabled = true;
		holdScript1._selectEnabled = true;

		HoldingAreaSelectButton holdScript2 = _UIManager.facilityHoldingAreas[index2].GetComponent<HoldingAreaSelectButton>();
		holdScript2._enabled = true;
		holdScript2._selectEnabled = true;

		HoldingAreaSelectButton holdScript3 = _UIManager.facilityHoldingAreas[index3].GetComponent<HoldingAreaSelectButton>();
		holdScript3._enabled = true;
		holdScript3._selectEnabled = true;
    }
    
    /// <summary>
    /// Each pass waits timeStep seconds while playing, adds one tick and shows delay minus ticks;
    /// for example, with delay 10, three ticks show 7. When play stops, the blend resets and is
    /// skipped. Every case that ends the blend sets blendOn to false, which ends the loop after the
    /// current pass.
    /// </summary>
    IEnumerator delayedBlend()
    {
        while(blendOn == true)
        {
            if (_LeafLoop.playing == true)
            {
                bTimeSlice = _LeafLoop.timeStep;
                yield return new WaitForSeconds(bTimeSlice);
                _progress++;
                progressBar.text = (delay - _progress).ToString();
                _drumAnim.SetBool("anim", true);
            }
            else { _progress = 0; progressBar.text = delay.ToString(); blendOn = false; _LeafLoop.blenderOn = false; _sprite.color = Color.red; _drumAnim.SetBool("anim", false); skipBlend(); yield return new WaitForEndOfFrame();}
            // Completion resets the timer and visuals before applyBlend writes the data.
            if (_progress >= delay)
            {
                _progress = 0;
                progressBar.text = delay.ToString();
                blendOn = false;
                _LeafLoop.blenderOn = false;
                _sprite.color = Color.red;
                _drumAnim.SetBool("anim", false);
                applyBlend();

            }
            // This check runs on every pass, including right after a completed or skipped blend. A
            // false _factTime then resets the visuals again and calls skipBlend.
            if (_LeafLoop._factTime == false){
                _progress = 0;
                progressBar.text = delay.ToString();
                blendOn = false;
                _LeafLoop.blenderOn = false;
                _sprite.color = Color.red;

                _drumAnim.SetBool("anim", false);
                skipBlend();
            }
        }



        yield return null;
    }

}
}
