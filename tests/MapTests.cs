// J12 and J13: the level map grown, converted, walked and restored, played in the map scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the map scene through Play with scripted commands: frames N, key X and click on
/// a node name. It then inspects the LevelNodeMap through Host. State flattens every node's layout,
/// links and looks, plus the player node, into one string. Comparing that string with the one
/// rebuilt by a second Play that shares play.Prefs checks that the saved map and path are restored.
/// AssertFreshMap checks the rules any newly shown map must keep.
/// </summary>
public class MapTests
{
    /// <summary>
    /// Looked up on every access rather than cached.
    /// </summary>
    static LevelNodeMap Map => Host.Find("LevelNodeMap").GetComponent<LevelNodeMap>();

    static RecursiveTreeNode Parent(RTNode n) => n.transform.parent.GetComponent<RecursiveTreeNode>();

    static float Alpha(LevelNode n) => n.GetComponent<Image>().color.a;

    /// <summary>
    /// Follows levelNodes order, so a reordered list also fails the comparison. A node with no
    /// material adds nothing for it, because of ?.
    /// </summary>
    static string State() => string.Join(" ", Map.levelNodes.Select(n => n.name + n.transform.localPosition + string.Join(",", n.connectedNodes.Select(c => c.ID))
        + n.indexMovedTo + n.active + Alpha(n) + n.GetComponent<Image>().material?.name)) + " at " + Map.playerNode.ID;

    // the map fits the canvas, every node is reachable from the player's, on the leftmost node, and only its next nodes are shown
    static void AssertFreshMap()
    {
        var nodes = Map.levelNodes;
        Assert.All(nodes, n => Assert.True(Mathf.Abs(n.transform.localPosition.x) <= 920 && Mathf.Abs(n.transform.localPosition.y) <= 500));
        // The player starts on the node with the smallest world x.
        Assert.Equal(nodes.Min(n => n.transform.position.x), Map.playerNode.transform.position.x);
        var reached = new HashSet<LevelNode> { Map.playerNode };
        // Breadth-first search with an empty body. Each step gathers the neighbours of the last
        // layer, and Where(reached.Add) keeps only nodes seen for the first time. Example: player
        // links to A and B, and A links to C. The layers are {player}, {A, B}, {C}, then {}, so
        // reached holds 4.
        for (var next = reached.ToList(); next.Count > 0; next = next.SelectMany(n => n.connectedNodes).Where(reached.Add).ToList())
        {
        }
        Assert.Equal(nodes.Count, reached.Count);
        // A node is active exactly when the player's node links to it.
        Assert.All(nodes, n => Assert.Equal(Map.playerNode.connectedNodes.Contains(n), n.active));
        // Shown nodes and the player's node are opaque, and all others are at 0.6 alpha.
        Assert.All(nodes, n => Assert.Equal(n.active || n == Map.playerNode ? 1 : 0.6f, Alpha(n)));
        // Each link has one LineRenderer somewhere under its node.
        Assert.All(nodes, n => Assert.Equal(n.connectedNodes.Count, n.GetComponentsInChildren<LineRenderer>().Length));
    }

    [Fact]
    public void FirstStartGrowsAFittedMapSpaceGrowsANewTreeAndESavesItsSeedForTheSameMapNextRun()
    {
        var play = new Play("map");
        play.Do("frames 300");
        AssertFreshMap();
        int seed = (int)play.Get("Canvas", "RTSettings", "seed");

        // Space regrows the tree, so the seed must change.
        play.Do("key Space", "frames 200");
        Assert.NotEqual(seed, (int)play.Get("Canvas", "RTSettings", "seed"));
        foreach (string gate in new[] { "Gate1", "Gate2" })
        {
            var chunk = (List<RTNode>)play.Get(gate, "RTGate", "nodeChunk");
            Assert.NotEmpty(chunk);
            Assert.All(chunk, n => Assert.True(Mathf.Abs(n.positionInCanvas.x) <= 960 && Mathf.Abs(n.positionInCanvas.y) <= 540));
            // Checks every ordered pair, so each distance is tested twice.
            Assert.All(chunk, n => Assert.All(chunk.Where(o => o != n), o => Assert.True(Vector3.Distance(n.positionInCanvas, o.positionInCanvas) >= 40)));
            // a node stands at least its parent's least distance from it (a merged node's children go to its parent, further on)
            Assert.All(chunk, n => Assert.True(Vector3.Distance(n.positionInCanvas, Parent(n).positionInCanvas) >= Parent(n).randomDistance.x - 0.01f));
        }
        // E turns the tree into a map and saves its seed.
        play.Do("key E", "frames 300");
        AssertFreshMap();
        string map = State();

        // A new run on the same prefs must rebuild the identical map.
        new Play("map", play.Prefs).Do("frames 300");
        Assert.Equal(map, State());
    }

    [Fact]
    public void ClickingANextNodeMovesThePlayerThereOtherClicksDoNothingAndTheNextRunRestoresThePath()
    {
        var play = new Play("map");
        play.Do("frames 300");
        LevelNode start = Map.playerNode, next = start.connectedNodes[0], gate3 = Map.levelNodes.Last();
        // A click on the last map node must not move the player.
        play.Do("click \"" + gate3.name + "\"", "frames 50");
        Assert.Same(start, Map.playerNode);

        // Moves to next, then clicks the node left behind and another of its links. Both of those
        // later clicks must be ignored.
        play.Do("click \"" + next.name + "\"", "frames 100", "click \"" + start.name + "\"", "click \"" + start.connectedNodes.Last().name + "\"", "frames 50");
        Assert.Same(next, Map.playerNode);
        // 0 because next is connectedNodes[0].
        Assert.Equal(0, start.indexMovedTo);
        Assert.Equal("clearedMat", start.GetComponent<Image>().material.name);
        // The other links of the start node are greyed out and marked disabled.
        Assert.All(start.connectedNodes.Skip(1), n => Assert.True(!n.active && Alpha(n) == 0.6f && n.GetComponent<Image>().material.name == "disabledMat"));
        Assert.All(next.connectedNodes, n => Assert.True(n.active && Alpha(n) == 1));
        // Every curve from the new node is fully drawn.
        Assert.All(next.GetComponentsInChildren<BezierCurveLineRenderer>(), s => Assert.Equal(1, s.progress));
        string map = State();

        new Play("map", play.Prefs).Do("frames 300");
        Assert.Equal(map, State());
    }
}
