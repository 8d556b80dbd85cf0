/*
 * Each physics step, destroys its object once it is more than distanceLeftOfCam units left of the
 * main camera.
 */
using UnityEngine;

public class DestroyLeftOfScreen : MonoBehaviour
{
    public float distanceLeftOfCam = 60;

    private void FixedUpdate()
    {
        if (transform.position.x < Camera.main.transform.position.x - distanceLeftOfCam)
        {
            Destroy(gameObject);
        }
    }
}
