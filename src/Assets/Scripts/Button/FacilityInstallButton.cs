/*
 * Forwards a click on one facility entry in the install panel to the FacilityManage component on
 * the object named GameManager, passing this button's ID, then plays a button sound.
 */
using UnityEngine;

namespace ChartUtil.Demo
{
    public class FacilityInstallButton : MonoBehaviour
    {
        public int ID;
        private GameObject gameManager;
        private FacilityManage _FacilityManager;
        private sfxPlay _sfxPlay;
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _FacilityManager = gameManager.GetComponent<FacilityManage>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }

        public void facilityInstallButton()
        {
            _FacilityManager.FacilityButtonSelected(ID);
            _sfxPlay.sfxButton(1);
        }




    }

}
