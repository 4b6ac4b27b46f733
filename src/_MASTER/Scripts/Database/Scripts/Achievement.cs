// The in-game achievements list: a tick for each achievement won (missing from the first commit; rebuilt from its uses).
using UnityEngine;

namespace ChartUtil.Demo
{
    public class Achievement : MonoBehaviour
    {
        //ticks[n-1] for achievement n: 1 tutorial, 2-4 levels, 5-19 teas, 20-27 business
        public GameObject[] ticks;

        public void RefreshAchievements(int ID)
        {
            ticks[ID - 1].SetActive(true);
        }
    }
}
