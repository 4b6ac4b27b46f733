// Stand-in for the Unity engine's assets (Resources, Texture2D, ScriptableObject assets): Resources.Load gives the
// blank placeholder prefab registered under that name by the start program, else a blank texture of that name.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The placeholder assets by name; the start program registers the prefabs.</summary>
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Assets.TryGetValue(path, out var asset) ? asset : new Texture2D { name = path };
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
}
