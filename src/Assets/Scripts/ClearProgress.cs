/*
 * Sets the tier of every Unlockable in toBeCleared to -1 when ClearProgressNow is called.
 */
using UnityEngine;

public class ClearProgress : MonoBehaviour
{
    public Unlockable[] toBeCleared;

    public void ClearProgressNow()
    {
        foreach (Unlockable u in toBeCleared)
        {
            u.SetTier(-1);
        }
    }
}
