/*
 * Makes a button react to the mouse: entering, leaving and clicking each fire their UnityEvent and
 * tween the scale to 0.3, 0.15 or 0.1 over 0.25 s. A SelectionSystem on a parent supplies the
 * button list; hovering stores this button's index there and sends every other button its leave
 * behaviour.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonScript : MonoBehaviour
{

    public UnityEvent onEnterEvent;
    public UnityEvent onExitEvent;
    public UnityEvent onClickEvent;

    SelectionSystem selector;
    public bool selected = false;
    // Start is called before the first frame update
    void Start()
    {
        // The mouse handlers dereference selector, so a SelectionSystem must exist on this object
        // or a parent.
        selector = GetComponentInParent<SelectionSystem>();
    }

    private void OnMouseEnter()
    {
        EnterButton();
        // IndexOf gives -1 when this button is not in the list.
        selector.buttonIndex = selector.buttons.IndexOf(this);
    }

    private void OnMouseOver()
    {

        SelectedButton();

    }

    private void OnMouseExit()
    {

        LeaveButton();

    }

    private void OnMouseUpAsButton()
    {
        Clicked();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void EnterButton()
    {
        onEnterEvent.Invoke();
        iTween.ScaleTo(gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.25f);
    }

    public void LeaveButton()
    {

        onExitEvent.Invoke();
        iTween.ScaleTo(gameObject, new Vector3(0.15f, 0.15f, 0.15f), 0.25f);

    }

    public void Clicked()
    {

        onClickEvent.Invoke();
        iTween.ScaleTo(gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.25f);

    }

    public void SelectedButton()
    {

        // OnMouseOver runs every frame while hovered, so the other buttons' onExitEvent fires
        // repeatedly, not once.
        foreach (ButtonScript b in selector.buttons)
        {
            if (b != this)
            {

                b.LeaveButton();


            }
        }

        // The random punch starts only while no iTween component is on the object, so it does not
        // stack with a running tween.
        if (!GetComponent<iTween>())
        {
            iTween.PunchPosition(gameObject, new Vector3(Random.Range(-.5f, .5f), Random.Range(-.1f, .1f), 0), Random.Range(1f, 2.5f));
        }
    }
}
