/*
 * Moves a keyboard selection over the ButtonScript children. The arrow keys step the index within
 * bounds, leaving the old button and entering the new one, and Space clicks the current button.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectionSystem : MonoBehaviour
{
    public List<ButtonScript> buttons = new List<ButtonScript>();
    public int buttonIndex;

    void Awake()
    {
        // Replaces any inspector list with the children found at wake; at least one must exist, or
        // the indexing in Update throws.
        buttons = new List<ButtonScript>(GetComponentsInChildren<ButtonScript>());
    }

    // without a mouse, the arrow keys move the selection and space clicks it
    void Update()
    {
        int next = buttonIndex;
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            // Clamped at both ends: Down on the last button and Up on the first leave next
            // unchanged, so nothing is called.
            next = Mathf.Min(buttonIndex + 1, buttons.Count - 1);
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            next = Mathf.Max(buttonIndex - 1, 0);
        }
        if (next != buttonIndex)
        {
            buttons[buttonIndex].LeaveButton();
            buttonIndex = next;
            buttons[buttonIndex].EnterButton();
            buttons[buttonIndex].SelectedButton();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // A Space press in the same frame as an arrow press clicks the newly selected button.
            buttons[buttonIndex].Clicked();
        }
    }
}
