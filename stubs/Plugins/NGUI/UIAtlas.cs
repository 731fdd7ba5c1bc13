// Stand-in for NGUI: UIAtlas, the list of the named images of one texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return null;
	}
}
