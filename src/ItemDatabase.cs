/*
 * Loads the item catalogue once in Awake from a JSON array in StreamingAssets, so other scripts
 * can look items up from their Start. Every element must carry all eleven properties with the
 * types read below. FetchItemByID searches the list in order and gives null for an ID that is
 * absent.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Reads every item from StreamingAssets/Items.json at Awake.
/// </summary>
public class ItemDatabase : MonoBehaviour
{
    private List<Item> database = new List<Item>();

    void Awake()
    {
        string json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Items.json"));
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            // System.Text.Json throws if the root is not an array, if a property is missing, or if
            // a value has the wrong type. A single bad element therefore stops the whole load.
            foreach (JsonElement e in doc.RootElement.EnumerateArray())
            {
                database.Add(new Item(
                    e.GetProperty("id").GetInt32(),
                    e.GetProperty("title").GetString(),
                    e.GetProperty("value").GetInt32(),
                    e.GetProperty("power").GetInt32(),
                    e.GetProperty("vitality").GetInt32(),
                    e.GetProperty("defense").GetInt32(),
                    e.GetProperty("description").GetString(),
                    e.GetProperty("stackable").GetBoolean(),
                    e.GetProperty("rarity").GetInt32(),
                    e.GetProperty("consumable").GetBoolean(),
                    e.GetProperty("slug").GetString()));
            }
        }
    }

    public Item FetchItemByID(int id)
    {
        for (int i = 0; i < database.Count; i++)
        {
            // With duplicate IDs, the first one listed wins.
            if (database[i].ID == id)
            {
                return database[i];
            }
        }
        return null;
    }
}
