using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs an Image on the same object. Start sets the fill to full.
/// </summary>
public class SpellUILinkCooldown : MonoBehaviour {
    public Spell spellOnIcon;
    
    Image image;
    // Start is called before the first frame update
    void Start() {
        image = GetComponent<Image>();
        image.fillAmount = 1;
    }

    // Update is called once per frame
    void Update() {
        image.fillAmount = spellOnIcon.inverseLinearTimeCooldown;
    }
}
