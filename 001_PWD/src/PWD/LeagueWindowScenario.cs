/*
 * Walks a level 9+ player through the leagues window. After an intro message it scrolls the
 * leagues panel to the Stone3 item, tags that item's ButtonInfo child and waits for a click on it.
 * It then waits for the league details OK button and for the league mines button. The scenario is
 * marked finished after the mines button click, before the last message.
 */
using BELVANEX.UserInterface;
namespace PWD {
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using PWD.UserInterface;
  using UnityEngine;

  class LeagueWindowScenario : BaseScenario {
    public LeagueWindowScenario() {
      AddStep(Step, StepCondition.NotFinished(), StepCondition.HasLevel(9), StepCondition.InLeaguesWindow(), StepCondition.NotNeedShowWindows());
    }
    public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.LeagueWindowScenario; } }
    public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.LeagueWindowScenarioIndex; } }

    IEnumerator Step() {
      Lock();
      StartScenarioStatistic(520, "tutorial_leaguewindow");

      TutorialUi.ShowFilledTint();
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguewindow_0", TMAlign.Center);

      var leaguesPanelController = Ui.Get<WindowController>().LeaguesWindow.LeaguesPanelController;

      // Stone3 is looked up in the panel's item list and scrolled into view before its button is
      // tagged, so the highlight and click mark land on a shown item.
      var stoneLeagueItem = leaguesPanelController.Profucts.FirstOrDefault(i => i.League == League.Stone3);
      leaguesPanelController.ScrollTo(League.Stone3);
      var stoneChestButton = "StoneLeagueChestButton";

      var buttonTransform = stoneLeagueItem.transform.Find("ButtonInfo");
      AddTutorialElementToGo(buttonTransform.gameObject, stoneChestButton);

      
      TutorialUi.ShowMessage("tutorial_leaguewindow_1", TMAlign.HalfTop);
      TutorialUi.BringToFront(stoneChestButton);
      TutorialUi.ClickItMark.Show(stoneChestButton, new Vector2(0, -50));
      yield return WaitForClickOn(stoneChestButton);

      TutorialUi.RestoreDepth(stoneChestButton);
      TutorialUi.ClickItMark.Hide();

      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguewindow_2", TMAlign.Center);
      // The tint is hidden so the player can reach the details window's OK button, then shown
      // again for the mines button step.
      TutorialUi.HideTint();

      yield return WaitForClickOn("LeagueDetailsOKBtn");

      TutorialUi.ShowFilledTint();
      TutorialUi.BringToFront("LeagueMinesBtn");
      TutorialUi.ClickItMark.Show("LeagueMinesBtn", new Vector2(0, -50));
      TutorialUi.ShowMessage("tutorial_leaguewindow_3", TMAlign.Center);

      yield return WaitForClickOn("LeagueMinesBtn");
      TutorialUi.RestoreDepth("LeagueMinesBtn");
      Ui.MissClickController.IgnoreEvents = false;
      TutorialUi.ClickItMark.Hide();
      TutorialUi.HideMessage();

      Finish();
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguewindow_4", TMAlign.HalfBottom);
      TutorialUi.HideTint();
      EndScenarioStatistic();

      Unlock();
    }
  }
}
