/*
 * Owns one gate's slice of the recursive tree, called the chunk, and turns it into a graph.
 * ClearLists drops the previous generation, DestroyOutOfRangeNodes removes nodes outside the
 * canvas along with their subtrees, and the linking methods fill connectedNodes along the parent
 * and child hierarchy, with leaves able to link on to another gate. AddLinesToLinks then draws one
 * line per link.
 */
using System.Collections.Generic;
using UnityEngine;

public class RTGate : RecursiveTreeNode
{
    public List<RTNode> nodeChunk = new List<RTNode>();

    //Drop the last generation.
    public void ClearLists()
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<RTNode>() != null)
            {
                // Destroy is deferred to the end of the frame, so these children still exist until
                // then.
                Destroy(child.gameObject);
            }
        }
        foreach (LineRenderer line in lines)
        {
            if (line != null)
            {
                Destroy(line.gameObject);
            }
        }
        nodeChunk.Clear();
        connectedNodes.Clear();
        lines.Clear();
        // The gate's canvas position is recomputed for the new generation.
        positionInCanvas = GetPositionInCanvas(this);
    }

    public void DestroyOutOfRangeNodes()
    {
        // The canvas rect is centred on the canvas, so on a 1920 wide canvas any node with |x| >
        // 960 is out of range.
        Rect canvasRect = RecursiveTreeMaster.instance.canvas.GetComponent<RectTransform>().rect;
        // Runs backwards because entries are removed during the loop.
        for (int i = nodeChunk.Count - 1; i >= 0; i--)
        {
            RTNode node = nodeChunk[i];
            if (Mathf.Abs(node.positionInCanvas.x) > canvasRect.width / 2 || Mathf.Abs(node.positionInCanvas.y) > canvasRect.height / 2)
            {
                //its children go with it.
                foreach (RTNode child in node.GetComponentsInChildren<RTNode>())
                {
                    // GetComponentsInChildren includes the node itself, so the node leaves the
                    // chunk with its subtree.
                    nodeChunk.Remove(child);
                }
                Destroy(node.gameObject);
            }
        }
    }

    //Each node (and this gate) to its child nodes in the chunk.
    public void LinkNodesInChunk()
    {
        LinkToChildren(this);
        foreach (RTNode node in nodeChunk)
        {
            LinkToChildren(node);
        }
    }

    //ownChunk: this gate to the first nodes of its chunk. Otherwise: the given chunk's last nodes (its leaves) to this gate.
    public void LinkToNodes(List<RTNode> nodes, bool ownChunk)
    {
        if (ownChunk)
        {
            LinkToChildren(this);
            return;
        }
        foreach (RTNode node in nodes)
        {
            // A node with no links yet is a leaf, and only leaves get linked to this gate.
            if (node.connectedNodes.Count == 0)
            {
                node.connectedNodes.Add(this);
            }
        }
    }

    public void AddLinesToLinks()
    {
        AddLines(this);
        foreach (RTNode node in nodeChunk)
        {
            AddLines(node);
        }
    }

    void LinkToChildren(RecursiveTreeNode node)
    {
        foreach (Transform child in node.transform)
        {
            RTNode childNode = child.GetComponent<RTNode>();
            // Only children in the chunk are linked, and never twice.
            if (childNode != null && nodeChunk.Contains(childNode) && !node.connectedNodes.Contains(childNode))
            {
                node.connectedNodes.Add(childNode);
            }
        }
    }

    void AddLines(RecursiveTreeNode node)
    {
        foreach (RecursiveTreeNode other in node.connectedNodes)
        {
            GameObject lineObject = new GameObject("Line", typeof(LineRenderer));
            // Each line is parented under its node, so ClearLists and destroying the node remove
            // it.
            lineObject.transform.SetParent(node.transform);
            LineRenderer line = lineObject.GetComponent<LineRenderer>();
            line.positionCount = 2;
            // World positions taken when the line is drawn; the line does not follow nodes that
            // move later.
            line.SetPositions(new Vector3[] { node.transform.position, other.transform.position });
            node.lines.Add(line);
        }
    }
}
