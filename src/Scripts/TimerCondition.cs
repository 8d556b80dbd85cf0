/*
 * A quest condition that counts down timeToComplete each frame and shows it. At zero it reports,
 * once, OnDone or OnFail based on whether the first sub-condition qualifies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerCondition : QuestCondition
{
    public float timeToComplete = 120;
    
    public Text TimeText;
    public List<QuestCondition> conditions = new List<QuestCondition>();

    public override bool Qualified => timeToComplete <= 0;

    private void Update()
    {
        timeToComplete -= Time.deltaTime;
        TimeText.text = timeToComplete.ToString("0.0") + " s";
        // With an empty conditions list no outcome ever fires. The timer keeps counting below
        // zero.
        if (Qualified && !done && conditions.Count > 0)
        {
            if (conditions[0].Qualified) OnDone.Invoke();
            else OnFail.Invoke();
            
            done = true;
        }
    }
}
