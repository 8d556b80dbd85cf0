/*
 * Makes one clickable level on the map and drives its visuals as the player moves. ConnectToNodes
 * must run first: it builds the parallel lists where connectedNodes[i] is drawn by _splines[i].
 * Arriving at a node draws each outgoing spline and fades its neighbour in, and a neighbour
 * becomes clickable only once its fade ends. Leaving a node greys out and fades the neighbours not
 * chosen. LoadData replays a saved route by recursing along indexMovedTo from node to node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelNode : MonoBehaviour
{


    /// <summary>
    /// Position in connectedNodes of the neighbour the player left by; -1 means the player has not
    /// left this node.
    /// </summary>
    public int indexMovedTo = -1;
    public int ID = 0;
    /// <summary>
    /// Only an active node reacts to hover and clicks.
    /// </summary>
    public bool active;
    public List<LevelNode> connectedNodes = new List<LevelNode>();
    List<BezierCurveLineRenderer> _splines = new List<BezierCurveLineRenderer>();
    bool _animating = false;

    public LevelNodeMap levelNodeMap;
    public MapLevelSelector MLS;

    [Space]

    [SerializeField] Image image;
    [SerializeField] private Material lineEnabledMat;
    [SerializeField] private Material lineDisabledMat;
    [SerializeField] private Material enabledMat;
    [SerializeField] private Material disabledMat;
    [SerializeField] private Material clearedMat;
    [SerializeField] private Material hoverMat;
    

    void Start()
    {
        image.sprite = MLS.GetRandomLevel().image;
    }

    //this player has moved to me, do some behaviour.
    public void MovedToMe()
    {
        // The node the player stands on must not be clickable again.
        active = false;
        image.material = null;
        if (connectedNodes.Count > 0)
        {
            for (int i = 0; i < connectedNodes.Count; i++)
            {
                connectedNodes[i].image.material = null;

                _splines[i].Material = lineEnabledMat;

                // With fadeIn true, each neighbour turns active only after its line is drawn and
                // its fade finishes.
                StartCoroutine(AnimatePath(connectedNodes[i], true));

            }
        }
    }

    //player has moved away from me, do some behaviour.
    public void MovedFromMe()
    {
        image.material = clearedMat;
        for (int i = 0; i < connectedNodes.Count; i++)
        {
            // indexMovedTo is set before this call, so the chosen neighbour keeps its state.
            if (i != indexMovedTo)
            {
                connectedNodes[i].active = false;
                connectedNodes[i].image.material = disabledMat;

                // playerNode already points at the new node here, so neighbours shared with it
                // stay visible.
                if (!levelNodeMap.playerNode.connectedNodes.Contains(connectedNodes[i]))
                {
                    StartCoroutine(connectedNodes[i].FadeOut(.3f));
                }
                

                _splines[i].Material = lineDisabledMat;
            }
        }
    }

    //activate known path in load
    public IEnumerator LoadData()
    {
        active = false;
        // A node with no recorded exit is where the saved route ends, so it acts as the current
        // node.
        if (indexMovedTo <= -1)
        {
            MovedToMe();
            levelNodeMap.playerNode = this;

            //set this to true since there was no animation being done.
            SaveLoadScript.instance.safeToSave = true;
        }
        else if (indexMovedTo >= 0)
        {
            image.material = clearedMat;

            for (int i = 0; i < connectedNodes.Count; i++)
            {
                connectedNodes[i].active = false;
                if (i != indexMovedTo)
                {
                    connectedNodes[i].image.material = disabledMat;

                    _splines[i].Material = lineDisabledMat;
                }

                // Reveals every path instantly at full alpha, with no fade.
                StartCoroutine(AnimatePath(connectedNodes[i]));

            }
            // Waits for the last spline only.
            yield return new WaitUntil(() => _splines[_splines.Count - 1].progress >= 1);
            for (int i = 0; i < connectedNodes.Count; i++)
            {
                if(i != indexMovedTo)
                    connectedNodes[i].image.SetAlpha(levelNodeMap.fadeAlpha);
            }

            levelNodeMap.playerNode = this;

            // Continues the replay from the next node on the route until one with indexMovedTo -1
            // is reached.
            StartCoroutine(connectedNodes[indexMovedTo].LoadData());
        }
    }

    IEnumerator AnimatePath(LevelNode node, bool fadeIn = false)
    {
        int index = connectedNodes.IndexOf(node);

        StartCoroutine(_splines[index].AnimateStartToEnd(.5f));

        yield return new WaitUntil(() => _splines[index].progress >= 1);
        if (fadeIn)
        {
            yield return StartCoroutine(node.FadeIn(.3f));
        }
        else
        {
            node.image.SetAlpha(1);
        }
        yield break;
    }

    IEnumerator FadeIn(float duration)
    {
        // Keeps fades on the same node from overlapping.
        yield return new WaitUntil(() => !_animating);
        _animating = true;

        float startTime = Time.time;
        float currentAlpha = image.color.a;
        float targetAlpha = 1;
        while (image.color.a < targetAlpha)
        {
            // SmoothStep clamps t, so alpha reaches exactly 1 once duration has passed and the
            // loop ends; with duration .3, at .15s alpha is halfway.
            float t = (Time.time - startTime) / duration;
            image.SetAlpha(Mathf.SmoothStep(currentAlpha, targetAlpha, t));

            yield return new WaitForSecondsRealtime(.01f);
        }

        active = true;
        _animating = false;
    }
    IEnumerator FadeOut(float duration)
    {
        yield return new WaitUntil(() => !_animating);
        _animating = true;

        float startTime = Time.time;
        float currentAlpha = image.color.a;
        float targetAlpha = levelNodeMap.fadeAlpha;
        // Does nothing if alpha is already at or below fadeAlpha.
        while (image.color.a > levelNodeMap.fadeAlpha)
        {
            float t = (Time.time - startTime) / duration;
            image.SetAlpha(Mathf.SmoothStep(currentAlpha, targetAlpha, t));

            yield return new WaitForSecondsRealtime(.01f);
        }

        _animating = false;
    }

    private void OnMouseUpAsButton()
    {
        if (active)
        {
            levelNodeMap.MoveToNode(this);
        }
    }

    private void OnMouseEnter()
    {
        if (active)
        {
            image.material = hoverMat;
        }
    }
    private void OnMouseExit()
    {
        if (active)
        {
            // Clearing the material restores the default look after hoverMat.
            image.material = null;
        }
    }

    //expected to be called on startup
    public void ConnectToNodes(List<LevelNode> nodes)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            // Each spline is parented to this node and starts at progress 0, so it stays hidden
            // until AnimatePath draws it.
            GameObject splineObject = Instantiate(Resources.Load("Spline") as GameObject, transform);
            BezierCurveLineRenderer spline = splineObject.GetComponent<BezierCurveLineRenderer>();

            spline.Material = lineEnabledMat;
            spline.progress = 0;

            spline.SetStartEndPositions(transform, nodes[i].transform);

            // Appending to both lists together keeps connectedNodes[i] paired with _splines[i].
            connectedNodes.Add(nodes[i]);
            _splines.Add(spline);
        }
    }
}
