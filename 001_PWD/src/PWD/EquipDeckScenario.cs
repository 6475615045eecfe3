/*
 * Runs a first-deck tutorial for levels 1 to 5 when one slot is free. It shows the equipped slots,
 * then the first free unlocked slot, then the first tab card not in the deck, which the player
 * must click. The equipped slots are then read again, so they include the new card, and the attack
 * button is prompted. Before touch and the lock are released, BattleStart runs. On the first run
 * of one raid point with l_frost_tower in the deck, it shows a map tutorial: circular tints around
 * nodes, a click on the build tile, the radial build menu and two clicks on the frost tower
 * button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
    class EquipDeckScenario : BaseScenario
    {
        public EquipDeckScenario()
        {
            AddStep(Step1, StepCondition.NotFinished(), StepCondition.HasLevel(1, 5), StepCondition.InSession(), StepCondition.InDeckWindow(), StepCondition.OneFreeSlot());
        }

        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.EquipDeckScenarioStarted; } }
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.EquipDeckScenarioIndex; } }

        IEnumerator Step1()
        {
            Lock();

            UICamera.ForceTouchEnabled = false;

            StartScenarioStatistic(10, "tutorial_equipdeck");

            TutorialUi.ShowFilledTint();

            // ClickOnly stays in effect until the not-equipped card is clicked.
            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.ClickOnly;

            var collectionWindow = Ui.Get<WindowController>().CollectionWindow;

            collectionWindow.HideInfoToggle();

            // The tab is switched only when Tower is not already the active tab.
            if (collectionWindow.Context.ActiveTab != CollectionWindow.TabKind.Tower)
                collectionWindow.SelectTowers();

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_equipdeck_0", TMAlign.HalfTop);

            var deck = collectionWindow.GetDeck(CollectionWindow.TabKind.Tower);
            var tab = collectionWindow.GetTab(CollectionWindow.TabKind.Tower);

            // This snapshot is used for one highlight and restore pair; it is rebuilt after the
            // deck changes.
            var equiptedSlots = deck.Slots.Where(slot => slot.SlotIn.CardInstance != null).ToArray();

            foreach (var slot in equiptedSlots)
                TutorialUi.BringToFront(slot.gameObject, false);

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_equipdeck_1", TMAlign.HalfTop);

            foreach (var slot in equiptedSlots)
                TutorialUi.RestoreDepth(slot.gameObject);

            // Takes the first slot that is both empty and not tower-locked. The OneFreeSlot
            // condition is checked before the step starts.
            var emptySlot = deck.Slots.FirstOrDefault(slot => slot.SlotIn.CardInstance == null && slot.SlotState != CollectionEquipedSlot.State.TowerLocked);

            TutorialUi.BringToFront(emptySlot.gameObject, false);

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_equipdeck_2", TMAlign.HalfTop);

            TutorialUi.RestoreDepth(emptySlot.gameObject);

            // Picks the first created card in the tab whose view mode is not InDeck.
            var notEquiptedCard = tab.CreatedCards.FirstOrDefault(view => view.Mode != CollectionCardView.ViewMode.InDeck);

            TutorialUi.BringToFront(notEquiptedCard.gameObject, false);
            AddTutorialElementToGo(notEquiptedCard.gameObject, "NotEquiptedCard");

            TutorialUi.ShowMessage("tutorial_equipdeck_4", TMAlign.Center);
            // The click mark is shown 50 units above the tagged card.
            TutorialUi.ClickItMark.Show("NotEquiptedCard", new UnityEngine.Vector2(0, 50));
            yield return WaitForClickOn("NotEquiptedCard");

            TutorialUi.RestoreDepth("NotEquiptedCard");
            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();

            CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.Normal;

            Finish();

            // Read again because the click above changed which slots are filled, so the new card
            // is highlighted too.
            equiptedSlots = deck.Slots.Where(slot => slot.SlotIn.CardInstance != null).ToArray();

            foreach (var slot in equiptedSlots)
                TutorialUi.BringToFront(slot.gameObject, false);

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_equipdeck_5", TMAlign.HalfTop);

            foreach (var slot in equiptedSlots)
                TutorialUi.RestoreDepth(slot.gameObject);

            TutorialUi.ShowMessage("tutorial_equipdeck_6", TMAlign.HalfTop);
            TutorialUi.ClickItMark.Show("AttackButton");

            TutorialUi.BringToFront("AttackButton", false);

            yield return WaitForClickOn("AttackButton");

            TutorialUi.RestoreDepth("AttackButton");

            TutorialUi.HideTint();
            
            TutorialUi.Message.Hide();
            TutorialUi.ClickItMark.Hide();
            EndScenarioStatistic();

            // BattleStart runs inside this step, so touch and the lock stay off until its map
            // tutorial finishes.
            yield return BattleStart();

            UICamera.ForceTouchEnabled = true;

            Unlock();
        }
        IEnumerator BattleStart()
        {
            // Four checks must pass: a session exists, it is this raid point, the point has never
            // been completed, and l_frost_tower is in the deck.
            if (Core.SessionManager != null && Core.SessionManager.PointName == "Zone01_Start/Raid" &&
                Core.SessionManager.MapPointState.CompleteCount == 0 &&
                Core.PlayerProfile.Collection.GetCardInDeckByType("l_frost_tower") != null)
            {
                StartScenarioStatistic(301, "tutorial_buildtower2ndbattle");

                float enterExitSize = 500;
                Node tile, start, prime;
                // The tile, start and prime node ids depend on the level prefab; any other prefab
                // uses the second id set.
                if (Core.SessionManager.MapLevel.PrefabName == "Level01_pwd2")
                {
                    tile = Core.SessionManager.GetNode("41");
                    start = Core.SessionManager.GetNode("493");
                    prime = Core.SessionManager.GetNode("505");
                }
                else
                {
                    tile = Core.SessionManager.GetNode("304");
                    start = Core.SessionManager.GetNode("276");
                    prime = Core.SessionManager.GetNode("24");
                }
                // All three nodes and their views must exist. Otherwise only the statistic is
                // started and ended.
                if (tile != null && tile.View != null && start != null && start.View != null && prime != null && prime.View != null)
                {
                    // The tint is a circle of width and height enterExitSize around the node,
                    // first scaled down over 0.3, then moved to the prime node over 0.1.
                    yield return TutorialUi.OverlayTint(start.View.gameObject, enterExitSize, enterExitSize,
                        0, 0, TintType.Circle, TintAnimMode.ScaleDown, 0.3f);
                    yield return TutorialUi.ShowMsgAndWaitClick("tutorial_buildtower2ndbattle_0", TMAlign.HalfBottom);

                    yield return TutorialUi.OverlayTint(prime.View.gameObject, enterExitSize, enterExitSize,
                        0, 0, TintType.Circle, TintAnimMode.Move, 0.1f);
                    yield return TutorialUi.ShowMsgAndWaitClick("tutorial_buildtower2ndbattle_1", TMAlign.Center);

                    yield return TutorialUi.OverlayTint(start.View.gameObject, enterExitSize, enterExitSize,
                        0, 0, TintType.Circle, TintAnimMode.ScaleDown, 0.3f);
                    yield return TutorialUi.ShowMsgAndWaitClick("tutorial_buildtower2ndbattle_2", TMAlign.Center);

                    TutorialUi.ShowMessage("tutorial_buildtower2ndbattle_3", TMAlign.HalfTop);
                    TutorialUi.ClickItMark.Show(tile.View.gameObject, new UnityEngine.Vector2(0f, -100));

                    bool buildTileClicked = false;

                    // The callback is registered before the tint is shown. It sets a local flag,
                    // which the loop below polls once a frame until the tint's centre is clicked.
                    TutorialUi.SetupTintCenterClick(() => {
                        buildTileClicked = true;
                    });

                    var tintMode = TintAnimMode.Instant;
                    yield return TutorialUi.OverlayTint(tile.View.gameObject, 160, 160,
                        0, 0, TintType.Circle, tintMode, 0.5f);
                    while (!buildTileClicked) yield return null;

                    TutorialUi.ClickItMark.Hide();

                    TutorialUi.ShowFilledTint();

                    // Miss-click events are ignored while the radial menu is open, and turned back
                    // on at the end of this branch.
                    Ui.MissClickController.IgnoreEvents = true;

                    Core.SessionManager.ShowBuildTowerMenu(tile.View.gameObject);

                    var radialMenu = Ui.Get<SessionUiController>().RadialMenu;

                    // The menu's animation must end before its frost tower card is looked up and
                    // tagged.
                    yield return radialMenu.WaitForAnimation();

                    var towerGo0 = radialMenu.GetBuildTowerCard("l_frost_tower").gameObject;
                    AddTutorialElementToGo(towerGo0, "FrostTowerButton");
                    TutorialUi.BringToFront(towerGo0, false);

                    TutorialUi.ClickItMark.Show("FrostTowerButton");
                    TutorialUi.ShowMessage("tutorial_buildtower2ndbattle_4", TMAlign.HalfTop);
                    // The same button must be clicked twice, with a different message before each
                    // click.
                    yield return WaitForClickOn("FrostTowerButton");

                    TutorialUi.ShowMessage("tutorial_buildtower2ndbattle_5", TMAlign.HalfTop);
                    yield return WaitForClickOn("FrostTowerButton");

                    TutorialUi.RestoreDepth(towerGo0);

                    TutorialUi.ClickItMark.Hide();
                    TutorialUi.Message.Hide();

                    TutorialUi.HideTint();

                    Ui.MissClickController.IgnoreEvents = false;
                }
                EndScenarioStatistic();
            }
        }
    }
}
