using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    public List<InventoryItem> Items = new List<InventoryItem>();

    public void PickUpItem(InventoryItem PickedItem)
    {   //Stack onto a held item of the same name, else take a new slot
        // Names must match exactly, so two drops of Seed, 5 and 2, end as one slot of 7.
        InventoryItem HeldItem = Items.Find(Item => Item.GetName() == PickedItem.GetName());
        if (HeldItem != null)
        {
            HeldItem.AddToQuantity(PickedItem.GetQuantity());
        } else
        {
            Items.Add(new InventoryItem(PickedItem.GetName(), PickedItem.GetQuantity()));
        }
    }
}
