/*
 * Tells, through the static IsLootButtonPressed, whether the loot key E is held down.
 */
using UnityEngine;

public class PlayerInteractWithItems : MonoBehaviour
{
    public const KeyCode lootKey = KeyCode.E;

    public static bool IsLootButtonPressed
    {
        get { return Input.GetKey(lootKey); }
    }
}
