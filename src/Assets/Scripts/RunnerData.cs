/// <summary>
/// Static state for a single runner run: the coins collected so far and whether the bonus coins
/// have already been given.
/// </summary>
public static class RunnerData
{
    public static int coinsThisRun;
    public static bool bonusCoinsReceivedThisRun;
}
