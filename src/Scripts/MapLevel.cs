using UnityEngine;

/// <summary>
/// Only holds a sprite; Start and Update are empty.
/// </summary>
public class MapLevel : MonoBehaviour {
    public Sprite sprite;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
