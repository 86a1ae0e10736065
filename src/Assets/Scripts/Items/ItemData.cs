/*
 * Shared base for shop and collection items. It holds the id and name, tracks whether the item is
 * unlocked, and toggles its lock and selection images. Subclasses call these methods from Awake,
 * and the selector and store scripts read BIsUnlocked before acting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemData : MonoBehaviour
{
    [SerializeField, Header("Item Data")] protected int id;
    [SerializeField] protected string _name;
    /// <summary>
    /// Gates selection and purchase in the selector and store scripts; this class sets it only in
    /// UnlockItem.
    /// </summary>
    public bool BIsUnlocked = false;
    [SerializeField, Header("Lock Images")]
    protected Image _lockedImage;
    [SerializeField] protected Image _unlockImage;
    [SerializeField] protected Image _selectImage;

    public void UnlockItem()
    {
        _lockedImage.gameObject.SetActive(false);
        _unlockImage.gameObject.SetActive(false);
        // Needs a Button component on the same GameObject.
        gameObject.GetComponent<Button>().interactable = true;
        BIsUnlocked = true;
    }

    public string GetName()
    {
        return _name;
    }

    public int GetId()
    {
        return id;
    }

    public void EnableSelection()
    {
        _selectImage.enabled = true;
    }

    public void DisableSelection()
    {
        _selectImage.enabled = false;
    }
}
