/*
 * Drives a three-tab inventory view for bottles, tables and backgrounds. Each public method shows
 * one panel, hides the other two, and gives each tab image its on or off sprite, so the
 * highlighted tab matches the visible panel. Apart from the scene objects, no state is kept, so
 * the methods can be called in any order and repeated.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryButtons : MonoBehaviour
{
    [SerializeField, Header("Bottles")] private GameObject bottles;
    [SerializeField] private Image bottleImage;
    [SerializeField] private Sprite bottlesOnSprite;
    [SerializeField] private Sprite bottlesOffSprite;
    [SerializeField, Header("Tables")] private GameObject tables;
    [SerializeField] private Image tableImage;
    [SerializeField] private Sprite tablesOnSprite;
    [SerializeField] private Sprite tablesOffSprite;
    [SerializeField, Header("Backgrounds")] private GameObject backgrounds;
    [SerializeField] private Image backgroundImage;
    [SerializeField] private Sprite backgroundOnSprite;
    [SerializeField] private Sprite backgroundOffSprite;
    
    
    /// <summary>
    /// Every Switch method sets all six references, not only the ones that change, so the result
    /// does not depend on which tab was open before.
    /// </summary>
    public void SwitchBottles()
    {
        bottleImage.sprite = bottlesOnSprite;
        tableImage.sprite = tablesOffSprite;
        backgroundImage.sprite = backgroundOffSprite;
        bottles.SetActive(true);
        tables.SetActive(false);
        backgrounds.SetActive(false);
            
    }

    public void SwitchTables()
    {
        bottleImage.sprite = bottlesOffSprite;
        tableImage.sprite = tablesOnSprite;
        backgroundImage.sprite = backgroundOffSprite;
        bottles.SetActive(false);
        tables.SetActive(true);
        backgrounds.SetActive(false); 
    }

    public void SwitchBackgrounds()
    {
        bottleImage.sprite = bottlesOffSprite;
        tableImage.sprite = tablesOffSprite;
        backgroundImage.sprite = backgroundOnSprite;
        bottles.SetActive(false);
        tables.SetActive(false);
        backgrounds.SetActive(true);  
    }
    
    
    
}
