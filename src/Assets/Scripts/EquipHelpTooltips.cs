/*
 * Each frame shows one of two tooltip objects according to the static
 * PlayerInteractWithItems.IsLootButtonPressed, keeping exactly one of them active.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipHelpTooltips : MonoBehaviour
{
    public GameObject lootButtonPressed;
    public GameObject lootButtonNotPressed;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var lootPressed = PlayerInteractWithItems.IsLootButtonPressed;

        lootButtonNotPressed.SetActive(!lootPressed);
        lootButtonPressed.SetActive(lootPressed);
    }
}
