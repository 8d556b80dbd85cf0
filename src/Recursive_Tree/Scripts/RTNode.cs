/*
 * A recursive tree node with nothing added to RecursiveTreeNode; RTGate collects these in its
 * chunk.
 */
using UnityEngine;

public class RTNode : RecursiveTreeNode
{
}
