// Stand-in for the Unity engine's renderers and their assets (Renderer, SpriteRenderer, MeshRenderer,
// LineRenderer, Material, Shader, Sprite, Camera, LayerMask, CanvasGroup, SortingGroup, Light2D):
// they keep what the game writes; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(int nameID, float value) { floats[Shader.names[nameID]] = value; }
    }

    public static class Shader
    {
        internal static readonly List<string> names = new List<string>();
        public static int PropertyToID(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public uint renderingLayerMask { get; set; } = 1;
        public int sortingOrder { get; set; }
        /// <summary>
        /// The first read makes a blank material named after the object, where Unity copies the
        /// renderer's shared material.
        /// </summary>
        public Material material { get { return mat ??= new Material { name = name }; } set { mat = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public readonly List<Vector3> positions = new List<Vector3>();
        public int positionCount
        {
            get { return positions.Count; }
            set { while (positions.Count > value) positions.RemoveAt(positions.Count - 1); while (positions.Count < value) positions.Add(Vector3.zero); }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    /// <summary>A camera with no projection: screen and world points are the same.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Any active, enabled camera qualifies, taking the first in scene order; Unity picks only
        /// a camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return EngineLoop.SceneObjects().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.isActiveAndEnabled); } }
        public float orthographicSize { get; set; } = 5f;
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class LayerMask
    {
        /// <summary>The project's layers: Unity's built-in ones and the game's own.</summary>
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "autohidden", 8 },
        };
        public static int NameToLayer(string layerName) { return Layers.TryGetValue(layerName, out var layer) ? layer : -1; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
