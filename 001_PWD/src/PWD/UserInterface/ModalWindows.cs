/*
 * Guards actions that need cards in a deck. Each check returns true, after showing a warning alert
 * through ModalController, when the deck has nothing usable. Callers should abort when it returns
 * true. A game-exit confirmation is also routed through the same controller.
 */
using System;
using System.Linq;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public static class ModalWindows
	{
		private const string BossesDeckEmptyMessage = "warning_bosses_deck_empty";
		private const string TowerDeckEmptyMessage = "warning_tower_deck_empty";
		private const string MagicDeckEmptyMessage = "warning_magic_deck_empty";
		private const string GameExitMessage = "confirm_game_exit";

		public static bool CheckIsBossesDeckEmptyAndShowAlert(ICardCollection collection)
		{
			// The bosses check scans every card in the collection for one of kind Creep, rather
			// than reading a dedicated deck list.
			return ShowAlertIfEmpty(collection.AllCards().Any(card => card.Kind == CardInstanceKind.Creep), BossesDeckEmptyMessage);
		}

		public static bool CheckIsTowerDeckEmptyAndShowAlert(ICardCollection collection)
		{
			// Deck slots can be null, so only non-null entries count as cards.
			return ShowAlertIfEmpty(collection.TowerDeck.Any(card => card != null), TowerDeckEmptyMessage);
		}

		public static bool CheckIsMagicDeckEmptyAndShowAlert(ICardCollection collection)
		{
			return ShowAlertIfEmpty(collection.MagicDeck.Any(card => card != null), MagicDeckEmptyMessage);
		}

		private static bool ShowAlertIfEmpty(bool hasCards, string message)
		{
			if (hasCards)
				return false;

			Ui.Get<ModalController>().Alert(AlertDialog.WarningTitle, message);
			return true;
		}

		/// <summary>
		/// No cancel action is passed, so declining only closes the dialog.
		/// </summary>
		public static void ConfirmGameExit(Action onExit)
		{
			Ui.Get<ModalController>().Confirm(AlertDialog.WarningTitle, GameExitMessage, onExit);
		}
	}
}
