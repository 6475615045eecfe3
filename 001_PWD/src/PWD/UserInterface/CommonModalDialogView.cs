/*
 * Renders an AlertDialog: Show copies its title, color and message, builds up to three buttons
 * from prefabs, and places custom content in place of the message. Two or fewer buttons go into a
 * fixed-width grid and three go into a table; both containers sort their children by button
 * Priority. Unless a button sets DontClose, clicking it runs its callback and then Hide, which
 * clears custom content and calls the SetOnClose callback.
 */
using System.Collections;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class CommonModalDialogView : UIControllerSubordinate<ModalController>
	{
		/// <summary>
		/// Grid cell width indexed by button count minus one: one button uses 1 and two use 470
		/// each; the three-button slot belongs to the table.
		/// </summary>
		private static readonly int[] _gridSizes = new[] {1, 470, 320};

		[SerializeField] private UILabel _title;
		[SerializeField] private UILabel _message;
		[SerializeField] private UIGrid _buttonsGrid;
		[SerializeField] private UITable _buttonsTable;
		[SerializeField] private GameObject _customContentRoot;
		[SerializeField] private GameObject _separator;
		[SerializeField] private AlertDialogButtonView _alertDialogButtonViewPrefab;
		[SerializeField] private AlertDialogCurrencyButtonView _alertDialogCurrencyButtonViewPrefab;

		private System.Action _onClose;

		private void Awake()
		{
			_buttonsGrid.onCustomSort = ComparisonByPriotity;
			_buttonsTable.onCustomSort = ComparisonByPriotity;
		}

		private int ComparisonByPriotity(Transform a, Transform b)
		{
			AlertDialogButtonView aButton;
			AlertDialogButtonView bButton;
			if (!UiUtils.TryGetComponentsForSort(a, b, out aButton, out bButton))
				return 0;
			// Ascending order, so a negative button (int.MinValue) comes first and a positive one
			// (int.MaxValue) comes last.
			return aButton.Priority.CompareTo(bButton.Priority);
		}

		public void Show(AlertDialog dialog)
		{
			_buttonsTable.repositionNow = true;
			
			Enable();
			_title.text = dialog.Title;
			_title.color = dialog.TitleColor;
			_message.text = dialog.Message;
			FillButtons(dialog.GetButtons());
			_separator.SetActive(!string.IsNullOrEmpty(dialog.Title));
			// Custom content replaces the message label rather than showing beside it.
			_message.gameObject.SetActive(dialog.CustomContent == null);

			if(dialog.CustomContent != null)
				NGUITools.AddChild(_customContentRoot, dialog.CustomContent).SetActive(true);

			_buttonsTable.repositionNow = true;
			_buttonsTable.Reposition();
		}

		private void FillButtons(AlertDialog.AlertButton[] buttons)
		{
			if (buttons.Length > 3)
			{
				Log.Warning(LogChannels.UI, "Cannot show alerd dialog with more than 3 buttons.");
				Hide();
				return;
			}
			
			_buttonsGrid.transform.RemoveAllChildren();
			_buttonsTable.transform.RemoveAllChildren();

			for (int i = 0; i < buttons.Length; i++)
			{
				AlertDialog.AlertButton button = buttons[i];
				// More than two buttons go into the table, otherwise into the grid; currency
				// buttons use their own prefab.
				GameObject newButton = NGUITools.AddChild(
					buttons.Length > 2 ? _buttonsTable.gameObject : _buttonsGrid.gameObject,
					button.Type == AlertDialog.AlertButton.AlertButtonType.Currency ?
					_alertDialogCurrencyButtonViewPrefab.gameObject : 
					_alertDialogButtonViewPrefab.gameObject);

				AlertDialogButtonView view = newButton.GetComponent<AlertDialogButtonView>();
				
				newButton.SetActive(true);
				if (button.Type == AlertDialog.AlertButton.AlertButtonType.Currency)
				{
					AlertDialogCurrencyButtonView currencyView = (AlertDialogCurrencyButtonView) view;
					currencyView.Init(button.Name, button.Currency, button.CurrencyCount);
					currencyView.transform.GetComponentInChildren<UITable>().Reposition();
				}
				else
				{
					view.Init(button.Name);
					// Escape presses a lone non-currency button or the negative button.
					if (buttons.Length == 1 ||button.Type == AlertDialog.AlertButton.AlertButtonType.Negative)
					{
						var binding = view.gameObject.AddComponent<UIKeyBinding>();
						binding.action = UIKeyBinding.Action.PressAndClick;
						binding.modifier = UIKeyBinding.Modifier.None;
						binding.keyCode = KeyCode.Escape;
					}
				}
				
				if(!string.IsNullOrEmpty(button.Sound))
				{
					view.GetComponent<UIButtonAnimator>().Sound = button.Sound;
				}

				// Hide is appended to the button's own delegate, so it runs after the caller's
				// callback.
				if(!button.DontClose)
					button.OnClick += Hide;

				view.SetOnClick(button.OnClick);
				view.Priority = button.Priority;
			}

			_buttonsGrid.cellWidth = _gridSizes[buttons.Length - 1];
			
			_buttonsGrid.Reposition();
			_buttonsTable.repositionNow = true;
			StartCoroutine(Reposition());
		}

		private IEnumerator Reposition()
		{
			// Lays the table out again one frame later, in addition to the immediate reposition.
			yield return null;
			_buttonsTable.Reposition();
		}

		private void Hide()
		{
			Disable();

			_customContentRoot.transform.RemoveAllChildren();
			if (_onClose != null)
				_onClose();
		}

		public void SetOnClose(System.Action onClose)
		{
			_onClose = onClose;
		}
	}
}
