/// <summary>
/// How a store item is paid for: with coins, or with a code typed on the password device.
/// </summary>
public enum STOREITEM_TYPE
{
	COIN,
	PASSWORD
}
