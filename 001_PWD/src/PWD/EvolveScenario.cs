/*
 * Runs a one-step guided coroutine that takes the player from the map into the collection. It
 * picks an evolvable tower or magic card, opens its infocard and has the player press the
 * evolution button, then points out the card level progress. The constructor registers Step1
 * behind four StepCondition gates. The two overridden properties name the profile registry keys
 * the base class is given for the scenario's started flag and step index. Step1 holds Lock and
 * ClickOnly interaction from start to end. Each highlighted element follows the same order:
 * BringToFront, show a message and marker, wait for a click, then hide and RestoreDepth.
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
    /// Сценарий описывающий первое и последующие открытия эволюции
    /// Состоит из следующих шагов
    /// шаг 1 — Показ рекомендации для эволюции карт.
    /// </summary>
    class EvolveScenario : BaseScenario
    {
        public EvolveScenario()
        {
            // Step1 is added through AddOnMapStep behind these four gates; it still looks the card
            // up again itself and throws if none is found.
            AddOnMapStep(Step1, StepCondition.NotFinished(true),
                StepCondition.HasLevel(12),
                StepCondition.HasCardForEvolve(),
                StepCondition.NotNeedShowWindows());
        }

        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.EvolveScenarioStarted; } }
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.EvolveScenarioStepIndex; } }

        /// <summary>
        /// Takes the first card, in AllCards order, whose Kind is Tower or Magic and that
        /// EvolvePanel.CanEvolveCard accepts; returns null when none qualifies, for example a
        /// collection holding only runes.
        /// </summary>
        ICardInstance GetCardForEvolution()
        {
            return Core.PlayerProfile.Collection.AllCards().Where(c =>
                c.Kind == CardInstanceKind.Tower || c.Kind == CardInstanceKind.Magic).FirstOrDefault(UserInterface.EvolvePanel.CanEvolveCard);
        }

        IEnumerator Step1()
        {
            Lock();

            // ClickOnly mode stays set for the whole tutorial and is put back to Normal just
            // before Unlock at the end.
            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.ClickOnly;
            // Paired with EndScenarioStatistic near the end of the coroutine.
            StartScenarioStatistic(16, "tutorial_evolution");
            // The collection window reference is taken before the window is opened and is used
            // only after the OpenCollectionButton click.
            var cw = Ui.Get<WindowController>().CollectionWindow;
            TutorialUi.ShowFilledTint();

            // Yielding ShowMsgAndWaitClick pauses the coroutine until the player clicks; the
            // message is then hidden explicitly.
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_evolution_0", UserInterface.TMAlign.HalfTop);
            TutorialUi.Message.Hide();

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_evolution_1", UserInterface.TMAlign.HalfTop);
            TutorialUi.Message.Hide();

            TutorialUi.ShowMessage("tutorial_evolution_2", UserInterface.TMAlign.HalfBottom);
            // BringToFront and RestoreDepth are paired around each wait, so the element's depth is
            // restored before the next highlight starts.
            TutorialUi.BringToFront("OpenCollectionButton");
            TutorialUi.ClickItMark.Show("OpenCollectionButton", new Vector2(0f, -50));
            yield return WaitForClickOn("OpenCollectionButton");
            TutorialUi.Message.Hide();
            TutorialUi.ClickItMark.Hide();
            TutorialUi.RestoreDepth("OpenCollectionButton");


            // The card is looked up only after the collection has been opened; if no card
            // qualifies at this point, the step throws instead of continuing.
            var cardForEvolve = GetCardForEvolution();
            if (cardForEvolve == null)
            {
                throw new Exception("Evolution tutorial. Scenario has started, but card for evolution is null.");
            }

            // GetCardForEvolution only returns Tower or Magic cards, so any card that is not a
            // Tower selects the magic tab.
            var isTower = cardForEvolve.Kind == CardInstanceKind.Tower;
            if (isTower)
                cw.SelectTowers();
            else
                cw.SelectMagic();

            // Waits one frame after switching tabs before reading CreatedCards, giving the tab a
            // frame to build its card views.
            yield return null;
            // Finds the view whose CardInstance equals the chosen card; null if the tab has no
            // view for it.
            var cardView = cw.GetTab(isTower ? CollectionWindow.TabKind.Tower : CollectionWindow.TabKind.Magic)
                .CreatedCards
                .FirstOrDefault(view => view.CardInstance == cardForEvolve);
            if (cardView == null)
            {
                throw new Exception(
                    "Evolution tutorial. Scenario has started, but card for evolution wasn't found in collection tab.");
            }

            // Drag scrolling on this view is disabled while it is the click target and re-enabled
            // after the second card click.
            cardView.SetEnabledDragScrollView(false);

            var ci = cw.GetCurrentCollectionInfo();
            var tab = cw.GetTab(isTower ? CollectionWindow.TabKind.Tower : CollectionWindow.TabKind.Magic);
            tab.FocusOn(cardView.transform, true);

            // Registers the card's GameObject under the name CardForEvolution, so the later
            // name-based BringToFront, ClickItMark and WaitForClickOn calls can target it.
            AddTutorialElementToGo(cardView.gameObject, "CardForEvolution");
            // When ci.CardView is already this view, the selection prompt with message 3 is
            // skipped; otherwise the player clicks the card once first.
            if (ci.CardView != cardView)
            {
                TutorialUi.BringToFront("CardForEvolution");
                TutorialUi.ShowMessage("tutorial_evolution_3", UserInterface.TMAlign.HalfTop);
                TutorialUi.ClickItMark.Show("CardForEvolution", new Vector2(0f, 0f));
                yield return WaitForClickOn("CardForEvolution");
                TutorialUi.ClickItMark.Hide();
                TutorialUi.Message.Hide();
                TutorialUi.RestoreDepth("CardForEvolution");
            }

            // FuseExpGo comes from ci, which was read before any card click; this highlight only
            // waits for a dismiss click.
            AddTutorialElementToGo(ci.FuseExpGo, "CardFuseExpCap");
            TutorialUi.BringToFront("CardFuseExpCap");
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_evolution_4", UserInterface.TMAlign.HalfBottom);
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("CardFuseExpCap");

            // Second click on the same card; message 5 is shown whether or not the first click was
            // skipped.
            TutorialUi.BringToFront("CardForEvolution");
            TutorialUi.ShowMessage("tutorial_evolution_5", UserInterface.TMAlign.HalfTop);
            TutorialUi.ClickItMark.Show("CardForEvolution", new Vector2(0f, 0f));
            yield return WaitForClickOn("CardForEvolution");
            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("CardForEvolution");
            cardView.SetEnabledDragScrollView(true);


            TutorialUi.BringToFront("InfocarEvolutionBtn");
            TutorialUi.ShowMessage("tutorial_evolution_6", UserInterface.TMAlign.HalfTop);
            TutorialUi.ClickItMark.Show("InfocarEvolutionBtn", new Vector2(0f, 0f));
            yield return WaitForClickOn("InfocarEvolutionBtn");
            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("InfocarEvolutionBtn");

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_evolution_7", UserInterface.TMAlign.HalfTop);
            TutorialUi.Message.Hide();

            // MaxCountStat, MaxRunesStat and MaxFuseLevelStat each get BringToFront, a Glow with
            // its own offsets and a dismiss-only message.
            TutorialUi.BringToFront("MaxCountStat");
            TutorialUi.Glow.Show("MaxCountStat", Vector2.zero);
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_evolution_8", UserInterface.TMAlign.HalfTop);
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("MaxCountStat");
            TutorialUi.Glow.Hide(false);

            TutorialUi.BringToFront("MaxRunesStat");
            TutorialUi.Glow.Show("MaxRunesStat", new Vector2(-12, 0));
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_evolution_9", UserInterface.TMAlign.HalfTop);
            TutorialUi.Message.Hide();
            TutorialUi.Glow.Hide(false);
            TutorialUi.RestoreDepth("MaxRunesStat");

            TutorialUi.BringToFront("MaxFuseLevelStat");
            TutorialUi.Glow.Show("MaxFuseLevelStat", new Vector2(-25, 0), new Vector2(-15, 0));
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_evolution_10", UserInterface.TMAlign.HalfTop);
            TutorialUi.Message.Hide();
            TutorialUi.Glow.Hide(false);
            TutorialUi.RestoreDepth("MaxFuseLevelStat");

            TutorialUi.BringToFront("EvolutionBtn");
            // Confirmation skipping is set to true only around the EvolutionBtn wait and set back
            // to false right after the click.
            Ui.Get<WindowController>().NewInfocard.EvolvePanel.SetConfirmationSkipping(true);
            TutorialUi.ShowMessage("tutorial_evolution_13", UserInterface.TMAlign.HalfTop);
            TutorialUi.ClickItMark.Show("EvolutionBtn", new Vector2(0f, 0f));
            yield return WaitForClickOn("EvolutionBtn");
            Ui.Get<WindowController>().NewInfocard.EvolvePanel.SetConfirmationSkipping(false);
            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("EvolutionBtn");

            // Finish is called right after the evolve press, before the follow-up messages.
            Finish();

            // Polls once per frame until EvolveAnimationPlaying turns false, so the progress
            // element is highlighted only after the animation.
            while (Ui.Get<WindowController>().NewInfocard.EvolveAnimationPlaying)
            {
                yield return null;
            }

            AddTutorialElementToGo(Ui.Get<WindowController>().NewInfocard.CardLevelProgressGO, "InfocardCardLevelProgress");
            TutorialUi.BringToFront("InfocardCardLevelProgress");
            TutorialUi.Glow.Show("InfocardCardLevelProgress", Vector2.zero);
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_evolution_14", UserInterface.TMAlign.HalfTop);
            TutorialUi.Message.Hide();
            TutorialUi.RestoreDepth("InfocardCardLevelProgress");
            TutorialUi.Glow.Hide(false);

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_evolution_15", UserInterface.TMAlign.HalfTop);
            TutorialUi.Message.Hide();
            // The tint, the statistic, the interaction mode and the lock are released in that
            // order to close the coroutine.
            TutorialUi.HideTint();
            EndScenarioStatistic();

            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.Normal;
            Unlock();
        }
    }
}
