/// <summary>
/// A held item, pointing at the ItemData asset its effects come from.
/// </summary>
public class ItemInstance
{
	public ItemData itemData;
}
