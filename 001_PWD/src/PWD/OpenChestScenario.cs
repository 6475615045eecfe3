/*
 * Guides the player through the chest-opening window; the step is added with AddStep, not
 * AddOnMapStep, and is gated on being in that window. Step1 blocks input until the window has
 * finished showing. It then walks through the shuffle button and opening cards, disabling the
 * shuffle and collect buttons while messages are up. Before finishing it writes 1 to the map-chest
 * scenario's started key.
 */
using System.Collections;
using UnityEngine;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
	class OpenChestScenario : BaseScenario
	{
		public OpenChestScenario()
		{
			AddStep(Step1, StepCondition.NotFinished(), StepCondition.HasLevel(1, 5), 
				StepCondition.InOpenChestWindow(1));
		}

		public override ProfileRegistryKeys ScenarioKey
		{
			get { return ProfileRegistryKeys.OpenChestScenarioStarted; }
		}

		public override ProfileRegistryKeys ScenarioIndexKey
		{
			get { return ProfileRegistryKeys.OpenChestScenarioIndex; }
		}

		IEnumerator Step1()
		{
			Lock();

			StartScenarioStatistic(320, "tutorial_openchest");
			
			LockInput();
			var takeChestWindow = Ui.Get<WindowController>().TakeCardWindow;
			while (!takeChestWindow.ShowCompleted)
			{
				yield return null;
			}
			UnLockInput();
			
			takeChestWindow.ShuffleBtnEnabled = false;			
			
			yield return TutorialUi.ShowMsgAndWaitClick("tutorial_openchest_0", TMAlign.Bottom);
			
			takeChestWindow.ShuffleBtnEnabled = true;

			TutorialUi.ShowFilledTint();
			TutorialUi.BringToFront("ShuffleChestButton");
			TutorialUi.ClickItMark.Show("ShuffleChestButton", Vector2.zero);
			TutorialUi.ShowMessage("tutorial_openchest_1", TMAlign.Center);

			yield return WaitForClickOn("ShuffleChestButton");
			
			TutorialUi.ClickItMark.Hide();
			TutorialUi.RestoreDepth("ShuffleChestButton");
			TutorialUi.HideTint();

			takeChestWindow.CollectBtnEnabled = false;
			TutorialUi.ShowMessage("tutorial_openchest_2", TMAlign.Bottom);

			// Waits for the first card to be opened; the second wait also ends if the window is
			// closed, so the last message appears only while the window is still active.
			while (takeChestWindow.OpenedCount < 1)
			{
				yield return null;
			}
						
			TutorialUi.ShowMessage("tutorial_openchest_3", TMAlign.HalfTop);
			
			while (takeChestWindow.OpenedCount < 2 && takeChestWindow.gameObject.activeSelf)
			{
				yield return null;
			}
			
			// Collect is re-enabled whichever condition ended the wait.
			takeChestWindow.CollectBtnEnabled = true;
			
			if (takeChestWindow.gameObject.activeSelf)
			{
				TutorialUi.ShowFilledTint();
				yield return TutorialUi.ShowMsgAndWaitClick("tutorial_openchest_4");
			}
			
			TutorialUi.HideTint();
			TutorialUi.Message.Hide();
			
			SetRegistryValue(ProfileRegistryKeys.MapChestScenarioStarted, 1, false);
			
			Finish();
			
			EndScenarioStatistic();
			
			Unlock();
			Reset();
		}
	}
}
