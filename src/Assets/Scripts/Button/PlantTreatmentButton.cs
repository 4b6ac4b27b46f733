/*
 * Passes this button's ID to the game manager's plant-treatment handler when pressed, then plays a
 * button sound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ChartUtil.Demo
{
    public class PlantTreatmentButton : MonoBehaviour
    {

        /// <summary>
        /// Sent unchanged to PlantTreatmentButtonSelected.
        /// </summary>
        public int ID;

        private GameObject gameManager;
        private PlantManage _plantManage;
        private sfxPlay _sfxPlay;
        private void Start()
        {
            // Runs once in Start, so a "GameManager" object with both components must exist before
            // any click.
            gameManager = GameObject.Find("GameManager");
            _plantManage = gameManager.GetComponent<PlantManage>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
           
        }

        public void PlantButton() {
            _plantManage.PlantTreatmentButtonSelected(ID);
            _sfxPlay.sfxButton(1);

        }
    }
}
