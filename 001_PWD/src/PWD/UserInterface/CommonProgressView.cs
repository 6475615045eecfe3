/*
 * Modal progress display: Show writes the result as done/total, so remaining 3 of 10 gives "7/10".
 * The confirm button closes it through Hide, which calls the SetOnClose callback.
 */
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class CommonProgressView : UIControllerSubordinate<ModalController>
	{
		[SerializeField] private UILabel _title;
		[SerializeField] private UILabel _message;
		[SerializeField] private AlertDialogButtonView confirmButton;

		private System.Action _onClose;

		private void Awake()
		{
			confirmButton.SetOnClick(Hide);
			// The confirm button starts inactive.
			confirmButton.GetComponent<UIButtonAnimator>().Active = false;
		}

		public void Show(int remaining, int total)
		{
			Enable();
			_message.text = string.Format("{0}/{1}", total - remaining, total);
		}

		public void Hide()
		{
			Disable();
			if (_onClose != null)
				_onClose();
		}

		public void SetOnClose(System.Action onClose)
		{
			_onClose = onClose;
		}
	}
}
