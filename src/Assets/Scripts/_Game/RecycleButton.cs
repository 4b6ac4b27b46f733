/*
 * Drives a recycle button whose icon sits grey and turns white while the hover object shows, both
 * only while _enabled is true. A click asks UIManager to recycle when enabled, and in every case
 * flashes the leaves object through a coroutine and calls sfxButton(1). Start looks up the
 * GameManager's components and the "icon" child's SpriteRenderer, which the hover handlers
 * recolour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ChartUtil.Demo {
    public class RecycleButton : MonoBehaviour
    {
        public bool _enabled = true;
        private GameObject gameManager;
        private UIManager _UIManager;
        private SpriteRenderer _sprite;
        private Color _grey = new Color(0.7f, 0.7f, 0.7f);
        private Color _white = new Color(1.0f, 1.0f, 1.0f);
        public GameObject hover;
        public GameObject leaves;
        sfxPlay _sfxPlay;

        // Start is called before the first frame update
        void Start()
        {
            gameManager = GameObject.Find("GameManager");
            _sprite = transform.Find("icon").gameObject.GetComponent<SpriteRenderer>();
            _sprite.color = _grey;
            _UIManager = gameManager.GetComponent<UIManager>();
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
        }

        public void recycleClicked() {
            if (_enabled)
            {
                _UIManager.recycle();
            }
            StartCoroutine(Waiter());
            _sfxPlay.sfxButton(1);
        }

        public void recycleHoverIn()
        {
            if (_enabled)
            {
                hover.SetActive(true);
                _sprite.color = _white;
            }
        }

        /// <summary>
        /// When _enabled is false on hover-out, the hover object and icon colour keep whatever
        /// state hover-in left them in.
        /// </summary>
        public void recycleHoverOut()
        {
            if (_enabled)
            {
                hover.SetActive(false);
                _sprite.color = _grey;
            }
        }

        /// <summary>
        /// Shows leaves and hides them after 0.2 seconds; WaitForSeconds counts scaled time, so
        /// Time.timeScale stretches or pauses the flash.
        /// </summary>
        IEnumerator Waiter() {
            leaves.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            leaves.SetActive(false);
            stopWaiter();
        }
        void stopWaiter() {
            StopCoroutine(Waiter());
        }
    }
}
