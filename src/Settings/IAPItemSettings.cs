/*
 * Settings entry for one purchasable product, carrying its product name and separate Apple and
 * Google store item IDs under the IAP category.
 */
namespace Game.Settings
{
    [Attributes.SettingsCategory(CATEGORY)]
    public class IAPItemSettings : Settings
    {
        public const string CATEGORY = "IAP";
        public ShopProductNames ProductName;
        public string AppleItemID;
        public string GoogleItemID;
        public override string Category { get { return CATEGORY; } }
    }
}
