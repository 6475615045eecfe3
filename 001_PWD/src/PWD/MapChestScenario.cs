/*
 * Runs a one-step map tutorial that moves the camera to a bonus point and has the player click it.
 * Step1 takes the first visible bonus point from the profile's bonus manager and registers that
 * point's map controller object as a named tutorial element. It then focuses the camera on it and
 * shows two messages. After the click it finishes and resets.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
	class MapChestScenario : BaseScenario
	{
		public MapChestScenario()
		{
			AddOnMapStep(Step1, StepCondition.NotFinished(), StepCondition.HasLevel(1, 5), StepCondition.ChestsOnMap(2), StepCondition.NotNeedShowWindows());
		}

		public override ProfileRegistryKeys ScenarioKey
		{
			get { return ProfileRegistryKeys.MapChestScenarioStarted; }
		}

		public override ProfileRegistryKeys ScenarioIndexKey
		{
			get { return ProfileRegistryKeys.MapChestScenarioIndex; }
		}

		IEnumerator Step1()
		{
			Lock();

			StartScenarioStatistic(310, "tutorial_findchest");

			TutorialUi.ShowFilledTint();
			
			yield return new WaitForSeconds(0.5f);
			TutorialUi.BringToFront("ProfileAndOptionsButton", true, true);
			
			// The point highlighted is whichever comes first in the order GetVisiblePoints
			// returns.
			var bonusState = Core.PlayerProfile.BonusManager.GetVisiblePoints().FirstOrDefault();
			var point = Ui.Get<WorldmapUIController>().GetWMPoint(bonusState.CachedInfo.Name);
			
			AddTutorialElementToGo(point.Controller.gameObject, "ActiveBonusPoint");

			// The element is registered before the camera moves, but brought to front only after
			// the focus sequence completes.
			yield return Ui.Get<WorldmapUIController>().FocusCameraSequence(bonusState.CachedInfo.Name);
			TutorialUi.BringToFront("ActiveBonusPoint");
			yield return TutorialUi.ShowMsgAndWaitClick("tutorial_findchest_0", TMAlign.HalfTop);
			
			TutorialUi.ClickItMark.Show("ActiveBonusPoint", Vector2.zero);
			TutorialUi.ShowMessage("tutorial_findchest_1", TMAlign.HalfTop);
			
			yield return WaitForClickOn("ActiveBonusPoint");
			
			TutorialUi.ClickItMark.Hide();
			TutorialUi.RestoreDepth("ActiveBonusPoint");
			TutorialUi.HideTint();
			TutorialUi.Message.Hide();
			
			TutorialUi.RestoreDepth("ProfileAndOptionsButton");
			
			Finish();
			
			EndScenarioStatistic();
			
			Unlock();
			Reset();
		}
	}
}
