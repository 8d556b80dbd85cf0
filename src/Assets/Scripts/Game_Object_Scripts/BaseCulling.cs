/*
 * Base for distance culling: every 8 or 9 physics steps it asks the subclass for a distance, marks
 * itself culled beyond CULLING_RANGE and calls SetCulledMode only when that state flips. No check
 * runs while there is no player.
 */
using UnityEngine;

public abstract class BaseCulling : MonoBehaviour
{
    public float CULLING_RANGE = 30;

    int nextCheckCountdown;

    public bool culled { get; private set; }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// Subclasses overriding this must call the base, or culling stops updating.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        nextCheckCountdown--;
        if(nextCheckCountdown <= 0)
        {
            updateCulling();
        }
    }

    private void updateCulling()
    {
        // The int overload excludes its maximum, so this gives 8 or 9.
        nextCheckCountdown = Random.Range(8, 10);
        if(PlatformerCharacter2D.player != null)
        {
            var oldCullingValue = culled;

            var distance = getCurrentDistance();
            culled = distance > CULLING_RANGE;

            if(oldCullingValue != culled)
            {
                SetCulledMode(culled);
            }
        }
    }

    public abstract float getCurrentDistance();

    public abstract void SetCulledMode(bool culled);
}
