using System.Collections.Generic;
using UnityEngine;

public class SpellCollection : MonoBehaviour
{
    public static SpellCollection instance;

    // Its child Spells in order: 0 is teleport, 1/2/3 the shooting tiers.
    public List<Spell> spells = new List<Spell>();

    void Awake()
    {
        instance = this;
        spells = new List<Spell>(GetComponentsInChildren<Spell>());
    }

    public Spell GetSpell(int i)
    {
        return spells[i];
    }
}
