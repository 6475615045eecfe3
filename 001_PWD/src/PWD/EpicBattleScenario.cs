/*
 * Runs a one-time world-map tutorial that presents an active hard-difficulty PvE point and then,
 * if one exists, an active easy or normal point. The constructor registers one map step, Step,
 * with its gating conditions. Step locks the scenario and opens a statistic, then moves through
 * highlights, camera moves and messages in a fixed order of yields, each waiting for a delay, an
 * animation or a click. Every element raised with BringToFront is restored before the branch ends.
 * Finish, EndScenarioStatistic and Unlock run whether or not a hard point was found.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
    // =========================================================================
    class EpicBattleScenario : BaseScenario
    {
        // =====================================================================
        public EpicBattleScenario()
        {
            // Step is the only step this scenario registers. One of its conditions requires an
            // active hard PvE, which Step looks up again when it runs.
            AddOnMapStep(Step,
                StepCondition.NotFinished(true),
                StepCondition.HasLevel(1, 15),
                StepCondition.NotNeedShowWindows(),
                StepCondition.HasActivePve(DifficultyMode.Hard, 1));            
        }

        // =====================================================================
        public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.EpicBattleScenario; } }
        /// <summary>
        /// Both key properties return the same registry key.
        /// </summary>
        public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.EpicBattleScenario; } }

        // ---------------------------------------------------------------------
        private IEnumerator Step()
        {
            Lock();
            StartScenarioStatistic(400, "tutorial_epic");

            PlayerProfile profile = Core.PlayerProfile;

            // Takes the first active hard point. If none is found, the whole walkthrough is
            // skipped and the scenario still finishes below.
            MapPointState epicState = profile.ActivePves.Where(s => s.DifficultyMode == DifficultyMode.Hard).FirstOrDefault();
            if (epicState != null)
            {
                // show point info window
                Ui.Get<MapUiController>().PopUpMenu.Hide();
                WorldMapPoint point = Ui.Get<WorldmapUIController>().GetWMPoint(epicState.PointName);
                // The name given here is the one later passed to ClickItMark.Show and
                // WaitForClickOn, so the three strings must stay identical.
                AddTutorialElementToGo(point.Controller.gameObject, "EpicMapPoint");

                TutorialUi.ShowFilledTint();

                yield return new WaitForSeconds(0.5f);

                // This button stays raised through both point sections. It is restored only at the
                // end of this branch.
                TutorialUi.BringToFront("ProfileAndOptionsButton", true, true);

                yield return Ui.Get<WorldmapUIController>().FocusCameraSequence(
                    epicState.PointName,
                    0.3f, 0, 0.3f);

                TutorialUi.BringToFront(point.gameObject, false, false);

                // The message goes on the half of the screen chosen by the point's world y. For
                // example, y = -2.5 gives HalfBottom and y = 0 gives HalfTop.
                yield return TutorialUi.ShowMsgAndWaitClick(
                    "tutorial_epic_0",
                    point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                    true,
                    null);

                TutorialUi.ClickItMark.Show("EpicMapPoint", new Vector2(0, 50));
                TutorialUi.ShowMessage(
                    "tutorial_epic_1",
                    point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                    false);

                yield return WaitForClickOn("EpicMapPoint");

                TutorialUi.ClickItMark.Hide();
                TutorialUi.Message.Hide();

                TutorialUi.RestoreDepth(point.gameObject);

                // Input is locked while waiting for the popup to report itself open. IgnoreEvents
                // stays set through both popup explanations and is cleared only after them.
                LockInput();
                Ui.MissClickController.IgnoreEvents = true;
                yield return Ui.Get<MapUiController>().PopUpMenu.CheckOpened();
                UnLockInput();

                TutorialUi.ShowFilledTint();

                // The alignment is read from the description element's position before it is
                // raised and glowed.
                var align = TutorialUi.GetTutorialElement("WorldMapPopUpDecription").transform.position.y < 0 ?
                    TMAlign.HalfBottom : TMAlign.HalfTop;

                TutorialUi.BringToFront("WorldMapPopUpDecription", false, false);
                TutorialUi.Glow.Show("WorldMapPopUpDecription", new Vector2(0, 0), new Vector2(0, 50));

                yield return TutorialUi.ShowMsgAndWaitClick(
                    "tutorial_epic_2",
                    align,
                    true,
                    null);

                TutorialUi.Glow.Hide(false);
                TutorialUi.RestoreDepth("WorldMapPopUpDecription");

                align = TutorialUi.GetTutorialElement("WorldMapPopUpUnlocks").transform.position.y < 0 ?
                    TMAlign.HalfBottom : TMAlign.HalfTop;

                TutorialUi.BringToFront("WorldMapPopUpUnlocks", false, false);
                TutorialUi.Glow.Show("WorldMapPopUpUnlocks", new Vector2(0, 0));

                yield return TutorialUi.ShowMsgAndWaitClick(
                    "tutorial_epic_3",
                    align,
                    true,
                    null);

                TutorialUi.Glow.Hide(true);
                TutorialUi.RestoreDepth("WorldMapPopUpUnlocks");

                // Miss-click events are handled again only after both popup sections are done.
                Ui.MissClickController.IgnoreEvents = false;

                // ---------------------------------------------------
                // show second mappoint selection
                //
                MapPointState otherState = profile.ActivePves.Where(s => s.DifficultyMode == DifficultyMode.Easy || 
                    s.DifficultyMode == DifficultyMode.Normal).FirstOrDefault();
                
                // The easy or normal point is optional. Without one, the tutorial goes straight to
                // cleanup.
                if (otherState != null)
                { 
                    // show point info window
                    Ui.Get<MapUiController>().PopUpMenu.Hide();
                    // The point variable is reused, so the RestoreDepth below applies to this
                    // second point. The first point's depth was already restored earlier.
                    point = Ui.Get<WorldmapUIController>().GetWMPoint(otherState.PointName);

                    TutorialUi.ShowFilledTint();

                    yield return Ui.Get<WorldmapUIController>().FocusCameraSequence(
                        otherState.PointName,
                        0.3f, 0, 0.3f);

                    TutorialUi.BringToFront(point.gameObject, false, false);

                    yield return TutorialUi.ShowMsgAndWaitClick(
                        "tutorial_epic_4",
                        point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop,
                        true,
                        null);

                    TutorialUi.RestoreDepth(point.gameObject);
                }

                // Cleanup sits inside the branch because only this branch raised the button and
                // showed the tint and messages.
                TutorialUi.RestoreDepth("ProfileAndOptionsButton");
                TutorialUi.HideMessage();
                TutorialUi.HideTint();
            }

            // The scenario is marked finished even when no hard point was active, so it will not
            // be offered again.
            Finish();
            
            EndScenarioStatistic();
            Unlock();
        }
    }
}
