/*
 * Hides a popup panel by setting its CanvasGroup alpha to zero and turning off its input and
 * raycast blocking, then plays button sound 5 through the sfxPlay component on the GameManager
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChartUtil.Demo
{
    //this script is responsible for the popups
    public class CloseButton : MonoBehaviour
    {
        public GameObject panel;
        private GameObject gameManager;
        private CanvasGroup _canvasGroup;
        private sfxPlay _sfxPlay;
        private void Start()
        {
            // Start expects a GameObject named GameManager with an sfxPlay component, and a
            // CanvasGroup on panel.
            gameManager = GameObject.Find("GameManager");
            _canvasGroup = panel.GetComponent<CanvasGroup>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }
        public void ClosePanel()
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            _sfxPlay.sfxButton(5);
        }

    }
}
