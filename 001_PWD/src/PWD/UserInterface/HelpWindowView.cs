/*
 * Holds the title label and the list and item frames, and exposes both frames to the controller.
 * The Back button raises OnBackEvent with this view as the sender.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
	public class HelpWindowView : CommonView
	{
		[SerializeField]
		protected UILabel titleText;

		[SerializeField]
		protected HelpWindowListFrameView listFrameView;

		[SerializeField]
		protected HelpWindowItemFrameView itemFrameView;

		public HelpWindowListFrameView ListFrameView { get { return this.listFrameView; } }
		public HelpWindowItemFrameView ItemFrameView { get { return this.itemFrameView; } }

		public event Action<CommonView> OnBackEvent;

		public void SetTitle(string value)
		{
			this.titleText.text = value;
		}

		public void OnBackClick()
		{
			this.InvokeInputEvent(this.OnBackEvent, this);
		}
	}
}
