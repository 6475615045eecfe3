/*
 * Holds the title label, the downloadable event image, the info frame and a fixed row of tab
 * buttons, and raises exit, info and tab-switch events for the controller. Init attaches the
 * texture cache and creates every tab from the template, tagging each with its position.
 * SetTabsCount and GetTab work only on tabs that Init has already created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface
{
	public class GMTextsWindowView : CommonView
	{
		[Space]
		[SerializeField]
		protected UILabel titleText;
		[SerializeField]
		protected UIDownloadableTexture eventImage;
		[SerializeField]
		public GMEventInfoFrameView infoFrameView;

		[Space]
		[SerializeField]
		protected UIGrid tabButtonsGrid;
		[SerializeField]
		protected GMTextsTabButtonView tabButtonTemplate;
		/// <summary>
		/// Number of tabs created in Init, also exposed as TabsLimit.
		/// </summary>
		[SerializeField]
		protected int tabButtonsCount = 4;

		public int TabsLimit { get { return this.tabButtonsCount; } }

		private readonly List<GMTextsTabButtonView> _tabs = new List<GMTextsTabButtonView>();

		public event Action<CommonView> OnExitEvent;
		public event Action<CommonView> OnInfoEvent;
		public event Action<CommonView> OnTabSwitchEvent;

		public void Init(TextureCache cache)
		{
			this.eventImage.SetTextureCache(cache);
			this.InstantiateTabs(cache);
		}

		/// <summary>
		/// Shows the first count tabs and hides the rest; a count above the number of tabs shows
		/// them all. The grid is then repositioned.
		/// </summary>
		public void SetTabsCount(int count)
		{
			for (var i = 0; i < this._tabs.Count; i++)
				this._tabs[i].Visible = i < count;

			this.tabButtonsGrid.Reposition();
		}

		public GMTextsTabButtonView GetTab(int index)
		{
			// Returns null for an index past the created tabs instead of throwing.
			return index < this._tabs.Count ? this._tabs[index] : null;
		}

		public void SetTitleText(string value)
		{
			this.titleText.text = value;
		}

		public void SetImage(string url)
		{
			this.eventImage.SetPicture(url);
		}

		private void InstantiateTabs(TextureCache cache)
		{
			for (var i = 0; i < this.tabButtonsCount; i++)
			{
				// Passing false keeps the template's local layout under the grid instead of its
				// world position.
				var tab = GameObject.Instantiate(this.tabButtonTemplate, this.tabButtonsGrid.transform, false);
				tab.SetTextureCache(cache);
				// The controller uses this position as an index into its sorted events.
				tab.DataIndex = i;
				tab.OnClickEvent += this.OnTabSwitchHandler;
				this._tabs.Add(tab);
			}

			this.tabButtonsGrid.Reposition();
		}

		public void OnExitClick()
		{
			this.InvokeInputEvent(this.OnExitEvent, this);
		}

		public void OnInfoClick()
		{
			this.InvokeInputEvent(this.OnInfoEvent, this);
		}

		private void OnTabSwitchHandler(CommonView sender)
		{
			// Passes the clicked tab as the sender, not this view, so the handler can read its
			// DataIndex.
			this.InvokeInputEvent(this.OnTabSwitchEvent, sender);
		}
	}
}
