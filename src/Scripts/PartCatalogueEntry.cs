/// <summary>
/// One catalogue entry: a part id, whether the part is disabled, and the cost of unlocking it.
/// </summary>
[System.Serializable]
public class PartCatalogueEntry
{
    public ushort id;
    public bool disabled;
    public int unlockCost;
}
