/*
 * Routes clicks on a save-slot button to the Menu component on the GameManager object, passing
 * this button's ID so Menu can tell which slot is meant.
 */
using UnityEngine;

namespace ChartUtil.Demo
{
    public class GameSlotButton : MonoBehaviour
    {
        public int ID;
        private GameObject gameManager;
        private Menu _Menu;
        /// <summary>
        /// Every handler below uses the Menu reference cached here, so it is null until Start has
        /// run.
        /// </summary>
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _Menu = gameManager.GetComponent<Menu>();
            
        }

        public void EnterNewSlot()
        {
            _Menu.NewSlotDetailsOpen(ID);
        }

        public void RecycleSlot()
        {
            _Menu.recycleGameSlot(ID);
        }
        
        public void EnterNewSlotNameSave() //New Slot stage
        {
            _Menu.NewSlotNameEntered(ID);
        }
        
        public void DeleteWarningYes()
        {
            _Menu.DeleteGameSlotYesButtonPressed(ID);
        }

        public void loadGameSlotPressed() //load slot stage
        {
            _Menu.LoadGameFromSlotsPressed(ID);
        }

    }

}
