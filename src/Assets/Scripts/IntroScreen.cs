/*
 * Shows the intro overlay only on the first load of the scene in a session, because the static
 * flag survives scene reloads and later loads hide the overlay in Awake. While paused, the death
 * wall is off, the mobile controls are disabled and the player's speed is 0. A tap resumes play
 * and logs analytics events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;

public class IntroScreen : MonoBehaviour {


    static bool isFirstStart = true;

    public GameObject deathwall;
    public ShaderSlider animation;

    // Use this for initialization
    void Awake ()
    {
        if (!isFirstStart)
        {
            animation.sliderShader = 1;
            animation.Transition(false);
            gameObject.SetActive(false);
            AnalyticsEvent.GameStart();
            return;
        }

    }
    private void Start()
    {
        if (isFirstStart)
        {
            isFirstStart = false;
            setPaused(true);
        }
        // Reached only on the first start, because later loads deactivate this object in Awake,
        // and a deactivated object does not run Start.
        animation.sliderShader = 1;

    }

    public void OnScreenTapped()
    {
        this.gameObject.SetActive(false);
        animation.Transition(false);
        setPaused(false);
        AnalyticsEvent.GameStart();

        AnalyticsEvent.FirstInteraction();
    }
    void setPaused(bool paused)
    {
        deathwall.SetActive(!paused);

        var c = PlatformerCharacter2D.player.GetComponent<MobileRunnerControls>();
        if (c)
        {
            c.enabled = !paused;
            if (paused)
            {
                PlatformerCharacter2D.player.m_MaxSpeed = 0;
            }
        }
    }
}
