/*
 * Drives a UI bar: assigning barValue clamps it to 0..maxValue, sets the Image fill and the
 * "value/max" text, and for a player toggles three orbs on a PlatformerControls found on this same
 * object, chosen by fill thresholds. Awake passes startValue through the setter and then forces
 * the fill to 1, so the first fill shown ignores startValue until the next assignment.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{
    public float startRange;

    public float endRange = 1f;

    public float startValue;

    public float maxValue = 100f;

    public ParticleSystem bloodSystem;

    public Image filling;

    public Text barNumberText;

    public bool isPlayer = true;
    float charge = 0f;

    public bool playOnAnyChange = false;

    float _barValue;
    public float barValue
    {
        get { return _barValue; }
        set
        {
            // charge holds the unclamped change from the previous value, taken before clamping; a
            // rise of 1 or more resets it to zero.
            charge = value - _barValue;
            _barValue = Mathf.Clamp(value, 0, maxValue);
            if (charge >= 1f)
            {
                charge = 0f;
            }
            // The fill runs from endRange at zero to startRange at maxValue; with the defaults 0
            // and 1, a value of 25 of 100 gives Lerp(1, 0, 0.25) = 0.75.
            filling.fillAmount = Mathf.Lerp(endRange, startRange, _barValue / maxValue);
            barNumberText.text = _barValue + "/" + maxValue;
            if (isPlayer)
            {
                // Thresholds nest: below 0.7 hides orb 0, below 0.35 also hides orb 1, and exactly
                // 0 hides orb 2; a fill of 0.5 hides orb 0, shows orb 1 and leaves orb 2
                // untouched.
                if (filling.fillAmount < 0.7)
                {
                    GetComponent<PlatformerControls>().orbs[0].gameObject.SetActive(false);
                    if (filling.fillAmount < 0.35)
                    {
                        GetComponent<PlatformerControls>().orbs[1].gameObject.SetActive(false);
                        if (filling.fillAmount == 0)
                        {
                            GetComponent<PlatformerControls>().orbs[2].gameObject.SetActive(false);
                        }
                        else
                        {
                            GetComponent<PlatformerControls>().orbs[2].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        GetComponent<PlatformerControls>().orbs[1].gameObject.SetActive(true);
                    }
                }
                else
                {
                    GetComponent<PlatformerControls>().orbs[0].gameObject.SetActive(true);
                }
            }
        }

    }
    
    void Awake()
    {
        barValue = startValue;
        // Overrides the fill set by the setter above.
        filling.fillAmount = 1;
    }

    // Update is called once per frame
    void Update()
    {
   
    }

    
}
