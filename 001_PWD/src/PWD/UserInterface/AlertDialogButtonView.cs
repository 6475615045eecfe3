/*
 * Button view holding a caption, a click callback and a Priority that CommonModalDialogView uses
 * to order buttons.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public class AlertDialogButtonView : MonoBehaviour
	{
		[SerializeField] protected UILabel _name;

		protected System.Action _onClick;

		public int Priority { get; set; }

		public void Init(string btnName)
		{
			_name.text = btnName;
		}

		private void OnClick()
		{
			if(_onClick != null)
				_onClick.Invoke();
		}

		public void SetOnClick(System.Action onClick)
		{
			_onClick = onClick;
		}
	}
}
