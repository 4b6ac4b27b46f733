/*
 * Fills a month chart, a compound chart and weather, lighting, background and leaf-share widgets
 * from Databox tables. Once GameState reports it has loaded, a coroutine waits two seconds and
 * calls Initialize. Initialize first blends the current and next month rows into the shared
 * interpolate row of Seasons, then reads most scene values back from that row. A click in the
 * month chart shows that month's raw row and remembers it, so changeMonth can store it in
 * GameState and rebuild everything; a click in the compound chart only swaps text. Fields such as
 * _val, entryName and month are scratch values that every call overwrites.
 */
using System.Collections;
using System.Collections.Generic;
using Databox;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

namespace ChartUtil.Demo
{
    public class SeasonsLoader : MonoBehaviour
    {
        #region INSPECTOR FIELDS

        /// <summary>
        /// Only its language member is read here, as the column key for every localized string
        /// lookup in UILocalizedStatic.
        /// </summary>
        public TGSScriptableObjects tgsData;
        /// <summary>
        /// Month chart: Initialize overwrites its first 12 category labels and series 0 to 3, so
        /// the chart data must already hold at least 12 categories and 4 series.
        /// </summary>
        [SerializeField] private Chart chart;
        /// <summary>
        /// Series 0 gets one point per compoundNames entry, in that order, each time
        /// updateCompounds runs; clicks on it reach OnItemClickChart2 with the category index.
        /// </summary>
        [SerializeField] private Chart compoundChart;
        public DataboxObject UILocalizedStatic;
        public DataboxObject LeafCompoundStatic;
        /// <summary>
        /// Holds globals/currentMonth and currentWeek, which interpolateCalc and Initialize read
        /// and changeMonth writes; its load event is what starts initialization.
        /// </summary>
        public DataboxObject GameState;
        /// <summary>
        /// Rows month1 to month12 hold the source values; the row named by interpolate is rewritten
        /// by interpolateCalc and read back by Initialize and its helpers.
        /// </summary>
        public DataboxObject Seasons;
        public GameObject panelButton;
        private BarButton _button;

        // UI related variables

        public string prefixSeasonMonths;
        /// <summary>
        /// Like prefixSeasonMonths, these prefixes get a 1-based index appended to form
        /// UILocalizedStatic entry names; for example, a chart click with cateIndex 2 builds prefix
        /// + "3".
        /// </summary>
        public string prefixSeasonMonthDetails;
        public string prefixSeasonsLegend;
        public string prefixLeafCompoundsLegend;
        public string prefixLeafCompounds;

        /// <summary>
        /// header and headerD always receive the same month label text.
        /// </summary>
        public TextMeshProUGUI header;
        public TextMeshProUGUI headerD;
        public TextMeshProUGUI body;
        public TextMeshProUGUI header1;
        public TextMeshProUGUI body1;
        public RawImage icon;
        public TextMeshProUGUI tempH;
        public TextMeshProUGUI tempL;
        public TextMeshProUGUI humidity;
        public TextMeshProUGUI cloudCover;
        public TextMeshProUGUI rain;
        public TextMeshProUGUI wind;
        public TextMeshProUGUI dewPoint;

        /// <summary>
        /// The underscore-prefixed set is filled only by updateCurrentDay, which Initialize feeds
        /// from the interpolate row; the unprefixed set above follows whichever row updateCompounds
        /// last received, including months clicked in the chart.
        /// </summary>
        public TextMeshProUGUI _tempH;
        public TextMeshProUGUI _tempL;
        public TextMeshProUGUI _humidity;
        public TextMeshProUGUI _cloudCover;
        public TextMeshProUGUI _rain;

        // Variables associated with seasonal transition

        public Light2D globalLight;
        /// <summary>
        /// Initialize sets shader values on each renderer's material: HSV on the trees and _Alpha
        /// on cloud and rain. Fog is tinted through SpriteRenderer.color instead, and globalLight
        /// gets a blended RGB.
        /// </summary>
        public SpriteRenderer BG_trees;
        public SpriteRenderer BG_fog;
        public SpriteRenderer BG_cloud;
        public SpriteRenderer BG_rain;
        /// <summary>
        /// Set when GameState reports loaded; tryInit needs it true together with flag still false.
        /// </summary>
        private bool dataready1 = false;

        // Leaf type percentage bars

        public Image whiteBar;
        /// <summary>
        /// whiteBar and these three are set by both Initialize and updateCompounds; the four ending
        /// in 1 are set only by Initialize, so they keep the interpolated shares while a clicked
        /// month is shown.
        /// </summary>
        public Image greenBar;
        public Image oolongBar;
        public Image blackBar;
        public Image whiteBar1;
        public Image greenBar1;
        public Image oolongBar1;
        public Image blackBar1;

        #endregion


        #region PRIVATE FIELDS

        /// <summary>
        /// Table names passed as the first argument to every Databox GetData and SetData call
        /// below.
        /// </summary>
        private string uItableName = "UILocalizedStatic";
        private string gameStateTableName = "GameState";
        private string seasonsTableName = "Seasons";
        private string leafCompoundsTableName = "LeafCompoundsStatic";

        private string entryName;
        private string month;
        /// <summary>
        /// _stringValue, _val and _val1 are reused scratch results, overwritten by each lookup.
        /// </summary>
        private StringType _stringValue;
        private FloatType _val;
        private FloatType _val1;

        /// <summary>
        /// Row and column keys in GameState; interpolate is also the Seasons row name that holds
        /// blended values.
        /// </summary>
        private string globals = "globals";
        private string currentMonth = "currentMonth";
        private string currentWeek = "currentWeek";
        private string language = "language";
        private string interpolate = "interpolate";

        /// <summary>
        /// Current month as read from GameState in Initialize, used there for the description box
        /// and the month field.
        /// </summary>
        private IntType _valI;
        private FloatType _wt;
        private string[] flavour;
        /// <summary>
        /// Never changed in this code, so every chart Data point is built with 0 as its second
        /// argument.
        /// </summary>
        private float x = 0f;
        private float value;
        private sfxPlay _sfxPlay;
        private Color _globalLightColor;
        private Material mat;
        /// <summary>
        /// Column names of the ten compound values; their order sets the point order in
        /// compoundChart series 0, and interpolateCalc blends exactly these columns.
        /// </summary>
        string[] compoundNames = new[]
            {
                "enzymesM1", "flavonolsM1", "aminoAcidsM1", "carotenoidsM1", "trichomesM1", "caffeineM1",
                "theanineM1",
                "chloroplastM1", "violaxanthinM1", "isoprenesM1"
            };

        /// <summary>
        /// Property IDs are resolved once from their names, and Material.SetFloat then takes the
        /// int ID.
        /// </summary>
        private readonly int _HsvShift = Shader.PropertyToID("_HsvShift");
        private readonly int _HsvSaturation = Shader.PropertyToID("_HsvSaturation");
        private readonly int _HsvBright = Shader.PropertyToID("_HsvBright");
        private readonly int _Alpha = Shader.PropertyToID("_Alpha");

        /// <summary>
        /// Turns true as soon as waitInit starts and nothing here sets it back, so the load event
        /// can start initialization at most once per component instance, even if it fires again
        /// after a re-enable.
        /// </summary>
        private bool flag = false;

        private UIManager _UIManager;

        /// <summary>
        /// Month (1 to 12) picked by the last click in the month chart; it starts at 1, so calling
        /// changeMonth before any click selects month 1.
        /// </summary>
        int changetoMonth = 1;

        #endregion

        #region UPDATE METHODS

        #region INITIALIZATION

        /// <summary>
        /// Caches components: panelButton must carry a BarButton and this GameObject an sfxPlay,
        /// because startWithButton and both click handlers use them without null checks.
        /// </summary>
        private void Start()
        {
            _button = panelButton.GetComponent<BarButton>();
            _sfxPlay = GetComponent<sfxPlay>();
            _UIManager = GetComponent<UIManager>();
        }

        /// <summary>
        /// Paired with the removal in OnDisable, so a disabled object stops reacting to load events
        /// and does not subscribe twice on re-enable.
        /// </summary>
        private void OnEnable()
        {
            GameState.OnDatabaseLoaded += DatabaseLoaded1;
        }

        private void OnDisable()
        {
            GameState.OnDatabaseLoaded -= DatabaseLoaded1;
        }

        /// <summary>
        /// Load callback: records readiness, then tries to start the delayed initialization.
        /// </summary>
        private void DatabaseLoaded1()
        {
            dataready1 = true;
            tryInit();
        }

        private void tryInit()
        {
            if (dataready1 && !flag)
            {
                StartCoroutine(waitInit());
            }
        }

        /// <summary>
        /// Rebuilds the whole view in a fixed order. interpolateCalc must run first, because the
        /// light, background, bars and both weather panels read the interpolate row it writes,
        /// while the month chart uses the raw month1 to month12 rows. ReInitialize calls this as
        /// well, after changeMonth.
        /// </summary>
        private void Initialize()
        {
            // In order to keep a smooth hand-off between interpolation and the main Seasons table, we create an interpolate function that will hold the interpolated data
            // This interpolate function gets initially called to create the data within the interpolate table, but afterwards only gets called upon currentweek or currentmonth is called

            interpolateCalc();

            // Read after interpolateCalc, which reads the same GameState value on its own.
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, currentMonth);

            // Temp graph
            for (int i = 1; i <= 12; i++)
            {
                // Category i-1 receives the label for month i, so chart index 0 is month 1;
                // OnItemClickChart1 relies on this mapping.
                entryName = prefixSeasonMonths + i.ToString();
                _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
                chart.chartData.categories[i - 1] = _stringValue.Value;
            }

            //Growth
            Series series1 = chart.chartData.series[0];
            // Clearing before the refill keeps exactly 12 points per series across repeated
            // Initialize calls.
            series1.data.Clear();

            entryName = prefixSeasonsLegend + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            series1.name = _stringValue.Value;
            for (int i = 1; i <= 12; i++)
            {
                month = "month" + i.ToString();
                _val = Seasons.GetData<FloatType>(seasonsTableName, month, "growthM1");
                value = _val.Value;
                series1.data.Add(new Data(value, x, true));
            }

            //TempH
            Series series2 = chart.chartData.series[1];
            series2.data.Clear();

            entryName = prefixSeasonsLegend + "2";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            series2.name = _stringValue.Value;
            for (int i = 1; i <= 12; i++)
            {
                month = "month" + i.ToString();
                _val = Seasons.GetData<FloatType>(seasonsTableName, month, "tempH");
                value = _val.Value;
                series2.data.Add(new Data(value, x, true));
            }

            //Humidity
            Series series3 = chart.chartData.series[2];
            series3.data.Clear();

            entryName = prefixSeasonsLegend + "3";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            series3.name = _stringValue.Value;
            for (int i = 1; i <= 12; i++)
            {
                month = "month" + i.ToString();
                _val = Seasons.GetData<FloatType>(seasonsTableName, month, "humidity");
                value = _val.Value;
                series3.data.Add(new Data(value, x, true));
            }

            //Pests
            Series series4 = chart.chartData.series[3];
            series4.data.Clear();

            entryName = prefixSeasonsLegend + "4";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            series4.name = _stringValue.Value;
            for (int i = 1; i <= 12; i++)
            {
                month = "month" + i.ToString();
                _val = Seasons.GetData<FloatType>(seasonsTableName, month, "pestM1");
                value = _val.Value;
                series4.data.Add(new Data(value, x, true));
            }

            // A single redraw after all four series are refilled.
            chart.UpdateChart();

            //Description box
            entryName = prefixSeasonMonths + _valI.Value.ToString();
            // The description box shows the stored GameState month, not the blend toward the next
            // month.
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header.text = _stringValue.Value;
            headerD.text = _stringValue.Value;
            entryName = prefixSeasonMonthDetails + _valI.Value.ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body.text = _stringValue.Value;

            //Leaf boxes
            _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundsTableName, "compound1", "name");
            // The leaf panel starts on compound1, the same text OnItemClickChart2 shows for
            // category 0.
            header1.text = _stringValue.Value;
            entryName = prefixLeafCompounds + "1";
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body1.text = _stringValue.Value;

            month = "month" + _valI.Value.ToString();
            // Both weather panels receive interpolated values here, so they match until a month is
            // clicked in the chart.
            updateCompounds(interpolate);
            updateCurrentDay(interpolate);


            // Seasonal light and tint
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "globalLightColorR");
            float _globalLightColorR = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "globalLightColorG");
            float _globalLightColorG = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "globalLightColorB");
            float _globalLightColorB = _val.Value;

            // Only RGB is assigned to the cached Color; its alpha keeps whatever the field already
            // held.
            _globalLightColor.r = _globalLightColorR;
            _globalLightColor.g = _globalLightColorG;
            _globalLightColor.b = _globalLightColorB;
            globalLight.color = _globalLightColor;

            // Reading .material gives this renderer its own material instance, so the shader
            // changes affect only this object.
            mat = BG_trees.GetComponent<Renderer>().material;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "treeColorH");
            float hue = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "treeColorS");
            float sat = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "treeColorB");
            float bright = _val.Value;
            mat.SetFloat(_HsvShift, hue);
            mat.SetFloat(_HsvSaturation, sat);
            mat.SetFloat(_HsvBright, bright);

            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "fogAlpha");
            float fogAlpha = _val.Value;
            // A white fog whose seasonal value is carried by opacity alone.
            Color _BGfogColor = new Color(1, 1, 1, fogAlpha);
            BG_fog.color = _BGfogColor;

            mat = BG_cloud.GetComponent<Renderer>().material;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "cloudAlpha");
            float cloudAlpha = _val.Value;
            mat.SetFloat(_Alpha, cloudAlpha);

            mat = BG_rain.GetComponent<Renderer>().material;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "rainAlpha");
            float rainAlpha = _val.Value;
            mat.SetFloat(_Alpha, rainAlpha);


            // Broader Leaf percentage
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "white");
            // Both bar sets receive the same shares. Image.fillAmount is clamped to 0 to 1, so the
            // stored shares act as fractions.
            whiteBar.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "green");
            greenBar.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "oolong");
            oolongBar.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "black");
            blackBar.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "white");
            whiteBar1.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "green");
            greenBar1.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "oolong");
            oolongBar1.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, interpolate, "black");
            blackBar1.fillAmount = _val.Value;

        }

        #endregion


        //sidebar which takes weather for 1 item
        private void updateCurrentDay(string month)
        {
            // The parameter month hides the field of the same name and is a Seasons row key,
            // either "monthN" or interpolate. Values print with default float formatting, so a
            // blend such as 21.25 shows as 21.25 °C.
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "tempH");
            _tempH.text = _val.Value.ToString() + " °C";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "tempL");
            _tempL.text = _val.Value.ToString() + " °C";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "humidity");
            _humidity.text = _val.Value.ToString() + "%";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "cloudCover");
            _cloudCover.text = _val.Value.ToString() + "%";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "rain");
            _rain.text = _val.Value.ToString() + " mm";
        }

        /// <summary>
        /// Refreshes the main weather panel, the compound chart and the first bar set from one
        /// Seasons row; it is called with interpolate during Initialize and with "monthN" after a
        /// month chart click.
        /// </summary>
        private void updateCompounds(string month)
        {
            // Load() is cast with as, so a resource that is not a texture yields null, and the
            // icon keeps its previous texture.
            Texture2D _tex = Seasons.GetData<ResourceType>(seasonsTableName, month, "icon").Load() as Texture2D;

            if (icon != null && _tex != null)
            {
                icon.texture = _tex;
            }

            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "tempH");
            tempH.text = _val.Value.ToString() + " °C";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "tempL");
            tempL.text = _val.Value.ToString() + " °C";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "humidity");
            humidity.text = _val.Value.ToString() + "%";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "cloudCover");
            cloudCover.text = _val.Value.ToString() + "%";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "rain");
            rain.text = _val.Value.ToString() + " mm";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "wind");
            wind.text = _val.Value.ToString() + " km/h";
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "dewPoint");
            dewPoint.text = _val.Value.ToString() + " °C";

            Series series1 = compoundChart.chartData.series[0];
            // Cleared and then refilled, so series 0 always holds compoundNames.Length points.
            series1.data.Clear();
            for (int i = 0; i < compoundNames.Length; i++)
            {
                _val = Seasons.GetData<FloatType>(seasonsTableName, month, compoundNames[i]);
                value = _val.Value;
                series1.data.Add(new Data(value, x, true));
            }

            compoundChart.UpdateChart();


            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "white");
            whiteBar.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "green");
            greenBar.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "oolong");
            oolongBar.fillAmount = _val.Value;
            _val = Seasons.GetData<FloatType>(seasonsTableName, month, "black");
            blackBar.fillAmount = _val.Value;
        }



        #region INTERACTION METHODS

        //scripts to change month

        public void changeMonth()
        {
            // dayProgress becomes 30 * month - 20, so month 3 gives 70 and month 1 gives 10. Both
            // writes happen before ReInitialize, so Initialize reads the new month; currentWeek is
            // left as it was, so the blend still uses the stored week.
            GameState.SetData<IntType>(gameStateTableName, globals, "dayProgress",
                new IntType((changetoMonth * 30) - 20));
            GameState.SetData<IntType>(gameStateTableName, globals, "currentMonth",
                new IntType(changetoMonth));
            ReInitialize();
        }

        /// <summary>
        /// Rebuilds the view at once: unlike the load path, there is no two-second wait and no flag
        /// check.
        /// </summary>
        public void ReInitialize()
        {
            Initialize();
        }

        #endregion

        /// <summary>
        /// Month chart click handler: cateIndex is 0-based, so 0 maps to month1. seriesIndex is
        /// ignored, so every bar in a month column acts the same.
        /// </summary>
        public void OnItemClickChart1(int cateIndex, int seriesIndex)
        {
            _sfxPlay.sfxButton(1);

            entryName = prefixSeasonMonths + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            header.text = _stringValue.Value;
            headerD.text = _stringValue.Value;
            entryName = prefixSeasonMonthDetails + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body.text = _stringValue.Value;

            month = "month" + (cateIndex + 1).ToString();
            // Only remembered here; nothing reaches GameState until changeMonth is called.
            changetoMonth = cateIndex + 1;
            // Shows the clicked month's raw row rather than an interpolated one.
            updateCompounds(month);
        }

        /// <summary>
        /// Compound chart click handler: cateIndex i picks "compound" + (i+1) for the name and
        /// prefixLeafCompounds + (i+1) for the localized text; no chart or GameState data changes.
        /// </summary>
        public void OnItemClickChart2(int cateIndex, int seriesIndex)
        {
            _sfxPlay.sfxButton(1);

            entryName = "compound" + (cateIndex + 1).ToString();
            _stringValue = LeafCompoundStatic.GetData<StringType>(leafCompoundsTableName, entryName, "name");
            header1.text = _stringValue.Value;
            entryName = prefixLeafCompounds + (cateIndex + 1).ToString();
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, entryName, tgsData.language);
            body1.text = _stringValue.Value;
        }

        #endregion

        #region COROUTINE

        /// <summary>
        /// flag is set before the wait, so a repeated load event during the two seconds cannot
        /// queue a second run.
        /// </summary>
        IEnumerator waitInit()
        {
            flag = true;
            yield return new WaitForSeconds(2.0f);
            startWithButton();
        }

        /// <summary>
        /// StopAllCoroutines runs last and halts every coroutine on this component, including
        /// waitInit, which ends here anyway.
        /// </summary>
        private void startWithButton()
        {
            Initialize();
            _button.ButtonClicked();
            StopAllCoroutines();
        }

        #endregion

        #region INTERPOLATION

        //interpolation method
        private void interpolateCalc()
        {
            // These locals hide the key fields of the same names, so this. is needed to reach the
            // key strings.
            int currentWeek = GameState.GetData<IntType>(gameStateTableName, globals, this.currentWeek).Value;
            int currentMonth = GameState.GetData<IntType>(gameStateTableName, globals, this.currentMonth).Value;

            // Month 12 blends toward month 1, wrapping around the year.
            int nextMonth = currentMonth + 1;
            if (currentMonth == 12)
            {
                nextMonth = 1;
            }

            string month1 = "month" + currentMonth.ToString();
            string month2 = "month" + nextMonth.ToString();

            float wt1 = 0;
            float wt2 = 0;

            // Week 1 uses the current month alone, and each later week shifts a quarter toward the
            // next month; for example, week 3 with tempH 20 and 24 gives 0.5*20 + 0.5*24 = 22. Any
            // week outside 1 to 4 leaves both weights at 0, so every blended value becomes 0.
            if (currentWeek == 1)
            {
                wt1 = 1;
                wt2 = 0;
            }

            if (currentWeek == 2)
            {
                wt1 = 0.75f;
                wt2 = 0.25f;
            }

            if (currentWeek == 3)
            {
                wt1 = 0.5f;
                wt2 = 0.5f;
            }

            if (currentWeek == 4)
            {
                wt1 = 0.25f;
                wt2 = 0.75f;
            }


            // Global Light and tint calculations

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "globalLightColorR");
            // Each key follows the same pattern: read it from both month rows, weight the two
            // values, and write the result into the interpolate row over the previous blend.
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "globalLightColorR");
            float val_int = (_val.Value * wt1) + (_val1.Value * wt2);
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "globalLightColorR", new FloatType(val_int));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "globalLightColorG");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "globalLightColorG");
            float val_int1 = (_val.Value * wt1) + (_val1.Value * wt2);
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "globalLightColorG", new FloatType(val_int1));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "globalLightColorB");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "globalLightColorB");
            float val_int2 = (_val.Value * wt1) + (_val1.Value * wt2);
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "globalLightColorB", new FloatType(val_int2));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "treeColorH");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "treeColorH");
            float val_int3 = (_val.Value * wt1) + (_val1.Value * wt2);
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "treeColorH", new FloatType(val_int3));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "treeColorS");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "treeColorS");
            float val_int4 = (_val.Value * wt1) + (_val1.Value * wt2);
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "treeColorS", new FloatType(val_int4));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "treeColorB");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "treeColorB");
            float val_int5 = (_val.Value * wt1) + (_val1.Value * wt2);
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "treeColorB", new FloatType(val_int5));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "fogAlpha");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "fogAlpha");
            float val_int6 = (_val.Value * wt1) + (_val1.Value * wt2);
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "fogAlpha", new FloatType(val_int6));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "cloudAlpha");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "cloudAlpha");
            float val_int7 = (_val.Value * wt1) + (_val1.Value * wt2);
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "cloudAlpha", new FloatType(val_int7));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "rainAlpha");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "rainAlpha");
            float val_int8 = (_val.Value * wt1) + (_val1.Value * wt2);
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "rainAlpha", new FloatType(val_int8));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "white");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "white");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "white", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "green");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "green");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "green", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "oolong");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "oolong");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "oolong", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "black");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "black");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "black", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "tempH");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "tempH");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "tempH", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "tempL");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "tempL");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "tempL", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "humidity");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "humidity");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "humidity", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "cloudCover");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "cloudCover");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "cloudCover", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "rain");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "rain");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "rain", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "wind");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "wind");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "wind", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "dewPoint");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "dewPoint");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "dewPoint", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "growthM1");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "growthM1");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "growthM1", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            _val = Seasons.GetData<FloatType>(seasonsTableName, month1, "pestM1");
            _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, "pestM1");
            Seasons.SetData<FloatType>(seasonsTableName, interpolate, "pestM1", new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));

            // Compound columns are blended too, because updateCompounds reads them from the
            // interpolate row during Initialize.
            for (int i = 0; i < compoundNames.Length; i++)
            {
                _val = Seasons.GetData<FloatType>(seasonsTableName, month1, compoundNames[i]);
                _val1 = Seasons.GetData<FloatType>(seasonsTableName, month2, compoundNames[i]);
                Seasons.SetData<FloatType>(seasonsTableName, interpolate, compoundNames[i],
                    new FloatType((_val.Value * wt1) + (_val1.Value * wt2)));
            }
        }

        #endregion
    }
}
