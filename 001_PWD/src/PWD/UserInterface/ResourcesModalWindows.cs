/*
 * Checks whether the player can afford a price. If so, it runs the purchase callback at once and
 * returns true. Otherwise it shows a warning dialog and returns false. That dialog's buy button
 * sets CancelToShop and opens the shop's currency panel. Either button of the dialog then runs
 * onFail, so onFail runs later, after the player answers, not during the call.
 */
using System;
using System.Linq;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public static class ResourcesModalWindows
	{
		private const string NotEnoughPremiumMessage = "warning_notenough_premium";
		private const string NotEnoughCurrencyMessage = "warning_notenough_currency";

		/// <summary>
		/// Reset to false each time the warning appears. It becomes true only if the player chose
		/// the buy button, so callers can tell a trip to the shop from a plain cancel.
		/// </summary>
		public static bool CancelToShop { get; private set; }

		public static bool CheckPrimeAndBuy(int price, Action onBuy, Action onFail = null, StatisticData statistic = null)
		{
			return CheckCurrencyAndBuy(ResourceTypes.Prime, price, onBuy, onFail, statistic);
		}

		public static bool CheckPremiumAndBuy(int price, Action onBuy, Action onFail = null, StatisticData statistic = null)
		{
			return CheckCurrencyAndBuy(ResourceTypes.Premium, price, onBuy, onFail, statistic);
		}

		public static bool CheckEssenceAndBuy(int price, EssenceTypes essenceType, Action onBuy, Action onFail = null, StatisticData statistic = null)
		{
			int need;
			// The essence check is done by the resources object itself for the given essence type.
			if (Core.PlayerProfile.Resources.HaveEnoughEssence(price, essenceType, out need))
			{
				onBuy();
				return true;
			}

			ShowNotEnough(AlertDialog.NotEnoughEssenceMessage, onFail);
			return false;
		}

		public static bool CheckCurrencyAndBuy(ResourceTypes currency, int price, Action onBuy, Action onFail = null, StatisticData statistic = null)
		{
			if (GetAmount(currency) >= price)
			{
				onBuy();
				return true;
			}

			ShowNotEnough(GetNotEnoughMessage(currency), onFail);
			return false;
		}

		public static void BuyForVideo(Action<bool> onResult, string context, string placement)
		{
			Core.SupersonicManager.ShowRewardedVideo(placement, false, context, onResult);
		}

		private static int GetAmount(ResourceTypes currency)
		{
			var resources = Core.PlayerProfile.Resources;
			switch (currency)
			{
				case ResourceTypes.Essence:
					// Essence is the sum of every cached essence count. For example, a cache of 3
					// and 5 gives 8.
					return resources.EssencesCache.Sum(count => (int)count);
				case ResourceTypes.Crystals:
					return resources.GetCrystalCount(0);
				default:
					return resources.GetSimpleResourceStatistic(currency, 0);
			}
		}

		private static string GetNotEnoughMessage(ResourceTypes currency)
		{
			switch (currency)
			{
				case ResourceTypes.Prime:
					return AlertDialog.NotEnoughPrimeMessage;
				case ResourceTypes.Premium:
					return NotEnoughPremiumMessage;
				case ResourceTypes.Essence:
					return AlertDialog.NotEnoughEssenceMessage;
				// Any currency without its own message, such as crystals, falls back to a generic
				// text.
				default:
					return NotEnoughCurrencyMessage;
			}
		}

		private static void ShowNotEnough(string message, Action onFail)
		{
			CancelToShop = false;
			Ui.Get<ModalController>().ShowCustom(AlertDialog.NewAlert
				.SetTitle(AlertDialog.WarningTitle)
				.SetMessage(message)
				.SetPositiveButton(AlertDialog.BuyButton, () =>
				{
					CancelToShop = true;
					Ui.ShowWindow(new ShopWindowContext(ShopPanelState.CurrencyPanel));
					if (onFail != null)
						onFail();
				})
				.SetNegativeButton(AlertDialog.NoButton, () =>
				{
					if (onFail != null)
						onFail();
				}));
		}
	}
}
