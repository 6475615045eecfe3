/*
 * A view whose click handler raises OnClickEvent through InvokeInputEvent, with itself as the
 * sender.
 */
using System;
using UnityEngine;
using PWD.UserInterface;
using PWD;

namespace PWD.UserInterface
{
	public class ShopLootBoxItemView : CommonView
	{
		public event System.Action<CommonView> OnClickEvent;

		public void OnClickHandler()
		{
			InvokeInputEvent(OnClickEvent, this);
		}
	}
}
