/*
 * One slot of the magic bar: it shows a card's icon, remaining uses and cooldown fill, refreshed
 * each frame from Core.SessionManager, and reports clicks through OnClick. The card is usable
 * while uses remain and the session's cooldown value is zero or less.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class MagicDeckCard : MonoBehaviour
    {
        [SerializeField]
        private UIAtlasedSprite _icon;

        [SerializeField]
        private UILabel _countLabel;

        [SerializeField]
        private UIBasicSprite _cooldown;

        [SerializeField]
        private GameObject _counter;

        [SerializeField]
        private GameObject _selection;

        [SerializeField]
        private KeyCode _hotKey;

        public Action<MagicDeckCard> OnClick;

        public ICardInstance CardInstance { get; private set; }

        public GameObject Counter
        {
            get { return _counter; }
        }

        public KeyCode HotKey
        {
            get { return _hotKey; }
        }

        public int UseCount
        {
            get { return Core.SessionManager.GetCardUseCount(CardInstance.CardType.Id); }
        }

        public bool CanUse
        {
            get { return UseCount > 0 && Core.SessionManager.GetMagicCdIconValue(CardInstance) <= 0f; }
        }

        public static int GetChallengeUpgradeLevel(ICardInstance card)
        {
            return GetChallengeUpgradeLevel(EntityBuilder.BuildEntityModifiers(card));
        }

        /// <summary>
        /// The session's ChallengeNumber clamped to 0..MaxUpgradeLevel; e.g. challenge 7 with a
        /// maximum of 5 gives 5, and a missing session or missing modifiers give 0.
        /// </summary>
        public static int GetChallengeUpgradeLevel(EntityModifiers mods)
        {
            var session = Core.SessionManager;
            if (session == null || mods == null)
            {
                return 0;
            }

            return Mathf.Clamp(session.ChallengeNumber, 0, mods.MaxUpgradeLevel);
        }

        public void SetCard(ICardInstance card)
        {
            CardInstance = card;
            _icon.SetSpriteName(card.CardType.SmallImage);
            // Clears the selection and refreshes the count and cooldown right away rather than
            // waiting for Update.
            SetSelected(false);
            UpdateState();
        }

        public void SetSelected(bool selected)
        {
            // The selection object is optional; without one the call does nothing.
            if (_selection != null)
            {
                _selection.SetActive(selected);
            }
        }

        public void UpdateState()
        {
            _countLabel.text = UseCount.ToString();
            _cooldown.fillAmount = Core.SessionManager.GetMagicCdIconValue(CardInstance);
        }

        private void Update()
        {
            // Skipped until a card is set, because the counters read CardInstance.CardType.
            if (CardInstance != null && Core.SessionManager != null)
            {
                UpdateState();
            }
        }

        public void OnCardClick()
        {
            if (OnClick != null)
            {
                OnClick(this);
            }
        }
    }
}
