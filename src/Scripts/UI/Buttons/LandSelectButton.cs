/*
 * Handles a land tile in the UI: a click plays a sound and, while _enabled is true, passes ID to
 * UIManager.LandSelected, and pointer enter and exit show or hide the tile's "Hover" child. Start
 * caches all of these references from the scene object named GameManager, so the handlers depend
 * on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChartUtil.Demo
{
    public class LandSelectButton : MonoBehaviour
    {
        public int ID;
        public GameObject panelButton;
        private BarButton _button;
        private GameObject gameManager;
        private UIManager _UIManager;
        /// <summary>
        /// Checked by LandButton, landHoverIn and landHoverOut before they act.
        /// </summary>
        public bool _enabled = true;
        private Transform hover;
        public GameObject pluckingScheduled;
        public GameObject treatmentScheduled;
        public GameObject clonePlantingScheduled;
        private sfxPlay _sfxPlay;
        public GameObject fieldA;
        public GameObject fieldB;
        public GameObject fieldC;
        public GameObject callout;
        public GameObject pluckerRoot;
        public GameObject[] pluckingAnim;
        public GameObject clonePlantRoot;

        public GameObject treatmentRoot;
        public GameObject[] treatmentAnim;
        public GameObject[] treatmentAnimYoung;
        public GameObject shadeTree;
        public GameObject level;
        public GameObject waterWarning;

        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _UIManager = gameManager.GetComponent<UIManager>();
            hover = transform.Find("Hover");
            _button = panelButton.GetComponent<BarButton>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }

        public void LandButton()
        {
            // Played before the _enabled check, so a disabled tile still clicks audibly but
            // selects nothing.
            _sfxPlay.sfxButton(2);
            if (_enabled == true)
            {
                _UIManager.LandSelected(ID);
            }
        }

        public void landHoverIn()
        {
            if (_enabled == true)
            {
                hover.gameObject.SetActive(true);
            }
        }

        public void landHoverOut()
        {
            // Also skipped while disabled, so a highlight shown before _enabled was cleared stays
            // visible.
            if (_enabled == true)
            {
                hover.gameObject.SetActive(false);
            }

        }
    }
}
