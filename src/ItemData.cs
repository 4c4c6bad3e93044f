/*
 * Holds one item's ID, price and life, read from ItemTable by index; the empty constructor leaves
 * ID null and the numbers at zero.
 */
using UnityEngine;

public class ItemData
{
	public int		Index       { set; get; }
	public string	ItemID      { set; get; }
	public int		Price       { set; get; }
	public int		Life        { set; get; }

	public ItemData(int index)
	{
		this.Index      = index;
		this.ItemID     = ItemTable.GetID(index);
		this.Price      = ItemTable.GetPrice(index);
		this.Life       = ItemTable.GetLife(index);
	}

    public ItemData()
    {
		// do nothing.
    }
}
