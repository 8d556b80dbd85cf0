/*
 * Holds all level nodes and which one the player is on, and handles moving the player. StartMap
 * begins a fresh run at the left-most node, and LoadMap begins a saved run at startingNodeID and
 * replays the route from there. In both, nodes other than the start are hidden or dimmed to
 * fadeAlpha.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelNodeMap : MonoBehaviour
{
    public List<LevelNode> levelNodes = new List<LevelNode>();

    public LevelNode playerNode; //current position
    public int startingNodeID;
    public int runningRoutines;

    public float fadeAlpha = .6f;

    public bool hideNodes = false;


    public void MoveToNode(LevelNode node)
    {
        // Only neighbours of the current node can be moved to.
        if (playerNode.connectedNodes.Contains(node))
        {
            LevelNode prevNode = playerNode;
            // playerNode changes before MovedFromMe, which reads the new node's connections.
            playerNode = node;
            
            // Stores the exit taken, which LoadData later follows.
            prevNode.indexMovedTo = prevNode.connectedNodes.IndexOf(node);
            
            prevNode.MovedFromMe();

            node.MovedToMe();
        }
    }

    public void StartMap()
    {
        //get left node
        int leftNodeindex = 0;
        // Nodes at x of 10000 or more are never picked, so index 0 is kept in that case.
        float furthestLeft = 10000;
        for (int i = 0; i < levelNodes.Count; i++)
        {
            float currentX = levelNodes[i].transform.position.x;
            if (currentX < furthestLeft)
            {
                furthestLeft = currentX;
                leftNodeindex = i;
            }
        }
        //set player to left most node and give them an unbroken connection to the other nodes.
        playerNode = levelNodes[leftNodeindex];
        
        //disable all the other nodes on start
        for (int i = 0; i < levelNodes.Count; i++)
        {
            // hideNodes makes the other nodes invisible instead of dimmed.
            if(hideNodes && i != leftNodeindex)
            {
                levelNodes[i].GetComponent<Image>().SetAlpha(0);
            }
            else if(!hideNodes && i != leftNodeindex)
            {
                levelNodes[i].GetComponent<Image>().SetAlpha(fadeAlpha);
            }
            
        }

        levelNodes[leftNodeindex].MovedToMe();

        SaveLoadScript.instance.safeToSave = true;
    }

    public void LoadMap()
    {
        for (int i = 0; i < levelNodes.Count; i++)
        {
            if (hideNodes && i != GetNodeIndexByID(startingNodeID))
            {
                levelNodes[i].GetComponent<Image>().SetAlpha(0);
            }
            else if (!hideNodes && i != GetNodeIndexByID(startingNodeID))
            {
                levelNodes[i].GetComponent<Image>().SetAlpha(fadeAlpha);
            }
        }

        // Indexes by ID directly. The converter gives each node an ID equal to its list position,
        // so this matches GetNodeIndexByID.
        playerNode = levelNodes[startingNodeID];

        StartCoroutine(levelNodes[startingNodeID].LoadData());

        // Cleared as soon as the replay coroutine starts, not when it ends.
        SaveLoadScript.instance.loading = false;
    }

    private int GetNodeIndexByID(int ID)
    {
        for (int i = 0; i < levelNodes.Count; i++)
        {
            if(levelNodes[i].ID == ID)
            {
                return i;
            }
        }
        Debug.Log("No node with given ID", this);
        // Falls back to the first node when no ID matches.
        return 0;
    }
}
