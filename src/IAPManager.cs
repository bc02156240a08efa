using UnityEngine;
using Billing;

/// <summary>
/// The in-app purchase that removes the ads: asks the store, and saves the purchase once it is paid.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static IAPManager Instance { get; set; }

    public IStore store = new AppStore();

    void Awake()
    {
        Instance = this;
    }

    public void BuyRemoveAds()
    {
        store.Purchase("remove_ads", paid =>
        {
            if (paid)
            {
                SaveData.Instance.SaveBoughtADS();
            }
        });
    }
}
