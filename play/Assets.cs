using System;
using System.Collections.Generic;
using System.Linq;
using ChartUtil.Demo;
using Databox;
using UnityEngine;

namespace Play
{
    /// <summary>The project's assets, which live on across scene loads: one DataboxObject a database and the one
    /// game-settings object (TGSScriptableObjects, demo on as shipped).</summary>
    public static class Assets
    {
        public static readonly Dictionary<string, DataboxObject> Databases = new Dictionary<string, DataboxObject>();
        public static TGSScriptableObjects Settings;

        public static void Reset()
        {
            Databases.Clear();
            Settings = ScriptableObject.CreateInstance<TGSScriptableObjects>();
            Settings.name = "tgsData";
            Resources.Assets.Clear();
            Scenes.RegisterPrefabs();
        }

        /// <summary>The database asset of that name (a field named LeafCompoundStatic holds LeafCompoundsStatic).</summary>
        public static DataboxObject Database(string name)
        {
            if (name == "LeafCompoundStatic") name = "LeafCompoundsStatic";
            if (!Databases.TryGetValue(name, out var db))
                Databases[name] = db = new DataboxObject { name = name };
            return db;
        }

        static readonly Dictionary<string, Type> types = new[] { typeof(UIManager).Assembly, typeof(GameObject).Assembly }
            .SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t))
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        public static Type TypeNamed(string name)
        {
            return types.TryGetValue(name, out var t) ? t : throw new ArgumentException("no component type " + name);
        }
    }
}
