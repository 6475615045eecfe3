/*
 * Walks the player through fusing two copies of one card in the collection window, as a single
 * on-map step. The constructor registers Step1 with its start conditions. Step1 is a coroutine
 * that alternates overlay calls with yields that wait for a click, a delay or the fuse animation.
 * GetTwoCards chooses the pair of card views to use. GetCardView finds the second card's view
 * again after the upgrade screen has been visited.
 */
using System.Collections;
using System.Linq;
using PWD.UserInterface;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD
{
	class FuseScenario : BaseScenario
	{
		public FuseScenario()
		{
			AddOnMapStep(Step1, StepCondition.NotFinished(), StepCondition.HasLevel(1, 10), StepCondition.HasCardsForFuse(), StepCondition.NotNeedShowWindows());
		}
		
		public override ProfileRegistryKeys ScenarioKey
		{
			get { return ProfileRegistryKeys.FuseScenarioStarted; }
		}
		
		public override ProfileRegistryKeys ScenarioIndexKey
		{
			get { return ProfileRegistryKeys.FuseScenarioStepIndex; }
		}
		
		IEnumerator Step1()
		{
			// Lock here is paired with Unlock as the step's last call, which both branches below
			// reach.
			Lock();
			
			Core.PlayerProfile.UnlockGameBonus(GameBonus.UnlockCollection);
			Core.PlayerProfile.UnlockGameBonus(GameBonus.UnlockFuse);
			
			// ClickOnly stays in force for the whole step and is set back to Normal just before
			// Unlock.
			CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.ClickOnly;
			
			StartScenarioStatistic(5, "tutorial_fusecard");
			
			var collectionWindow = Ui.Get<WindowController>().CollectionWindow;

			TutorialUi.ShowFilledTint();
			yield return new WaitForSeconds(0.5f);
			TutorialUi.BringToFront("ProfileAndOptionsButton", true, true);
			TutorialUi.ShowMessage("tutorial_fusecard_0", TMAlign.HalfBottom);
			TutorialUi.BringToFront("OpenCollectionButton");
			TutorialUi.ClickItMark.Show("OpenCollectionButton", new Vector2(0, -50));
			
			yield return WaitForClickOn("OpenCollectionButton");
			TutorialUi.RestoreDepth("ProfileAndOptionsButton");

			CollectionCardView powerfulCard = null;
			CollectionCardView otherCard = null;
			
			// SelectTowers comes first because GetTwoCards scans the Tower tab and switches to the
			// Magic tab only when no tower view matches; the tab picked below follows the same
			// choice.
			collectionWindow.SelectTowers();
			GetTwoCards(out powerfulCard, out otherCard);
			
			yield return null;
			
			TutorialUi.ClickItMark.Hide();
			TutorialUi.RestoreDepth("OpenCollectionButton");

			var tab = powerfulCard.CardInstance.Kind==CardInstanceKind.Tower 
				? CollectionWindow.TabKind.Tower 
				: CollectionWindow.TabKind.Magic;

			foreach (var cardView in collectionWindow.GetTab(tab).CreatedCards)
			{
				TutorialUi.BringToFront(cardView.gameObject);
			}

			TutorialUi.ShowGlowOnFrontObjects();
			
			yield return TutorialUi.ShowMsgAndWaitClick("tutorial_fusecard_1", TMAlign.HalfTop);
			TutorialUi.Glow.Hide(false);

			foreach (var cardView in collectionWindow.GetTab(tab).CreatedCards)
			{
				TutorialUi.RestoreDepth(cardView.gameObject);
			}

			// The second card's instance is saved, not only its view, so GetCardView can find its
			// view again after the upgrade screen has been visited.
			var currentInfo = collectionWindow.GetCurrentCollectionInfo();
			// Drag-scrolling is turned off on both cards and turned back on just before the fuse
			// click, only in the branch where the second card is found again.
			otherCard.SetEnabledDragScrollView(false);
			var otherCardInstance = otherCard.CardInstance;
			powerfulCard.SetEnabledDragScrollView(false);
			
			TutorialUi.BringToFront(powerfulCard.gameObject);
			TutorialUi.BringToFront(otherCard.gameObject);
			TutorialUi.ShowGlowOnFrontObjects();
			
			yield return TutorialUi.ShowMsgAndWaitClick("tutorial_fusecard_3", TMAlign.HalfTop);
			TutorialUi.Message.Hide();
			TutorialUi.Glow.Hide(false);
			TutorialUi.RestoreDepth(powerfulCard.gameObject);
			TutorialUi.RestoreDepth(otherCard.gameObject);
			currentInfo.SetCardView(otherCard);
			
			// AddTutorialElementToGo names a GameObject so the string-based calls below can target
			// it; each name is removed with RemoveTutorialElement once its click or message is
			// done.
			AddTutorialElementToGo(powerfulCard.gameObject, "PowerfulCard");
			TutorialUi.BringToFront("PowerfulCard");
			TutorialUi.ShowMessage("tutorial_fusecard_4", TMAlign.HalfTop);
			TutorialUi.ClickItMark.Show("PowerfulCard", new Vector2(0,0));
			
			yield return WaitForClickOn("PowerfulCard");
			TutorialUi.ClickItMark.Hide();
			TutorialUi.RestoreDepth("PowerfulCard");
			TutorialUi.RemoveTutorialElement("PowerfulCard", false);

			AddTutorialElementToGo(currentInfo.UpgrageBtnGo, "UpgradeBtn");
			TutorialUi.BringToFront("UpgradeBtn");
			TutorialUi.ShowMessage("tutorial_fusecard_5", TMAlign.Center);
			TutorialUi.ClickItMark.Show("UpgradeBtn", new Vector2(0,0));
			
			yield return WaitForClickOn("UpgradeBtn");
			
			TutorialUi.ClickItMark.Hide();
			TutorialUi.Message.Hide();
			TutorialUi.RestoreDepth("UpgradeBtn");
			TutorialUi.RemoveTutorialElement("UpgradeBtn", false);
			yield return TutorialUi.ShowMsgAndWaitClick("tutorial_fusecard_6", TMAlign.Top);

			// Looked up in whichever tab is active now; when no view there holds the saved
			// instance, the fuse part is skipped and the scenario is just finished.
			otherCard = GetCardView(otherCardInstance);
			
			if (otherCard != null)
			{
				AddTutorialElementToGo(otherCard.gameObject, "OtherCard");
				TutorialUi.BringToFront("OtherCard");
				TutorialUi.ShowMessage("tutorial_fusecard_8", TMAlign.HalfTop);
				TutorialUi.ClickItMark.Show("OtherCard", new Vector2(0,0));
				
				yield return WaitForClickOn("OtherCard");
				TutorialUi.ClickItMark.Hide();
				TutorialUi.RestoreDepth("OtherCard");
				TutorialUi.RemoveTutorialElement("OtherCard", false);

				AddTutorialElementToGo(currentInfo.FuseExpGo, "FuseExp");
				TutorialUi.BringToFront("FuseExp");
				TutorialUi.Glow.Show("FuseExp", new Vector2(0,-80), new Vector2(20,-120));
				yield return TutorialUi.ShowMsgAndWaitClick("tutorial_fusecard_9");
				TutorialUi.RestoreDepth("FuseExp");
				TutorialUi.Glow.Hide(false);
				TutorialUi.RemoveTutorialElement("FuseExp");

				AddTutorialElementToGo(currentInfo.CounterIconGo, "CounterIcon");
				TutorialUi.BringToFront("CounterIcon");
				TutorialUi.Glow.Show("CounterIcon", Vector2.zero, new Vector2());
				yield return TutorialUi.ShowMsgAndWaitClick("tutorial_fusecard_11");
				TutorialUi.RestoreDepth("CounterIcon");
				TutorialUi.Glow.Hide(false);
				TutorialUi.RemoveTutorialElement("CounterIcon", false);

				otherCard.SetEnabledDragScrollView(true);
				powerfulCard.SetEnabledDragScrollView(true);
				
				// Confirmation skipping is switched on only around the tutorial's fuse click and
				// switched off right after it.
				Ui.Get<WindowController>().NewInfocard.FusePanel.SetConfirmationSkipping(true);
				AddTutorialElementToGo(Ui.Get<WindowController>().NewInfocard.FusePanel.FuseBtn, "DoingFuse");
				TutorialUi.BringToFront("DoingFuse");
				TutorialUi.ShowMessage("tutorial_fusecard_12", TMAlign.HalfTop);
				TutorialUi.ClickItMark.Show("DoingFuse", new Vector2(150,-50));
								
				yield return WaitForClickOn("DoingFuse");
				
				// Finish is called as soon as the fuse button is clicked, ahead of the animation
				// wait and the last message.
				Finish();
				
				TutorialUi.Message.Hide();
				TutorialUi.ClickItMark.Hide();
				
				TutorialUi.RestoreDepth("DoingFuse");
				Ui.Get<WindowController>().NewInfocard.FusePanel.SetConfirmationSkipping(false);			
				TutorialUi.HideTint();
				TutorialUi.RemoveTutorialElement("DoingFuse", false);

				// Polls once per frame until the fuse animation stops, then waits one more frame
				// before tinting the screen and highlighting TowersRoot.
				while (Ui.Get<WindowController>().NewInfocard.FuseAnimationPlaying)
				{
					yield return null;
				}
				
				yield return null;
				
				TutorialUi.ShowFilledTint();
				
				AddTutorialElementToGo(Ui.Get<WindowController>().NewInfocard.CurrentView.TowersRoot, "InfocardViewCounts");								
				TutorialUi.BringToFront("InfocardViewCounts");
				TutorialUi.Glow.Show("InfocardViewCounts", new Vector2(0,0), new Vector2(20,20));
				yield return TutorialUi.ShowMsgAndWaitClick("tutorial_fusecard_13", TMAlign.HalfTop);
				TutorialUi.Message.Hide();
				TutorialUi.RestoreDepth("InfocardViewCounts");
				TutorialUi.HideTint();
				TutorialUi.Glow.Hide(false);
				TutorialUi.RemoveTutorialElement("InfocardViewCounts", false);
			}
			else
			{
				Finish();
			}
			
			// Cleanup shared by both branches: statistics end, overlays hide and the interaction
			// mode returns to Normal.
			EndScenarioStatistic();
			
			TutorialUi.Message.Hide();
			TutorialUi.HideTint();
			TutorialUi.Glow.Hide(false);
			
			CollectionCardView.InteractionMode = CollectionCardView.InteractionModes.Normal;
			Unlock();
		}
		
		/// <summary>
		/// Linear search of the active tab's created views by reference equality on CardInstance;
		/// returns null when none matches.
		/// </summary>
		private CollectionCardView GetCardView(ICardInstance card)
		{
			var collectionWindow = Ui.Get<WindowController>().CollectionWindow;
			
			foreach (var cardView in collectionWindow.GetTab(collectionWindow.Context.ActiveTab).CreatedCards)
			{
				if (cardView.CardInstance == card)
				{
					return cardView;
				}
			}
			return null;
		}
		
		/// <summary>
		/// First finds a card type id with at least two cards that are not shards and whose role is
		/// neither FuseEnchant nor UseEnchant, taking the first such id in AllCards order. It then
		/// scans the Tower tab's views of that id: the first match fills both outputs, a later view
		/// with strictly higher FuseExp replaces powerfulCard, and any other view becomes
		/// otherCard. Example with FuseExp 5, 8, 3 in view order: 5 sets both, 8 replaces
		/// powerfulCard, 3 becomes otherCard, giving 8 and 3. Ties go to otherCard.
		/// </summary>
		private void GetTwoCards(out CollectionCardView powerfulCard, out CollectionCardView otherCard)
		{
			var id = string.Empty;
			var ids = Core.PlayerProfile.Collection.AllCards().Select(ci => ci.CardType.Id).Distinct().ToArray();
			
			foreach (var cardId in ids)
			{
				var count = Core.PlayerProfile.Collection.AllCards().Count(ci => ci.CardType.Id == cardId
					&& !ci.IsShard
					&& ci.CardType.Role != CardRole.FuseEnchant
					&& ci.CardType.Role != CardRole.UseEnchant);
				
				if (count >= 2)
				{
					id = cardId;
					break;
				}
			}

			powerfulCard = null;
			otherCard = null;
			
			var collectionWindow = Ui.Get<WindowController>().CollectionWindow;
			
			foreach (var cardView in collectionWindow.GetTab(CollectionWindow.TabKind.Tower).CreatedCards)
			{
				if (cardView.CardInstance.CardType.Id == id)
				{
					if (powerfulCard == null)
					{
						powerfulCard = cardView;
						otherCard = cardView;
						continue;
					}
					if (powerfulCard.CardInstance.Upgrades.FuseExp < cardView.CardInstance.Upgrades.FuseExp)
					{
						powerfulCard = cardView;
					}
					else
					{
						otherCard = cardView;
					}
				}
			}
			
			// Only when no tower view matched does it switch the window to the Magic tab and run
			// the same pass there.
			if (powerfulCard == null)
			{
				collectionWindow.SelectMagic();
				
				foreach (var cardView in collectionWindow.GetTab(CollectionWindow.TabKind.Magic).CreatedCards)
				{
					if (cardView.CardInstance.CardType.Id == id)
					{
						if (powerfulCard == null)
						{
							powerfulCard = cardView;
							otherCard = cardView;
							continue;
						}
						if (powerfulCard.CardInstance.Upgrades.FuseExp < cardView.CardInstance.Upgrades.FuseExp)
						{
							powerfulCard = cardView;
						}
						else
						{
							otherCard = cardView;
						}
					}
				}
			}
		}
	}
}
