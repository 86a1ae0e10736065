/*
 * Saves the id, name, force and torque of a chosen unlocked card as the current bottle. It then
 * clears every card's mark and marks the chosen one; locked cards are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBottle : MonoBehaviour
{
    [SerializeField] private CardData[] _cards;

    public void Select(CardData card)
    {
        if (!card.BIsUnlocked)
            return;
        
        PlayerPrefsData.SaveBottleData(card.GetId(), card.GetName(), card.GetBaseForce(), card.GetBaseTorque());

        for (int i = 0; i < _cards.Length; i++)
        {
            _cards[i].DisableSelection();
        }

        card.EnableSelection();
    }

    
}
