/*
 * Looks up part entries by id: Find returns the first entry with a matching id, or null when there
 * is none.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartCatalogue : MonoBehaviour
{
    public List<PartCatalogueEntry> entries = new List<PartCatalogueEntry>();

    public PartCatalogueEntry getEntry(ushort id)
    {
        return entries.Find(entry => entry.id == id);
    }
}
