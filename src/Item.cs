/*
 * Base component holding item metadata and stack counts. On Start it overwrites itemPrefab with
 * its own GameObject, replacing any inspector assignment.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public enum ItemType
    {
        GrowingPot,
        GrowingMedium,
        Seed,
        WateringCan,
        LightStand,
        GrowLight,
        Clippers,
        Product
    }
    public string itemName;
    public string itemDescription;
    public GameObject itemPrefab;
    public bool isStackable;
    public int currentStackedAmount = 1;
    public int maxStackableAmount;
    public ItemType itemType;
    // Start is called before the first frame update
    void Start()
    {
        itemPrefab = gameObject;
    }
}
