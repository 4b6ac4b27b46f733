/*
 * Plays a shed's animation triggers and hides or restores listed renderers, gated on _enabled and
 * on the LeafLoop found on GameManager having _factTime false. Vanish fires "vanish" and clears
 * every listed rendering-layer mask only when that test passes; appear fires "appear" under the
 * same test but always sets each mask back to 2.
 */
using UnityEngine;

namespace ChartUtil.Demo
{
    public class Shed0Viz : MonoBehaviour
    {
        private GameObject gameManager;
        public GameObject cover;
        private sfxPlay _sfxPlay;
        private LeafLoop _leafLoop;
        private Animator _shed;
        public bool _enabled = false;

        // list of sprites to be disabled
        public SpriteRenderer[] spritesToBeHidden;
        // list of mesh to be disabled
        public MeshRenderer[] meshToBeHidden;

        // Start is called before the first frame update
        void Start()
        {
            // Needs an object named GameManager that carries both sfxPlay and LeafLoop; Find runs
            // only once, here.
            gameManager = GameObject.Find("GameManager");
            _sfxPlay = gameManager.GetComponent<sfxPlay>();
            _shed = GetComponent<Animator>();
            _leafLoop = gameManager.GetComponent<LeafLoop>();
        }

        public void shed0Vanish()
        {
            if (!_leafLoop._factTime && _enabled)
            {
                _shed.SetTrigger("vanish");
                for (int i = 0; i < spritesToBeHidden.Length; ++i)
                {
                    spritesToBeHidden[i].renderingLayerMask = 0;
                }

                for (int i = 0; i < meshToBeHidden.Length; ++i)
                {
                    meshToBeHidden[i].renderingLayerMask = 0;
                }
            }
        }

        public void shed0Appear()
        {
            if (!_leafLoop._factTime && _enabled)
            {
                _shed.SetTrigger("appear");
            }

            // Restoring runs even when the guard skips the trigger, so the renderers regain layer
            // bit 1 regardless of state.
            for (int i = 0; i < spritesToBeHidden.Length; ++i)
            {
                spritesToBeHidden[i].renderingLayerMask = 2;
            }

            for (int i = 0; i < meshToBeHidden.Length; ++i)
            {
                meshToBeHidden[i].renderingLayerMask = 2;
            }
        }
    }
}
