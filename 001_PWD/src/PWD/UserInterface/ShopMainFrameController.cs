/*
 * Drives the shop's main frame. Awake wires the view events. On activation it loads both data
 * sets, fills the loot box and in-app grids, sizes them by row count and redoes the layout. The
 * in-app list is then refreshed from the premium shop and redrawn when the update arrives or a
 * purchase finishes. Hiding frees both data sets.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class ShopMainFrameController : MonoBehaviour
	{
		[SerializeField]
		protected ShopMainFrameView view;

		private ShopLootBoxDataSet _lootBoxDataSet;
		private ShopInAppDataSet _inAppDataSet;

		public ShopMainFrameController()
		{
		}

		private void Awake()
		{
			view.OnBoostBannerClickEvent += OnBoostClickHandler;
			view.LootBoxViews.OnItemClickEvent += OnLootBoxClickHandler;
			view.InAppViews.OnItemClickEvent += OnInAppClickHandler;

			_lootBoxDataSet = new ShopLootBoxDataSet();
			_inAppDataSet = new ShopInAppDataSet();
		}

		public void SetActive(bool value)
		{
			view.Visible = value;
			if (value)
			{
				Show();
			}
			else
			{
				Hide();
			}
		}

		private void Show()
		{
			_lootBoxDataSet.Init();
			_inAppDataSet.Init();

			string boostTexture = BoostManagerExt.GetShopBannerTexture();
			view.SetBoostBanner(boostTexture);

			// Heights are set from the row counts before Reposition, so the layout uses the new
			// sizes.
			int rows = _lootBoxDataSet.FillViews(view.LootBoxViews, ShopMainFrameView.LootBoxItemsInRow, OnNewLootBoxView);
			int inAppRows = _inAppDataSet.FillViews(view.InAppViews, ShopMainFrameView.InAppItemsInRow, OnNewInAppView);
			view.SetLootBoxHeight(rows);
			view.SetInAppHeight(inAppRows);
			view.Reposition();

			// The first fill uses the current item list, and this request redraws the in-app grid
			// once the premium shop has updated.
			_inAppDataSet.RequestUpdate(OnInAppsUpdate);
		}

		private void Hide()
		{
			_inAppDataSet.Free();
			_lootBoxDataSet.Free();
		}

		private void OnInAppsUpdate()
		{
			// The update can arrive after the frame is hidden, and redrawing is skipped then.
			if(!gameObject.activeInHierarchy) {
				return;
			}

			
			int inAppRows = _inAppDataSet.FillViews(view.InAppViews, ShopMainFrameView.InAppItemsInRow, OnNewInAppView);
			view.SetInAppHeight(inAppRows);
			view.Reposition();
		}

		private void OnNewLootBoxView(CommonView commonView)
		{
			// Runs for each newly created item view so that its clicks reach the data set with the
			// view's DataIndex.
			ShopItemView itemView = commonView as ShopItemView;
			if (itemView == null)
			{
				return;
			}
			itemView.OnClickEvent += OnLootBoxClickHandler;
		}

		private void OnNewInAppView(CommonView commonView)
		{
			ShopItemView itemView = commonView as ShopItemView;
			if (itemView == null)
			{
				return;
			}
			itemView.OnClickEvent += OnInAppClickHandler;
		}

		private void OnBoostClickHandler(CommonView sender)
		{
			Ui.CloseWindow();
			var profileWindowContext = new ProfileWindowContext();
			Ui.ShowWindow(profileWindowContext);
		}

		private void OnLootBoxClickHandler(CommonView sender)
		{
			_lootBoxDataSet.OnClickHandler(sender.DataIndex);
		}

		private void OnInAppClickHandler(CommonView sender)
		{
			// OnInAppsUpdate also serves as the redraw after a video or purchase.
			_inAppDataSet.OnClickHandler(sender.DataIndex, OnInAppsUpdate);
		}
	}
}
