public static class MonstersScene
{
    public static void Build()
    {
    }

    public static void BuildQuest()
    {
    }
}
