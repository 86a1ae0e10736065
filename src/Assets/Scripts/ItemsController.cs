/*
 * Keeps the player's owned cards, tables and backgrounds as three int lists, stored together as
 * one JSON string in PlayerPrefs. LoadItems must run before any getter or setter, because it is
 * what creates the lists. When no string is saved yet, it builds 105 card slots and 23 slots each
 * for tables and backgrounds, all zero, and saves them. It then grants starting coins, a card
 * count, a table and a background, and writes the default bottle, table and background. Each
 * setter writes the whole set back through Save.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JsonUtility matches these public fields by name, so renaming one stops data saved under the old
/// name from loading.
/// </summary>
[System.Serializable]
public class Items
{
    [SerializeField] public List<int> cardsFound;
    [SerializeField] public List<int> tablesBought;
    [SerializeField] public List<int> backgroundsBought;
}

public static class ItemsController
{
    private static List<int> loadedCards;
    private static List<int> loadedTables;
    private static List<int> loadedBackgrounds;
    
    public static int CardSelected;
    public static int TableSelected;
    public static int BackgroundSelected;

    public static void LoadItems()
    {
        loadedCards = new List<int>();
        loadedTables = new List<int>();
        loadedBackgrounds = new List<int>();

        // PlayerPrefs.GetString returns an empty string for a key that was never written, so this
        // branch marks an existing save.
        if (PlayerPrefsData.GetLoadItems() != string.Empty)
        {
            Items itemLoad = JsonUtility.FromJson<Items>(PlayerPrefsData.GetLoadItems());
            loadedCards = itemLoad.cardsFound;
            loadedTables = itemLoad.tablesBought;
            loadedBackgrounds = itemLoad.backgroundsBought;
        }
        else
        {
            Items newItems = new Items
            {
                cardsFound = new List<int>(105), tablesBought = new List<int>(23), backgroundsBought = new List<int>(23)
            };
            for (int i = 0; i < 105; i++)
            {
                newItems.cardsFound.Add(0);
            }
            for (int i = 0; i < 23; i++)
            {
                newItems.tablesBought.Add(0);
            }
            for (int i = 0; i < 23; i++)
            {
                newItems.backgroundsBought.Add(0);
            }
            
            loadedCards = newItems.cardsFound;
            loadedTables = newItems.tablesBought;
            loadedBackgrounds = newItems.backgroundsBought;
            
            string itemsJson = JsonUtility.ToJson(newItems);
            PlayerPrefsData.SaveLoadItems(itemsJson);
            
            CoinsController.AddCoin(100);
            // These setters call Save, which needs the lists assigned just above.
            SetCard(15,4);
            AddTable(0);
            AddBackground(1);
            PlayerPrefsData.SaveBottleData(15,"agua",0f,0f);
            PlayerPrefsData.SaveTable("mesa_01");
            PlayerPrefsData.SaveBackground("fondo_02");

        }
    }

    public static void AddCards(int index, int cards)
    {
        // The index must lie within the list, for example 0 to 104 for cards on a fresh save, or
        // the List indexer throws.
        loadedCards[index] += cards;
        Save();
    }

    public static void SetCard(int index, int cards)
    {
        loadedCards[index] = cards;
        Save();
    }

    public static void AddTable(int index)
    {
        // A value of 1 marks the item as owned; the slot is overwritten, not incremented.
        loadedTables[index] = 1;
        Save();
    }

    public static int GetTable(int index)
    {
        return loadedTables[index];
    }

    public static void AddBackground(int index)
    {
        loadedBackgrounds[index] = 1;
        Save();
    }

    public static int GetBackground (int index)
    {
        return loadedBackgrounds[index];
    }

    public static int GetCards (int index)
    {
        return loadedCards[index];
    }

    private static void Save()
    {
        Items items = new Items {cardsFound = loadedCards, tablesBought = loadedTables, backgroundsBought = loadedBackgrounds};
        string itemsJson = JsonUtility.ToJson(items);
        // This writes the same key that PlayerPrefsData.SaveLoadItems and GetLoadItems use.
        PlayerPrefs.SetString("loadItems", itemsJson);
    }
}
