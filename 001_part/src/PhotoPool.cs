using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Downloaded photos kept by URL, so a face already fetched is not fetched again. Users may
/// destroy a pooled texture, so a destroyed entry counts as missing and is dropped.
/// </summary>
public class PhotoPool
{
	static PhotoPool _instance = null;
	public static PhotoPool instance
	{
		get
		{
			if(_instance == null)
				_instance = new PhotoPool();
			return _instance;
		}
	}

	Dictionary<string, Texture> pool = new Dictionary<string, Texture>();

	public Texture getTexture(string url)
	{
		Texture tex;
		if(url == null || !pool.TryGetValue(url, out tex))
			return null;

		if(tex == null)
		{
			pool.Remove(url);
			return null;
		}
		return tex;
	}

	public void setTexture(string url, Texture2D tex)
	{
		pool[url] = tex;
	}
}
