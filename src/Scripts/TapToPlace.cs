/*
 * Moves the view of a Cinemachine camera by moving lookAtTarget, and zooms by changing the
 * camera's orthographic size. The EventSystem drag handler OnDrag moves lookAtTarget by the
 * pointer's world-space motion. The Create*Gesture methods build DigitalRubyShared recognizers and
 * register them with the shared FingersScript.Instance; their callbacks run when a recognizer
 * changes state. Of these, the pan and scale callbacks act on the camera; the others return
 * without effect.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Experimental.PlayerLoop;
using UnityEngine.Purchasing;

public class TapToPlace : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	private DigitalRubyShared.TapGestureRecognizer tapGesture;
	private DigitalRubyShared.TapGestureRecognizer doubleTapGesture;
    private DigitalRubyShared.SwipeGestureRecognizer swipeGesture;
    private DigitalRubyShared.PanGestureRecognizer panGesture;
    private DigitalRubyShared.ScaleGestureRecognizer scaleGesture;
    private DigitalRubyShared.RotateGestureRecognizer rotateGesture;
    private DigitalRubyShared.LongPressGestureRecognizer longPressGesture;

    /// <summary>
    /// Assigned nowhere in this class.
    /// </summary>
    private float startCameraSize;

    public GameObject tapTarget;
    public GameObject lookAtTarget;
    public CinemachineVirtualCamera ccamera;


    void Start()
    {
        //we dont want to do any gestures here as more often than not we will just be placing a thing.
	    
    }

    void OnDestroy()
    {
        // Only the tap and scale recognizers are removed from FingersScript here.
        DigitalRubyShared.FingersScript.Instance.RemoveGesture(tapGesture);
	    DigitalRubyShared.FingersScript.Instance.RemoveGesture(scaleGesture);
    }

    private void Update()
    {
	    
    }

	/// <summary>
	/// Creates a single tap gesture. 
	/// </summary>
	private void CreateTapGesture()
	{
		tapGesture = new DigitalRubyShared.TapGestureRecognizer();
		tapGesture.StateUpdated += TapGestureCallback;
		// The single tap waits for the double tap to fail, so the first tap of a double tap does
		// not also count as a single tap.
		tapGesture.RequireGestureRecognizerToFail = doubleTapGesture;
		DigitalRubyShared.FingersScript.Instance.AddGesture(tapGesture);
	}

	private void TapGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
	{
	}

	private void DoubleTapGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
	{
	}

	private void CreateDoubleTapGesture()
	{
		doubleTapGesture = new DigitalRubyShared.TapGestureRecognizer();
		doubleTapGesture.NumberOfTapsRequired = 2;
		doubleTapGesture.StateUpdated += DoubleTapGestureCallback;
		DigitalRubyShared.FingersScript.Instance.AddGesture(doubleTapGesture);
	}

	/// <summary>
	/// Handles the pan gesture 
	/// </summary>
	private void PanGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
	{
		if (gesture.State == DigitalRubyShared.GestureRecognizerState.Executing)
		{
			BeginDrag(gesture.FocusX, gesture.FocusY);

            // The screen-pixel delta is negated and divided by 25. Example: a 50 px drag to the
            // right moves the target 2 units left.
            Vector3 panDelta = new Vector3(-panGesture.DeltaX, -panGesture.DeltaY, 0) / 25f;

            lookAtTarget.transform.position += panDelta;
		}
	}

	private void CreatePanGesture()
	{
		panGesture = new DigitalRubyShared.PanGestureRecognizer();
		panGesture.MinimumNumberOfTouchesToTrack = 1;
		panGesture.MaximumNumberOfTouchesToTrack = 1;
		panGesture.StateUpdated += PanGestureCallback;
		DigitalRubyShared.FingersScript.Instance.AddGesture(panGesture);
	}

    void ScaleGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
    {
	    if (gesture.State == DigitalRubyShared.GestureRecognizerState.Executing)
        {
            Debug.Log(string.Format("Scaled: {0}, Focus: {1}, {2}", scaleGesture.ScaleMultiplier, scaleGesture.FocusX, scaleGesture.FocusY));
            // Lerp with 0.5 takes the midpoint between the pinch multiplier and 1, which halves
            // the zoom step. Example: size 10 with multiplier 1.2 gives a divisor of 1.1 and a
            // size of about 9.09. The result is clamped to 5..30.
            ccamera.m_Lens.OrthographicSize = Mathf.Clamp(ccamera.m_Lens.OrthographicSize * 1/Mathf.Lerp(scaleGesture.ScaleMultiplier, 1f, 0.5f), 5, 30);
        }
	}

	private void CreateScaleGesture()
	{
		scaleGesture = new DigitalRubyShared.ScaleGestureRecognizer();
		// Tracks one or two touches.
		scaleGesture.MinimumNumberOfTouchesToTrack = 1;
		scaleGesture.MaximumNumberOfTouchesToTrack = 2;
		scaleGesture.StateUpdated += ScaleGestureCallback;
		DigitalRubyShared.FingersScript.Instance.AddGesture(scaleGesture);
	}

	private void SwipeGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
	{
	}


	private void CreateSwipeGesture()
	{
		swipeGesture = new DigitalRubyShared.SwipeGestureRecognizer();
		swipeGesture.Direction = DigitalRubyShared.SwipeGestureRecognizerDirection.Any;
		swipeGesture.StateUpdated += SwipeGestureCallback;
		swipeGesture.DirectionThreshold = 1.0f;
		DigitalRubyShared.FingersScript.Instance.AddGesture(swipeGesture);
	}

	private void LongPressGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
	{
        // Only the Began and Executing states get past this check; nothing is done for them yet.
        if (gesture.State != DigitalRubyShared.GestureRecognizerState.Began &&
            gesture.State != DigitalRubyShared.GestureRecognizerState.Executing)
        {
            return;
        }
	}

	private void CreateLongPressGesture()
	{
		longPressGesture = new DigitalRubyShared.LongPressGestureRecognizer();
		longPressGesture.MaximumNumberOfTouchesToTrack = 1;
		longPressGesture.StateUpdated += LongPressGestureCallback;
		DigitalRubyShared.FingersScript.Instance.AddGesture(longPressGesture);
	}


	private void BeginDrag(float screenX, float screenY)
	{
	}

	private void DragTo(float screenX, float screenY)
	{
	}

	private void EndDrag(float velocityXScreen, float velocityYScreen)
	{
	}

	private void HandleSwipe(float endX, float endY)
	{
	}

	private void RotateGestureCallback(DigitalRubyShared.GestureRecognizer gesture)
	{
	}

	private void CreateRotateGesture()
	{
		rotateGesture = new DigitalRubyShared.RotateGestureRecognizer();
		rotateGesture.StateUpdated += RotateGestureCallback;
		DigitalRubyShared.FingersScript.Instance.AddGesture(rotateGesture);
	}


    #region old stuff 

    public void OnDrag(PointerEventData eventData)
    {
	    
	    // Position minus delta is where the pointer was last event. Both points go through the
	    // main camera into world space, and subtracting the difference keeps the world point under
	    // the pointer fixed as it drags.
	    Vector2 previousPosition = Camera.main.ScreenToWorldPoint(eventData.position - eventData.delta);
        Vector2 currentPosition = Camera.main.ScreenToWorldPoint(eventData.position);
        Vector2 delta = currentPosition - previousPosition;

        lookAtTarget.transform.position -= (Vector3)delta;

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
	    
    }
    
    #endregion
    
}
