/*
 * Enables the listed renderers while the owner is in one of the configured states and disables
 * them otherwise. It re-evaluates only when the owner's state changes and writes only when the
 * result flips.
 */
using UnityEngine;

namespace PWD
{
	public class RenderersOnStates : FxController
	{
		public Renderer[] renderers;

		public EntityStates[] states;

		private EntityStates _currentState;

		private bool? _fxEnabled;

		private void Update()
		{
			if (!(View == null) && View.Owner != null && View.Owner.State != EntityStates.PendingDestroy && _currentState != View.Owner.State)
			{
				_currentState = View.Owner.State;
				bool fxEnabled = RightState(_currentState);
				if (_fxEnabled != fxEnabled || !_fxEnabled.HasValue)
				{
					_fxEnabled = fxEnabled;
					if (renderers != null)
					{
						for (int i = 0; i < renderers.Length; i++)
						{
							renderers[i].enabled = fxEnabled;
						}
					}
				}
			}
		}

		/// <summary>
		/// Null or empty states never match, so the renderers are turned off at the first
		/// evaluation.
		/// </summary>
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
