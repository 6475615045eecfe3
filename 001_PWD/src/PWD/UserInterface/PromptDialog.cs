/*
 * A reusable text-entry dialog with a title, an input field that filters typed characters, and a
 * confirm callback. Show sets the title and default text and stores the callback. OnConfirm passes
 * the entered text to that callback but leaves the dialog open, so the caller must call Hide. A
 * click outside the dialog hides it without calling the callback.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
	public class PromptDialog : MonoBehaviour
	{
		[SerializeField] public UILabel _title;
		[SerializeField] public UIInput _input;

		public bool Enabled
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		private Action<string> _onConfirm;
		
		private void Start()
		{
			// Each typed character is returned as is when allowed. Returning '\0' rejects it.
			_input.onValidate = delegate(string text, int index, char ch)
			{
				if (ch >= 'A' && ch <= 'Z')
				{
					return ch;
				}
				if (ch >= '\u0410' && ch <= '\u044F')
				{
					return ch;
				}
				if (ch >= 'a' && ch <= 'z')
				{
					return ch;
				}
				if (ch >= '\u0430' && ch <= '\u044F')
				{
					return ch;
				}
				if (ch >= '0' && ch <= '9')
				{
					return ch;
				}
				if (ch == '-' || ch == '.')
				{
					return ch;
				}
				// A space is accepted only after the first position, so a name cannot begin with
				// one.
				if (ch == ' ' && index > 0)
				{
					return ch;
				}
				return '\0';
			};
		}

		public void Hide()
		{
			// Drops the callback and empties every text, so a reopened dialog starts blank.
			_onConfirm = null;
			_title.text = null;
			_input.label.text = null;
			_input.defaultText = null;
			_input.value = null;
			gameObject.SetActive(false);
		}

		public void Show(string title, Action<string> onConfirm, string defaultText = null)
		{
			gameObject.SetActive(true);
			_onConfirm = onConfirm;
			_title.text = title;
			// The current value is not cleared here, only the label and default text are set.
			_input.label.text = defaultText;
			_input.defaultText = defaultText;
		}

		public void OnConfirm(string text)
		{
			if (_onConfirm != null)
			{
				_onConfirm(text);
			}
		}

		public void OnMissClick()
		{
			Hide();
		}
	}
}
