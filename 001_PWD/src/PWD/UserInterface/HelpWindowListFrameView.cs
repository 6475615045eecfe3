/*
 * Keeps a pool of buttons created from a template. The pool grows on demand and is never shrunk;
 * surplus buttons are only hidden. Each click is forwarded as OnButtonClickEvent with the clicked
 * button as the sender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface
{
	public class HelpWindowListFrameView : CommonView
	{
		[SerializeField]
		protected ButtonView itemTemplate;

		[SerializeField]
		protected UIGrid gridContainer;

		[SerializeField]
		protected UIScrollView itemsScroll;

		public event Action<CommonView> OnButtonClickEvent;

		private readonly List<ButtonView> _buttons = new List<ButtonView>();

		public void SetButtonsCount(int value)
		{
			for (var i = 0; i < this._buttons.Count; i++)
				this._buttons[i].Visible = i < value;

			// Creates only the missing buttons; for example, 3 existing buttons and a value of 5
			// create indices 3 and 4.
			for (var i = this._buttons.Count; i < value; i++)
			{
				var button = GameObject.Instantiate(this.itemTemplate, this.gridContainer.transform, false);
				button.DataIndex = i;
				button.OnClickEvent += this.OnButtonClickHandler;
				this._buttons.Add(button);
			}

			this.gridContainer.Reposition();
			// Resets the scroll after the layout changes.
			this.itemsScroll.ResetPosition();
		}

		public ButtonView GetButton(int index)
		{
			// The index must be below the number of buttons created so far, or the list indexer
			// throws.
			return this._buttons[index];
		}

		private void OnButtonClickHandler(CommonClickableView sender)
		{
			this.InvokeInputEvent(this.OnButtonClickEvent, sender);
		}
	}
}
