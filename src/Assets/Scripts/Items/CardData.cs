/*
 * A bottle card that unlocks once the saved card count reaches neededCards, and that supplies the
 * force and torque SelectBottle saves when the card is chosen. Awake marks the card as selected if
 * its id matches the saved bottle, reads the count, derives the physics values and shows progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardData : ItemData
{
    [SerializeField, Range(0, 5), Header("Bottle Data")] private int rarity; //0->5
    [SerializeField] private float _baseForce;
    [SerializeField] private float _baseTorque;
    [SerializeField, Header("Lock Text")] private Text _unlockText;

    private int current;
    [SerializeField] private int neededCards;

    private void Awake()
    {
        CheckSelected();

        current = ItemsController.GetCards(id);

        // Every id except 15 overwrites the inspector values from its id, while id 15 keeps the
        // serialized ones. For id 4: force 3000 + 20 = 3020, torque 800 + 5 = 805.
        if (id != 15)
        {
            _baseForce = 3000 + 5 * id;
            _baseTorque = 800f + 1.25f * id;
        }

        _unlockText.text = current + "/" + neededCards;

        if (current >= neededCards)
        {
            UnlockItem();
        }
    }

    /// <summary>
    /// Saves the same data as SelectBottle.Select, but it neither checks the unlock flag nor moves
    /// the selection images.
    /// </summary>
    public void SelectBottle()
    {
        PlayerPrefsData.SaveBottleData(id, _name, _baseForce, _baseTorque);
    }

    public float GetBaseForce()
    {
        return _baseForce;
    }

    public float GetBaseTorque()
    {
        return _baseTorque;
    }

    private void CheckSelected()
    {
        if (PlayerPrefsData.GetBottleData().id == id)
            EnableSelection();
        else
            DisableSelection();
    }
}
