/*
 * Opens the events window for the event id in its context and shows either the roll event frame or
 * an empty-event frame. Awake wires the view's exit, info and shop buttons, the currency top-up
 * button and the roll controller's preview and take events to handlers here. Show stores the
 * context, enables, fills and hides the info panel; OnEventsUpdateHandler repeats the fill and
 * reset only while enabled. Taking cards closes this window and opens the take-card window with a
 * callback that reopens this window with the same context.
 */
using JetBrains.Annotations;
using Platforms;
using SharedTypes;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class GMEventsWindowController : Window<GMEventsWindowContext>
    {
        [UsedImplicitly] [SerializeField] protected GMEventsWindowView view;
        [UsedImplicitly] [SerializeField] protected RollEventFrameController rollEventController;
        
        private GMEventsWindowContext _context;
        
        private void Awake()
        {
            view.OnExitEvent += OnExitClickHandler;
            view.OnInfoEvent += OnInfoClickHandler;

            view.OnShopEvent += OnShopClickHandler;
            view.rollEventFrameView.premiumCurrencyView.OnTopUpClickEvent += OnShopClickHandler;

            rollEventController.OnPreviewCardEvent += OnPreviewCardHandler;
            rollEventController.OnTakeCardEvent += OnTakeCardHandler;
            rollEventController.OnBulkTakeCardEvent += OnBulkTakeCardEvent;
        }

        public override void Show(GMEventsWindowContext context)
        {
            _context = context;
            
            Enable();
            FillFrame();
            ResetView();
        }

        public override void Hide(bool overlap)
        {
            rollEventController.Hide();
            Disable();
        }

        public void OnEventsUpdateHandler()
        {
            if (!Enabled)
            {
                return;
            }
            
            FillFrame();
            ResetView();
        }



        /// <summary>
        /// The title reads "title - remaining time", the remaining time being the event end minus
        /// the current UTC time.
        /// </summary>
        private void FillCommonView(RollGMEvent rollEvent)
        {
            string eventTitle = TextManager.GetExternalText(rollEvent.TitleText);
            string endTime = UiUtils.LocalizeTimeSpan(rollEvent.EndTime - System.DateTime.UtcNow);
            string headerTitle = string.Format("{0} - {1}", eventTitle, endTime);
            view.SetTitleText(headerTitle);
            
            string infoText = TextManager.GetExternalText(rollEvent.InfoText);
            view.infoFrameView.SetInfoText(infoText);
        }

        /// <summary>
        /// Clears title and info text when no roll event exists.
        /// </summary>
        private void FillCommonView()
        {
            view.SetTitleText(string.Empty);
            view.infoFrameView.SetInfoText(string.Empty);
        }
        
        /// <summary>
        /// Show and event updates both collapse the info panel, so it does not stay open across a
        /// refill.
        /// </summary>
        private void ResetView()
        {
            view.infoFrameView.Visible = false;
        }

        /// <summary>
        /// A null result from the lookup by the context id leads to the empty frame.
        /// </summary>
        private void FillFrame()
        {
            var eventsManager = Core.PlayerProfile.GMEventManager;
            var rollEvent = eventsManager.GetEventById<RollGMEvent>(_context.EventId);

            if (rollEvent != null)
            {
                FillRollEventFrame(rollEvent);
            }
            else
            {
                FillEmptyEventFrame();
            }
        }

        private void FillEmptyEventFrame()
        {
            FillCommonView();
            
            rollEventController.Hide();
            
            view.emptyEventView.Visible = true;
        }

        /// <summary>
        /// The roll controller receives the shared context as well.
        /// </summary>
        private void FillRollEventFrame(RollGMEvent rollEvent)
        {
            FillCommonView(rollEvent);
            
            rollEventController.Show(rollEvent, _context);
            
            view.emptyEventView.Visible = false;
        }

        
        private static void OnExitClickHandler(CommonView commonView)
        {
            Ui.CloseWindow();
        }
        
        private static void OnShopClickHandler(CommonView commonView)
        {
            Ui.Get<WindowController>().ShowWindow(new ShopWindowContext(ShopPanelState.CurrencyPanel));
        }

        private void OnInfoClickHandler(CommonView commonView)
        {
            bool isInfoVisible = view.infoFrameView.Visible;
            view.infoFrameView.Visible = !isInfoVisible;
        }

        private static void OnPreviewCardHandler(ICardInstance cardInstance)
        {
            var context = new InfocardWindowContext(cardInstance);
            Ui.Get<WindowController>().ShowWindow(context);
        }

        /// <summary>
        /// A single card is wrapped as one group holding one card, the nested array shape
        /// TakeCardWindowContext takes. This window is closed before the take-card window is shown,
        /// and ReopenSelf is passed as the callback.
        /// </summary>
        private void OnTakeCardHandler(ICardInstance cardInstance)
        {
            var cards = new[] { cardInstance };
            var cardsArrays = new[] { cards };
            var context = new TakeCardWindowContext(cardsArrays, LootType.NONE, null, ReopenSelf);
            Ui.CloseWindow();
            Ui.Get<WindowController>().TakeCardWindow.Show(context);
        }

        /// <summary>
        /// With simple loot enabled by the platform graphics setting, the cards go to the simple
        /// loot window without a count check. Otherwise only 3 or 5 cards are accepted; null or any
        /// other count logs an error and nothing opens.
        /// </summary>
        private void OnBulkTakeCardEvent(ICardInstance[] cards)
        {
            if (PlatformGraphicsExt.GetSimpleLoot())
            {
                var contextSL = new SimpleLootWindowContext(cards);
                Ui.ShowWindow(contextSL);
                return;
            }
            
            if (cards == null || (cards.Length != 3  && cards.Length != 5))
            {
                Log.Error(LogChannels.UI, "Unsupported cards count");
                return;
            }
            
            var cardsArrays = new[] { cards };
            var context = new TakeCardWindowContext(cardsArrays, LootType.NONE, null, ReopenSelf);
            Ui.CloseWindow();
            Ui.Get<WindowController>().TakeCardWindow.Show(context);
        }

        /// <summary>
        /// Shows the window again with the stored context, so it reopens on the same event.
        /// </summary>
        private void ReopenSelf()
        {
            Ui.Get<WindowController>().ShowWindow(_context);
        }
    }
}
