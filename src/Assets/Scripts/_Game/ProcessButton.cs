/*
 * Handles clicks on a process button and shows or hides its "border" child. Start caches the
 * GameManager's UIManager and sfxPlay, the border child and the BarButton on panelButton, so the
 * handlers rely on Start having run. A click, when enabled, shows the border and forwards to
 * BarButton before UIManager is told the ID.
 */
using UnityEngine;

namespace ChartUtil.Demo {
    public class ProcessButton : MonoBehaviour
    {
        public GameObject panelButton;
        public bool _enabled = true;
        public int ID;
        Transform _child;
        BarButton _button;
        private GameObject gameManager;
        private UIManager _UIManager;
        sfxPlay _sfxPlay;

        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _UIManager = gameManager.GetComponent<UIManager>();
            _child = transform.Find("border");
            _button = panelButton.GetComponent<BarButton>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }
        public void borderViz() {
            _child.gameObject.SetActive(true);
        }
        public void borderNoViz() {
            _child.gameObject.SetActive(false);
        }
        /// <summary>
        /// The sound and the UIManager.processClicked call happen even when _enabled is false; only
        /// the border and the BarButton click depend on it.
        /// </summary>
        public void OpenBottomPanel() {
            _sfxPlay.sfxButton(1);
            if (_enabled)
            {
                _child.gameObject.SetActive(true);
                _button.ButtonClicked();
            }
            _UIManager.processClicked(ID);
        }
    }
}
