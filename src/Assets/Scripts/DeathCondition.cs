/*
 * Completes a quest condition once the monster spawned by the linked MonsterQuestSetup has lost
 * all its Killable parts. Update waits for the monster object and collects its Killables in one
 * frame. From later frames it checks whether every collected entry is gone, and it invokes OnDone
 * once, guarded by done.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathCondition : QuestCondition
{
    public string targetTag = "Player";
    public List<Killable> ThingsToDestroy = new List<Killable>();
    GameObject target;

    public MonsterQuestSetup setup;
    bool started;

    public override bool Qualified
    {
        get
        {
			if (target != null) 
			{
				// Find returns null when no entry is non-null, so the condition holds when the
				// list is empty or every Killable has been destroyed.
				if (ThingsToDestroy.Find (x => x != null) == null)
				{
					return true;
				}
			}
            return false;
        }
    }

    void Start()
    {
        if (setup==null)
        {
            // Without a setup the component disables itself, so Update never reads a missing
            // setup.
            enabled = false;
        }
    }

    void Update()
    {
        if (setup.monsterObject!=null && !started)
        {
            started = true;
            target = setup.monsterObject;
            var killables = target.GetComponentsInChildren<Killable>();
            foreach (Killable k in killables)
            {
                ThingsToDestroy.Add(k);
            }
            return;
        }
        if (Qualified && !done)
        {
            OnDone.Invoke();
            done = true;
        }
    }
}
