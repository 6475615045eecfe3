/*
 * Runs a one-time world-map tutorial that leads the player to the Raid point in the start zone,
 * explains its unlocks panel and has them press the attack button. The constructor registers one
 * map step. That step is gated on player level, no pending windows, zone Zone05_1 being locked and
 * the Raid point being visible. SecondBattleSelect locks the scenario, opens statistic 300, and
 * proceeds through tint, camera focus, highlights and click waits in a fixed order. It restores
 * every raised element before finishing.
 */
using System.Collections;
using UnityEngine;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
    // =========================================================================
    class SecondBattleScenario : BaseScenario
    {
        // =====================================================================
        public SecondBattleScenario()
        {
            AddOnMapStep(SecondBattleSelect,
                StepCondition.NotFinished(true),
                StepCondition.HasLevel(1, 5),
                StepCondition.NotNeedShowWindows(),
                StepCondition.IsZoneLocked("Zone05_1"),
                StepCondition.IsMapPointVisible("Zone01_Start/Raid"));
        }

        // =====================================================================
        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.MapMoveAfterFirstCombatScenario; }}
        /// <summary>
        /// Both keys are ones shared by name with a map-move scenario, not keys of their own.
        /// </summary>
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.MapMoveAfterFirstCombatScenarioIndex; } }

        // ---------------------------------------------------------------------
        private IEnumerator SecondBattleSelect()
        {
            Lock();
            StartScenarioStatistic(300, "tutorial_start2ndbattle");

            // ------------------------------------------------
            // show point info window
            //
            WorldMapPoint point = Ui.Get<WorldmapUIController>().GetWMPoint("Zone01_Start/Raid");
            // This name is what ClickItMark.Show and WaitForClickOn use below.
            AddTutorialElementToGo(point.Controller.gameObject, "SecondMapPoint");

            // silence popup
            Ui.Get<MapUiController>().PopUpMenu.Hide();
            TutorialUi.ShowFilledTint();

            yield return new WaitForSeconds(0.5f);

            // This button stays raised until the end of the step.
            TutorialUi.BringToFront("ProfileAndOptionsButton", true, true);

            // Message alignment comes from the point's world y: a negative value gives HalfBottom,
            // and zero or above gives HalfTop.
            yield return TutorialUi.ShowMsgAndWaitClick(
                "tutorial_start2ndbattle_0",
                point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                true,
                null);

            yield return Ui.Get<WorldmapUIController>().FocusCameraSequence(
                "Zone01_Start/Raid",
                0.3f, 0, 0.3f);

            // The point is raised and marked only after the camera focus has finished.
            TutorialUi.BringToFront(point.gameObject, false, false);
            TutorialUi.ClickItMark.Show("SecondMapPoint", new Vector2(0, 50));
            TutorialUi.ShowMessage(
                "tutorial_start2ndbattle_1",
                point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                false);

            yield return WaitForClickOn("SecondMapPoint");

            TutorialUi.ClickItMark.Hide();
            TutorialUi.Message.Hide();

            TutorialUi.RestoreDepth(point.gameObject);

            // Input is locked only while the popup opens. IgnoreEvents stays set until the attack
            // button has been clicked.
            LockInput();

            Ui.MissClickController.IgnoreEvents = true;
            yield return Ui.Get<MapUiController>().PopUpMenu.CheckOpened();

            UnLockInput();

            TutorialUi.ShowFilledTint();

            TutorialUi.BringToFront("WorldMapPopUpUnlocks", false, false);

            // This element is read only to place the message on the opposite half from its
            // position.
            var decription = TutorialUi.GetTutorialElement("WorldMapPopUpUnlocks");

            TutorialUi.Glow.Show("WorldMapPopUpUnlocks", new Vector2(0, 0));

            yield return TutorialUi.ShowMsgAndWaitClick(
                "tutorial_start2ndbattle_2",
                decription.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                true,
                null);

            // The glow is hidden and the unlocks panel restored before the attack button is
            // raised, so only one popup element is raised at a time.
            TutorialUi.Glow.Hide(false);
            TutorialUi.RestoreDepth("WorldMapPopUpUnlocks");

            TutorialUi.BringToFront("WorldMapPopUpAttack", false, false);

            var attackBtn = TutorialUi.GetTutorialElement("WorldMapPopUpAttack");

            TutorialUi.ClickItMark.Show("WorldMapPopUpAttack", new Vector2(0, -50));
            TutorialUi.ShowMessage(
                "tutorial_start2ndbattle_3",
                attackBtn.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                false);

            yield return WaitForClickOn("WorldMapPopUpAttack");

            TutorialUi.RestoreDepth("WorldMapPopUpAttack");

            // Miss-clicks are handled again once the attack click has been received.
            Ui.MissClickController.IgnoreEvents = false;

            TutorialUi.ClickItMark.Hide();
            TutorialUi.HideMessage();
            TutorialUi.HideTint();

            TutorialUi.RestoreDepth("ProfileAndOptionsButton");

            // Finish is called after all cleanup, so the step will not be run again.
            Finish();

            EndScenarioStatistic();
            Unlock();
        }
    }
}
