/*
 * Animates sliderShader between 0 and 1 with a linear coroutine, restarting from the current value
 * whenever Transition is called.
 */
using System.Collections;
using UnityEngine;

public class ShaderSlider : MonoBehaviour
{
    [Range(0, 1)]
    public float sliderShader;
    public float transitionTime = 1f;

    // Slides sliderShader to 1 (true) or 0 (false) over transitionTime.
    public void Transition(bool show)
    {
        // Stops a slide still running, so two slides never fight over the value.
        StopAllCoroutines();
        StartCoroutine(Slide(show ? 1f : 0f));
    }

    IEnumerator Slide(float to)
    {
        float from = sliderShader;
        float elapsed = 0;
        while (elapsed < transitionTime)
        {
            elapsed += Time.deltaTime;
            // From 0.5 toward 0 over 1 second, after 0.25 seconds the value is 0.375.
            sliderShader = Mathf.Lerp(from, to, elapsed / transitionTime);
            yield return null;
        }
        // Snaps to the exact end value; a transitionTime of 0 skips the loop and jumps straight
        // there.
        sliderShader = to;
    }
}
