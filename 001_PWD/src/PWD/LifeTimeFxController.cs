/*
 * Time-limited effect. On init it can start a camera shake animation and hide the view while the
 * timer is below HideTime. Each unpaused frame advances the timer, shows the view again after
 * HideTime and sets NeedToDispose once lifetime is passed. When PauseParams asks for it, a
 * PauseController built in Awake freezes the timer while the owner is paused. OnDispose stops the
 * shake and shows the view again.
 */
using UnityEngine;

namespace PWD
{
	public class LifeTimeFxController : FxController
	{
		public float lifetime;
		public PauseParams PauseParams;
		public float HideTime;

		private float _timer;

		private PauseController _pauseController;

		public string ShakeCameraAnimName;

		private bool _hidden;

		private void Awake()
		{
			if (PauseParams != null && PauseParams.CheckPause)
			{
				_pauseController = new PauseController(PauseParams.Animation, PauseParams.Particles, PauseParams.AudioSources);
			}
		}

		protected override void OnInit()
		{
			base.OnInit();
			if (!string.IsNullOrEmpty(ShakeCameraAnimName) && Core.SessionManager != null)
			{
				Core.SessionManager.CameraController.PlayAnimation(ShakeCameraAnimName);
			}
			if (HideTime > 0f)
			{
				View.Hide(false);
				_hidden = true;
			}
			base.enabled = true;
		}

		private void Update()
		{
			if (!(View == null) && View.Owner != null && View.Owner.State != EntityStates.PendingDestroy && (_pauseController == null || !_pauseController.Update(View.Owner)))
			{
				_timer += Time.deltaTime;
				// For example, with lifetime 2 at 60 frames per second, the flag is set after
				// roughly 120 unpaused frames, when the timer first exceeds 2.
				if (_timer > lifetime)
				{
					base.enabled = false;
					NeedToDispose = true;
				}
				if (_hidden && HideTime > 0f && _timer > HideTime)
				{
					View.Show();
					_hidden = false;
				}
			}
		}

		public override void Reset()
		{
			base.Reset();
			_timer = 0f;
			_hidden = false;
		}

		protected override void OnDispose(bool disposed)
		{
			if (!disposed)
			{
				base.enabled = false;
				if (!string.IsNullOrEmpty(ShakeCameraAnimName) && Core.SessionManager != null)
				{
					Core.SessionManager.CameraController.StopAnimation(ShakeCameraAnimName);
				}
				if (_hidden && View != null)
				{
					View.Show();
				}
				_timer = 0f;
			}
		}
	}
}
