/*
 * Each frame places this object at parentTransform's position plus offset_initial, without real
 * parenting; it holds its last position while the target is missing or inactive.
 */
using UnityEngine;

public class FollowParent : MonoBehaviour
{
    public Transform parentTransform;
    public Vector3 offset_initial = Vector3.zero;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(parentTransform == null || !parentTransform.gameObject.activeInHierarchy) { return; }



        transform.position = parentTransform.position + offset_initial;
    }
}
