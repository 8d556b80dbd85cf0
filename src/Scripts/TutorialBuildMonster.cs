/*
 * Hides this object at start when BuilderManager reports hasMonsterAnySlot.
 */
using UnityEngine;

public class TutorialBuildMonster : MonoBehaviour 
{
	void Start ()
	{
		if (BuilderManager.instance.hasMonsterAnySlot()) 
		{
			gameObject.SetActive(false);
		}
	}
}
