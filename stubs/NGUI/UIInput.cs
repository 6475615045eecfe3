// Stands in for NGUI's UIInput: an editable text field. While selected it takes the typed characters,
// passing each through onValidate, and shows its value (or the default text) in its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public UILabel label;
	public OnValidate onValidate;

	[SerializeField] [HideInInspector] protected string mValue;
	string mDefaultText = "";
	bool mDefaultTextTaken = false;

	public string defaultText
	{
		get
		{
			TakeDefaultText();
			return mDefaultText;
		}
		set
		{
			mDefaultTextTaken = true;
			mDefaultText = value;
			UpdateLabel();
		}
	}

	public string value
	{
		get { return mValue ?? ""; }
		set
		{
			TakeDefaultText();
			if (value == null)
				value = "";
			if (mValue == value)
				return;
			mValue = value;
			UpdateLabel();
		}
	}

	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (!value)
			{
				if (isSelected)
					UICamera.selectedObject = null;
			}
			else
			{
				UICamera.selectedObject = gameObject;
			}
		}
	}

	void TakeDefaultText()
	{
		if (mDefaultTextTaken)
			return;
		mDefaultTextTaken = true;
		if (label != null)
			mDefaultText = label.text;
	}

	void UpdateLabel()
	{
		if (label == null)
			return;
		label.text = string.IsNullOrEmpty(mValue) && !isSelected ? mDefaultText : mValue;
	}

	protected virtual void OnSelect(bool selected)
	{
		TakeDefaultText();
		UpdateLabel();
	}

	void Insert(string text)
	{
		string result = value;
		foreach (char c in text)
		{
			if (c == '\b')
			{
				if (result.Length > 0)
					result = result.Substring(0, result.Length - 1);
				continue;
			}
			if (c == '\n' || c == '\r')
				continue;
			// Only onValidate filters input; NGUI's UIInput also applies its validation type and
			// character limit, which this stub lacks.
			char ch = onValidate != null ? onValidate(result, result.Length, c) : c;
			if (ch != 0)
				result += ch;
		}
		value = result;
	}

	protected virtual void Update()
	{
		if (!isSelected)
			return;
		string typed = Input.inputString;
		if (!string.IsNullOrEmpty(typed))
			Insert(typed);
	}
}
