/*
 * Teaches the first battle in three steps that are chained by a step index string. The map step
 * FirstBattleSelect ("0") guides the player to the start point and its attack button, then sets
 * the index to "1". The session step BattleStart ("1") shows the path ends and has the player open
 * and use the build menu on a tile, then sets the index to "2". BuildSecondTower ("2") pauses the
 * session, walks through building the poison tower and calls Finish. Each step locks the scenario,
 * opens a numbered scenario statistic, and closes it and unlocks at its end. Numbered step
 * statistics bracket the individual click waits.
 */
using System.Collections;
using UnityEngine;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
    // =========================================================================
    class FirstCombatScenario : BaseScenario
    {
        // =====================================================================
        public FirstCombatScenario()
        {
            // claim first battle
            //
            AddOnMapStep(FirstBattleSelect, "0",
                StepCondition.NotFinished(true),
                StepCondition.HasLevel(1, 1),
                StepCondition.IsMapPointVisible("Zone01_Start/rPvE"),
                StepCondition.NotNeedShowWindows());

            // battle start
            //
            AddStep(BattleStart, "1", StepCondition.NotFinished(true),
                StepCondition.InSession(SessionManager.State.Inactive, SessionManager.State.Ready));

            // build second tower to show possibility
            //
            AddStep(BuildSecondTower, "2", StepCondition.NotFinished(true),
                StepCondition.InSession(SessionManager.State.Active),
                StepCondition.CanBuildSecondTower("l_poison_tower"));
        }

        // =====================================================================
        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.FirstCombatScenario; } }
        /// <summary>
        /// The step index is stored under DemoStepIndex, not a key of its own. SetStepIndex writes
        /// the "0", "1" and "2" identifiers given to the steps at registration.
        /// </summary>
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.DemoStepIndex; } }

        // ---------------------------------------------------------------------
        private IEnumerator FirstBattleSelect()
		{
			Lock();

			// Scenario statistic 1 wraps this step. Step statistics 3 and 5 measure the two click
			// waits inside it.
			StartScenarioStatistic(1, "tutorial_startbattle");

			// ------------------------------------------------
			// show point info window
			//
			WorldMapPoint point = Ui.Get<WorldmapUIController>().GetWMPoint("Zone01_Start/rPvE");
            // This name is what the ClickItMark and WaitForClickOn calls below look up.
            AddTutorialElementToGo(point.Controller.gameObject, "FirstMapPoint");

            // silence popup
            Ui.Get<MapUiController>().PopUpMenu.Hide();
            // Any open popup is hidden before the tint is drawn, so only the tutorial's own
            // elements are in front.
            TutorialUi.ShowFilledTint();

			yield return new WaitForSeconds(0.5f);

            // This button stays raised for the whole step and is restored just before the step
            // index advances.
            TutorialUi.BringToFront("ProfileAndOptionsButton", true, true);

            // The first message is shown before the camera moves. Its alignment is still taken
            // from the point's current world y, where a negative value gives HalfBottom.
            yield return TutorialUi.ShowMsgAndWaitClick(
				"tutorial_startbattle_0",
                point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                true,
				null);

			yield return Ui.Get<WorldmapUIController>().FocusCameraSequence(
				"Zone01_Start/rPvE",
				0.3f, 0, 0.3f);

            // The point is raised only after the camera has finished focusing on it.
            TutorialUi.BringToFront(point.gameObject, false, false);

            yield return TutorialUi.ShowMsgAndWaitClick(
				"tutorial_startbattle_1",
                point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                true,
				null);

            TutorialUi.ClickItMark.Show("FirstMapPoint", new Vector2(0, 50));
            // Step statistic 3 covers only the time spent waiting for the player to click the map
            // point.
            StartStepStatistic(3);
            TutorialUi.ShowMessage(
                "tutorial_startbattle_2",
                point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                false);

            yield return WaitForClickOn("FirstMapPoint");

            EndStepStatistic(3);
            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();

            TutorialUi.RestoreDepth(point.gameObject);

            // Input stays locked until the popup reports itself open, so clicks during its opening
            // do not reach the map. IgnoreEvents remains true until the attack button has been
            // clicked.
            LockInput();

            Ui.MissClickController.IgnoreEvents = true;
            yield return Ui.Get<MapUiController>().PopUpMenu.CheckOpened();

            UnLockInput();

            // The attack button is raised before the tint is redrawn, so it stays visible above
            // the tint.
            TutorialUi.BringToFront("WorldMapPopUpAttack", false, false);
            TutorialUi.ShowFilledTint();

            StartStepStatistic(5);

            var attackBtn = TutorialUi.GetTutorialElement("WorldMapPopUpAttack");

            TutorialUi.ShowMessage(
                "tutorial_startbattle_4",
                attackBtn.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop, 
                false);

            // The click mark sits 50 units below the attack button, while on the map point it sits
            // 50 units above.
            TutorialUi.ClickItMark.Show("WorldMapPopUpAttack", new Vector2(0, -50));
            yield return WaitForClickOn("WorldMapPopUpAttack");
            EndStepStatistic(5);
            TutorialUi.RestoreDepth("WorldMapPopUpAttack");

            Ui.MissClickController.IgnoreEvents = false;

            TutorialUi.ClickItMark.Hide();
            TutorialUi.HideMessage();
            TutorialUi.HideTint();

            TutorialUi.RestoreDepth("ProfileAndOptionsButton");

            // The index is advanced to "1" so that BattleStart, which requires this index, can run
            // once the session is inactive or ready.
            SetStepIndex("1");

			EndScenarioStatistic();
			Unlock();
		}

        // ---------------------------------------------------------------------
        private IEnumerator BattleStart()
        {
            Lock();
            // Touch input on the UI camera is forced off for this whole step. It is re-enabled
            // just before Unlock at the end.
            UICamera.ForceTouchEnabled = false;

            StartScenarioStatistic(2, "tutorial_buildtower");

            // This value is both the width and the height of the circular tint shown over the
            // entrance and the exit. The build tile uses 160 instead.
            float enterExitSize = 500;
            GameObject tileGo, enterGo, exitGo;            

            // The node ids depend on the level prefab. Level14_pwd2 has its own tile, entrance and
            // exit ids, and every other prefab uses the default ids.
            switch (Core.SessionManager.MapLevel.PrefabName)
            {
                case "Level14_pwd2":
                    {
                        tileGo = Core.SessionManager.GetNode("23").View.gameObject;
                        enterGo = Core.SessionManager.GetNode("69").View.gameObject;
                        exitGo = Core.SessionManager.GetNode("61").View.gameObject;
                    }
                    break;
                default:
                    {
                        tileGo = Core.SessionManager.GetNode("41").View.gameObject;
                        enterGo = Core.SessionManager.GetNode("497").View.gameObject;
                        exitGo = Core.SessionManager.GetNode("513").View.gameObject;
                    }
                    break;
            }

            // The circle first scales down onto the entrance over 0.3 s, then moves to the exit
            // over 0.1 s, with a message waiting for a click after each.
            yield return TutorialUi.OverlayTint(enterGo, enterExitSize, enterExitSize, 0, 0, TintType.Circle, TintAnimMode.ScaleDown, 0.3f);
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_buildtower_1", TMAlign.Center, true, null);
            yield return TutorialUi.OverlayTint(exitGo, enterExitSize, enterExitSize, 0, 0, TintType.Circle, TintAnimMode.Move, 0.1f);
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_buildtower_0", TMAlign.Center, true, null);

            // --------------------------------------------------------
            // show tower tooltip
            //
            StartStepStatistic(4);
            TutorialUi.ShowMessage("tutorial_buildtower_3", TMAlign.HalfTop, false);
            TutorialUi.ClickItMark.Show(tileGo, new Vector2(0, -100));

            // The flag is set by the tint's centre-click callback. That callback is registered
            // before the overlay is drawn, and the loop below polls the flag once per frame until
            // it is set.
            bool buildTileClicked = false;
            TutorialUi.SetupTintCenterClick(() => { buildTileClicked = true; });
            yield return TutorialUi.OverlayTint(tileGo, 160, 160, 0, 0, TintType.Circle, TintAnimMode.Instant, 0.5f);
            while (buildTileClicked == false) yield return null;
            EndStepStatistic(4);

            // --------------------------------------------------------
            // clean up
            //
            TutorialUi.ClickItMark.Hide();
            // The circular overlay is replaced by a full tint before the build menu opens.
            TutorialUi.ShowFilledTint();

            // --------------------------------------------------------
            // open first tower build 
            //
            Ui.MissClickController.IgnoreEvents = true;
            // The build menu is opened for the tile directly from code. The step then waits for
            // the menu's animation before reading its first item.
            Core.SessionManager.ShowBuildTowerMenu(tileGo);
            RadialMenu radialMenu = Ui.Get<SessionUiController>().RadialMenu;
            yield return radialMenu.WaitForAnimation();


            // first tower build
            //
            GameObject towerGo0 = radialMenu.GetItem(0);
            // Item 0 of the radial menu is registered under one name and used for two separate
            // clicks, each with its own message and step statistic (6, then 10).
            AddTutorialElementToGo(towerGo0, "FirstTowerButton");
            TutorialUi.BringToFront(towerGo0, false, false);

            TutorialUi.ClickItMark.Show("FirstTowerButton", Vector2.zero);
            StartStepStatistic(6);
            TutorialUi.ShowMessage("tutorial_buildtower_5", TMAlign.HalfTop, false);
            yield return WaitForClickOn("FirstTowerButton");
            EndStepStatistic(6);
            // The button's depth is restored and the info popup is raised, then the button is
            // raised again. Both stay raised for the second click and are restored after it.
            TutorialUi.RestoreDepth(towerGo0);
            TutorialUi.BringToFront("SmallInfoPopUp", false, false);

            TutorialUi.ClickItMark.Hide();
            TutorialUi.BringToFront(towerGo0, false, false);
            
            // second build step
            //
            TutorialUi.ClickItMark.Show("FirstTowerButton", Vector2.zero);
            StartStepStatistic(10);
            TutorialUi.ShowMessage("tutorial_buildtower_9", TMAlign.Top, false);
            yield return WaitForClickOn("FirstTowerButton");
            EndStepStatistic(10);
            TutorialUi.RestoreDepth(towerGo0);
            TutorialUi.RestoreDepth("SmallInfoPopUp");

            // --------------------------------------------------------
            // cleanup
            //
            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();
            TutorialUi.HideTint();
            Ui.MissClickController.IgnoreEvents = false;

            // The index is advanced to "2", which BuildSecondTower requires along with an active
            // session and the poison tower being buildable.
            SetStepIndex("2");

            EndScenarioStatistic();
            UICamera.ForceTouchEnabled = true;
            Unlock();
        }

        // ---------------------------------------------------------------------
        private IEnumerator BuildSecondTower()
        {
            // This step pauses the session on entry and restores its prior state on exit. Touch is
            // forced off in between, as in BattleStart.
            Lock();
            UICamera.ForceTouchEnabled = false;

            StartScenarioStatistic(11, "tutorial_buildsecondtower");

            // The camera is restored before the chosen tile is highlighted.
            Core.SessionManager.CameraController.RestoreCamera();
            Core.SessionManager.SetPause(true);

            Node node = null;

            // Level01_pwd2 uses node "39", and every other prefab uses node "6".
            switch (Core.SessionManager.MapLevel.PrefabName)
            {
                case "Level01_pwd2":
                    {
                        node = Core.SessionManager.GetNode("39");
                    }
                    break;
                default:
                    {
                        node = Core.SessionManager.GetNode("6");
                    }
                    break;
            }

            // The walkthrough runs only when the node exists and nothing occupies it. Otherwise
            // the step goes straight to Finish, and the session is still unpaused.
            if (node != null && node.OccupierType == PathTypes.None)
            {
                TutorialUi.ShowFilledTint();

                GameObject tileGo = node.View.gameObject;

                yield return TutorialUi.ShowMsgAndWaitClick("tutorial_buildsecondtower_0", TMAlign.Center, true, null);

                // --------------------------------------------------------
                // show tower tooltip
                //
                TutorialUi.ShowMessage("tutorial_buildsecondtower_1", TMAlign.HalfTop, false);
                TutorialUi.ClickItMark.Show(tileGo, new Vector2(0, -100));

                bool buildSecondTileClicked = false;
                // The callback is registered before the overlay is drawn, and the loop polls the
                // flag each frame, as in the first build step.
                TutorialUi.SetupTintCenterClick(() => { buildSecondTileClicked = true; });
                yield return TutorialUi.OverlayTint(tileGo, 160, 160, 0, 0, TintType.Circle, TintAnimMode.Instant, 0.5f);
                while (buildSecondTileClicked == false) yield return null;

                // --------------------------------------------------------
                // clean up
                //
                TutorialUi.ClickItMark.Hide();
                TutorialUi.ShowFilledTint();

                // --------------------------------------------------------
                // open second tower build 
                //
                Ui.MissClickController.IgnoreEvents = true;
                Core.SessionManager.ShowBuildTowerMenu(tileGo);

                RadialMenu radialMenu = Ui.Get<SessionUiController>().RadialMenu;
                // The menu's animation must finish before its poison tower card is looked up.
                yield return radialMenu.WaitForAnimation();

                // second tower build
                //
                BuildTowerCard towerCard = radialMenu.GetBuildTowerCard("l_poison_tower");            

                // The card looked up uses the same tower id that the step's CanBuildSecondTower
                // condition checks.
                AddTutorialElementToGo(towerCard.gameObject, "SecondTower");

                TutorialUi.ShowMessage("tutorial_buildsecondtower_2", TMAlign.HalfTop, false);            
                TutorialUi.BringToFront("SecondTower", false, false);
                TutorialUi.ClickItMark.Show("SecondTower", Vector2.zero);

                // The card needs two clicks, each with its own message.
                yield return WaitForClickOn("SecondTower");
                TutorialUi.RestoreDepth("SecondTower");
                TutorialUi.ClickItMark.Hide();

                // One frame passes before the card is raised and marked again for the second
                // click.
                yield return null;
                TutorialUi.BringToFront("SecondTower", false, false);
                TutorialUi.ClickItMark.Show("SecondTower", Vector2.zero);
                TutorialUi.ShowMessage("tutorial_buildsecondtower_3", TMAlign.HalfTop, false);

                yield return WaitForClickOn("SecondTower");            
                TutorialUi.ClickItMark.Hide();
                TutorialUi.RestoreDepth("SecondTower");
                // The temporary element name is removed once both clicks are done.
                TutorialUi.RemoveTutorialElement("SecondTower", true);

                // --------------------------------------------------------
                // cleanup
                //
                TutorialUi.Message.Hide();
                TutorialUi.HideTint();
                Ui.MissClickController.IgnoreEvents = false;
            }

            // Finish is called before the session leaves its paused state, and it runs whether or
            // not the tile was free.
            Finish();
            Core.SessionManager.RestorePreState(SessionManager.State.Paused);


            EndScenarioStatistic();
            UICamera.ForceTouchEnabled = true;
            Unlock();
        }
    }
}
