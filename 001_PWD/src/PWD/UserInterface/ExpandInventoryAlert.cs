/*
 * Inventory-full prompts. CheckAndShowCommon lets the flow continue while there is room for cards,
 * and otherwise offers to expand or to continue. Show prices one expansion unit in premium
 * currency and hands the purchase to ResourcesModalWindows.CheckPremiumAndBuy, whose callback
 * grows the rune or card inventory and then calls onExpanded.
 */
using System;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public static class ExpandInventoryAlert
	{
		private const string ExpandMessage = "expand_inventory_message";
		private const string InventoryFullMessage = "warning_inventory_full";
		private const string ExpandButton = "btn_expand";
		private const string ContinueButton = "btn_continue";
		private const int UnitsCount = 1;

		public static void Show(LootInventoryType inventory, Action onExpanded)
		{
			var collection = Core.PlayerProfile.Collection;
			var runes = inventory == LootInventoryType.Runes;
			// The price depends on how often that inventory was already expanded; the message
			// shows slots, the unit size times UnitsCount.
			var price = runes
				? ConstantData.GetPriceForIncreaseRunesInventory(UnitsCount, collection.RunesInventoryIncreasedTimes)
				: ConstantData.GetPriceForIncreaseOtherCardInventory(UnitsCount, collection.OtherCardInventoryIncreasedTimes);
			var slots = (runes ? ConstantData.RuneInventoryIncreaseUnitSize : ConstantData.OtherCardInventoryIncreaseUnitSize) * UnitsCount;

			Ui.Get<ModalController>().BuyConfirm(AlertDialog.WarningTitle,
				TextManager.ParseAndFormat(ExpandMessage, slots),
				ResourceTypes.Premium, price,
				() => ResourcesModalWindows.CheckPremiumAndBuy(price, () =>
				{
					if (runes)
						collection.IncreaseRunesInventory(UnitsCount, ResourceTypes.Premium);
					else
						collection.IncreaseOtherCardsInventory(UnitsCount, ResourceTypes.Premium);

					if (onExpanded != null)
						onExpanded();
				}),
				null);
		}

		public static void CheckAndShowCommon(Action onContinue)
		{
			var collection = Core.PlayerProfile.Collection;
			// At or above the limit the alert replaces the direct call; both buttons lead to
			// onContinue, Expand only after Show's purchase callback runs.
			if (collection.OtherCardCount < collection.MaxOtherCardCount)
			{
				onContinue();
				return;
			}

			Ui.Get<ModalController>().ShowCustom(AlertDialog.NewAlert
				.SetTitle(AlertDialog.WarningTitle)
				.SetMessage(InventoryFullMessage)
				.SetPositiveButton(ExpandButton, () => Show(LootInventoryType.Cards, onContinue))
				.SetNeutralButton(ContinueButton, onContinue));
		}
	}
}
