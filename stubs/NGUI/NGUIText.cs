// Stands in for NGUI's NGUIText: the text helpers labels use (colour markup, alignment).
using System.Text;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}

	public static string EncodeColor(Color c)
	{
		Color32 c32 = c;
		return string.Format("{0:X2}{1:X2}{2:X2}", c32.r, c32.g, c32.b);
	}

	public static string EncodeColor(string text, Color c)
	{
		return "[c][" + EncodeColor(c) + "]" + text + "[-][/c]";
	}

	internal static string StripSymbols(string text)
	{
		if (text == null)
			return null;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; )
		{
			if (text[i] == '[')
			{
				int close = text.IndexOf(']', i);
				if (close > i && IsSymbol(text.Substring(i + 1, close - i - 1)))
				{
					i = close + 1;
					continue;
				}
			}
			sb.Append(text[i]);
			++i;
		}
		return sb.ToString();
	}

	static bool IsSymbol(string tag)
	{
		if (tag.Length == 0)
			return false;
		if (tag == "-" || tag == "b" || tag == "/b" || tag == "i" || tag == "/i" || tag == "u" || tag == "/u" ||
			tag == "s" || tag == "/s" || tag == "c" || tag == "/c" || tag == "sub" || tag == "/sub" ||
			tag == "sup" || tag == "/sup" || tag == "/url" || tag.StartsWith("url="))
			return true;
		if (tag.Length != 6 && tag.Length != 8)
			return false;
		for (int i = 0; i < tag.Length; ++i)
		{
			if (!System.Uri.IsHexDigit(tag[i]))
				return false;
		}
		return true;
	}
}
