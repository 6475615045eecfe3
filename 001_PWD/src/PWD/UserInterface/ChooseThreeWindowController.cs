/*
 * Runs the pick-one-of-three reward window. Show reads the offered catalog ids from the session
 * loot settings, fills the view's card slot of the same index with each one, and highlights the
 * current selection. A click stores the slot's DataIndex in the context, a press opens an info
 * card, and Take grants the selected card. The slot index also serves as the index into the id
 * list, so the two must line up.
 */
using System.Collections.Generic;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class ChooseThreeWindowController : Window<ChooseThreeWindowContext>
    {
        [UnityEngine.SerializeField]
        protected ChooseThreeWindowView view;

        /// <summary>
        /// Valid only between Show and Hide, because the handlers read it and the context without
        /// null checks.
        /// </summary>
        private List<string> _settings;
        private ChooseThreeWindowContext _context;

        // ----------------------------------------------------------------------
        private void Awake()
        {
            view.OnCardClickEvent += OnCardClickHandler;
            view.OnCardPressEvent += OnCardPressHandler;
            view.OnTakeEvent += OnTakeHandler;
        }

        // ----------------------------------------------------------------------
        public override void Show(ChooseThreeWindowContext context)
        {
            _context = context;
            _settings = Core.Settings.sessionLootSettings.chooseThreeCards;

            Enable();

            for (var i = 0; i < _settings.Count; i++)
            {
                var catalogId = _settings[i];
                // Display copies use CurrencyAction.Temporary, while the card actually granted is
                // built separately in OnTakeHandler.
                var card = CardInstanceHelper.InstantiateEmptyCard(catalogId, CurrencyAction.Temporary);

                // The id list must not be longer than the view's slot list, or GetView throws
                // ArgumentOutOfRangeException.
                var cardView = view.GetView(i);
                cardView.SmallCardView.SetCardType(card, SmallCardView.Mode.VictoryScreen);
                cardView.SmallCardView.ShowChance(false, 0f);
            }

            // With SelectedIndex at -1, every card is desaturated.
            view.Highlight(_context.SelectedIndex);
        }

        public override void Hide(bool overlap)
        {
            Disable();

            _context = null;
            _settings = null;
        }

        // ----------------------------------------------------------------------
        private void OnCardClickHandler(CommonCardView sender)
        {
            _context.SelectedIndex = sender.DataIndex;
            view.Highlight(_context.SelectedIndex);
        }

        private void OnCardPressHandler(CommonCardView sender)
        {
            var cardToShow = sender.SmallCardView.CardInstance;
            var infocardContext = new InfocardWindowContext(cardToShow, null,
                NewInfocard.Buttons.None, null, NewInfocard.OpenedFromPlace.Unknown);
            Ui.ShowWindow(infocardContext);
        }

        // ----------------------------------------------------------------------
        private void OnTakeHandler(CommonView sender)
        {
            // Take does nothing until a card has been clicked.
            if (_context.SelectedIndex < 0)
                return;

            var selectedCatalogId = _settings[_context.SelectedIndex];
            var selectedCardInstance = CardInstanceHelper.InstantiateEmptyCard(selectedCatalogId, CurrencyAction.Tutorial);

            Core.PlayerProfile.Collection.AddCard(selectedCardInstance);
            // Marks the reward as claimed in the registry, then queues a save before closing the
            // window.
            Core.PlayerProfile.Registry.SetNumberValue(ProfileRegistryKeys.ChooseThreeDone, 1);
            Core.PlayerProfile.SaveLocalDeferred();
            Ui.CloseWindow();
        }
    }
}
