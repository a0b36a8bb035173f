// Stand-in for the store plugin (in-app purchases): plain .NET replacement that answers unpaid.
// Its products are the values of ShopProductNames. Init answers Success with every product not active;
// a purchase answers Fail; a restore answers Success only for a product that is owned, and nothing is
// owned unless a test sets it with SetOwnedForTest.
using System;
using System.Collections.Generic;

public class StoreProduct
{
    public string productName;
    public bool active;
    public string localizedPriceString;
}

public class IAPManager
{
    private static IAPManager s_Instance;

    private readonly HashSet<ShopProductNames> m_Owned = new HashSet<ShopProductNames>();

    public static IAPManager Instance
    {
        get { return s_Instance ?? (s_Instance = new IAPManager()); }
    }

    public void InitializeIAPManager(Action<IAPOperationStatus, string, List<StoreProduct>> callback)
    {
        var products = new List<StoreProduct>();
        foreach (ShopProductNames product in Enum.GetValues(typeof(ShopProductNames)))
            products.Add(CreateProduct(product, false));

        callback(IAPOperationStatus.Success, "Initialized", products);
    }

    public void BuyProduct(ShopProductNames product, Action<IAPOperationStatus, string, StoreProduct> callback)
    {
        callback(IAPOperationStatus.Fail, "Purchase not paid", CreateProduct(product, false));
    }

    public void RestorePurchases(Action<IAPOperationStatus, string, StoreProduct> callback)
    {
        if (m_Owned.Count == 0)
        {
            callback(IAPOperationStatus.Fail, "Nothing to restore", null);
            return;
        }

        foreach (ShopProductNames product in m_Owned)
            callback(IAPOperationStatus.Success, "Restored", CreateProduct(product, true));
    }

    /// <summary>
    /// For tests only: marks a product owned, so that a restore answers it.
    /// </summary>
    public void SetOwnedForTest(ShopProductNames product)
    {
        m_Owned.Add(product);
    }

    private static StoreProduct CreateProduct(ShopProductNames product, bool active)
    {
        return new StoreProduct { productName = product.ToString(), active = active, localizedPriceString = "$0.99" };
    }
}
