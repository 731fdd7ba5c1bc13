using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The row list under RankGrid, InviteGrid, GiftGrid and LastWeekGrid: one row per item, made
/// from itemPrefab, stacked downward cellHeight apart and named by index. The rows share no
/// base type, so they are driven by message: setIndex, then setData, then setLoad; OnRemove when
/// they are cleared.
/// </summary>
public class ListGrid : MonoBehaviour
{
	public GameObject itemPrefab;
	public float cellHeight = 100f;

	List<GameObject> items = new List<GameObject>();

	/// <summary>
	/// Replaces the rows with one row per entry of list, in order.
	/// </summary>
	public void setData(List<object> list)
	{
		itemClear();

		for(int i = 0; i < list.Count; i++)
		{
			GameObject go = (GameObject)Instantiate(itemPrefab);
			go.name = i.ToString();
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(0f, -i * cellHeight, 0f);
			go.transform.localScale = Vector3.one;

			go.SendMessage("setIndex", i);
			go.SendMessage("setData", list[i]);
			go.SendMessage("setLoad");
			items.Add(go);
		}
	}

	/// <summary>
	/// Rows that have OnRemove get it first; OnRemove drops only the row's component, so the row
	/// object itself is destroyed here.
	/// </summary>
	public void itemClear()
	{
		for(int i = 0; i < items.Count; i++)
		{
			items[i].SendMessage("OnRemove", SendMessageOptions.DontRequireReceiver);
			Destroy(items[i]);
		}
		items.Clear();
	}
}
