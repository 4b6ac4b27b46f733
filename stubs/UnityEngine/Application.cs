// Stand-in for the Unity engine's Application: the version, the save folder, and Quit / OpenURL as printed lines.
namespace UnityEngine
{
    public static class Application
    {
        public static string version = "1.0";
        /// <summary>The save folder; the start program sets it from its first argument.</summary>
        public static string persistentDataPath = "saves";

        public static void Quit() { Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }
}
