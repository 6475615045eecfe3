/*
 * Applies the listed shaders to the view while the owner is in one of the configured states and
 * restores the view's shader and color when the owner leaves them. It acts only on owner state
 * changes that flip the result.
 */
using UnityEngine;

namespace PWD
{
	public class ShadersOnStates : FxController
	{
		public Shader[] shaders;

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
					if (fxEnabled)
					{
						if (shaders != null)
						{
							for (int i = 0; i < shaders.Length; i++)
							{
								// Each shader is passed to SetShader in array order; a null or
								// empty array leaves the view unchanged.
								View.SetShader(shaders[i]);
							}
						}
					}
					else
					{
						View.RestoreShaderAndColor(true);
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
