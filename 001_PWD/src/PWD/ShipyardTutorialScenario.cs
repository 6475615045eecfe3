/*
 * Five one-step tutorial scenarios built on BaseScenario cover the tower build limit, the magic
 * card limit, tower upgrades, casting magic and the hard-mode button. Each constructor passes its
 * Step1 coroutine to AddStep together with StepCondition checks, and the two key properties name
 * the profile registry entries for the scenario. Each Step1 that finds what it needs locks, starts
 * a scenario statistic and walks the player through click-to-continue messages under a tint. It
 * then calls Finish and EndScenarioStatistic before Unlock. Four of the scenarios turn off forced
 * touch on the UI camera while they run, and two of them clear the StepCondition static they read.
 */
using System.Collections;
using System.Linq;
using PWD.UserInterface;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD
{
    internal class TowerLimitScenario : BaseScenario
    {
        #region Construct

        public TowerLimitScenario()
        {
            // Only HardPause and Paused sessions are listed. Step1 never calls SetPause or
            // RestorePreState, unlike MagicLimitScenario, which also accepts Active and pauses the
            // session itself.
            AddStep(Step1, StepCondition.NotFinished(true), StepCondition.HasLevel(1, 15),
                    StepCondition.ClickOnTowerWith0Count(),
                    StepCondition.InSession(SessionManager.State.HardPause, SessionManager.State.Paused));
        }

        #endregion

        #region Implementation

        public override ProfileRegistryKeys ScenarioKey
        {
            get { return ProfileRegistryKeys.TowerLimit; }
        }

        public override ProfileRegistryKeys ScenarioIndexKey
        {
            get { return ProfileRegistryKeys.TowerLimitIndex; }
        }

        public TutorialElement GetTowerBuildCountTutorialElement()
        {
            // Passes StepCondition.TutorialElementTowerWith0Count to
            // TutorialUi.GetTutorialElement. On a null result, Step1 shows the second message
            // centered and adds no glow.
            return TutorialUi.GetTutorialElement(StepCondition.TutorialElementTowerWith0Count);
        }

        private IEnumerator Step1()
        {
            // Lock and ForceTouchEnabled = false are undone at the end in reverse order: touch is
            // turned back on first, then Unlock runs.
            Lock();
            UICamera.ForceTouchEnabled = false;
            
            StartScenarioStatistic(200, "tutorial_towerlimit");
            
            // Miss-clicks are ignored while the tint is up; this is switched back right after
            // HideTint.
            Ui.MissClickController.IgnoreEvents = true;
            Core.SessionManager.CameraController.RestoreCamera();
            Ui.Get<CommonUiController>().Notification.Disable();

            TutorialUi.ShowFilledTint();
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_towerlimit_0", TMAlign.Center);

            TutorialElement towerBuildCount = GetTowerBuildCountTutorialElement();
            if (towerBuildCount != null)
            {
                TutorialUi.BringToFront(towerBuildCount.Id);
                TutorialUi.Glow.Show(towerBuildCount.Id, new Vector2(0f, 0f), new Vector2(20f, 20f));
                // The message goes to the half opposite the element. For example, a counter at y =
                // -1.2 (below 0) gets HalfTop, and one at y = 0.5 gets HalfBottom.
                yield return
                    TutorialUi.ShowMsgAndWaitClick("tutorial_towerlimit_1",
                                                   towerBuildCount.gameObject.transform.position.y < 0f
                                                       ? TMAlign.HalfTop
                                                       : TMAlign.HalfBottom);
                // RestoreDepth and Glow.Hide undo the BringToFront and Glow.Show above, using the
                // same Id.
                TutorialUi.RestoreDepth(towerBuildCount.Id);
                TutorialUi.Glow.Hide();
            }
            else
            {
                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_towerlimit_1", TMAlign.Center);
            }

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_towerlimit_2", TMAlign.Center);
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_towerlimit_3", TMAlign.Center);

            TutorialUi.HideTint();
            Ui.MissClickController.IgnoreEvents = false;

            Finish();
            EndScenarioStatistic();
            // GetTowerBuildCountTutorialElement reads this static, so it is reset to null only
            // after the element lookup and Finish.
            StepCondition.TutorialElementTowerWith0Count = null;

            UICamera.ForceTouchEnabled = true;
            Unlock();
        }

        #endregion
    }

    internal class MagicLimitScenario : BaseScenario
    {
        #region Construct

        public MagicLimitScenario()
        {
            // Active sessions also qualify here, so Step1 pauses the session itself and passes
            // SessionManager.State.Paused to RestorePreState at the end.
            AddStep(Step1, StepCondition.NotFinished(true), StepCondition.HasLevel(1, 15),
                    StepCondition.ClickOnMagicWith0Count(),
                    StepCondition.InSession(SessionManager.State.HardPause, SessionManager.State.Paused,
                                            SessionManager.State.Active));
        }

        #endregion

        #region Implementation

        public override ProfileRegistryKeys ScenarioKey
        {
            get { return ProfileRegistryKeys.MagicLimit; }
        }

        public override ProfileRegistryKeys ScenarioIndexKey
        {
            get { return ProfileRegistryKeys.MagicLimitIndex; }
        }

        public MagicDeckCard GetMagicMagicDeckCard()
        {
            // Finds the card in the session UI's magic deck by the name held in
            // StepCondition.NameMagicWith0Count. A null result makes Step1 skip the counter
            // highlight.
            return Ui.Get<SessionUiController>().MagicDeck.GetMagicDeckCard(StepCondition.NameMagicWith0Count);
        }

        private IEnumerator Step1()
        {
            Lock();
            UICamera.ForceTouchEnabled = false;
            
            StartScenarioStatistic(210, "tutorial_magiclimit");

            Core.SessionManager.CameraController.RestoreCamera();
            Core.SessionManager.SetPause(true);
            Ui.Get<CommonUiController>().Notification.Disable();

            TutorialUi.ShowFilledTint();
            Ui.MissClickController.IgnoreEvents = true;

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_magiclimit_0", TMAlign.Center);

            MagicDeckCard magicDeckCard = GetMagicMagicDeckCard();
            if (magicDeckCard != null)
            {
                // Only the card's Counter is highlighted, and BringToFront, Glow.Show and
                // RestoreDepth all take that same Counter.
                TutorialUi.BringToFront(magicDeckCard.Counter);
                TutorialUi.Glow.Show(magicDeckCard.Counter, new Vector2(0f, 0f), new Vector2(20f, 20f));

                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_magiclimit_1", TMAlign.Center);
                TutorialUi.RestoreDepth(magicDeckCard.Counter);
                TutorialUi.Glow.Hide();
            }
            else
            {
                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_magiclimit_1", TMAlign.Center);
            }

            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_magiclimit_2", TMAlign.Center);

            TutorialUi.HideTint();
            Ui.MissClickController.IgnoreEvents = false;

            Finish();
            EndScenarioStatistic();
            
            UICamera.ForceTouchEnabled = true;
            // Cleared after Finish, once GetMagicMagicDeckCard has already used the name.
            StepCondition.NameMagicWith0Count = null;
            Core.SessionManager.RestorePreState(SessionManager.State.Paused);
            Unlock();
        }

        #endregion
    }

    internal class TowerUpgradeScenario : BaseScenario
    {
        #region Construct

        public TowerUpgradeScenario()
        {
            // Unlike the limit scenarios, this step requires an Active session plus
            // StepCondition.CanUpgradeTower, with HasLevel(1, 2).
            AddStep(Step1, StepCondition.NotFinished(true), StepCondition.HasLevel(1, 2),
                    StepCondition.InSession(SessionManager.State.Active), StepCondition.CanUpgradeTower());
        }

        #endregion

        #region Implementation

        public override ProfileRegistryKeys ScenarioKey
        {
            get { return ProfileRegistryKeys.TowerUpgrade; }
        }

        public override ProfileRegistryKeys ScenarioIndexKey
        {
            get { return ProfileRegistryKeys.TowerUpgradeIndex; }
        }

        public Entity GetUpgradeableTower()
        {
            // Returns the first tower in SpawnManager's list that the session manager reports as
            // upgradeable. It returns null when there is no SpawnManager, no tower or no
            // upgradeable tower.
            if (SpawnManager.Instance != null && SpawnManager.Instance.Towers.Count > 0)
            {
                SessionManager sm = Core.SessionManager;
                foreach (Entity tower in SpawnManager.Instance.Towers)
                {
                    if (sm.CanUpgradeTower(tower))
                        return tower;
                }
            }
            return null;
        }

        private IEnumerator Step1()
        {
            Lock();
            UICamera.ForceTouchEnabled = false;
            
            Entity tower = GetUpgradeableTower();
            // When no tower qualifies, nothing is shown and Finish is not called; only touch and
            // the lock are restored.
            if (tower != null)
            {
                Core.SessionManager.CameraController.RestoreCamera();

                Node node = tower.CurrentNode;

                Ui.MissClickController.IgnoreEvents = true;
                
                StartScenarioStatistic(230, "tutorial_towerupgrade");

                // This pause is paired with RestorePreState(SessionManager.State.Paused) at the
                // end of this branch.
                Core.SessionManager.SetPause(true);

                TutorialUi.ShowFilledTint();
                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_towerupgrade_0", TMAlign.Center);
                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_towerupgrade_1", TMAlign.Center);

                // ClickItMark.Show returns the mark's position, which decides where the message
                // goes. For example, y = 2.5 gives HalfBottom and y = -1 gives HalfTop.
                Vector3 overlayPosition = TutorialUi.ClickItMark.Show(node.View.gameObject, new Vector2(0f, -100f));
                TutorialUi.ShowMessage("tutorial_towerupgrade_2",
                                       overlayPosition.y > 0f ? TMAlign.HalfBottom : TMAlign.HalfTop);

                bool towerTileClicked = false;
                // The tint's center-click callback sets this local flag, and the loop below checks
                // it.
                TutorialUi.SetupTintCenterClick(() => towerTileClicked = true);

                // Cuts a 160 by 160 circular opening in the tint over the tower node's view, with
                // no animation.
                yield return
                    TutorialUi.OverlayTint(node.View.gameObject, 160f, 160f, 0f, 0f, TintType.Circle,
                                           TintAnimMode.Instant);
                // Each yield return null resumes on the next frame, so the coroutine waits frame
                // by frame until the tile is clicked.
                while (!towerTileClicked)
                    yield return null;

                TutorialUi.ClickItMark.Hide();
                TutorialUi.ShowFilledTint();

                // The tutorial opens the tower's radial menu itself and waits for its animation
                // before looking up the upgrade button.
                Ui.Get<SessionUiController>().ShowTowerMenu(node, tower);

                RadialMenu radialMenu = Ui.Get<SessionUiController>().RadialMenu;
                yield return radialMenu.WaitForAnimation();

                TutorialElement towerUpgradeBtn = TutorialUi.GetTutorialElement("TowerUpgradeBtn");
                TutorialUi.BringToFront(towerUpgradeBtn.Id);
                TutorialUi.ClickItMark.Show(towerUpgradeBtn.Id);
                // The alignment uses the button's y in the same way the click mark position is
                // used above: above 0 means HalfBottom, otherwise HalfTop.
                TutorialUi.ShowMessage("tutorial_towerupgrade_4",
                                       towerUpgradeBtn.transform.position.y > 0f
                                           ? TMAlign.HalfBottom
                                           : TMAlign.HalfTop);

                // The button has to be clicked twice. The first click swaps in the
                // tutorial_towerupgrade_6 message, and the second ends the guided part.
                yield return WaitForClickOn(towerUpgradeBtn.Id);

                TutorialUi.ShowMessage("tutorial_towerupgrade_6",
                                       towerUpgradeBtn.transform.position.y > 0f
                                           ? TMAlign.HalfBottom
                                           : TMAlign.HalfTop);
                yield return WaitForClickOn(towerUpgradeBtn.Id);

                TutorialUi.RestoreDepth(towerUpgradeBtn.Id);

                TutorialUi.ClickItMark.Hide();
                TutorialUi.Message.Hide();
                TutorialUi.HideTint();
                Ui.MissClickController.IgnoreEvents = false;
                // The radial menu opened earlier is closed explicitly after the second click.
                Ui.Get<SessionUiController>().RadialMenu.Deactivate();

                Finish();
                EndScenarioStatistic();

                Core.SessionManager.RestorePreState(SessionManager.State.Paused);
            }
            UICamera.ForceTouchEnabled = true;
            Unlock();
        }

        #endregion
    }

    internal class UseMagicScenario : BaseScenario
    {
        #region Construct

        public UseMagicScenario()
        {
            // Requires StepCondition.WinInRowCount(1), an Active or Paused session and
            // StepCondition.CanUseMagic, with HasLevel(1, 5).
            AddStep(Step1, StepCondition.NotFinished(true), StepCondition.HasLevel(1, 5),
                    StepCondition.WinInRowCount(1),
                    StepCondition.InSession(SessionManager.State.Active, SessionManager.State.Paused),
                    StepCondition.CanUseMagic());
        }

        #endregion

        #region Implementation

        public override ProfileRegistryKeys ScenarioKey
        {
            get { return ProfileRegistryKeys.MagicUse; }
        }

        public override ProfileRegistryKeys ScenarioIndexKey
        {
            get { return ProfileRegistryKeys.MagicUseIndex; }
        }

        /// <summary>
        /// Asks EntityManager for the nearest alive creep, passing the center node's position and
        /// the start nodes. The target is that creep's current node or, when it has none, the node
        /// nearest its view transform. Without a SpawnManager it returns null, and Step1 then skips
        /// the tutorial.
        /// </summary>
        public Node GetMagicTarget()
        {
            if (SpawnManager.Instance != null)
            {
                Node centerNode = SpawnManager.Instance.GetCenterNode(TileTypes.Unknown);
                Node[] startNodes = SpawnManager.Instance.GetStartNodes().ToArray();

                Entity creep = EntityManager.Instance.GetNearestAliveCreep(centerNode.CenterPosition, startNodes);

                return
                    creep.CurrentNode != null
                        ? creep.CurrentNode
                        : SpawnManager.Instance.GetNearestNode(creep.View.MainTransform.position, TileTypes.Unknown);
            }
            return null;
        }

        private IEnumerator Step1()
        {
            Lock();
            UICamera.ForceTouchEnabled = false;
            
            Node targetNode = GetMagicTarget();
            if (targetNode != null)
            {
                Core.SessionManager.CameraController.RestoreCamera();

                Ui.MissClickController.IgnoreEvents = true;
                
                StartScenarioStatistic(240, "tutorial_usemagic");

                Core.SessionManager.SetPause(true);

                TutorialUi.ShowFilledTint();
                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_usemagic_0", TMAlign.Center);

                // The whole deck is highlighted first under its name "MagicDeck", with zero glow
                // offsets; the single card comes next.
                TutorialUi.BringToFront("MagicDeck");
                TutorialUi.Glow.Show("MagicDeck", new Vector2(0f, 0f), new Vector2(0f, 0f));
                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_usemagic_1", TMAlign.Center);
                TutorialUi.RestoreDepth("MagicDeck");
                TutorialUi.Glow.Hide();

                MagicDeckCard magicDeckCard = Ui.Get<SessionUiController>().MagicDeck.GetFirstCanUseMagicCard();
                // Registers the first usable card as the temporary tutorial element
                // "UseMagicDeckCard", so the depth change, click mark and click wait can address
                // it by name. It is removed right after the click.
                AddTutorialElementToGo(magicDeckCard.gameObject, "UseMagicDeckCard");
                TutorialUi.BringToFront("UseMagicDeckCard");
                TutorialUi.ClickItMark.Show("UseMagicDeckCard");
                TutorialUi.ShowMessage("tutorial_usemagic_2", TMAlign.Center);
                yield return WaitForClickOn("UseMagicDeckCard");
                TutorialUi.RestoreDepth("UseMagicDeckCard");
                TutorialUi.ClickItMark.Hide();
                // Only the tutorial element is removed; magicDeckCard is still used below for
                // UseMagic.
                TutorialUi.RemoveTutorialElement("UseMagicDeckCard", true);

                Ui.MissClickController.IgnoreEvents = true;
                // The filled tint is shown again before the target tile is marked.
                TutorialUi.ShowFilledTint();

                Vector3 overlayPosition = TutorialUi.ClickItMark.Show(targetNode.View.gameObject,
                                                                      new Vector2(0f, -100f));
                TutorialUi.ShowMessage("tutorial_usemagic_4",
                                       overlayPosition.y > 0f ? TMAlign.HalfBottom : TMAlign.HalfTop);

                bool magicTileClicked = false;
                TutorialUi.SetupTintCenterClick(() => magicTileClicked = true);

                yield return
                    TutorialUi.OverlayTint(targetNode.View.gameObject, 160f, 160f, 0f, 0f, TintType.Circle,
                                           TintAnimMode.Instant);
                while (!magicTileClicked)
                    yield return null;

                TutorialUi.ClickItMark.Hide();

                // The tutorial casts the chosen card on the target node itself once the tile is
                // clicked.
                Core.SessionManager.UseMagic(magicDeckCard.CardInstance, targetNode);
                Ui.MissClickController.IgnoreEvents = false;
                TutorialUi.Message.Hide();
                TutorialUi.HideTint();

                Finish();
                EndScenarioStatistic();

                Core.SessionManager.RestorePreState(SessionManager.State.Paused);
            }
            UICamera.ForceTouchEnabled = true;
            Unlock();
        }

        #endregion
    }



    internal class HardModeScenario : BaseScenario
    {
        #region Construct

        public HardModeScenario()
        {
            // No session-state condition is listed. Step1 also leaves ForceTouchEnabled, the pause
            // state and MissClickController untouched.
            AddStep(Step1, StepCondition.NotFinished(true), StepCondition.HasLevel(1, 5),
                StepCondition.HardModeButtonAvalable());
        }

        #endregion

        #region Implementation

        public override ProfileRegistryKeys ScenarioKey
        {
            get { return ProfileRegistryKeys.HardModeScenarioStarted; }
        }

        public override ProfileRegistryKeys ScenarioIndexKey
        {
            get { return ProfileRegistryKeys.HardModeScenarioIndex; }
        }

        // Описаниие:
        // Объяснение успешному пользователю про кнопку включения хард-режима
        private IEnumerator Step1()
        {
            Lock();
            StartScenarioStatistic(22, "tutorial_harmode");
            TutorialUi.ShowFilledTint();
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_hardmode_0", TMAlign.HalfTop);
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_hardmode_1", TMAlign.HalfTop);

            // challenge_button stays in front through the next message and the click, and its
            // depth is restored after the click.
            TutorialUi.BringToFront("challenge_button");
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_hardmode_2", TMAlign.HalfTop);

            TutorialUi.ClickItMark.Show("challenge_button");
            TutorialUi.ShowMessage("tutorial_hardmode_3", TMAlign.HalfTop);
            // Waits through TutorialUi.WaitForClickOn directly, while the other scenarios call the
            // unqualified WaitForClickOn.
            yield return TutorialUi.WaitForClickOn("challenge_button");
            TutorialUi.RestoreDepth("challenge_button");
            TutorialUi.ClickItMark.Hide();
            TutorialUi.HideMessage();
            
            TutorialUi.HideTint();
            Finish();
            EndScenarioStatistic();
            Unlock();
        }

        #endregion
    }
    
}
