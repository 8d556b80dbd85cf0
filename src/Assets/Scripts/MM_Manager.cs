/*
 * Runs scene transitions and holds session state, reached through the static instance set in
 * Awake. SetNextScene names a scene, then LoadAndRemove loads it additively and unloads the
 * previous one. The loaded and unloaded flags are set by the scene callbacks, or at once when
 * there is nothing to do. Whichever side finishes second sends TransitionDone to the transition
 * FSM. The class also holds the active quest and monster slot and turns a layer mask into a layer
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MM_Manager : MonoBehaviour
{
    public bool clearSaveOnStart=true;

    public static MM_Manager instance;

    string loadScene = "";
    string removeScene = "";

    public PlayMakerFSM rootPlaymaker;
    public PlayMakerFSM transitionPlaymaker;

    public UserContainer userContainer;
    public PartCatalogue partCatalogue;


    [HideInInspector]
    public MM_Quest activeQuest;

    bool loaded = false;
    bool unloaded = false;

    private int activeMonsterSlot;
    

    // Use this for initialization
    public void Awake()
    {
        instance = this;
        if (clearSaveOnStart)
        {
            // With clearSaveOnStart on, which is the default, every PlayerPrefs key is deleted
            // each time this object wakes.
            PlayerPrefs.DeleteAll();
        }
    }

    void Start()
    {
        SceneManager.sceneLoaded += EventLoaded;
        SceneManager.sceneUnloaded += EventUnLoaded;

        activeQuest = new MM_Quest();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetNextScene(string loadScene)
    {
        this.loadScene = loadScene;

    }

    public void LoadAndRemove()
    {
        // Both flags are reset before the calls, so TransitionDone waits for this transition's own
        // load and unload.
        loaded = false;
        unloaded = false;
        LoadSelectedScene();
        RemoveScene();
    }


    public void LoadSelectedScene()
    {
        if (loadScene != "")
        {
            SceneManager.LoadSceneAsync(loadScene, LoadSceneMode.Additive);
        }
        else
        {
            // With no scene to load, the load side counts as done at once.
            if (unloaded) transitionPlaymaker.SendEvent("TransitionDone");
            loaded = true;
        }
    }

    public Scene GetLastLoadedScene()
    {
        return SceneManager.GetSceneByName(loadScene);
    }

    public void SetActiveMonsterSlot(int slotIndex)
    {
        activeMonsterSlot=slotIndex;
    }

    public int GetActiveMonsterSlot()
    {
        return activeMonsterSlot;
    }

    public void RemoveScene()
    {
        // Nothing is unloaded when the scene to remove is the one being loaded, or when none has
        // been recorded yet; the unload side then counts as done.
        if (removeScene != loadScene && removeScene != "")
        {
            SceneManager.UnloadSceneAsync(removeScene);
        }
        else
        {
            unloaded = true;
            if (loaded) transitionPlaymaker.SendEvent("TransitionDone");
        }
        // The scene just requested becomes the one that the next transition removes.
        removeScene = loadScene;
    }

    void EventLoaded(Scene scene, LoadSceneMode mode)
    {
        loaded = true;
        // The newly loaded scene becomes active, so objects created from now on go into it.
        SceneManager.SetActiveScene(scene);
        if (unloaded)
        {
            transitionPlaymaker.SendEvent("TransitionDone");
        }
    }

    void EventUnLoaded(Scene scene)
    {
        unloaded = true;
        if (loaded)
        {
            transitionPlaymaker.SendEvent("TransitionDone");
        }
    }


    /// <summary>
    /// Returns the index of the highest set bit: mask 256 (bit 8) reaches zero after 9 shifts,
    /// giving 8, and an empty mask gives -1.
    /// </summary>
    public static int layermask_to_layer(LayerMask layerMask)
    {
        int bitmask = layerMask.value;
        int result = 0;
        while (bitmask > 0)
        {
            bitmask >>= 1;
            result++;
        }
        return result - 1;
    }
}
