/*
 * Guides the player from the map into the collection to insert a rune into a tower or magic card,
 * then explains the sockets and rune stats. GetRuneAndCard picks the rune and card pair. Step1
 * opens the collection, selects the matching tab and card view, opens the infocard runes panel,
 * preselects the rune and waits for the insert click. Each highlighted element is registered or
 * referenced by name, raised with BringToFront, clicked or dismissed, then restored with
 * RestoreDepth. Lock and ClickOnly mode are held until the last messages are done.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
    /// <summary>
    /// Сценарий описывающий первое и последующие открытия рун
    /// Состоит из следующих шагов
    /// шаг 1 — Показ рекомендации для рун.
    /// </summary>
    class RunesScenario : BaseScenario
    {
        public RunesScenario()
        {
            // Step1 is added through AddOnMapStep behind these gates; it still recomputes the pair
            // itself and throws if either part is missing.
            AddOnMapStep(Step1, StepCondition.NotFinished(true),
                StepCondition.HasRuneAndCardForRune(),
                StepCondition.HasLevel(8),
                StepCondition.NotNeedShowWindows());
        }

        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.RunesScenarioStarted; } }
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.RunesScenarioStepIndex; } }

        /// <summary>
        /// Checks every rune against every candidate card that InfocardHelpers.CanInsertRune
        /// accepts, and keeps the card with the strictly highest Upgrades.FuseExp together with the
        /// rune it was paired with. Ties keep the earliest pair found: with two cards at FuseExp 5,
        /// the first one stays, and a later rune fitting the same best card does not replace the
        /// stored rune. Both outputs stay null if no pair fits.
        /// </summary>
        void GetRuneAndCard(out ICardInstance outCard, out ICardInstance outRune)
        {
            outCard = null;
            outRune = null;
            // Candidates are non-shard Magic or Tower cards whose role is neither FuseEnchant nor
            // UseEnchant; ToArray builds the list once so the inner loop does not refilter the
            // collection for each rune.
            var withoutEnchants = Core.PlayerProfile.Collection.AllCards().Where(instance =>
                (instance.Kind == CardInstanceKind.Magic || instance.Kind == CardInstanceKind.Tower) &&
                instance.CardType.Role != CardRole.FuseEnchant && instance.CardType.Role != CardRole.UseEnchant &&
                !instance.IsShard).ToArray();

            foreach (var rune in Core.PlayerProfile.Collection.AllCards().Where(instance => instance.Kind == CardInstanceKind.Rune))
            {
                foreach (var card in withoutEnchants.Where(card => UserInterface.InfocardHelpers.CanInsertRune(card, rune)))
                {
                    if (outCard == null || card.Upgrades.FuseExp > outCard.Upgrades.FuseExp)
                    {
                        outCard = card;
                        outRune = rune;
                    }
                }
            }
        }

        IEnumerator Step1()
        {
            Lock();
            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.ClickOnly;
            StartScenarioStatistic(15, "tutorial_runes");

            var cw = Ui.Get<WindowController>().CollectionWindow;

            TutorialUi.ShowFilledTint();

            TutorialUi.ShowMessage("tutorial_runes_0", UserInterface.TMAlign.HalfBottom);

            TutorialUi.BringToFront("OpenCollectionButton");
            TutorialUi.ClickItMark.Show("OpenCollectionButton", new Vector2(0f, -50));
            yield return WaitForClickOn("OpenCollectionButton");
            TutorialUi.Message.Hide();
            TutorialUi.ClickItMark.Hide();
            TutorialUi.RestoreDepth("OpenCollectionButton");

            ICardInstance rune;
            ICardInstance cardForRune;
            // Mind the argument order: the card output comes first, then the rune.
            GetRuneAndCard(out cardForRune, out rune);

            if (cardForRune == null || rune == null)
            {
                throw new Exception("Runes tutorial. Scenario has started, but card for rune or rune is null.");
            }

            var isTower = cardForRune.Kind == CardInstanceKind.Tower;
            if (isTower)
                cw.SelectTowers();
            else
                cw.SelectMagic();

            // One frame wait after the tab switch, before the tab's CreatedCards are read.
            yield return null;
            var cardView = cw.GetTab(isTower ? CollectionWindow.TabKind.Tower : CollectionWindow.TabKind.Magic)
                .CreatedCards
                .FirstOrDefault(view => view.CardInstance == cardForRune);

            if (cardView == null)
            {
                throw new Exception("Runes tutorial. Scenario has started, but card for rune wasn't found in collection tab.");
            }
            
            var tab = cw.GetTab(isTower ? CollectionWindow.TabKind.Tower : CollectionWindow.TabKind.Magic);

            // Drag scrolling stays off until both card clicks are done and is re-enabled below.
            cardView.SetEnabledDragScrollView(false);
            tab.FocusOn(cardView.transform, true);
            // Here ci is read after FocusOn, while the evolution scenario reads it before.
            var ci = cw.GetCurrentCollectionInfo();

            AddTutorialElementToGo(cardView.gameObject, "CardForRune");

            // skipSelect also chooses the text key for the next prompt: tutorial_runes_3_1 when
            // ci.CardView is already this view, tutorial_runes_3 otherwise.
            var skipSelect = ci.CardView == cardView;
            if (!skipSelect)
            {
                TutorialUi.BringToFront("CardForRune");
                TutorialUi.ShowMessage("tutorial_runes_2", UserInterface.TMAlign.HalfTop);
                TutorialUi.ClickItMark.Show("CardForRune", new Vector2(0f, 0f));
                yield return WaitForClickOn("CardForRune");
                TutorialUi.ClickItMark.Hide();
                TutorialUi.Message.Hide();
                TutorialUi.RestoreDepth("CardForRune");
            }

            TutorialUi.BringToFront("CardForRune");
            TutorialUi.ShowMessage("tutorial_runes_3" + (skipSelect ? "_1" : string.Empty), UserInterface.TMAlign.HalfTop);
            TutorialUi.ClickItMark.Show("CardForRune", new Vector2(0f, 0f));
            yield return WaitForClickOn("CardForRune");
            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("CardForRune");

            cardView.SetEnabledDragScrollView(true);

            TutorialUi.BringToFront("InfocarRunesBtn");
            TutorialUi.ShowMessage("tutorial_runes_4", UserInterface.TMAlign.HalfBottom);
            TutorialUi.ClickItMark.Show("InfocarRunesBtn", new Vector2(0f, 0f));
            yield return WaitForClickOn("InfocarRunesBtn");
            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("InfocarRunesBtn");



            // The runes panel is taken from the infocard after the InfocarRunesBtn click.
            var panel = Ui.Get<WindowController>().NewInfocard.RunesPanel;

            TutorialUi.BringToFront("RunesPanel");
            TutorialUi.Glow.Show("RunesPanel", new Vector2(0f, -220f));
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_runes_5");
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("RunesPanel");
            TutorialUi.Glow.Hide(false);

            // The rune chosen by GetRuneAndCard is selected in the panel from code before its
            // description is highlighted.
            panel.SelectRune(rune);
            TutorialUi.BringToFront("RuneDescription");
            TutorialUi.Glow.Show("RuneDescription", Vector2.zero, new Vector2(20f, 20f));
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_runes_7", UserInterface.TMAlign.HalfTop);
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("RuneDescription");
            TutorialUi.Glow.Hide(false);

            TutorialUi.BringToFront("BtnInsertRune");
            TutorialUi.ShowMessage("tutorial_runes_8", UserInterface.TMAlign.Center);
            TutorialUi.ClickItMark.Show("BtnInsertRune", new Vector2(0f, -50f));
            yield return WaitForClickOn("BtnInsertRune");
            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("BtnInsertRune");

            // Finish comes right after the insert click, before the socket and stats explanations.
            Finish();

            // Sockets are raised by GameObject rather than by a registered name, read from a fresh
            // GetCurrentCollectionInfo call, and then glowed through ShowGlowOnFrontObjects.
            foreach (var go in cw.GetCurrentCollectionInfo().Sockets.Select(view => view.gameObject))
            {
                TutorialUi.BringToFront(go);
            }
            TutorialUi.ShowGlowOnFrontObjects();
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_runes_9");
            TutorialUi.Glow.Hide(false);
            TutorialUi.Message.Hide();

            // The same socket enumeration is repeated so that every raised socket gets its depth
            // restored.
            foreach (var go in cw.GetCurrentCollectionInfo().Sockets.Select(view => view.gameObject))
            {
                TutorialUi.RestoreDepth(go);
            }

            AddTutorialElementToGo(cw.GetCurrentCollectionInfo().RunesStatsGo, "RunesStats");
            TutorialUi.BringToFront("RunesStats");
            TutorialUi.Glow.Show("RunesStats", Vector2.zero);
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_runes_10");
            TutorialUi.RestoreDepth("RunesStats");
            TutorialUi.Glow.Hide(false);
            TutorialUi.Message.Hide();

            // Sockets are raised again, and the glow stays on across both messages 11 and 12
            // before it is hidden.
            foreach (var go in cw.GetCurrentCollectionInfo().Sockets.Select(view => view.gameObject))
            {
                TutorialUi.BringToFront(go);
            }
            TutorialUi.ShowGlowOnFrontObjects();

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_runes_11");
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_runes_12");
            TutorialUi.Glow.Hide(false);
            TutorialUi.Message.Hide();

            foreach (var go in cw.GetCurrentCollectionInfo().Sockets.Select(view => view.gameObject))
            {
                TutorialUi.RestoreDepth(go);
            }

            // The last two messages have no highlight; the tint is removed only after both are
            // dismissed.
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_runes_13");
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_runes_14");
            TutorialUi.HideTint();
            EndScenarioStatistic();

            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.Normal;
            Unlock();
        }
    }
}
