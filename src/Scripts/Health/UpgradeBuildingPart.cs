/*
 * Runs one buyable part: each frame its buy button is enabled only while the part is unbought and
 * its requirement is absent or bought, and buying swaps which object groups are active. Start
 * hooks the button to OnClickBuy and applies the current state, so the unbought side shows unless
 * SetBought ran earlier.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBuildingPart : MonoBehaviour {
    
    public bool bought { get; private set; }
    
    public UpgradeBuildingPart requirement;
    public Button buyButton;
    
    public GameObject[] showIfBought;
    public GameObject[] showIfNotBought;

    // Start is called before the first frame update
    void Start() {
        buyButton.onClick.AddListener(OnClickBuy);
        
        SetBought(bought);
    }

    // Update is called once per frame
    void Update() {
        bool requirementMet = requirement == null || requirement.bought;
        buyButton.interactable = requirementMet && !bought;
    }
    
    public void OnClickBuy() {
        SetBought(true);
    }
    
    public void SetBought(bool bought) {
        this.bought = bought;
        foreach (GameObject obj in showIfNotBought) {
            obj.SetActive(!bought);
        }
        foreach (GameObject obj in showIfBought) {
            obj.SetActive(bought);
        }
    }
}
