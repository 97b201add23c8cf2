using UnityEngine;

namespace LormeTix.Services
{
    /// <summary>
    /// Buys products from the store. A completed purchase is handed back to the shop item that asked.
    /// </summary>
    public class IAPController : MonoBehaviour
    {
        public void BuyProduct(string productId, AddCoin caller)
        {
            Store.Purchase(productId, (paid, error) =>
            {
                if (paid)
                {
                    caller.ProcessDonePurchase();
                }
                else
                {
                    Debug.Log("Purchase of " + productId + " failed: " + error);
                }
            });
        }
    }
}
