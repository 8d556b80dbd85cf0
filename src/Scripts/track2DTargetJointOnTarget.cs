using UnityEngine;

public class track2DTargetJointOnTarget : MonoBehaviour {
    public GameObject objectToTrack;
    
    private TargetJoint2D tg2D;
    
    // Start is called before the first frame update
    void Start() {
        tg2D = GetComponent<TargetJoint2D>();
    }

    // Update is called once per frame
    void Update() {
        // Refreshed every frame so the joint follows a moving object. Needs a TargetJoint2D on
        // this object.
        tg2D.target = objectToTrack.transform.position;
    }
}
