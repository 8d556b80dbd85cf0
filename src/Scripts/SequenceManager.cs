/*
 * Hands out runner obstacles one at a time from RunnerSequence objects grouped per level; each
 * child transform of a sequence is one obstacle, read in order of local x. Start sets the distance
 * left for level 1 and picks a random sequence. Each GetNextObstacle call returns the next child
 * and its x offset from the previous obstacle. When a sequence runs out, its length is taken off
 * the level's remaining distance and a new one is chosen. Near the end of a level the shortest
 * sequence is chosen, then the level's unlock sequence. After that, the level advances, capped at
 * WorldCompositor's maxLevel. Awake must set the static instance before other scripts use it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SequenceManager : MonoBehaviour 
{
	public RunnerSequence[] RunnerLevelUnlocksSequence;
	public RunnerSequence[] RunnerLevelUnlockedSequence;

	public static SequenceManager instance;

	/// <summary>
	/// True once this level's unlock sequence has been put in on purpose; an unlock sequence that
	/// was only picked at random does not end the level.
	/// </summary>
	private bool hasAddedCurrentSepperator;

    private List<RunnerSequence> possibleSequences = new List<RunnerSequence>();
	private RunnerSequence currentSequence;
	private int nextObjectInSequence;
	private float previousSpawnX;
	private int currentSequenceLevel = 1;
	/// <summary>
	/// Distance still to run on the current level; it goes down by each finished sequence's
	/// sequenceDistance.
	/// </summary>
	private float remainsOnLevel;

	/// <summary>
	/// Levels are 1-based, so level n reads levels[n - 1].
	/// </summary>
	public List<EndlessLevel> levels = new List<EndlessLevel>();

	[System.Serializable]
	public class EndlessLevel 
	{
		public List<RunnerSequence> sequences;

		public EndlessLevel()
		{
			if (sequences == null) 
			{
				sequences = new List<RunnerSequence> ();
			}
		}
	}
		
	void Awake () 
	{
		instance = this;
	}

	void Start () 
	{
		remainsOnLevel = WorldCompositor.instance.LevelLength(currentSequenceLevel);
		BeginRandomSequence ();
	}

	public int GetSequenceLevel()
	{
		return currentSequenceLevel;
	}

	public void SetSequenceLevel(int level)
	{
		currentSequenceLevel = level;
		hasAddedCurrentSepperator = false;

		remainsOnLevel = WorldCompositor.instance.LevelLength(level);
	}

	void BeginRandomSequence()
	{
		nextObjectInSequence = 0;
		possibleSequences.Clear ();

        // Leaves out the sequence that just played so the same one never runs twice in a row; a
        // level therefore needs at least two sequences after its first pick.
        possibleSequences = levels[currentSequenceLevel - 1].sequences.FindAll(x => x != currentSequence);
		if (possibleSequences.Count == 0) {
			Debug.LogError ("ERROR: No available sequences for level " + currentSequenceLevel);
		}
		// The int overload of Random.Range excludes its max, so any index in the list can be
		// drawn.
		currentSequence = possibleSequences[Random.Range (0, possibleSequences.Count)];
        
	}

	public GameObject GetNextObstacle(out float offsetX, out float obstacleHeightAboveGround)
	{
		if (nextObjectInSequence >= currentSequence.transform.childCount) {
			remainsOnLevel -= currentSequence.sequenceDistance;

            Debug.Log("Sequence finished length was " + currentSequence.sequenceDistance + ", remainsOnLevel = " + remainsOnLevel);
            // Shifts the reference point back by the sequence length so the next sequence's first
            // child is measured from the end of this one. Example: the last child is at x=18 in a
            // 20-long sequence, so previousSpawnX becomes -2; a next child at x=3 gives offsetX 5.
            previousSpawnX -= currentSequence.sequenceDistance;

			// The level's unlock sequence has just finished. An empty object is returned with
			// offsetX set to the distance left, and the next level starts.
			if (currentSequence == RunnerLevelUnlocksSequence [currentSequenceLevel - 1] && hasAddedCurrentSepperator) 
			{
                offsetX = remainsOnLevel;
				obstacleHeightAboveGround = 0;
                Debug.Log("Spawned end-of-level object, sequence level " + currentSequenceLevel);

                int newSequenceLevel = currentSequenceLevel + 1;

                if (newSequenceLevel > WorldCompositor.instance.maxLevel) {
                    newSequenceLevel = WorldCompositor.instance.maxLevel;
                }

                SetSequenceLevel(newSequenceLevel);
				BeginRandomSequence ();
				return new GameObject();
			}

            BeginRandomSequence ();

			// Example: remainsOnLevel 45, unlock length 20, new random 30. Since 45 <= 50, the
			// shortest sequence is tried. If it is 15, then 45 > 35, so it plays first. If the
			// check still holds, the unlock sequence is forced.
			if (remainsOnLevel <= RunnerLevelUnlocksSequence[currentSequenceLevel - 1].sequenceDistance + currentSequence.sequenceDistance && RunnerLevelUnlocksSequence.Length > currentSequenceLevel - 1) 
			{
				currentSequence = possibleSequences.OrderBy(s => s.sequenceDistance).First();

				if (remainsOnLevel <= RunnerLevelUnlocksSequence[currentSequenceLevel - 1].sequenceDistance + currentSequence.sequenceDistance && RunnerLevelUnlocksSequence.Length > currentSequenceLevel - 1) 
				{
					nextObjectInSequence = 0;
					possibleSequences.Clear ();

					currentSequence = RunnerLevelUnlocksSequence [currentSequenceLevel - 1];
					hasAddedCurrentSepperator = true;
				}
			}
		}

		// Children are sorted by local x each call, so their order in the hierarchy does not
		// matter.
		GameObject nextObstacle = currentSequence.transform.Cast<Transform> ().OrderBy (child => child.localPosition.x).ElementAt (nextObjectInSequence).gameObject;

		float posX = nextObstacle.transform.localPosition.x;

		offsetX = posX - previousSpawnX;
		obstacleHeightAboveGround = nextObstacle.transform.localPosition.y;

		nextObjectInSequence += 1;

		previousSpawnX = posX;
		
		return nextObstacle;
	}

  
}
