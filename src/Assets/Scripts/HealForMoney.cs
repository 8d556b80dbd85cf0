/*
 * While the Player-tagged object is inside this trigger, trades 1 money for 1 HP every 0.1 s as
 * long as money remains and HP is below max. Start finds the player, its PlayerInventory and its
 * Killable, then starts the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealForMoney : MonoBehaviour
{
    public GameObject player;
    public Killable playerHealth;
    public PlayerInventory playerInventory;
    public bool playerIsInside = false;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        playerInventory = player.GetComponent<PlayerInventory>();
        playerHealth = player.GetComponent<Killable>();

        StartCoroutine(HealingLoop());
    }

    IEnumerator HealingLoop()
    {
        // Disabling the component ends the loop at its next check, and re-enabling does not
        // restart it, since Start runs only once.
        while (enabled)
        { 
            if(playerIsInside && playerInventory.Money > 0 && playerHealth.maxHP > playerHealth.hp)
            {
                playerHealth.Heal(1);
                playerInventory.Money -= 1;
            }

            // At 0.1 s per pass this heals up to 10 HP per second at a cost of 10 money.
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void HealCharacter()
    {
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            playerIsInside = true;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerIsInside = false;
        }
    }
}
