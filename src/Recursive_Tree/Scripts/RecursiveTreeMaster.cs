using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(RTSettings))]
[RequireComponent(typeof(PrefabReferenceManager))]
public class RecursiveTreeMaster : MonoBehaviour
{
    #region Variables and References
    /// <summary>
    /// Single instance. Later copies destroy themselves in Awake.
    /// </summary>
    public static RecursiveTreeMaster instance;
    public PrefabReferenceManager PRM;
    public RTSettings RTSettings;
    public Canvas canvas;

    public bool generating;

    [SerializeField] private List<RTGate> _gateNodes = new List<RTGate>();
    #endregion

    #region Initialization
    void Awake()
    {
        if (instance == null)
        {
            // The whole root object survives scene loads, not just this component.
            DontDestroyOnLoad(transform.root.gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        PRM = GetComponent<PrefabReferenceManager>();
        RTSettings = GetComponent<RTSettings>();

        if(canvas == null)
        {
            canvas = transform.root.GetComponentInParent<Canvas>();
        }
    }
    #endregion

    #region Input Detection
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Stops a generation already in progress before starting a new one.
            StopAllCoroutines();
            StartCoroutine(GenerateRecursiveTree(RTSettings.useRandomSeed, false));
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            ConvertMap();
        }
    }
    #endregion

    #region Map Generation
    public System.Collections.IEnumerator GenerateRecursiveTree(bool useRandomSeed, bool convertInstantly)
    {
        generating = true;

        //turn off safe to save to avoid over-writing the save data with an empty map.
        SaveLoadScript.instance.safeToSave = false;

        //Reset any altered properties in the recursive object
        for (int i = 0; i < _gateNodes.Count; i++)
        {
            _gateNodes[i].gameObject.SetActive(true);
            _gateNodes[i].ClearLists();
        }

        if (useRandomSeed) RTSettings.RandomizeSeed();
        // Reseeds Unity's RNG from RTSettings.seed so generation follows the seed.
        UnityEngine.Random.InitState(RTSettings.seed.GetHashCode());

        RTSettings.runningCoroutines = 0;
        RTSettings.TotalIterations = 0;

        //Generate all nodes.
        int iterationLimit = RTSettings.recursiveIterations;
        if(_gateNodes.Count > 1)
        {
            for (int gateNodeIndex = 0; gateNodeIndex < _gateNodes.Count; gateNodeIndex++)
            {
                // Splits the iterations over gates minus one. With 10 iterations and 3 gates the
                // limit is 5, giving the ranges 0–5, 5–10 and 10–15.
                iterationLimit = (int)Math.Ceiling((decimal)RTSettings.recursiveIterations / (_gateNodes.Count - 1));
                int startIteration = (iterationLimit * gateNodeIndex);

                yield return this.StartCoroutine(_gateNodes[gateNodeIndex].GenerateChunk(RTSettings, _gateNodes[gateNodeIndex].nodeChunk, startIteration + iterationLimit, startIteration));

                // One frame passes so spawned coroutines can raise runningCoroutines before it is
                // polled.
                yield return new WaitForEndOfFrame();

                //wait until the coroutine has finished
                while (RTSettings.runningCoroutines > 0)
                {
                    yield return new WaitForEndOfFrame();
                }

                //destroy the nodes that are outside the screen space (too slow to check each node for each iteration)

                _gateNodes[gateNodeIndex].DestroyOutOfRangeNodes();
            }
        }

        else if(_gateNodes.Count == 1)
        {
           yield return this.StartCoroutine(_gateNodes[0].GenerateChunk(RTSettings, _gateNodes[0].nodeChunk, iterationLimit - 1, 0));

            yield return new WaitForEndOfFrame();

            //wait until the coroutine has finished before merging and connecting.
            while (RTSettings.runningCoroutines > 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Merging happens before linking so that no link points at a merged-away node.
        MergeRecursiveNodes();

        ConnectRecursiveNodes();

        if (convertInstantly)
        {
            ConvertMap();
        }
    }

    //This will go through all nodes in all chunks and check their distances to one-another. If the distance is too close, the nodes will merge.
    void MergeRecursiveNodes()
    {
        //Check distance between all nodes in each chunk.
        foreach (RTGate gate in _gateNodes)
        {
            // An index loop because entries are removed. The decrement plus break re-checks the
            // entry that shifts into this slot.
            for (int nodeInChunkIndex = 0; nodeInChunkIndex < gate.nodeChunk.Count; nodeInChunkIndex++)
            {
                foreach (RTNode nodeToCheck in gate.nodeChunk)
                {
                    if (gate.nodeChunk[nodeInChunkIndex] == nodeToCheck) continue;
                    if (Vector3.Distance(gate.nodeChunk[nodeInChunkIndex].positionInCanvas, nodeToCheck.positionInCanvas) < RTSettings.mergeDistance)
                    {
                        //Give this nodes children to its parent to avoid kill children through the death of their parent.
                        for (int child = 0; child < gate.nodeChunk[nodeInChunkIndex].transform.childCount; child++, child--)
                        {
                            gate.nodeChunk[nodeInChunkIndex].transform.GetChild(child).SetParent(gate.nodeChunk[nodeInChunkIndex].transform.parent);
                        }

                        Destroy(gate.nodeChunk[nodeInChunkIndex].gameObject);

                        // Destroy is deferred, but the node leaves the list immediately so later
                        // distance checks skip it.
                        gate.nodeChunk.RemoveAt(nodeInChunkIndex);
                        nodeInChunkIndex--;
                        break;
                    }
                }

            }
        }
    }

    void ConnectRecursiveNodes()
    {
        //merge in-chunk connections
        foreach (RTGate gate in _gateNodes)
        {
            gate.LinkNodesInChunk();
        }

        //Connect chunks to other chunks.
        for (int i = 0; i < _gateNodes.Count; i++)
        {
            if (i > 0)
            {
                // Every gate after the first links to the previous chunk's nodes.
                _gateNodes[i].LinkToNodes(_gateNodes[i - 1].nodeChunk, false);
            }
            if (i < _gateNodes.Count - 1)
            {
                _gateNodes[i].LinkToNodes(_gateNodes[i].nodeChunk, true);
            }
        }

        //connect inter chunk
        foreach (RTGate gate in _gateNodes)
        {
            gate.AddLinesToLinks();
        }
    }

    /// <summary>
    /// Puts all RTNodes in the node chunk into a list and uses that to convert to a Node Level Map (interactable menu imo).
    /// </summary>
    public void ConvertMap()
    {
        // Order is each gate followed by its chunk. ConvertMapSettings turns this order into
        // LevelNode IDs.
        List<RecursiveTreeNode> recursiveTreeNodes = new List<RecursiveTreeNode>();

        //this is ugly. should just sort by list order but has to be in order of chunks.
        //remember that the gates and chunks will never be empty regardless of null or not. 
        //they will always have at least 1 element.
        foreach (RTGate gate in _gateNodes)
        {
            //convert like this;
            //first gate
            //all nodes in node chunk
            recursiveTreeNodes.Add(gate);
            for (int nodeInChunkIndex = 0; nodeInChunkIndex < gate.nodeChunk.Count; nodeInChunkIndex++)
            {
                recursiveTreeNodes.Add(gate.nodeChunk[nodeInChunkIndex]);
            }
        }

        transform.root.GetComponent<NodeLevelMapConverter>().ConvertMapSettings(recursiveTreeNodes);
    }
    #endregion

}
