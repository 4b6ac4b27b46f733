// The plant-treatment panel, counterpart of LandPropertiesLoader's land treatments.
using System.Collections.Generic;
using UnityEngine;
using Databox;
using Databox.Dictionary;
using UnityEngine.UI;
using TMPro;

namespace ChartUtil.Demo
{
    public class PlantManage : MonoBehaviour
    {

        /// <summary>
        /// 1-based ID of the treatment shown in the panel; treatmentBuyButtonPressed buys this one,
        /// so it must be set by PlantTreatmentButtonSelected before a purchase.
        /// </summary>
        public int _currentlySelectedID = 1;
        /// <summary>
        /// Created buttons in ID order, so index i holds the button for ptreatment(i+1); the border
        /// and level loops rely on that offset.
        /// </summary>
        List<GameObject> buttoncache = new List<GameObject>();

        private string uItableName = "UILocalizedStatic";
        private string gameStateTableName = "GameState";
        private string landPropertiesTableName = "LandProperties";
        private string plantPropertiesTableName = "PlantProperties";
        private string plantManagementTableName = "PlantManagement";
        private string globals = "globals";
        /// <summary>
        /// Each name is both a float column of the farm's PlantProperties row and the weight column
        /// of the treatment's PlantManagement row; a purchase moves every one of them.
        /// </summary>
        private string[] plantPropertyNames = new string[] { "growthFactor", "root", "height", "pluckingTable", "pest", "weed" };
        /// <summary>
        /// 336 is 12 months of 28 days, so calculateDay1 can take months from the remainder of a
        /// year and days from the remainder of a month.
        /// </summary>
        private int daysInAYear = 336;
        private int daysInAMonth = 28;

        public TGSScriptableObjects tgsData;
        [Header("Databox")]
        public DataboxObject UILocalizedStatic;
        public DataboxObject GameState;
        public DataboxObject LandProperties;
        public DataboxObject PlantProperties;
        public DataboxObject PlantManagement;
        public RectTransform plantManagePanel;
        public RectTransform busyPanel;

        [Header("Plant Manage Panel")]
        public int noOfPlantTreatmentButtons;
        public GameObject planttreatmentButtonPrefab;
        public GameObject buttonParent;
        public string prefixTreatmentTitle;
        public string prefixtreatmentDetails;

        public TextMeshProUGUI header;
        public TextMeshProUGUI body;
        public TextMeshProUGUI priceR;
        public TextMeshProUGUI workerReq;
        public TextMeshProUGUI dayReq;

        public Button treatmentBuyButton;

        Transform _child;
        GameObject createdButton;
        CanvasGroup _canvasGroup;
        TextMeshProUGUI _name;
        StringType _stringValue;
        IntType _valI;
        IntType _valI1;
        BoolType _valB;
        FloatType _val;
        FloatType _wt;
        float value;
        string entryName;
        string buttonID;
        string landID;
        string farmID;
        int level;
        bool dataready;
        UIManager _UIManager;
        LandPropertiesLoader _landPropertiesLoader;
        sfxPlay _sfxPlay;

        /// <summary>
        /// Set by Initialize so the buttons are built only once, even if the database load event
        /// fires again.
        /// </summary>
        bool flag = false;
        void Start()
        {
            _UIManager = GetComponent<UIManager>();
            _landPropertiesLoader = GetComponent<LandPropertiesLoader>();
            _sfxPlay = GetComponent<sfxPlay>();
        }
        private void OnEnable()
        {
            // Initialization waits for GameState to load; subscribing here and unsubscribing in
            // OnDisable keeps a disabled panel from reacting to later loads.
            GameState.OnDatabaseLoaded += DatabaseLoaded;
        }

        private void OnDisable()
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
            // Builds only after the data is loaded and only the first time; later calls do
            // nothing.
            if (dataready && flag == false)
            {
                Initialize();
            }
        }

        void Initialize()
        {
            flag = true;
            // The table's entry count sets the button count, and rows are then read by the keys
            // ptreatment1..N, so the table's entries are expected to carry exactly those names.
            Databox.Dictionary.OrderedDictionary<string, DataboxObject.DatabaseEntry> entries = PlantManagement.GetEntriesFromTable(plantManagementTableName);
            noOfPlantTreatmentButtons = entries.Count;
            for (int i = 1; i <= noOfPlantTreatmentButtons; i++)
            {
                buttonID = "ptreatment" + i.ToString();
                // Each button is named after its row key and given its 1-based ID, which the
                // button passes back when it is clicked.
                createdButton = Instantiate(planttreatmentButtonPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity, buttonParent.transform);
                createdButton.name = buttonID;
                createdButton.GetComponent<PlantTreatmentButton>().ID = i;
                Texture2D tex = PlantManagement.GetData<ResourceType>(plantManagementTableName, buttonID, "icon").Load() as Texture2D;
                _child = createdButton.transform.Find("icon");
                _child.GetComponent<RawImage>().texture = tex;

                entryName = prefixTreatmentTitle + i.ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                _child = createdButton.transform.Find("Title");
                _child.GetComponent<TextMeshProUGUI>().text = _stringValue.Value;

                _valI = PlantManagement.GetData<IntType>(plantManagementTableName, buttonID, "price");
                _child = createdButton.transform.Find("Price");
                _child.GetComponent<TextMeshProUGUI>().text = "$" + _valI.Value.ToString();
                buttoncache.Add(createdButton);
            }
            // Level and demo locks are applied to the new buttons, then treatment 1 is shown so
            // the panel never opens empty.
            refreshLevels();
            PlantTreatmentButtonSelected(1);
        }

        public void RefreshPlantManage(int ID) //0 close, 1 manage the selected field
        {
            // Closing hides the panel through its CanvasGroup rather than deactivating it, so it
            // stays active with alpha 0 and takes no clicks.
            _canvasGroup = plantManagePanel.GetComponent<CanvasGroup>();
            if (ID == 0)
            {
                busyPanel.gameObject.SetActive(false);
                _canvasGroup.alpha = 0f;
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;
                return;
            }
            // The land and its farm share one number, for example selected land 3 reads rows land3
            // and farm3.
            landID = "land" + tgsData._currentlySelectedLandID.ToString();
            farmID = "farm" + tgsData._currentlySelectedLandID.ToString();
            _valI = LandProperties.GetData<IntType>(landPropertiesTableName, landID, "busy");
            _valI1 = PlantProperties.GetData<IntType>(plantPropertiesTableName, farmID, "busy");
            _canvasGroup.alpha = 1f;
            // If either the land or the farm still has busy days left, the panel is shown but
            // locked behind the busy panel, and no treatment can be picked or bought.
            if (_valI.Value > 0 || _valI1.Value > 0)
            {
                busyPanel.gameObject.SetActive(true);
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;
                return;
            }
            busyPanel.gameObject.SetActive(false);
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            // An open, free field always starts on treatment 1, whatever was picked last time.
            PlantTreatmentButtonSelected(1);
        }

        public void PlantTreatmentButtonSelected(int ID)
        {
            _currentlySelectedID = ID;
            buttonID = "ptreatment" + ID.ToString();
            entryName = prefixTreatmentTitle + ID.ToString();
            // Title and details come from localized entries made of a prefix and the ID, in the
            // column named by tgsData.language.
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header.text = _stringValue.Value;
            entryName = prefixtreatmentDetails + ID.ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body.text = _stringValue.Value;

            _valI = PlantManagement.GetData<IntType>(plantManagementTableName, buttonID, "workerReq");
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_352", tgsData.language);
            workerReq.text = _valI.Value.ToString() + " " + _stringValue.Value;
            _valI = PlantManagement.GetData<IntType>(plantManagementTableName, buttonID, "dayReq");
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_351", tgsData.language);
            dayReq.text = _valI.Value.ToString() + " " + _stringValue.Value;
            _valI = PlantManagement.GetData<IntType>(plantManagementTableName, buttonID, "price");
            priceR.text = "$" + _valI.Value.ToString();

            // Only the button whose 1-based ID matches keeps its border; for ID 2 that is
            // buttoncache[1].
            for (int i = 0; i < buttoncache.Count; i++)
            {
                _child = buttoncache[i].transform.Find("border");
                _child.gameObject.SetActive(i + 1 == ID);
            }
            // The buy button is enabled for any pick; money and workers are checked only when it
            // is pressed.
            treatmentBuyButton.interactable = true;
        }

        public void treatmentBuyButtonPressed()
        {
            _sfxPlay.sfxButton(1);
            string treatmentID = "ptreatment" + _currentlySelectedID.ToString();
            int currLandID = tgsData._currentlySelectedLandID;
            farmID = "farm" + currLandID.ToString();

            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");
            int _money = _valI.Value;
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "workers");
            int _workers = _valI.Value;
            _valI = PlantManagement.GetData<IntType>(plantManagementTableName, treatmentID, "price");
            int _price = _valI.Value;
            _valI1 = PlantManagement.GetData<IntType>(plantManagementTableName, treatmentID, "workerReq");
            int _workerReq = _valI1.Value;
            // Both money and free workers must cover the treatment; on failure nothing is written.
            if (_money >= _price && _workers >= _workerReq)
            {
                _money -= _price;
                GameState.SetData<IntType>(gameStateTableName, globals, "money", new IntType(_money));
                // The price also counts toward the day's expenses in the shared run state.
                tgsData.todayExpense += _price;

                _workers -= _workerReq;
                GameState.SetData<IntType>(gameStateTableName, globals, "workers", new IntType(_workers));

                PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "treatmendID", new IntType(_currentlySelectedID));
                _valI = PlantManagement.GetData<IntType>(plantManagementTableName, treatmentID, "dayReq");
                // The treatment's dayReq becomes the farm's busy count, which RefreshPlantManage
                // uses to lock the panel until it runs out.
                PlantProperties.SetData<IntType>(plantPropertiesTableName, farmID, "busy", new IntType(_valI.Value));
                //plant properties impact
                for (int i = 0; i < plantPropertyNames.Length; i++)
                {
                    _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, plantPropertyNames[i]);
                    _wt = PlantManagement.GetData<FloatType>(plantManagementTableName, treatmentID, plantPropertyNames[i]);
                    // A positive weight goes through CalculatePositive; zero or negative goes
                    // through CalculateNegative. Either result is clamped to 0..100 before it is
                    // stored.
                    if (_wt.Value > 0f)
                    {
                        value = _landPropertiesLoader.CalculatePositive(_val.Value, _wt.Value);
                    }
                    else
                    {
                        value = _landPropertiesLoader.CalculateNegative(_val.Value, _wt.Value);
                    }
                    value = Mathf.Clamp(value, 0f, 100f);
                    PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, plantPropertyNames[i], new FloatType(value));
                }
                //days without pest growth
                _val = PlantProperties.GetData<FloatType>(plantPropertiesTableName, farmID, "pestProtection");
                _wt = PlantManagement.GetData<FloatType>(plantManagementTableName, treatmentID, "pestProtection");
                // Protection takes the larger of the current and the treatment's value, so a
                // weaker treatment never shortens protection already in place.
                PlantProperties.SetData<FloatType>(plantPropertiesTableName, farmID, "pestProtection", new FloatType(Mathf.Max(_val.Value, _wt.Value)));

                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_349", tgsData.language);
                _UIManager.simpleMessage(_stringValue.Value);
            }
            else
            {
                // Both warnings can show when money and workers are both short.
                if (_price > _money)
                {
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_329", tgsData.language);
                    _UIManager.warningMessage(_stringValue.Value);
                }
                if (_workerReq > _workers)
                {
                    _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_330", tgsData.language);
                    _UIManager.warningMessage(_stringValue.Value);
                }
            }
            // The land popup, land view and stats are refreshed after every press, whether or not
            // the purchase went through.
            _UIManager.UpdateLandPopup(currLandID);
            _UIManager.LandRefresh(currLandID);
            _UIManager.StatsRefresh();
        }

        /// <summary>
        /// Recomputes which treatments can be picked from the player's level and the demo flag;
        /// call it again when either changes.
        /// </summary>
        public void refreshLevels()
        {
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "level");
            level = _valI.Value;
            for (int i = 0; i < buttoncache.Count; i++)
            {
                buttonID = "ptreatment" + (i + 1).ToString();
                Button button = buttoncache[i].GetComponent<Button>();
                _child = buttoncache[i].transform.Find("level");
                _valI = PlantManagement.GetData<IntType>(plantManagementTableName, buttonID, "level");
                _valB = PlantManagement.GetData<BoolType>(plantManagementTableName, buttonID, "demo");
                // The demo check comes first, so a treatment excluded from the demo stays locked
                // at any level and shows the demo text rather than a level requirement.
                if (tgsData.demo && _valB.Value == false)
                {
                    entryName = UILocalizedStatic.GetData<StringType>(uItableName, "UI_518", tgsData.language).Value;
                }
                else if (level >= _valI.Value)
                {
                    // Unlocked buttons hide their level overlay and skip the text update below.
                    button.interactable = true;
                    _child.gameObject.SetActive(false);
                    continue;
                }
                else
                {
                    // Locked by level: the overlay shows the localized label followed by the
                    // required level number.
                    entryName = UILocalizedStatic.GetData<StringType>(uItableName, "UI_325", tgsData.language).Value + " " + _valI.Value.ToString();
                }
                _child.gameObject.SetActive(true);
                button.interactable = false;
                _name = _child.Find("levelT").GetComponent<TextMeshProUGUI>();
                _name.text = entryName;
            }
        }

        //the plant's age in days as years, months and days of the game's calendar
        public string calculateDay1(int day)
        {
            // Example: day 400 gives 1 year, 64 days left gives 2 months, 400 % 28 gives 8 days,
            // so "1 Years, 2 Months, 8 Days"; zero years or months are left out, but days always
            // appear, as in "1 Years, 0 Days" for day 336.
            int year = day / daysInAYear;
            int month = day % daysInAYear / daysInAMonth;
            string age = (day % daysInAMonth).ToString() + " Days";
            if (month > 0)
                age = month.ToString() + " Months, " + age;
            if (year > 0)
                age = year.ToString() + " Years, " + age;
            return age;
        }
    }
}
