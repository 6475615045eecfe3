/*
 * Base classes for window controllers. Window<T> is driven by WindowController through a typed
 * context: it applies the context's transition before showing and reverts it before hiding.
 * BaseWindow is enabled directly. Both lock the UI by layer while enabled, unlock it when disabled
 * and record the closed window's type.
 */
using System;

using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public abstract class Window<T> : UIControllerSubordinate<WindowController>, IWindowWithContext where T : WindowContext
	{
		public Type ContextType { get { return typeof(T); } }

		public T Context { get; private set; }

		public void ShowWithContext(WindowContext context)
		{
			// The cast throws unless the context is a T.
			Context = (T)context;
			Context.ApplyTransition();
			Show(Context);
		}

		public void HideContext(bool overlap)
		{
			Context.RevertTransition();
			Hide(overlap);
		}

		public abstract void Show(T context);

		public abstract void Hide(bool overlap);

		public override void Enable()
		{
			base.Enable();
			Ui.LockUiByLayer(gameObject, "UiWindows");
		}

		public override void Disable()
		{
			base.Disable();
			Ui.UnlockByLayer(gameObject);
			Ui.LastClosedWindowType = GetType();
		}
	}
}

public class BaseWindow : UIControllerSubordinate<WindowController>
{
	public override void Enable()
	{
		base.Enable();
		Ui.LockUiByLayer(gameObject, "UiWindows");
	}

	public override void Disable()
	{
		base.Disable();
		Ui.UnlockByLayer(gameObject);
		Ui.LastClosedWindowType = GetType();
	}
}
