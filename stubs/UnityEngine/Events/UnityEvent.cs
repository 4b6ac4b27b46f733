// Stand-in for the Unity engine's events (UnityEngine.Events): the listeners a scene wires (persistent ones, which
// RemoveAllListeners leaves) are invoked first, then those the code adds at run time. A copied object's event starts
// empty: its scene wires it again, and run-time listeners are not copied.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal UnityEventBase Copy() { return (UnityEventBase)System.Activator.CreateInstance(GetType()); }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> persistent = new List<UnityAction>(), listeners = new List<UnityAction>();
        /// <summary>A listener wired by the scene, as the inspector wires one.</summary>
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var l in persistent.ToArray()) l(); foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> persistent = new List<UnityAction<T0>>(), listeners = new List<UnityAction<T0>>();
        public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (var l in persistent.ToArray()) l(arg0); foreach (var l in listeners.ToArray()) l(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> persistent = new List<UnityAction<T0, T1>>();
        public void AddPersistentListener(UnityAction<T0, T1> call) { persistent.Add(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var l in persistent.ToArray()) l(arg0, arg1); }
    }
}
