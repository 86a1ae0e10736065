/*
 * Same flow for tables: an unlocked item's name is saved, every table's mark is cleared, and then
 * the chosen one is marked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectTable : MonoBehaviour
{
    [SerializeField] private PriceItemData[] _tables;

    public void Select(PriceItemData item)
    {
        if (!item.BIsUnlocked)
            return;
        
        PlayerPrefsData.SaveTable(item.GetName());

        for (int i = 0; i < _tables.Length; i++)
        {
            _tables[i].DisableSelection();
        }

        item.EnableSelection();
    }
}
