// Stand-in for the Unity engine's Animator and AudioSource: no clips play; each keeps what the game set
// (the last trigger, every parameter, the clips played) so a run can read it back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The length of the current state's clip; the start program may set it.</summary>
        public float stateLength;
        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(stateLength); }
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float length) { this.length = length; }
        public float length { get; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }
}
