/*
 * Loads the stored item data once, when this object wakes up.
 */
using UnityEngine;
public class LoadCards : MonoBehaviour
{
    private void Awake()
    {
        ItemsController.LoadItems();
    }
}
