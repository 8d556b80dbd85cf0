using System.Linq;
using UnityEngine;

public class PrefabReferenceManager : MonoBehaviour
{
    public GameObject[] prefabs;

    private void Awake()
    {
        // Fills the list on Awake from every GameObject under the Resources "Node Types" folder,
        // so lookups made before Awake find nothing.
        prefabs = Resources.LoadAll("Node Types", typeof(GameObject)).Cast<GameObject>().ToArray();
    }

    /// <summary>
    /// Returns a prefab with the given name.
    /// </summary>
    /// <param name="name">Name of prefab. Must match the name without the 'Clone(Cloneclone..)' part</param>
    /// <returns> RTNode prefab with the given name</returns>
    public RTNode GetPrefab(string name)
    {
        // The first prefab with the exact name and an RTNode wins. With no match, the method logs
        // and returns null, and callers must handle that.
        for (int i = 0; i < prefabs.Length; i++)
        {
            if(name == prefabs[i].name && prefabs[i].GetComponent<RTNode>())
            {
                return prefabs[i].GetComponent<RTNode>();
            }
        }

        Debug.Log("No prefab with name: '" + name + "'");
        return null;
    }
}
