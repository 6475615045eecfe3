/*
 * Fills a mailbox row for a reward message. SetMsg registers the message's localized text under
 * its key, formats it with placeholder values taken from the message, stores the callbacks and
 * picks one reward icon. ApplyRewardIcon hides every icon listed in ResourceIcons and then shows
 * the one matching the reward card returned by the player profile. Click and OnTakeClick mark the
 * message read and pass the row to their callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Contexts;
using UnityEngine;

namespace PWD.UserInterface
{
	public class MailboxRewardMessage : MailboxMessage
	{
		public override bool Selected { get; set; }

		public RewardMessage Message { get; private set; }

		public override bool MarkedAsNew
		{
			get { return (!StoredMessage.WasRead); }
		}

		/// <summary>
		/// Lists every reward icon object, so HideAllResIcons can reset them all before one is
		/// shown.
		/// </summary>
		private IEnumerable<GameObject> ResourceIcons
		{
			get
			{
				yield return _rune.gameObject;
				yield return _itemPrefab;
				yield return _prime.gameObject;
				yield return _premium.gameObject;
				yield return _essence.gameObject;
				yield return _exp.gameObject;
				yield return _keys.gameObject;
				yield return _boost.gameObject;
				yield return _eventCurrency.gameObject;
				yield return _currency;
				yield return _shardMark;
			}
		}

		[SerializeField]
		private UIBasicSprite _backGround;
		
		[SerializeField]
		private UILabel _textLabel;

		[SerializeField]
		private GameObject _itemPrefab;

		[SerializeField]
		private UIAtlasedSprite _itemTexture;

		[SerializeField]
		private UIAtlasedSprite _prime;

		[SerializeField]
		private UIAtlasedSprite _premium;

		[SerializeField]
		private UIAtlasedSprite _essence;

		[SerializeField]
		private UIAtlasedSprite _exp;

		[SerializeField]
		private UIAtlasedSprite _keys;

		[SerializeField]
		private UIAtlasedSprite _boost;

		[SerializeField]
		private UIAtlasedSprite _eventCurrency;

		[SerializeField]
		private RuneItemView _rune;

		[SerializeField]
		private GameObject _currency;

		[SerializeField]
		private UILabel _currencyLabel;

		[SerializeField]
		private GameObject _shardMark;

		private Action<MailboxRewardMessage> _clickCallback;
		private Action<MailboxRewardMessage> _clickTakeCallback;

		public void SetMsg(StoredUiMessage uiMessage, Action<MailboxRewardMessage> callback, Action<MailboxRewardMessage> takeCallback)
		{
			StoredMessage = uiMessage;
			SecondsSinceCreated = (int)(Core.PlayerProfile.CurrentTime - StoredMessage.TimeAddedUtc).TotalSeconds;

			Message = StoredMessage.Container.Message as RewardMessage;
			// The text for the current language is added under the message's key first, so the
			// parse below can find it.
			TextManager.AddText(Message.LocalizedMessage.LocalizationKey, Message.GetLocalizedMessage(Localization.language), "none");
			_textLabel.text = TextManager.ParseAndFormat(Message.LocalizedMessage.LocalizationKey, LocalizationContextResolver);
			
			_clickCallback = callback;
			_clickTakeCallback = takeCallback;
			UpdateStatus();
			ApplyRewardIcon();
		}

		/// <summary>
		/// Fills a placeholder from the message's formatter parameters. With no parameter map it
		/// leaves value and ok untouched; an unknown key is logged together with the available
		/// keys.
		/// </summary>
		private void LocalizationContextResolver(string key, ref string value, ref bool ok)
		{
			var dict = Message.LocalizedMessage.FormatterParams;

			if (dict == null)
				return;

			if (dict.ContainsKey(key))
			{
				value = dict[key];
				ok = true;
			}
			else
			{
				Log.Error(LogChannels.core, "Cannot find value for key {0} in message {1}, available keys {2}", key, Message.LocalizedMessage.LocalizationKey, string.Join(" ", dict.Keys.ToArray()));
			}
		}

		private void HideAllResIcons()
		{
			foreach (var obj in ResourceIcons)
				obj.SetActive(false);
		}

		private void ApplyRewardIcon()
		{
			HideAllResIcons();
			ICardInstance reward = Core.PlayerProfile.GetRewardMessageCard(Message);

			// A resource reward shows one type icon plus the amount. A resource type not listed in
			// the switch shows only the amount.
			if (reward.Kind == CardInstanceKind.Resource)
			{
				switch (reward.Resource.Type.Type)
				{
					case ResourceTypes.Exp:
						_exp.gameObject.SetActive(true);
						break;

					case ResourceTypes.Essence:
						_essence.gameObject.SetActive(true);
						// The whole name is lowercased after formatting, so essence type X becomes
						// essences_x.
						_essence.SetSpriteName(string.Format("essences_{0}", reward.Resource.Type.EssenceType).ToLower());
						break;

					case ResourceTypes.Prime:
						_prime.gameObject.SetActive(true);
						break;

					case ResourceTypes.Premium:
						_premium.gameObject.SetActive(true);
						break;
					case ResourceTypes.Keys:
						_keys.gameObject.SetActive(true);
						break;
					case ResourceTypes.BoostHour:
						_boost.gameObject.SetActive(true);
						break;
					case ResourceTypes.EventCurrency:
						_eventCurrency.gameObject.SetActive(true);
						string currencyIconName = GMEventsExt.GetCurrencyIconName(reward.Resource.Type.CurrencyCode);
						_eventCurrency.SetSpriteName(currencyIconName);
						break; 
				}

				_currency.SetActive(true);
				// The amount comes from the message's own resource, not from the reward card.
				_currencyLabel.text = Message.PlayerResource.Amount.ToString();
			}
			else if (reward.CardType is RuneCardType)
			{
				_rune.gameObject.SetActive(true);
				_rune.Init(reward, false, false);
			}
			else if (reward.CardType != null)
			{
				// Other cards show their small image. The shard mark and count are visible only
				// for shards, though the count text is always written. A reward that is neither a
				// resource nor a typed card leaves every icon hidden.
				_itemPrefab.SetActive(true);
				_itemTexture.SetSpriteName(reward.CardType.SmallImage);
				_shardMark.SetActive(reward.IsShard);
				_currency.SetActive(reward.IsShard);
				_currencyLabel.text = Message.ShardsCount.ToString();
				_itemTexture.ForceRedraw();
			}
		}

		protected void Update()
		{
			UpdateStatus();
		}

		private void UpdateStatus()
		{
		}

		public void Click()
		{
			Core.PlayerProfile.MarkMessageAsRead(StoredMessage);
			if (_clickCallback != null)
				_clickCallback(this);
		}

		public void OnTakeClick()
		{
			Core.PlayerProfile.MarkMessageAsRead(StoredMessage);
			if (_clickTakeCallback != null)
				_clickTakeCallback(this);
		}
	}
}
