// Stand-in for Cinemachine.CinemachineImpulseSource (Unity package com.unity.cinemachine): keeps the last impulse.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineImpulseSource : MonoBehaviour
    {
        public Vector3 lastImpulseVelocity;
        public int impulseCount;

        public void GenerateImpulse()
        {
            GenerateImpulse(new Vector3(0, -1, 0));
        }

        /// <summary>
        /// Only records the velocity and counts calls; Cinemachine broadcasts a shake impulse.
        /// </summary>
        public void GenerateImpulse(Vector3 velocity)
        {
            lastImpulseVelocity = velocity;
            impulseCount++;
        }
    }
}
