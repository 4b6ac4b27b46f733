/*
 * Runs a tea-shop shelf in which each slot GameObject in store stands for a StoreBank entry
 * "storeN". The player creates a product there from a ready leaf collection, then edits, pauses,
 * restocks or removes it, and SellFromStore runs one sales pass that turns stock into money.
 * Initialization waits for GameState's OnDatabaseLoaded event and then two more seconds before it
 * numbers and draws the slots. The panels shown are tracked by createProgress and editProgress,
 * and StoreClicked sets the current slot in productID/_productID, which later buttons depend on.
 * Prices come from checkprice times a per-product multiplier, and nearly every method overwrites
 * the shared scratch fields _val, _valI, _stringValue and entryName.
 */
using Steamworks;
using Databox;
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using System.Collections.Generic;
using TMPro;
namespace ChartUtil.Demo
{
    public class StoreLoader : MonoBehaviour
    {
		/// <summary>
		/// Shared game data asset. This class reads the language, the selected leaf collection ID
		/// and the demo flag from it, and writes the daily sales totals and the selected leaf ID
		/// back to it.
		/// </summary>
		public TGSScriptableObjects tgsData;
        /// <summary>
        /// UILocalizedStatic gives strings keyed by tgsData.language, LeafProperties holds leaf
        /// collections, StoreBank holds shelf products, Sales holds the monthly price table and
        /// GameState holds globals such as money and currentMonth.
        /// </summary>
        [Header("Databox")]
        public DataboxObject UILocalizedStatic;
        public DataboxObject LeafProperties;
        public DataboxObject StoreBank;
        public DataboxObject Sales;
        public DataboxObject GameState;
        /// <summary>
        /// Each Databox object here is read and written only under its matching table name from
        /// this group.
        /// </summary>
        private string uItableName = "UILocalizedStatic";
        private string leafPropertiesTableName = "LeafProperties";
        private string storeBankTableName = "StoreBank";
        private string gameStateTableName = "GameState";
        private string salesTableName = "Sales";
        /// <summary>
        /// Entry in the GameState table that holds money and currentMonth, which SellFromStore and
        /// checkprice use.
        /// </summary>
        private string globals = "globals";
        private string language = "language";

        private StringType _language;
        StringType _stringValue, _stringValue1, _stringValue2, _stringValue3, _stringValue4, _stringValue5;
        private FloatType _val, _val1;
        private IntType _valI, _valI1;
        public TextMeshProUGUI yesterDaySales;
		/// <summary>
		/// Shown and hidden only through CanvasChange. The children of createPanel step through
		/// leaf selection, branding, details and a finalize summary, and the children of editPanel
		/// hold the selector, remove warning, add-to-stock, save-changes and compare views.
		/// </summary>
		public CanvasGroup storePanel, createPanel, createSelect, createStartBranding, createSaveDetails, createFinalize, editPanel, editSelector, editWarning, editAdd, editSaveChanges, editCompare;
		public TextMeshProUGUI _createStartBranding_leafType;
		public UnityEngine.UI.Image[] _createStartBranding_stars;
		public Chart _createflavourChart;
		public TMP_InputField _productNameT, _productNotesT;
		public TextMeshProUGUI _productPriceT;
		public TextMeshProUGUI _createPriceWarning;
		public Button _createFinalizeButton;
		public TextMeshProUGUI createStartBrandingQuality, createFinalizeQuality;
		public TextMeshProUGUI _finalProductName, _finalLeafType, _finalPrice;
		public UnityEngine.UI.Image[] _final_stars;
		public TextMeshProUGUI _finalNotes;
		public TextMeshProUGUI _editPanelProductName, _editPanelSelectorLeafType, _editPanelSelectorQuality;
		public TextMeshProUGUI _editPanelAddtoStockQuality, _editPaneCompareQualityP, _editPaneCompareQualityS;
		public TextMeshProUGUI _editPanelSelectorPrice, _editPanelSelectorPriceWarning, _editPanelSelectorNotes;
		public UnityEngine.UI.Image[] _editPanelSelector_stars;
		public TextMeshProUGUI _editPanelSelectorStatus, _editPauseResume;
		public TextMeshProUGUI _editPanelAddLeafType;
		public UnityEngine.UI.Image[] _editPanelAdd_stars;
		public Chart _editPanelAddflavourChart;
		public TMP_InputField _changeName;
		public TextMeshProUGUI _changePrice;
		public TMP_InputField _changeNotes;
		public TextMeshProUGUI _editPriceWarning;
		public Button _editPanelCompareButton;
		public TextMeshProUGUI _editPanelCompareButtonText;
		public TextMeshProUGUI _editPanelCompareProductLeafType;
		public UnityEngine.UI.Image[] _editPanelCompareProduct_stars;
		public Chart _editPanelCompareProductChart;
		public TextMeshProUGUI _editPanelCompareSelectedLeafType;
		public UnityEngine.UI.Image[] _editPanelCompareSelected_stars;
		public Chart _editSelectChart, _editPanelCompareSelectedChart;
		public TextMeshProUGUI _editPanelCompareWarning;
		
		/// <summary>
		/// Both arrays have 11 entries in flavourName order. productAddFlavour holds the current
		/// slot's product profile and selectedFlavour holds the selected leaf's profile, and
		/// selectToCompare compares the two.
		/// </summary>
		private float[] productAddFlavour = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
		private float[] selectedFlavour = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
		/// <summary>
		/// This order sets the index of every flavour array and chart point, and the same strings
		/// are the field keys read from LeafProperties and StoreBank. CreateFinalize writes
		/// productFlavour[0..10] under these keys in the same order.
		/// </summary>
		private string[] flavourName = new string[] { "green", "floral", "fruit", "spice", "wood", "nuts", "cream", "mineral", "bitter", "umami", "sweet" };
		CanvasGroup _canvasGroup;
		private int val;
        private FloatType _wt;
		private BoolType _valB, _valB1;

		/// <summary>
		/// Caches components on this GameObject and the store panel's AudioSource. Nearly every
		/// handler below uses these references without checking for null.
		/// </summary>
		private void Start()
        {
			_UIManager = GetComponent<UIManager>();
			_CameraMovement = this.GetComponent<CameraMovement>();
			_sfxPlay = this.GetComponent<sfxPlay>();
			_salesManager = this.GetComponent<SalesManager>();
			_audioSource = storePanel.GetComponent<AudioSource>();
			_LeafLoop = this.GetComponent<LeafLoop>();
        }

		/// <summary>
		/// The handler is added in OnEnable and removed in OnDisable, so a disabled store ignores
		/// database loads and is never registered twice.
		/// </summary>
		private void OnEnable()
        {
            GameState.OnDatabaseLoaded += DatabaseLoaded;
        }

		private void OnDisable()
        {
            GameState.OnDatabaseLoaded -= DatabaseLoaded;
        }

		/// <summary>
		/// Marks the data as available. The actual setup happens later in Initialize.
		/// </summary>
		private void DatabaseLoaded()
        {
			dataready = true;
			tryInit();
        }
		/// <summary>
		/// Starts the delayed setup only when data has loaded and Initialize has not yet set flag.
		/// </summary>
		private void tryInit()
        {
            if(dataready && !flag)
            {
				StartCoroutine(waiter());
            }            
        }

		/// <summary>
		/// Numbers each slot's storeButton from 1 to Count in list order. This links store[i] to
		/// StoreBank entry "store{i+1}", and every other method indexes the list with ID-1, so list
		/// order must match the entry names.
		/// </summary>
		private void Initialize()
        {
			flag = true;
			// Resets the pack picker to the first image, which CreateFinalize saves as packing 1.
			packID = 0;
			for (int i = 0; i < store.Count; i++)
            {
				store[i].GetComponent<storeButton>().ID = i + 1;
				RefreshStore(i + 1);
            }
        }

        /// <summary>
        /// Waits two seconds after the load event before drawing the slots.
        /// </summary>
        IEnumerator waiter()
        {
			yield return new WaitForSeconds(2f);
			Initialize();
        }

        /// <summary>
        /// Sets alpha, interactable and blocksRaycasts together, so a hidden panel neither shows
        /// nor catches clicks meant for panels behind it.
        /// </summary>
        void CanvasChange(CanvasGroup _canvas, bool stats)
        {
            if (stats)
            {
                _canvas.alpha = 1.0f;
            }
            else
            {
                _canvas.alpha = 0.0f;
            }
            _canvas.interactable = stats;
            _canvas.blocksRaycasts = stats;
        }

        /// <summary>
        /// Resets both progress counters so the guard in the next StoreOpenClicked passes.
        /// </summary>
        public void CloseStore()
        {
			createProgress = 0;
			editProgress = 0;
            CanvasChange(storePanel, false); 
            _CameraMovement.cameralocked = false;
			_sfxPlay.sfxButton(5);
			// alreadyPaused was set when the store opened. If the loop was already stopped then,
			// it stays stopped; otherwise it plays again.
			if (alreadyPaused)
            {
				_LeafLoop.playing = false;
            } else
            {
				_LeafLoop.playing = true;
            }
			alreadyPaused = false;
			_topBarMiddle.interactable = true;
			_audioSource.Stop();

        }

        /// <summary>
        /// Redraws the shelf slot with 1-based ID by finding child objects by name under
        /// store[ID-1] (name, kgs, paused/text, bottle1..bottle5, stars, outOfStock/text,
        /// price/priceValue). A renamed child makes Find return null, and the next access then
        /// throws.
        /// </summary>
        public void RefreshStore(int ID)
        {
		    // The label for yesterday's sales is rewritten on every slot refresh from
		    // tgsData.yesterDaySales, so it shows whatever value was current at the latest
		    // refresh.
		    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_398", tgsData.language);
			yesterDaySales.text = _stringValue.Value + " =" + tgsData.yesterDaySales.ToString() + " /-";
			TextMeshProUGUI name = store[ID - 1].transform.Find("name").gameObject.GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI kgsText = store[ID - 1].transform.Find("kgs").gameObject.GetComponent<TextMeshProUGUI>();
            CanvasGroup paused = store[ID - 1].transform.Find("paused").gameObject.GetComponent<CanvasGroup>();
			_child = paused.transform.Find("text");
			_text = _child.GetComponent<TextMeshProUGUI>();
		    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_423", tgsData.language);
			_text.text = _stringValue.Value;
			CanvasGroup bottle1 = store[ID - 1].transform.Find("bottle1").gameObject.GetComponent<CanvasGroup>();
            CanvasGroup bottle2 = store[ID - 1].transform.Find("bottle2").gameObject.GetComponent<CanvasGroup>();
            CanvasGroup bottle3 = store[ID - 1].transform.Find("bottle3").gameObject.GetComponent<CanvasGroup>();
            CanvasGroup bottle4 = store[ID - 1].transform.Find("bottle4").gameObject.GetComponent<CanvasGroup>();
            CanvasGroup bottle5 = store[ID - 1].transform.Find("bottle5").gameObject.GetComponent<CanvasGroup>();
            CanvasGroup starsGroup = store[ID - 1].transform.Find("stars").gameObject.GetComponent<CanvasGroup>();
            CanvasGroup outOfStock = store[ID - 1].transform.Find("outOfStock").gameObject.GetComponent<CanvasGroup>();
			_child = outOfStock.transform.Find("text");
			_text = _child.GetComponent<TextMeshProUGUI>();
		    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_424", tgsData.language);
			_text.text = _stringValue.Value;
			TextMeshProUGUI price1 = store[ID - 1].transform.Find("price/priceValue").gameObject.GetComponent<TextMeshProUGUI>();
            // stars is a shared field that is refilled for each slot, so it must hold at least
            // five elements. After this call it points at this slot's images.
            stars[0] = store[ID - 1].transform.Find("stars/star1 (1)").gameObject.GetComponent<UnityEngine.UI.Image>();
            stars[1] = store[ID - 1].transform.Find("stars/star1 (2)").gameObject.GetComponent<UnityEngine.UI.Image>();
            stars[2] = store[ID - 1].transform.Find("stars/star1 (3)").gameObject.GetComponent<UnityEngine.UI.Image>();
            stars[3] = store[ID - 1].transform.Find("stars/star1 (4)").gameObject.GetComponent<UnityEngine.UI.Image>();
            stars[4] = store[ID - 1].transform.Find("stars/star1 (5)").gameObject.GetComponent<UnityEngine.UI.Image>();
			// Slot N reads StoreBank entry "storeN". The code treats status 0 as empty, 1 as
			// selling and anything above 1 as paused.
			entryName = "store" + ID.ToString();
            _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "status"); 
			status = _valI.Value;
			// All bottles are hidden first so that only the one matching packing is shown. A
			// packing value outside 1..5 leaves none visible.
			bottle1.alpha = 0f;
			bottle2.alpha = 0f;
			bottle3.alpha = 0f;
			bottle4.alpha = 0f;
			bottle5.alpha = 0f;
			if (status > 0)
			{
                _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "packing");
				int packing = _valI.Value;
				switch (packing)
				{
					case 1:
						bottle1.alpha = 1f;
						break;
					case 2:
						bottle2.alpha = 1f;
						break;
					case 3:
						bottle3.alpha = 1f;
						break;
					case 4:
						bottle4.alpha = 1f;
						break;
					case 5:
						bottle5.alpha = 1f;
						break;
					default:
						break;
				}
				starsGroup.alpha = 1f;
                _stringValue = StoreBank.GetData<StringType>(storeBankTableName, entryName, "name");
                inStoreProductName = _stringValue.Value;
				name.text = inStoreProductName;
                _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "kgs");
                // Stock at or below zero shows the out-of-stock overlay, but the product stays on
                // the shelf.
                if (_val.Value <= 0f)
                {
                    outOfStock.alpha = 1f;
                }
                else
                {
                    outOfStock.alpha = 0f;
                }
                // The label shows whole kilograms. For example, 12.6 kg displays as "13 kg".
                kgs = Mathf.Round(_val.Value);
                kgsText.text = kgs.ToString() + " kg";
                _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "quality");
                // Quality is rounded to one decimal, then raised to the next whole number to get
                // the star count. For example, 3.24 becomes 3.2 and then 4 stars.
                productQuality = Mathf.Round(_val.Value * 10f) * 0.1f;
                quality = (int)Mathf.Ceil(productQuality);
                // The first quality stars are coloured _brown and the rest _lGrey.
                for (int i = 0; i <= 4; i++)
                {
                    if ((quality - 1) >= i)
                    {
                        stars[i].color = _brown;
                    }
                    else
                    {
                        stars[i].color = _lGrey;
                    }
                }
                _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "leafType");
                _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "quality");
                // checkprice overwrites the shared _val and _valI with Sales-table values, so
                // priceMod is fetched only after it returns.
                _productPrice = checkprice(_valI.Value, _val.Value);
                _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "priceMod");
                _productPrice = _productPrice * _val.Value;
                // The displayed price is market price times priceMod, rounded to one decimal. For
                // example, 20 × 1.15 gives "$23".
                double roundedPrice = System.Math.Round(_productPrice, 1);
                price1.text = "$" + roundedPrice.ToString();
                // For a paused product the paused overlay replaces the out-of-stock overlay, even
                // when stock is zero.
                if (status > 1) 
                {
                    paused.alpha = 1f;
					outOfStock.alpha = 0f;
                }
                else
                {
                    paused.alpha = 0f;
                }
            }
			else
            {
				// An empty slot clears all text, hides every overlay and greys out the stars.
				bottle1.alpha = 0f;
				bottle2.alpha = 0f;
				bottle3.alpha = 0f;
				bottle4.alpha = 0f;
				bottle5.alpha = 0f;
				starsGroup.alpha = 0f;
				paused.alpha = 0f;
				name.text = "";
				kgsText.text = "";
				outOfStock.alpha = 0f;
				for (int i = 0; i <= 4; i++)
				{

					stars[i].color = _grey;
				}
				price1.text = "";
            }
		}

        /// <summary>
        /// Does nothing while a create or edit flow is in progress, meaning either counter is above
        /// zero. CloseStore and the finishing handlers reset both counters.
        /// </summary>
        public void StoreOpenClicked()
        {
			if (createProgress <= 0 && editProgress <= 0)
            {
				for (int i = 0; i < store.Count; i++)
				{
					store[i].GetComponent<Button>().interactable = true;
				}
				CanvasChange(storePanel, true);
				CanvasChange(createSelect, true);
				CanvasChange(createPanel, true);
				CanvasChange(createStartBranding, false);
				CanvasChange(createSaveDetails, false);
				CanvasChange(createFinalize, false);
				CanvasChange(editPanel, false);
				_audioSource.Play();
                // Records whether LeafLoop was already stopped so that CloseStore can restore the
                // same state. The loop is then paused while the store is open.
                if (_LeafLoop.playing == true)
                {
				
                    alreadyPaused = false;
                }
                else
                {
				alreadyPaused = true;
                }
                    _LeafLoop.playing = false;
				_topBarMiddle.interactable = false;
				// Both counters are still zero here, so StoreClicked opens slot 1 in the create
				// view if it is empty or the edit view if it is occupied.
				StoreClicked(1);
            }
        }

        /// <summary>
        /// Opens the store at the first empty slot in list order when no create flow is running. If
        /// every slot is occupied, nothing changes.
        /// </summary>
        public void DroppedOnStore()
        {
            if (createProgress <= 0)
            {
                for (int i = 0; i < store.Count; i++)
                {
                    storeButton _sButton = store[i].GetComponent<storeButton>();
                    _productID = _sButton.ID;
                    entryName = "store" + _productID.ToString();
                    _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "status");  
					status = _valI.Value;
                    if (status <= 0)
                    {
                        CanvasChange(storePanel, true);
                        CanvasChange(createSelect, true);
                        // createPanel stays hidden here; StoreClicked shows it when it finds the
                        // slot empty.
                        CanvasChange(createPanel, false);
                        CanvasChange(createStartBranding, false);
                        CanvasChange(createSaveDetails, false);
                        CanvasChange(createFinalize, false);
                        CanvasChange(editPanel, false);
                        _audioSource.Play();
                        _LeafLoop.playing = false;
                        _topBarMiddle.interactable = false;
                        // break stops at the first empty slot, so only that slot is opened even if
                        // others are empty too.
                        StoreClicked(_productID);
                        break;
                    }
                }
            }
        }

		/// <summary>
		/// Selects slot ID. It sets productID ("storeN") and _productID (N), which every later
		/// edit, add, pause and remove handler writes through, and it moves the highlight to this
		/// slot only.
		/// </summary>
		public void StoreClicked(int ID)
        {
            // Runs unless creation is past stage 0 and editing is past stage 1. For example,
            // createProgress 2 with editProgress 0 still runs, but both at 2 are blocked.
            if (createProgress <= 0 || editProgress <= 1)
            {
				Debug.Log("storeclicked" + ID.ToString());
                _CameraMovement.cameralocked = false;
                entryName = "store" + ID.ToString();
                _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "status"); 
				status = _valI.Value;
				productID = entryName;
				_productID = ID;
                for (int i = 0; i < store.Count; i++)
                {
                    sButton = store[i].GetComponent<storeButton>();
                    sButton.select.alpha = 0f;
                }
                sButton = store[ID - 1].GetComponent<storeButton>();
				sButton.select.alpha = 1f;
                if (status > 0)
                {
                    // editProgress 1 marks the selector as open. AddToSTock acts only at exactly
                    // this value.
                    editProgress = 1;
					_stringValue = StoreBank.GetData<StringType>(storeBankTableName, entryName, "name");
                    _editPanelProductName.text = _stringValue.Value;
                    _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "leafType");
                    _leafTypeSelected = _valI.Value;
					leaf = getLeafType(_leafTypeSelected);
                    _editPanelSelectorLeafType.text = leaf;
                    _stringValue = StoreBank.GetData<StringType>(storeBankTableName, entryName, "tastingNotes");
					_stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_400", tgsData.language);
                    _editPanelSelectorNotes.text = _stringValue1.Value + _stringValue.Value;
                    _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "quality");
                    // The raw quality is kept in a local for the price, because checkprice
                    // overwrites _val. The stars use the value rounded to one decimal.
                    float storedQuality = _val.Value;
                    productQuality = Mathf.Round(_val.Value * 10f) * 0.1f;
                    quality = (int)Mathf.Ceil(productQuality);
                    double roundedQuality = System.Math.Round(_val.Value, 1);
                    _editPanelSelectorQuality.text = roundedQuality.ToString("0.0");
                    float price1 = checkprice(_leafTypeSelected, storedQuality);
                    _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "priceMod");
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_399", tgsData.language);

					// Demand factor is (1 / max(0.1, priceMod))³. For example, priceMod 1.1 gives
					// about 0.75, priceMod 0.8 gives about 1.95, and any priceMod at or below 0.1
					// gives 1000. SellFromStore multiplies the same factor into kilograms sold.
					float demandmultiplier = (float)System.Math.Pow(1/ System.Math.Max(0.1,_val.Value),3);
                    float price2 = price1 * _val.Value;
                    _editPanelSelectorPrice.text = _stringValue.Value + System.Math.Round(price2, 1).ToString() + "/- Per Kg";
                    // Compares the modified price with the market price and shows the difference
                    // rounded to one decimal with an above or below text. With priceMod 1 the two
                    // are equal and the warning is blank.
                    if (price2 > price1)
                    {
                        double subtract1 = System.Math.Round((price2 - price1), 1);
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_401", tgsData.language);
                        _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_402", tgsData.language);
						_stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_434", tgsData.language);
                        _editPanelSelectorPriceWarning.text = _stringValue.Value + subtract1.ToString() + "/- " + _stringValue1.Value + "<br><color=#FFFFFF>" + _stringValue2.Value + " = " + System.Math.Round(demandmultiplier, 2).ToString();
                    }
                    else if (price2 == price1)
                    {
                        _editPanelSelectorPriceWarning.text = "";
                    }
                    else
                    {
                        double subtract1 = System.Math.Round((price1 - price2), 1);
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_401", tgsData.language);
                        _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_403", tgsData.language);
                        _stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_434", tgsData.language);
                        _editPanelSelectorPriceWarning.text = _stringValue.Value + subtract1.ToString() + "/- " + _stringValue1.Value + "<br><color=#FFFFFF>" + _stringValue2.Value + " = " + System.Math.Round(demandmultiplier, 2).ToString();
                    }

                    // Panel stars use _golden for the first quality stars and _grey for the rest.
                    for (int i = 0; i <= 4; i++)
                    {
                        if ((quality - 1) >= i)
                        {
                            _editPanelSelector_stars[i].color = _golden;
                        }
                        else
                        {
                            _editPanelSelector_stars[i].color = _grey;
                        }
                    }
                    // Sold kilograms, sales value and remaining stock are shown to two decimals.
                    // When stock is not positive, a single message replaces the whole summary.
                    _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "kgsSold");
					double kgsSold1 = System.Math.Round(_val.Value, 2);
                    _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "salesValue");
                    salesValue = (float)System.Math.Round(_val.Value, 2);
                    _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "kgs");
                    double kgs1 = System.Math.Round(_val.Value, 2);
					kgs = _val.Value;
                    if (kgs > 0)
                    {
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_404", tgsData.language);
						_stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_405", tgsData.language);
						_stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_406", tgsData.language);
						_stringValue3 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_407", tgsData.language);
                        _editPanelSelectorStatus.text = _stringValue.Value + " " + kgsSold1.ToString("0.00") + _stringValue1.Value + " " + salesValue.ToString("0.00") + "/-, " + _stringValue2.Value + " " + kgs1.ToString("0.00") + _stringValue3.Value;
                    }
                    else
                    {
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_408", tgsData.language);
                        _editPanelSelectorStatus.text = _stringValue.Value;
                    }
                    // The pause/resume button label follows status: one text for paused products
                    // (above 1) and another for active ones.
                    if (status > 1)
                    {
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_409", tgsData.language);
                        _editPauseResume.text = _stringValue.Value;
                    }
                    else
                    {
						_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_410", tgsData.language);
                        _editPauseResume.text = _stringValue.Value;
                    }
                    // Series 0 is rebuilt from the product's 11 stored flavour values, and the
                    // same values are copied into productAddFlavour.
                    Series series = _editSelectChart.chartData.series[0];
                    series.data.Clear();
                    for (int i = 0; i < 11; i++)
                    {
                        _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, flavourName[i]);
                        productAddFlavour[i] = _val.Value;
						series.data.Add(new Data(_val.Value, x, true));
                    }

                    _editSelectChart.UpdateChart();
                    CanvasChange(createPanel, false);
                    CanvasChange(editPanel, true);
                    CanvasChange(editSelector, true);
                    CanvasChange(editWarning, false);
                    CanvasChange(editAdd, false);
                    CanvasChange(editCompare, false);
                    CanvasChange(editSaveChanges, false);
                }
                else
                {
                    // createProgress 1 means a leaf collection is being chosen. If one is already
                    // selected in tgsData, teaSelected runs at once and jumps to its branding
                    // preview.
                    createProgress = 1;
					CanvasChange(editPanel, false);
					CanvasChange(createPanel, true);
					CanvasChange(createSelect, true);
					CanvasChange(createStartBranding, false);
                    CanvasChange(createSaveDetails, false);
                    CanvasChange(createFinalize, false);
					if (tgsData._currentlySelectedLeafID > 0)
                    {
                        teaSelected();
                    }
				}
            }
        }

		/// <summary>
		/// Maps leaf types 1 to 4 to localized names; any other value returns an empty string. It
		/// also overwrites _stringValue, so callers must use any earlier lookup before calling it.
		/// </summary>
		private string getLeafType(int _leafTypeSelected)
        {
			string s = "";
            if (_leafTypeSelected == 1)
            {
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_188", tgsData.language);
				s = _stringValue.Value;
            }
            if (_leafTypeSelected == 2)
            {
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_189", tgsData.language);
				s = _stringValue.Value;
            }
            if (_leafTypeSelected == 3)
            {
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_190", tgsData.language);
				s = _stringValue.Value;
            }
            if (_leafTypeSelected == 4)
            {
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_191", tgsData.language);
				s = _stringValue.Value;
            }
            Debug.Log("_leafTypeSelected" + _leafTypeSelected.ToString() + "=" + s);
			return s;
        }

		/// <summary>
		/// Acts only while createProgress is 1. If the entry is missing, the select view stays
		/// open. If it exists but is not ready, nothing changes. If it is ready, the leaf's data is
		/// copied into selectedID, _productKgs, productLeafType, productQuality and productFlavour
		/// for StartBranding and CreateFinalize to use.
		/// </summary>
		public void teaSelected()
        {
			_CameraMovement.cameralocked = false;
			
			if (createProgress == 1)
            {
                if (LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + tgsData._currentlySelectedLeafID.ToString()))
                {
                    // The collection ID is read from tgsData, not from selectedID, which is why
                    // the back buttons write selectedID back into tgsData before calling here.
                    entryName = "leafCollection" + tgsData._currentlySelectedLeafID.ToString();
                    _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, entryName, "ready");
                    if (_valB.Value)
                    {
                        entryName = "leafCollection" + tgsData._currentlySelectedLeafID.ToString();
                        selectedID = tgsData._currentlySelectedLeafID;
                        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryName, "kgs");
						_productKgs = _val.Value;
                        _valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, entryName, "leafType");
                        _leafTypeSelected = _valI.Value;
                        leaf = getLeafType(_leafTypeSelected);

                        _createStartBranding_leafType.text = leaf;
                        productLeafType = _leafTypeSelected;
                        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryName, "quality");
                        // productQuality keeps the value rounded to one decimal. CreateFinalize
                        // saves that rounded value as the product's quality.
                        productQuality = Mathf.Round(_val.Value * 10f) * 0.1f;
                        quality = (int)Mathf.Ceil(productQuality);
						Debug.Log("productQuality" + productQuality.ToString());
                        double roundedQuality = System.Math.Round(productQuality, 1);
                        createStartBrandingQuality.text = roundedQuality.ToString("0.0");
                        for (int i = 0; i <= 4; i++)
                        {
                            if ((quality - 1) >= i)
                            {
                                _createStartBranding_stars[i].color = _golden;
                            }
                            else
                            {
                                _createStartBranding_stars[i].color = _grey;
                            }
                        }
                        // The flavours go into productFlavour, the array CreateFinalize writes to
                        // StoreBank, not into productAddFlavour.
                        Series series = _createflavourChart.chartData.series[0];
                        series.data.Clear();
                        for (int i = 0; i < 11; i++)
                        {
                            _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryName, flavourName[i]);
                            productFlavour[i] = _val.Value;
                            series.data.Add(new Data(_val.Value, x, true));
                        }
                        _createflavourChart.UpdateChart();
                        CanvasChange(createSelect, false);
                        CanvasChange(createStartBranding, true);
                    }
                }
                else
                {
                    CanvasChange(createSelect, true);
                    CanvasChange(createStartBranding, false);
                }
            }
        }

        /// <summary>
        /// Moves creation to stage 2 and pre-fills the price with the rounded market price for leaf
        /// selectedID. It resets priceMultiplier to 1 so priceUp and priceDn start from that price,
        /// and clears the name, notes and warning fields.
        /// </summary>
        public void StartBranding()
        {
			createProgress = 2;
            entryName = "leafCollection" + selectedID.ToString();
			_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, entryName, "leafType");
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryName, "quality");
			Debug.Log("quality" + _val.Value.ToString());
            double price = System.Math.Round(checkprice(_valI.Value, _val.Value), 1);
            _productNameT.text = "";
			_productPriceT.text = price.ToString();
			_productNotesT.text = "";
			_createPriceWarning.text = "";
			priceMultiplier = 1f;
			priceMultiplierText.text = "0 %";
			productName = "";
			productPrice = "";
			productNotes = "";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_411", tgsData.language);
            // _teaName shows this placeholder until teaNameChanged copies typed text into it.
            _teaName.text = _stringValue.Value;
			CanvasChange(createStartBranding, false);
			CanvasChange(createSaveDetails, true);
			// Sets cameralocked while the details form is open. StoreClicked, teaSelected,
			// CloseStore and saveChanges clear it again.
			_CameraMovement.cameralocked = true;
			_createFinalizeButton.interactable = true;
		}

		/// <summary>
		/// Adds 0.05 to priceMultiplier and recomputes from a fresh market price rather than the
		/// displayed text. For example, market 20 after three presses gives 1.15, shown as 23 and
		/// "15 %". Rounding the percentage to two decimals hides float drift.
		/// </summary>
		public void priceUp()
		{
			float finalPrice = 0f;
			entryName = "leafCollection" + selectedID.ToString();
			_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, entryName, "leafType");
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryName, "quality");
			float pricePerLeaf = checkprice(_valI.Value, _val.Value);
			priceMultiplier = priceMultiplier + 0.05f;
			finalPrice = pricePerLeaf * priceMultiplier;
			priceMultiplierText.text = (System.Math.Round((priceMultiplier - 1f)*100f, 2)).ToString() + " %";
			double finalPricep = System.Math.Round(finalPrice, 1);
			_productPriceT.text = finalPricep.ToString();
			_createCheckMarketPrice(finalPrice, priceMultiplier);
		}
		
		/// <summary>
		/// Subtracts 0.05 with no lower limit, unlike priceDnEdit. A resulting price at or below
		/// zero makes _createCheckMarketPrice disable the finalize button.
		/// </summary>
		public void priceDn()
		{
			float finalPrice = 0f;
			entryName = "leafCollection" + selectedID.ToString();
			_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, entryName, "leafType");
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryName, "quality");
			float pricePerLeaf = checkprice(_valI.Value, _val.Value);
			priceMultiplier = priceMultiplier - 0.05f;
			finalPrice = pricePerLeaf * priceMultiplier;
			priceMultiplierText.text = (System.Math.Round((priceMultiplier - 1f)*100f, 2)).ToString() + " %";
			double finalPricep = System.Math.Round(finalPrice, 1);
			_productPriceT.text = finalPricep.ToString();
			_createCheckMarketPrice(finalPrice, priceMultiplier);
		}

		/// <summary>
		/// Copies the name typed so far into the preview label.
		/// </summary>
		public void teaNameChanged()
		{
			_teaName.text = _productNameT.text;
		}

        /// <summary>
        /// Puts selectedID back into tgsData and sets createProgress to 1, because teaSelected
        /// reads the tgsData ID and acts only at stage 1. It then reloads the preview from
        /// LeafProperties.
        /// </summary>
        public void StartBrandingBackButton()
        {
			tgsData._currentlySelectedLeafID = selectedID;
			createProgress = 1;
			editProgress = 0;
			CanvasChange(createStartBranding, true);
			CanvasChange(createSaveDetails, false);
			teaSelected();
        }
		/// <summary>
		/// Compares the entered price with the unmodified market price of leaf selectedID and shows
		/// the difference rounded to one decimal. An equal price clears the warning. If the leaf
		/// entry no longer exists, neither the warning nor the button changes.
		/// </summary>
		public void _createCheckMarketPrice(float _enteredPrice, float _pricemod)
		{
			// Uses the same demand factor as StoreClicked. For example, _pricemod 1.2 gives
			// 0.833³, about 0.58.
			float demandmultiplier = (float)System.Math.Pow(1/ System.Math.Max(0.1,_pricemod),3);
			entryName = "leafCollection" + selectedID.ToString();
            if (LeafProperties.EntryExists(leafPropertiesTableName, entryName))
            {
                _valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, entryName, "leafType");
                _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryName, "quality");
                float price = checkprice(_valI.Value, _val.Value);
                if (_enteredPrice != price)
                {
                    if (_enteredPrice > price)
                    {
                        double subtract = System.Math.Round((_enteredPrice - price), 1);
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_401", tgsData.language);
                        _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_412", tgsData.language);
                        _stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_434", tgsData.language);
                        _createPriceWarning.text = _stringValue.Value + subtract.ToString() + "/-" + _stringValue1.Value + "<br><color=#FFFFFF>" + _stringValue2.Value + " = " + System.Math.Round(demandmultiplier, 2).ToString();

                    }
                    else
                    {
                        double subtract = System.Math.Round((price - _enteredPrice), 1);
                        _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_401", tgsData.language);
                        _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_413", tgsData.language);
                        _stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_434", tgsData.language);
                        _createPriceWarning.text = _stringValue.Value + subtract.ToString() + "/-" + _stringValue1.Value + "<br><color=#FFFFFF>" + _stringValue2.Value + " = " + System.Math.Round(demandmultiplier, 2).ToString();

                    }
                }
                else
                {
                    _createPriceWarning.text = "";
                }
                // Finalize is allowed only for a positive price, whatever the warning shows.
                if (_enteredPrice > 0)
                {
                    _createFinalizeButton.interactable = true;
                }
                else
                {
                    _createFinalizeButton.interactable = false;
                }
            }
		}

        /// <summary>
        /// Steps back through _packImages and wraps from the first image to the last. With five
        /// images, 0 goes to 4. CreateFinalize saves packID+1, which matches bottle1..bottle5 in
        /// RefreshStore.
        /// </summary>
        public void prevPack()
        {
            if (packID > 0)
            {
                packID = packID - 1;
                bottle.texture = _packImages[packID];
            }
            else
            {
                packID = _packImages.Length - 1;
                bottle.texture = _packImages[packID];
            }
        }

        /// <summary>
        /// Steps forward and wraps from the last image back to 0.
        /// </summary>
        public void nextPack()
        {
            if (packID < (_packImages.Length - 1))
            {
                packID = packID + 1;
                bottle.texture = _packImages[packID];
            }
            else
            {
                packID = 0;
                bottle.texture = _packImages[packID];
            }
        }

        /// <summary>
        /// Builds the summary and writes the product to StoreBank in the same call, so the slot is
        /// occupied as soon as the finalize panel appears; AddProduct only closes the panel. Data
        /// comes from teaSelected and the branding form, and it is written under the productID set
        /// by StoreClicked.
        /// </summary>
        public void CreateFinalize()
        {
			productName = _productNameT.text;
			entryName = "leafCollection" + selectedID.ToString();
			_valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, entryName, "leafType");
			_val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryName, "quality");
			// The price is recomputed from the current market price times priceMultiplier instead
			// of being parsed from the text field.
			_productPrice = checkprice(_valI.Value, _val.Value) * priceMultiplier;
			productNotes = _productNotesT.text;
			_finalProductName.text = productName;
			_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_414", tgsData.language);
			_finalLeafType.text = _stringValue.Value + " " + _createStartBranding_leafType.text;
			_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_399", tgsData.language);
			_stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_415", tgsData.language);
			_stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_407", tgsData.language);
			_finalPrice.text = _stringValue.Value + System.Math.Round(_productPrice, 1).ToString() + "/- " + _stringValue1.Value + " (" + System.Math.Round(_productKgs, 2).ToString() + _stringValue2.Value +  ")";
			for (int i = 0; i <= 4; i++)
			{
				// Uses the same star rule as elsewhere: the ceiling of the one-decimal quality.
				if (((int)Mathf.Ceil(productQuality) - 1) >= i)
				{
					_final_stars[i].color = _golden;
				}
				else
				{
					_final_stars[i].color = _grey;
				}
			}
			double roundedQuality = System.Math.Round(productQuality, 1);
			createFinalizeQuality.text = roundedQuality.ToString("0.0");
			_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_416", tgsData.language);
            _finalNotes.text = _stringValue.Value + productNotes;
			CanvasChange(createSaveDetails, false);
			CanvasChange(createFinalize, true);

			// Status 1 puts the product on sale at once. kgs is the whole collection's weight.
			// kgsSold and salesValue are not written here; Remove zeroes them when a slot is
			// emptied.
			StoreBank.SetData<IntType>(storeBankTableName, productID, "status", new IntType(1));
            Debug.Log("productQuality" + productQuality.ToString());
            StoreBank.SetData<FloatType>(storeBankTableName, productID, "quality", new FloatType(productQuality));
			StoreBank.SetData<IntType>(storeBankTableName, productID, "packing", new IntType(packID + 1));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "kgs", new FloatType(_productKgs));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "priceMod", new FloatType(priceMultiplier));
			StoreBank.SetData<IntType>(storeBankTableName, productID, "leafType", new IntType(productLeafType));
			StoreBank.SetData<StringType>(storeBankTableName, productID, "name", new StringType(productName));
			StoreBank.SetData<StringType>(storeBankTableName, productID, "tastingNotes", new StringType(productNotes));
			// The 11 flavour keys are written in flavourName order from productFlavour.
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "green", new FloatType(productFlavour[0]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "floral", new FloatType(productFlavour[1]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "fruit", new FloatType(productFlavour[2]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "spice", new FloatType(productFlavour[3]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "wood", new FloatType(productFlavour[4]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "nuts", new FloatType(productFlavour[5]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "cream", new FloatType(productFlavour[6]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "mineral", new FloatType(productFlavour[7]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "bitter", new FloatType(productFlavour[8]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "umami", new FloatType(productFlavour[9]));
			StoreBank.SetData<FloatType>(storeBankTableName, productID, "sweet", new FloatType(productFlavour[10]));
			// Restores the selected leaf ID in tgsData before handing over to _UIManager.recycle
			// and redrawing the slot.
			tgsData._currentlySelectedLeafID = selectedID;
			_UIManager.recycle();
			RefreshStore(_productID);
		}

		/// <summary>
		/// Both counters are reset before StoreOpenClicked because its guard would otherwise ignore
		/// the call. Reopening then selects slot 1 again.
		/// </summary>
		public void AddProduct()
        {
			CanvasChange(createPanel, false);
			CanvasChange(createFinalize, false);
			for (int i = 0; i < store.Count; i++)
			{
				store[i].GetComponent<Button>().interactable = true;
			}
				RefreshStore(_productID);
			createProgress = 0;
            editProgress = 0;
            StoreOpenClicked();
			Debug.Log("Added");
		}
		/// <summary>
		/// Acts only from the selector (editProgress 1) and only for an existing StoreBank entry.
		/// It shows the product's leaf type, quality and flavours, then sets editProgress to 2,
		/// which checkBeforeSelect and selectToCompare require.
		/// </summary>
		public void AddToSTock()
		{
			entryName = productID;
            if (editProgress == 1)
            {
                if (StoreBank.EntryExists(storeBankTableName, entryName))
                {
                    _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "leafType");
                    _leafTypeSelected = _valI.Value;
                    leaf = getLeafType(_leafTypeSelected);
                    _editPanelAddLeafType.text = leaf;
                    _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "quality");
                    productQuality = Mathf.Round(_val.Value * 10f) * 0.1f;
                    quality = (int)Mathf.Ceil(productQuality);
                    double roundedQuality = System.Math.Round(productQuality, 1);
                    _editPanelAddtoStockQuality.text = roundedQuality.ToString("0.0");
                    for (int i = 0; i <= 4; i++)
                    {
                        if ((quality - 1) >= i)
                        {
                            _editPanelAdd_stars[i].color = _golden;
                        }
                        else
                        {
                            _editPanelAdd_stars[i].color = _grey;
                        }
                    }
                    Series series = _editPanelAddflavourChart.chartData.series[0];
                    series.data.Clear();
                    for (int i = 0; i < 11; i++)
                    {
                        _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, flavourName[i]);
                        // Loads productAddFlavour here so the product side is already filled
                        // before any comparison.
                        productAddFlavour[i] = _val.Value;
                        series.data.Add(new Data(_val.Value, x, true));
                    }
                    _editPanelAddflavourChart.UpdateChart();
                    CanvasChange(editSelector, false);
                    CanvasChange(editAdd, true);
                    editProgress = 2;
                }
            }
		}
		/// <summary>
		/// Both counters are reset so StoreClicked's guard passes. StoreClicked then rebuilds the
		/// selector and sets editProgress back to 1 for an occupied slot.
		/// </summary>
		public void AddtoStockBackPressed()
		{
			editProgress = 0;
            createProgress = 0;
			StoreClicked(_productID);
		}

        /// <summary>
        /// Opens the comparison only from the add view (editProgress 2) when a leaf collection is
        /// selected, exists and is ready.
        /// </summary>
        public void checkBeforeSelect()
        {
            if (tgsData._currentlySelectedLeafID > 0 && editProgress == 2)
            {
                if (LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + tgsData._currentlySelectedLeafID.ToString()))
                {
                    _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, "leafCollection" + tgsData._currentlySelectedLeafID.ToString(), "ready");

                    if (_valB.Value)
                    {
                        selectToCompare();
                    }
                }
            }
        }

        /// <summary>
        /// Makes slot ID current without going through StoreClicked. If a leaf is selected and the
        /// slot is occupied, it jumps straight to the add view at editProgress 2. The comparison
        /// opens only when that leaf's entry exists and is ready.
        /// </summary>
        public void checkBeforeSelectDrop(int ID)
        {
                entryName = "store" + ID.ToString();
                _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "status");
                status = _valI.Value;
                productID = entryName;
                _productID = ID;
				Debug.Log("Add");
                if (tgsData._currentlySelectedLeafID > 0 && status > 0)
                {
                    CanvasChange(createPanel, false);
                    CanvasChange(editPanel, true);
                    CanvasChange(editSelector, false);
                    CanvasChange(editAdd, true);
                    editProgress = 2;
                    createProgress = 0;
                    if (LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + tgsData._currentlySelectedLeafID.ToString()))
                    {
                        _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, "leafCollection" + tgsData._currentlySelectedLeafID.ToString(), "ready");

                        if (_valB.Value)
                        {
                            selectToCompare();
                        }
                    }
                }
        }

        /// <summary>
        /// Sets the slot's product (StoreBank, productID) beside the selected leaf
        /// (LeafProperties). Restocking is allowed only when the leaf has at least as many stars as
        /// the product and every flavour is within 0.4.
        /// </summary>
        public void selectToCompare()
        {
            entryName = productID;
            if (editProgress == 2)
            {
				bool compareFlavour = false;
				bool compareQuality = false;
				// The button text, the right-hand chart and its stars are cleared first. They stay
				// cleared when no leaf entry is found below.
				_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_417", tgsData.language);
                _editPanelCompareButtonText.text = _stringValue.Value;
                _editPanelCompareSelectedLeafType.text = "";
				_editPanelCompareButton.interactable = false;
                Series seriesclear = _editPanelCompareSelectedChart.chartData.series[0];
                seriesclear.data.Clear();
                _editPanelCompareSelectedChart.UpdateChart();
                _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "leafType");
                _leafTypeSelected = _valI.Value;
                for (int i = 0; i <= 4; i++)
                {
                    _editPanelCompareSelected_stars[i].color = _grey;
                }
                leaf = getLeafType(_leafTypeSelected);
                _editPanelCompareProductLeafType.text = leaf;
                _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "quality");
                // The product quality is rounded to one decimal before the ceiling, as in the
                // other views. For example, 3.24 gives 3.2 and then 4 stars.
                productQuality = (float)System.Math.Round(_val.Value, 1);
                quality = (int)Mathf.Ceil(productQuality);
                double roundedQuality = System.Math.Round(productQuality, 1);
                _editPaneCompareQualityP.text = roundedQuality.ToString();
                for (int i = 0; i <= 4; i++)
                {
                    if ((quality - 1) >= i)
                    {
                        _editPanelCompareProduct_stars[i].color = _golden;
                    }
                    else
                    {
                        _editPanelCompareProduct_stars[i].color = _grey;
                    }
                }
                Series series = _editPanelCompareProductChart.chartData.series[0];
                series.data.Clear();
                for (int i = 0; i < 11; i++)
                {
                    _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, flavourName[i]);
                    productAddFlavour[i] = _val.Value;
                    series.data.Add(new Data(productAddFlavour[i], x, true));
                }
                _editPanelCompareProductChart.UpdateChart();
                if (tgsData._currentlySelectedLeafID > 0)
                {
                    if (LeafProperties.EntryExists(leafPropertiesTableName, "leafCollection" + tgsData._currentlySelectedLeafID.ToString()))
                    {
                        // _selectedID and _selectedKgs are kept for AddToStockFinalize, which adds
                        // exactly these kilograms.
                        _selectedID = tgsData._currentlySelectedLeafID;
                        entryNameSelected = "leafCollection" + tgsData._currentlySelectedLeafID.ToString();
                        _valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, entryNameSelected, "leafType");
                        _leafTypeSelected = _valI.Value;
                        leaf = getLeafType(_leafTypeSelected);
                        _editPanelCompareSelectedLeafType.text = leaf;
                        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryNameSelected, "kgs");
                        _selectedKgs = (_val.Value);
                        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryNameSelected, "quality");
                        // The leaf's star count follows the same rule. For example, 3.61 gives 3.6
                        // and then 4 stars.
                        selectedQuality = (int)Mathf.Ceil((float)(System.Math.Round(_val.Value, 1)));
                        double roundedSelectedQuality = System.Math.Round(_val.Value, 1);
                        _editPaneCompareQualityS.text = roundedSelectedQuality.ToString();
                        for (int i = 0; i <= 4; i++)
                        {
                            if ((selectedQuality - 1) >= i)
                            {
                                _editPanelCompareSelected_stars[i].color = _golden;
                            }
                            else
                            {
                                _editPanelCompareSelected_stars[i].color = _grey;
                            }
                        }
                        Series series1 = _editPanelCompareSelectedChart.chartData.series[0];
                        series1.data.Clear();
                        for (int i = 0; i < 11; i++)
                        {
                            _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, entryNameSelected, flavourName[i]);
                            selectedFlavour[i] = _val.Value;
                            series1.data.Add(new Data(_val.Value, x, true));
                        }
                        _editPanelCompareSelectedChart.UpdateChart();
                    }
                }
                // The leaf passes when its star count is at least the product's. A 4-star product
                // accepts a 4- or 5-star leaf and rejects a 3-star leaf.
                if (quality <= selectedQuality)
                {
                    compareQuality = true;
                }
                else
                {
                    compareQuality = false;
                }
                compareFlavour = true;
                // Any single flavour differing by more than 0.4 fails the test. For example, 0.5
                // against 0.8 passes, while 0.5 against 1.0 fails.
                for (int i = 0; i < 11; i++)
                {
                    if (Mathf.Abs(selectedFlavour[i] - productAddFlavour[i]) > 0.4f)
                    {
                        compareFlavour = false;
                    }
                }
                // Only a pass makes the compare button interactable, and its label then includes
                // the kilograms that would be added.
                if (compareFlavour && compareQuality)
                {
					_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_418", tgsData.language);
					_stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_419", tgsData.language);
                    _editPanelCompareButtonText.text = _stringValue.Value + " " + System.Math.Round(_selectedKgs, 2).ToString() + " " + _stringValue1.Value;
					_stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_420", tgsData.language);
                    _editPanelCompareWarning.text = _stringValue.Value;
                    _editPanelCompareButton.interactable = true;

                }
                else
                {
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_421", tgsData.language);
                    _editPanelCompareButtonText.text = _stringValue.Value;
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_422", tgsData.language);
                    _editPanelCompareWarning.text = _stringValue.Value;
                    _editPanelCompareButton.interactable = false;
                }
                CanvasChange(editAdd, false);
                CanvasChange(editCompare, true);
            }
        }

        /// <summary>
        /// Depends on selectToCompare having set _selectedKgs and _selectedID, and is reached
        /// through the compare button, which only a pass enables. For example, 2.5 kg in stock plus
        /// a 10 kg leaf gives 12.5 kg.
        /// </summary>
        public void AddToStockFinalize()
        {			
				_val = StoreBank.GetData<FloatType>(storeBankTableName, productID, "kgs");
				_productKgs = _val.Value;
                _productKgs = _productKgs + _selectedKgs;
                StoreBank.SetData<FloatType>(storeBankTableName, productID, "kgs", new FloatType(_productKgs));
                // Puts the compared leaf's ID back in tgsData before _UIManager.recycle runs.
                tgsData._currentlySelectedLeafID = _selectedID;
                _UIManager.recycle();
            
            RefreshStore(_productID);
            for (int i = 0; i < store.Count; i++)
            {
                store[i].GetComponent<Button>().interactable = true;
            }
            CanvasChange(editCompare, false);
            CanvasChange(editPanel, false);
            // Counters are reset before StoreClicked so its guard passes and the selector reopens
            // showing the new stock.
            createProgress = 0;
            editProgress = 0;
            StoreClicked(_productID);
        }
        /// <summary>
        /// Steps priceMultiplierEdit up by 0.05. editBranding seeds it from the stored priceMod.
        /// The price is recomputed from the current market price each time, so a change in the
        /// month's prices shows up at once.
        /// </summary>
        public void priceUpEdit()
        {
            _valI = StoreBank.GetData<IntType>(storeBankTableName, productID, "leafType");
            int leafType = _valI.Value;
            _val = StoreBank.GetData<FloatType>(storeBankTableName, productID, "quality");
            float quality = _val.Value;
            float price2 = checkprice(leafType, quality);
            priceMultiplierEdit = priceMultiplierEdit + 0.05f;
            float price1 = price2 * priceMultiplierEdit;
            priceMultiplierText1.text = (System.Math.Round((priceMultiplierEdit - 1f) * 100f, 2)).ToString() + " %";
            double finalPricep = System.Math.Round(price1, 1);
            _changePrice.text = finalPricep.ToString();
            _editCheckMarketPrice(priceMultiplierEdit);
        }

        public void priceDnEdit()
        {
            _valI = StoreBank.GetData<IntType>(storeBankTableName, productID, "leafType");
            int leafType = _valI.Value;
            _val = StoreBank.GetData<FloatType>(storeBankTableName, productID, "quality");
            float quality = _val.Value;
            float price2 = checkprice(leafType, quality);
            // The multiplier never drops below 0.05. For example, 0.1 goes to 0.05, and 0.05 stays
            // at 0.05.
            priceMultiplierEdit = Mathf.Max(priceMultiplierEdit - 0.05f, 0.05f);
            float price1 = price2 * priceMultiplierEdit;
            priceMultiplierText1.text = (System.Math.Round((priceMultiplierEdit - 1f) * 100f, 2)).ToString() + " %";
            double finalPricep = System.Math.Round(price1, 1);
            _changePrice.text = finalPricep.ToString();
            _editCheckMarketPrice(priceMultiplierEdit);
        }

        /// <summary>
        /// Opens the edit form at editProgress 2, filled with the stored name, notes and current
        /// price (market price times priceMod). It seeds priceMultiplierEdit from priceMod so the
        /// up and down buttons start from the saved value.
        /// </summary>
        public void editBranding()
        {
            editProgress = 2;
			_stringValue = StoreBank.GetData<StringType>(storeBankTableName, productID, "name");
            _changeName.text = _stringValue.Value;
            _valI = StoreBank.GetData<IntType>(storeBankTableName, productID, "leafType");
            _leafType = _valI.Value;
            _val = StoreBank.GetData<FloatType>(storeBankTableName, productID, "quality");
            float quality = _val.Value;
            float _productPrice = checkprice(_leafType, quality);
            _val = StoreBank.GetData<FloatType>(storeBankTableName, productID, "priceMod");
            priceMultiplierEdit = _val.Value;
            _productPrice = _productPrice * _val.Value;
            double roundedPrice = System.Math.Round(_productPrice, 1);
            _changePrice.text = roundedPrice.ToString();
			_stringValue = StoreBank.GetData<StringType>(storeBankTableName, productID, "tastingNotes");
			_changeNotes.text = _stringValue.Value;
            CanvasChange(editSelector, false);
            CanvasChange(editSaveChanges, true);
            _CameraMovement.cameralocked = true;
        }

        /// <summary>
        /// Takes the demand factor from _pricemod but the price from the priceMultiplierEdit field.
        /// Both callers pass that same field. Equal prices fall into the second branch and show a
        /// difference of 0.
        /// </summary>
        public void _editCheckMarketPrice(float _pricemod)
        {
            _valI = StoreBank.GetData<IntType>(storeBankTableName, productID, "leafType");
            _leafType = _valI.Value;
            _val = StoreBank.GetData<FloatType>(storeBankTableName, productID, "quality");
            float storedQuality = _val.Value;

			float demandmultiplier = (float)System.Math.Pow(1/ System.Math.Max(0.1,_pricemod),3);
            quality = (int)Mathf.Ceil(_val.Value);
            float price1 = checkprice(_leafType, storedQuality);
            float price2 = price1 * priceMultiplierEdit;
            if (price2 > price1)
            {
                double subtract = System.Math.Round((price2 - price1), 1);
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_401", tgsData.language);
                _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_412", tgsData.language);
                _stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_434", tgsData.language);
                _editPriceWarning.text = _stringValue.Value + " " + subtract.ToString() + "/- "  + _stringValue1.Value + "<br><color=#FFFFFF>" + _stringValue2.Value + " = " + System.Math.Round(demandmultiplier, 2).ToString();

            }
            else
            {
                double subtract = System.Math.Round((price1 - price2), 1);
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_401", tgsData.language);
                _stringValue1 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_413", tgsData.language);
                _stringValue2 = UILocalizedStatic.GetData<StringType>(uItableName, "UI_434", tgsData.language);
                _editPriceWarning.text = _stringValue.Value + " " + subtract.ToString() + "/- "  + _stringValue1.Value + "<br><color=#FFFFFF>" + _stringValue2.Value + " = " + System.Math.Round(demandmultiplier, 2).ToString();
            }
        }

        /// <summary>
        /// Saves only priceMod, name and tasting notes; quality, stock and flavours stay as they
        /// are. It then closes the form and reopens the selector through StoreClicked with both
        /// counters reset.
        /// </summary>
        public void saveChanges()
        {
			_CameraMovement.cameralocked = false;
            productName = _changeName.text;
            productNotes = _changeNotes.text;
            StoreBank.SetData<FloatType>(storeBankTableName, productID, "priceMod", new FloatType(priceMultiplierEdit));
            StoreBank.SetData<StringType>(storeBankTableName, productID, "name", new StringType(productName));
            StoreBank.SetData<StringType>(storeBankTableName, productID, "tastingNotes", new StringType(productNotes));
            CanvasChange(editSaveChanges, false);
            CanvasChange(editPanel, false);
            for (int i = 0; i < store.Count; i++)
            {
                store[i].GetComponent<Button>().interactable = true;
            }
            RefreshStore(_productID);
            editProgress = 0;
            createProgress = 0;
            StoreClicked(_productID);
        }

        /// <summary>
        /// editProgress 3 marks the remove confirmation as open. Remove and DontRemove close it.
        /// </summary>
        public void Warning()
        {
            editProgress = 3;
            CanvasChange(editSelector, false);
            CanvasChange(editWarning, true);

        }

        /// <summary>
        /// Any status above 1 becomes 1 (selling); anything else becomes 2. SellFromStore sells
        /// only status exactly 1, so a paused product keeps its stock.
        /// </summary>
        public void PauseResume()
        {
            _valI = StoreBank.GetData<IntType>(storeBankTableName, productID, "status");
			status = _valI.Value;
            if (status > 1)
            {
                StoreBank.SetData<IntType>(storeBankTableName, productID, "status", new IntType(1));
            }
            else
            {
                StoreBank.SetData<IntType>(storeBankTableName, productID, "status", new IntType(2));
            }
            CanvasChange(editSelector, false);
            CanvasChange(editPanel, false);
            RefreshStore(_productID);
            for (int i = 0; i < store.Count; i++)
            {
                store[i].GetComponent<Button>().interactable = true;
            }
            editProgress = 0;
            createProgress = 0;
            StoreClicked(_productID);
        }

        /// <summary>
        /// Status 0 makes the slot count as empty everywhere. Stock, kilograms sold and sales value
        /// are zeroed. Name, price multiplier and flavours remain in StoreBank until the next
        /// CreateFinalize overwrites them.
        /// </summary>
        public void Remove()
        {
			Debug.Log("remove");
             StoreBank.SetData<IntType>(storeBankTableName, productID, "status", new IntType(0));
            StoreBank.SetData<FloatType>(storeBankTableName, productID, "kgsSold", new FloatType(0f));
             StoreBank.SetData<FloatType>(storeBankTableName, productID, "kgs", new FloatType(0f));
			Debug.Log("productID" + productID);
            StoreBank.SetData<FloatType>(storeBankTableName, productID, "salesValue", new FloatType(0f));
            CanvasChange(editWarning, false);
            CanvasChange(editPanel, false);
            RefreshStore(_productID);
            for (int i = 0; i < store.Count; i++)
            {
                store[i].GetComponent<Button>().interactable = true;
            }
            editProgress = 0;
            createProgress = 0;
            StoreClicked(_productID);
        }

        /// <summary>
        /// Closes the confirmation without changing data and reopens the selector for the same
        /// slot.
        /// </summary>
        public void DontRemove()
        {
            CanvasChange(editWarning, false);
            CanvasChange(editPanel, false);
            for (int i = 0; i < store.Count; i++)
            {
                store[i].GetComponent<Button>().interactable = true;
            }
            editProgress = 0;
            createProgress = 0;
            StoreClicked(_productID);
        }

		/// <summary>
		/// Hides the create views and re-enables the slot buttons. createProgress and editProgress
		/// are left unchanged.
		/// </summary>
		public void CreateSelectBackButton()
        {
            CanvasChange(createSelect, false);
            CanvasChange(createPanel, false);
			for (int i = 0; i < store.Count; i++)
			{
				store[i].GetComponent<Button>().interactable = true;
			}
        }

		/// <summary>
		/// Hides the edit views and re-enables the slot buttons. The progress counters are left
		/// unchanged.
		/// </summary>
		public void EditSelectBackButton()
        {
            CanvasChange(editSelector, false);
            CanvasChange(editPanel, false);
			for (int i = 0; i < store.Count; i++)
			{
				store[i].GetComponent<Button>().interactable = true;
			}


        }

        /// <summary>
        /// Runs one sales pass over all slots. Only products with status exactly 1 and positive
        /// stock sell. Revenue goes to each product's totals and to GameState money, and the daily
        /// figures in tgsData are replaced with this pass's total.
        /// </summary>
        public void SellFromStore()
        {
            float salesTotal = 0f;
            float baseSellSpeedType = 1f;
            float sellAmountKgs = 0f;

			for (int i = 0; i < store.Count; i++)
            {
                storeButton _sButton = store[i].GetComponent<storeButton>();
                entryName = "store" + _sButton.ID.ToString();
                _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "status"); 
				status = _valI.Value;
				if (status == 1)
				{
                    _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "leafType");
					_leafType = _valI.Value;
                    _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "quality");
                    float storedQuality = _val.Value;
                    // Sales speed uses whole stars (the ceiling of the raw quality), while
                    // checkprice gets the raw value.
                    quality = (int)Mathf.Ceil(_val.Value);
                    _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "kgs");
                    kgs = _val.Value;
                    if (kgs > 0)
                    {

                        _currentPrice = checkprice(_leafType, storedQuality);

                        _val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "priceMod");
                        float pricemod = _val.Value;
                        // Price per kilogram is market price times the product's priceMod, the
                        // same value shown on the shelf before rounding.
                        _currentPrice = _currentPrice * pricemod;

                        // Leaf types 1 to 4 set the base speed to 1, 2.5, 2 and 3.
                        switch (_leafType)
                        {
                            case 1: baseSellSpeedType = 1f; break;		// white
                            case 2: baseSellSpeedType = 2.5f; break;	// green
                            case 3: baseSellSpeedType = 2f; break;		// oolong
                            case 4: baseSellSpeedType = 3f; break;		// black
                        }

                        // Kilograms sold = base speed × demand factor × (0.1 + 4 × (1 −
                        // √(stars/5))). For example, a green tea (2.5) at priceMod 1 sells about
                        // 1.31 kg at 4 stars, 0.25 kg at 5 stars and 5.78 kg at 1 star, so higher
                        // quality sells more slowly.
                        sellAmountKgs = baseSellSpeedType* (float)System.Math.Pow(1/ System.Math.Max(0.1,pricemod),3) * (0.1f + 4f * (1 - (float)System.Math.Sqrt(quality/5f)));

						Debug.Log("_leafType" + _leafType.ToString());
						Debug.Log("baseSellSpeedType" + baseSellSpeedType.ToString());
						Debug.Log("_pricemod" + pricemod.ToString());
						Debug.Log("quality" + quality.ToString());
                        Debug.Log("sellAmountKgs" + sellAmountKgs.ToString());

						// Update product status
						_productKgs = Mathf.Max(0f,kgs - sellAmountKgs);

						// Stock never goes below zero.
						StoreBank.SetData<FloatType>(storeBankTableName, entryName, "kgs", new FloatType(_productKgs));

						// Sold kilograms are capped at the stock on hand, so revenue counts only
						// tea that existed. For example, with 0.8 kg in stock and demand of 1.31
						// kg, stock becomes 0 and 0.8 kg is booked.
						if (sellAmountKgs > kgs)
						{
							sellAmountKgs = kgs;
						}
						_val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "kgsSold");
						// The stored total is rounded to two decimals before this pass's kilograms
						// are added.
						double kgsSold = System.Math.Round(_val.Value, 2);
						kgsSold = kgsSold + sellAmountKgs;
						StoreBank.SetData<FloatType>(storeBankTableName, entryName, "kgsSold", new FloatType((float)kgsSold));
						_val = StoreBank.GetData<FloatType>(storeBankTableName, entryName, "salesValue");
                        salesValue = _val.Value;
                        // Revenue is sold kilograms times price. For example, 1.31 kg at 30 per kg
                        // adds 39.3 to this product's salesValue and to the pass total.
                        salesValue += sellAmountKgs * _currentPrice;
                        StoreBank.SetData<FloatType>(storeBankTableName, entryName, "salesValue", new FloatType(salesValue));

						salesTotal += sellAmountKgs * _currentPrice;
						// Outside demo mode, once this product's cumulative kilograms sold reach
						// 1000, the Steam achievement is set, but only if GetAchievement reports
						// it not yet achieved.
						if (!tgsData.demo)
                        {
                            if (kgsSold >= 1000f)
                            {
                                SteamUserStats.GetAchievement("bus1", out bool Achieved);
                                if (!Achieved)
                                {
                                    SteamUserStats.SetAchievement("bus1");
                                    this.gameObject.GetComponent<Achievement>().RefreshAchievements(20);
                                }
                            }
                        }
                    }
				}

				// Every slot is redrawn, whether or not it sold anything.
				RefreshStore(_sButton.ID);
			}

            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
			val = _valI.Value;
			// The total is cut to an int for money and income. For example, 123.9 adds 123.
			val += (int)salesTotal;
			tgsData.todayIncome = tgsData.todayIncome + (int)salesTotal;
			tgsData.todaySales = (int)salesTotal;
			tgsData.yesterDaySales = (int)salesTotal;
			// Slot 1 is redrawn again after yesterDaySales changes so the label shows this pass's
			// total, because the refreshes inside the loop used the old value.
			RefreshStore(1);
            GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(val));
			_UIManager.StatsRefresh();
		}

		/// <summary>
		/// Looks up the market price per kilogram in row "month{m}" of the Sales table, where m is
		/// currentMonth, and interpolates between two price tiers of the leaf type's key array by
		/// the fractional part of the quality. Any other leaf type returns 0. It overwrites _valI,
		/// _val, _val1 and entryName1.
		/// </summary>
		public float checkprice(int _leafType, float fQuality ){
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "currentMonth");
			int m = _valI.Value;
					// The cast truncates, so 3.4 gives 3 and the fraction 0.4 becomes the
					// interpolation weight.
					int wholeQuality = (int)fQuality;
		float _price = 0f;
					switch (_leafType)
					{
						case 1:
							// For quality 3.4 the lower key index is clamp(2) = 2 and the upper is
							// clamp(3) = 3, so the price is tier[2] + 0.4 × (tier[3] − tier[2]).
							// At 5.0 both indices are 4 with weight 0. Below 1 both are index 0,
							// and Mathf.Lerp clamps the weight to the range 0..1.
							entryName1 = whiteTeaPrices[Mathf.Clamp(wholeQuality-1,0,5)].ToString();
							_val = Sales.GetData<FloatType>(salesTableName, "month"+m.ToString(), entryName1);
							entryName1 = whiteTeaPrices[Mathf.Clamp(wholeQuality,0,4)].ToString();
							_val1 = Sales.GetData<FloatType>(salesTableName, "month"+m.ToString(), entryName1);
							_price = Mathf.Lerp(_val.Value, _val1.Value, fQuality-wholeQuality);

							break;
						case 2:
							entryName1 = greenTeaPrices[Mathf.Clamp(wholeQuality-1,0,5)].ToString();
							_val = Sales.GetData<FloatType>(salesTableName, "month"+m.ToString(), entryName1);
							entryName1 = greenTeaPrices[Mathf.Clamp(wholeQuality,0,4)].ToString();
							_val1 = Sales.GetData<FloatType>(salesTableName, "month"+m.ToString(), entryName1);
							_price = Mathf.Lerp(_val.Value, _val1.Value, fQuality-wholeQuality);
							break;
						case 3:
							entryName1 = oolongTeaPrices[Mathf.Clamp(wholeQuality-1,0,5)].ToString();
							_val = Sales.GetData<FloatType>(salesTableName, "month"+m.ToString(), entryName1);
							entryName1 = oolongTeaPrices[Mathf.Clamp(wholeQuality,0,4)].ToString();
							_val1 = Sales.GetData<FloatType>(salesTableName, "month"+m.ToString(), entryName1);
							_price = Mathf.Lerp(_val.Value, _val1.Value, fQuality-wholeQuality);
							break;
						case 4:
							entryName1 = blackteaPrices[Mathf.Clamp(wholeQuality-1,0,5)].ToString();
							_val = Sales.GetData<FloatType>(salesTableName, "month"+m.ToString(), entryName1);
							entryName1 = blackteaPrices[Mathf.Clamp(wholeQuality,0,4)].ToString();
							_val1 = Sales.GetData<FloatType>(salesTableName, "month"+m.ToString(), entryName1);
							_price = Mathf.Lerp(_val.Value, _val1.Value, fQuality-wholeQuality);
							break;
					}
		return _price;}

                       
        /// <summary>
        /// Shows a slot's price group only when the slot holds a product (status above 0), whether
        /// selling or paused.
        /// </summary>
        public void storeHoverIn(int ID, CanvasGroup price)
        {
            entryName = "store" + ID.ToString();
            _valI = StoreBank.GetData<IntType>(storeBankTableName, entryName, "status");
			status = _valI.Value;
            if (status > 0)
            {
                price.alpha = 1f;
            }
            else
            {
                price.alpha = 0f;
            }
        }

        /// <summary>
        /// List order fixes slot IDs: store[i] is slot i+1 and StoreBank entry "store{i+1}".
        /// </summary>
        public List<GameObject> store = new List<GameObject>();
        /// <summary>
        /// Star colours: _golden and _grey for lit and unlit stars in the panels, _brown and _lGrey
        /// on the shelf, and _grey on empty shelf slots.
        /// </summary>
        Color _grey = new Color(0.0f, 0.0f, 0.0f); 
        Color _golden = new Color(0.9882354f, 0.7960785f, 0.0f); 
        Color _lGrey = new Color(0.0f, 0.0f, 0.0f); 
        Color _brown = new Color(1f, 1f, 1f); 
        private GameObject createdButton;
        private Transform _child, _child1;
        public UnityEngine.UI.RawImage bottle;
        private TextMeshProUGUI _name;
        private TextMeshProUGUI price;
        public UnityEngine.UI.Image[] stars;
        /// <summary>
        /// Scratch copy of the last status read. Most methods overwrite it.
        /// </summary>
        private int status;
        private string inStoreProductName;
        /// <summary>
        /// productID ("storeN") and _productID (N) always name the same slot. StoreClicked and
        /// checkBeforeSelectDrop set both together.
        /// </summary>
        private string productID;
        private int _productID;
        /// <summary>
        /// selectedID is the leaf collection used during creation, set by teaSelected. _selectedID
        /// further below is the leaf compared for restocking, set by selectToCompare.
        /// </summary>
        private int selectedID;
        private string productName;
        private string productPrice;
        private float _productPrice;
        private string productKgs;
        private float _productKgs;
        private string productNotes;
        private int productLeafType;
        private float productQuality;
        private float kgs;
        private int quality;
        private int selectedQuality;
        /// <summary>
        /// createProgress 0 means no creation, 1 means choosing a leaf and 2 means branding.
        /// editProgress 0 means no edit, 1 means selector, 2 means add, compare or edit form, and 3
        /// means remove confirmation. These values gate the button handlers above.
        /// </summary>
        public int createProgress, editProgress;
        private float salesValue;
        /// <summary>
        /// Flavour profile of the leaf being turned into a product, filled by teaSelected and saved
        /// by CreateFinalize.
        /// </summary>
        private float[] productFlavour = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
        private UIManager _UIManager;
        private CameraMovement _CameraMovement;
        private sfxPlay _sfxPlay;
		private SalesManager _salesManager;
        private string buttonID;
        private string landID;
        private string farmID;
        private UnityEngine.UI.Button _aromaButton;
        private float x;
		private float value;
		private string leaf;
		private int _leafType, _leafTypeSelected;
		private float _selectedKgs;
		private int _selectedID;
		private string[] flavour;
		/// <summary>
		/// dataready is set by the load event. flag is set once Initialize has run, so tryInit
		/// starts setup only once it finishes.
		/// </summary>
		private bool dataready;
		private AudioSource _audioSource;
		private bool flag;
		public Texture2D[] _packImages;
		/// <summary>
		/// Index into _packImages, saved as packing packID+1.
		/// </summary>
		private int packID;
		private string entryName, entryName1, entryNameSelected;
		private storeButton sButton;
		/// <summary>
		/// Tier keys used as Sales column names. checkprice picks two neighbouring entries from
		/// quality, using indices 0 to 4.
		/// </summary>
		string[] whiteTeaPrices = new string[] { "whiteA", "whiteB", "whiteC", "whiteD", "whiteE" };
		string[] greenTeaPrices = new string[] { "greenA", "greenB", "greenC", "greenD", "greenE" };
		string[] oolongTeaPrices = new string[] { "oolongA", "oolongB", "oolongC", "oolongD", "oolongE" };
		string[] blackteaPrices = new string[] { "blackA", "blackB", "blackC", "blackD", "blackE" };
		private float _currentPrice;
		private LeafLoop _LeafLoop;
		/// <summary>
		/// priceMultiplier is the markup during creation and starts at 1 in StartBranding.
		/// priceMultiplierEdit is the markup in the edit form and is seeded from the stored
		/// priceMod.
		/// </summary>
		private float priceMultiplier = 1f;
		private float priceMultiplierEdit = 1f;
		public CanvasGroup _topBarMiddle;
		public TextMeshProUGUI _teaName, priceMultiplierText, priceMultiplierText1;
		private TextMeshProUGUI _text;
		/// <summary>
		/// True when LeafLoop was already stopped as the store opened. CloseStore uses it to decide
		/// whether to resume the loop, then clears it.
		/// </summary>
		private bool alreadyPaused;
    }
}
