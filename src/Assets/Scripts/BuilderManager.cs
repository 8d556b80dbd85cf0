/*
 * Holds the monsters built into slots and spawns copies of them into a given scene. Awake
 * publishes the instance that woke last. spawnIngameMonster clones a slot, moves the clone to the
 * scene, sets the layer on the whole hierarchy recursively, activates it, and then points its
 * first MonsterMind at the attack tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuilderManager : MonoBehaviour
{
    public static BuilderManager instance;

    [Tooltip("The built monster of each slot (prefab or inactive object), empty slots null")]
    public List<GameObject> monsterSlots = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public bool hasMonsterAnySlot()
    {
        // Holds true if any slot holds a monster; it is false for an empty list.
        return monsterSlots.Exists(monster => monster != null);
    }

    public MonsterMind spawnIngameMonster(int slot, Scene scene, string attackTargetTag, string layerName)
    {
        // A slot index out of range throws; an empty slot passes null to Instantiate, which
        // throws.
        GameObject monster = Instantiate(monsterSlots[slot]);
        SceneManager.MoveGameObjectToScene(monster, scene);
        SetLayer(monster.transform, LayerMask.NameToLayer(layerName));
        // The clone is activated only after it is moved and given its layers.
        monster.SetActive(true);

        // Takes the first MonsterMind in the hierarchy; with none, the next line throws.
        MonsterMind mind = monster.GetComponentInChildren<MonsterMind>();
        mind.attackTag = attackTargetTag;
        return mind;
    }

    static void SetLayer(Transform part, int layer)
    {
        part.gameObject.layer = layer;
        foreach (Transform child in part)
        {
            SetLayer(child, layer);
        }
    }
}
