using System;
using System.Collections.Generic;

namespace PWD
{
	public class PlayerProfileRandomShop
	{
	    #region Dependencies & references
		private PlayerProfileRandomShopData _data;
		private IPlayerProfileCommon _common;
		private IPlayerProfileRandom _random;
		private IPlayerProfileResources _resources;
		private PlayerProfile _profile;
	    #endregion

		public PlayerProfileRandomShop(PlayerProfileRandomShopData data, IPlayerProfileCommon common, IPlayerProfileRandom random, IPlayerProfileResources resources, PlayerProfile profile)
		{
			_common = common;
			_random = random;
			_data = data;
			_resources = resources;
			_profile = profile;
		}

        #region Free refresh

        public int FreeRefreshCount
        {
            get { return _data.FreeRefreshCount; }
        }

        /// <summary>
        /// Next time that free refresh counter will be set to maximum value.
        /// </summary>
        public DateTime NextFreeRefreshReset
        {
            get { return _data.NextFreeRefreshReset; }
        }
        #endregion

        /// <summary>
        /// Check if player should see any notification about shop.
        /// </summary>
        public bool HasNew()
		{
			return _data.HasNewItems;
		}

        /// <summary>
        /// Get array of slots. If first time than generate this array.
        /// </summary>
		public RandomShopSlot[] RandomShopSlots
		{
			get
			{
				if (_data.RandomShopSlots == null)
				{
					// just count the time from profile creation
					_data.TimeSinceSlotsRefresh = _common.CurrentTime;
					CreateAvailableSlots();
				}

				return _data.RandomShopSlots;
			}
		}

		/// <summary>
		/// Mark that player see button with a badge.
		/// Sets when player see the screen.
		/// </summary>
		public void SetAsNew(bool isNew)
		{
			_data.HasNewItems = isNew;
			_common.SaveLocalDeferred();
		}

        #region Slot related methods

	    private int? _randomShopSlotCount;

		public int RandomShopSlotCount
		{
			get
			{
				if (!_randomShopSlotCount.HasValue)
				{
					_randomShopSlotCount = ConstantData.RANDOM_SHOP_SLOTS;
				}

				return _randomShopSlotCount.Value;
			}
		}

        /// <summary>
        /// Time since last slots count refresh.
        /// Player has to open the shop for start counting.
        /// </summary>
        public DateTime TimeSinceSlotsRefresh
        {
            get { return _data.TimeSinceSlotsRefresh; }
        }

        /// <summary>
        /// Update and re-create available slots with better config.
        /// </summary>
        public void UpdateRandomShopSlotCount()
		{
			_randomShopSlotCount = null;
			CreateAvailableSlots();
			_common.SaveLocalDeferred();
		}

        #endregion

        #region Purchase methods

        /// <summary>
        /// Buy a slot.
        /// </summary>
        public void PurchaseRandomShopSlot(RandomShopSlot slot)
		{
			if (slot == null)
			{
				throw new NullReferenceException("Slot is null.");
			}

			ResourceTypes currency = slot.Currency;
			var price = (int) slot.Price;
			var priceDiscounted = slot.Discount > 0.0f ? (int) Math.Ceiling(price * slot.Discount) : price;

			if (priceDiscounted > (currency == ResourceTypes.Prime ? _resources.Prime : _resources.Premium))
			{
				Log.Error(LogChannels.Error, "Not enough resources for buying slot. Need {0}, Have {1}", priceDiscounted, currency == ResourceTypes.Prime ? _resources.Prime : _resources.Premium);
				return;
			}

			_resources.UpdateResource(currency, -priceDiscounted, CurrencyAction.Purchase, EssenceTypes.Air, 0);
			SendBoughtRandomCardStatistic(slot, currency, priceDiscounted);

			_profile.Collection.AddCard(slot.CardInstance);
			slot.Purchased = true;

			_common.SaveLocalDeferred();
		}

		private void SendBoughtRandomCardStatistic(RandomShopSlot slot, ResourceTypes currency, int price)
		{
			var card = slot.CardInstance;
			var position = Array.IndexOf(RandomShopSlots, slot);
			var isSharedMask = _profile.Collection.GetCardIsSharedMask(card);

			_common.StatisticProvider.ItemBoughtEvent(position, currency, price, slot.Discount, card, isSharedMask);
		}

		#endregion

		#region Slots generation

		/// <summary>
		/// Create required number of slots. Each of them is unique in this method.
		/// </summary>
		private void CreateAvailableSlots()
		{
			_data.CountingStarted = true;

			if (_data.RandomShopSlots == null)
			{
				_data.RandomShopSlots = new RandomShopSlot[RandomShopSlotCount];
			}

			if (_data.RandomShopSlots.Length != RandomShopSlotCount)
			{
				Array.Resize(ref _data.RandomShopSlots, RandomShopSlotCount);
			}

			for (int i = 0; i < RandomShopSlotCount; i++)
			{
				if (_data.RandomShopSlots[i] == null)
				{
					// create a new slot
					_data.RandomShopSlots[i] = CreateSlot(i);
				}
			}
		}
		#endregion

		#region Refreshing

		/// <summary>
		/// Update slots for premium
		/// </summary>
		public void RefreshSlotsForPremium()
		{
			int refreshCost = 1;

			if (refreshCost > _resources.Premium)
			{
				Log.Error(LogChannels.Error, "Not enough prime for refresh random shop slots. Need {0}, Have {1}", refreshCost, _resources.Premium);
				return;
			}

			_resources.UpdateResource(ResourceTypes.Premium, -refreshCost, CurrencyAction.RefreshRandomShop, EssenceTypes.Air, 0);

			// create new
			RefreshSlots();

			_common.StatisticProvider.RandomShopRefreshedEvent();
		}

		/// <summary>
		/// Update slots when player have collected enough coins.
		/// </summary>
		public bool RefreshSlotsForFree()
		{
			if (_data.FreeRefreshCount <= 0)
			{
				return false;
			}

			_data.FreeRefreshCount--;
			RefreshSlots();
			_common.StatisticProvider.RandomShopRefreshedEvent();

			return true;
		}

		/// <summary>
		/// Refresh slots without token's usage
		/// </summary>
		public void RefreshSlots()
		{
			_data.RandomShopSlots = null;
			_data.TimeSinceSlotsRefresh = _common.CurrentTime;
			CreateAvailableSlots();
			_common.SaveLocalDeferred();

			if (_common.ChangeListener != null)
			{
				_common.ChangeListener.UpdateShop();
			}
		}

		/// <summary>
		/// Method for QA.
		/// Just makes a lot of shop refresh to make sure that there are not any problems in runtime
		/// </summary>
		public void TestShopRefresh()
		{
			for (int i = 0; i < 500; i++)
			{
				RefreshSlots();
			}
		}

		#endregion

		#region Privates

		//Create slot for store
		private RandomShopSlot CreateSlot(int index)
		{
			var excludingTypeIds = new HashSet<string>();
			for (int slotIndex = 0; slotIndex < index && slotIndex < _data.RandomShopSlots.Length; slotIndex++)
			{
				if (_data.RandomShopSlots[slotIndex].CardInstance != null)
				{
					excludingTypeIds.Add(_data.RandomShopSlots[slotIndex].CardInstance.TypeId);
				}
			}

			var slot = new RandomShopSlot();

			var lootParams = ConstantData.RandomShopConfig.GetLoot(_profile.Level, _profile.GetSpenderGroup(), index);

			// Get drop weight from Spreadsheets
			var slotSettings = lootParams == null || !lootParams.Enabled
				? SettingsStorage.GetLootForRandomShopSlot(index, _profile.Level, _profile.GetSpenderGroup())
				: new RandomShopSlotSettings(lootParams.LootId, lootParams.Multiplier, lootParams.Currency);

			if (slotSettings == null)
			{
				throw new Exception("Random shop slot settings are null!!!");
			}

			var card = _profile.LootSystem.GenerateCards(slotSettings.Loot, 1, CurrencyAction.RandomShop, excludingTypeIds)[0].CardInstance;
			slot.CardInstance = card as RegularCardInstance;

			//Resolve Discount parameters
			ConstantData.RandomShopDiscountParams discountParams;
			var configParam = ConstantData.RandomShopConfig.Discounts;
			RandomShopDiscountParams configDiscoutParam;
			if (configParam.TryGetValue(_profile.GetSpenderGroup(), out configDiscoutParam) && configDiscoutParam.Enabled)
			{
				discountParams = new ConstantData.RandomShopDiscountParams();
				discountParams.PriceLimit = configDiscoutParam.PriceLimit;
				discountParams.Chance = configDiscoutParam.Chance;
				discountParams.Discount = configDiscoutParam.Discount;
			}
			else
			{
				if (!ConstantData.RandomShopDiscounts.TryGetValue(_profile.GetSpenderGroup(), out discountParams))
				{
					throw new Exception(string.Format("Random shop. Discount params for spender group {0} not found.", _profile.GetSpenderGroup()));
				}
			}

			// Get additional cost/price parameters
			var itemParams = new ConstantData.RandomShopParams
			{
				Instance = slot.CardInstance,
				Multiplier = slotSettings.Multiplier,
				Random = _random.Random,
				Currency = slotSettings.Currency,
				PlayerLevel = _profile.Level,
				DiscountParams = discountParams
			};
			ConstantData.RandomShopPriceParams priceParams = ConstantData.GetCurrencyAndPriceForRandomShopSlot(itemParams);
			slot.Price = priceParams.Price;
			slot.Discount = priceParams.Discount;
			slot.Currency = priceParams.Currency;

			return slot;
		}

		/// <summary>
		/// Update profile data. Should be called every time before shop UI show in.
		/// </summary>
		// Check updates for RandomShop
		public void InternalUpdate(DateTime currentTime)
		{
			if (_data.NextFreeRefreshReset < currentTime)
			{
				if (_data.FreeRefreshCount < ConstantData.RandomShopFreeRefreshCount)
				{
					_data.FreeRefreshCount = ConstantData.RandomShopFreeRefreshCount;

					DateTime localNextReset = currentTime.ToLocalTime() + ConstantData.RandomShopFreeRefreshResetCooldown;
					_data.NextFreeRefreshReset = new DateTime(localNextReset.Year, localNextReset.Month, localNextReset.Day, 19, 00, 00, DateTimeKind.Local).ToUniversalTime();
					if (_data.NextFreeRefreshReset < currentTime)
					{
						_data.NextFreeRefreshReset = currentTime.AddDays(3);
					}

					_common.SaveLocalDeferred();

					if (_common.ChangeListener != null)
					{
						_common.ChangeListener.UpdateShop();
					}
				}
				else
				{
					DateTime localNextReset = currentTime.ToLocalTime();
					_data.NextFreeRefreshReset = new DateTime(localNextReset.Year, localNextReset.Month, localNextReset.Day, 19, 00, 00, DateTimeKind.Local).ToUniversalTime();

					if (_data.NextFreeRefreshReset < currentTime)
					{
						_data.NextFreeRefreshReset = _data.NextFreeRefreshReset.AddDays(1);
					}

					_common.SaveLocalDeferred();
				}

				return;
			}

			if (_data.CountingStarted && currentTime - _data.TimeSinceSlotsRefresh >= ConstantData.RandomShopSlotsLifetime)
			{
				SetAsNew(true);
				_data.CountingStarted = false;
				_common.SaveLocalDeferred();

				if (_common.ChangeListener != null)
				{
					_common.ChangeListener.UpdateShop();
				}
			}
		}

		#endregion
	}
}
