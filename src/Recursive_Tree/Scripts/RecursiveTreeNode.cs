using System.Collections.Generic;
using UnityEngine;

public class RecursiveTreeNode : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// The angle range is in degrees, and the distance range is in local units along the child's
    /// offset.
    /// </summary>
    [MinMaxSlider(0, 360)]
    public Vector2 randomAngle;
    [MinMaxSlider(10, 600)]
    public Vector2 randomDistance;

    public List<RecursiveTreeNode> connectedNodes = new List<RecursiveTreeNode>();
    public List<LineRenderer> lines = new List<LineRenderer>();

    //used to determine whether any children from this node will be spawned out of bounds. Essentially just an optimization tool.
    public Vector3 positionInCanvas;

    [Header("Output Nodes"), Space(10)]
    [SerializeField]
    protected int minNumberToSpawn = 2;
    [SerializeField]
    protected int maxNumberToSpawn = 4;
    [Tooltip("Output Nodes will randomize which of these types to spawn")]
    [SerializeField]
    protected RTNode[] nodeTypes = new RTNode[1];

    protected List<RTNode> _outputNodes;
    #endregion

    #region Initialization and Spawning
    /// <summary>
    /// Used on runtime to spawn and set up the recursive tree structure.
    /// </summary>
    /// <param name="settings">RTNode settings to use to establish random parameters.</param>
    /// <param name="nodeChunk">Node chunk that all nodes should be parented to.</param>
    /// <param name="iterationLimit">The amount of iterations in which the recursive method will go through, defines the amount of child nodes in a series.</param>
    /// <param name="iteration">The current iteration.</param>
    /// <returns></returns>
    public System.Collections.IEnumerator GenerateChunk(RTSettings settings, List<RTNode> nodeChunk, int iterationLimit, int iteration)
    {
        //keeps track of the amount of running coroutines.
        settings.runningCoroutines++;

        // The counter is raised before the output nodes are chosen. The decrement below must stay
        // paired with it.
        DetermineOutputNodes();

        yield return this.StartCoroutine(SpawnRecursiveNodes(settings, nodeChunk, iterationLimit, iteration));

        settings.runningCoroutines--;
    }

    /// <summary>
    /// Randomly determines what types of nodes to spawn from this node.
    /// </summary>
    protected void DetermineOutputNodes()
    {
        _outputNodes = new List<RTNode>();
        // Random.Range on ints excludes its upper bound, hence the +1. A min of 2 and a max of 4
        // gives 2, 3 or 4.
        for (int outputNodeAmount = UnityEngine.Random.Range(minNumberToSpawn, maxNumberToSpawn + 1), amountIndex = 0; amountIndex < outputNodeAmount; amountIndex++)
        {
            // nodeTypes must hold at least one entry.
            _outputNodes.Add(nodeTypes[UnityEngine.Random.Range(0, nodeTypes.Length)]);
        }
        //replace with the loaded prefab of the same name
        for (int i = 0; i < _outputNodes.Count; i++)
        {
            // GetPrefab returns null for an unknown name, and instantiating that child would then
            // fail.
            _outputNodes[i] = RecursiveTreeMaster.instance.PRM.GetPrefab(_outputNodes[i].name);
        }
    }

    /// <summary>
    /// Expensive method that generates an interbound tree structure based on the node chunks passed in.
    /// </summary>
    /// <param name="settings">RTNode settings to use to establish random parameters.</param>
    /// <param name="nodeChunk">Node chunk that all nodes should be parented to.</param>
    /// <param name="iterationLimit">The amount of iterations in which the recursive method will go through, defines the amount of child nodes in a series.</param>
    /// <param name="iteration">The current iteration.</param>
    /// <returns></returns>
    protected System.Collections.IEnumerator SpawnRecursiveNodes(RTSettings settings, List<RTNode> nodeChunk, int iterationLimit, int iteration)
    {

        //keeps track of the amount of running coroutines.
        settings.runningCoroutines++;

        // An early exit still lowers the counter, so the count stays balanced.
        if (settings.TotalIterations >= settings.maxAllowedIterations)
        {
            settings.runningCoroutines--;
            yield break;
        }

        int nextIteration = iteration + 1;

        //Entry condition
        if (nextIteration <= settings.recursiveIterations && nextIteration <= iterationLimit)
        {
            Rect canvasRect = RecursiveTreeMaster.instance.canvas.GetComponent<RectTransform>().rect;

            float pitch;
            // A lone child gets no spread angle.
            if (_outputNodes.Count <= 1)
            {
                pitch = 0;
            }
            else
            {
                pitch = UnityEngine.Random.Range(randomAngle.x, randomAngle.y);
            }
            // The fan is centred on the parent. With 3 children and pitch 30, rollStart is -30 and
            // the children sit at -30, 0 and +30.
            float rollStart = (pitch * (_outputNodes.Count - 1)) / -2f;

            for (int outputNodeIndex = 0; outputNodeIndex < _outputNodes.Count; outputNodeIndex++)
            {

                RTNode childNode = Instantiate(_outputNodes[outputNodeIndex], this.transform);
                childNode.gameObject.name = _outputNodes[outputNodeIndex].name;
                Rect nodeRect = childNode.GetComponent<RectTransform>().rect;

                float distance = UnityEngine.Random.Range(randomDistance.x, randomDistance.y);
                // The child is placed straight up in the parent's space, then swung around the
                // parent's position on z.
                childNode.transform.localPosition = new Vector3(0, distance, 0);

                childNode.transform.RotateAround(this.transform.position, Vector3.forward, rollStart);

                // The angle advances before the bounds check, so a discarded child does not shift
                // its siblings.
                rollStart += pitch;


                // The check compares half-sizes against a canvas centred on its origin, and any
                // edge crossing drops the child before it spawns anything.
                Vector3 nodePositionInCanvas = GetPositionInCanvas(childNode);

                //detect if child node is out of range, if so scrap this child and all its children.
                if (nodePositionInCanvas.x + nodeRect.width / 2 > canvasRect.width / 2 ||
                    nodePositionInCanvas.x - nodeRect.width / 2 < -canvasRect.width / 2 ||
                    nodePositionInCanvas.y + nodeRect.height / 2 > canvasRect.height / 2 ||
                    nodePositionInCanvas.y - nodeRect.height / 2 < -canvasRect.height / 2)
                {

                    Destroy(childNode.gameObject);
                    continue;
                }

                childNode.positionInCanvas = nodePositionInCanvas;

                nodeChunk.Add(childNode);
                // Not yielded, so siblings spawn without waiting. The coroutine counter tracks the
                // started children.
                this.StartCoroutine(childNode.GenerateChunk(settings, nodeChunk, iterationLimit, nextIteration));

                // Only kept children are counted. The cap is checked only on entry, so one node
                // can pass it by up to its output count.
                settings.TotalIterations++;
            }
        }

        settings.runningCoroutines--;
    }

    protected Vector3 GetPositionInCanvas(RecursiveTreeNode node)
    {
        return RecursiveTreeMaster.instance.canvas.transform.InverseTransformPoint(node.transform.position);
    }
    #endregion
}
