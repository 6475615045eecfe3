/*
 * Teaches unlocking the map zone "Zone05_1". Step1 hides the popup menu, focuses the camera on the
 * zone's unlock object and waits for a click on it. It then tints around the unlock entry of the
 * popup and waits for that click. Input is locked and miss-click events ignored while the popup
 * opens, and both are undone at the end. BuyBoosterScenario supplies only its registry keys and
 * registers no step in its constructor.
 */
using System.Collections;
using PWD.UserInterface;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD
{
	class UnlockZoneScenario : BaseScenario
	{
		public UnlockZoneScenario()
		{
			AddOnMapStep(Step1, StepCondition.NotFinished(), StepCondition.HasLevel(2, 2), StepCondition.NotNeedShowWindows(), StepCondition.IsZoneLocked("Zone05_1"));
		}

		public override ProfileRegistryKeys ScenarioKey
		{
			get { return ProfileRegistryKeys.UnlockZoneScenarioStarted; }
		}

		public override ProfileRegistryKeys ScenarioIndexKey
		{
			get { return ProfileRegistryKeys.UnlockZoneScenarioIndex; }
		}

		IEnumerator Step1()
		{
			Lock();
			
			StartScenarioStatistic(3, "tutorial_openmap");
			
			Ui.Get<MapUiController>().PopUpMenu.Hide();
			TutorialUi.ShowFilledTint();
			yield return new WaitForSeconds(0.5f);
			TutorialUi.BringToFront("ProfileAndOptionsButton", true, true);
			yield return TutorialUi.ShowMsgAndWaitClick("tutorial_openmap_0", TMAlign.HalfTop);
			
			var zone = Ui.Get<WorldmapUIController>().GetZone("Zone05_1");
			var unlockGo = zone.UnlockComponentGo;

			// The unlock object is registered by name before the camera moves, so ClickItMark and
			// WaitForClickOn can target it later, while depth changes use the GameObject directly.
			AddTutorialElementToGo(unlockGo, "UnlockZonePoint");
			
			yield return Ui.Get<WorldmapUIController>().FocusZoneCameraSequence("Zone05_1");

			TutorialUi.BringToFront(unlockGo);
			
			yield return TutorialUi.ShowMsgAndWaitClick("tutorial_openmap_1");
			
			TutorialUi.Message.Hide();
			TutorialUi.ShowMessage("tutorial_openmap_2", TMAlign.Bottom);
			TutorialUi.ClickItMark.Show("UnlockZonePoint", new Vector2(0,-50));
			
			yield return WaitForClickOn("UnlockZonePoint");
			
			TutorialUi.RestoreDepth(unlockGo);
			TutorialUi.HideTint();
			TutorialUi.Message.Hide();
			TutorialUi.ClickItMark.Hide();
			
			// Input stays locked until the tint focus animation ends, while IgnoreEvents stays set
			// until after the final click.
			LockInput();
			Ui.MissClickController.IgnoreEvents = true;
			
			// Waits on the popup's CheckOpened sequence before focusing the tint on its unlock
			// entry.
			yield return Ui.Get<MapUiController>().PopUpMenu.CheckOpened();
			
			yield return TutorialUi.FocusTintOn("WorldMapPopUpUnlockZone", new Vector2(1.1f, 1.2f),
				TintType.Square, TintAnimMode.ScaleUp, 0.1f);
			
			UnLockInput();
			
			TutorialUi.ShowMessage("tutorial_openmap_3", TMAlign.HalfTop);
			TutorialUi.ClickItMark.Show("WorldMapPopUpUnlockZone", new Vector2(0,-50));
			
			yield return null;
			
			yield return WaitForClickOn("WorldMapPopUpUnlockZone");
			// ProfileAndOptionsButton, raised at the start of the step, is restored only after the
			// popup click.
			TutorialUi.RestoreDepth("ProfileAndOptionsButton");
			
			Finish();
			
			TutorialUi.ClickItMark.Hide();
			TutorialUi.HideTint();
			TutorialUi.Message.Hide();
			// UnLockInput is called a second time here, after the call that follows the tint
			// focus.
			UnLockInput();
			Ui.MissClickController.IgnoreEvents = false;
			
			EndScenarioStatistic();
			
			Unlock();
		}
		
	}
	
	class BuyBoosterScenario : BaseScenario
	{
		public BuyBoosterScenario()
		{
		}

		public override ProfileRegistryKeys ScenarioKey
		{
			get { return ProfileRegistryKeys.BuyBoosterScenarioStarted; }
		}

		public override ProfileRegistryKeys ScenarioIndexKey
		{
			get { return ProfileRegistryKeys.BuyBoosterScenarioIndex; }
		}

		IEnumerator Step1()
		{
			yield break;
		}
	}
}
