using UnityEngine;

public class MobileOptimization : MonoBehaviour
{
    void Awake()
    {
        // Request 60 frames per second instead of the lower mobile default.
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
