/*
 * Fires EventToTrigger when the player jumps, shoots or teleports, but only after ReadyUp. On the
 * app's first run one instance claims the static firstTimeStarter. Prompts marked
 * requireFirstTimeStarted deactivate whenever there is no starter. The double jump, shoot and
 * teleport prompts hook the matching control event only while that ability is still unavailable,
 * and deactivate once it is unlocked.
 */
using UnityEngine;
using UnityEngine.Events;

public class InvokeOnEventMobile : MonoBehaviour
{
    public bool OnJump;
    public bool doubleJump;
    public bool OnShoot1;
    public bool OnTeleport;
    public bool requireFirstTimeStarted;

    public UnityEvent EventToTrigger = new UnityEvent();

    public bool isReady;

    // the prompt that found the first start: the others of its scene start while it lives
    static InvokeOnEventMobile firstTimeStarter;

    private void Start()
    {
        // The saved flag flips on the first Start, so on that run only the prompt whose Start runs
        // first becomes the starter.
        if (PlayerPrefs.GetString("First Time","true") == "true")
        {
            firstTimeStarter = this;
            PlayerPrefs.SetString("First Time", "false");
        }
        // Unity's null check treats a destroyed starter as null, so after the scene is reloaded,
        // prompts that need the first start deactivate.
        bool firstTime = firstTimeStarter != null;

        if (!firstTime && requireFirstTimeStarted)
        {
            gameObject.SetActive(false);
            return;
        }

        // Each flag is checked separately, so a prompt with several flags set adds a listener for
        // each one.
        if (OnJump)
        {
            PlatformerCharacter2D.player.GetComponent<PlatformerControls>().OnJump.AddListener(TriggerEventToTrigger);
        }

        if (doubleJump)
        {
            // The prompt listens only while the ability is locked; once it is unlocked, the prompt
            // deactivates and skips the remaining checks.
            if (!UnlockManager.instance.IsAbilityAvailable(UnlockManager.instance.doubleJump))
            {
                PlatformerCharacter2D.player.GetComponent<PlatformerControls>().OnJump.AddListener(TriggerEventToTrigger);
            }
            else
            {
                gameObject.SetActive(false);
                return;
            }
        }

        if (OnShoot1)
        {
            if (!UnlockManager.instance.IsAbilityAvailable(UnlockManager.instance.firstSpell))
            {
                PlatformerCharacter2D.player.GetComponent<PlatformerControls>().OnShoot1.AddListener(TriggerEventToTrigger);
            }
            else
            {
                gameObject.SetActive(false);
                return;
            }
        }

        if (OnTeleport)
        {
            if (!UnlockManager.instance.IsAbilityAvailable(UnlockManager.instance.teleport))
            {
                PlatformerCharacter2D.player.GetComponent<PlatformerControls>().OnTeleport.AddListener(TriggerEventToTrigger);
            }
            else
            {
                gameObject.SetActive(false);
                return;
            }
        }
        
    }

    public void ReadyUp()
    {
        isReady = true;
    }

    public void TriggerEventToTrigger()
    {

        // Control events that arrive before ReadyUp are dropped, not queued.
        if (isReady)
        {
            if (EventToTrigger != null)
            {
                EventToTrigger.Invoke();
            }
        }
    }
}
