// Stand-in for NGUI: UILabel, a line or lines of text whose printed size is measured from the text.
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>
	/// Printed size in units of the font size (the transform's scale): x the widest line, y the line
	/// count. Colour codes such as [FFFF00] and [-] are not printed. A fixed advance per glyph stands
	/// in for the bitmap font: half a unit for ASCII, a whole one for wide (e.g. CJK) characters.
	/// </summary>
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = StripColors(mText).Split('\n');
			float widest = 0f;
			foreach (string line in lines)
			{
				float w = 0f;
				foreach (char c in line) w += c < 0x80 ? 0.5f : 1f;
				if (w > widest) widest = w;
			}
			return new Vector2(widest, lines.Length);
		}
	}

	static string StripColors(string s)
	{
		StringBuilder sb = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == '[')
			{
				if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < s.Length && s[i + 7] == ']' && IsHex(s, i + 1, 6)) { i += 7; continue; }
			}
			sb.Append(s[i]);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; i++) if (!System.Uri.IsHexDigit(s[i])) return false;
		return true;
	}
}
