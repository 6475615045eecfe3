/*
 * Runs a tutorial for flying enemies. It picks the owned, non-shard air tower with the highest
 * fuse level and highlights the enemy icon and that card. If the tower deck is full, the player
 * must first click an occupied deck slot. The player then clicks the chosen card, and the updated
 * counters panel is shown. When there is no matching enemy preview or no qualifying card, the step
 * calls Finish at once. Both paths set DeckCountersScenarioStarted to 1 and release the tint, the
 * wave block, touch and the lock.
 */
using System.Collections;
using System.Linq;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
    class DeckFlyCountersScenario : BaseScenario
    {
        /// <summary>
        /// Creep keys matched against preview settings keys, and card type ids passed to the card
        /// condition and the card search.
        /// </summary>
        private readonly string[] _enemies;
        private readonly string[] _cards;
        
        public DeckFlyCountersScenario()
        {
            _enemies = new[] {"fly_creep", "harpy_boss_creep"};
            _cards = new[] {"air_tower", "l_air_tower"};
            
            AddStep(Step1, StepCondition.NotFinished(), StepCondition.HasLevel(11, 15), StepCondition.InDeckWindow(),
                StepCondition.InSession(_enemies), StepCondition.HasAnyCard(_cards));
        }

        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.DeckFlyCountersScenarioStarted; } }
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.DeckFlyCountersScenarioIndex; } }

        /// <summary>
        /// Scans every card in the collection and keeps the non-shard card, listed in cards, with
        /// the highest fuse level. Because the comparison is strict and starts at 0, fuse level 0
        /// never wins, and ties keep the first card found. Example: air_tower at 2 and l_air_tower
        /// at 3 gives l_air_tower; if both are at 0, the result is null.
        /// </summary>
        private ICardInstance GetMostPowerfullCard(PlayerProfile playerProfile, string[] cards)
        {
            int maxFuseLevel = 0;
            ICardInstance result = null;

            foreach (var card in playerProfile.Collection.AllCards())
            {
                if (!card.IsShard && cards.Contains(card.CardType.Id) && card.Upgrades.FuseLevel > maxFuseLevel)
                {
                    result = card;
                    maxFuseLevel = card.Upgrades.FuseLevel;
                }
            }

            return result;
        }

        IEnumerator Step1()
        {
            Lock();

            UICamera.ForceTouchEnabled = false;

            StartScenarioStatistic(302, "tutorial_counterdeckfly");

            var playerProfile = Core.PlayerProfile;

            var collectionWindow = Ui.Get<WindowController>().CollectionWindow;

            collectionWindow.HideInfoToggle();
            collectionWindow.SwitchTab(CollectionWindow.TabKind.Tower);

            var tab = collectionWindow.GetTab(CollectionWindow.TabKind.Tower);

            // sync deck cards
            tab.SyncWithCollection();
            // Both the tab and the deck view are re-synced before any card view or slot is looked
            // up.
            collectionWindow.GetDeck(CollectionWindow.TabKind.Tower).SyncWithCollection();

            var preview = Ui.Get<SessionUiController>().LevelPreview;
            preview.BlockWavesPress = true;

            // Takes the first enemy preview whose key is one of the two flying creeps.
            var enemyIcon = preview.EntityPreviews.FirstOrDefault(ep => _enemies.Contains(ep.Settings.Key));
            var cardThatCounters = GetMostPowerfullCard(playerProfile, _cards);

            if (enemyIcon != null && cardThatCounters != null)
            {
                var cardViewThatCounters = collectionWindow.GetCardViewInTab(cardThatCounters.CardType.Id);
                AddTutorialElementToGo(cardViewThatCounters.gameObject, "TutorialCardThatCounters");
                // Drag scrolling on this card is off while it is highlighted and is turned back on
                // after it is clicked.
                cardViewThatCounters.SetEnabledDragScrollView(false);
                TutorialUi.ShowFilledTint();

                TutorialUi.BringToFront(enemyIcon.gameObject, false);
                TutorialUi.Glow.Show(enemyIcon.gameObject);

                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeckfly_0", TMAlign.Center);

                TutorialUi.RestoreDepth(enemyIcon.gameObject);
                // The creep grid is laid out again once the enemy icon is back at its own depth.
                preview.RepositionCreepsGrid();

                TutorialUi.Glow.Hide(false);

                tab.FocusOn(cardViewThatCounters.transform, true);
                TutorialUi.BringToFront("TutorialCardThatCounters", false);

                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeckfly_1", TMAlign.HalfBottom);

                TutorialUi.RestoreDepth("TutorialCardThatCounters");

                // True when the deck has no room: a size of 5 with 5 cards enters this branch.
                if (playerProfile.Collection.TowerDeckSize <= playerProfile.Collection.TowerDeck.Count())
                {
                    TutorialUi.ShowFilledTint();
                    yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeckfly_2", TMAlign.Center);

                    var deck = collectionWindow.GetDeck(CollectionWindow.TabKind.Tower);

                    // Each occupied slot is tagged with its own index, so slots 0, 1 and 3 give
                    // TutorialDeckSlot0, TutorialDeckSlot1 and TutorialDeckSlot3, and a click on
                    // any of them resumes the step.
                    var tutorialDeckSlots = new System.Collections.Generic.List<string>();
                    for (int i = 0; i < deck.Slots.Count; ++i)
                    {
                        if (deck.Slots[i].SlotIn.CardInstance != null)
                        {
                            tutorialDeckSlots.Add("TutorialDeckSlot" + i);
                            AddTutorialElementToGo(deck.Slots[i].SlotIn.gameObject, tutorialDeckSlots[tutorialDeckSlots.Count - 1]);
                        }
                    }

                    CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.ClickOnly;

                    TutorialUi.BringToFront(deck.gameObject, false);
                    TutorialUi.ClickItMark.Show(deck.gameObject);
                    TutorialUi.ShowMessage("tutorial_counterdeckfly_3", TMAlign.HalfTop);

                    yield return TutorialUi.WaitForClickOn(tutorialDeckSlots.ToArray());

                    TutorialUi.RestoreDepth(deck.gameObject);
                    TutorialUi.ClickItMark.Hide();
                }

                // Runs whether or not the deck was full, so the player always ends by clicking the
                // chosen card.
                CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.ClickOnly;
                TutorialUi.BringToFront("TutorialCardThatCounters", false);
                TutorialUi.ClickItMark.Show("TutorialCardThatCounters");

                TutorialUi.ShowMessage("tutorial_counterdeckfly_4", TMAlign.HalfBottom);
                yield return WaitForClickOn("TutorialCardThatCounters");

                TutorialUi.RestoreDepth("TutorialCardThatCounters");
                TutorialUi.ClickItMark.Hide();

                CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.Normal;
                cardViewThatCounters.SetEnabledDragScrollView(true);

                // Finish comes before the counters are applied and the last two messages are
                // shown.
                Finish();

                TutorialUi.BringToFront("PreviewCountersPanel", false);
                TutorialUi.Glow.Show("PreviewCountersPanel", UnityEngine.Vector2.zero, new UnityEngine.Vector2(50, 50));
                // The counters are applied while the panel is raised and glowing, so the following
                // message is shown over the updated panel.
                preview.ApplyDeckCounters();

                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeckfly_5", TMAlign.Center);

                TutorialUi.RestoreDepth("PreviewCountersPanel");

                TutorialUi.Glow.Hide(false);
                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeckfly_6", TMAlign.Center);
            }
            else
            {
                Finish();
            }

            // Both branches reach this line, so this scenario also leaves the counter-deck
            // scenario's start key set.
            Core.PlayerProfile.Registry.SetNumberValue(ProfileRegistryKeys.DeckCountersScenarioStarted, 1); // for prev level to the fly level
            TutorialUi.Message.Hide();
            TutorialUi.HideTint();
            preview.BlockWavesPress = false;

            EndScenarioStatistic();

            UICamera.ForceTouchEnabled = true;

            Unlock();

            Reset();
        }
    }
}
