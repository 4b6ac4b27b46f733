/*
 * Forwards a clone button click to the CultivarPanel on the GameManager object with this button's
 * ID, which Initialize sets when it creates the button, then plays button sound 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChartUtil.Demo
{
    public class CultivarButton : MonoBehaviour
    {
        public int ID;
        private GameObject gameManager;
        private CultivarPanel _cultivarPanel;
        private sfxPlay _sfxPlay;

        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _cultivarPanel = gameManager.GetComponent<CultivarPanel>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }

        public void CloneButtonClicked()
        {
            _cultivarPanel.CloneButtonSelected(ID);
            _sfxPlay.sfxButton(1);
        }
    }
}
