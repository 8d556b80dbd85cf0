/*
 * Turns input actions into character moves and spell casts, and raises an event only when the move
 * or cast actually happened. Jump goes to PlatformerCharacter2D; CastSpell goes to
 * SpellCollection, with spell 0 raising OnTeleport and any other spell raising OnShoot1.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlatformerControls : MonoBehaviour
{
    public GameObject[] orbs;

    public UnityEvent OnJump = new UnityEvent();
    public UnityEvent OnShoot1 = new UnityEvent();
    public UnityEvent OnTeleport = new UnityEvent();

    private PlatformerCharacter2D character;

    void Awake()
    {
        character = GetComponent<PlatformerCharacter2D>();
    }

    public void Jump()
    {
        if (character.Jump())
        {
            OnJump.Invoke();
        }
    }

    // Spell 0 is teleport, the others are shots.
    public void CastSpell(int i)
    {
        // A cast that Spell refuses, such as one still on cooldown, raises no event.
        if (!SpellCollection.instance.GetSpell(i).Cast())
        {
            return;
        }
        if (i == 0)
        {
            OnTeleport.Invoke();
        }
        else
        {
            OnShoot1.Invoke();
        }
    }
}
