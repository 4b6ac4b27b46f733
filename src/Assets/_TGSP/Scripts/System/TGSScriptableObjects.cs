// The game's shared run state, one asset for the whole run.
using UnityEngine;

namespace ChartUtil.Demo
{
    /// <summary>
    /// A single asset shared by reference, so every component pointing at it reads and writes the
    /// same values.
    /// </summary>
    public class TGSScriptableObjects : ScriptableObject
    {
        /// <summary>
        /// Used as the column name for every UILocalizedStatic lookup.
        /// </summary>
        public string language = "english";
        /// <summary>
        /// While true, refreshLevels locks treatments not marked for the demo.
        /// </summary>
        public bool demo = true;

        /// <summary>
        /// Turned into row keys such as land3 and farm3 by the plant panel.
        /// </summary>
        public int _currentlySelectedLandID;
        public int _currentlySelectedLeafID;
        public int _currentlySelectedFactoryID;
        public int _currentlySelectedFacilityID;
        public int _currentBarButton;

        public int todayIncome;
        public int todayExpense;
        public int todaySales;
        public int yesterDaySales;
        public int labourExpense;
        public int initMoney;
        public int currentDay;
    }
}
