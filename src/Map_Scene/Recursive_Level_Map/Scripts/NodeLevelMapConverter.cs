using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Turns generated tree nodes into LevelNodes under the LevelNodeMap, fits them to the canvas and
/// links them.
/// </summary>
public class NodeLevelMapConverter : MonoBehaviour
{
    public float scalingValue = .99f;
    [Tooltip("If true, nodes will be pressed to the middle to fit the screen.")]
    public bool fitNodesToCanvas = true;


    [SerializeField] private LevelNodeMap _levelNodeMap;
    public MapLevelSelector MLS;

    #region Map Conversion
    /// <summary>
    /// Takes a list of RecursiveTreeNodes and converts them to a node level map.
    /// </summary>
    /// <param name="recursiveTreeNodes">TreeNodes to convert.</param>
    public void ConvertMapSettings(List<RecursiveTreeNode> recursiveTreeNodes)
    {
        #region ESTABLISHING BASIC NODE MAP INFO

        if(_levelNodeMap == null)
        {
            Debug.LogError("Missing LevelNodeMap prefab!", this);
            return;
        }

        //reset node map level just in-case (and sanity)
        for (int i = 0; i < _levelNodeMap.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during this
            // loop.
            Destroy(_levelNodeMap.transform.GetChild(i).gameObject);
        }

        //These lists will be kept in the same order as recursiveTreeNodes.
        List<LevelNode> levelNodeList = new List<LevelNode>();
        // Maps each LevelNode to indexes into recursiveTreeNodes. These equal levelNodeList
        // indexes because exactly one LevelNode is made per tree node, in order.
        Hashtable levelNodesToNodeConnections = new Hashtable();
        #endregion

        #region INSTANTIATING NODES

        Rect canvasRect = GetComponent<Canvas>().GetComponent<RectTransform>().rect;

        //Instantiate the level nodes and save the lists.        
        int levelNodeIndex = 0;
        for (int recursiveNodeChunkIndex = 0; recursiveNodeChunkIndex < recursiveTreeNodes.Count; recursiveNodeChunkIndex++)
        {
            //Create a list of nodes (consisting of indexes of other nodes) that the current node connects to.
            List<int> connectedNodeIndexes = new List<int>();

            GameObject levelObject = Instantiate(Resources.Load("LevelNode") as GameObject, _levelNodeMap.transform);
            levelObject.name = "Level " + levelNodeList.Count;
            levelObject.transform.localPosition = recursiveTreeNodes[recursiveNodeChunkIndex].positionInCanvas;

            LevelNode levelNode = levelObject.GetComponent<LevelNode>();
            levelNode.MLS = MLS;
            levelNode.levelNodeMap = _levelNodeMap;
            // ID equals the list index. LevelNodeMap.LoadMap indexes levelNodes by ID.
            levelNode.ID = levelNodeIndex;

            foreach (RecursiveTreeNode connectedNode in recursiveTreeNodes[recursiveNodeChunkIndex].connectedNodes)
            {
                // Every connected node must be in recursiveTreeNodes; IndexOf gives -1 otherwise.
                connectedNodeIndexes.Add(recursiveTreeNodes.IndexOf(connectedNode));
            }

            levelNodeList.Add(levelNode);
            levelNodesToNodeConnections.Add(levelNode, connectedNodeIndexes);
            levelNodeIndex++;
        }

        #endregion

        #region POSITIONING AND CONNECTING NODES

        // All nodes are measured with the first node's size. This needs at least one tree node.
        Rect nodeRect = levelNodeList[0].GetComponent<RectTransform>().rect;

        //Detect any nodes that are out-of-range and scale them towards the center by a given offset
        //This method is shit. I bet it does way more loops than needed.
        bool levelNodesInRange = false;
        // At most 200 passes. Each pass scales every node once if any node is out of bounds. With
        // scalingValue .99, 200 passes leave x at about 0.134 and y at about 0.0023 of the start.
        for (int iterations = 0; levelNodesInRange == false && iterations < 200; iterations++)
        {
            for (int nodeIndex = 0; nodeIndex < levelNodeList.Count; nodeIndex++)
            {
                //Convert node position to local.
                Vector3 nodePositionInCanvas = levelNodeList[nodeIndex].transform.localPosition;

                // A scalingValue of 0.01 or less turns fitting off.
                if (fitNodesToCanvas && scalingValue > 0.01f)
                {
                    //If out of range, scale down all nodes and then restart loop from the start.
                    if (nodePositionInCanvas.x + nodeRect.width / 2 > canvasRect.width / 2 ||
                        nodePositionInCanvas.x - nodeRect.width / 2 < -canvasRect.width / 2 ||
                        nodePositionInCanvas.y + nodeRect.height / 2 > canvasRect.height / 2 ||
                        nodePositionInCanvas.y - nodeRect.height / 2 < -canvasRect.height / 2)
                    {
                        FitToCamera(levelNodeList);
                        // Restarts the bounds check from the first node on the next pass.
                        break;
                    }
                }

                // Only reached when every node was checked without a rescale.
                if (nodeIndex == levelNodeList.Count - 1)
                {
                    levelNodesInRange = true;
                }
            }
        }

        //for all the nodes, connect them to one another using their indexes.
        for (int i = 0; i < levelNodeList.Count; i++)
        {
            List<int> connectedNodeIndexes = (List<int>)levelNodesToNodeConnections[levelNodeList[i]];

            List<LevelNode> connectedLevelNodes = new List<LevelNode>();

            for (int connectionIndex = 0; connectionIndex < connectedNodeIndexes.Count; connectionIndex++)
            {
                connectedLevelNodes.Add(levelNodeList[connectedNodeIndexes[connectionIndex]]);
            }

            levelNodeList[i].ConnectToNodes(connectedLevelNodes);
        }

        //Destroy the recursive tree nodes
        for (int i = 0; i < recursiveTreeNodes.Count; i++)
        {
            // Gates are kept and hidden, because GenerateRecursiveTree reactivates and reuses
            // them.
            if(recursiveTreeNodes[i].GetType() != typeof(RTGate)){
                Destroy(recursiveTreeNodes[i].gameObject);
            }
            else
            {
                recursiveTreeNodes[i].gameObject.SetActive(false);
            }
        }

        //dump all the nodes into the manager
        _levelNodeMap.levelNodes = levelNodeList;

        SaveLoadScript.instance.map = _levelNodeMap;
        RecursiveTreeMaster.instance.generating = false;

        // When loading, LoadMap is expected to set up the player instead of StartMap.
        if (SaveLoadScript.instance.loading) return;
        _levelNodeMap.StartMap();
        #endregion
    }

    void FitToCamera(List<LevelNode> levelNodes)
    {
        for (int i = 0; i < levelNodes.Count; i++)
        {
            Vector3 pos = levelNodes[i].transform.localPosition;
            pos.x *= scalingValue;
            // y shrinks faster than x. With .99, (100, 100) becomes (99, 97).
            pos.y *= scalingValue - 0.02f;
            levelNodes[i].transform.localPosition = pos;
        }
    }
    #endregion
}
