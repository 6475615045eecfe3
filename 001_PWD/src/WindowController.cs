/*
 * Owns every window. CreateSubordinates builds each one from its prefab, registers those
 * implementing IWindowWithContext under their context type, and disables them. Navigation runs on
 * a stack of WindowContext objects whose top is the visible window. ShowWindow covers the top with
 * a new context, CloseWindow pops it and reshows the one beneath, and Show and Hide route each
 * context to its window through the cache. Before each show or hide, PrevContext and NextContext
 * are set so windows can tell where a transition comes from or goes to. Closing the last window
 * raises AllWindowsWereClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PWD;
using PWD.UserInterface;

using UnityEngine;
using BELVANEX.UserInterface;

public class WindowController : UIController
{
	/// <summary>
	/// Maps a context type to the window that shows it, one window per type; Dictionary.Add throws
	/// if two registered windows report the same ContextType.
	/// </summary>
	private readonly Dictionary<Type, IWindowWithContext> _contextCache = new Dictionary<Type, IWindowWithContext>();
	/// <summary>
	/// The top entry is the visible window. The field is not readonly because AddWindowAfter
	/// replaces the whole stack.
	/// </summary>
	private Stack<WindowContext> _windowsStack = new Stack<WindowContext>();

	public NewInfocard NewInfocard { get; private set; }

	public CollectionWindow CollectionWindow { get; set; }

	public OffersWindowController OffersWindow { get; private set; }

	public TasksWindow TasksWindow { get; private set; }

	public VictoryWindow VictoryWindow { get; private set; }

	public Mailbox Mailbox { get; private set; }

	public MailboxPopUp MailboxPopUp { get; private set; }

	public TalentsWindow TalentWindow { get; private set; }

	public LevelUpScreen LevelUpScreen { get; private set; }

	public DailyRewardWindow DailyRewardWindow { get; private set; }

	public EssencesInventory EssencesInventory { get; private set; }

	private TutorialWindow TutorialWindow { get; set; }

	private FeedbackWindow FeedbackWindow { get; set; }

	public TakeCardWindow TakeCardWindow { get; set; }

	public SimpleLootWindowController SimpleLootWindow { get; set; }

	public LeaderboardWindow LeaderboardWindow { get; set; }

	public LeagueGroupLeaderboardWindow LeagueGroupLeaderboardWindow { get; set; }

	public ProfileAndOptionsWindow ProfileAndOptionsWindow { get; set; }

	public RateUsDialog RateUs { get; private set; }

	public OfferShoppingConfirm OfferShoppingConfirm { get; private set; }

	public SaleShoppingConfirm SaleShoppingConfirm { get; private set; }

	public ShoppingConfirmWithCards BoosterShoppingConfirm { get; private set; }

	public CreditsWindow Credits { get; private set; }

	public ShipWindowController ShipWindow { get; private set; }

	public LeagueWindowController LeaguesWindow { get; private set; }

	public LeagueDetailsPopup LeagueDetailsPopup { get; private set; }

	public GMEventsWindowController GMEventsWindow { get; private set; }

	public GMTextsWindowController GMTextsWindow { get; private set; }

	public ProfileWindowController ProfileWindow { get; private set; }

	public ChatWindowController ChatWindow { get; private set; }

	public HelpWindowController HelpWindow { get; private set; }

	public ShopWindowController ShopWindow { get; private set; }

	public ChooseThreeWindowController ChooseThreeWindow { get; private set; }

	public event Action AllWindowsWereClosed;

	protected virtual void OnAllWindowsWereClosed()
	{
		// Copying to a local first means an unsubscribe between the check and the call cannot
		// leave a null delegate.
		var handler = AllWindowsWereClosed;
		if (handler != null)
		{
			handler();
		}
	}

	/// <summary>
	/// Every window is created before any is disabled, so all registrations are in place first.
	/// </summary>
	public override void CreateSubordinates()
	{
		NewInfocard = CreateAndRegister<WindowController, NewInfocard>("Windows/NewInfocard");
		CollectionWindow = CreateAndRegister<WindowController, CollectionWindow>("Windows/CollectionWindow");
		OffersWindow = CreateAndRegister<WindowController, OffersWindowController>("Windows/OffersWindow");
		TasksWindow = CreateAndRegister<WindowController, TasksWindow>("Windows/TasksWindow");
		VictoryWindow = CreateAndRegister<WindowController, VictoryWindow>("Windows/VictoryRemake");
		Mailbox = CreateAndRegister<WindowController, Mailbox>("WorldMap/Mailbox");
		MailboxPopUp = CreateAndRegister<WindowController, MailboxPopUp>("WorldMap/MailboxPoPUp");
		TalentWindow = CreateAndRegister<WindowController, TalentsWindow>("Windows/TalentsWindow");
		LevelUpScreen = CreateAndRegister<WindowController, LevelUpScreen>("Windows/LevelUpScreen");
		DailyRewardWindow = CreateAndRegister<WindowController, DailyRewardWindow>("Windows/DailyRewardWindow");
		EssencesInventory = CreateAndRegister<WindowController, EssencesInventory>("Windows/EssencesInventory");
		TutorialWindow = CreateAndRegister<WindowController, TutorialWindow>("Windows/TutorialWindow");
		FeedbackWindow = CreateAndRegister<WindowController, FeedbackWindow>("Windows/FeedbackWindow");
		TakeCardWindow = CreateAndRegister<WindowController, TakeCardWindow>("Windows/TakeCardWindow");
		SimpleLootWindow = CreateAndRegister<WindowController, SimpleLootWindowController>("Windows/SimpleLootWindow");
		LeaderboardWindow = CreateAndRegister<WindowController, LeaderboardWindow>("Windows/LeaderboardWindow");
		LeagueGroupLeaderboardWindow = CreateAndRegister<WindowController, LeagueGroupLeaderboardWindow>("Windows/LeagueGroupLeaderboardWindow");
		ProfileAndOptionsWindow = CreateAndRegister<WindowController, ProfileAndOptionsWindow>("Windows/ProfileAndOptionsWindow");
		RateUs = CreateAndRegister<WindowController, RateUsDialog>("Modal/RateUs");
		OfferShoppingConfirm = CreateAndRegister<WindowController, OfferShoppingConfirm>("Common/OfferShoppingConfirm");
		SaleShoppingConfirm = CreateAndRegister<WindowController, SaleShoppingConfirm>("Common/SaleShoppingConfirm");
		BoosterShoppingConfirm = CreateAndRegister<WindowController, ShoppingConfirmWithCards>("Common/ShoppingConfirmNew");
		Credits = CreateAndRegister<WindowController, CreditsWindow>("Windows/Credits");
		ShipWindow = CreateAndRegister<WindowController, ShipWindowController>("Windows/ShipWindow");
		LeaguesWindow = CreateAndRegister<WindowController, LeagueWindowController>("Windows/LeagueWindow");
		LeagueDetailsPopup = CreateAndRegister<WindowController, LeagueDetailsPopup>("Common/LeagueDetailsPopup");
		GMEventsWindow = CreateAndRegister<WindowController, GMEventsWindowController>("Windows/GMEventsWindow");
		GMTextsWindow = CreateAndRegister<WindowController, GMTextsWindowController>("Windows/GMTextsWindow");
		ProfileWindow = CreateAndRegister<WindowController, ProfileWindowController>("Windows/ProfileWindow");
		ChatWindow = CreateAndRegister<WindowController, ChatWindowController>("Windows/ChatWindow");
		HelpWindow = CreateAndRegister<WindowController, HelpWindowController>("Windows/HelpWindow");
		ShopWindow = CreateAndRegister<WindowController, ShopWindowController>("Windows/ShopWindow");
		ChooseThreeWindow = CreateAndRegister<WindowController, ChooseThreeWindowController>("Windows/ChooseThreeWindow");

		// Hide All
		CollectionWindow.Disable();
		Mailbox.Disable();
		MailboxPopUp.Disable();
		NewInfocard.Disable();
		EssencesInventory.Disable();
		TasksWindow.Disable();
		TutorialWindow.Disable();
		FeedbackWindow.Disable();
		Mailbox.Disable();
		LeaderboardWindow.Disable();
		LeagueGroupLeaderboardWindow.Disable();
		ProfileAndOptionsWindow.Disable();
		TakeCardWindow.Disable();
		SimpleLootWindow.Disable();
		VictoryWindow.Disable();
		RateUs.Disable();
		OfferShoppingConfirm.Disable();
		SaleShoppingConfirm.Disable();
		BoosterShoppingConfirm.Disable();
		DailyRewardWindow.Disable();
		Credits.Disable();
		TalentWindow.Disable();

		// for pwd2
		ShipWindow.Disable();
		LeaguesWindow.Disable();
		LeagueDetailsPopup.Disable();
		GMEventsWindow.Disable();
		GMTextsWindow.Disable();
		ProfileWindow.Disable();
		ChatWindow.Disable();
		HelpWindow.Disable();
		ShopWindow.Disable();
		ChooseThreeWindow.Disable();
	}

	/// <summary>
	/// Creates the subordinate from the prefab, and also caches it by context type if it accepts
	/// contexts, so Show and Hide can find it.
	/// </summary>
	private T CreateAndRegister<TP, T>(string prefabName) 
		where TP : UIController 
		where T : UIControllerSubordinate<TP>
	{
		var c = CreateSubordinate<TP, T>(prefabName);
		var cw = c as IWindowWithContext;
		if (cw != null)
		{
			_contextCache.Add(cw.ContextType, cw);
		}
		return c;
	}

	/// <summary>
	/// Only these three non-stack windows are checked by AllWindowsDisabled and disabled by Reset;
	/// the sequence is produced anew on each enumeration.
	/// </summary>
	public IEnumerable<BaseWindow> Windows
	{
		get
		{
			yield return TakeCardWindow;
			yield return VictoryWindow;
			yield return LevelUpScreen;
		}
	}

	public bool AllWindowsDisabled
	{
		// True only when no context is stacked and none of the three Windows is enabled.
		get { return _windowsStack.Count == 0 && Windows.All(window => !window.Enabled); }
	}

	/// <summary>
	/// The old top is hidden with overlap true but stays on the stack, so closing the new window
	/// brings it back. Passing null hides the current top without pushing or showing anything.
	/// </summary>
	public void ShowWindow(WindowContext context)
	{
		WindowContext prevContext = null;
		if (_windowsStack.Count > 0)
		{
			prevContext = _windowsStack.Peek();
			prevContext.NextContext = context;
			Hide(prevContext, true);
		}

		if (context != null)
		{
			context.PrevContext = prevContext;
			_windowsStack.Push(context);
			Show(context);
		}
	}

	/// <summary>
	/// Queues the context just beneath the active one, so it appears when the active window closes;
	/// nothing is shown now.
	/// </summary>
	public void SetNextWindow(WindowContext context)
	{
		var after = ActiveContext;
		AddWindowAfter(after, context);
	}

	/// <summary>
	/// Stack enumeration runs top first. With stack [A, B] (A on top), AddWindowAfter(A, C) gives
	/// list [A, C, B], so C shows once A closes.
	/// </summary>
	public void AddWindowAfter(WindowContext after, WindowContext context)
	{
		var list = _windowsStack.ToList();
		int i = list.IndexOf(after);

		if (i < 0)
		{
			Log.Error(LogChannels.UserInterface, "Failed to insert window Context to stack");
		}
		
		list.Insert(i + 1, context);

		// Pushing from the end of the list back to the start leaves list[0] on top again,
		// restoring the order.
		_windowsStack = new Stack<WindowContext>();
		for (var index = list.Count - 1; index >= 0; index--)
		{
			_windowsStack.Push(list[index]);
		}
	}

	void DumpStack()
	{
		DumpStack(_windowsStack);
	}

	/// <summary>
	/// Logs the context type names top first, joined with no separator.
	/// </summary>
	void DumpStack( IEnumerable<WindowContext> list)
	{
		string s = string.Empty;
		foreach (var ctx in list)
		{
			s += ctx.GetType();
		}
		Debug.Log(s);
	}

	/// <summary>
	/// Has no effect unless the context is the visible one; a buried context stays on the stack.
	/// </summary>
	public void CloseWindowContext(WindowContext context)
	{
		if (context == ActiveContext)
		{
			CloseWindow();
		}
	}

	/// <summary>
	/// Pops and hides the top with overlap false, then reshows the new top. With an empty stack
	/// nothing is hidden, but the "none" report and AllWindowsWereClosed still happen.
	/// </summary>
	public void CloseWindow()
	{
		WindowContext closedContext = null;
		if (_windowsStack.Count > 0)
		{
			var currentContext = _windowsStack.Pop();
			// Tells the closing window which context will appear next, or null if none.
			currentContext.NextContext = _windowsStack.Count > 0 ? _windowsStack.Peek() : null;
			closedContext = currentContext;
			Hide(currentContext, false);
		}

		if (_windowsStack.Count > 0)
		{
			var context = _windowsStack.Peek();
			// Tells the reshown window which context just closed above it.
			context.PrevContext = closedContext;
			Show(context);
		}
		else
		{
			Bugsnag.AddToTab("pwd2", "currentWindowContext", "none");
			OnAllWindowsWereClosed();
		}
	}

	/// <summary>
	/// Null when no window is stacked.
	/// </summary>
	public WindowContext ActiveContext
	{
		get { return _windowsStack.Count > 0 ? _windowsStack.Peek() : null; }
	}

	public bool HasActiveWindows
	{
		get { return _windowsStack.Count > 0; }
	}

	/// <summary>
	/// Touches only the three Windows; the context stack is left as it is.
	/// </summary>
	public override void Reset()
	{
		foreach (var window in Windows)
		{
			window.Disable();
		}
	}

	/// <summary>
	/// Looks up the exact runtime type, so a subclass of a registered context type is not matched
	/// and only an error is logged. Also records the shown window's context name in the Bugsnag
	/// tab.
	/// </summary>
	private void Show(WindowContext context)
	{
		Type t = context.GetType();
		Bugsnag.AddToTab("pwd2", "currentWindowContext", t.Name);
		if (_contextCache.ContainsKey(t))
		{
			_contextCache[t].ShowWithContext(context);
		}
		else
		{
			Log.Error(LogChannels.UserInterface, "No window context assigned!");
		}
	}

	/// <summary>
	/// Overlap is true when a new window covers this one and false when it is being closed.
	/// </summary>
	private void Hide(WindowContext context, bool overlap)
	{
		Type t = context.GetType();
		if (_contextCache.ContainsKey(t))
		{
			_contextCache[t].HideContext(overlap);
		}
		else
		{
			Log.Error(LogChannels.UserInterface, "No window context assigned!");
		}
	}

	/// <summary>
	/// Turns off the session indicators and magic deck, then shows the victory window directly,
	/// outside the context stack.
	/// </summary>
	public void ShowVictoryScreen(SessionEndReport report, Action callback = null)
	{
		Ui.Get<SessionUiController>().Indicators.Disable();
		Ui.Get<SessionUiController>().MagicDeck.Disable();

		VictoryWindow.Show(report, callback);
	}

	/// <summary>
	/// Plays the chest sound, reports the opened loot to statistics, then shows the take-card
	/// window directly with the loot, a callback that opens the chest in the task manager, and
	/// onCardTaken.
	/// </summary>
	public void ShowChest(List<BonusLootCard> loot, Action onCardTaken)
	{
		Ui.PlaySound("sunduk_click");

		Core.StatisticProvider.BonusChestOpenedEvent(loot);

		Ui.Get<WindowController>().TakeCardWindow.Show(new TakeCardWindowContext(loot, LootType.BOOSTER, null, true, () =>
			Core.PlayerProfile.TaskManager.OpenChest()
		, onCardTaken));
	}

	/// <summary>
	/// Enables the talent window directly, without a context or the stack.
	/// </summary>
	public void ShowTalentWindow()
	{
		TalentWindow.Enable();
	}
}
