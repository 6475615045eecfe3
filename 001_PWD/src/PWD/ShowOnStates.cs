/*
 * Shows the view while the owner is in one of the configured states and hides it otherwise. It
 * re-evaluates only when the owner's state changes.
 */
namespace PWD
{
	public class ShowOnStates : FxController
	{
		public EntityStates[] states;

		private EntityStates _currentState;

		private void Update()
		{
			if (!(View == null) && View.Owner != null && View.Owner.State != EntityStates.PendingDestroy && _currentState != View.Owner.State)
			{
				_currentState = View.Owner.State;
				bool flag = RightState(_currentState);
				// Comparing with the view's current visibility avoids a Show or Hide call when the
				// view is already in the wanted state.
				if (View.IsShown != flag)
				{
					if (View.IsShown)
					{
						View.Hide(false);
					}
					else
					{
						View.Show();
					}
				}
			}
		}

		private bool RightState(EntityStates state)
		{
			if (states != null && states.Length > 0)
			{
				if (states.Length == 1)
				{
					if (state == states[0])
					{
						return true;
					}
				}
				else
				{
					for (int i = 0; i < states.Length; i++)
					{
						if (state == states[i])
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
