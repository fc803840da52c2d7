// Stand-in for the engine's scene manager: loads run at the start of the next frame (see Engine.Step).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (Engine.SceneBuilders.ContainsKey(sceneName)) Engine.pendingScene = sceneName;
            else Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
