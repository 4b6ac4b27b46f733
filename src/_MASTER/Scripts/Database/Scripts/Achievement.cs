// The in-game achievements list: a tick for each achievement won.
using UnityEngine;

namespace ChartUtil.Demo
{
    public class Achievement : MonoBehaviour
    {
        public TGSScriptableObjects tgsData;

        //ticks[n-1] for achievement n: 1 tutorial, 2-4 levels, 5-19 teas, 20-27 business
        public GameObject[] ticks;

        //the Steam names of achievements 1..27, as the code sets them
        static readonly string[] names = { "tutorial", "level1", "level2", "level3", "white2", "white3", "white4", "green2", "green3", "green4",
            "oolong2", "oolong3", "oolong4", "black2", "black3", "black4", "all2", "all3", "all4", "bus1", "bus2", "bus3", "bus7", "bus8", "bus4", "bus5", "bus6" };

        //the list shows what was won before this scene too
        void Start()
        {
            // The demo restores no ticks from Steam, though RefreshAchievements still ticks.
            if (tgsData.demo) return;
            // names and ticks share indices, so ticks needs one object per name, 27 in all.
            for (int i = 0; i < names.Length; i++)
            {
                bool achieved;
                Steamworks.SteamUserStats.GetAchievement(names[i], out achieved);
                if (achieved) ticks[i].SetActive(true);
            }
        }

        public void RefreshAchievements(int ID)
        {
            // ID is 1-based: ID 20 ticks ticks[19], bus1.
            ticks[ID - 1].SetActive(true);
        }
    }
}
