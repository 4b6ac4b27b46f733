// Plays the UI sound effects.
using UnityEngine;

namespace ChartUtil.Demo
{
    public class sfxPlay : MonoBehaviour
    {
        public AudioSource audioSource;
        public AudioClip[] clips;

        /// <summary>
        /// ID is 1-based: ID 1 plays clips[0], so it must lie between 1 and clips.Length.
        /// </summary>
        public void sfxButton(int ID)
        {
            audioSource.PlayOneShot(clips[ID - 1]);
        }
    }
}
