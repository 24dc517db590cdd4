using UnityEngine;

/// <summary>
/// represents a store button with info on a specific product
/// </summary>
public class PurchaseButton : MonoBehaviour
{
    //reference to progress indicator spinner
    public GameObject progressIndicator;
    
    //sound indicating that player cannot buy this product
    public AudioClip cannotBuySound;
    
    //google play product id
    public string productID = string.Empty;
	
	// Use this for initialization
	void Start ()
    {
        // An empty ID is only logged; clicks still go ahead.
        if (productID.Equals(string.Empty))
        {
            Debug.LogError("Invalid product ID for In-App purchase button.");
        }
	}
	
	
    //handle button click
    void OnClick()
    {
	    // The consume call comes before the purchase; both use the same productID.
	    GoogleIAB.consumeProduct(productID);
	    GoogleIAB.purchaseProduct(productID);
    }
}
