// Stands in for NGUI's UILocalize: puts the localized text of its key into the label on its object.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	public string value
	{
		set
		{
			if (string.IsNullOrEmpty(value))
				return;
			UILabel label = GetComponent<UILabel>();
			if (label != null)
				label.text = value;
		}
	}

	protected virtual void OnEnable()
	{
		OnLocalize();
	}

	void OnLocalize()
	{
		if (!string.IsNullOrEmpty(key))
			value = Localization.Get(key);
	}
}
