/*
 * Fires the enter and exit UnityEvents when 2D colliders enter or leave this trigger, optionally
 * only for one object name and/or tag. With triggerOnce each event fires at most once, tracked
 * separately. The public Invoke methods fire the events under the same rule, the exit one only
 * after an enter has fired.
 */
using UnityEngine;
using UnityEngine.Events;

public class InvokeEventOnEnter : MonoBehaviour {

    public UnityEvent enter;
    public UnityEvent exit;

    public bool checkforname;
    public string nameOf = "";

    public bool checkforTag;

    public string tagName = "";

    public bool triggerOnce; 

    bool hasTriggeredEnter = false;

    bool hasTriggeredExit = false;

    void OnTriggerEnter2D(Collider2D collision) {
        // With both checks on, a collider must match the name and the tag.
        if ((checkforname && nameOf != collision.name) || (checkforTag && collision.tag != tagName))
        {
            return;
        }

        if (hasTriggeredEnter && triggerOnce) { return; }

        enter.Invoke();
        hasTriggeredEnter = true;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if ((checkforname && nameOf != collision.name) || (checkforTag && collision.tag != tagName))
        {
            return;
        }

        if (hasTriggeredExit && triggerOnce) { return; }

        exit.Invoke();
        hasTriggeredExit = true;
    }

    public void InvokeEnterEvent()
    {
        if (hasTriggeredEnter && triggerOnce) { return; }

        enter.Invoke();
        hasTriggeredEnter = true;
    }

    public void InvokeExitEvent()
    {
        // && binds tighter than ||, so this returns when exit already fired under triggerOnce or
        // when no enter has fired yet.
        if (hasTriggeredExit && triggerOnce || !hasTriggeredEnter) { return; }

        exit.Invoke();
        hasTriggeredExit = true;
    }
}
