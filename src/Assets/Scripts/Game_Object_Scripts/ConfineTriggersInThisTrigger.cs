/*
 * When a listed collider leaves this trigger it is moved up to 25 units toward this object's
 * position, landing on the centre if it is within 25 units.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfineTriggersInThisTrigger : MonoBehaviour
{
    public List<Collider2D> toLockIn = new List<Collider2D>();
    void OnTriggerExit2D(Collider2D collision)
    {
        if (toLockIn.Contains(collision))
        {
            collision.transform.position = Vector2.MoveTowards(collision.transform.position, transform.position, 25);
        }
    }
}
