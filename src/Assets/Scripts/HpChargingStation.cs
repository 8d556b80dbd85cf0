/*
 * Moves charge from this object's Bar into a Bar found under the parent of any collider staying in
 * its trigger, one unit per stay callback while the target is at least 1 below its max. Once this
 * bar is exactly 0, the animator and this component are switched off.
 */
using UnityEngine;

public class HpChargingStation : MonoBehaviour
{
    public Bar TargetPlayer;
    Bar ThisBar;
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        ThisBar = GetComponent<Bar>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerStay2D(Collider2D collision)
    {

        if (collision.transform.parent && collision.transform.parent.gameObject.GetComponentInChildren<Bar>() && ThisBar.barValue > 0)
        {
            TargetPlayer = collision.transform.parent.gameObject.GetComponentInChildren<Bar>();
            // With max 100, a value of 99.5 fails this test; a value of 99 passes and rises to
            // 100.
            if (TargetPlayer.barValue <= TargetPlayer.maxValue - 1)
            {
                TargetPlayer.barValue += 1;
                ThisBar.barValue -= 1;
            }

            // Bar clamps at 0, so draining in whole units from a whole-number value lands exactly
            // on 0.
            if (ThisBar.barValue == 0)
            {
                anim.enabled = false;
                enabled = false;
            }
        }


    }
}
