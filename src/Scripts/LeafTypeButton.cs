/*
 * Handles a leaf-type button press: it reports its ID to the Plucking component on the GameManager
 * object, flips three linked toggles, refreshes the pluck preview and plays a button sound.
 */
using UnityEngine.UI;
using UnityEngine;

namespace ChartUtil.Demo
{
	public class LeafTypeButton : MonoBehaviour
	{
        public int ID;

        private GameObject gameManager;

        public Toggle _toggle;
        public Toggle _toggle2;
        public Toggle _toggle3;

        //variables
        private Plucking _plucking;
        private sfxPlay _sfxPlay;

        void Start()
        {
            // Start finds the object named GameManager once and caches its components, so a press
            // that arrives before Start has run would hit null references.
            gameManager = GameObject.Find("GameManager");
            _plucking = gameManager.GetComponent<Plucking>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }

        public void LeafButton()
        {
            _plucking.LeafButtonSelected(ID);

            // Each toggle is inverted on its own, so toggles that start in different states stay
            // out of step.
            if (_toggle.isOn == true)
                _toggle.isOn = false;
            else
                _toggle.isOn = true;

            if (_toggle2.isOn == true)
                _toggle2.isOn = false;
            else
                _toggle2.isOn = true;

            if (_toggle3.isOn == true)
                _toggle3.isOn = false;
            else
                _toggle3.isOn = true;

            _plucking.previewPluck();

            _sfxPlay.sfxButton(1);
        }
    }
    
}
