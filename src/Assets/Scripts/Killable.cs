/*
 * Tracks an object's hit points. Damage lowers them and kills at zero or below, Heal raises them
 * up to maxHP, and Kill raises OnDeath once and then destroys the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class Killable : MonoBehaviour
{
    public int hp = 100;
    public int maxHP = 100;
    public bool dead;

    public UnityEvent OnDeath = new UnityEvent();

    // after Awake, where a DifficultyDynamicAdjuster may have raised maxHP
    void Start()
    {
        hp = maxHP;
    }

    public void Damage(int amount)
    {
        hp -= amount;
        if (hp <= 0)
        {
            Kill();
        }
    }

    public void Heal(int amount)
    {
        // Capped at maxHP; it does not revive a dead Killable.
        hp = Mathf.Min(hp + amount, maxHP);
    }

    public void Kill()
    {
        // The dead flag makes OnDeath fire only once, even if Kill or a lethal Damage is called
        // again before the destroy takes effect.
        if (dead)
        {
            return;
        }
        dead = true;
        hp = 0;
        OnDeath.Invoke();
        // Destroy is deferred to the end of the frame, so OnDeath listeners still see the object.
        Destroy(gameObject);
    }
}
