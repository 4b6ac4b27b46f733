// Stand-in for Lovatto's All Settings Pro (Lovatto.AllSettings): the settings binding keeps the option names
// the game writes; the scene sizes optionsNames as its inspector does.
using UnityEngine;

namespace Lovatto.AllSettings
{
    public class bl_AllSettingsPro : MonoBehaviour { }

    public class bl_SingleSettingsBinding : MonoBehaviour
    {
        public string[] optionsNames = new string[0];
    }
}
