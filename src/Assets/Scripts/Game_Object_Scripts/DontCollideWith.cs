/*
 * In Awake, turns off physics collisions between every 2D collider under this object and every 2D
 * collider under other, which must already be assigned.
 */
using UnityEngine;

public class DontCollideWith : MonoBehaviour
{
    public Transform other;

    private void Awake()
    {
        var myColliders = GetComponentsInChildren<Collider2D>();
        
        foreach(var col in myColliders)
        {
            foreach(var otherCol in other.GetComponentsInChildren<Collider2D>())
            {

                Physics2D.IgnoreCollision(col, otherCol);

            }
        }

    }
}
