/*
 * Shows one PvP reward entry: its title, rank description, reward count, reward icons and stars,
 * and its completed, claim and claimed states. SetData rebuilds the content only when given a
 * different progress object, but it always refreshes the state markers and Priority. ShowLocked
 * switches the entry to a locked placeholder and clears its data and Claim subscribers. OnClaim
 * raises Claim with this view.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
	public class PvpRewardItemView : MonoBehaviour
	{
		[SerializeField] private UILabel _name;
		[SerializeField] private UILabel _description;
		[SerializeField] private GameObject _current;
		[SerializeField] private UILabel _countLabel;
		[SerializeField] private GameObject _premiumIcon;
		[SerializeField] private GameObject _enchant1Icon;
		[SerializeField] private GameObject _enchant2Icon;
		[SerializeField] private UIAtlasedSprite _shardIcon;
		[SerializeField] private RuneItemView _runeView;
		[SerializeField] private GameObject _starsContainer;
		[SerializeField] private GameObject[] _stars;
		[SerializeField] private GameObject _claimBtn;
		[SerializeField] private GameObject _claimed;
		[SerializeField] private GameObject _activeGo;
		[SerializeField] private GameObject _lockedGo;
		
		private PvPRewardSettings _pvpRewardSettings;
		private PvPRewardProgress _progress;
		
		public event Action<PvpRewardItemView> Claim;

		/// <summary>
		/// Set to the reward's PvP rank, for ordering entries.
		/// </summary>
		public int Priority { get; private set; }
		public bool IsLocked { get; private set; }

		public PvPRewardProgress Progress
		{
			get { return _progress; }
		}

		public void SetCurrentRank(int rank)
		{
			// Needs SetData to have run first, because it reads _progress.
			_description.text = TextManager.ParseAndFormat(
				_progress.IsWeekendReward ? "pvpmission_weekly_description" : "pvpmission_daily_description", rank);
		}

		public void SetData(PvPRewardProgress progress, int maxRank = -1)
		{
			IsLocked = false;
			if (_activeGo != null)
			{
				_activeGo.SetActive(true);
			}

			if (_lockedGo != null)
			{
				_lockedGo.SetActive(false);
			}

			// The content is rebuilt only for a different progress object. After ShowLocked has
			// cleared _progress, any progress rebuilds.
			if (_progress != progress)
			{
				_progress = progress;
				_pvpRewardSettings = progress.Settings;
				_premiumIcon.SetActive(!progress.IsWeekendReward);
				_countLabel.text = _pvpRewardSettings.RewardCount.ToString();

				// With no maxRank the text shows one rank. A matching rank shows one rank, and
				// otherwise a range: maxRank 1 and rank 3 give "pvpmission_ranks" with 1 and 3.
				if (maxRank <= 0)
				{
					_description.text = TextManager.ParseAndFormat(
						progress.IsWeekendReward ? "pvpmission_weekly_description" : "pvpmission_daily_description",
						progress.PvPRank);
				}
				else if (progress.PvPRank == maxRank)
				{
					_description.text = TextManager.ParseAndFormat("pvpmission_rank", maxRank);
				}
				else
				{
					_description.text = TextManager.ParseAndFormat("pvpmission_ranks", maxRank, progress.PvPRank);
				}
				
				_name.text = TextManager.ParseAndFormat(_pvpRewardSettings.Title);

				if (progress.IsWeekendReward)
				{
					ICardInstance cardInstance = null;
					// A weekend reward with no loot ID shows card shards. The card type is chosen
					// by week parity.
					if (progress.Settings.LootId == null)
					{
						_runeView.gameObject.SetActive(false);
						cardInstance = CardInstanceHelper.InstantiateCardShards(
							Core.PlayerProfile.TaskManager.IsEvenWeek
								? _pvpRewardSettings.WeekendRewardCardTypeId
								: _pvpRewardSettings.SecondWeekendRewardCardTypeId,
							(int) _pvpRewardSettings.RewardCount, CurrencyAction.Temporary, _pvpRewardSettings.Rarity);
						
						// Magic cards show the second enchant icon, and all other kinds show the
						// first.
						if (cardInstance.Kind == CardInstanceKind.Magic)
						{
							_enchant1Icon.SetActive(false);
							_enchant2Icon.SetActive(true);
						}
						else
						{
							_enchant2Icon.SetActive(false);
							_enchant1Icon.SetActive(true);
						}
						
						_shardIcon.gameObject.SetActive(cardInstance.IsShard);
						_starsContainer.SetActive(true);
						for (var i = 0; i < _stars.Length; i++)
						{
							// Star i shows when i is at most the rarity, so rarity 0 shows one
							// star and rarity 2 shows three.
							_stars[i].SetActive(i <= (int) cardInstance.Upgrades.Rarity);
						}
					}
					else
					{
						// Otherwise one card is generated from the loot ID chosen by week parity,
						// and it is shown as a rune.
						var loot = Core.PlayerProfile.LootSystem.GenerateCards(
							Core.PlayerProfile.TaskManager.IsEvenWeek
								? _pvpRewardSettings.LootId
								: _pvpRewardSettings.EvenLootId, 1, CurrencyAction.Temporary);
						_starsContainer.SetActive(true);
						for (var i = 0; i < _stars.Length; i++)
						{
							_stars[i].SetActive(i <= (int) loot[0].CardInstance.Upgrades.Rarity);
						}
						_enchant1Icon.SetActive(false);
						_enchant2Icon.SetActive(false);
						_shardIcon.gameObject.SetActive(false);
						_runeView.gameObject.SetActive(true);
						cardInstance = loot[0].CardInstance;
						var cardType = cardInstance.CardType as RuneCardType;
						var categories = UseCategories.ForUnknown;
						// The rune view gets the magic category when the card's category includes
						// ForMagic, and the tower category otherwise.
						if ((cardType.Category & UseCategories.ForMagic) == UseCategories.ForMagic)
						{
							categories |= UseCategories.ForMagic;
						}
						else
						{
							categories |= UseCategories.ForTower;
						}
						_runeView.InitRandomRune(categories,
							RuneSlots.Slot3, (int) cardInstance.Upgrades.Rarity);
						
					}

				}
				else
				{
					// Non-weekend rewards show none of the card, rune or star widgets.
					_enchant1Icon.SetActive(false);
					_enchant2Icon.SetActive(false);
					_shardIcon.gameObject.SetActive(false);
					_runeView.gameObject.SetActive(false);
					_starsContainer.SetActive(false);
				}
			}

			if (_current != null)
			{
				_current.SetActive(progress.Completed);
			}

			if (_claimBtn != null)
			{
				// The claim button shows for completed, unclaimed rewards, and the claimed marker
				// shows once the reward is claimed.
				_claimBtn.SetActive(progress.Completed && !progress.Claimed);
			}
			
			if (_claimed != null)
			{
				_claimed.SetActive(progress.Completed && progress.Claimed);
			}
			
			Priority = (int)(progress.PvPRank);
		}

		public void ShowLocked()
		{
			IsLocked = true;
			// Removes all Claim subscribers, so a locked entry raises nothing until handlers are
			// added again.
			Claim = null;
			_pvpRewardSettings = null;
			_progress = null;
			if (_activeGo != null)
			{
				_activeGo.SetActive(false);
			}

			if (_lockedGo != null)
			{
				_lockedGo.SetActive(true);
			}
			
			_name.text = TextManager.ParseAndFormat("locked_pvp_reward_title");
			_description.text = TextManager.ParseAndFormat("locked_pvp_reward_description");
		}

		public void OnClaim()
		{
			if (Claim != null)
			{
				Claim(this);
			}
		}
	}
}
