using System.Collections.Generic;
using UnityEngine;

public class SelectionSystem : MonoBehaviour
{
    public List<ButtonScript> buttons = new List<ButtonScript>();
    public int buttonIndex;

    void Awake()
    {
        buttons = new List<ButtonScript>(GetComponentsInChildren<ButtonScript>());
    }
}
