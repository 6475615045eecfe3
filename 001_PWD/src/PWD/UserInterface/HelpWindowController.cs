/*
 * Runs the help window in two states: a list of page buttons built from the client's help config,
 * and a single page with a title and an image. Clicking a button stores its page index and
 * switches to the page; Back returns to the list or, from the list, closes the window. FillFrame
 * shows the frame for the current state and fills it.
 */
using BELVANEX.UserInterface;
namespace PWD.UserInterface
{
	public class HelpWindowController : Window<HelpWindowContext>
	{
		private const string WindowTitleKey = "window_help_title";

		[UnityEngine.SerializeField]
		protected HelpWindowView view;

		private StateEnum _state;

		private bool _isReady;

		private int _pageIndex;

		/// <summary>
		/// These subscriptions last for the component's lifetime; Init only sets up the texture
		/// cache on the first Show.
		/// </summary>
		private void Awake()
		{
			this.view.OnBackEvent += this.OnBackEventHandler;
			this.view.ListFrameView.OnButtonClickEvent += this.OnListButtonClickHandler;
		}

		#region Context

		public override void Show(HelpWindowContext context)
		{
			if (!this._isReady)
				this.Init();

			// Every Show starts at the list.
			this._state = StateEnum.List;

			this.Enable();
			this.FillFrame();
		}

		public override void Hide(bool overlap)
		{
			this.Disable();
		}

		#endregion

		private void Init()
		{
			this.view.ItemFrameView.Init(Core.TextureCache);
			this._isReady = true;
		}

		#region Fill

		private void FillFrame()
		{
			// Exactly one of the two frames is visible.
			this.view.ListFrameView.Visible = this._state == StateEnum.List;
			this.view.ItemFrameView.Visible = this._state == StateEnum.Item;

			switch (this._state)
			{
				case StateEnum.List:
					this.FillListFrame();
					break;

				case StateEnum.Item:
					this.FillItemFrame();
					break;
			}
		}

		private void FillListFrame()
		{
			var title = TextManager.GetText(WindowTitleKey);
			this.view.SetTitle(title);

			var helpData = Core.Client.Config.Help;
			// Without help data, only the title is set and the buttons keep their previous state.
			if (helpData == null)
				return;

			this.view.ListFrameView.SetButtonsCount(helpData.pages.Count);

			for (var i = 0; i < helpData.pages.Count; i++)
			{
				var buttonView = this.view.ListFrameView.GetButton(i);

				var pageData = helpData.pages[i];
				var buttonLabel = TextManager.GetExternalText(pageData.buttonTitleKey);
				buttonView.SetLabel(buttonLabel);

				// For example, an icon name of "faq" gives "icon_help_faq".
				var iconName = string.Format("icon_help_{0}", pageData.buttonIconName);
				buttonView.SetIcon(iconName);
			}
		}

		private void FillItemFrame()
		{
			var helpData = Core.Client.Config.Help;
			if (helpData == null || helpData.pages.Count == 0)
				return;

			// _pageIndex comes from the clicked button's DataIndex, which equals the page's
			// position in pages.
			var pageData = helpData.pages[this._pageIndex];
			var imageLink = TextManager.GetExternalText(pageData.pageImageUrlKey);

			var title = TextManager.GetExternalText(pageData.pageTitleKey);
			this.view.SetTitle(title);

			this.view.ItemFrameView.SetHelpImage(imageLink);
		}

		private enum StateEnum
		{
			List,
			Item
		}

		#endregion

		private void OnBackEventHandler(CommonView sender)
		{
			switch (this._state)
			{
				case StateEnum.List:
					Ui.CloseWindow();
					break;

				case StateEnum.Item:
					// Clears the picture so the item frame holds no image from this page when the
					// next page is opened.
					this.view.ItemFrameView.SetHelpImage(string.Empty);
					this._state = StateEnum.List;
					this.FillFrame();
					break;
			}
		}

		private void OnListButtonClickHandler(CommonView sender)
		{
			// The button's position in the list, set when the buttons were created.
			this._pageIndex = sender.DataIndex;
			this._state = StateEnum.Item;
			this.FillFrame();
		}
	}
}
