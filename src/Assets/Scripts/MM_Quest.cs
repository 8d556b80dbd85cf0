/*
 * Holds a quest's texts, scene name, reward and id, plus a completion flag set by other code;
 * CopyQuest takes these values from another quest.
 */
using System.Collections.Generic;
using UnityEngine;

public class MM_Quest : MonoBehaviour
{
    public string QuestName = "Quest";
    [TextArea]
    public string QuestDescription = "Kill all the monsters and earn ";
    [TextArea]
    public string VictoryText = "wow amazing";
    [TextArea]
    public string FailText = "Fail";

    public string scene = "WorldPuzzle 1";

    public int reward = 100;
    public int id;
    public bool conditionFulfilled;
    public List<MM_Quest> sideQuests = new List<MM_Quest>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    //returns if quest is completed.
    public bool Completed()
    {
        if (conditionFulfilled)
        {
            return true;
        }
        return false;
    }

    public string GetQuestDescription()
    {
        return QuestDescription;
    }

    public string GetQuestVictoryDescription()
    {
        return VictoryText;
    }

    /// <summary>
    /// Copies every field except conditionFulfilled and sideQuests, so the target keeps its own
    /// completion state and its own side quest list.
    /// </summary>
    public void CopyQuest(MM_Quest quest)
    {
        QuestName = quest.QuestName;
        QuestDescription = quest.QuestDescription;
        VictoryText = quest.VictoryText;
        FailText = quest.FailText;
        scene = quest.scene;
        reward = quest.reward;
        id = quest.id;
    }
}
