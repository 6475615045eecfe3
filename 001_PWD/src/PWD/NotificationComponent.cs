/*
 * Reports the owner to the session manager on each update while the owner is in the configured
 * state, which defaults to Alive when none is set; with Once set, only the first matching update
 * reports.
 */
using UnityEngine;

namespace PWD
{
	public class NotificationComponent : EntityComponent<NotificationComponentSettings> 
	{
		bool _send = false;

		public NotificationComponent(NotificationComponentSettings settings) : base(settings)
		{
		}

		protected override void OnStart()
		{
			if (Settings.OperationState == EntityStates.None)
			{
				Settings.OperationState = EntityStates.Alive;
			}
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (Owner.State != Settings.OperationState)
			{
				return;
			}

			if (!Settings.Once || !_send)
			{
				_send = true;

				if (Core.SessionManager != null)
				{
					Core.SessionManager.EntityNotification(Owner);
				}
			}
		}
	}
}
