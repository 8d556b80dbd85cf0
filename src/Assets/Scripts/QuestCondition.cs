/*
 * The base for quest goals: each subclass says whether its goal is Qualified, and listeners hear
 * OnDone or OnFail.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class QuestCondition : MonoBehaviour
{
    public UnityEvent OnDone = new UnityEvent();
    public UnityEvent OnFail = new UnityEvent();
    public bool done;

    public abstract bool Qualified { get; }
}
