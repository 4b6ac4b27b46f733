/*
 * Forwards hover in and out on a chemical tile to the CultivarPanel on the GameManager object,
 * passing this tile's ID so the panel shows that compound's description and flavours.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChartUtil.Demo
{
    public class CultivarAromaButton : MonoBehaviour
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
        public void LeafButtonHoverIn()
        {
            _cultivarPanel.aromaButtonHoverIn(ID);
        }
        public void LeafButtonHoverOut(){
            _cultivarPanel.aromaButtonHoverOut();
        }
    }
}
