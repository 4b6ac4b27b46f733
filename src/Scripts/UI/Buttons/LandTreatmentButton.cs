/*
 * Forwards its ID to LandPropertiesLoader.landTreatmentSelected on click and then plays click
 * sound 1, using components cached in Start from the GameManager object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChartUtil.Demo
{
    public class LandTreatmentButton : MonoBehaviour
    {
        /// <summary>
        /// Passed unchanged to landTreatmentSelected; it is all that distinguishes one treatment
        /// button from another here.
        /// </summary>
        public int ID;
        private GameObject gameManager;
        private LandPropertiesLoader _landpropertiesloader;
        private sfxPlay _sfxPlay;


        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _landpropertiesloader = gameManager.GetComponent<LandPropertiesLoader>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();

        }

        public void LandButton()
        {
            _landpropertiesloader.landTreatmentSelected(ID);
            _sfxPlay.sfxButton(1);
        }
    }
}
