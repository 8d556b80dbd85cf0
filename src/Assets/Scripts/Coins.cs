using UnityEngine;
using UnityEngine.UI;

public class Coins : MonoBehaviour
{
    public int sum = 0;
    public int tmpSum = 0;
    public float existance = 0.5f;
    int lerpInt;
    PlayerInventory m_inventory;

    float m_timestamp;
    bool m_looted;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetMoney(int amount)
    {
        SetTextStringValue(amount);

        sum = amount;
        tmpSum = amount;

    }

    public void TakeMoney(PlayerInventory inventory)
    {
        // The guard credits the money once, even if TakeMoney is called again during the 0.5 s
        // before destroy.
        if (m_looted) return;
        m_looted = true;
        this.m_inventory = inventory;

        //this library's ValueTo function sets up a "timer" to call our update event. That way, we'll only have to call SetTextStringValue from it
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0, "from", sum, "to", 0, "time", 0.5f, "onUpdate", "SetTextStringValue", "easeType", iTween.EaseType.easeInCirc));

        Debug.Log("Take coins: " + sum);
        // The full sum is credited at once. The count-down label is only visual.
        this.m_inventory.AddMoney(sum);

        m_timestamp = Time.time;

        // Kinematic, so gravity and collisions don't fight MoveTo.
        gameObject.GetComponent<Rigidbody2D>().isKinematic = true;

        iTween.MoveTo(gameObject, PlatformerCharacter2D.player.transform.position, 0.2f);

        // The 0.5 s delay matches the 0.5 s count-down tween.
        Destroy(gameObject, 0.5f);
    }

    /// <summary>
    /// iTween calls this by name through "onUpdate", so renaming it breaks the tween.
    /// </summary>
    public void SetTextStringValue(int value)
    {
        GetComponentInChildren<Text>().text = value.ToString();
    }
}
