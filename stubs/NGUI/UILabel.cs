// Stands in for NGUI's UILabel: a text widget. It keeps its text and settings and lays the text out
// with a fixed glyph size (half the font size wide, one font size high); shrinking content always
// fits. Nothing is drawn.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[HideInInspector] [SerializeField] string mText = "";
	[HideInInspector] [SerializeField] int mFontSize = 16;
	[HideInInspector] [SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[HideInInspector] [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[HideInInspector] [SerializeField] Color mEffectColor = Color.black;
	[HideInInspector] [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[HideInInspector] [SerializeField] int mSpacingY = 0;

	public bool IgnoreArabicRevert;

	string mProcessedText;
	bool mShouldBeProcessed = true;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null)
				value = "";
			if (mText == value)
				return;
			mText = value;
			MarkAsChanged();
		}
	}

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set
		{
			if (mFontStyle != value)
			{
				mFontStyle = value;
				MarkAsChanged();
			}
		}
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set
		{
			if (mAlignment != value)
			{
				mAlignment = value;
				MarkAsChanged();
			}
		}
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set
		{
			if (mEffectColor != value)
			{
				mEffectColor = value;
				mChanged = true;
			}
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			if (mOverflow != value)
			{
				mOverflow = value;
				MarkAsChanged();
			}
		}
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set
		{
			if (mSpacingY != value)
			{
				mSpacingY = value;
				MarkAsChanged();
			}
		}
	}

	public string processedText
	{
		get
		{
			if (mShouldBeProcessed)
				ProcessText();
			return mProcessedText;
		}
	}

	float glyphWidth
	{
		get { return mFontSize * 0.5f; }
	}

	float lineHeight
	{
		get { return mFontSize + mSpacingY; }
	}

	public override void MarkAsChanged()
	{
		mShouldBeProcessed = true;
		base.MarkAsChanged();
	}

	public void ProcessText()
	{
		mShouldBeProcessed = false;
		string stripped = NGUIText.StripSymbols(mText);

		if (mOverflow == Overflow.ShrinkContent)
		{
			mProcessedText = mText;
		}
		else if (mOverflow == Overflow.ResizeFreely)
		{
			string[] lines = stripped.Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			mWidth = Mathf.Max(Mathf.CeilToInt(longest * glyphWidth), 2);
			mHeight = Mathf.Max(Mathf.CeilToInt(lines.Length * lineHeight - mSpacingY), 2);
			mProcessedText = mText;
		}
		else
		{
			List<string> lines = WrapLines(mText);
			if (mOverflow == Overflow.ResizeHeight)
			{
				mHeight = Mathf.Max(Mathf.CeilToInt(lines.Count * lineHeight - mSpacingY), 2);
			}
			else if (mOverflow == Overflow.ClampContent)
			{
				int fit = Mathf.Max(Mathf.FloorToInt((mHeight + mSpacingY) / lineHeight), 1);
				if (lines.Count > fit)
					lines.RemoveRange(fit, lines.Count - fit);
			}
			mProcessedText = string.Join("\n", lines.ToArray());
		}
		mChanged = true;
	}

	/// <summary>
	/// Breaks a line after a fixed count of visible characters, mid-word if need be; NGUI's UILabel
	/// wraps at word boundaries.
	/// </summary>
	List<string> WrapLines(string source)
	{
		int perLine = Mathf.Max(Mathf.FloorToInt(mWidth / glyphWidth), 1);
		List<string> lines = new List<string>();
		foreach (string paragraph in source.Split('\n'))
		{
			StringBuilder line = new StringBuilder();
			int visible = 0;
			for (int i = 0; i < paragraph.Length; )
			{
				int tagEnd = paragraph[i] == '[' ? paragraph.IndexOf(']', i) : -1;
				if (tagEnd > i && NGUIText.StripSymbols(paragraph.Substring(i, tagEnd - i + 1)).Length == 0)
				{
					line.Append(paragraph, i, tagEnd - i + 1);
					i = tagEnd + 1;
					continue;
				}
				if (visible == perLine)
				{
					lines.Add(line.ToString());
					line.Length = 0;
					visible = 0;
				}
				line.Append(paragraph[i]);
				++visible;
				++i;
			}
			lines.Add(line.ToString());
		}
		return lines;
	}

	public string GetUrlAtPosition(Vector3 worldPos)
	{
		string shown = processedText;
		Vector3 local = transform.InverseTransformPoint(worldPos);
		Vector4 d = drawingDimensions;
		int line = Mathf.FloorToInt((d.w - local.y) / lineHeight);
		int column = Mathf.FloorToInt((local.x - d.x) / glyphWidth);
		if (line < 0 || column < 0)
			return null;

		string[] lines = shown.Split('\n');
		if (line >= lines.Length)
			return null;

		string url = null;
		int lineIndex = 0;
		int visible = 0;
		for (int i = 0; i < shown.Length; ++i)
		{
			if (shown[i] == '[')
			{
				int close = shown.IndexOf(']', i);
				if (close > i)
				{
					string tag = shown.Substring(i + 1, close - i - 1);
					if (tag.StartsWith("url="))
					{
						url = tag.Substring(4);
						i = close;
						continue;
					}
					if (tag == "/url")
					{
						url = null;
						i = close;
						continue;
					}
					if (NGUIText.StripSymbols("[" + tag + "]").Length == 0)
					{
						i = close;
						continue;
					}
				}
			}
			if (shown[i] == '\n')
			{
				++lineIndex;
				visible = 0;
				continue;
			}
			if (lineIndex == line && visible == column)
				return url;
			++visible;
		}
		return null;
	}
}
