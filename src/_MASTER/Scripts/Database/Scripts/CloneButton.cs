/*
 * On click, passes this button's ID to CloneButtonSelected on the CloneLoader attached to
 * GameManager, then plays button sound 1. Both components are looked up in Start and stay unset
 * until Start runs.
 */
using UnityEngine;

namespace ChartUtil.Demo {
    public class CloneButton : MonoBehaviour
    {
        public int ID;

        GameObject gameManager;
        CloneLoader _cloneLoader;

        sfxPlay _sfxPlay;

        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _cloneLoader = gameManager.GetComponent<CloneLoader>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }

        public void CloneButtonClicked()
        {
            _cloneLoader.CloneButtonSelected(ID);
            _sfxPlay.sfxButton(1);
        }
    }
}
