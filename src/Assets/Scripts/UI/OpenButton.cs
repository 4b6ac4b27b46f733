/*
 * Makes one panel visible and interactive while hiding up to four others, by setting each
 * CanvasGroup's alpha, interactable and blocksRaycasts. It then plays button sound 1 from the
 * sfxPlay on the scene object named "GameManager". Start caches the CanvasGroups and the sound
 * component, so OpenPanel relies on Start having run first. The first three panels to close must
 * be assigned and carry a CanvasGroup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random = UnityEngine.Random;

namespace ChartUtil.Demo
{
    public class OpenButton : MonoBehaviour
    {
        public GameObject panel;
        public GameObject closeThisPanel;
        public GameObject closeThisPanel2;
        public GameObject closeThisPanel3;
        public GameObject closeThisPanel4;

        CanvasGroup _canvasGroup;
        CanvasGroup _canvasGroup1;
        CanvasGroup _canvasGroup2;
        CanvasGroup _canvasGroup3;
        CanvasGroup _canvasGroup4;
        sfxPlay _sfxPlay;
        GameObject gameManager;

        void Start(){
            gameManager = GameObject.Find("GameManager");

            _canvasGroup = panel.GetComponent<CanvasGroup>();
            _canvasGroup1 = closeThisPanel.GetComponent<CanvasGroup>();
            _canvasGroup2 = closeThisPanel2.GetComponent<CanvasGroup>();
            _canvasGroup3 = closeThisPanel3.GetComponent<CanvasGroup>();
            // The fourth panel may be left empty in the inspector, and the same null check guards
            // its use in OpenPanel.
            if(closeThisPanel4 != null){
                _canvasGroup4 = closeThisPanel4.GetComponent<CanvasGroup>();
            }

            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }

        public void OpenPanel(){
            _canvasGroup.alpha = 1f;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;

            _canvasGroup1.alpha = 0f;
            _canvasGroup1.interactable = false;
            _canvasGroup1.blocksRaycasts = false;

            _canvasGroup2.alpha = 0f;
            _canvasGroup2.interactable = false;
            _canvasGroup2.blocksRaycasts = false;

            _canvasGroup3.alpha = 0f;
            _canvasGroup3.interactable = false;
            _canvasGroup3.blocksRaycasts = false;

            if(closeThisPanel4 != null){
                _canvasGroup4.alpha = 0f;
                _canvasGroup4.interactable = false;
                _canvasGroup4.blocksRaycasts = false;
            }

            _sfxPlay.sfxButton(1);
        }
    }
}
