/*
 * Holds an inspector-filled array of background transforms; it defines no behaviour.
 */
using UnityEngine;

public class PersParallax : MonoBehaviour
{
    public Transform[] backgrounds;
}
