using System.Collections;
using System.Linq;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
    class DeckCountersScenario : BaseScenario
    {
        public DeckCountersScenario()
        {
            AddStep(Step1, StepCondition.NotFinished(), StepCondition.HasLevel(2, 5),
                StepCondition.InSession("rats_creep", "swarm_creep"),
                StepCondition.InDeckWindow(), StepCondition.HasAnyCard("collapsible_tower"));
        }

        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.DeckCountersScenarioStarted; } }
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.DeckCountersScenarioIndex; } }

        IEnumerator Step1()
        {
            Lock();

            UICamera.ForceTouchEnabled = false;

            StartScenarioStatistic(4, "tutorial_counterdeck");

            var collectionWindow = Ui.Get<WindowController>().CollectionWindow;

            collectionWindow.SwitchTab(CollectionWindow.TabKind.Tower);

            collectionWindow.HideInfoToggle();

            yield return null;

            var deck = collectionWindow.GetDeck(CollectionWindow.TabKind.Tower);
            var tab = collectionWindow.GetTab(CollectionWindow.TabKind.Tower);

            var preview = Ui.Get<SessionUiController>().LevelPreview;

            var cardThatCounters = collectionWindow.GetCardViewInTab("collapsible_tower");
            AddTutorialElementToGo(cardThatCounters.gameObject, "TutorialCardThatCounters");

            CollectionCardView cardToRemoveFromDeck = null;

            var emptySlot = deck.Slots.FirstOrDefault(slot => slot.SlotIn.CardInstance == null && slot.SlotState != CollectionEquipedSlot.State.TowerLocked);
            if (emptySlot == null)
            {
                cardToRemoveFromDeck = collectionWindow.GetCardViewInDeck("l_frost_tower");

                if (cardToRemoveFromDeck == null)
                    cardToRemoveFromDeck = deck.Slots.Last(slot => slot.SlotIn.CardInstance != null).SlotIn;

                if (cardToRemoveFromDeck != null)
                    AddTutorialElementToGo(cardToRemoveFromDeck.gameObject, "TutorialCardToRemoveFromDeck");
            }

            var counterGo = preview.GetNonCounteredEntityPreview();
            preview.BlockWavesPress = true;

            TutorialUi.ShowFilledTint();

            TutorialUi.BringToFront("PreviewCountersPanel", false);

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeck_0", TMAlign.HalfTop);

            TutorialUi.RestoreDepth("PreviewCountersPanel");

            tab.FocusOn(cardThatCounters.transform, true);

            if (counterGo != null)
            {
                TutorialUi.BringToFront(counterGo, false);
                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeck_1", TMAlign.HalfTop);
                TutorialUi.RestoreDepth(counterGo);
            }

            TutorialUi.BringToFront(cardThatCounters.gameObject, false);

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeck_2", TMAlign.HalfBottom);
            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.PressOnly;
            TutorialUi.BringToFront("PreviewCountersPanel", false);
            TutorialUi.ClickItMark.Show("TutorialCardThatCounters", UnityEngine.Vector3.zero);
            TutorialUi.ShowMessage("tutorial_counterdeck_3", TMAlign.HalfBottom);
            
            yield return cardThatCounters.WaitTooltipHide();

            TutorialUi.ClickItMark.Hide();
            TutorialUi.ShowMessage("tutorial_counterdeck_4_1", TMAlign.HalfBottom, true);
            yield return TutorialUi.WaitForClickOn("tutorial_msg");
            TutorialUi.RestoreDepth(cardThatCounters.gameObject);
            TutorialUi.RestoreDepth("PreviewCountersPanel");
            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.Normal;

            #region Remove the worst card from deck

            if (cardToRemoveFromDeck != null)
            {
                foreach (var slot in deck.Slots)
                {
                    if (slot.SlotIn.CardInstance != null)
                        TutorialUi.BringToFront(slot.SlotIn.gameObject, false);
                }

                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeck_4", TMAlign.HalfTop);

                foreach (var slot in deck.Slots)
                {
                    if (slot.SlotIn.CardInstance != null)
                        TutorialUi.RestoreDepth(slot.SlotIn.gameObject);
                }

                CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.ClickOnly;
                TutorialUi.BringToFront(cardToRemoveFromDeck.gameObject, false);
                TutorialUi.ClickItMark.Show("TutorialCardToRemoveFromDeck");

                TutorialUi.ShowMessage("tutorial_counterdeck_5", TMAlign.HalfTop);
                yield return WaitForClickOn("TutorialCardToRemoveFromDeck");

                TutorialUi.RestoreDepth(cardToRemoveFromDeck.gameObject);

                TutorialUi.ClickItMark.Hide();
            }
            #endregion

            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.ClickOnly;
            TutorialUi.BringToFront(cardThatCounters.gameObject, false);
            TutorialUi.ClickItMark.Show("TutorialCardThatCounters");

            TutorialUi.ShowMessage("tutorial_counterdeck_6", TMAlign.Bottom);
            yield return WaitForClickOn("TutorialCardThatCounters");
            
            TutorialUi.RestoreDepth(cardThatCounters.gameObject);
            TutorialUi.ClickItMark.Hide();

            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.Normal;

            TutorialUi.BringToFront("PreviewCountersPanel", false);
            preview.ApplyDeckCounters();

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_counterdeck_7", TMAlign.HalfTop);

            TutorialUi.RestoreDepth("PreviewCountersPanel");
            
            Finish();
            
            TutorialUi.ShowMessage("tutorial_counterdeck_8", TMAlign.HalfTop);
            TutorialUi.ClickItMark.Show("AttackButton");

            TutorialUi.BringToFront("AttackButton", false);

            yield return WaitForClickOn("AttackButton");

            TutorialUi.RestoreDepth("AttackButton");
            TutorialUi.ClickItMark.Hide();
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
