/*
 * Keeps the level map across sessions in PlayerPrefs. At start it regrows the tree from the saved
 * seed and restores each node's indexMovedTo and the start node; with no saved path it grows a new
 * tree. Once safeToSave is set, Update writes the seed, start node and path whenever they change.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class SaveLoadScript : MonoBehaviour
{
    public static SaveLoadScript instance;

    public bool safeToSave;
    public bool loading;
    public LevelNodeMap map;

    const string SeedKey = "MapSeed";
    const string StartNodeKey = "MapStartNode";
    const string PathKey = "MapPath";

    string _savedState;

    void Awake()
    {
        if (instance == null)
        {
            // Only the first instance registers; Start lets any later copy do nothing.
            instance = this;
        }
    }

    void Start()
    {
        if (instance == this)
        {
            StartCoroutine(LoadOrCreateMap());
        }
    }

    //Grows the saved tree again from its seed and walks the saved path, or grows a new one.
    IEnumerator LoadOrCreateMap()
    {
        RecursiveTreeMaster master = RecursiveTreeMaster.instance;
        string path = PlayerPrefs.GetString(PathKey, "");
        // An empty saved path means there is nothing to load.
        loading = path != "";
        if (loading)
        {
            // The seed is restored before generation, so the tree grows in the same shape and the
            // saved indexes line up with the same nodes.
            master.RTSettings.seed = int.Parse(PlayerPrefs.GetString(SeedKey, "0"));
        }

        // map is cleared so the wait below lasts until generation ends and a map is assigned
        // again.
        map = null;
        master.StartCoroutine(master.GenerateRecursiveTree(!loading, true));
        yield return new WaitUntil(() => !master.generating && map != null);

        if (!loading) yield break;

        // Needs at least as many saved entries as level nodes; a short or non-numeric list throws.
        string[] indexes = path.Split(',');
        for (int i = 0; i < map.levelNodes.Count; i++)
        {
            map.levelNodes[i].indexMovedTo = int.Parse(indexes[i]);
        }
        map.startingNodeID = int.Parse(PlayerPrefs.GetString(StartNodeKey, "0"));
        map.LoadMap();
    }

    void Update()
    {
        if (!safeToSave || map == null) return;

        //the player starts on the leftmost node (LevelNodeMap.StartMap).
        LevelNode startNode = map.levelNodes[0];
        foreach (LevelNode node in map.levelNodes)
        {
            // Leftmost means smallest world x; ties keep the earlier node.
            if (node.transform.position.x < startNode.transform.position.x) startNode = node;
        }

        string seed = RecursiveTreeMaster.instance.RTSettings.seed.ToString();
        string path = string.Join(",", map.levelNodes.Select(node => node.indexMovedTo));
        // The state reads, for example, "123;4;0,2,1"; comparing it with the last written state
        // skips identical rewrites each frame.
        string state = seed + ";" + startNode.ID + ";" + path;
        if (state == _savedState) return;

        PlayerPrefs.SetString(SeedKey, seed);
        PlayerPrefs.SetString(StartNodeKey, startNode.ID.ToString());
        PlayerPrefs.SetString(PathKey, path);
        _savedState = state;
    }
}
