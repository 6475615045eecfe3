/*
 * Effect for a burst shooter: places the listed marker transforms evenly on a circle around a
 * container, spins the container, and shows one marker per shot that the ShooterComponent reports.
 * Markers are shown in ring order from a push index and hidden in the same ring order from a pop
 * index, so the first shown is the first hidden. The ShooterComponent is looked up on Update, and
 * Reset clears it together with counts and indices.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PWD
{
	public class BurstFireFxController : FxController
	{
		[SerializeField]
		private List<Transform> _shooters;

		[SerializeField]
		private Transform _container;

		private ShooterComponent _shooter;

		private const float RADIUS = 60f;
		private const float ROTATE_SPEED = 80f;

		private int _shotsCount;

		private int _pushIndex;
		private int _popIndex;

		protected override void OnInit()
		{
			// Markers start along local +z from the container and each turns by -360/count degrees
			// about up: 4 markers sit 90° apart at radius 60, all hidden to begin with.
			Vector3 p = _container.localPosition + new Vector3(0f, 0f, 1f);
			Vector3 dif = (p - _container.localPosition);
			float angle = 360f / _shooters.Count;

			for (int i = 0; i < _shooters.Count; i++)
			{
				Vector3 pos = Quaternion.AngleAxis(-angle * i, Vector3.up) * dif;
				Vector3 shooterPos = _container.localPosition + pos.normalized * RADIUS;

				_shooters[i].localPosition = shooterPos;
				_shooters[i].gameObject.SetActive(false);
			}
		}

		public override void Reset()
		{
			base.Reset();
			_shooter = null;
			_shotsCount = 0;

			_pushIndex = 0;
			_popIndex = 0;
		}

		protected override void OnDispose(bool disposed)
		{
			_shooter = null;
		}

		private void Update()
		{
			if (View == null || View.Owner == null || View.Owner.State == EntityStates.PendingDestroy)
			{
				return;
			}

			if (_shooter == null)
			{
				_shooter = View.Owner.GetComponent<ShooterComponent>();
			}

			if (_shooter != null)
			{
				UpdateFx();
				UpdateShooters();
			}
		}

		private void UpdateShooters()
		{
			if (_shooter != null)
			{
				int newCountShots = _shooter.ShotsCount;
				if (newCountShots > _shotsCount)
				{
					// Each new shot shows the next marker, wrapping after the last; more shots
					// than markers reach markers already shown.
					for (int i = newCountShots - _shotsCount; i > 0; i--)
					{
						_shooters[_pushIndex].gameObject.SetActive(true);

						if (_pushIndex == _shooters.Count - 1)
							_pushIndex = 0;
						else
							_pushIndex++;
					}
				}
				else
				{
					if (newCountShots < _shotsCount)
					{
						for (int i = _shotsCount - newCountShots; i > 0; i--)
						{
							_shooters[_popIndex].gameObject.SetActive(false);

							if (_popIndex == _shooters.Count - 1)
								_popIndex = 0;
							else
								_popIndex++;
						}
					}
				}
				// Kept so the next frame handles only the change.
				_shotsCount = newCountShots;
			}
		}

		private void UpdateFx()
		{
			Vector3 euler = _container.localEulerAngles;
			// Spins at 80 degrees per second whatever the frame rate.
			euler.y += ROTATE_SPEED * Time.deltaTime;
			_container.localEulerAngles = euler;
		}
	}
}
