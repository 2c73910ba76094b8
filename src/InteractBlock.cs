/*
 * A world object that shows a floating label once the local player is in range and lets them pick
 * up its stored item with F. The stored item is filled from inspector fields at Start, and
 * GameManager can overwrite it through UpdateInteractBlockRpc. On pickup, the item goes to the
 * canvas InventoryManager and, unless disabled, the server is asked to destroy the object.
 * InventoryItem is a plain holder for a name, quantity and stacking data, with a guarded consume.
 */
using UnityEngine;
using Unity.Netcode;
using TMPro;

public class InteractBlock : NetworkBehaviour
{
    private NetworkObject LocalPlayerObject;
    [SerializeField] GameObject GameManager;
    GameObject MainCanvas;

    [SerializeField] GameObject InteractText;
    [SerializeField] float DistanceToInteract = 3;
    [SerializeField] bool DontDeleteOnPickup = false;

    /// <summary>
    /// GameManager writes this through RPC and reads it when resending block contents to joining
    /// clients.
    /// </summary>
    public InventoryItem TheStoredItem = new InventoryItem();
    [SerializeField] string StoredItemName = "";
    [SerializeField] int StoredItemQuantity = 0;

    private void Start()
    {
        // The inspector name fills in only an empty or null name. The quantity applies only when
        // it is nonzero, so 0 keeps the existing value.
        if (TheStoredItem.GetName() == "" || TheStoredItem.GetName() == null)
        {
            TheStoredItem.SetName(StoredItemName);
        }
        if (StoredItemQuantity != 0)
        {
            TheStoredItem.SetQuantity(StoredItemQuantity);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // These lookups by object name repeat every frame until they succeed.
        if (GameManager == null)
        {
            GameManager = GameObject.Find("GameManager");
        }
        if (MainCanvas == null)
        {
            MainCanvas = GameObject.Find("MainCanvas");
        }
        //Get the local player object
        if (LocalPlayerObject == null)
        {
            // Stays null until GameManager has cached the player, so the range check starts on a
            // later frame.
            LocalPlayerObject = GameManager.GetComponent<GameManager>().LocalPlayerObject;
        } else
        {
            // With the default range of 3, a player 2.9 units away sees the label and one 3.1 away
            // does not.
            if((LocalPlayerObject.transform.position - transform.position).magnitude <= DistanceToInteract)
            {
                //Display pick up text
                InteractText.GetComponent<TMP_Text>().text = TheStoredItem.GetName() + "[" + TheStoredItem.GetQuantity() + "X]";
                InteractText.transform.LookAt(LocalPlayerObject.GetComponent<PlayerScript>().Camera.transform.position);
                // LookAt points the text's forward axis at the camera, and turning it 180 degrees
                // keeps the text from showing mirrored.
                InteractText.transform.Rotate(Vector3.up, 180);
                InteractText.SetActive(true);

                //Check if an item has been picked up
                if(Input.GetKeyDown(KeyCode.F) && MainCanvas != null)
                {
                    // The InventoryManager receives this same InventoryItem instance.
                    MainCanvas.GetComponent<InventoryManager>().PickUpItem(TheStoredItem);
                    //Despawn
                    if (!DontDeleteOnPickup)
                    {
                        // With DontDeleteOnPickup set, the block stays in the world after pickup.
                        GameManager.GetComponent<GameManager>().DeleteNetworkObjectRpc(NetworkObjectId);
                    }
                } 

            } else
            {
                InteractText.SetActive(false);
            }
        }
    } 

}

public class InventoryItem
{
    [SerializeField] string ItemName;
    [SerializeField] int Quantity;
    [SerializeField] int MaxQuantity;
    [SerializeField] bool CanStack;
    public InventoryItem() {}
    public InventoryItem(string N, int Q) { ItemName = N; Quantity = Q; }
    //Setters and Getters
    public string GetName()
    {
        return ItemName;
    }
    public void SetName(string n)
    {
        ItemName = n;
    }
    public int GetQuantity()
    {
        return Quantity;
    }
    public void SetQuantity(int Q)
    {
        Quantity = Q;
    }
    public int GetMaxQuantity()
    {
        return MaxQuantity;
    }
    public void SetMaxQuantity(int newMaxQuantity)
    {
        MaxQuantity = newMaxQuantity;
    }
    public bool GetCanStack()
    {
        return CanStack;
    }
    public void SetCanStack(bool newCanStack)
    {
        CanStack = newCanStack;
    }

    //Changers
    public void AddToQuantity(int addingQuantity)
    {
        // Negative values subtract from the quantity.
        Quantity = Quantity + addingQuantity;
    }

    //Consuming
    //-Check
    public bool CheckIfCanConsume(int ConsumeAmount)
    {
        if (Quantity >= ConsumeAmount) { return true; }
        return false; 
    }
    public bool Consume(int ConsumeAmount)
    {
        // Example: with quantity 3, Consume(3) leaves 0, clears the name and returns true, while
        // Consume(4) changes nothing and returns false.
        if (Quantity >= ConsumeAmount) { Quantity = Quantity - ConsumeAmount;  if (Quantity <= 0) { ItemName = ""; } return true; }
        return false; 
    }


    ~InventoryItem(){}
}
