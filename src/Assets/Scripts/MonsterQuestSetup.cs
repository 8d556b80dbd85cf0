/*
 * Spawns the player's chosen monster into the last loaded scene, either at start or after the
 * builder's buy event. It moves the monster so that its body sits at this object's position.
 * DeathCondition reads monsterObject to know when the monster exists.
 */
using UnityEngine;
using Cinemachine;

public class MonsterQuestSetup : MonoBehaviour
{
    public CinemachineVirtualCamera camera;
    public bool waitForMonsterBuilder;
    public string attackTargetTag = "Enemy";
	public string layerName="Player";
	public string monsterTag="Player";
    [HideInInspector]
    public GameObject monsterObject;

    void Start()
    {
        if (!waitForMonsterBuilder)
        {
            StartQuest();
        }
        else
        {
           BuilderBuyButton.OnBuyMonster += HandleOnBuyMonster;
        }
    }

    void HandleOnBuyMonster()
    {
        // Unsubscribing first means the quest starts only once, even if the buy event fires again;
        // OnDestroy also removes the handler.
        BuilderBuyButton.OnBuyMonster -= HandleOnBuyMonster;
        StartQuest();
    }

    void OnDestroy()
    {
        BuilderBuyButton.OnBuyMonster -= HandleOnBuyMonster;
    }

    public void StartQuest()
    {
        int slotIndex = MM_Manager.instance.GetActiveMonsterSlot();
        UnityEngine.SceneManagement.Scene scene = MM_Manager.instance.GetLastLoadedScene();
        MonsterMind mind = BuilderManager.instance.spawnIngameMonster(slotIndex, scene, attackTargetTag,layerName);
        monsterObject = mind.gameObject;
        mind.aggroRange = 10000;
        mind.tag = monsterTag;
        // Moves the whole monster by the body's offset: with the body at (2,0) and this object at
        // (5,1), the root shifts by (3,1) and the body lands at (5,1).
        mind.transform.position += transform.position-mind.body.transform.position;
    }

    void Update()
    {

    }
}
