/*
 * Owns the shared modal layer: one dialog view, a progress view, a tooltip and a small pop-up, all
 * created in CreateSubordinates. That method must run before any other member, because every other
 * member uses those subordinates. Every alert helper builds an AlertDialog and passes it to
 * ShowCustom. ShowCustom shows only one dialog at a time and queues the rest. When the shown
 * dialog closes, OnDialogClosed shows the next queued dialog. EnableModalMode and DisableModalMode
 * lock and unlock input through Ui and toggle a tint.
 */
using System;
using System.Collections.Generic;
using BELVANEX.UserInterface;
using UnityEngine;

namespace PWD.UserInterface
{
	public class ModalController : UIController
	{
		/// <summary>
		/// Text keys for the button labels, used here and by callers that build their own dialogs.
		/// </summary>
		public const string OkButton = "confirm_window_ok";
		public const string YesButton = "confirm_window_yes";
		public const string SellButton = "btn_sell";

		[SerializeField] private UIWidget _modalTint;

		private readonly Queue<AlertDialog> _pendingDialogs = new Queue<AlertDialog>();
		private CommonModalDialogView _dialogView;
		private CommonProgressView _progressView;
		/// <summary>
		/// True while _dialogView is showing a dialog. Dialogs arriving meanwhile wait in
		/// _pendingDialogs.
		/// </summary>
		private bool _dialogShown;

		public Tooltip Tooltip { get; private set; }
		public SmallInfoPopUp SmallPopUp { get; private set; }

		public bool HasActiveDialogs
		{
			get { return _dialogShown || _progressView.Enabled; }
		}

		public override void CreateSubordinates()
		{
			_dialogView = CreateSubordinate<ModalController, CommonModalDialogView>("Modal/CommonModalDialog");
			// Registering the close callback is what lets the queue advance. Without it,
			// _dialogShown would stay true and every later dialog would only be queued.
			_dialogView.SetOnClose(OnDialogClosed);
			_dialogView.Disable();

			_progressView = CreateSubordinate<ModalController, CommonProgressView>("Modal/CommonProgress");
			_progressView.Disable();

			Tooltip = CreateSubordinate<ModalController, Tooltip>("Modal/Tooltip");
			Tooltip.Hide();

			SmallPopUp = CreateSubordinate<ModalController, SmallInfoPopUp>("Modal/SmallInfoPopUp");
			SmallPopUp.Hide();
		}

		public void Alert(string title, string message, Action onClose = null)
		{
			ShowCustom(AlertDialog.NewAlert
				.SetTitle(title)
				.SetMessage(message)
				.SetPositiveButton(OkButton, onClose));
		}

		public void Confirm(string title, string message, Action onConfirm, Action onCancel = null)
		{
			ShowCustom(AlertDialog.NewAlert
				.SetTitle(title)
				.SetMessage(message)
				.SetPositiveButton(YesButton, onConfirm)
				.SetNegativeButton(AlertDialog.NoButton, onCancel));
		}

		public void Info(string title, string message, string button, Action onClick)
		{
			ShowCustom(AlertDialog.NewAlert
				.SetTitle(title)
				.SetMessage(message)
				.SetPositiveButton(button, onClick));
		}

		public void Info(string title, string message, string button, string secondButton, Action onClick, Action onSecondClick)
		{
			ShowCustom(AlertDialog.NewAlert
				.SetTitle(title)
				.SetMessage(message)
				.SetPositiveButton(button, onClick)
				.SetNeutralButton(secondButton, onSecondClick, 0, null, true));
		}

		public void BuyConfirm(string title, string message, ResourceTypes currency, int price, Action onBuy, Action onCancel)
		{
			ShowCustom(AlertDialog.NewAlert
				.SetTitle(title)
				.SetMessage(message)
				.SetCurrencyButton(AlertDialog.BuyButton, onBuy, currency, price)
				.SetNegativeButton(AlertDialog.NoButton, onCancel));
		}

		public void SellForResources(string title, string message, PlayerResource[] resources, Action onSell, Action onCancel)
		{
			var dialog = AlertDialog.NewAlert
				.SetTitle(title)
				.SetMessage(message)
				.SetNegativeButton(AlertDialog.NoButton, onCancel);
			// Calls SetCurrencyButton once for each resource, with the same button key and the
			// same onSell callback for every call.
			foreach (var resource in resources)
			{
				dialog.SetCurrencyButton(SellButton, onSell, resource.Type.Type, resource.Amount);
			}
			ShowCustom(dialog);
		}

		public void ShowCustom(AlertDialog dialog)
		{
			if (_dialogShown)
			{
				_pendingDialogs.Enqueue(dialog);
				return;
			}

			_dialogShown = true;
			_dialogView.Show(dialog);
		}

		private void OnDialogClosed()
		{
			// The flag is cleared before dequeuing, so the ShowCustom call below shows the next
			// dialog instead of re-queuing it.
			_dialogShown = false;
			if (_pendingDialogs.Count > 0)
			{
				ShowCustom(_pendingDialogs.Dequeue());
			}
		}

		public void UpdateProgress(int remaining, int total)
		{
			// A count of zero or less ends the progress display. For example, (0, 10) hides the
			// view, while (3, 10) shows or updates it.
			if (remaining <= 0)
			{
				if (_progressView.Enabled)
					_progressView.Hide();
				return;
			}

			_progressView.Show(remaining, total);
		}

		public void EnableModalMode(float alpha)
		{
			// Locks UI input by layer through Ui. DisableModalMode undoes this with UnlockByLayer
			// on the same gameObject.
			Ui.LockUiByLayer(gameObject, Ui.UiModalLayerName);
			_modalTint.alpha = alpha;
			_modalTint.gameObject.SetActive(true);
		}

		public void DisableModalMode()
		{
			Ui.UnlockByLayer(gameObject);
			_modalTint.gameObject.SetActive(false);
		}
	}
}
