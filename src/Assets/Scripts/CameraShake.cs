/*
 * Cinemachine extension that, only in play mode, jitters the camera by adding a random x/y offset
 * to the position correction after the Body stage.
 */
using Cinemachine;
using UnityEngine;

[ExecuteInEditMode]
[SaveDuringPlay]
[AddComponentMenu("")] // Hide in menu
public class CameraShake : CinemachineExtension
{
    [Tooltip("Amplitude of the shake")]
    public float m_Range = 0.5f;

    protected override void PostPipelineStageCallback(
        CinemachineVirtualCameraBase vcam,
        CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
    {
        if (Application.isPlaying)
        {
            if (stage == CinemachineCore.Stage.Body)
            {
                var offset = GetOffset();
                state.PositionCorrection += offset;
            }
        }
    }

    Vector3 GetOffset()
    {
        // m_Range is clamped to 0..1 on each axis, so a range of 2 still shakes at most ±1 unit; z
        // stays 0.
        return new Vector3(
            Random.Range(-Mathf.Clamp(m_Range, 0, 1), Mathf.Clamp(m_Range, 0, 1)),
            Random.Range(-Mathf.Clamp(m_Range, 0, 1), Mathf.Clamp(m_Range, 0, 1)),
            0
        );
    }
}
