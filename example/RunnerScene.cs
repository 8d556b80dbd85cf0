public static class RunnerScene
{
    public static void Build()
    {
        // ... (H7 builds the runner here; the player object is named "Player")
        RunnerPickups.Build(UnityEngine.Host.Find("Player"));
    }
}
