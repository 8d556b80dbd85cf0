/*
 * Shows the xbox or the playstation button sprite according to the "gamepadType" player
 * preference, defaulting to xbox. Shift+F1 and Shift+F2 store the choice and refresh both sprites
 * at once; the preference persists between sessions through PlayerPrefs.
 */
using UnityEngine;

public class InputButtonSprite : MonoBehaviour
{
    public SpriteRenderer xboxSprite;
    public SpriteRenderer playstationSprite;

    void Awake()
    {
        updateSprite();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F1) && Input.GetKey(KeyCode.LeftShift))
        {
            PlayerPrefs.SetString("gamepadType", "xbox");
            updateSprite();
        }

        if (Input.GetKeyDown(KeyCode.F2) && Input.GetKey(KeyCode.LeftShift))
        {
            PlayerPrefs.SetString("gamepadType", "playstation");
            updateSprite();
        }
    }

    void updateSprite()
    {
        string gamepadType = PlayerPrefs.GetString("gamepadType", "xbox");

        // Any stored value other than the two names hides both sprites.
        xboxSprite.enabled = gamepadType == "xbox";
        playstationSprite.enabled = gamepadType == "playstation";
    }
}
