/*
 * Builds and runs the facility shop and deconstruction panels for the map slot selected in
 * tgsData. When the GameState database reports it has loaded, Initialize creates one button per
 * Facility entry and locks those above the player's level. FacilityButtonSelected records a
 * choice, and facilityBuyButtonClicked then charges money and workers, writes the slot's state and
 * instantiates the facility with its storage areas. faciliyDeconstructButtonClicked charges a
 * third of the price, starts the countdown and unregisters the storage areas and leaf entries.
 * refreshFacility chooses which panel to show from the slot's stored state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using Databox;
using TMPro;

namespace ChartUtil.Demo
{
    public class FacilityManage : MonoBehaviour
    {
        /// <summary>
        /// Shared game data: it supplies the language column for localized lookups, the selected
        /// slot number, and the day's income and expense totals that this class adds to.
        /// </summary>
        public TGSScriptableObjects tgsData;

        [Header("Databox")]
        public DataboxObject UILocalizedStatic;
        /// <summary>
        /// GameState holds the globals entry with level, money and workers, and its load event is
        /// what triggers Initialize.
        /// </summary>
        public DataboxObject GameState;
        /// <summary>
        /// Facility has one entry per buildable facility, named facility1, facility2 and so on,
        /// with icon, price, workersReq, constructionTime, level, details and prefab fields.
        /// </summary>
        public DataboxObject Facility;
        /// <summary>
        /// FacilitySlots has one entry per map slot, named facilitySlot plus the slot number,
        /// holding hasFacility, facilityID, constructing and deconstructing.
        /// </summary>
        public DataboxObject FacilitySlots;
        /// <summary>
        /// Entries named leafCollection plus a storage ID are deleted from here when a facility
        /// with storage areas is deconstructed.
        /// </summary>
        public DataboxObject LeafProperties;

        private string uItableName = "UILocalizedStatic";
        private string gameStateTableName = "GameState";
        private string facilityTableName = "Facility";
        private string facilitySlotsTableName = "FacilitySlots";
        private string globals = "globals";
        private string language = "language";
        private string leafPropertiesTableName = "LeafProperties";

        private CanvasGroup _canvasGroup;
        private CanvasGroup _canvasGroup1;

        private StringType _stringValue;
        private StringType _stringValue1;

        private FloatType _val;
        private FloatType _val1;
        
        private IntType _valI;

        private int val;
        private IntType _valI1;
        
        
        private FloatType _wt;
        
        private BoolType _valB;
        private BoolType _valB1;
        private string buttonID;
        private string facilityID;
        private string _entryName;


        
        private float x;
        

        public RectTransform facilityPanel;
        public RectTransform facilityDeconstructPanel;
        public TextMeshProUGUI priceR; 
        public Button buy;
        
        /// <summary>
        /// Set by the database load event; together with flag it makes Initialize run at most once.
        /// </summary>
        private bool dataready;
        
        
        /// <summary>
        /// Joined with the facility index to form the localized details key, so a prefix P gives
        /// the keys P1, P2 and so on.
        /// </summary>
        public string prefixfacilityDetails;

        private IntType _level;
        private int level;

        /// <summary>
        /// Number of Facility entries counted in Initialize; every button loop runs from 1 to this
        /// value.
        /// </summary>
        private int noOfButtons;
        
        private Transform _child;
        private Transform _child1;
        
        private GameObject createdButton;

        public GameObject buttonParent;
        public GameObject facilityButtonPrefab;
        private RawImage facilityIcon;
        private TextMeshProUGUI _text;
        /// <summary>
        /// Buttons in creation order, so index i-1 holds the button for facility i; refreshFacility
        /// relies on this mapping.
        /// </summary>
        public List<GameObject> buttoncache = new List<GameObject>();
        /// <summary>
        /// ID of the shop button last clicked; 0 means nothing is selected, and Buy is left
        /// disabled in that state.
        /// </summary>
        private int currentlySelectedFacilityButtonID = 0;
        private GameObject createdFacility;
        private RectTransform _createdFacility;
        private UIManager _UIManager;
        
        public TextMeshProUGUI installedFacilityDetailsT;
        public TextMeshProUGUI deconstructionPriceT;
        public TextMeshProUGUI deconstructionworkerReqT;
        public TextMeshProUGUI deconstructiondaysReqT;
        public Button deconstructButton;
        
        private sfxPlay _sfxPlay;

        
        
        void Start()
        {

            // UIManager and sfxPlay are looked up on this component's own GameObject.
            _UIManager = GetComponent<UIManager>();
            _sfxPlay = GetComponent<sfxPlay>();
        }

        void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable means the load notification only
            // arrives while this component is enabled.
            GameState.OnDatabaseLoaded += DatabaseLoaded;
        }

        void OnDisable()
        {
            GameState.OnDatabaseLoaded -= DatabaseLoaded;
        }

        void DatabaseLoaded()
        {
            dataready = true;
            tryInit();
        }

        void tryInit()
        {
            // Initialize sets flag itself, so a second load event does not create a second set of
            // buttons.
            if (dataready && !flag)
            {
                
                Initialize();
            }
        }

        bool flag = false;
        /// <summary>
        /// Fills the shop from the Facility table and localized texts, then leaves Buy disabled
        /// until a facility is picked.
        /// </summary>
        void Initialize()
        {
            flag = true;
            // The level read here decides which buttons start locked; refreshFacility reads it
            // again later.
            _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
            level = _level.Value;
                
            var _buttonList = Facility.GetEntriesFromTable(facilityTableName);
            noOfButtons = _buttonList.Count;
            // Keys are built from the loop index, not from the returned entries, so the Facility
            // table is expected to use the names facility1 to facilityN, where N is its entry
            // count.
            for (int i = 1; i <= noOfButtons; i++)
            {
                buttonID = "facility" + i.ToString();
                
                // Each button is parented under buttonParent in order of i, and
                // FacilityButtonSelected depends on that child order.
                createdButton = Instantiate(facilityButtonPrefab, new Vector3(0f,0f,0f), Quaternion.identity, buttonParent.transform);
                 
                createdButton.name = "facility" + i.ToString();

                var button = createdButton.GetComponent<FacilityInstallButton>();
                // This ID is what the button later passes back through FacilityButtonSelected.
                button.ID = i;
                 
                 
                // The icon field is a resource reference; Load returns the asset, which is cast to
                // Texture2D for the RawImage.
                Texture2D texture = Facility.GetData<ResourceType>(facilityTableName, buttonID, "icon").Load() as Texture2D;
                _child = createdButton.transform.Find("icon");
                facilityIcon = _child.GetComponent<RawImage>();
                facilityIcon.texture = texture;
                 

                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, buttonID, tgsData.language);
                
                _child = createdButton.transform.Find("Title");
                _text = _child.GetComponent<TextMeshProUGUI>();
                _text.text = _stringValue.Value;
                
                      
                _entryName = prefixfacilityDetails + i.ToString();
                 
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, _entryName, tgsData.language);
                _child = createdButton.transform.Find("Details");
                _text = _child.GetComponent<TextMeshProUGUI>();
                _text.text = _stringValue.Value;
                 
                _valI = Facility.GetData<IntType>(facilityTableName, buttonID, "constructionTime");
                 
                _child = createdButton.transform.Find("days");
                _text = _child.GetComponent<TextMeshProUGUI>();
                _stringValue =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_374", tgsData.language);
                _stringValue1 =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_375", tgsData.language);
                // The day count sits between two localized fragments: with constructionTime 5 the
                // text is the UI_374 text, then 5, then the UI_375 text.
                _text.text = _stringValue.Value + _valI.Value.ToString() + _stringValue1.Value;

                _valI = Facility.GetData<IntType>(facilityTableName, buttonID, "price");
                 
                _child = createdButton.transform.Find("price");
                _text = _child.GetComponent<TextMeshProUGUI>();
                _text.text = "$" + _valI.Value.ToString();
                 
                _valI = Facility.GetData<IntType>(facilityTableName, buttonID, "workersReq");
                  
                _child = createdButton.transform.Find("workers");
                _text = _child.GetComponent<TextMeshProUGUI>();
                _stringValue =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_372", tgsData.language);
                _stringValue1 =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_373", tgsData.language);
                _text.text = _stringValue.Value + _valI.Value.ToString() + _stringValue1.Value;
                _child = createdButton.transform.Find("level");

                _valI = Facility.GetData<IntType>(facilityTableName, buttonID, "level");
                    
                var _buttonComponent = createdButton.GetComponent<Button>();
                // A facility is available once the player's level reaches its required level; at
                // level 3, an entry needing 3 is clickable while one needing 4 is disabled and
                // shows the level badge.
                if (level >= _valI.Value)
                {
                    _buttonComponent.interactable = true;
                    _child.gameObject.SetActive(false);
                }
                else
                {
                   
                    _child.gameObject.SetActive(true);
                    _buttonComponent.interactable = false;
                    // _child now points to the text inside the level badge, which receives the
                    // lock message.
                    _child = _child.transform.Find("levelT");
                    
                    _stringValue =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);
                    _entryName =  _stringValue.Value + " " + _valI.Value.ToString(); //UI_325 locked until level
                    _text = _child.GetComponent<TextMeshProUGUI>();
                    _text.text = _entryName;
                 }
                 
                buttoncache.Add(createdButton);
            }

            // Nothing is selected yet, so the price reads zero and Buy stays disabled until
            // FacilityButtonSelected runs.
            priceR.text = "$ 0";
            buy.interactable = false;
           

        }


        /// <summary>
        /// Any value of ID other than 0 or 1 changes nothing. Both CanvasGroups are fetched on
        /// every call, so each panel must carry one.
        /// </summary>
        public void refreshFacility(int ID)
        {
            //ID = 0: disable both panel and deconstruct panel
            //ID = 1: refresh panel and deconstruct panel depending on slot type
            
            _canvasGroup = facilityPanel.GetComponent<CanvasGroup>();
            _canvasGroup1 = facilityDeconstructPanel.GetComponent<CanvasGroup>();

            if (ID == 0)
            {
                 
                //disable panel
                
                _canvasGroup.alpha = 0;
                // Alpha, interactable and blocksRaycasts are cleared together, so the panel is
                // hidden and also stops catching clicks.
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;
                
                _canvasGroup1.alpha = 0;
                _canvasGroup1.interactable = false;
                _canvasGroup1.blocksRaycasts = false;
               

            }

            if (ID == 1)
            {
                 //refresh panel
                 
               
                 _level = GameState.GetData<IntType>(gameStateTableName, globals, "level");
                 // Level is read again because it may have risen since Initialize; this is how
                 // newly unlocked buttons become clickable.
                 level = _level.Value;
                 // The slot key comes from the selected slot number: slot 4 gives facilitySlot4.
                 facilityID = "facilitySlot" + tgsData._currentlySelectedFacilityID.ToString();
                
                 _valB = FacilitySlots.GetData<BoolType>(facilitySlotsTableName, facilityID, "hasFacility");
                 _valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, facilityID, "constructing");

                 int constructing = _valI.Value;
                 
                 _valI = FacilitySlots.GetData<IntType>(facilitySlotsTableName, facilityID, "deconstructing");
                 
                 int deconstructing = _valI.Value;
                 
                 
                 //running a refresh for all buttons in panel to update items that have been unlocked.
            
                 for (int i = 1; i <= noOfButtons; i++)
                 {
                     // Needs buttoncache to hold at least noOfButtons entries, which is only true
                     // after Initialize has run.
                     var itembutton = buttoncache[i - 1].GetComponent<Button>();
                     _valI = Facility.GetData<IntType>(facilityTableName, "facility" + i.ToString(), "level");
                     _child = buttoncache[i - 1].transform.Find("level");
                     if (level >= _valI.Value)
                     {
                         itembutton.interactable = true;
                         _child.gameObject.SetActive(false);
                     }
                     else
                     {
                        
                         _child.gameObject.SetActive(true);
                         itembutton.interactable = false;
                         _child = _child.transform.Find("levelT");
                         
                         _stringValue =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language);
                         _entryName =  _stringValue.Value + " " + _valI.Value.ToString(); //UI_325 locked until level
                         _text = _child.GetComponent<TextMeshProUGUI>();
                         _text.text = _entryName;
                     }
                 
                 }

               
                 if (_valB.Value) //slot with facility
                 {

                     // The deconstruction panel opens only when constructing is negative and
                     // deconstructing equals 500; in any other case an occupied slot hides both
                     // panels.
                     if (constructing < 0 && deconstructing == 500)
                     {
                         _canvasGroup.alpha = 0;
                         _canvasGroup.interactable = false;
                         _canvasGroup.blocksRaycasts = false;

                         // The slot's facilityID names a Facility entry, and that entry's details
                         // field is itself a key into the localized table, hence the three chained
                         // lookups.
                         _stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID,
                             "facilityID"); //get facilityID in the slot
                         _stringValue =
                             Facility.GetData<StringType>(facilityTableName, _stringValue.Value,
                                 "details"); //look up the details uID
                         _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, _stringValue.Value,
                             tgsData.language); //uiID
                     
                         installedFacilityDetailsT.text = _stringValue.Value;
                         
                         //deconstruction cost is equal to 1/3 of the build cost
                          _stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID,
                             "facilityID"); //get facilityID in the slot
                         
                         _valI = Facility.GetData<IntType>(facilityTableName, _stringValue.Value, "price");
                         // Integer division rounds down: a price of 100 shows $ 33.
                         deconstructionPriceT.text = "$ " + (_valI.Value/3).ToString();
                         
                         
                         _stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID,
                             "facilityID"); //get facilityID in the slot
                         _valI = Facility.GetData<IntType>(facilityTableName, _stringValue.Value, "workersReq");
                         _stringValue =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_372", tgsData.language);
                         _stringValue1 =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_373", tgsData.language);
                         deconstructionworkerReqT.text = _stringValue.Value + _valI.Value.ToString() + _stringValue1.Value;

                         _stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID,
                             "facilityID"); //get facilityID in the slot
                         _valI = Facility.GetData<IntType>(facilityTableName, _stringValue.Value, "constructionTime");
                         _stringValue =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_374", tgsData.language);
                         _stringValue1 =  UILocalizedStatic.GetData<StringType>(uItableName, "UI_375", tgsData.language);
                         // The days shown for deconstruction are the facility's full
                         // constructionTime.
                         deconstructiondaysReqT.text = _stringValue.Value + _valI.Value.ToString() + _stringValue1.Value;
                         
                         
                         _canvasGroup1.alpha = 1;
                        _canvasGroup1.interactable = true;
                        _canvasGroup1.blocksRaycasts = true;
                     }
                     else
                     {
                         //disable deconstruction popup
                         
                         _canvasGroup.alpha = 0;
                         _canvasGroup.interactable = false;
                         _canvasGroup.blocksRaycasts = false;
                         
                         _canvasGroup1.alpha = 0;
                         _canvasGroup1.interactable = false;
                         _canvasGroup1.blocksRaycasts = false;
                     }
                     
                   
                 }
                 else //new facility
                 {
                     // An empty slot shows the shop and hides the deconstruction panel.
                     _canvasGroup.alpha = 1;
                     _canvasGroup.interactable = true;
                     _canvasGroup.blocksRaycasts = true;
                     
                     _canvasGroup1.alpha = 0;
                     _canvasGroup1.interactable = false;
                     _canvasGroup1.blocksRaycasts = false;
                 }
                 
                 // Each ID 1 refresh clears the shop selection, so after a purchase or
                 // deconstruction the player must pick a facility again before Buy is enabled.
                 priceR.text = "$ 0";
                 buy.interactable = false;
                 currentlySelectedFacilityButtonID = 0;
                
            }
            
        }

        /// <summary>
        /// Deconstructs the facility in the selected slot. If money and workers both suffice, it
        /// charges them, starts the countdown, removes the storage areas and leaf entries, swaps
        /// the Done visual for DWIP and redraws the panels. Otherwise it shows one warning and
        /// hides both panels. Stats are refreshed in either case.
        /// </summary>
        public void faciliyDeconstructButtonClicked()
        {
            _sfxPlay.sfxButton(5);
            
            facilityID = "facilitySlot" + tgsData._currentlySelectedFacilityID.ToString();


            Debug.Log(facilityID);
            _stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID,
                "facilityID"); //get facilityID in the slot
            _valI = Facility.GetData<IntType>(facilityTableName, _stringValue.Value, "price");

            // With a price of 100 the charge is 33, the same figure refreshFacility displayed.
            int expense = _valI.Value/3; //expense cost is 1/3 origina;
            
            _valI = Facility.GetData<IntType>(facilityTableName, _stringValue.Value, "workersReq");
            int workerReq = _valI.Value;
            
            _valI = Facility.GetData<IntType>(facilityTableName, _stringValue.Value, "constructionTime");
            int conTime = _valI.Value;
            
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
            int money = _valI.Value; 
            
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
            int workers = _valI.Value;
            
            if ((money >= expense) && (workers >= workerReq))
            {
               
                money = money - expense;
                GameState.SetData<IntType>(gameStateTableName, globals, "money",  new IntType(money));
                tgsData.todayIncome = tgsData.todayIncome + expense; //expense to the user is income to the game 

                 
                workers = workers - workerReq;
                GameState.SetData<IntType>(gameStateTableName, globals, "workers",  new IntType(workers));


                
                // The countdown starts at constructionTime minus one, so 5 days stores 4; building
                // uses the same offset.
                FacilitySlots.SetData<IntType>(facilitySlotsTableName, facilityID, "deconstructing",  new IntType(conTime - 1));
                
               
                // Reads the facility name in the slot again; it decides below which storage areas
                // to remove.
                _stringValue = FacilitySlots.GetData<StringType>(facilitySlotsTableName, facilityID,
                    "facilityID"); //get facilityID in the slot
                
                
                //disable uon destruction
                
                int pos = 0;
                // Finds the facilityArea element whose name equals the slot key. If several match,
                // the last one wins; if none match, pos stays 0.
                int l = _UIManager.facilityArea.Length;
                {
                    for (int i = 0; i < l; ++i)
                    {
                        if (_UIManager.facilityArea[i].name == facilityID)
                        {
                            pos = i;
                        }
                    }
                }
                   
                
                
                // Facility 2 has three storage areas and facility 3 has four; these are the
                // objects facilityBuyButtonClicked registered, so the same names and IDs are
                // removed here.
                if (_stringValue.Value == "facility2")
                {
                    //find the three holding areas and set the visibility to false
                    //this assumes the Order of facilities is correct in the Facility database!

                    int site = tgsData._currentlySelectedFacilityID; 
                   
                    _child = _UIManager.facilityArea[pos].transform.Find("isoIconRoot/facility/Done/StorageA");
                    
                    _UIManager.facilityHoldingAreas.Remove(_child.gameObject);
                    
                    _child = _UIManager.facilityArea[pos].transform.Find("isoIconRoot/facility/Done/StorageB");
                    _UIManager.facilityHoldingAreas.Remove(_child.gameObject);
                    
                    _child = _UIManager.facilityArea[pos].transform.Find("isoIconRoot/facility/Done/StorageC");
                    _UIManager.facilityHoldingAreas.Remove(_child.gameObject);

                    string ID = "";
                    // Leaf IDs follow the slot*100+k scheme used when building, so site 4 gives
                    // leafCollection401 to leafCollection403; entries are deleted only if they
                    // exist, and missing ones are skipped.
                    ID = "leafCollection" + (site * 100 + 1).ToString();
                    if (LeafProperties.EntryExists(leafPropertiesTableName, ID))
                    {
                       LeafProperties.RemoveEntry(leafPropertiesTableName,ID); 
                    }
                    ID = "leafCollection" + (site * 100 + 2).ToString();
                    if (LeafProperties.EntryExists(leafPropertiesTableName, ID))
                    {
                        LeafProperties.RemoveEntry(leafPropertiesTableName,ID); 
                    }
                    ID = "leafCollection" + (site * 100 + 3).ToString();
                    if (LeafProperties.EntryExists(leafPropertiesTableName, ID))
                    {
                        LeafProperties.RemoveEntry(leafPropertiesTableName,ID); 
                    }


                    // Clearing interactable and blocksRaycasts on the facility's CanvasGroup stops
                    // it and its children from taking UI pointer input while it is being torn
                    // down.
                    _child = _UIManager.facilityArea[pos].transform.Find("isoIconRoot/facility");
                    CanvasGroup _clicked = _child.GetComponent<CanvasGroup>();
                    _clicked.interactable = false;
                    _clicked.blocksRaycasts = false;


                }

                // The same teardown as facility2, plus StorageD and leaf ID site*100+4.
                if (_stringValue.Value == "facility3")
                {
                    int site = tgsData._currentlySelectedFacilityID;
                    
                    
                    _child = _UIManager.facilityArea[pos].transform.Find("isoIconRoot/facility/Done/StorageA");
                    _UIManager.facilityHoldingAreas.Remove(_child.gameObject);
                    _child = _UIManager.facilityArea[pos].transform.Find("isoIconRoot/facility/Done/StorageB");
                    _UIManager.facilityHoldingAreas.Remove(_child.gameObject);
                    _child = _UIManager.facilityArea[pos].transform.Find("isoIconRoot/facility/Done/StorageC");
                    _UIManager.facilityHoldingAreas.Remove(_child.gameObject);
                    _child = _UIManager.facilityArea[pos].transform.Find("isoIconRoot/facility/Done/StorageD");
                    _UIManager.facilityHoldingAreas.Remove(_child.gameObject);

                    string ID = "";
                    ID = "leafCollection" + (site * 100 + 1).ToString();
                    if (LeafProperties.EntryExists(leafPropertiesTableName, ID))
                    {
                        LeafProperties.RemoveEntry(leafPropertiesTableName,ID); 
                    }
                    ID = "leafCollection" + (site * 100 + 2).ToString();
                    if (LeafProperties.EntryExists(leafPropertiesTableName, ID))
                    {
                        LeafProperties.RemoveEntry(leafPropertiesTableName,ID); 
                    }
                    ID = "leafCollection" + (site * 100 + 3).ToString();
                    if (LeafProperties.EntryExists(leafPropertiesTableName, ID))
                    {
                        LeafProperties.RemoveEntry(leafPropertiesTableName,ID); 
                    }
                    ID = "leafCollection" + (site * 100 + 4).ToString();
                    if (LeafProperties.EntryExists(leafPropertiesTableName, ID))
                    {
                        LeafProperties.RemoveEntry(leafPropertiesTableName,ID); 
                    }
                    

                    _child = _UIManager.facilityArea[pos].transform.Find("isoIconRoot/facility");
                    CanvasGroup _clicked = _child.GetComponent<CanvasGroup>();
                    _clicked.interactable = false;
                    _clicked.blocksRaycasts = false;


                }
                
                // Unlike the name search above, this indexes facilityArea by slot number minus
                // one, so slot 1 is element 0.
                var _FacilitySelectButton =  _UIManager.facilityArea[tgsData._currentlySelectedFacilityID - 1].GetComponent<FacilitySelectButton>();
                _child = _UIManager.facilityArea[tgsData._currentlySelectedFacilityID - 1].transform.Find("isoIconRoot/facility");

                Transform _selected = _child;                
                _child = _selected.transform.Find("Done");
                _child.gameObject.SetActive(false);
                // facilityDWIP now points to the whole facility object; its Done child is hidden
                // and its DWIP child is shown.
                _FacilitySelectButton.facilityDWIP = _selected.gameObject;
                _child = _selected.transform.Find("DWIP");
                _child.gameObject.SetActive(true);

                // The popup and refreshFacility(1) then redraw the slot from its new
                // deconstructing value.
                _UIManager.UpdateFacilityPopup(tgsData._currentlySelectedFacilityID);
                
                refreshFacility(1);
            }
            else
            {
               // Money is checked first, so when both money and workers are short, only the money
               // warning appears.
               if (money < expense)
               {
                   _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_329", tgsData.language); //warning messages
                   _UIManager.warningMessage(_stringValue.Value);
               }
               else
               {
                   _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_330", tgsData.language); //warning messages
                   _UIManager.warningMessage(_stringValue.Value);
               }
               // On failure both panels are hidden instead of being redrawn.
               refreshFacility(0);
            }
            
            _UIManager.StatsRefresh();
        }
        
        
        /// <summary>
        /// Records the clicked shop facility, shows its full price and enables Buy.
        /// </summary>
        public void FacilityButtonSelected(int ID)
        {
            buy.interactable = true;
            
           
            string entry = "facility" + ID.ToString();
           
            _valI = Facility.GetData<IntType>(facilityTableName, entry, "price");
            priceR.text = "$ "+ _valI.Value.ToString();

              

            currentlySelectedFacilityButtonID = ID;
          
            //deal with the border colouring for the panel.
            
            for (int i = 1; i <= noOfButtons; i++)
            {
                // Walks buttonParent's children by position, so its first noOfButtons children
                // must be the shop buttons, each with a FacilityInstallButton and a border child;
                // only the child whose ID matches shows its border.
                _child = buttonParent.transform.GetChild(i - 1);
                _child1 = _child.Find("border");
                
   
                if (_child.gameObject.GetComponent<FacilityInstallButton>().ID == ID)
                {
                    _child1.gameObject.SetActive(true);
                }
                else
                {
                    _child1.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Buys the selected facility for the selected slot. With enough money and workers it
        /// deducts both, adds the price to todayExpense, marks the slot occupied with its countdown
        /// and facility name, instantiates the prefab and wires storage for facilities 2 and 3.
        /// Otherwise it warns about each missing resource.
        /// </summary>
        public void facilityBuyButtonClicked()
        { 
            _sfxPlay.sfxButton(1);

            //select the relevant facility from the button pressed
            string entry = "facility" + currentlySelectedFacilityButtonID.ToString();
            
            //get the slot ID
            
            int slotID = tgsData._currentlySelectedFacilityID;
            
            //check if enough resources
            
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
            
            int money = _valI.Value; 
            
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
            int workers = _valI.Value;
            
            _valI = Facility.GetData<IntType>(facilityTableName, entry, "price");
            int expense = _valI.Value;
            
            _valI = Facility.GetData<IntType>(facilityTableName, entry, "workersReq");
            int workerReq = _valI.Value;
            // A price equal to the money on hand is allowed: 200 money buys a 200 facility and
            // leaves 0.
            if ((money >= expense) && (workers >= workerReq))
            {
               
                money = money - expense;
                GameState.SetData<IntType>(gameStateTableName, globals, "money",  new IntType(money));
                tgsData.todayExpense = tgsData.todayExpense + expense;

                 
                workers = workers - workerReq;
                GameState.SetData<IntType>(gameStateTableName, globals, "workers",  new IntType(workers));


                _valI = Facility.GetData<IntType>(facilityTableName, entry, "constructionTime");
                // Constructing stores constructionTime minus one, so a 5-day build starts at 4.
                FacilitySlots.SetData<IntType>(facilitySlotsTableName, "facilitySlot" + slotID.ToString(), "constructing",  new IntType(_valI.Value - 1));
                FacilitySlots.SetData<BoolType>(facilitySlotsTableName, "facilitySlot" + slotID.ToString(), "hasFacility",  new BoolType(true));
                // The stored entry name, such as facility2, is what deconstruction later reads
                // back to find the price and storage layout.
                FacilitySlots.SetData<StringType>(facilitySlotsTableName, "facilitySlot" + slotID.ToString(), "facilityID",  new StringType(entry));

                
                //instantiate construction icon
                
                GameObject prefab = Facility.GetData<ResourceType>(facilityTableName, entry, "prefab").Load() as GameObject;
                
                // Slot numbers start at 1, so slot n uses facilityArea[n-1].
                _child = _UIManager.facilityArea[slotID - 1].transform.Find("isoIconRoot");
                createdFacility = Instantiate(prefab, new Vector3(0f,0f,0f), Quaternion.identity,
                    _child);
                
                _createdFacility = createdFacility.GetComponent<RectTransform>();
                // Anchoring at zero places the new facility at the isoIconRoot origin; renaming it
                // to facility is what lets later lookups find isoIconRoot/facility.
                _createdFacility.anchoredPosition = new Vector2(0f, 0f);
                _createdFacility.name = "facility";

                var _FacilitySelectButton =  _UIManager.facilityArea[slotID - 1].GetComponent<FacilitySelectButton>();
                
                // Clears any earlier deconstruction reference for this slot.
                _FacilitySelectButton.facilityWIP = _createdFacility.gameObject;
                _FacilitySelectButton.facilityDWIP = null;
                
                var newFacilitySorting = _createdFacility.GetComponent<SortingGroup>();
                int sort = _FacilitySelectButton.layerSort;
                // The sort order comes from the slot, so each facility layers according to its
                // slot's layerSort.
                newFacilitySorting.sortingOrder = sort;
                

                // Only facilities 2 and 3 have storage to set up; any other ID skips the switch.
                switch (currentlySelectedFacilityButtonID)
                {
                    case 2:
                        
                        //something specific
                        _child = createdFacility.transform.Find("Done/StorageA");
                        // Each storage gets leafID slot*100+k, so slot 3 gives 301, 302 and 303,
                        // and joins UIManager's holding-area list; deconstruction removes these
                        // same objects.
                        _child.GetComponent<HoldingAreaSelectButton>().leafID = slotID * 100 + 1;
                        _UIManager.facilityHoldingAreas.Add(_child.gameObject);
                        
                        _child = createdFacility.transform.Find("Done/StorageB");
                        _child.GetComponent<HoldingAreaSelectButton>().leafID = slotID * 100 + 2;
                        _UIManager.facilityHoldingAreas.Add(_child.gameObject);
                        
                        _child = createdFacility.transform.Find("Done/StorageC");
                        _child.GetComponent<HoldingAreaSelectButton>().leafID = slotID * 100 + 3;
                        _UIManager.facilityHoldingAreas.Add(_child.gameObject);
                        
                        _child = createdFacility.transform.Find("Done/button");
                        BlendingFacility _blendingFacility =  _child.GetComponent<BlendingFacility>();
                        // The blending button gets the same three storage IDs, so its storageIDs
                        // array needs at least three elements.
                        _blendingFacility.storageIDs[0] = slotID * 100 + 1;
                        _blendingFacility.storageIDs[1] = slotID * 100 + 2;
                        _blendingFacility.storageIDs[2] = slotID * 100 + 3;

                        // The progress label starts out showing the blending delay value.
                        float progress = _blendingFacility.delay;
                        _child = createdFacility.transform.Find("Done/progress");
                        var _progress = _child.GetComponent<TextMeshPro>();
                        _progress.text = progress.ToString();

                        break;
                    
                    case 3:
                        
                        //something specific
                        _child = createdFacility.transform.Find("Done/StorageA");
                        // Facility 3 adds a fourth storage, StorageD, with leafID slot*100+4.
                        _child.GetComponent<HoldingAreaSelectButton>().leafID = slotID * 100 + 1;
                        _UIManager.facilityHoldingAreas.Add(_child.gameObject);
                        
                        _child = createdFacility.transform.Find("Done/StorageB");
                        _child.GetComponent<HoldingAreaSelectButton>().leafID = slotID * 100 + 2;
                        _UIManager.facilityHoldingAreas.Add(_child.gameObject);
                        
                        _child = createdFacility.transform.Find("Done/StorageC");
                        _child.GetComponent<HoldingAreaSelectButton>().leafID = slotID * 100 + 3;
                        _UIManager.facilityHoldingAreas.Add(_child.gameObject);
                        
                        _child = createdFacility.transform.Find("Done/StorageD");
                        _child.GetComponent<HoldingAreaSelectButton>().leafID = slotID * 100 + 4;
                        _UIManager.facilityHoldingAreas.Add(_child.gameObject);


                        break;
                    
                }
                        
                _UIManager.UpdateFacilityPopup(slotID);
                
                _UIManager.StatsRefresh();
            }
            else
            {
                // Each shortage is checked on its own, so lacking both money and workers shows
                // both warnings.
                if (expense > money)
                {
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_329", tgsData.language); //warning messages
                    _UIManager.warningMessage(_stringValue.Value);
                }

                if (workerReq > workers)
                {
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_330", tgsData.language); //warning messages
                    _UIManager.warningMessage(_stringValue.Value);
                }
            }
            
            // Runs after success and failure alike, clearing the selection and price and redrawing
            // the panels from the slot's current state.
            refreshFacility(1);
            
        }

    }

}
