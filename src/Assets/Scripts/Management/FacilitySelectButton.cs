/*
 * Drives one facility slot on the map. A click reports the slot ID to UIManager, triggers the
 * linked BarButton and plays a sound, while hovering toggles a Hover child. FacilityManage reads
 * layerSort and writes facilityWIP and facilityDWIP when it builds or tears down a facility here.
 */
using UnityEngine;

namespace ChartUtil.Demo
{
    public class FacilitySelectButton : MonoBehaviour
    {
        public int ID;
        public int layerSort;
        public GameObject panelButton;
        private BarButton _button;
        private GameObject gameManager;
        private UIManager _UIManager;
        private Transform hover;
        private Transform facilityPanel;
        private CanvasGroup facilityPanelCanvas;
        public GameObject facilityWIP;
        public GameObject facilityDWIP;
        private sfxPlay _sfxPlay;

        /// <summary>
        /// When false, clicks and hover events are ignored.
        /// </summary>
        public bool _enabled = true;
        
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _UIManager = gameManager.GetComponent<UIManager>();
            hover = transform.Find("Hover");
            _button = panelButton.GetComponent<BarButton>();
            // The parent's CanvasGroup decides whether the hover highlight may appear, so this
            // object must sit under a parent that carries one.
            facilityPanel = transform.parent;
            facilityPanelCanvas = facilityPanel.GetComponent<CanvasGroup>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }
        
        
        public void facilityButton()
        {
            if (_enabled)
            {
                _UIManager.FacilitySelected(ID);
                _button.ButtonClicked();
                _sfxPlay.sfxButton(1);
            }
        }

        public void facilityHoverIn()
        {
            if (_enabled)
            {
                if(facilityPanelCanvas.interactable)hover.gameObject.SetActive(true);
            }
        }
        
        public void facilityHoverOut()
        {
            if (_enabled)
            {
                if(facilityPanelCanvas.interactable)hover.gameObject.SetActive(false);
            }
        }
    }

}
