using UnityEngine;

public class RunnerSequence : MonoBehaviour
{
    // The children are the obstacles, placed by their local position.
    public float sequenceDistance;
    public Unlockable unlockedReward;

    public bool rewardIsUnlocked
    {
        get { return unlockedReward != null && unlockedReward.IsAvailable(); }
    }
}
