// A shelf slot of the tea store.
using UnityEngine;

namespace ChartUtil.Demo
{
    /// <summary>
    /// The slot's ID is passed to StoreLoader for clicks, hovers and drops; the price group is
    /// handed to the loader on hover-in but hidden here on hover-out.
    /// </summary>
    public class storeButton : MonoBehaviour
    {
        public int ID;
        public CanvasGroup select;
        public CanvasGroup price;
        private GameObject gameManager;
        private StoreLoader _storeLoader;
        private sfxPlay _sfxPlay;

        void Start()
        {
            // The store and sound components are looked up on GameManager in Start, so the
            // handlers need Start to have run.
            gameManager = GameObject.Find("GameManager");
            _storeLoader = gameManager.GetComponent<StoreLoader>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }

        public void StoreButton()
        {
            _storeLoader.StoreClicked(ID);
            // Clip 1 is the button sound, clips[0] in sfxPlay.
            _sfxPlay.sfxButton(1);
        }

        public void StoreHoverIn()
        {
            _storeLoader.storeHoverIn(ID, price);
        }

        public void StoreHoverOut()
        {
            price.alpha = 0f;
        }

        public void StoreDrop()
        {
            _storeLoader.checkBeforeSelectDrop(ID);
        }
    }
}
