/*
 * Shows one page of cards from the context at a time and advances on each close click, closing the
 * window and running OnClose after the last page.
 */
using System;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;


namespace PWD.UserInterface
{
	public class SimpleLootWindowController : Window<SimpleLootWindowContext>
	{
		[SerializeField] protected SimpleLootWindowView view;
		private SimpleLootWindowContext _context;
		private int _page;


		#region Properties
		#endregion


		#region Defining

		/// <summary>
		/// Subscribed once for the component's life, so the handler acts on whatever context the
		/// latest Show set.
		/// </summary>
		private void Awake()
		{
			this.view.OnCloseEvent += this.OnCloseWindowHandler;
		}
		#endregion


		#region Initializing
		#endregion


		#region Implementing

		public override void Show(SimpleLootWindowContext context)
		{
			_context = context;
			_page = 0;

			// An empty Loot list draws nothing, and the first close click then closes the window.
			if (context.Loot.Count > 0)
				FillPage();

			Enable();
		}

		#endregion

		private void FillPage()
		{
			ICardInstance[] loot = _context.Loot[_page];
			view.SetCardsCount(loot.Length);
			for (int i = 0; i < loot.Length; i++)
				view.SetCard(i, loot[i]);
		}

		public override void Hide(bool overlap)
		{
			// Hides every card container and clears each view.
			this.view.SetCardsCount(0);
			Disable();
		}

		private void OnCloseWindowHandler(CommonView sender)
		{
			// Example: with three pages, on page 2 the check 3 < 3 fails, so the window closes.
			if (this._page + 1 < this._context.Loot.Count)
			{
				_page += 1;
				FillPage();
			}
			else
			{
				Ui.CloseWindow();
				if (this._context.OnClose != null)
					this._context.OnClose.Invoke();
			}
		}
	}
}
