using UnityEngine;

public static class RunnerPickups
{
    public static void Build(GameObject player)
    {
    }
}
