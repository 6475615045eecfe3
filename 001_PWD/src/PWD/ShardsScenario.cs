/*
 * Explains a shard card while the collection window is already open. The constructor uses AddStep
 * rather than AddOnMapStep, gated on HasShardInCurrentTab. GetShardFromCollection reads the active
 * collection context to find the first shard of the active tab's kind. Step1 focuses that shard's
 * view, sets it as the info focus, and walks through dismiss-only messages about the shard and its
 * ShardsGo object. Unlike the runes and evolution scenarios, there is no button click and no tab
 * switch.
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
    /// Сценарий описывающий первое и последующие открытия шардов
    /// Состоит из следующих шагов
    /// шаг 1 — Показ рекомендации для шардов.
    /// </summary>
    class ShardsScenario : BaseScenario
    {
        public ShardsScenario()
        {
            AddStep(Step1, StepCondition.NotFinished(true),
                StepCondition.HasShardInCurrentTab());
        }

        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.ShardsScenarioStarted; } }
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.ShardsScenarioStepIndex; } }

        /// <summary>
        /// Returns null when the active context is not a CollectionWindowContext. Otherwise a Tower
        /// tab maps to Tower kind and every other tab to Magic, so any non-Tower tab yields the
        /// first magic shard in AllCards order.
        /// </summary>
        ICardInstance GetShardFromCollection()
        {
            var context = Ui.Get<WindowController>().ActiveContext as UserInterface.CollectionWindowContext;
            if (context == null)
                return null;

            return Core.PlayerProfile.Collection.AllCards().FirstOrDefault(instance => instance.IsShard &&
                           instance.Kind == (context.ActiveTab == CollectionWindow.TabKind.Tower
                               ? CardInstanceKind.Tower
                               : CardInstanceKind.Magic));
        }

        IEnumerator Step1()
        {
            Lock();
            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.ClickOnly;
            StartScenarioStatistic(17, "tutorial_shards");

            var cw = Ui.Get<WindowController>().CollectionWindow;
            // The lookup depends on the active context, so this has to run while the collection
            // window context is active; a null result throws.
            var shards = GetShardFromCollection();
            if (shards == null)
            {
                throw new Exception("Shards tutorial. Scenario has started, but shard is null.");
            }

            var isTower = shards.Kind == CardInstanceKind.Tower;


            // No tab switch or frame wait comes first: the shard's kind came from the active tab,
            // so its tab is the one already shown.
            var cardView = cw.GetTab(isTower ? CollectionWindow.TabKind.Tower : CollectionWindow.TabKind.Magic)
                .CreatedCards
                .FirstOrDefault(view => view.CardInstance == shards);

            if (cardView == null)
            {
                throw new Exception("Shards tutorial. Scenario has started, but shard wasn't found in collection tab.");
            }

            var tab = cw.GetTab(isTower ? CollectionWindow.TabKind.Tower : CollectionWindow.TabKind.Magic);
            tab.FocusOn(cardView.transform, true);
            // Besides scrolling to the view, the shard is passed to TrySetInfoFocus for that tab
            // kind.
            cw.TrySetInfoFocus(tab.Kind, cardView.CardInstance);

            // The tint is shown only after the view is focused and the info focus is set.
            TutorialUi.ShowFilledTint();

            // Registered as ShardForTutorial; its glow is kept across the first three messages and
            // hidden before the depth is restored.
            AddTutorialElementToGo(cardView.gameObject, "ShardForTutorial");
            TutorialUi.BringToFront("ShardForTutorial");
            TutorialUi.ShowGlowOnFrontObjects();

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_shards_1");
            TutorialUi.Message.Hide();

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_shards_2");
            TutorialUi.Message.Hide();

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_shards_3");
            TutorialUi.Message.Hide();
            TutorialUi.Glow.Hide(false);
            TutorialUi.RestoreDepth("ShardForTutorial");

            // ShardsGo is raised, glowed and restored as a GameObject, with a fresh
            // GetCurrentCollectionInfo call for each use.
            TutorialUi.BringToFront(cw.GetCurrentCollectionInfo().ShardsGo);
            TutorialUi.Glow.Show(cw.GetCurrentCollectionInfo().ShardsGo, Vector2.zero, new Vector2(10f, 10f));
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_shards_4", UserInterface.TMAlign.HalfBottom);
            TutorialUi.Message.Hide();
            TutorialUi.Glow.Hide(false);
            TutorialUi.RestoreDepth(cw.GetCurrentCollectionInfo().ShardsGo);

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_shards_5");
            TutorialUi.Message.Hide();
            TutorialUi.HideTint();

            // Finish comes only after every message and the tint removal, unlike the runes and
            // evolution scenarios where it comes mid-flow.
            Finish();
            EndScenarioStatistic();

            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.Normal;
            Unlock();
        }
    }
}
