using UnityEngine;

public class InterpolatePosition : MonoBehaviour {
    
    [Range(0, 1)]
    public float factor;
    public Transform start, middle, end;
    // Start is called before the first frame update
    void Start() {
        
    }
    
    // Update is called once per frame
    void Update() {
        Vector3 startPos = start.position;
        Vector3 endPos = end.position;
        
        // generate control point from the 3 points so the curve passes through the middle point
        Vector3 controlPos = 2 * middle.position - 0.5f*(startPos + endPos);
        
        // Quadratic Bezier built from nested lerps. At factor 0.5 it gives 0.25·start +
        // 0.5·control + 0.25·end, which equals middle.
        transform.position = Vector3.Lerp(Vector3.Lerp(startPos, controlPos, factor), Vector3.Lerp(controlPos, endPos, factor), factor);
    }
}
