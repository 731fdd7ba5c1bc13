/*
 * Runs several NGUI popups that share one pattern: Initialize hooks button clicks to a private
 * handler through UIEventListener, SetVisible slides the popup on or off screen along local x, and
 * results leave through delegate fields that the caller assigns. The two item popups keep an equip
 * list of three slots, where NOT marks an empty slot and a fourth entry holds the special item.
 * Clicks toggle items in and out of those slots, keep slot and list icons in step, and fire
 * ChangeFunction so the caller can reread GetEquipItem and the price totals. The other popups only
 * pass on close, confirm or receive-all clicks, or show level-up labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPopup : MonoBehaviour, IPopup
{
	/// <summary>
	/// Each value except NOT, cast to int and reduced by one, is the ListItems index for that item,
	/// and the int itself is the digit in its sprite name. For example, HINT (1) maps to
	/// ListItems[0] and "item_01", so the order of these members matters.
	/// </summary>
	public enum ItemType
	{
		NOT = 0,
		HINT,
		HEART,
		STAR,
		TIME,
		COMBO,
		SUPERSTAR,
		REBIRTH,
		HINT_SALE,
		HEART_SALE,
		STAR_SALE,
		TIME_SALE,
		COMBO_SALE,
		SUPERSTAR_SALE
	}
	public delegate void StartDelegate();
	public StartDelegate StartFunction;
	public delegate void ChangeDelegate();
	public ChangeDelegate ChangeFunction;
	public delegate void CloseDelegate();
	public CloseDelegate CloseFunction;

	/// <summary>
	/// Holds one entry per equip slot, with NOT meaning empty; Initialize resets it to three NOTs
	/// and AddSpecialItem appends or drops a fourth entry. GetEquipItem returns this same list
	/// object, so callers see later changes.
	/// </summary>
	List<ItemType> equipdata = new List<ItemType>();
	
	public List<ItemButton> ListItems;
	public List<EquipButton> equipItems;
	public UISprite item6Selected;
	public ItemButton specialItem;
	public GameObject buttonStart;
	public GameObject buttonClose;

	public HeartDisplay heartDisplay;
	public UILabel label;

	/// <summary>
	/// Maps an item to a fixed number, with the sale variants numbered after the base ones; NOT
	/// falls to the default and yields -1.
	/// </summary>
	public int GetServerItemNum(ItemType type)
	{
		switch(type)
		{
		case ItemType.HINT: return 0;
		case ItemType.HEART: return 1;
		case ItemType.STAR: return 3;
		case ItemType.TIME: return 4;
		case ItemType.COMBO: return 5;
		case ItemType.SUPERSTAR: return 6;
		case ItemType.REBIRTH: return 7;

		case ItemType.HINT_SALE: return 8;
		case ItemType.HEART_SALE: return 9;
		case ItemType.STAR_SALE: return 10;
		case ItemType.TIME_SALE: return 11;
		case ItemType.COMBO_SALE: return 12;
		case ItemType.SUPERSTAR_SALE: return 13;
		default: return -1;
		}
	}

	/// <summary>
	/// Returns the sale counterpart of a base item; REBIRTH, NOT and values already on sale come
	/// back unchanged.
	/// </summary>
	public static ItemType GetItemType_To_SaleItemType(ItemType type)
	{
		switch(type)
		{
		case ItemType.HINT: return ItemType.HINT_SALE;
		case ItemType.HEART: return ItemType.HEART_SALE;
		case ItemType.STAR: return ItemType.STAR_SALE;
		case ItemType.TIME: return ItemType.TIME_SALE;
		case ItemType.COMBO: return ItemType.COMBO_SALE;
		case ItemType.SUPERSTAR: return ItemType.SUPERSTAR_SALE;
		default: return type;
		}
	}
	/// <summary>
	/// Inverse of the mapping above; non-sale values come back unchanged, so applying it to a base
	/// item is harmless.
	/// </summary>
	public static ItemType GetSaleItemType_To_ItemType(ItemType type)
	{
		switch(type)
		{
		case ItemType.HINT_SALE: return ItemType.HINT;
		case ItemType.HEART_SALE: return ItemType.HEART;
		case ItemType.STAR_SALE: return ItemType.STAR;
		case ItemType.TIME_SALE: return ItemType.TIME;
		case ItemType.COMBO_SALE: return ItemType.COMBO;
		case ItemType.SUPERSTAR_SALE: return ItemType.SUPERSTAR;
		default: return type;
		}
	}

	public static bool IsSaleItemType(ItemType type)
	{
		if(type == ItemType.HINT_SALE ||
		   type == ItemType.HEART_SALE ||
		   type == ItemType.STAR_SALE ||
		   type == ItemType.TIME_SALE ||
		   type == ItemType.COMBO_SALE ||
		   type == ItemType.SUPERSTAR_SALE)
			return true;

		return false;
	}

	public List<ItemType> GetEquipItem()
	{
		return equipdata;
	}

	/// <summary>
	/// Sums the stored prices of equipped items whose isMoney is true, skipping empty slots; the
	/// loop also covers the special fourth entry. Example: HINT at 100 candy plus STAR at 50 gold
	/// gives 100 here and 50 from GetEquipPriceGold.
	/// </summary>
	public int GetEquipPriceMoney()
	{
		int total = 0;
		for(int i=0; i<equipdata.Count;i++)
		{
			int num = (int)equipdata[i];
			if(num == 0)
				continue;

			if(ListItems[num-1].isMoney)
			{
				total += GetPrice(num-1);
			}
		}
		return total;
	}

	public int GetEquipPriceGold()
	{
		int total = 0;
		for(int i=0; i<equipdata.Count;i++)
		{
			int num = (int)equipdata[i];
			if(num == 0)
				continue;

			if(!ListItems[num-1].isMoney)
			{
				total += GetPrice(num-1);
			}
		}
		return total;
	}
		
	/// <summary>
	/// Updates only the stored price and its label; the currency sprite and isMoney stay as they
	/// were.
	/// </summary>
	public void SetPrice(int itemnum, int price)
	{
		ListItems[itemnum].priceValue = price;

		ListItems[itemnum].price.text = price.ToString();
	}
	
	/// <summary>
	/// A price of zero shows "free" instead of 0, while priceValue stays 0, so the totals are
	/// unchanged. The money flag picks the candy or coin sprite and sets the isMoney flag that the
	/// two total methods read.
	/// </summary>
	public void SetPrice(int itemnum, int price, bool money)
	{
		ListItems[itemnum].price.text = price.ToString();
		ListItems[itemnum].priceValue = price;

		if(price == 0)
			ListItems[itemnum].price.text = "free";

		if(money)
		{
			ListItems[itemnum].money.spriteName = "icon_candy";
			ListItems[itemnum].isMoney = true;
		}
		else
		{
			ListItems[itemnum].money.spriteName = "icon_coin";
			ListItems[itemnum].isMoney = false;
		}
	}
	public void SetLevel(int itemnum, string level)
	{
		ListItems[itemnum].level.text = "Lv." + level;
	}

	public int GetPrice(int itemnum)
	{
		return ListItems[itemnum].priceValue;
	}

	/// <summary>
	/// Enables or disables the colliders of every list and slot button and switches the hint label
	/// between two Defines texts.
	/// </summary>
	public void EnableChangeItem(bool change)
	{
		if(change)
		{
			EnableItemButtonAll(true);
			label.text = Defines.ListItems[6];
		}
		else
		{
			EnableItemButtonAll(false);
			label.text = Defines.ListItems[7];
		}
	}

	/// <summary>
	/// Resets the popup for a new showing: label, price texts, click wiring, empty slots and
	/// enabled buttons. Price texts are taken by position from Defines.ListItemPrices, so that
	/// array needs at least as many entries as ListItems.
	/// </summary>
	public void Initialize()
	{
		label.text = Defines.ListItems[6];
			
		for(int i=0; i<ListItems.Count; i++)
		{
			ListItems[i].price.text = Defines.ListItemPrices[i];
		}

		// UIEventListener.Get adds the listener component when it is missing, so its presence on
		// buttonStart shows that the handlers were already wired. Without this check, each call
		// would add ClickButton again, and one click would run it several times.
		if(buttonStart.GetComponent<UIEventListener>() == null)
		{
			for(int i=0; i<ListItems.Count; i++)
			{
				UIEventListener listener = UIEventListener.Get(ListItems[i].button);
				listener.onClick += ClickButton;
			}

			UIEventListener eventlistener;
			eventlistener = UIEventListener.Get(equipItems[0].button);
			eventlistener.onClick += ClickButton;
			eventlistener = UIEventListener.Get(equipItems[1].button);
			eventlistener.onClick += ClickButton;
			eventlistener = UIEventListener.Get(equipItems[2].button);
			eventlistener.onClick += ClickButton;

			UIEventListener listenerstart = UIEventListener.Get(buttonStart);
			listenerstart.onClick += ClickButton;

			UIEventListener listenerClose = UIEventListener.Get(buttonClose);
			listenerClose.onClick += ClickButton;
		}

		item6Selected.enabled = false;
		
		// Rebuilding the list drops any special fourth entry. Because every slot is already NOT,
		// the three AddItem calls only hide the slot icons and fire ChangeFunction.
		equipdata.Clear();
		equipdata.Add(ItemType.NOT);
		equipdata.Add(ItemType.NOT);
		equipdata.Add(ItemType.NOT);

		AddItem(0, ItemType.NOT);
		AddItem(1, ItemType.NOT);
		AddItem(2, ItemType.NOT);
		EnableItemButtonAll(true);
	}

	/// <summary>
	/// Shows items whose index is at or below step, with icon, currency and price, and hides the
	/// rest, showing their level label instead. For example, step 2 shows ListItems[0] to [2].
	/// </summary>
	public void SetEnableButton(int step)
	{
		for(int i=0; i<ListItems.Count; i++)
		{
			if(step >= i)
			{
				ListItems[i].button.SetActiveRecursively(true);
				ListItems[i].icon.enabled = true;
				ListItems[i].icon.spriteName = "item_0"+ (i+1);
				ListItems[i].money.enabled = true;
				ListItems[i].price.enabled = true;
				ListItems[i].level.enabled = false;
			}
			else
			{
				ListItems[i].button.SetActiveRecursively(false);
				ListItems[i].icon.enabled = false;
				ListItems[i].money.enabled = false;
				ListItems[i].price.enabled = false;
				ListItems[i].level.enabled = true;
			}
		}
	}

	/// <summary>
	/// Acts as a toggle keyed on the list length. With three entries it appends type as the fourth
	/// entry and marks it selected; otherwise it removes index 3, which assumes the fourth entry
	/// exists.
	/// </summary>
	public void AddSpecialItem(ItemType type)
	{
		if(equipdata.Count == 3)
		{
			equipdata.Add(type);
			ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type+"G";
			item6Selected.enabled = true;
		}
		else
		{
			equipdata.RemoveAt(3);
			ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type;
			item6Selected.enabled = false;
		}

		if(ChangeFunction != null)
			ChangeFunction();
	}
	/// <summary>
	/// Toggles an item. If it is already equipped, it is removed. Otherwise it goes into the first
	/// empty slot, or nothing happens when all three are full. Example: with [HINT, NOT, NOT], STAR
	/// lands in slot 1, and HINT again empties slot 0.
	/// </summary>
	public void AddItem(ItemType type)
	{
		int index = equipdata.IndexOf(ItemType.NOT);
		int index2 = equipdata.IndexOf(type);
		if(index != -1 && index2 == -1)
		{
			AddItem(index, type);
		}
		else if( index2 != -1)
		{
			RemoveItem(type);
		}
	}

	/// <summary>
	/// Puts type into slot num, first evicting whatever that slot held. Passing NOT clears the
	/// slot; index 3 is the special entry, so its slot icon is not touched.
	/// </summary>
	public void AddItem(int num, ItemType type)
	{
		if(type == ItemType.NOT)
		{
			if(equipdata[num] != ItemType.NOT)
				RemoveItem(equipdata[num]);

			if(num != 3)
				equipItems[num].icon.enabled = false;
		}
		else
		{
			// Looked up before the eviction below, so it records whether type sat in any slot
			// beforehand. If type sat in another slot, this slot's occupant is still evicted, but
			// type is not placed.
			int temp = equipdata.IndexOf(type);
			if(equipdata[num] != type)
				RemoveItem(equipdata[num]);

			if(temp == -1)
			{
				equipdata[num] = type;
				equipItems[num].icon.enabled = true;
				equipItems[num].icon.spriteName = "item_0" + (int)type;
				ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type+"G";
			}
		}


		// ChangeFunction can run more than once per call, because each RemoveItem above fires it
		// too.
		if(ChangeFunction != null)
			ChangeFunction();
	}

	/// <summary>
	/// Empties the first slot holding type and restores its list icon to the plain sprite. NOT or
	/// an unequipped type changes nothing, but ChangeFunction still fires.
	/// </summary>
	public void RemoveItem(ItemType type)
	{
		int num = equipdata.IndexOf(type);
		if(num != -1 && type != ItemType.NOT)
		{
			equipdata[num] = ItemType.NOT;
			equipItems[num].icon.enabled = false;
			ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type;
		}
		if(ChangeFunction != null)
			ChangeFunction();
	}

	public void EnableItemButtonAll(bool enable)
	{
		for(int i=0; i<ListItems.Count; i++)
		{
			ListItems[i].button.collider.enabled = enable;
		}
		for(int i=0; i<equipItems.Count; i++)
		{
			equipItems[i].button.collider.enabled = enable;
		}
	}

	/// <summary>
	/// One handler serves every wired button, told apart by the GameObject clicked. The sixth list
	/// button takes the special path, and the item buttons also put that item's Defines text into
	/// the label.
	/// </summary>
	void ClickButton(GameObject go)
	{
		if(go == ListItems[0].button) //hint
		{
			AddItem(ItemType.HINT);
			label.text = Defines.ListItems[0];
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[1].button) //heart
		{
			AddItem(ItemType.HEART);
			label.text = Defines.ListItems[1];
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[2].button) //star
		{
			AddItem(ItemType.STAR);
			label.text = Defines.ListItems[2];
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[3].button) //time
		{
			AddItem(ItemType.TIME);
			label.text = Defines.ListItems[3];
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[4].button) //combo
		{
			AddItem(ItemType.COMBO);
			label.text = Defines.ListItems[4];
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[5].button) //super star
		{
			AddSpecialItem(ItemType.SUPERSTAR);
			label.text = Defines.ListItems[5];
			SoundControl.instance.Play("GetSugar");
		}

		// A slot click removes whatever the slot holds; an empty slot passes NOT, which RemoveItem
		// ignores apart from firing ChangeFunction.
		if(go == equipItems[0].button) //0
		{
			RemoveItem(equipdata[0]);
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == equipItems[1].button) //1
		{
			RemoveItem(equipdata[1]);
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == equipItems[2].button) // 2
		{
			RemoveItem(equipdata[2]);
			SoundControl.instance.Play("GetSugar");
		}

		if(go == buttonStart)
		{
			if(StartFunction != null)
				StartFunction();
		}
		else if(go == buttonClose)
		{
			if(CloseFunction != null)
				CloseFunction();
		}
	}

	/// <summary>
	/// Hides the popup by moving it 2500 units along local x instead of deactivating it, so its
	/// objects and listeners stay active.
	/// </summary>
	public void SetVisible(bool b)
	{
		if(b) 
			VectorUtil.localx(transform, 0f);
		else 
			VectorUtil.localx(transform, 2500f);
	}
}

/// <summary>
/// Groups the widgets and price state of one list entry. Unity serializes the public fields for the
/// inspector, but the private backing fields of the two properties are not serialized, so prices
/// and currency must be set in code.
/// </summary>
[System.Serializable]
public class ItemButton
{
	public GameObject button;
	public UISprite icon;
	public UISprite money;
	public UILabel price;
	public UILabel level;

	public int priceValue
	{
		get
		{
			return _priceValue;
		}
		set
		{
			_priceValue = value;
		}
	}

	//true = candy, false = gold
	public bool isMoney
	{
		get
		{
			return _isMoney;
		}
		set
		{
			_isMoney = value;
		}
	}
	private int _priceValue;
	private bool _isMoney;
}

[System.Serializable]
public class EquipButton
{
	public GameObject button;
	public UISprite icon;
}





/// <summary>
/// Mirrors ItemPopup's equip logic for another screen. Here, equipping turns off the collider of
/// the filled slot or of the special list button, it adds per-language text objects, and it has no
/// label or price setup.
/// </summary>
public class ItemRebirthPopup : MonoBehaviour, IPopup
{
	public delegate void StartDelegate();
	public StartDelegate StartFunction;
	public delegate void ChangeDelegate();
	public ChangeDelegate ChangeFunction;
	public delegate void CloseDelegate();
	public CloseDelegate CloseFunction;

	List<ItemPopup.ItemType> equipdata = new List<ItemPopup.ItemType>();
	
	public List<ItemButton> ListItems;
	public List<EquipButton> equipItems;
	public UISprite item6Selected;
	public ItemButton specialItem;
	public GameObject buttonStart;
	public GameObject buttonClose;

	public GameObject eng_item_name;
	public GameObject eng_item_desc;
	public GameObject eng_item_desc2;
	
	public GameObject jpn_item_name;
	public GameObject jpn_item_desc;
	public GameObject jpn_item_desc2;
	
	public GameObject kor_item_name;
	public GameObject kor_item_desc;
	public GameObject kor_item_desc2;


	public List<ItemPopup.ItemType> GetEquipItem()
	{
		return equipdata;
	}
	
	public int GetEquipPriceMoney()
	{
		int total = 0;
		for(int i=0; i<equipdata.Count;i++)
		{
			int num = (int)equipdata[i];
			if(num == 0)
				continue;



			if(ListItems[num-1].isMoney)
			{
				total += GetPrice(num-1);
			}
		}
		return total;
	}
	
	public int GetEquipPriceGold()
	{
		int total = 0;
		for(int i=0; i<equipdata.Count;i++)
		{
			int num = (int)equipdata[i];
			if(num == 0)
				continue;
			
			if(!ListItems[num-1].isMoney)
			{
				total += GetPrice(num-1);
			}
		}
		return total;
	}

	public void SetPrice(int itemnum, int price)
	{
	}
	
	public void SetPrice(int itemnum, int price, bool money)
	{
	}
	
	public int GetPrice(int itemnum)
	{
		return ListItems[itemnum].priceValue;
	}



	/// <summary>
	/// Hides every language set and then shows one. Japanese shows the jpn objects, and every other
	/// language, Korean included, shows the eng objects.
	/// </summary>
	private void LocalizationStringObject()
	{
		eng_item_name.SetActiveRecursively(false);
		eng_item_desc.SetActiveRecursively(false);
		eng_item_desc2.SetActiveRecursively(false);
		
		jpn_item_name.SetActiveRecursively(false);
		jpn_item_desc.SetActiveRecursively(false);
		jpn_item_desc2.SetActiveRecursively(false);
		
		kor_item_name.SetActiveRecursively(false);
		kor_item_desc.SetActiveRecursively(false);
		kor_item_desc2.SetActiveRecursively(false);


		switch(Defines.Langauge)
		{
		case SystemLanguage.Japanese:
			jpn_item_name.SetActiveRecursively(true);
			jpn_item_desc.SetActiveRecursively(true);
			jpn_item_desc2.SetActiveRecursively(true);
			break;
		case SystemLanguage.Korean:
		default:
			eng_item_name.SetActiveRecursively(true);
			eng_item_desc.SetActiveRecursively(true);
			eng_item_desc2.SetActiveRecursively(true);
			break;
		}

		
	}

	public void Initialize()
	{
		LocalizationStringObject();
		Defines.ChangeLocalization(gameObject);
	
		// Same one-time wiring guard as in ItemPopup: the listener component's presence on
		// buttonStart means the handlers are already attached.
		if(buttonStart.GetComponent<UIEventListener>() == null)
		{
			for(int i=0; i<ListItems.Count; i++)
			{
				UIEventListener listener = UIEventListener.Get(ListItems[i].button);
				listener.onClick += ClickButton;
			}
			
			UIEventListener eventlistener;
			eventlistener = UIEventListener.Get(equipItems[0].button);
			eventlistener.onClick += ClickButton;
			eventlistener = UIEventListener.Get(equipItems[1].button);
			eventlistener.onClick += ClickButton;
			eventlistener = UIEventListener.Get(equipItems[2].button);
			eventlistener.onClick += ClickButton;

			UIEventListener listenerstart = UIEventListener.Get(buttonStart);
			listenerstart.onClick += ClickButton;

			UIEventListener listenerClose = UIEventListener.Get(buttonClose);
			listenerClose.onClick += ClickButton;
		}
		
		item6Selected.enabled = false;
		
		equipdata.Clear();
		equipdata.Add(ItemPopup.ItemType.NOT);
		equipdata.Add(ItemPopup.ItemType.NOT);
		equipdata.Add(ItemPopup.ItemType.NOT);
		
		AddItem(0, ItemPopup.ItemType.NOT);
		AddItem(1, ItemPopup.ItemType.NOT);
		AddItem(2, ItemPopup.ItemType.NOT);
	}
	
	public void SetEnableButton(int step)
	{
		for(int i=0; i<ListItems.Count; i++)
		{
			if(step >= i)
			{
				ListItems[i].button.SetActiveRecursively(true);
				ListItems[i].icon.enabled = true;
				ListItems[i].icon.spriteName = "item_0"+ (i+1);
			}
			else
			{
				ListItems[i].button.SetActiveRecursively(false);
				ListItems[i].icon.enabled = false;
			}
		}
	}
	
	public void AddSpecialItem(ItemPopup.ItemType type)
	{
		if(equipdata.Count == 3)
		{
			equipdata.Add(type);
			// Once the special item is equipped its list button stops taking clicks, so the
			// removal branch below cannot be reached through ClickButton.
			ListItems[(int)type-1].button.collider.enabled = false;
			ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type+"G";
			item6Selected.enabled = true;
		}
		else
		{
			equipdata.RemoveAt(3);
			ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type;
			item6Selected.enabled = false;
		}
		
		if(ChangeFunction != null)
			ChangeFunction();
	}
	public void AddItem(ItemPopup.ItemType type)
	{
		int index = equipdata.IndexOf(ItemPopup.ItemType.NOT);
		int index2 = equipdata.IndexOf(type);
		if(index != -1 && index2 == -1)
		{
			AddItem(index, type);
		}
		else if( index2 != -1)
		{
			RemoveItem(type);
		}
	}
	
	public void AddItem(int num, ItemPopup.ItemType type)
	{
		if(type == ItemPopup.ItemType.NOT)
		{
			if(equipdata[num] != ItemPopup.ItemType.NOT)
				RemoveItem(equipdata[num]);
			
			if(num != 3)
				equipItems[num].icon.enabled = false;
		}
		else
		{
			int temp = equipdata.IndexOf(type);
			if(equipdata[num] != type)
				RemoveItem(equipdata[num]);
			
			if(temp == -1 )
			{
				equipdata[num] = type;
				
				// With the collider of the filled slot turned off, clicking that slot no longer
				// reaches ClickButton's slot-removal branch; list-button toggles still remove the
				// item.
				equipItems[num].button.collider.enabled = false;
				equipItems[num].icon.enabled = true;
				equipItems[num].icon.spriteName = "item_0" + (int)type;
				ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type+"G";
			}
		}
		
		
		if(ChangeFunction != null)
			ChangeFunction();
	}
	public void RemoveItem(ItemPopup.ItemType type)
	{
		int num = equipdata.IndexOf(type);
		if(num != -1 && type != ItemPopup.ItemType.NOT)
		{
			equipdata[num] = ItemPopup.ItemType.NOT;
			equipItems[num].icon.enabled = false;
			ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type;
		}
		if(ChangeFunction != null)
			ChangeFunction();
	}
	
	void ClickButton(GameObject go)
	{
		if(go == ListItems[0].button) //hint
		{
			AddItem(ItemPopup.ItemType.HINT);
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[1].button) //heart
		{
			AddItem(ItemPopup.ItemType.HEART);
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[2].button) //star
		{
			AddItem(ItemPopup.ItemType.STAR);
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[3].button) //time
		{
			AddItem(ItemPopup.ItemType.TIME);
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[4].button) //combo
		{
			AddItem(ItemPopup.ItemType.COMBO);
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == ListItems[5].button) //super star
		{
			AddSpecialItem(ItemPopup.ItemType.SUPERSTAR);
			SoundControl.instance.Play("GetSugar");
		}
		
		if(go == equipItems[0].button) //0
		{
			RemoveItem(equipdata[0]);
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == equipItems[1].button) //1
		{
			RemoveItem(equipdata[1]);
			SoundControl.instance.Play("GetSugar");
		}
		else if(go == equipItems[2].button) // 2
		{
			RemoveItem(equipdata[2]);
			SoundControl.instance.Play("GetSugar");
		}
		
		if(go == buttonStart)
		{
			if(StartFunction != null)
				StartFunction();
		}
		else if(go == buttonClose)
		{
			if(CloseFunction != null)
				CloseFunction();
		}
	}


	public void SetVisible(bool b)
	{
		if(b) 
			VectorUtil.localx(transform, 0f);
		else 
			VectorUtil.localx(transform, 2500f);
	}
}





/// <summary>
/// Shows a close button only; any click on it calls CloseFunction, if one is set.
/// </summary>
public class LastWeekPopup : MonoBehaviour, IPopup
{
	public delegate void CloseDelegate();
	public CloseDelegate CloseFunction;
	public GameObject buttonClose;

	public void Initialize()
	{
		if(buttonClose.GetComponent<UIEventListener>() == null)
		{
			UIEventListener listener = UIEventListener.Get(buttonClose);
			listener.onClick += ClickButton;
		}
	}

	public void SetVisible(bool b)
	{
		if(b) 
			VectorUtil.localx(transform, 0f);
		else 
			VectorUtil.localx(transform, 2500f);
	}

	void ClickButton(GameObject go)
	{
		if(CloseFunction != null)
			CloseFunction();
	}
}


/// <summary>
/// Level-up popup: Play fills the bonus labels, shows the popup and starts boomanim. View reveals
/// the two layers and animates the level number to the value Play stored, so Play must run first.
/// </summary>
public class LevelUpPopup : MonoBehaviour, IPopup
{
	public delegate void ConfirmDelegate();
	public ConfirmDelegate ConfirmFunction;
	public Animation boomanim;

	public GameObject buttonConfirm;
	public GameObject layer_bg;
	public GameObject layer_text;

	public NumberUI ui_level;
	public UILabel bonuspercent;
	public UILabel bonus2;
	private int level;

	public void Initialize()
	{
		if(buttonConfirm.GetComponent<UIEventListener>() == null)
		{
			UIEventListener listener = UIEventListener.Get(buttonConfirm);
			listener.onClick += OnClick;
		}

		// Both layers start hidden and are shown only when View runs.
		layer_bg.SetActiveRecursively(false);
		layer_text.SetActiveRecursively(false);
	}

	void OnClick(GameObject go)
	{
		if(go == buttonConfirm)
		{
			if(ConfirmFunction != null)
				ConfirmFunction();
		}
	}

	public void SetVisible(bool b)
	{
		if(b) 
			VectorUtil.localZero(transform);
		else 
			VectorUtil.localx(gameObject.transform, 1000f);
	}

	/// <summary>
	/// Stores lv for View rather than showing it now. The percent label gets a "%" suffix, for
	/// example per 20 shows "20%".
	/// </summary>
	public void Play(int lv, int per, int b2)
	{
		level = lv;
		bonus2.text = b2.ToString();

		bonuspercent.text = per+"%";
		SetVisible(true);
		boomanim.Play();
	}

	void View()
	{
		layer_bg.SetActiveRecursively(true);
		layer_text.SetActiveRecursively(true);

		// isChange is off while ui_level is initialised and turned on with a time of 0.4 before
		// value is assigned, so only the new level goes through the change setting.
		ui_level.animate.isChange = false;
		ui_level.Initialize();
		ui_level.animate.isChange = true;
		ui_level.animate.time = 0.4f;

		ui_level.value = level;
	}
}










/// <summary>
/// Mail popup: the close button calls CloseFunction, and the receive-all button asks mailGrid to
/// receive every mail.
/// </summary>
public class MailPopup : MonoBehaviour, IPopup
{
	public delegate void CloseDelegate();
	public CloseDelegate CloseFunction;
	public MailGrid mailGrid;
	public GameObject buttonClose;
	public GameObject buttonReceiveAll;
	public HeartDisplay heartDisplay;

	public void Initialize()
	{
		// Both buttons are wired together, but only buttonClose is checked for an existing
		// listener, so a second call adds no handler to either button.
		if(buttonClose.GetComponent<UIEventListener>() == null)
		{
			UIEventListener listener = UIEventListener.Get(buttonClose);
			listener.onClick += ClickButton;

			listener = UIEventListener.Get(buttonReceiveAll);
			listener.onClick += ClickButton;
		}
	}

	public void SetVisible(bool b)
	{
		if(b) 
			VectorUtil.localx(transform, 0f);
		else 
			VectorUtil.localx(transform, 2500f);
	}

	void ClickButton(GameObject go)
	{
		if(go == buttonClose)
		{
			if(CloseFunction != null)
				CloseFunction();
		}
		else if(go == buttonReceiveAll)
		{
			mailGrid.ReceiveAll();
		}
	}
}
