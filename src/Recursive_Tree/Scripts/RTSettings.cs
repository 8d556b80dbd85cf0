using UnityEngine;

public class RTSettings : MonoBehaviour
{
    public bool useRandomSeed = true;
    public int seed;

    public int recursiveIterations = 6;
    public int maxAllowedIterations = 200;
    public float mergeDistance = 50f;

    public int runningCoroutines;
    public int TotalIterations;

    //System.Random, since UnityEngine.Random is seeded by the tree itself.
    public void RandomizeSeed()
    {
        seed = new System.Random().Next();
    }
}
