/*
 * Draws a beam from this object to the owner's current shooter target. Each unpaused frame moves
 * the line renderer's two points and the onTarget marker to follow the target. The effect sets
 * NeedToDispose when lifetime runs out or when the shooter or its target is gone. The renderer
 * stays hidden from Awake until the first frame with a target, and Extend restarts the lifetime.
 */
using UnityEngine;

namespace PWD
{
	public class ShooterFxController : FxController
	{
		public LineRenderer lineRenderer;
		public Transform onTarget;
		public float lifetime;
		public bool stopShootAnimationOnDispose;
		public PauseParams PauseParams;

		private PauseController _pauseController;
		private float _timer;

		private void Awake()
		{
			if (PauseParams != null && PauseParams.CheckPause)
			{
				_pauseController = new PauseController(PauseParams.Animation, PauseParams.Particles, PauseParams.AudioSources);
			}
			if (lineRenderer != null)
			{
				lineRenderer.enabled = false;
			}
		}

		protected override void OnInit()
		{
			_timer = 0f;
			base.enabled = true;
			// Calling Update here places the beam in the same frame as init instead of one frame
			// later.
			Update();
		}

		private void Update()
		{
			if (!(View == null) && View.Owner != null && View.Owner.State != EntityStates.PendingDestroy && (_pauseController == null || !_pauseController.Update(View.Owner)))
			{
				_timer += Time.deltaTime;
				if (_timer > lifetime)
				{
					base.enabled = false;
					NeedToDispose = true;
				}
				else if (View.Owner.CurrentActiveShooter == null || View.Owner.CurrentActiveShooter.CurrentTargetTransform == null)
				{
					base.enabled = false;
					NeedToDispose = true;
				}
				else
				{
					if (lineRenderer != null)
					{
						if (!lineRenderer.enabled)
						{
							lineRenderer.enabled = true;
						}
						lineRenderer.SetPosition(0, base.transform.position);
						lineRenderer.SetPosition(1, View.Owner.CurrentActiveShooter.CurrentTargetTransform.position);
					}
					if (onTarget != null)
					{
						onTarget.position = View.Owner.CurrentActiveShooter.CurrentTargetTransform.position;
					}
				}
			}
		}

		public override void Reset()
		{
			base.Reset();
			_timer = 0f;
			if (lineRenderer != null)
			{
				lineRenderer.enabled = false;
			}
		}

		/// <summary>
		/// This also clears an earlier NeedToDispose, so a beam that was flagged but not yet
		/// disposed keeps running.
		/// </summary>
		public void Extend()
		{
			_timer = 0f;
			base.enabled = true;
			NeedToDispose = false;
		}

		protected override void OnDispose(bool disposed)
		{
			if (!disposed && View != null)
			{
				if (lineRenderer != null)
				{
					lineRenderer.enabled = false;
				}
				if (stopShootAnimationOnDispose)
				{
					View.StopAnim();
				}
			}
		}
	}
}
