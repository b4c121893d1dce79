/*
 * Base shop tile: Init binds it to a shop data row by index and calls the virtual SetType, which
 * subclasses override along with OnClickThis and Refresh.
 */
using UnityEngine;

public class ProgressShopItemBox : MonoBehaviour
{
	public enum ShopItemType
	{
		gold,
		crystal,
		nyanco,
		pack,
		item,
		movie,
		buff
	}

	public UILabel nameLabel;

	public UILabel descLabel;

	public UISprite itemIcon;

	public UILabel buttonLabel;

	public ShopItemType itemType;

	protected xmlProgressShopData db;

	public int thisIndex { get; private set; }

	protected ProgressShopPacket packet => ProgressGlobalData.instance.packetShop;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Init(ShopItemType type, int index)
	{
		// db must be loaded before SetType, because the subclasses read it there.
		base.name = $"{index:00}";
		thisIndex = index;
		db = ProgressGlobalData.instance.FindShopItem(index);
		SetType(type);
	}

	public void Remove()
	{
		// Detaching first removes the tile from its parent at once, since Destroy takes effect
		// only later in the frame.
		base.transform.parent = null;
		Object.Destroy(base.gameObject);
	}

	protected virtual void SetType(ShopItemType type)
	{
	}

	public virtual void OnClickThis()
	{
	}

	public virtual void Refresh()
	{
	}
}
