/*
 * Makes an unlocked background the active one. It saves the name, clears the mark on every listed
 * background, then marks the chosen one. Locked items are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBackground : MonoBehaviour
{
    [SerializeField] private PriceItemData[] _backgrounds;

    public void Select(PriceItemData item)
    {
        if (!item.BIsUnlocked)
            return;

        PlayerPrefsData.SaveBackground(item.GetName());

        for (int i = 0; i < _backgrounds.Length; i++)
        {
            _backgrounds[i].DisableSelection();
        }

        item.EnableSelection();
    }


}
