/*
 * Holds the shop frame's UI parts: the boost banner, the loot box and in-app containers with their
 * step-based height controls, and the grids and table that lay them out. Both containers use three
 * items per row, and the controller passes that number to the data sets.
 */
using System;
using UnityEngine;
using PWD.UserInterface;
using PWD;

namespace PWD.UserInterface
{
	public class ShopMainFrameView : CommonView
	{
		public const int LootBoxItemsInRow = 3;
		public const int InAppItemsInRow = 3;

		public event System.Action<CommonView> OnBoostBannerClickEvent;

		[SerializeField]
		protected BundledUITextureAutoloader boostTexture;

		[Space]
		[SerializeField]
		protected UIContainerView lootBoxContainer;

		[SerializeField]
		protected UIHeightStep lootBoxContainerHeight;

		[Space]
		[SerializeField]
		protected UIContainerView inAppContainer;

		[SerializeField]
		protected UIHeightStep inAppContainerHeight;

		[Space]
		[SerializeField]
		protected UITable layoutTable;

		[SerializeField]
		protected UIGrid lootBoxGrid;

		[SerializeField]
		protected UIGrid inAppGrid;

		public UIContainerView LootBoxViews
		{
			get { return lootBoxContainer; }
		}

		public UIContainerView InAppViews
		{
			get { return inAppContainer; }
		}

		public void SetBoostBanner(string textureName)
		{
			boostTexture.SetTextureName(textureName);
		}

		/// <summary>
		/// The height is set in row steps, the count that FillViews returns.
		/// </summary>
		public void SetLootBoxHeight(int steps)
		{
			lootBoxContainerHeight.SetSteps(steps);
		}

		public void SetInAppHeight(int steps)
		{
			inAppContainerHeight.SetSteps(steps);
		}

		public void Reposition()
		{
			lootBoxGrid.Reposition();
			inAppGrid.Reposition();
			layoutTable.Reposition();
		}

		public void OnBoostBannerClickHandler()
		{
			InvokeInputEvent(OnBoostBannerClickEvent, this);
		}
	}
}
