/// <summary>
/// The store's filters: room decorations and costumes.
/// </summary>
public enum STOREITEM_CATEGORY
{
	DECORATION,
	CLOTH
}
