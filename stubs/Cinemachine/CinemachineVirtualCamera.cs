// Stand-in for Cinemachine's virtual cameras (Unity package com.unity.cinemachine): vcam, lens, camera state, pipeline stages.
using System;
using UnityEngine;

namespace Cinemachine
{
    public static class CinemachineCore
    {
        public enum Stage { Body, Aim, Noise, Finalize }
    }

    public struct CameraState
    {
        public Vector3 RawPosition;
        public Vector3 PositionCorrection;

        public Vector3 FinalPosition
        {
            get { return RawPosition + PositionCorrection; }
        }
    }

    [Serializable]
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SaveDuringPlayAttribute : Attribute
    {
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 10f };
        public Transform m_Follow;
        Transform followed;
        Vector3 followOffset;

        public Transform Follow
        {
            get { return m_Follow; }
            set { m_Follow = value; }
        }

        /// <summary>
        /// Keeps the follow offset taken when a target is first assigned, runs enabled extensions
        /// for the Body stage only and moves Camera.main itself; Cinemachine runs extensions after
        /// every pipeline stage and leaves moving the camera to a CinemachineBrain.
        /// </summary>
        void LateUpdate()
        {
            if (m_Follow)
            {
                if (followed != m_Follow)
                {
                    followed = m_Follow;
                    followOffset = transform.position - m_Follow.position;
                }
                transform.position = m_Follow.position + followOffset;
            }
            CameraState state = new CameraState { RawPosition = transform.position, PositionCorrection = Vector3.zero };
            foreach (CinemachineExtension extension in GetComponents<CinemachineExtension>())
            {
                if (extension.enabled)
                {
                    extension.InvokePostPipelineStageCallback(this, CinemachineCore.Stage.Body, ref state, Time.deltaTime);
                }
            }
            Camera cam = Camera.main;
            if (cam)
            {
                Vector3 p = state.FinalPosition;
                p.z = cam.transform.position.z;
                cam.transform.position = p;
            }
        }
    }

    public abstract class CinemachineExtension : MonoBehaviour
    {
        public CinemachineVirtualCameraBase VirtualCamera
        {
            get { return GetComponent<CinemachineVirtualCameraBase>(); }
        }

        internal void InvokePostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        {
            PostPipelineStageCallback(vcam, stage, ref state, deltaTime);
        }

        protected abstract void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime);
    }
}
