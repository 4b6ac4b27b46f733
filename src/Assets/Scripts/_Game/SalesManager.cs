/*
 * Fills the sales screen from Databox tables once GameState reports its database loaded: four
 * price charts with five grade series of twelve monthly prices, current-month price labels, a sell
 * panel for the selected leaf batch, and a 48-week revenue chart. DatabaseLoaded sets a ready
 * flag, and Initialize then runs at most once. RefreshSaleButton and updateRevenue are public, so
 * they can be called again later. Scratch fields such as _valI, _val and _entryName are shared by
 * every method and overwritten mid-method, so each value must be read right after its own lookup.
 */
using System;
using ChartUtil.Demo;
using Databox;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ChartUtil.Demo {
    public class SalesManager : MonoBehaviour
    {
        /// <summary>
        /// Supplies the language column for localized series names, the selected leaf ID, and the
        /// day's income, labour and expense added in updateRevenue.
        /// </summary>
        public TGSScriptableObjects tgsData;

        [Header("Databox")]
        public DataboxObject Sales;
        public DataboxObject LeafProperties;
        public DataboxObject GameState;
        public DataboxObject FactorySlots;
        public DataboxObject MonthlySales;
        public DataboxObject UILocalizedStatic;

        public Chart teaPricesWhite;
        public Chart teaPricesGreen;
        public Chart teaPricesOolong;
        public Chart teaPricesBlack;
        public Chart salesChart;
        public Chart monthlyChart;
        public GameObject buyPanel1;
        public GameObject buyPanel0;
        public TextMeshProUGUI teaType;
        public TextMeshProUGUI teakgs;
        public TextMeshProUGUI teaprice;
        public TextMeshProUGUI teaQuality;
        public Image[] stars;
        /// <summary>
        /// Set only by DatabaseLoaded; tryInit does nothing until it is true.
        /// </summary>
        private bool dataready;
        public string prefixTeaPriceByMonth;
        public string prefixFarmRevenue;
        public string prefixwhiteRate;
        public string prefixgreenRate;
        public string prefixoolongRate;
        public string prefixblackRate;
        /// <summary>
        /// Scratch holders reused by every lookup in this class; each is valid only until the next
        /// GetData call assigns it again.
        /// </summary>
        FloatType _val;
        FloatType _val1;
        IntType _valI;
        IntType _valI1;
        BoolType _valB;
        private float val;
        private float x;
        private string _entryName;
        /// <summary>
        /// Column names for the five price grades of each tea. Index 0 to 4 is both the chart
        /// series index in Initialize and the quality step used to pick prices in
        /// RefreshSaleButton.
        /// </summary>
        private string[] whiteTeaPrices = { "whiteA", "whiteB", "whiteC", "whiteD", "whiteE" };
        private string[] greenTeaPrices = { "greenA", "greenB", "greenC", "greenD", "greenE" };
        private string[] oolongTeaPrices = { "oolongA", "oolongB", "oolongC", "oolongD", "oolongE" };
        private string[] blackteaPrices = { "blackA", "blackB", "blackC", "blackD", "blackE" };
        string[] monthName = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        string leafType;
        int _leafType;
        string uItableName = "UILocalizedStatic";
        string salesTableName = "Sales";
        string leafPropertiesTableName = "LeafProperties";
        string gameStateTableName = "GameState";
        string globals = "globals";
        string factorySlotsTableName = "FactorySlots";
        string monthlySalesTableName = "MonthlySales";
        /// <summary>
        /// Star colours: grey for unearned stars, golden for earned ones.
        /// </summary>
        private Color _grey = new Color(0.5188679f, 0.5188679f, 0.5188679f);
        private Color _golden = new Color(0.9882354f, 0.7960785f, 0f);
        int _quality;
        float _kgs;
        float _price;
        Transform _child;
        public bool leafLoopPlaying;
        UIManager _UIManager;
        public TextMeshProUGUI[] wprice;
        public TextMeshProUGUI[] gprice;
        public TextMeshProUGUI[] oprice;
        public TextMeshProUGUI[] bprice;
        private Series s;
        /// <summary>
        /// Set at the start of Initialize so any later load event skips a second initialization.
        /// </summary>
        private bool flag = false;
        public TextMeshProUGUI debug;
        int _income;
        int _expense;
        StringType _stringValue;

        void Start()
        {
            _UIManager = GetComponent<UIManager>();
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable means a disabled component ignores load
        /// events. tryInit is only reached through this event, so a load that fires before OnEnable
        /// never triggers Initialize.
        /// </summary>
        private void OnEnable()
        {
            GameState.OnDatabaseLoaded += DatabaseLoaded;
        }

        private void OnDisable()
        {
            GameState.OnDatabaseLoaded -= DatabaseLoaded;
        }

        void DatabaseLoaded() {
            dataready = true;
            tryInit();
        }

        /// <summary>
        /// Initialize runs only when the data is ready and it has not run yet.
        /// </summary>
        void tryInit()
        {
            if (dataready)
            {
                if (!flag) {
                    Initialize();
                }
            }
        }

        /// <summary>
        /// Needs at least five series in each price chart, five labels in each price-label array,
        /// and four series in monthlyChart, since those indices are used directly.
        /// </summary>
        void Initialize() {
            flag = true;
            // The current month picks the row for each price label; for example, currentMonth 4
            // reads row "month4".
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "currentMonth");

            //refresh price chart
            for (int j = 0; j < 5; j++) {
                s = teaPricesWhite.chartData.series[j];
                s.data.Clear();
                for (int k = 1; k <= 12; k++)
                {
                    _entryName = "" + whiteTeaPrices[j];
                    _val = Sales.GetData<FloatType>(salesTableName, "month" + k, _entryName);
                    val = _val.Value;
                    s.data.Add(new Data(val, x, true));
                }
                //show white tea price numbers
                _entryName = "" + whiteTeaPrices[j];
                _val = Sales.GetData<FloatType>(salesTableName, "month" + _valI.Value, _entryName);

                // Shows the raw float, for example "$ 12.5/Kg".
                wprice[j].text = "$ " + (_val.Value) + "/Kg";
            }
            teaPricesWhite.UpdateChart();



            // Repeats the white-tea steps for green, oolong and black, each with its own chart,
            // column names and label array.
            for (int j = 0; j < 5; j++)
            {
                s = teaPricesGreen.chartData.series[j];
                s.data.Clear();
                
                for (int k = 1; k <= 12; k++)
                {
                    _entryName = "" + greenTeaPrices[j];
                    _val = Sales.GetData<FloatType>(salesTableName, "month" + k, _entryName);
                    val = _val.Value;
                    s.data.Add(new Data(val, x, true));
                }
                //show green tea price numbers
                _entryName = "" + greenTeaPrices[j];
                _val = Sales.GetData<FloatType>(salesTableName, "month" + _valI.Value, _entryName);

                gprice[j].text = "$ " + (_val.Value) + "/Kg";
            }
            teaPricesGreen.UpdateChart();

            for (int j = 0; j < 5; j++)
            {
                s = teaPricesOolong.chartData.series[j];
                s.data.Clear();
                for (int k = 1; k <= 12; k++)
                {
                    _entryName = "" + oolongTeaPrices[j];
                    _val = Sales.GetData<FloatType>(salesTableName, "month" + k, _entryName);
                    val = _val.Value;
                    s.data.Add(new Data(val, x, true));
                }
                //show oolong tea price numbers
                _entryName = "" + oolongTeaPrices[j];
                _val = Sales.GetData<FloatType>(salesTableName, "month" + _valI.Value, _entryName);

                oprice[j].text = "$ " + (_val.Value) + "/Kg";
            }
            teaPricesOolong.UpdateChart();

            for (int j = 0; j < 5; j++)
            {
                s = teaPricesBlack.chartData.series[j];
                s.data.Clear();
                for (int k = 1; k <= 12; k++)
                {
                    _entryName = "" + blackteaPrices[j];
                    _val = Sales.GetData<FloatType>(salesTableName, "month" + k, _entryName);
                    val = _val.Value;
                    s.data.Add(new Data(val, x, true));
                }
                //show black tea price numbers
                _entryName = "" + blackteaPrices[j];
                _val = Sales.GetData<FloatType>(salesTableName, "month" + _valI.Value, _entryName);

                bprice[j].text = "$ " + (_val.Value) + "/Kg";
            }
            teaPricesBlack.UpdateChart();

            // Starts with the empty sell panel, buyPanel0, showing.
            RefreshSaleButton(0);

            //monthly chart show month Revenue

            //refresh monthly chart
            Series incomeSeries = monthlyChart.chartData.series[0];
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_435", tgsData.language);
            incomeSeries.data.Clear();
            incomeSeries.name = _stringValue.Value;
            Series labourSeries = monthlyChart.chartData.series[1];
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_436", tgsData.language);
            labourSeries.data.Clear();
            labourSeries.name = _stringValue.Value;
            Series expenseSeries = monthlyChart.chartData.series[2];
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_437", tgsData.language);
            expenseSeries.data.Clear();
            expenseSeries.name = _stringValue.Value;
            Series totalSeries = monthlyChart.chartData.series[3];
            _stringValue = UILocalizedStatic.GetData<StringType>(uItableName, "UI_438", tgsData.language);
            totalSeries.data.Clear();
            totalSeries.name = _stringValue.Value;
            monthlyChart.UpdateChart();

            //refresh chart data
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "orderNo");
            if (_valI.Value > 1)
            {
                Debug.Log("UPD");
                updateRevenue();
            }
        }

        public void RefreshPrices()
        {
        }

        /// <summary>
        /// ID 0 shows the empty panel. ID 1 fills buyPanel1 from the selected leaf collection, but
        /// only if its entry exists and is marked ready; otherwise both panels stay as they were.
        /// Any other ID does nothing.
        /// </summary>
        public void RefreshSaleButton(int ID)
        {
            if (ID == 0)
            {
                buyPanel0.SetActive(true);
                buyPanel1.SetActive(false);
            }

            if (ID == 1)
            {
                // For example, selected leaf ID 7 reads entry "leafCollection7".
                _entryName = "" + "leafCollection" + tgsData._currentlySelectedLeafID;
                if (LeafProperties.EntryExists(leafPropertiesTableName, _entryName))
                {
                    _valB = LeafProperties.GetData<BoolType>(leafPropertiesTableName, _entryName, "ready");
                    if (_valB.Value)
                    {
                        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, _entryName, "kgs");
                        _kgs = _val.Value;
                        _val = LeafProperties.GetData<FloatType>(leafPropertiesTableName, _entryName, "quality");
                        // The float quality is kept for interpolation and display. The int cast
                        // truncates, so 3.9 gives _quality 3.
                        float quality = _val.Value;
                        _quality = (int)_val.Value;
                        // All five stars are reset to grey first, then the first _quality stars
                        // turn golden. A quality of 0, a negative value, or a value above 5 leaves
                        // every star grey.
                        stars[0].color = _grey;
                        stars[1].color = _grey;
                        stars[2].color = _grey;
                        stars[3].color = _grey;
                        stars[4].color = _grey;
                        switch (_quality)
                        {
                            case 0:
                                stars[0].color = _grey;
                                break;
                            case 1:
                                stars[0].color = _golden;
                                break;
                            case 2:
                                stars[0].color = _golden;
                                stars[1].color = _golden;
                                break;
                            case 3:
                                stars[0].color = _golden;
                                stars[1].color = _golden;
                                stars[2].color = _golden;
                                break;
                            case 4:
                                stars[0].color = _golden;
                                stars[1].color = _golden;
                                stars[2].color = _golden;
                                stars[3].color = _golden;
                                break;
                            case 5:
                                stars[0].color = _golden;
                                stars[1].color = _golden;
                                stars[2].color = _golden;
                                stars[3].color = _golden;
                                stars[4].color = _golden;
                                break;
                            default:
                                stars[0].color = _grey;
                                break;
                        }
                        // _valI is reused for the month and then the leaf type, so each value is
                        // copied out before the next lookup.
                        _valI = GameState.GetData<IntType>(gameStateTableName, globals, "currentMonth");
                        int _thisMonth = _valI.Value;
                        _valI = LeafProperties.GetData<IntType>(leafPropertiesTableName, _entryName, "leafType");
                        _leafType = _valI.Value;
                        // The per-kg price is interpolated between two grades of this month's row,
                        // rounded, then multiplied by the weight.
                        float result = 0.0f;
                        if (_leafType == 1)
                        {
                            leafType = "White";
                            // The leaf entry name is not needed after this point, so overwriting
                            // _entryName with grade columns here does not change the earlier
                            // lookups.
                            _entryName = "" + whiteTeaPrices[Mathf.Clamp(_quality-1, 0, 4)];
                            _val = Sales.GetData<FloatType>(salesTableName, "month" + _thisMonth, _entryName);
                            _entryName = "" + whiteTeaPrices[Mathf.Clamp(_quality, 0, 4)];
                            _val1 = Sales.GetData<FloatType>(salesTableName, "month" + _thisMonth, _entryName);
                            // For example, quality 3.4 gives _quality 3, grades C (index 2) and D
                            // (index 3), and t 0.4; with C = 10 and D = 20 the result is 14, so 5
                            // kg prices at 70. Quality 5.0 clamps both indices to 4 (grade E) with
                            // t 0, and quality 0.5 clamps both to 0 (grade A).
                            result = Mathf.Lerp(_val.Value, _val1.Value, quality - _quality);
                            _price = _kgs * Mathf.Round(result);
                        }
                        // If leafType is outside 1 to 4, no branch runs, and leafType and _price
                        // keep the text and value from the previous call.
                        if (_leafType == 2)
                        {
                            leafType = "Green";
                            _entryName = "" + greenTeaPrices[Mathf.Clamp(_quality-1, 0, 4)];
                            _val = Sales.GetData<FloatType>(salesTableName, "month" + _thisMonth, _entryName);
                            _entryName = "" + greenTeaPrices[Mathf.Clamp(_quality, 0, 4)];
                            _val1 = Sales.GetData<FloatType>(salesTableName, "month" + _thisMonth, _entryName);
                            result = Mathf.Lerp(_val.Value, _val1.Value, quality - _quality);
                            _price = _kgs * Mathf.Round(result);
                        }
                        if (_leafType == 3)
                        {
                            leafType = "Oolong";
                            _entryName = "" + oolongTeaPrices[Mathf.Clamp(_quality-1, 0, 4)];
                            _val = Sales.GetData<FloatType>(salesTableName, "month" + _thisMonth, _entryName);
                            _entryName = "" + oolongTeaPrices[Mathf.Clamp(_quality, 0, 4)];
                            _val1 = Sales.GetData<FloatType>(salesTableName, "month" + _thisMonth, _entryName);
                            result = Mathf.Lerp(_val.Value, _val1.Value, quality - _quality);
                            _price = _kgs * Mathf.Round(result);
                        }
                        if (_leafType == 4)
                        {
                            leafType = "Black";
                            _entryName = "" + blackteaPrices[Mathf.Clamp(_quality-1, 0, 4)];
                            _val = Sales.GetData<FloatType>(salesTableName, "month" + _thisMonth, _entryName);
                            _entryName = "" + blackteaPrices[Mathf.Clamp(_quality, 0, 4)];
                            _val1 = Sales.GetData<FloatType>(salesTableName, "month" + _thisMonth, _entryName);
                            result = Mathf.Lerp(_val.Value, _val1.Value, quality - _quality);
                            _price = _kgs * Mathf.Round(result);
                        }
                        teaType.text = leafType;
                        teakgs.text = _kgs + " kg";
                        teaprice.text = "Market Price\n$" + _price;
                        // Shown to one decimal, for example 3.46 becomes "3.5".
                        var rounded = Math.Round(quality, 1);
                        teaQuality.text = rounded + "";
                        buyPanel0.SetActive(false);
                        buyPanel1.SetActive(true);

                    }
                }
            }
        }

        /// <summary>
        /// Writes this week's row as running sums on top of the previous week's row, then redraws
        /// all 48 weeks. Income, labour and expense accumulate week to week, while total is the
        /// current money balance.
        /// </summary>
        public void updateRevenue()
        {
            // Stops any coroutines started on this component before the chart is rebuilt.
            StopAllCoroutines();
            //add sales revenue for this week
            //current month
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "currentMonth");
            //current week
            _valI1 = GameState.GetData<IntType>(gameStateTableName, globals, "currentWeek");
            // Four weeks per month give a year of 48 weeks; for example, month 3, week 2 is week
            // (3 − 1) × 4 + 2 = 10.
            int thisWeek = (_valI.Value - 1) * 4 + _valI1.Value;

            //in week 1 clear all weeks and carry on from week 48
            int lastWeek = 0;
            // Week 1 clears only the entry flags of all 48 weeks and sums on top of week 48. Week
            // 48's stored income, labour and expense therefore carry into the new year.
            if (thisWeek == 1)
            {
                lastWeek = 48;
                for (int i=1; i <=48; i++) {
                    _entryName = "week" + i;
                    MonthlySales.SetData<BoolType>(monthlySalesTableName, _entryName, "entry", new BoolType() { Value = false });
                }
                
            }
            else
                lastWeek = thisWeek - 1;
            
            _entryName = "" + "week" + thisWeek;
            string _entryNameLast = "" + "week" + lastWeek;
            Debug.Log("week" + _entryName);

            // For example, if week 9 holds income 300 and todayIncome is 50, week 10 stores 350.
            MonthlySales.SetData<BoolType>(monthlySalesTableName, _entryName, "entry", new BoolType() { Value = true });
            _valI = MonthlySales.GetData<IntType>(monthlySalesTableName, _entryNameLast, "income");
            MonthlySales.SetData<IntType>(monthlySalesTableName, _entryName, "income", new IntType() { Value = tgsData.todayIncome + _valI.Value });

            _valI = MonthlySales.GetData<IntType>(monthlySalesTableName, _entryNameLast, "labour");
            MonthlySales.SetData<IntType>(monthlySalesTableName, _entryName, "labour", new IntType() { Value = tgsData.labourExpense + _valI.Value });

            _valI = MonthlySales.GetData<IntType>(monthlySalesTableName, _entryNameLast, "expense");
            MonthlySales.SetData<IntType>(monthlySalesTableName, _entryName, "expense", new IntType() { Value = tgsData.todayExpense + _valI.Value });
            // Total is not a running sum; it stores the current money balance from GameState.
            _valI = GameState.GetData<IntType>(gameStateTableName, globals, "money");

            MonthlySales.SetData<IntType>(monthlySalesTableName, _entryName, "total", new IntType() { Value = _valI.Value });

            // The series are cleared and every point is re-added, so the chart always shows
            // exactly 48 points in week order.
            Series incomeSeries = monthlyChart.chartData.series[0];
            incomeSeries.data.Clear();

            Series labourSeries = monthlyChart.chartData.series[1];
            labourSeries.data.Clear();

            Series expenseSeries = monthlyChart.chartData.series[2];
            expenseSeries.data.Clear();

            Series totalSeries = monthlyChart.chartData.series[3];
            totalSeries.data.Clear();

            bool hasEntry = false;
            for (int j = 1; j <= 48; j++)
            {
                _entryName = "week" + j;
                _valB = MonthlySales.GetData<BoolType>(monthlySalesTableName, _entryName, "entry");
                hasEntry = _valB.Value;
                _valI = MonthlySales.GetData<IntType>(monthlySalesTableName, _entryName, "income");
                val = _valI.Value;
                // Each week's entry flag is passed with its point, so weeks not yet written this
                // year are flagged false.
                incomeSeries.data.Add(new Data(val, x, hasEntry));

                _valI = MonthlySales.GetData<IntType>(monthlySalesTableName, _entryName, "labour");
                val = _valI.Value;
                labourSeries.data.Add(new Data(val, x, hasEntry));

                _valI = MonthlySales.GetData<IntType>(monthlySalesTableName, _entryName, "expense");
                val = _valI.Value;
                expenseSeries.data.Add(new Data(val, x, hasEntry));

                _valI = MonthlySales.GetData<IntType>(monthlySalesTableName, _entryName, "total");
                val = _valI.Value;
                totalSeries.data.Add(new Data(val, x, hasEntry));
            }
            monthlyChart.UpdateChart();

        }

        /// <summary>
        /// Lowers the y-axis maximum by 10000, clamped to between 1000 and 100000. For example,
        /// 15000 becomes 5000, and 5000 becomes 1000 rather than −5000.
        /// </summary>
        public void chartZoomIn()
        {
            float a = 0;
            a = monthlyChart.chartOptions.yAxis.max;
            //Minus
            a = Mathf.Clamp(a - 10000f, 1000f, 100000f);
            monthlyChart.chartOptions.yAxis.max = a;
            monthlyChart.UpdateChart();
        }

        /// <summary>
        /// Raises the y-axis maximum by 10000 within the same bounds. For example, 95000 becomes
        /// 100000, not 105000.
        /// </summary>
        public void chartZoomOut()
        {
            float a = 0;
            a = monthlyChart.chartOptions.yAxis.max;
            //plus
            a = Mathf.Clamp(a + 10000f, 1000f, 100000f);
            monthlyChart.chartOptions.yAxis.max = a;
            monthlyChart.UpdateChart();
        }
    }
}
