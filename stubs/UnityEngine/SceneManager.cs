// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): the named scene is built by
// EngineLoop on the next frame, from the start program's SceneBuilder.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EngineLoop.RequestScene(sceneName, op);
            return op;
        }
    }
}
