/*
 * Wraps MM_Manager.instance in instance methods, so scene events can set the next scene, send FSM
 * events, and complete or reward the active quest.
 */
using UnityEngine;

public class MM_ManagerHelper : MonoBehaviour
{

    public void SetNextScene(string scene)
    {
        MM_Manager.instance.SetNextScene(scene);
    }

    public void SetEvent(string eventName)
    {
        MM_Manager.instance.rootPlaymaker.SendEvent(eventName);
    }

    public void SetQuestDone(bool completed)
    {
        // Completing the quest pays its current reward, including amounts added through
        // AddQuestRewardMoney; calling this twice with true pays twice.
        MM_Manager.instance.activeQuest.conditionFulfilled = completed;
        if (completed)
        {
            MM_Manager.instance.userContainer.RecieveCurrency(MM_Manager.instance.activeQuest.reward);
        }
    }

    public void AddQuestRewardMoney(int amount)
    {
        MM_Manager.instance.activeQuest.reward += amount;
    }

    public void GiveMeMoney(int amount)
    {
        MM_Manager.instance.userContainer.RecieveCurrency(amount);
    }
}
