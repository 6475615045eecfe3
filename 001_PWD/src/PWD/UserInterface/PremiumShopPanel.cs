/*
 * Shows a shop grid once the premium shop reports it is initialised, polling once per second for
 * up to 25 seconds and hiding the spinner either way. On success it sets the language banner and
 * asks the shop to refresh, with FillItems as the callback that rebuilds the grid from scratch.
 * For the cash category that rebuild first adds video-reward and offerwall rows, then every
 * premium item that passes ItemsFilter, sorted by priority or price. After a purchase or a watched
 * video, UpdateItems reconciles the existing rows against a freshly filtered list instead of
 * rebuilding them. Subclasses change the category, filter and purchase flow through the virtual
 * members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PWD.Utils;
using UnityEngine;
using UnityEngine.Purchasing;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
  public class PremiumShopPanel : MonoBehaviour
  {
    [SerializeField] private PremiumShopItemView _shopItemView;
    [SerializeField] private UIGrid _itemsGrid;
    [SerializeField] private UIScrollView _scrollView;
    [SerializeField] private GameObject _loading;
    [SerializeField] private SortPanelState sortPanelState;
    [SerializeField] private UITexture _flatBanner;
    [SerializeField] private Texture _EnPremiumBanner;
    [SerializeField] private Texture _RuPremiumBanner;
    [SerializeField] private Texture _HiPremiumBanner;
    [SerializeField] private Texture _JpPremiumBanner;

    /// <summary>
    /// Seconds to wait for initialisation, measured against Time.realtimeSinceStartup in
    /// WaitUnibilInit.
    /// </summary>
    private const float UNIBILLER_TIMEOUT = 25.0f;

    public virtual void Open()
    {
      // Stopping earlier coroutines keeps a second Open during a pending wait from running two
      // waits that would both request a shop refresh.
      StopAllCoroutines();
      _itemsGrid.transform.RemoveAllChildren();
      _loading.SetActive(value: true);
      this.StartCoroutine(WaitUnibilInit());
    }

    private IEnumerator WaitUnibilInit()
    {
      var startTime = Time.realtimeSinceStartup;
      // The flag is checked only once per second, so a shop that becomes ready at 3.2 seconds is
      // seen at about 4 seconds.
      while (Core.PremiumShop.Initialised == false && Time.realtimeSinceStartup - startTime < UNIBILLER_TIMEOUT)
      {
        yield return new WaitForSeconds(1.0f);
      }

      if (Core.PremiumShop.Initialised)
      {
        SetPremiumBannerByLanguage(TextManager.Language);
        Core.PremiumShop.UpdateShopItems(FillItems);
      }
      else
      {
        // On timeout only the spinner is hidden, so the grid Open cleared stays empty.
        _loading.SetActive(value: false);
      }
    }

    protected void SetPremiumBannerByLanguage(string language)
    {
      if (_flatBanner == null)
      {
        return;
      }

      // The match is exact, so any other language value falls through to the English texture.
      switch (language)
      {
        case "Russian":
          _flatBanner.mainTexture = _RuPremiumBanner;
          break;
        case "Hindi":
          _flatBanner.mainTexture = _HiPremiumBanner;
          break;
        case "Japanese":
          _flatBanner.mainTexture = _JpPremiumBanner;
          break;
        default:
          _flatBanner.mainTexture = _EnPremiumBanner;
          break;
      }
    }

    public void ShowProfileAndOptions()
    {
      Ui.Get<WindowController>().ShowWindow(new ProfileWindowContext());
    }

    private void OnEnable()
    {
      // Lays the existing rows out again each time the panel is enabled.
      _itemsGrid.Reposition();
    }

    private void FillItems()
    {
      // If the panel was hidden before the shop callback arrived, no rows are built, but the
      // spinner below is still turned off.
      if (gameObject.activeInHierarchy && gameObject.activeSelf)
      {
        _itemsGrid.transform.RemoveAllChildren();

        // The reward rows appear only when the panel's category is Cash, so subclasses that
        // override GetCategoryForPanel get only premium items.
        if (GetCategoryForPanel() == PremiumShopCategory.Cash)
        {
          if (Core.SupersonicManager.RewardedVideoAvailability &&
              ConstantData.VideoRewardConfig.BuyStarsEnabled(Core.PlayerProfile.GetSpenderGroup()))
          {
            foreach (var keyValuePair in SettingsStorage.SupersonicItemSettings.Where(pair =>
              pair.Value.Type == SupersonicItemSettings.RewardType.Video && pair.Value.AvaibleInShop == true))
            {
              var child = NGUITools.AddChild(_itemsGrid.gameObject, _shopItemView.gameObject);
              var button = child.GetComponent<PremiumShopItemView>();
              // Only rows whose view is an OfferShopItemView receive the scroll view.
              if (button is OfferShopItemView)
              {
                button.SetScrollView(_scrollView);
              }

              button.gameObject.SetActive(value: true);
              button.Init(keyValuePair.Value, OnVideoReward);
            }
          }

          if (Core.SupersonicManager.OfferwallAvailability)
          {
            foreach (var keyValuePair in SettingsStorage.SupersonicItemSettings.Where(pair =>
              pair.Value.Type == SupersonicItemSettings.RewardType.Offerwall && pair.Value.AvaibleInShop == true))
            {
              var child = NGUITools.AddChild(_itemsGrid.gameObject, _shopItemView.gameObject);
              var button = child.GetComponent<PremiumShopItemView>();
              button.gameObject.SetActive(value: true);
              button.Init(keyValuePair.Value, OnOfferwall);
            }
          }
        }

        // Both orders are ascending by the comparer, so priorities 3, 1, 2 are listed as 1, 2, 3.
        var sortedItems = sortPanelState == SortPanelState.PrioritySort
          ? Core.PremiumShop.PremiumItems().Where(ItemsFilter).Sorted(SortByPriority).ToArray()
          : Core.PremiumShop.PremiumItems().Where(ItemsFilter).Sorted(SortByPrice).ToArray();

        foreach (var sortedItem in sortedItems)
        {
          var child = NGUITools.AddChild(_itemsGrid.gameObject, _shopItemView.gameObject);
          var button = child.GetComponent<PremiumShopItemView>();
          if (button is OfferShopItemView)
          {
            button.SetScrollView(_scrollView);
          }

          button.gameObject.SetActive(value: true);
          button.Init(sortedItem, PurchaseItem);
        }

        _itemsGrid.Reposition();
      }

      _loading.SetActive(value: false);
    }

    private int SortByPriority(PremiumShopItem a, PremiumShopItem b)
    {
      return a.Priority.CompareTo(b.Priority);
    }

    private int SortByPrice(PremiumShopItem a, PremiumShopItem b)
    {
      return a.Price.CompareTo(b.Price);
    }

    protected virtual PremiumShopCategory GetCategoryForPanel()
    {
      return PremiumShopCategory.Cash;
    }

    protected virtual OfferWindowState GetOfferCategoryForPanel()
    {
      return OfferWindowState.RegularPanel;
    }

    protected void OnVideoReward(SupersonicItemSettings item)
    {
      // The result is ignored, and UpdateItems runs when the callback fires, which drops the
      // reward rows if video availability has gone false.
      Core.SupersonicManager.ShowRewardedVideo(item.Placement, true, "EarnFreeStars",
        result =>
        {
          UpdateItems();
        });
    }

    protected void OnOfferwall(SupersonicItemSettings item)
    {
      Core.SupersonicManager.ShowOfferwall();
    }

    /// <summary>
    /// Items on sale start the purchase only from the confirmation window's accept callback. Both
    /// paths refresh shop data after the purchase, whatever its result, and then reconcile rows
    /// through UpdateItems.
    /// </summary>
    protected virtual void PurchaseItem(PremiumShopItem item, bool wihoutConfirm = false)
    {
      if (item.ForSale)
      {
        var context = new SaleShoppingConfirmContext(item, item.SaleSetting, () =>
        {
          Core.PremiumShop.PurchaseItem(item, (loot, result) =>
          {
            Core.PremiumShop.UpdateShopItems(UpdateItems);
          }, PurchaseSource.Shop);
        }, null);
        Ui.ShowWindow(context);
      }
      else
      {
        Core.PremiumShop.PurchaseItem(item, (loot, result) =>
        {
          Core.PremiumShop.UpdateShopItems(UpdateItems);
        }, PurchaseSource.Shop);
      }
    }

    protected void UpdateItems()
    {
      // Uses the same filter and sort as FillItems, so this list is what a full rebuild would
      // show.
      var sortedItems = sortPanelState == SortPanelState.PrioritySort
        ? Core.PremiumShop.PremiumItems().Where(ItemsFilter).Sorted(SortByPriority).ToArray()
        : Core.PremiumShop.PremiumItems().Where(ItemsFilter).Sorted(SortByPrice).ToArray();

      var childs = _itemsGrid.GetChildList();

      var destroyable = new List<PremiumShopItemView>();
      // A row carries either a premium item in Item or reward settings in SuperSonicItem; each
      // kind is checked on its own.
      foreach (var item in childs.Select(t => t.gameObject.GetComponent<PremiumShopItemView>()))
      {
        if (item.Item != null)
        {
          // Rows are matched to items by ProductId; a matching row is re-initialised in place with
          // the fresh item data.
          var paymentItemByProduct =
            sortedItems.FirstOrDefault(shopItem => shopItem.ProductId == item.Item.ProductId);

          // The product no longer passes the filter, for example because a count limit was
          // reached, so its row is removed.
          if (paymentItemByProduct == null)
          {
            destroyable.Add(item);
            continue;
          }

          item.Init(paymentItemByProduct, PurchaseItem);
        }

        // Any row holding reward settings is removed as soon as rewarded video is unavailable.
        if (item.SuperSonicItem != null && !Core.SupersonicManager.RewardedVideoAvailability)
        {
          destroyable.Add(item);
        }
      }

      // Rows are collected first and destroyed after the loop, so the child list is not changed
      // while it is being walked.
      foreach (var item in destroyable)
      {
        // Destroy is deferred to the end of the frame, so DestroyImmediate is used to make the
        // Reposition below lay out only the surviving rows.
        DestroyImmediate(item.gameObject);
      }

      _itemsGrid.Reposition();
    }

    /// <summary>
    /// An item is shown only if every enabled check passes; the first failing check returns false.
    /// </summary>
    protected virtual bool ItemsFilter(PremiumShopItem item)
    {
      if (item.ForReal)
      {
        // Real-money items also need a store product that is currently available to purchase.
        var product = Core.PremiumShop.GetPurchasableItem(item.ProductId);
        if (product == null || product.availableToPurchase == false)
        {
          return false;
        }
      }

      if (item.Category != GetCategoryForPanel())
      {
        return false;
      }

      // Always items ignore the sale state; other items must match it, as ForSale while a sale runs
      // and NoSale otherwise.
      if (item.SaleMode != PremiumShopSaleMode.Always)
      {
        var modeForSale = Core.PremiumShop.Sale
          ? PremiumShopSaleMode.ForSale
          : PremiumShopSaleMode.NoSale;
        if (item.SaleMode != modeForSale)
        {
          return false;
        }
      }

      if (item.Limits != null)
      {
        if (item.Limits.TimeLimitEnabled)
        {
          // Both time bounds are inclusive, so an item whose StartTime equals the current time is
          // shown.
          if (item.Limits.StartTime > Core.PlayerProfile.CurrentTime)
          {
            return false;
          }

          if (item.Limits.EndTime < Core.PlayerProfile.CurrentTime)
          {
            return false;
          }
        }

        if (item.Limits.CountLimitEnabled && Core.PremiumShop.PurchaseData != null)
        {
          var data = Core.PremiumShop.PurchaseData
            .FirstOrDefault(d => d.ProductId == item.ProductId);

          if (data != null)
          {
            // With CountLimit 3 and TotalPurchased 3 the difference is 0 and the item is hidden;
            // an item with no purchase record is shown.
            if ((int)(item.Limits.CountLimit - data.TotalPurchased) <= 0)
            {
              return false;
            }
          }
        }

        if (item.Limits.LevelLimitEnabled)
        {
          // The level range is inclusive at both ends, so MinLevel 5 and MaxLevel 10 show the item
          // from level 5 through level 10.
          if (item.Limits.MinLevel > Core.PlayerProfile.Level)
          {
            return false;
          }

          if (item.Limits.MaxLevel < Core.PlayerProfile.Level)
          {
            return false;
          }
        }

        if (item.Limits.RatingLimitEnabled)
        {
          // The rating bounds are cast to int before they are compared with the player's PVP
          // rating.
          if ((int)item.Limits.MinRating > Core.PlayerProfile.PVPRating)
          {
            return false;
          }

          if ((int)item.Limits.MaxRating < Core.PlayerProfile.PVPRating)
          {
            return false;
          }
        }

        if (item.Limits.PayerLimitEnabled)
        {
          // Spend bounds are compared with the player's TotalRevenue, inclusive at both ends.
          if (item.Limits.MinAmountOfPurchases > Core.PlayerProfile.TotalRevenue)
          {
            return false;
          }

          if (item.Limits.MaxAmountOfPurchases < Core.PlayerProfile.TotalRevenue)
          {
            return false;
          }
        }

        if (item.Limits.OneTimeOffer && Core.PremiumShop.PurchaseData != null)
        {
          var data = Core.PremiumShop.PurchaseData
            .FirstOrDefault(d => d.ProductId == item.ProductId);

          if (data != null)
          {
            // A one-time offer is hidden once the purchase record marks it as bought by the
            // player.
            if (data.PurchasedByPlayer)
            {
              return false;
            }
          }
        }
      }

      return true;
    }
  }
}
