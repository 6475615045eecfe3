/*
 * Switches the in-session interface between its screen modes by enabling one set of panels and
 * disabling the rest. CreateSubordinates builds every panel from a resource path and stores it in
 * a property. After that, the mode methods (SetLevelPreview, ShowMinePreview, SetGame) turn each
 * panel on or off, and the remaining methods forward calls to one panel. While the object is
 * enabled, two SessionManager events are routed into the entity notifications panel, and the
 * indicators are subscribed. They are unsubscribed again on disable.
 */
using PWD.UserInterface;
using UnityEngine;
using System;
using System.Collections;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class SessionUiController : UIController
	{
		public LevelPreviewController LevelPreview {get; private set;}
		public SelectBossPanel SelectBossPanel { get; private set; }
		public SessionEntityNotifications EntityNotificationsPanel { get; private set; }
		public NewItemNotifications NewItemNotificationPanel { get; private set; }
        public BossSpawnNotifications BossSpawnNotificationPanel { get; private set; }
        public RadialMenu RadialMenu { get; private set; }
		public SessionIndicatorsController Indicators { get; private set; }
		public MagicDeck MagicDeck { get; private set; }
		public EpveOpenChestWindow EPVEOpenChest { get; private set; }
		public CinematicUiController CinematicController { get; private set; }

		/// <summary>
		/// Runs the base disable first and then the same cleanup as Reset, so deck, radial menu and
		/// notifications start empty the next time the UI is shown.
		/// </summary>
		public override void Disable()
		{
			base.Disable();
			Reset();
		}

		/// <summary>
		/// Resets the session panels and then also hides the entity notifications, which Reset
		/// alone only clears.
		/// </summary>
		public void PrepareForVictoryScreen()
		{
			Reset();
			EntityNotificationsPanel.Disable();
		}

		/// <summary>
		/// Dereferences panels that are only assigned in CreateSubordinates, so that method must
		/// have run before this is called.
		/// </summary>
		public override void Reset()
		{
			MagicDeck.Reset();
			RadialMenu.Deactivate();
			RadialMenu.Reset();
			EntityNotificationsPanel.Reset();
		}

		/// <summary>
		/// Each panel is created once from its path and kept in a property with a private setter;
		/// every other method here reads these properties.
		/// </summary>
		public override void CreateSubordinates()
		{
			SelectBossPanel = CreateSubordinate<SessionUiController, SelectBossPanel>("SessionUi/SelectBossPanel");
			LevelPreview = CreateSubordinate<SessionUiController, LevelPreviewController>("SessionUi/LevelPreview");
			RadialMenu = CreateSubordinate<SessionUiController, RadialMenu>("SessionUi/RadialMenu");
			EntityNotificationsPanel = CreateSubordinate<SessionUiController, SessionEntityNotifications>("SessionUi/SessionEntityNotifications");
			Indicators = CreateSubordinate<SessionUiController, SessionIndicatorsController>("SessionUi/SessionIndicators");
			MagicDeck = CreateSubordinate<SessionUiController, MagicDeck>("SessionUi/MagicDeck");
			EPVEOpenChest = CreateSubordinate<SessionUiController, EpveOpenChestWindow>("Windows/EPVEOpenChestWindow");
			NewItemNotificationPanel = CreateSubordinate<SessionUiController, NewItemNotifications>("SessionUi/NewItemNotifications");
            BossSpawnNotificationPanel = CreateSubordinate<SessionUiController, BossSpawnNotifications>("SessionUi/BossSpawnNotifications");
            CinematicController = CreateSubordinate<SessionUiController, CinematicUiController>("SessionUi/CinematicUiController");
        }

		/// <summary>
		/// Preview mode shows the level preview and the new-item and boss-spawn notifications and
		/// hides the gameplay panels. The preview is enabled before Show is called on it.
		/// </summary>
		public void SetLevelPreview(SessionManager.PreviewMode previewMode)
		{
			LevelPreview.Enable();
			LevelPreview.Show(previewMode);
			RadialMenu.Disable();
			EntityNotificationsPanel.Disable();
			NewItemNotificationPanel.Enable();
            BossSpawnNotificationPanel.Enable();
            Indicators.Disable();
			MagicDeck.Disable();
			SelectBossPanel.Disable();
			EPVEOpenChest.Disable();
			CinematicController.Disable();
		}

		/// <summary>
		/// Same panel layout as the other overload, but the preview is filled from a map point and
		/// a boss flag.
		/// </summary>
		public void SetLevelPreview(MapPointInfo info, bool hasBoss, SessionManager.PreviewMode previewMode)
		{
			LevelPreview.Enable();
			LevelPreview.Show(info, hasBoss, previewMode);
			RadialMenu.Disable();
			EntityNotificationsPanel.Disable();
			NewItemNotificationPanel.Enable();
            BossSpawnNotificationPanel.Enable();
            Indicators.Disable();
			MagicDeck.Disable();
			SelectBossPanel.Disable();
			EPVEOpenChest.Disable();
			CinematicController.Disable();
		}

		/// <summary>
		/// Mine preview hides the level preview and gameplay panels and shows only the boss
		/// selection panel plus the two notification panels. The panel is enabled before Show is
		/// called on it.
		/// </summary>
		public void ShowMinePreview(bool isPreview, MapPointInfo info, bool canAssignBoss)
		{
			LevelPreview.Disable();
			RadialMenu.Disable();
			EntityNotificationsPanel.Disable();
			NewItemNotificationPanel.Enable();
			BossSpawnNotificationPanel.Enable();
			Indicators.Disable();
			MagicDeck.Disable();
			EPVEOpenChest.Disable();
			CinematicController.Disable();
			SelectBossPanel.Enable();
			SelectBossPanel.Show(info, isPreview, canAssignBoss);
		}

		/// <summary>
		/// Variant that hands the boss panel a callback that takes the chosen card, passing false
		/// as its second argument.
		/// </summary>
		public void ShowMinePreview(Action<ICardInstance> callback)
		{
			LevelPreview.Disable();
			RadialMenu.Disable();
			EntityNotificationsPanel.Disable();
			NewItemNotificationPanel.Enable();
			BossSpawnNotificationPanel.Enable();
			Indicators.Disable();
			MagicDeck.Disable();
			EPVEOpenChest.Disable();
			CinematicController.Disable();
			SelectBossPanel.Enable();
			SelectBossPanel.Show(callback, false);
		}
        
		public void ShowBigTextNotification(string text)
		{
            // The panel is enabled before the text is queued, because game mode may have it on
            // while the preview modes switch it off.
            EntityNotificationsPanel.Enable();
			EntityNotificationsPanel.ShowTextNotification(text, 125, 2.0f);
		}

		/// <summary>
		/// Game mode is the only mode that turns on the radial menu, the entity notifications, the
		/// indicators and the deck, and the only one that hides new-item notifications.
		/// </summary>
		public void SetGame()
		{
			LevelPreview.Disable();
			RadialMenu.Enable();
			EntityNotificationsPanel.Enable();
			NewItemNotificationPanel.Disable();
			BossSpawnNotificationPanel.Enable();
            Indicators.Enable();
			MagicDeck.Enable();
			EPVEOpenChest.Disable();
			SelectBossPanel.Disable();
			CinematicController.Disable();
			// Restart is offered only on challenge 0 of a session started in a preview mode. For
			// example, challenge 2 with a preview mode shows Options but not Restart.
			Indicators.SetActiveRestart(Core.SessionManager.ChallengeNumber == 0 && Core.SessionManager.StartPreviewMode != SessionManager.PreviewMode.None);
			Indicators.SetActiveOptions(Core.SessionManager.StartPreviewMode != SessionManager.PreviewMode.None);
		}

		private void OnEnable()
		{
			// Subscription is deferred to a coroutine so it happens at the end of the frame rather
			// than inside OnEnable.
			StartCoroutine(SubscribeIndicators());
		}

		private IEnumerator SubscribeIndicators()
		{
			yield return new WaitForEndOfFrame();

			// If no session manager exists yet, nothing is subscribed this time.
			if (Core.SessionManager == null)
				yield break;

			Indicators.Subscribe();
			// Removing each handler before adding it keeps exactly one subscription when the
			// object is enabled more than once.
			Core.SessionManager.OnPrimeReward -= EntityNotificationsPanel.ShowPrimeReward;
			Core.SessionManager.OnPrimeReward += EntityNotificationsPanel.ShowPrimeReward;
			Core.SessionManager.OnFailMagic -= EntityNotificationsPanel.ShowTextNotification;
			Core.SessionManager.OnFailMagic += EntityNotificationsPanel.ShowTextNotification;
		}

		private void OnDisable()
		{
			// With no session manager there is nothing to unsubscribe, so the indicators are also
			// left alone.
			if (Core.SessionManager == null)
				return;

			Indicators.UnSubscribe();
			Core.SessionManager.OnPrimeReward -= EntityNotificationsPanel.ShowPrimeReward;
			Core.SessionManager.OnFailMagic -= EntityNotificationsPanel.ShowTextNotification;
		}

		public void ShowBuildTowerMenu(Node node, Action<Node, ICardInstance> selectFunc, Action<ICardInstance, Node, bool> confirm)
		{
			RadialMenu.Activate(node, selectFunc, confirm);
		}

		public void ShowBuildTowerMenuFly(Node node, Action<Node, ICardInstance> selectFunc, Action<ICardInstance, Node, bool> confirm)
		{
			RadialMenu.ActivateFly(node, selectFunc, confirm);
		}

		public void ShowTowerMenu(Node node, Entity entity)
		{
			RadialMenu.Activate(node, entity);
		}

		public void FallTrough()
		{
			// Clears NGUI's selected object and forces the miss-click controller to reset, so the
			// click is no longer tied to any widget.
			UICamera.selectedObject = null;
			Ui.MissClickController.ForceReset();
		}

		public void PlayerInfoUpdated(PlayerInfoUpdate upd)
		{
			// Checks for null because LevelPreview stays null until CreateSubordinates has run.
			if (LevelPreview != null)
			{
				LevelPreview.PlayerInfoUpdated(upd);
			}
		}


	}
}
