/*
 * Lets the player pick up to three items into equip slots, plus one special item, and reports
 * prices for the pick. equipdata is the selection: indexes 0 to 2 are the slots, ItemType.NOT
 * marks an empty slot, and an optional index 3 holds the special item. A type's int value minus
 * one indexes ListItems, so value 1 maps to ListItems[0] and 0 stays for NOT. Clicks go through
 * ClickButton to AddItem, AddSpecialItem or RemoveItem, which update icons and then fire
 * ChangeFunction when it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemDiscountPopup : MonoBehaviour, IPopup
{
	public delegate void StartDelegate();
	public delegate void ChangeDelegate();
	public delegate void CloseDelegate();

	public StartDelegate StartFunction;
	public ChangeDelegate ChangeFunction;
	public CloseDelegate CloseFunction;

	public List<ItemButton> ListItems;
	public List<EquipButton> equipItems;
	public UISprite item6Selected;

	public ItemButton specialItem;

	public GameObject buttonStart;
	public GameObject buttonClose;

	public UILabel orgPriceLabel;
	public UILabel salePriceLabel;
	public UISlicedSprite priceLine;

	public GameObject eng_item_docu;
	public GameObject jpn_item_docu;
	public GameObject kor_item_docu;

	List<ItemPopup.ItemType> equipdata = new List<ItemPopup.ItemType>();
	List<ItemPopup.ItemType> saleEquipdata = new List<ItemPopup.ItemType>();
	/// <summary>
	/// Rebuilds and returns the same shared list on each call, so a list returned earlier is
	/// overwritten. Slot order, NOT entries and any special item are all kept, each mapped through
	/// GetItemType_To_SaleItemType.
	/// </summary>
	public List<ItemPopup.ItemType> GetEquipItem(){
		saleEquipdata.Clear();
		foreach( ItemPopup.ItemType item in equipdata){
			ItemPopup.ItemType convertedItemType = ItemPopup.GetItemType_To_SaleItemType( item );
			saleEquipdata.Add(convertedItemType);
		}
		return saleEquipdata;
	}

	/// <summary>
	/// Sums priceValue for equipped items marked isMoney and skips NOT. For example, slots holding
	/// types 2 and 4, where only ListItems[1] is money-priced at 30, give 30.
	/// </summary>
	public int GetEquipPriceMoney(){
		int total = 0;

		for( int i = 0 ; i < equipdata.Count; i ++ ){
			int type = (int)equipdata[i];
			if( type != 0 ){
				if( ListItems[type-1].isMoney ){
					total += GetPrice( type - 1 );
				}
			}
		}

		return total;
	}

	public int GetEquipPriceGold(){
		int total = 0;
		for( int i = 0 ; i < equipdata.Count; i ++ ){
			int type = (int)equipdata[i];
			if( type != 0 ){
				if( !ListItems[type-1].isMoney ){
					total += GetPrice( type - 1 );
				}
			}
		}
		
		return total;
	}

	/// <summary>
	/// Reads the undiscounted price from the shop table, using the same zero-based index as
	/// ListItems.
	/// </summary>
	public int GetOrgPrice(int itemnum){
		return lormevex.Shop.itemPriceList[itemnum].money;
	}

	public int GetOrgEquipPriceMoney(){
		int total = 0;
		
		for( int i = 0 ; i < equipdata.Count; i ++ ){
			int type = (int)equipdata[i];
			if( type != 0 ){
				if( ListItems[type-1].isMoney ){
					total += GetOrgPrice( type - 1 );
				}
			}
		}
		
		return total;
	}

	/// <summary>
	/// Shows the undiscounted and discounted money totals. The strike line over the original widens
	/// from 33 to 50 once that total reaches 100, that is, three digits.
	/// </summary>
	public void UpdatePriceInfo(){
		int orgTotal = GetOrgEquipPriceMoney();
		int total = GetEquipPriceMoney();
		orgPriceLabel.text = orgTotal.ToString();
		orgPriceLabel.color = new Color( 0.243137255f, 0.388235294f, 0.611764706f, 1f);
		salePriceLabel.text = total.ToString() + "!";
		salePriceLabel.color = new Color( 1.0f, 0.258823529f, 0.360784314f, 1);
		if( orgTotal >= 100 ){
			VectorUtil.localscalex( priceLine.transform, 50f );
		}else{
			VectorUtil.localscalex( priceLine.transform, 33f );
		}
	}


	public void SetPrice( int itemnum, int price ){
		ListItems[itemnum].priceValue = price;
	}

	/// <summary>
	/// A zero price writes "free" into the item's label; other prices leave the label text
	/// unchanged.
	/// </summary>
	public void SetPrice( int itemnum, int price, bool money ){
		ListItems[itemnum].priceValue = price;
		if( price == 0 ){
			ListItems[itemnum].price.text = "free";
		}

		if( money ){
			ListItems[itemnum].isMoney = true;
		}else{
			ListItems[itemnum].isMoney = false;
		}
	}

	public void SetLevel(int itemnum , string level ){
	}

	public int GetPrice( int itemnum ){
		return ListItems[itemnum].priceValue;
	}

	void LocalizationStringObject(){
		eng_item_docu.SetActiveRecursively(false);
		jpn_item_docu.SetActiveRecursively(false);		
		kor_item_docu.SetActiveRecursively(false);

		switch ( Defines.Langauge ) {
		case SystemLanguage.Japanese:
			jpn_item_docu.SetActiveRecursively(true);
			break;
		case SystemLanguage.Korean:
			eng_item_docu.SetActiveRecursively(true);
			break;
		default:
			eng_item_docu.SetActiveRecursively(true);
			break;
		}
	}
	
	
	/// <summary>
	/// Listeners are attached once, guarded by buttonStart having no listener yet. The reset then
	/// undoes the last selection: a special item is toggled off, and each slot item's list icon is
	/// restored. equipdata is then rebuilt as three NOT entries with the slot icons hidden, and
	/// ChangeFunction fires on each step. On the first call equipdata is empty, so only the rebuild
	/// runs.
	/// </summary>
	public void Initialize(){
		LocalizationStringObject();
		Defines.ChangeLocalization( gameObject );
		if( buttonStart.GetComponent<UIEventListener>() == null ){
			for( int i = 0; i < ListItems.Count; i++ ){
				UIEventListener listener;
				listener = UIEventListener.Get( ListItems[i].button );
				listener.onClick += ClickButton;
			}
			UIEventListener listener_0 = UIEventListener.Get( equipItems[0].button );
			listener_0.onClick += ClickButton;
			UIEventListener listener_1 = UIEventListener.Get( equipItems[1].button );
			listener_1.onClick += ClickButton;
			UIEventListener listener_2 = UIEventListener.Get( equipItems[2].button );
			listener_2.onClick += ClickButton;
			UIEventListener listener_3 = UIEventListener.Get( buttonStart );
			listener_3.onClick += ClickButton;
			UIEventListener listener_4 = UIEventListener.Get( buttonClose );
			listener_4.onClick += ClickButton;
		}

		item6Selected.enabled = false;

		if( equipdata.Count == 4 ){
			AddSpecialItem( equipdata[3] );
		}
		for( int i = 0; i < equipdata.Count; i++ ){
			RemoveItem( equipdata[i] );
		}
		equipdata.Clear();
		equipdata.Add( ItemPopup.ItemType.NOT );
		equipdata.Add( ItemPopup.ItemType.NOT );
		equipdata.Add( ItemPopup.ItemType.NOT );
		AddItem( 0, ItemPopup.ItemType.NOT );
		AddItem( 1, ItemPopup.ItemType.NOT );
		AddItem( 2, ItemPopup.ItemType.NOT );

	}


	/// <summary>
	/// Shows only ListItems[5], with its icon visible but not clickable, and hides every other list
	/// button.
	/// </summary>
	public void SetEnableButton( int step ){
		for( int i = 0; i < ListItems.Count; i++ ){
			if( i == 5 ){
				ListItems[i].button.SetActiveRecursively(true);
				ListItems[i].button.collider.enabled = false;
				ListItems[i].icon.enabled = true;
				ListItems[i].icon.spriteName = "item_0"+(i+1);
			}else{
				ListItems[i].button.SetActiveRecursively(false);
				ListItems[i].button.collider.enabled = false;
				ListItems[i].icon.enabled = false;
			}
		}
	}

	/// <summary>
	/// Toggles the special item. With exactly three entries, it is appended as index 3, its list
	/// button stops taking clicks and its icon takes the "G" sprite. Any other count removes index
	/// 3 and restores the plain icon.
	/// </summary>
	public void AddSpecialItem( ItemPopup.ItemType type ){
		if( equipdata.Count == 3 ){
			equipdata.Add(type);
			ListItems[(int)type-1].button.collider.enabled = false;
			ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type+"G";
			item6Selected.enabled = true;
		}else{
			equipdata.RemoveAt(3);
			ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type;
			item6Selected.enabled = false;
		}

		if( ChangeFunction != null ){
			ChangeFunction();
		}
	}

	/// <summary>
	/// Toggles a regular item. If it is not equipped and a slot is free, it fills the first empty
	/// slot; if it is already equipped, it is removed. If all slots are full and the type is new,
	/// nothing changes and ChangeFunction does not fire.
	/// </summary>
	public void AddItem( ItemPopup.ItemType type ){

		int index = equipdata.IndexOf(ItemPopup.ItemType.NOT);
		int index_2 = equipdata.IndexOf(type);
		if( index != -1 && index_2 == -1){
			AddItem( index, type );
		}else if( index_2 != -1 ){
			RemoveItem( type );
		}
	}

	/// <summary>
	/// NOT empties slot num and hides its icon; index 3 has no slot icon. Otherwise, a different
	/// occupant is removed first, and type is placed only if it was not equipped anywhere before,
	/// so one item never fills two slots. For example, with A in slot 0, AddItem(1, A) leaves slot
	/// 1 empty.
	/// </summary>
	public void AddItem( int num, ItemPopup.ItemType type ){
		if( type == ItemPopup.ItemType.NOT ){
			if( equipdata[num] != ItemPopup.ItemType.NOT ){
				RemoveItem( equipdata[num] );
			}
			if( num != 3 ){
				equipItems[num].icon.enabled = false;
			}
		}else{
			int index = equipdata.IndexOf(type);
			if( equipdata[num] != type ){
				RemoveItem( equipdata[num] );
			}
			if( index == -1 ){
				equipdata[num] = type;
				equipItems[num].button.collider.enabled = true;
				equipItems[num].icon.enabled = true;
				equipItems[num].icon.spriteName = "item_0"+(int)type;
				ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type+"G";
			}
		}

		if( ChangeFunction != null ){
			ChangeFunction();
		}
	}

	/// <summary>
	/// Clears the first slot holding type and restores its list icon. NOT, or a type that is not
	/// equipped, changes nothing but still fires ChangeFunction.
	/// </summary>
	public void RemoveItem( ItemPopup.ItemType type ){
		int index = equipdata.IndexOf(type);
		if( index != -1 && type != ItemPopup.ItemType.NOT){
			equipdata[index] = ItemPopup.ItemType.NOT;
			equipItems[index].icon.enabled = false;
			ListItems[(int)type-1].icon.spriteName = "item_0"+(int)type;
		}

		if( ChangeFunction != null ){
			ChangeFunction();
		}
	}
	
	/// <summary>
	/// The three if chains are checked independently: list buttons 0 to 4 toggle regular items and
	/// button 5 the special one, slot buttons empty their slot, and then Start and Close run their
	/// callbacks.
	/// </summary>
	void ClickButton( GameObject go ){
		if( go == ListItems[0].button ){
			AddItem(ItemPopup.ItemType.HINT);
			SoundControl.instance.Play("GetSugar");
		}else if( go == ListItems[1].button ){
			AddItem(ItemPopup.ItemType.HEART);
			SoundControl.instance.Play("GetSugar");
		}else if( go == ListItems[2].button ){
			AddItem(ItemPopup.ItemType.STAR);
			SoundControl.instance.Play("GetSugar");
		}else if( go == ListItems[3].button ){
			AddItem(ItemPopup.ItemType.TIME);
			SoundControl.instance.Play("GetSugar");
		}else if( go == ListItems[4].button ){
			AddItem(ItemPopup.ItemType.COMBO);
			SoundControl.instance.Play("GetSugar");
		}else if( go == ListItems[5].button ){
			AddSpecialItem(ItemPopup.ItemType.SUPERSTAR);
			SoundControl.instance.Play("GetSugar");
		}

		if( go == equipItems[0].button ){
			RemoveItem(equipdata[0]);
			SoundControl.instance.Play("GetSugar");
		}else if( go == equipItems[1].button ){
			RemoveItem(equipdata[1]);
			SoundControl.instance.Play("GetSugar");
		}else if( go == equipItems[2].button ){
			RemoveItem(equipdata[2]);
			SoundControl.instance.Play("GetSugar");
		}

		if( go == buttonStart ){
			if( StartFunction != null ){
				StartFunction();
			}
		}else if( go == buttonClose ){
			if (CloseFunction != null) {
				CloseFunction();
			}
		}

	}

	public void SetVisible(bool b){
		if( b ){
			VectorUtil.localx( transform, 0f );
		}else{
			VectorUtil.localx( transform, 2500f );
		}
	}
}
