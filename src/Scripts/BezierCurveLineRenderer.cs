/*
 * Draws a Bezier curve through a LineRenderer: each frame Update may rebuild the control points
 * between two tracked transforms, then UpdateBezierCurve samples the curve with the recursive lerp
 * of CalculateBezierPoint. Progress cuts the curve short, and AnimateStartToEnd eases it up to 1.
 * SetStartEndPositions must run before tracking starts, because it fills the offsets that the
 * interior points read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(LineRenderer))]
public class BezierCurveLineRenderer : MonoBehaviour {

    public Vector3[] points = new Vector3[4];

    public int vertexCount = 12;
    
    [Tooltip("Higher values means a less straight line")]
    public float maxOffset = 1;
    
    [Range(0f, 1f)]
    public float progress = 0f;

    public Vector2[] randomOffsets = null;

    public LineRenderer lineRenderer;
    
    private Material _material;
    public Material Material {
        get { return _material; } 
        set {
            _material = value;
            lineRenderer.material = _material;
        }
    }
	
    public Transform startTrans;
	public Transform endTrans;

    public void SetStartEndPositions(Transform startTransform, Transform endTransform) {
        startTrans = startTransform;
        endTrans = endTransform;
        RandomizeOffsets();
    }

    private void Update() {
        if (points == null || points.Length == 0) {
            lineRenderer.positionCount = 0;
            lineRenderer.SetPositions(new Vector3[] { Vector3.zero });
            return;
        }
        
        if (startTrans != null && endTrans != null)
        {
            points[0] = new Vector3(startTrans.position.x, startTrans.position.y, transform.position.z);
            points[points.Length-1] = new Vector3(endTrans.position.x, endTrans.position.y, transform.position.z);
            
            for (int i = 1; i < points.Length - 1; i++) {
                // Interior point i sits at fraction i/(n-1) of the straight start-to-end line in x
                // and y, then is pushed by its random offset; with 4 points, i=1 and i=2 sit at
                // 1/3 and 2/3 of the way.
                var v = Vector2.Lerp(startTrans.position, endTrans.position, (float) i / (points.Length-1)) + randomOffsets[i];
                points[i] = new Vector3(v.x, v.y, transform.position.z);
            }
        }  
        
        UpdateBezierCurve();
    }

    void UpdateBezierCurve() {
        List<Vector3> pointList = new List<Vector3>();

        float ratio = 0;
        for (int i = 0; i <= vertexCount; i++) {
            // Sample ratios run 0, 1/vertexCount, ... up to about 1, scaled by progress, so
            // vertexCount 12 gives 13 vertices and progress 0.5 spreads them over only the first
            // half of the curve.
            pointList.Add(CalculateBezierPoint(ratio*progress, points));
            ratio += 1 / (float)vertexCount;
        }
        
        lineRenderer.positionCount = pointList.Count;
        lineRenderer.SetPositions(pointList.ToArray());
    }

    /// <summary>
    /// Each pass lerps every neighbouring pair by the same ratio, leaving one point fewer, and
    /// recurses until one remains: 4 control points go 4, 3, 2, 1.
    /// </summary>
    private Vector3 CalculateBezierPoint(float ratio, IEnumerable<Vector3> points) {
        if (points.Count() == 1) return points.First();
        
        LinkedList<Vector3> lerpPoints = new LinkedList<Vector3>();
        Vector3? prevPoint = null;
        foreach (var point in points) {
            if (!prevPoint.HasValue) {
                prevPoint = point;
            } else {
                lerpPoints.AddLast(Vector3.Lerp(prevPoint.Value, point, ratio));
                prevPoint = point;
            }
        }

        return CalculateBezierPoint(ratio, lerpPoints);
    }

    void RandomizeOffsets() {
        randomOffsets = new Vector2[points.Length];
        for(int i=0; i<randomOffsets.Length; i++) {
            randomOffsets[i] = new Vector2(Random.Range(-maxOffset, maxOffset), Random.Range(-maxOffset, maxOffset));
        }
    }

    public IEnumerator AnimateStartToEnd(float duration)
    {
        float startTime = Time.time;
        while (progress < 1)
        {
            // Elapsed time uses scaled Time.time while the wait is in real seconds; SmoothStep
            // clamps at 1, which ends the loop once duration has passed.
            var t = (Time.time - startTime) / duration;
            progress = Mathf.SmoothStep(0, 1, t);
            yield return new WaitForSecondsRealtime(0.01f);
        }
    }

    private void OnValidate() {
        if (vertexCount < 1) vertexCount = 1;
    }

    private void OnEnable() {
        if (lineRenderer == null) lineRenderer = GetComponent<LineRenderer>();
    }
}
