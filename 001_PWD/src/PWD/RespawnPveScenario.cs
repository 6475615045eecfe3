/*
 * Explains PvE respawn to players of level 5 to 30 on the map who have an active PvE and who also
 * meet the for-sale-zone and five-minute spawn-time conditions. After an intro it takes the next
 * PvE point from the profile and focuses the camera on it. While that point stays VisibleDeactive,
 * it highlights the respawn timer, then the point itself, then the pop-up's activate button. Each
 * of these waits also ends once the point stops being VisibleDeactive, so the remaining steps are
 * skipped when it reactivates. A notification prompt may follow before the scenario finishes.
 */
using BELVANEX.UserInterface;
namespace PWD {
  using System;
  using System.Collections;
  using Code.Client.Services;
  using PWD.UserInterface;
  using UnityEngine;

  class RespawnPveScenario : BaseScenario {
    public RespawnPveScenario() {
      AddStep(Step1, StepCondition.NotFinished(), StepCondition.HasLevel(minLevel: 5, maxLevel: 30), StepCondition.OnMap(), StepCondition.NotNeedShowWindows(),
        StepCondition.HasActivePve(), StepCondition.HasForSaleZones(0), StepCondition.TimeToSpawnPve(TimeSpan.FromMinutes(5)));
    }
    public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.RespawnPveScenario; } }
    public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.RespawnPveScenarioIndex; } }

    IEnumerator Step1() {
      Lock();
      StartScenarioStatistic(11, "tutorial_respawnpve");
      TutorialUi.ShowFilledTint();
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_battlerespawn_0", TMAlign.Center);

      var mapPoint = Core.PlayerProfile.GetNextPvePoint();
      // With no next PvE point, every map step is skipped and only the intro and the optional
      // notification prompt run before finishing.
      if (mapPoint != null) {
        var wmPoint = Ui.Get<WorldmapUIController>().GetWMPoint(mapPoint.CachedInfo.Name);
        AddTutorialElementToGo(wmPoint.Controller.gameObject, "DeactiveMapPoint");
        yield return Ui.Get<WorldmapUIController>().FocusCameraSequence(mapPoint.CachedInfo.Name, 0.3f, 0f, 0.3f);
        TutorialUi.BringToFront(wmPoint.gameObject);
        yield return TutorialUi.ShowMsgAndWaitClick("tutorial_battlerespawn_1", TMAlign.HalfTop);
        TutorialUi.RestoreDepth(wmPoint.gameObject);

        var respPointView = wmPoint.Controller as PointWithLevelView;
        // The timer step needs the point to still be deactive and its controller to be a
        // PointWithLevelView with an active timer; otherwise it is left out.
        if (mapPoint.Visibility == MapPointVisibility.VisibleDeactive && respPointView != null && respPointView.Timer != null && respPointView.Timer.gameObject.activeInHierarchy) {
          AddTutorialElementToGo(respPointView.Timer.gameObject, "PveRespawnTimer");
          TutorialUi.BringToFront("PveRespawnTimer");
          TutorialUi.Glow.Show("PveRespawnTimer", new Vector2(0, 0), new Vector2(20, 20));
          // The extra predicate ends the wait early if the point reactivates while the message is
          // shown.
          yield return TutorialUi.ShowMsgAndWaitClick("tutorial_battlerespawn_2", TMAlign.HalfTop, () => mapPoint.Visibility != MapPointVisibility.VisibleDeactive);
          TutorialUi.RestoreDepth("PveRespawnTimer");
          TutorialUi.Glow.Hide();

          TutorialUi.RemoveTutorialElement("PveRespawnTimer");
        }



        if (mapPoint.Visibility == MapPointVisibility.VisibleDeactive) {
          TutorialUi.BringToFront(wmPoint.gameObject);
          TutorialUi.ClickItMark.Show("DeactiveMapPoint", new Vector2(0, 150));
          TutorialUi.ShowMessage("tutorial_battlerespawn_3", TMAlign.HalfTop);
          yield return WaitForClickOn("DeactiveMapPoint", () => mapPoint.Visibility != MapPointVisibility.VisibleDeactive);
          TutorialUi.ClickItMark.Hide();
          TutorialUi.RestoreDepth(wmPoint.gameObject);

          // Rechecked because the point may reactivate during the previous wait, in which case the
          // pop-up step is skipped.
          if (mapPoint.Visibility == MapPointVisibility.VisibleDeactive) {
            LockInput();
            Ui.MissClickController.IgnoreEvents = true;
            yield return Ui.Get<MapUiController>().PopUpMenu.CheckOpened();
            UnLockInput();
            TutorialUi.BringToFront("WorldMapPopUpActivate");
            TutorialUi.Glow.Show("WorldMapPopUpActivate", new Vector2(0, 0), new Vector2(0, 0));
            TutorialUi.ShowFilledTint();
            yield return TutorialUi.ShowMsgAndWaitClick("tutorial_battlerespawn_4", TMAlign.HalfTop, () => mapPoint.Visibility != MapPointVisibility.VisibleDeactive);
            TutorialUi.RestoreDepth("WorldMapPopUpActivate");
            Ui.MissClickController.IgnoreEvents = false;
            TutorialUi.Glow.Hide();
          }
        }
      }

      if (NotificationsExt.NeedShowRegisterForNotificationsMsg(ScenarioKey)) {
        yield return TutorialUi.ShowMsgAndWaitClick("register_for_nitification_msg");
        Core.Platform.Notifications.Register();
      }

      TutorialUi.HideTint();
      Finish();
      EndScenarioStatistic();
      Unlock();
    }
  }
}
