using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EyeMovement : MonoBehaviour
{
    public GameObject iris;

    public GameObject eyeball;

    private GameObject _focusedTarget;
    /// <summary>
    /// Setting a different target zeroes lookTimer so the eye re-aims on the next Update;
    /// reassigning the same target leaves the timer alone.
    /// </summary>
    public GameObject focusedTarget
    {
        get
        {
            return _focusedTarget;
        }
        set
        {
            if(_focusedTarget != value)
            {
                lookTimer = 0;
            }
            _focusedTarget = value;
        }
    }

    /// <summary>
    /// Intervals are in seconds; radii are in eyeball-scaled units, multiplied by the eyeball's
    /// smaller world-scale axis in scaledRadius.
    /// </summary>
    [System.Serializable]
    public struct EyeMovementPattern
    {
        [Header("Time between eye movements")]
        public float intervalMin;
        public float intervalMax;

        [Header("Offset from center of eye")]
        public float radiusMin;
        public float radiusMax;

        [Header("Smoothed eye movements, e.g. 0.04")]
        [Tooltip("Time for the iris movement when looking at a new direction around")]
        public float lerpDuration;
    }

    public bool getTargetFromMind = true;

    public EyeMovementPattern idlePattern;
    public EyeMovementPattern focusedPattern;

    public float focusedIrisScaleMultiplier = 1;


    /// <summary>
    /// Stored at Start so each move keeps the iris at its original depth.
    /// </summary>
    private float irisZ;

    private float lookTimer;

    MonsterMind monsterMind;

    Coroutine moveIrisCoroutine;

    Vector3 originalIrisScale;

    void Start()
    {
        irisZ = iris.transform.position.z;
        originalIrisScale = iris.transform.localScale;

        monsterMind = GetComponentInParent<MonsterMind>();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer is checked before the target is pulled from the mind, so a new target is aimed
        // at on the following frame.
        lookTimer -= Time.deltaTime;
        if (lookTimer <= 0)
        {
            if(focusedTarget == null)
            {
                updateLook(idlePattern);
            }else
            {
                updateLook(focusedPattern);
            }
        }
        if (monsterMind != null && getTargetFromMind && monsterMind.currentTarget != focusedTarget)
        {
            focusedTarget = monsterMind.currentTarget;
        }
    }

    float wobbleTime = 0;

    private void FixedUpdate()
    {
        var idealScale = originalIrisScale;
        if (focusedTarget != null)
        {
            idealScale *= focusedIrisScaleMultiplier;
        }

        // The x phase advances at a random rate each step (Time.deltaTime here is the fixed step),
        // which makes the x wobble irregular.
        wobbleTime += Time.deltaTime * Random.Range(0.2f, 2f) * 16f;

        idealScale.x *= (1 + Mathf.Sin(wobbleTime) * 0.06f);
        // y wobbles at a steady 10.1 radians per second; both axes vary by at most ±6%.
        idealScale.y *= (1 + Mathf.Sin(Time.time * 10.1f) * 0.06f);

        // A factor of 0.98 moves the scale almost fully to the ideal each step.
        iris.transform.localScale = Vector3.Lerp(iris.transform.localScale, idealScale, 0.98f);
    }

    void updateLook(EyeMovementPattern pattern)
    {
        Vector2 direction;
        if (focusedTarget != null)
        {
            // Assigning the Vector3 difference to a Vector2 drops z, so aiming happens in the x/y
            // plane only.
            direction = (focusedTarget.transform.position - eyeball.transform.position);
            direction.Normalize();
        }
        else
        {
            //random direction
            var angle = Random.Range(0, Mathf.PI * 2);
            direction.x = Mathf.Cos(angle);
            direction.y = Mathf.Sin(angle);
        }

        var lookDistanceFromCenter = Random.Range(pattern.radiusMin, pattern.radiusMax);
        // With radius 0.3 and an eyeball world scale of (2, 1.5), the offset is 0.3 × 1.5 = 0.45
        // units.
        Vector3 toWorldPosition = eyeball.transform.position + (Vector3)(direction * scaledRadius(lookDistanceFromCenter));
        toWorldPosition.z = irisZ;

        if (moveIrisCoroutine != null)
        {
            StopCoroutine(moveIrisCoroutine);
        }

        // Durations of 0.0001 s or less skip the coroutine and place the iris directly.
        if (pattern.lerpDuration > 0.0001f)
        {
            // Converting to the parent's local space lets the smooth move follow the eye if it
            // moves during the lerp.
            Vector3 toLocalPosition = iris.transform.parent.InverseTransformPoint(toWorldPosition);

            moveIrisCoroutine = StartCoroutine(moveIrisSmooth(toLocalPosition, pattern.lerpDuration));
        }
        else
        {
            iris.transform.position = toWorldPosition;
        }

        lookTimer = Random.Range(pattern.intervalMin, pattern.intervalMax);
    }

    IEnumerator moveIrisSmooth(Vector3 toLocalPosition, float time)
    {
        var fromPosition = iris.transform.localPosition;

        float timeElapsed = 0;

        while (timeElapsed < time)
        {
            timeElapsed += Time.deltaTime;
            // timeElapsed / time can pass 1 on the last frame; Lerp clamps it, and the line after
            // the loop sets the exact end point.
            iris.transform.localPosition = Vector3.Lerp(fromPosition, toLocalPosition, timeElapsed / time);
            yield return new WaitForEndOfFrame();
        }
        
        iris.transform.localPosition = toLocalPosition;
    }

    float scaledRadius(float radius)
    {
        // Takes the smaller of x and y so the iris stays inside a non-uniformly scaled eyeball.
        var scale = Mathf.Min(eyeball.transform.lossyScale.x, eyeball.transform.lossyScale.y); // using lossyscale here since eyeball can't have localscale
        return radius * scale;
    }

    /// <summary>
    /// Grey shows the largest idle reach and magenta the largest focused reach, both scaled like
    /// the real offsets.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;
        Gizmos.DrawWireSphere(eyeball.transform.position, scaledRadius(idlePattern.radiusMax));

        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(eyeball.transform.position, scaledRadius(focusedPattern.radiusMax));
    }
}
