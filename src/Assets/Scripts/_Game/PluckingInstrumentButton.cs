/*
 * Handles a button press by passing the inspector-set ID to the GameManager's Plucking component
 * and calling sfxButton(1) on its sfxPlay component. Both components are looked up once in Start.
 */
using UnityEngine;

namespace ChartUtil.Demo {
    public class PluckingInstrumentButton : MonoBehaviour
    {
        public int ID;
        GameObject gameManager;
        Plucking _plucking;
        sfxPlay _sfxPlay;

        void Start()
        {
            
            gameManager = GameObject.Find("GameManager");
            _plucking = gameManager.GetComponent<Plucking>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }
        public void pluckingInstrumentButton() {
            _plucking.PluckingtButtonSelected(ID);
            _sfxPlay.sfxButton(1);
        }
    }
}
