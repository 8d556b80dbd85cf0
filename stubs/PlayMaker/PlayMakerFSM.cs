// Stand-in for PlayMakerFSM (PlayMaker visual scripting, asset store): SendEvent prints the event and keeps it.
using System;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    public string lastEvent;

    public void SendEvent(string fsmEvent)
    {
        lastEvent = fsmEvent;
        Console.WriteLine("PlayMakerFSM " + name + ": " + fsmEvent);
    }
}
