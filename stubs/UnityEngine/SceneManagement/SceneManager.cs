// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode) (Unity engine API).
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode
{
    Single = 0, Additive = 1
}

internal sealed class SceneData
{
    internal string name;
    internal int buildIndex = -1;
    internal bool loaded;
}

public struct Scene
{
    internal readonly SceneData data;

    internal Scene(SceneData data) => this.data = data;

    public string name => data?.name;

    public int buildIndex => data?.buildIndex ?? -1;
}

public static class SceneManager
{
    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
    public static event UnityAction<Scene> sceneUnloaded;

    internal static void ClearEvents()
    {
        sceneLoaded = null;
        sceneUnloaded = null;
    }

    internal static void RaiseLoaded(SceneData d, LoadSceneMode mode) => sceneLoaded?.Invoke(new Scene(d), mode);

    internal static void RaiseUnloaded(SceneData d) => sceneUnloaded?.Invoke(new Scene(d));

    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.LoadSceneNow(Host.SceneName(sceneName), mode);

    public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Host.LoadSceneNow(Host.SceneName(sceneBuildIndex), mode);

    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.LoadSceneAsync(Host.SceneName(sceneName), mode);

    public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Host.LoadSceneAsync(Host.SceneName(sceneBuildIndex), mode);

    public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

    public static AsyncOperation UnloadSceneAsync(Scene scene) => Host.UnloadSceneAsync(scene.data);

    public static Scene GetSceneByName(string name) => new Scene(Host.scenes.FirstOrDefault(s => s.name == name));

    public static Scene GetActiveScene() => new Scene(Host.activeScene);

    public static bool SetActiveScene(Scene scene)
    {
        // The loaded flag is not checked; Unity's SetActiveScene returns false for a scene not yet
        // loaded.
        if (scene.data == null || !Host.scenes.Contains(scene.data))
        {
            return false;
        }
        Host.activeScene = scene.data;
        return true;
    }

    public static void MoveGameObjectToScene(GameObject go, Scene scene)
    {
        if (go != null && scene.data != null)
        {
            // A child moves its whole root hierarchy here; Unity only moves root GameObjects.
            go.transform.root.gameObject.sceneData = scene.data;
        }
    }
}
