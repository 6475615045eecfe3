/*
 * Unity view of a bullet: holds its transform, moves it in straight steps or along a quadratic
 * curve, tests arrival, and turns trails, renderers and particle systems on or off by
 * BulletEntityState flags. Positions are shifted by _meshOffset both when placing the transform
 * and when aiming or testing arrival. With a ReuseController the view is reusable: Dispose stops
 * it once, Reset resets it and allows disposal again, and destroying the object disposes it.
 */
using System;

using UnityEngine;

namespace PWD
{
	public class BulletEntityView : MonoBehaviour, IDisposable
	{
		[SerializeField]
		private ReuseController _reuseController;

		/// <summary>
		/// Added to every position written to the transform and to the target point when aiming or
		/// testing arrival.
		/// </summary>
		[SerializeField]
		private Vector3 _meshOffset;
		private Transform _mainTransform;

		/// <summary>
		/// Stops Dispose from stopping the reuse controller twice until Reset clears it.
		/// </summary>
		private bool _disposed;

		#region State
		[Serializable]
		public class ShowTrailOnState
		{
			public TrailRandererController Trail;
			public BulletEntityState States;
		}

		[SerializeField]
		private ShowRendererOnState[] _renderersOnStates;
		[SerializeField]
		private ShowParticleOnState[] _particlesOnStates;
		[SerializeField]
		private ShowTrailOnState[] _trailOnStates;

		[Serializable]
		public class ShowRendererOnState
		{
			public Renderer Renderer;
			public BulletEntityState States;
		}

		[Serializable]
		public class ShowParticleOnState
		{
			public ParticleSystem ParticleSystem;
			public BulletEntityState States;
		}
        #endregion

        /// <summary>
        /// Arrival radius in world units, compared squared in ReachedPosition.
        /// </summary>
        [SerializeField]
		private float _distanceProximity = 35.0f;

		public Transform MainTransform
		{
			get { return _mainTransform; }
		}

		public bool IsReusable
		{
			get { return _reuseController != null; }
		}

		private void Awake()
		{
			_mainTransform = transform;
		}

		/// <summary>
		/// An entry is on when its States mask holds every bit of state: States A|B is on for A,
		/// for B and for A|B, and off for C. Trails and particles are started or stopped only on a
		/// change, while renderers get enabled set on every call.
		/// </summary>
		public void SetState(BulletEntityState state)
		{
			if (_trailOnStates != null && _trailOnStates.Length > 0)
			{
				for (int i = 0; i < _trailOnStates.Length; i++)
				{
					if ((_trailOnStates[i].States & state) == state)
					{
						if (!_trailOnStates[i].Trail.IsPlaying)
						{
							_trailOnStates[i].Trail.Play();
						}
					}
					else
					{
						if (_trailOnStates[i].Trail.IsPlaying)
						{
							_trailOnStates[i].Trail.Stop();
						}
					}
				}
			}

			if (_renderersOnStates != null && _renderersOnStates.Length > 0)
			{
				for (int i = 0; i < _renderersOnStates.Length; i++)
				{
					_renderersOnStates[i].Renderer.enabled = (_renderersOnStates[i].States & state) == state;
				}
			}

			if (_particlesOnStates != null && _particlesOnStates.Length > 0)
			{
				for (int i = 0; i < _particlesOnStates.Length; i++)
				{
					if ((_particlesOnStates[i].States & state) == state)
					{
						if (!_particlesOnStates[i].ParticleSystem.isPlaying)
						{
							_particlesOnStates[i].ParticleSystem.Play();
						}
					}
					else
					{
						if (_particlesOnStates[i].ParticleSystem.isPlaying)
						{
							_particlesOnStates[i].ParticleSystem.Stop();
						}
					}
				}
			}
		}

		public void Locate(Vector3 position)
		{
			_mainTransform.position = position + _meshOffset;
		}

		public void LookAt(Vector3 targetPoint)
		{
			// The aim includes the mesh offset so it points where Locate would place that point.
			_mainTransform.rotation = Quaternion.LookRotation(targetPoint + _meshOffset - _mainTransform.position);
		}

		//Перемещает пулю из точки А в точку В с контрольной точкой для построения кривой

		public void BallisticMoveToPoint(Vector3 startPoint, Vector3 curveControlPoint, Vector3 targetPoint, float moveSpeed, float time, bool lookAtPoint = true)
		{
			// Places the bullet by elapsed time instead of stepping: c is the midpoint plus
			// curveControlPoint, and t is the flown distance moveSpeed*time over the straight
			// start-to-target distance, not the curve length. Distance 200, speed 100 and time 1
			// give t 0.5; once the straight distance is covered t is held at 0.9999, just short of
			// the end.

			Vector3 c = (startPoint + targetPoint) * 0.5f;
			c = c + curveControlPoint;

			float t = 0;
			QuadBez bez = new QuadBez(startPoint, targetPoint, c);

			float dist = (targetPoint - startPoint).magnitude;
			float shift = moveSpeed * time;

			if (dist > shift)
			{
				t = shift / dist;
			}
			else
			{
				t = 0.9999f;
			}

			if (t < 1)
			{
				Vector3 newPos = bez.Interp(t);

				if (lookAtPoint) LookAt(newPos);

				Locate(newPos);
			}
		}

		public void GoToPoint(Vector3 targetPoint, float moveSpeed, float deltaTime)
		{
			LookAt(targetPoint);
			_mainTransform.Translate(_mainTransform.forward * moveSpeed * deltaTime, Space.World);
		}

		/// <summary>
		/// Turns toward the point first, then steps along the new forward direction.
		/// </summary>
		public void MoveToPoint(Vector3 targetPoint, float moveSpeed, float deltaTime)
		{
			LookAt(targetPoint);

			Vector3 position = _mainTransform.position;

			Vector3 newPosition = position + _mainTransform.forward * moveSpeed * deltaTime;
			// A step that would pass the target lands on it instead: 3 units away with a step of 5
			// ends on the target.
			if ((position - newPosition).sqrMagnitude > (position - (targetPoint + _meshOffset)).sqrMagnitude)
			{
				newPosition = targetPoint + _meshOffset;
			}
			_mainTransform.position = newPosition;
		}

		public void MoveToPointWithoutRotation(Vector3 targetPoint, float moveSpeed, float deltaTime)
		{
			Vector3 position = _mainTransform.position;

			// Same step without changing rotation; at the target the normalized direction is zero,
			// so the bullet stays put.
			Vector3 newPosition = position + (targetPoint - position).normalized * moveSpeed * deltaTime;
			if ((position - newPosition).sqrMagnitude > (position - targetPoint).sqrMagnitude)
			{
				newPosition = targetPoint;
			}
			_mainTransform.position = newPosition;
		}

		/// <summary>
		/// True within _distanceProximity of the offset target; the default of 35 means a squared
		/// distance below 1225.
		/// </summary>
		public bool ReachedPosition(Vector3 targetPosition)
		{
			var dif = (targetPosition + _meshOffset - _mainTransform.position);
			var sqrDist = dif.sqrMagnitude;

			if (sqrDist < _distanceProximity * _distanceProximity)
			{
				return true;
			}

			return false;
		}

		public void Dispose()
		{
			if (!_disposed && _reuseController != null)
			{
				_reuseController.Stop();
			}
			_disposed = true;
		}

		public virtual void Reset()
		{
			if (_reuseController != null)
			{
				_reuseController.Reset();
			}

			_disposed = false;
		}

		/// <summary>
		/// Destroying the GameObject stops the reuse controller unless it was already disposed.
		/// </summary>
		private void OnDestroy()
		{
			Dispose();
		}
	}
}
