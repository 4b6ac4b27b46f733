/*
 * Holds an ID and private references to a goat object, two coroutines, an arrow and a DayProgress,
 * plus an active flag and a counter.
 */
using UnityEngine;

namespace ChartUtil.Demo
{
    public class GoatButton : MonoBehaviour
    {
        public int ID;
        private GameObject gameManager;
        private GameObject _goat;
        private Coroutine _goatEating;
        private Coroutine _delayedClick;
        private GameObject arrow;
        private DayProgress _dayprogress;

        private bool goatActive = false;
        private int counter = 0;

        
    }

}
