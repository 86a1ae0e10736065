/*
 * A table or background item bought with coins. BIsTable picks which saved list and which saved
 * selection it is checked against. Awake marks the selection by comparing the saved name, computes
 * and shows the price from the id, then unlocks the item if the stored flag for its id is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceItemData : ItemData
{
    [SerializeField] private Text _priceText;

    [SerializeField] private int price;
    
    public bool BIsTable;
    
    private void Awake()
    {
        CheckSelected();
        
        // Overwrites the serialized price: id 2 costs 100 + 50 = 150.
        price = (100 + 25 * id);
        _priceText.text = price + "";

        if (BIsTable)
        {
            if (ItemsController.GetTable(id) == 1)
            {
                UnlockItem();
            }
        }
        else
        {
            if (ItemsController.GetBackground(id) == 1)
            {
                UnlockItem();
            }
        }
    }

    public int GetPrice()
    {
        return price;
    }

    /// <summary>
    /// Matches the selection by name, not id, so items sharing a name would all show as selected.
    /// </summary>
    private void CheckSelected()
    {
        if (BIsTable)
        {
            if (PlayerPrefsData.GetTable() == _name)
                EnableSelection();
            else
                DisableSelection();
        }
        else
        {
            if (PlayerPrefsData.GetBackground() == _name)
                EnableSelection();
            else
                DisableSelection();
        }
    }
}
