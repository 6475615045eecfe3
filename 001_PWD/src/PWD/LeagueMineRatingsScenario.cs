/*
 * Runs a one-step tutorial in the ratings window for players at level 9 or above who have not
 * finished it. It darkens the screen, raises the league leaderboard place title and icon above the
 * tint for the first message, then shows a centered second message before finishing and unlocking.
 */
namespace PWD {
  using System.Collections;
  using System.Collections.Generic;
  using PWD.UserInterface;
  using UnityEngine;

  class LeagueMineRatingsScenario : BaseScenario {
    public LeagueMineRatingsScenario() {
      AddStep(Step, StepCondition.NotFinished(), StepCondition.HasLevel(9), StepCondition.InRatingsWindow(), StepCondition.NotNeedShowWindows());
    }
    public override ProfileRegistryKeys ScenarioKey { get { return ProfileRegistryKeys.LeagueMineRatingsScenario; } }
    public override ProfileRegistryKeys ScenarioIndexKey { get { return ProfileRegistryKeys.LeagueMineRatingsScenarioIndex; } }

    IEnumerator Step() {
      Lock();
      StartScenarioStatistic(510, "tutorial_leaguemineratings");

      TutorialUi.ShowFilledTint();
      TutorialUi.BringToFront("LeagueLeaderboardPlaceTitle");
      TutorialUi.BringToFront("LeagueLeaderboardPlaceIcon");
      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguemineratings_0", TMAlign.HalfTop);
      // Depth is restored right after the click so the title and icon drop back under the tint
      // before the centered message.
      TutorialUi.RestoreDepth("LeagueLeaderboardPlaceTitle");
      TutorialUi.RestoreDepth("LeagueLeaderboardPlaceIcon");

      yield return TutorialUi.ShowMsgAndWaitClick("tutorial_leaguemineratings_1", TMAlign.Center);
      Finish();
      TutorialUi.HideTint();
      EndScenarioStatistic();
      Unlock();
    }
  }
}
