/*
 * Shows the player's text events as tabs, with the selected event's title, picture and info text
 * in a frame. Show wires the view once, fetches the event manager from the player profile, then
 * FullUpdate rebuilds everything: it loads and sorts the events, labels the tabs, picks the
 * selection, marks that event read, refreshes the selected and unread markers, and fills the
 * frame. A tab click reruns only the last three steps. An external update notification rebuilds
 * the window, or closes it once no text events remain. Hide clears the list and drops the manager
 * and context.
 */
using System;
using System.Collections.Generic;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class GMTextsWindowController : Window<GMTextsWindowContext>
	{
		[UnityEngine.SerializeField]
		protected GMTextsWindowView view;

		/// <summary>
		/// Events in TextEventSortingNewest order; a position in this list equals the DataIndex of
		/// the tab showing it.
		/// </summary>
		private readonly List<SharedTypes.TextGMEvent> _texts = new List<SharedTypes.TextGMEvent>();
		/// <summary>
		/// Index into _texts of the event shown in the frame; it is only ever set to a position
		/// below the view's TabsLimit.
		/// </summary>
		private int _selected;

		private GMTextsWindowContext _context;
		private IGMEventManager _manager;

		private bool _isReady;

		#region Context

		public override void Show(GMTextsWindowContext context)
		{
			// Init subscribes to view events, so this flag keeps repeated Show calls from adding
			// the handlers twice.
			if (!this._isReady)
				this.Init();

			// Fetched on every Show because Hide sets it to null.
			this._manager = Core.PlayerProfile.GMEventManager;
			this._context = context;

			this.Enable();
			this.FullUpdate();
		}

		public override void Hide(bool overlap)
		{
			this.Disable();
			this._texts.Clear();
			this._manager = null;
			this._context = null;
		}

		#endregion

		public void OnTextsUpdateHandler()
		{
			// Notifications that arrive while the window is hidden are ignored; at that point
			// _manager is null.
			if (!this.Enabled)
				return;

			// With no text events left, the window closes instead of showing an empty frame.
			if (this._manager.GetTextEventsCount() == 0)
			{
				Ui.CloseWindow();
				return;
			}

			this.FullUpdate();
		}

		private void Init()
		{
			this.view.Init(Core.TextureCache);
			this.view.OnExitEvent += OnExitHandler;
			this.view.OnInfoEvent += this.OnInfoHandler;
			this.view.OnTabSwitchEvent += this.OnTabHandler;
			this._isReady = true;
		}

		private void FillEvents()
		{
			this._texts.Clear();
			this._texts.AddRange(this._manager.GetTextEvents());
			this._texts.Sort(GMEventManager.TextEventSortingNewest);
		}

		/// <summary>
		/// Order matters: every later step indexes _texts, and UpdateProgression marks the event
		/// read before FillTabsState draws the unread markers.
		/// </summary>
		private void FullUpdate()
		{
			this.FillEvents();
			this.FillTabs();
			this.SetSelection();
			this.UpdateProgression();
			this.FillTabsState();
			this.FillFrame();
		}

		private void FillTabs()
		{
			var count = this._texts.Count;
			this.view.SetTabsCount(count);

			// Only TabsLimit tabs exist; for example, 6 events with a limit of 4 fill tabs 0 to 3.
			for (var i = 0; i < Math.Min(count, this.view.TabsLimit); i++)
			{
				var tab = this.view.GetTab(i);
				var textData = this._texts[i];

				var icon = TextManager.GetExternalText(textData.PictureLinkTab);
				tab.SetIcon(icon);

				var label = TextManager.GetExternalText(textData.TabText);
				tab.SetLabelText(label);
			}
		}

		private void SetSelection()
		{
			if (this._texts.Count == 0)
				return;

			// Defaults to the first, newest event.
			this._selected = 0;

			// An EventIndex of -1 means no particular event was requested.
			if (this._context.EventIndex == -1)
				return;

			var index = this._texts.IndexOfEvent(this._context.EventIndex);

			// A requested event that is missing, or that sorts past the last tab, leaves the first
			// tab selected.
			if (index == -1 || index >= this.view.TabsLimit)
				return;

			this._selected = index;
		}

		private void UpdateProgression()
		{
			if (this._texts.Count == 0)
				return;

			var textEvent = this._texts[this._selected];
			// Displaying an event counts as reading it.
			this._manager.TextEventSetRead(textEvent);
		}

		private void FillTabsState()
		{
			var count = Math.Min(this._texts.Count, this.view.TabsLimit);
			for (var i = 0; i < count; i++)
			{
				var tab = this.view.GetTab(i);
				tab.SetSelected(i == this._selected);

				var textData = this._texts[i];
				var isRead = this._manager.TextEventGetRead(textData);

				tab.SetUnread(!isRead);
			}
		}

		private void FillFrame()
		{
			// The info panel is hidden on every content change and reopens only through the info
			// button.
			this.view.infoFrameView.Visible = false;

			if (this._selected < 0)
				return;

			var textData = this._texts[this._selected];

			var title = TextManager.GetExternalText(textData.TitleText);
			this.view.SetTitleText(title);

			var picture = TextManager.GetExternalText(textData.PictureLinkV);
			this.view.SetImage(picture);

			var info = TextManager.GetExternalText(textData.InfoText);
			this.view.infoFrameView.SetInfoText(info);
		}

		private static void OnExitHandler(CommonView sender)
		{
			Ui.CloseWindow();
		}

		private void OnInfoHandler(CommonView sender)
		{
			var infoFrame = this.view.infoFrameView;
			var state = infoFrame.Visible;
			// The info button toggles the panel.
			infoFrame.Visible = !state;
		}

		private void OnTabHandler(CommonView sender)
		{
			// Clicking the tab that is already selected does nothing.
			if (sender.DataIndex == this._selected)
				return;

			// The tab's DataIndex is its position, which matches the event's index in _texts.
			this._selected = sender.DataIndex;

			this.UpdateProgression();
			this.FillTabsState();
			this.FillFrame();
		}
	}
}
