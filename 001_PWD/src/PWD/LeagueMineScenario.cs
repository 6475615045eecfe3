/*
 * Guides a level 9+ player on the world map to a visible league mine point. It tags the point's
 * clickable part, focuses the camera on it and shows explanatory messages. It then waits for a
 * click on the point, for the map pop-up to open and for a click on its take button. After that it
 * finishes the scenario and shows two closing messages. Input lock, miss-click suppression and
 * element depths are switched on and off in pairs around each wait.
 */
using BELVANEX.UserInterface;
namespace PWD {
  using System.Collections;
  using System.Linq;
  using PWD.UserInterface;
  using UnityEngine;

  class LeagueMineScenario : BaseScenario {
    public LeagueMineScenario() {
      AddOnMapStep(Step, StepCondition.NotFinished(), StepCondition.HasLevel(9), StepCondition.IsAnyLeaguePvpMapPointVisibleWithReward(), StepCondition.NotNeedShowWindows());
    }
    public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.LeagueMineScenario; } }
    public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.LeagueMineScenarioIndex; } }

    IEnumerator Step() {
      Lock();
      StartScenarioStatistic(500, "tutorial_leaguemine");

      // Only New or NotInRun mines count here, so a visible point in any other mine state is
      // passed over; the first match in list order wins.
      var pointState = Core.PlayerProfile.PvpManager.MineStates.Points
        .FirstOrDefault(p => p.Visibility == MapPointVisibility.Visible &&
               (p.MineState == LeagueMineState.New || p.MineState == LeagueMineState.NotInRun)
      );

      var visiblePointName = pointState.PointName;

      var point = Ui.Get<WorldmapUIController>().GetWMPoint(visiblePointName);
      var pointGo = point.Controller.gameObject;

      var clicableChildName = "FirstLeagueMinePoint";

      // When the point has a Button child, its Backgroud child is tagged; otherwise the whole
      // point is tagged and buttonTransform falls back to the point itself, so the later
      // BringToFront and RestoreDepth calls still have a target.
      var buttonTransform = pointGo.transform.Find("Button");
      if (buttonTransform != null) {
        var cildTransform = buttonTransform.Find("Backgroud");
        AddTutorialElementToGo(cildTransform.gameObject, clicableChildName);
      } else {
        buttonTransform = pointGo.transform;
        AddTutorialElementToGo(pointGo, clicableChildName);
      }

      Ui.Get<MapUiController>().PopUpMenu.Hide();

      TutorialUi.ShowFilledTint();
      yield return Ui.Get<WorldmapUIController>().FocusCameraSequence(visiblePointName, 0.3f, 0f, 0.3f);
      TutorialUi.BringToFront(point.gameObject);
      // Alignment is HalfBottom when the point's y position is negative and HalfTop otherwise; for
      // y = -1.5 the text uses HalfBottom.
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguemine_0", point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop);

      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguemine_1", point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop);
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguemine_2", point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop);

      TutorialUi.RestoreDepth(point.gameObject);
      TutorialUi.BringToFront(buttonTransform.gameObject);
      TutorialUi.ClickItMark.Show(clicableChildName, new Vector2(0, 70));
      TutorialUi.ShowMessage("tutorial_leaguemine_3", point.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop);

      yield return WaitForClickOn(clicableChildName);
      TutorialUi.ClickItMark.Hide();
      TutorialUi.Message.Hide();
      TutorialUi.RestoreDepth(buttonTransform.gameObject);
      // Input stays locked and miss clicks are ignored until the pop-up reports it is open;
      // miss-click handling is turned back on only after the take button is clicked.
      LockInput();
      Ui.MissClickController.IgnoreEvents = true;
      yield return Ui.Get<MapUiController>().PopUpMenu.CheckOpened();
      UnLockInput();
      TutorialUi.ShowFilledTint();

      var takeBtn = TutorialUi.GetTutorialElement("WorldMapPopUpTake");
      TutorialUi.BringToFront("WorldMapPopUpTake");
      TutorialUi.ShowMessage("tutorial_leaguemine_4", takeBtn.transform.position.y < 0 ? TMAlign.HalfBottom : TMAlign.HalfTop);
      TutorialUi.ClickItMark.Show("WorldMapPopUpTake", new Vector2(0, -50));
      yield return WaitForClickOn("WorldMapPopUpTake");
      TutorialUi.RestoreDepth("WorldMapPopUpTake");
      Ui.MissClickController.IgnoreEvents = false;
      TutorialUi.ClickItMark.Hide();
      TutorialUi.HideMessage();
      TutorialUi.HideTint();

      // Finish is called before the two closing messages, so the scenario counts as done once the
      // take button has been clicked.
      Finish();

      TutorialUi.ShowFilledTint();
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguemine_5", TMAlign.HalfBottom);
      TutorialUi.Message.Hide();
      TutorialUi.HideTint();

      TutorialUi.ShowFilledTint();
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguemine_6", TMAlign.Center);
      TutorialUi.Message.Hide();
      TutorialUi.HideTint();

      EndScenarioStatistic();

      Unlock();
    }
  }
}
