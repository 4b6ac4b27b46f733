// Stand-in for the ChartUtil chart asset: a Chart keeps its data (categories, series of values) and options
// as the game writes them; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace ChartUtil
{
    public class Chart : MonoBehaviour
    {
        public ChartData chartData = new ChartData();
        public ChartOptions chartOptions = new ChartOptions();
        /// <summary>A click on an item: its category and series index, as the scene wires it to the game's handler.</summary>
        public UnityEngine.Events.UnityEvent<int, int> onItemClick = new UnityEngine.Events.UnityEvent<int, int>();

        public void UpdateChart() { }
    }

    public class ChartData
    {
        public List<string> categories = new List<string>();
        public List<Series> series = new List<Series>();
    }

    public class Series
    {
        public string name = "";
        public bool show = true;
        public int colorIndex;
        public List<Data> data = new List<Data>();
    }

    public class Data
    {
        public float value, x;
        public bool show;
        public Data(float value, float x) : this(value, x, true) { }
        public Data(float value, float x, bool show) { this.value = value; this.x = x; this.show = show; }
    }

    public class ChartOptions
    {
        public YAxisOptions yAxis = new YAxisOptions();
        public LabelOptions label = new LabelOptions();
    }

    public class YAxisOptions
    {
        public float min, max;
    }

    public class LabelOptions
    {
        public string format = "";
    }
}
