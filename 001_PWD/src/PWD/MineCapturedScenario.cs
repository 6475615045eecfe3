/*
 * Teaches a player at level 5 or above, on the map and with a mine-lost mail, what to do about a
 * captured mine. It highlights the mail button, waits for the mailbox to open, switches it to PvP
 * messages and focuses the lost-mine message. It then waits for a click on the tint's center. Once
 * the message is opened and the camera stops moving, it highlights the captured mine point, the
 * collect button when there is a reward, and the go-to button. It then finishes and may ask the
 * player to register for notifications.
 */
using BELVANEX.UserInterface;
namespace PWD {
    using System.Collections;
    using Code.Client.Services;
    using PWD.UserInterface;
    using UnityEngine;

  class MineCapturedScenario : BaseScenario {
    public MineCapturedScenario() {
      AddStep(Step1, StepCondition.NotFinished(), StepCondition.OnMap(), StepCondition.HasLevel(minLevel: 5),
        StepCondition.HasMineLostMail(),
        StepCondition.NotNeedShowWindows()
      );
    }

    public override ProfileRegistryKeys ScenarioKey {
      get {
        return ProfileRegistryKeys.MineCapturedScenario;
      }
    }

    public override ProfileRegistryKeys ScenarioIndexKey {
      get {
        return ProfileRegistryKeys.MineCapturedScenarioIndex;
      }
    }

    IEnumerator Step1() {
      Lock();
      StartScenarioStatistic(15, "tutorial_minerycapture");

      TutorialUi.ShowFilledTint();
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_minerycapture_0", TMAlign.HalfTop);
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_minerycapture_1", TMAlign.HalfTop);

      TutorialUi.BringToFront("OpenMailButton");
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_minerycapture_2");

      TutorialUi.ClickItMark.Show("OpenMailButton", new Vector2(0, 0));
      TutorialUi.ShowMessage("tutorial_minerycapture_3");
      yield return WaitForClickOn("OpenMailButton");

      TutorialUi.RestoreDepth("OpenMailButton");
      TutorialUi.ClickItMark.Hide();

      TutorialUi.BringToFront("MailBoxButtonBattle");
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_minerycapture_4", TMAlign.HalfTop);
      TutorialUi.RestoreDepth("MailBoxButtonBattle");
      // A one-frame wait after the battle tab message gives the mailbox a frame before it is
      // switched to PvP and searched.
      yield return null;

      var mailbox = Ui.Get<WindowController>().Mailbox;
      var msg = mailbox.SwitchToPvpAndGetLostPvpMessage();
      mailbox.FocusOn(msg.transform, true);

      AddTutorialElementToGo(msg.gameObject, "TutorialPvpMsg");
      TutorialUi.Glow.Show("TutorialPvpMsg");
      // The click is caught through the tint's center-click callback rather than WaitForClickOn.
      // The callback sets this flag, which is polled once per frame below, and after that the
      // scenario calls msg.OnClick itself.
      bool clicked = false;
      TutorialUi.SetupTintCenterClick(() => clicked = true);
      yield return TutorialUi.FocusTintOn("TutorialPvpMsg", TintType.Square, TintAnimMode.Instant, 1f, 0.5f);
      TutorialUi.ClickItMark.Show("TutorialPvpMsg");
      TutorialUi.ShowMessage("tutorial_minerycapture_5", TMAlign.HalfTop);
      while (!clicked) {
        yield return null;
      }
      msg.OnClick();

      TutorialUi.ShowFilledTint();
      TutorialUi.Glow.Hide();
      TutorialUi.ClickItMark.Hide();

      yield return Ui.Get<WorldmapUIController>().WaitWhileCameraMoving;
      // The stored message is cast to PvpAttackDisplayInfoMessage to read the captured mine's
      // point name and prime reward.
      var pvpMsg = msg.StoredMessage.Container.Message as PvpAttackDisplayInfoMessage;
      var minePoint = Ui.Get<WorldmapUIController>().GetWMPoint(pvpMsg.MinePointName);
      AddTutorialElementToGo(minePoint.gameObject, "CapturedMinePoint");
      TutorialUi.BringToFront("CapturedMinePoint");
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_minerycapture_6", TMAlign.Top);
      TutorialUi.RestoreDepth("CapturedMinePoint");

      // The collect step runs only when PrimeReward is positive; with a reward of 0 the player
      // goes straight to the go-to button.
      if (pvpMsg.PrimeReward > 0) {
        AddTutorialElementToGo(msg.CollectButtonGo, "TutorialPvpMsgCollect");
        TutorialUi.BringToFront("TutorialPvpMsgCollect");
        TutorialUi.ClickItMark.Show("TutorialPvpMsgCollect");
        TutorialUi.ShowMessage("tutorial_minerycapture_6a", TMAlign.HalfTop);
        yield return WaitForClickOn("TutorialPvpMsgCollect");
        TutorialUi.RestoreDepth("TutorialPvpMsgCollect");
        TutorialUi.ClickItMark.Hide();
      }

      AddTutorialElementToGo(msg.GoToButtonGo, "TutorialPvpMsgGoTo");
      TutorialUi.BringToFront("TutorialPvpMsgGoTo");
      TutorialUi.ClickItMark.Show("TutorialPvpMsgGoTo");
      TutorialUi.ShowMessage("tutorial_minerycapture_7", TMAlign.HalfTop);
      yield return WaitForClickOn("TutorialPvpMsgGoTo");
      TutorialUi.RestoreDepth("TutorialPvpMsgGoTo");
      TutorialUi.ClickItMark.Hide();

      // Miss clicks are ignored only while this message waits for its click, then handled again.
      Ui.MissClickController.IgnoreEvents = true;
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_minerycapture_8", TMAlign.HalfBottom);
      Ui.MissClickController.IgnoreEvents = false;

      Finish();
      EndScenarioStatistic();

      if (NotificationsExt.NeedShowRegisterForNotificationsMsg(ScenarioKey)) {
        yield return TutorialUi.ShowMsgAndWaitClick("register_for_nitification_msg");
        Core.Platform.Notifications.Register();
      }

      TutorialUi.HideTint();
      Unlock();
    }
  }
}
