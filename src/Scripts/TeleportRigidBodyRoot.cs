using UnityEngine;

public class TeleportRigidBodyRoot : MonoBehaviour {

    public GameObject TeleportationEndStation;

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Moves the first Rigidbody2D found under the entering collider's root object, not necessarily
    /// the collider's own body.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision) {
        Teleport(collision.transform.root.GetComponentInChildren<Rigidbody2D>());
    }

    public void Teleport(Rigidbody2D rootToMove) {
        rootToMove.position = TeleportationEndStation.transform.position;
        // Zeroed velocity so the body does not carry its momentum out of the end station.
        rootToMove.velocity = Vector3.zero;
    }
}
