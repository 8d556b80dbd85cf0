using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds a spell, a modifier and a detail string. It has no behaviour of its own.
/// </summary>
public class ItemSocket : MonoBehaviour {
    public string detail;

    public Spell spell;
    public SpellModifier modifier;
    
    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
            
    }
}
