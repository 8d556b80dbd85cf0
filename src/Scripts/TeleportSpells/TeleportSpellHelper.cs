/*
 * Plays a short dash teleport for the player: CastSpell restarts the juicyDash coroutine, which
 * flashes a charge effect at the caster, moves the caster to the spot chosen by
 * findEmptyLandingPosition, then grows and fades an arrival effect there. Start caches both
 * effects' colours and scales and hides them, so each cast can restore and tween from the same
 * values. The caster and its capsule collider are looked up on the first cast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportSpellHelper : MonoBehaviour {
    public SpriteRenderer flashBefore;
    public SpriteRenderer flashAfter;
    public LayerMask dashThroughLayers = 0;
    public float range = 10f;
    public float spriteOffsetX;
    public float spriteOffsetY;
    public float maxUphillAngle = 30f;

    [Header("Effect animation timings")]
    public float chargeTweenInTime = 0.2f;
    public float chargeTweenOutTime = 0.4f;
    public float arriveTweenInTime = 0.2f;
    public float arriveTweenOutTime = 0.5f;

    private PlatformerCharacter2D caster;
    private CapsuleCollider2D casterCollider;

    private Color flashBeforeColor;
    private Color flashAfterColor;
    private Vector3 flashBeforeScale;
    private Vector3 flashAfterScale;


    /// <summary>
    /// Set in Start, so it points at whichever helper started last.
    /// </summary>
    public static TeleportSpellHelper instance;

    void Start() {
        instance = this;
        flashBeforeColor = flashBefore.material.color;
        flashAfterColor = flashAfter.material.GetColor("_TintColor");
        flashBeforeScale = flashBefore.transform.localScale;
        flashAfterScale = flashAfter.transform.localScale;

        flashBefore.material.color = new Color(0, 0, 0, 0);
        flashAfter.material.color = new Color(0, 0, 0, 0);
        
        flashBefore.transform.localScale = Vector3.zero;
        flashAfter.transform.localScale = Vector3.zero;
    }

    public void CastSpell() {
        if (!caster) {
            caster = PlatformerCharacter2D.player;
            casterCollider = caster.GetComponentInChildren<CapsuleCollider2D>();
        }

        // A recast cancels a dash still in progress; its tweens are stopped at the start of the
        // new one.
        StopAllCoroutines();
        StartCoroutine(juicyDash());
    }

    IEnumerator juicyDash() {
        iTween.Stop(flashBefore.gameObject);
        iTween.Stop(flashAfter.gameObject);

        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource) {
            audioSource.pitch = Random.Range(0.9f, 1.5f);
            audioSource.Play();
        }

        flashBefore.transform.position = casterCollider.bounds.center;

        flashBefore.material.color = flashBeforeColor;
        flashBefore.transform.localScale = flashBeforeScale;
        iTween.FadeFrom(flashBefore.gameObject, 0, chargeTweenInTime);
        iTween.ScaleFrom(flashBefore.gameObject, Vector3.zero, chargeTweenInTime);
        yield return new WaitForSeconds(chargeTweenInTime);
        
        // The landing spot is picked only after the charge-in wait, so it uses where the caster is
        // at that moment.
        Vector2 landingPosition = findEmptyLandingPosition();
        // manual teleport instead of using teleport rigid body "nearest root" logic
        caster.transform.position = landingPosition;
        // The Rigidbody2D position is set as well as the transform, so the physics body moves with
        // it.
        caster.GetComponent<Rigidbody2D>().position = landingPosition;

        iTween.FadeTo(flashBefore.gameObject, 0, chargeTweenOutTime);
        iTween.ScaleTo(flashBefore.gameObject, Vector3.zero, chargeTweenOutTime);
        // effect at the other location
        flashAfter.transform.localScale = flashAfterScale;
        flashAfter.material.color = flashAfterColor;
        flashAfter.transform.position = casterCollider.bounds.center;
        iTween.ScaleFrom(flashAfter.gameObject, Vector3.zero, arriveTweenInTime);
        yield return new WaitForSeconds(arriveTweenInTime);

        iTween.FadeTo(flashAfter.gameObject, 0, arriveTweenOutTime);
        iTween.ScaleTo(flashAfter.gameObject, Vector3.zero, arriveTweenOutTime);
        yield return new WaitForSeconds(arriveTweenOutTime);
    }
    
    // mainly finds the closest available position
    // if the angle to the surface is too steep, goes till the maxAngle to make sure a fair max range is achieved
    Vector2 findEmptyLandingPosition() {
        // dashThroughFilter ignores the dashThroughLayers and triggers; dashBlockFilter keeps
        // every layer but still ignores triggers.
        ContactFilter2D dashThroughFilter = new ContactFilter2D();
        dashThroughFilter.layerMask = ~dashThroughLayers; // ~ inverse the mask to collider with all but specified
        dashThroughFilter.useLayerMask = true;
        dashThroughFilter.useTriggers = false;
        
        ContactFilter2D dashBlockFilter = new ContactFilter2D();
        dashBlockFilter.useTriggers = false;
        
        Vector2 endPosition = caster.transform.position;
        // Starts at -1 so the first blocked cast is always recorded; later casts replace it only
        // if they reach at least as far, so the farthest reachable hit wins.
        float lowestDistanceToHit = -1;
        
        // Sweeps from level ground up to maxUphillAngle in 5 degree steps, working in radians; the
        // first direction that allows the full range ends the search.
        for (float angle = 0; angle <= maxUphillAngle * Mathf.Deg2Rad; angle += 5 * Mathf.Deg2Rad) {
            Vector3 direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            // Mirrors the direction to the left when the caster faces left.
            if (caster.facingDirection.x < 0) {
                direction.x *= -1;
            }
            
            // With pass-through layers set, a direction counts as clear if the capsule meets
            // nothing else over the full range and, at the end point, overlaps nothing on any
            // layer.
            if (dashThroughLayers != 0) {
                RaycastHit2D[] filterCastResults = new RaycastHit2D[1];
                if (casterCollider.Cast(direction, dashThroughFilter, filterCastResults, range) == 0) {
                    Collider2D[] capsuleOverlapResults = new Collider2D[1];
                    if (Physics2D.OverlapCapsule(casterCollider.bounds.center + direction * range, casterCollider.size, casterCollider.direction,
                        casterCollider.transform.rotation.eulerAngles.z, dashBlockFilter, capsuleOverlapResults) == 0) {
                            endPosition = caster.transform.position + direction * range;
                            break;
                    }
                }
            }
            
            RaycastHit2D[] castResults = new RaycastHit2D[1];
            if (casterCollider.Cast(direction, dashBlockFilter, castResults, range) == 0) {
                endPosition = caster.transform.position + direction * range;
                break;
            }
            
            // Example: with range 10, hits at 4 then 6 units lead to landing 6 units out along the
            // second direction.
            if (castResults[0].distance >= lowestDistanceToHit) {
                lowestDistanceToHit = castResults[0].distance;
                endPosition = caster.transform.position + direction * castResults[0].distance;
            }
        }
        
        return endPosition;
    }
}
