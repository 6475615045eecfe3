/*
 * Builds the description of a modal alert through chained setters: each setter stores text or a
 * button and returns the same instance, and GetButtons hands the collected buttons to a view such
 * as CommonModalDialogView. Positive, negative and neutral buttons are limited to one each. The
 * fixed priorities put the negative button lowest and the positive one highest when the view sorts
 * by priority. Nothing is drawn here; the object only carries data.
 */
using System.Linq;
using UnityEngine;

namespace PWD.UserInterface
{
	public class AlertDialog
	{
		/// <summary>
		/// Text keys for common warning dialogs; the setters resolve them through TextManager.
		/// </summary>
		public const string WarningTitle = "warning_title";
		public const string BuyButton = "btn_buy";
		public const string NoButton = "confirm_window_no";
		public const string NotEnoughPrimeMessage = "warning_notenough_prime";
		public const string NotEnoughEssenceMessage = "warning_notenough_essences";

		/// <summary>
		/// Buttons in the order they were added; display order comes from Priority, not from this
		/// list.
		/// </summary>
		private readonly System.Collections.Generic.List<AlertButton> _buttons = new System.Collections.Generic.List<AlertButton>();

		public AlertDialog()
		{
			// The title stays white until SetTitleColor is called.
			TitleColor = Color.white;
		}
		
		public class AlertButton
		{
			public enum AlertButtonType
			{
				Positive,
				Negative,
				Neutral,
				Currency
			}
			
			public string Name { get; set; }
			public System.Action OnClick { get; set; }
			public int Priority { get; set; }

			public int CurrencyCount { get; set; }
			
			public string Sound { get; set; }
			public bool DontClose { get; set; }
			public ResourceTypes Currency { get; set; }
			public AlertButtonType Type { get; set; }
		}

		public string Title { get; private set; }
		public string Message { get; private set; }
		public Color TitleColor { get; private set; }
		public GameObject CustomContent { get; private set; }
		/// <summary>
		/// Returns a fresh, empty dialog on every read, so two reads never share buttons.
		/// </summary>
		public static AlertDialog NewAlert
		{
			get { return new AlertDialog(); }
		}

		public AlertDialog SetTitle(string title)
		{
			Title = GetTextOrLocalize(title);
			return this;
		}

		public AlertDialog SetMessage(string message)
		{
			Message = GetTextOrLocalize(message);
			return this;
		}

		public AlertDialog SetPositiveButton(string text, System.Action onClick, string sound = null)
		{
			// A second positive button is dropped with a warning and the first one is kept.
			if (_buttons.Any(button => button.Type == AlertButton.AlertButtonType.Positive))
			{
				Log.Warning(LogChannels.UI, "Alert dialog already contains positive button, can only be one positive button");
				return this;
			}
			
			// int.MaxValue puts this button after every other one in an ascending priority sort.
			_buttons.Add(new AlertButton
			{
				Name = GetTextOrLocalize(text), 
				Type = AlertButton.AlertButtonType.Positive, 
				OnClick = onClick, 
				Priority = int.MaxValue,
				Sound = sound
			});
			return this;
		}

		public AlertDialog SetNegativeButton(string text, System.Action onClick = null, string sound = null)
		{
			if (_buttons.Any(button => button.Type == AlertButton.AlertButtonType.Negative))
			{
				Log.Warning(LogChannels.UI, "Alert dialog already contains negative button, can only be one negative button");
				return this;
			}
			
			// int.MinValue puts this button before every other one.
			_buttons.Add(new AlertButton
			{
				Name = GetTextOrLocalize(text), 
				Type = AlertButton.AlertButtonType.Negative, 
				OnClick = onClick, 
				Priority = int.MinValue,
				Sound = sound
			});

			 return this;
		}

		public AlertDialog SetNeutralButton(string text, System.Action onClick, int priority = 0, string sound = null, bool dontClose = false)
		{
			if (_buttons.Any(button => button.Type == AlertButton.AlertButtonType.Neutral))
			{
				Log.Warning(LogChannels.UI, "Alert dialog already contains neutral button, can only be one neutral button.");
				return this;
			}
			
			// Neutral and currency buttons stop at three; positive and negative buttons skip this
			// check, and the view refuses to draw more than three.
			if(_buttons.Count == 3)
			{
				Log.Warning(LogChannels.UI, "Alert dialog already contains three buttons, alert dialog can display only three buttons.");
				return this;
			}
			
			_buttons.Add(new AlertButton
			{
				Name = GetTextOrLocalize(text),
				Type = AlertButton.AlertButtonType.Neutral,
				OnClick = onClick, 
				Priority = priority,
				Sound = sound,
				DontClose = dontClose
			});

			return this;
		}

		/// <summary>
		/// Unlike the other kinds, several currency buttons can be added, up to the three-button
		/// limit.
		/// </summary>
		public AlertDialog SetCurrencyButton(string text, System.Action onClick, ResourceTypes currency, int count, int priority = 0, string sound = null)
		{
			if(_buttons.Count == 3)
			{
				Log.Warning(LogChannels.UI, "Alert dialog already contains three buttons, alert dialog can display only three buttons.");
				return this;
			}
			
			_buttons.Add(new AlertButton
			{
				Name = GetTextOrLocalize(text),
				Type = AlertButton.AlertButtonType.Currency,
				OnClick = onClick, 
				Priority = priority,
				Currency = currency,
				CurrencyCount = count,
				Sound = sound
			});

			return this;
		}

		public AlertDialog SetTitleColor(Color color)
		{
			TitleColor = color;
			return this;
		}

		public AlertDialog SetCustomContent(GameObject content)
		{
			CustomContent = content;
			return this;
		}

		private string GetTextOrLocalize(string text)
		{
			// A string that TextManager knows is treated as a key and replaced by its text; any
			// other string, such as already translated text, passes through unchanged.
			return TextManager.IsText(text) ? TextManager.GetText(text) : text;
		}

		public AlertButton[] GetButtons()
		{
			// The array is new, but it holds the same AlertButton objects, so changes a view makes
			// to them stay in this dialog.
			return _buttons.ToArray();
		}
	}
}
