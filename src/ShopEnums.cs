/// <summary>
/// Shop enums: navigation buttons, purchase outcomes, product kinds and product names.
/// </summary>
public enum ButtonTypes
{
	NotDefined,
	Previous,
	Next
}

public enum IAPOperationStatus
{
	Success,
	Fail
}

public enum ProductType
{
	Consumable,
	NonConsumable,
	Subscription
}

public enum ShopProductNames
{
	ExtraLife
}
