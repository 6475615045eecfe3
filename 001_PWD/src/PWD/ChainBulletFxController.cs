/*
 * Draws a chain-lightning line: renderer i runs from the previous hit body, or the shooter for i
 * of 0, to the i-th hit body, and the last enabled renderer ends at the bullet. Each time the
 * ChainBulletComponent's HitedEntities list grows, the renderer at the new count is enabled; hits
 * beyond the renderer array are not drawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
	public class ChainBulletFxController : FxController
	{
		[SerializeField]
		private LineRenderer[] _lineRenderers;

		private ChainBulletComponent _bulletComponent;

		/// <summary>
		/// Starts at -1, so the first update with an empty list counts as growth and enables
		/// renderer 0.
		/// </summary>
		private int _hitedCount = -1;

		protected override void OnInit()
		{
		}

		protected override void OnDispose(bool disposed)
		{
			_bulletComponent = null;
		}

		private void Update()
		{
			if (View == null || View.Owner == null || View.Owner.State == EntityStates.PendingDestroy)
			{
				return;
			}

			if (_bulletComponent == null)
			{
				_bulletComponent = View.Owner.GetComponent<ChainBulletComponent>();
				if (_bulletComponent != null && _bulletComponent.ShooterTransform != null)
				{
					// Set once at lookup, so the chain starts where the shooter stood at that
					// moment.
					_lineRenderers[0].SetPosition(0, _bulletComponent.ShooterTransform.position);
				}
			}

			if (_bulletComponent != null)
			{

				List<Entity> hitedEntities = _bulletComponent.HitedEntities;
				// A count going from 0 to 1 enables renderer 1, whose segment runs from the first
				// hit body to the bullet.
				if (hitedEntities.Count > _hitedCount)
				{
					_hitedCount = hitedEntities.Count;
					if (_hitedCount < _lineRenderers.Length)
					{
						_lineRenderers[_hitedCount].enabled = true;
					}
				}

				if (_hitedCount > 0)
				{
					// Runs through _hitedCount inclusive: segments below the count end on hit
					// bodies, and the segment at the count ends at the bullet.
					for (int i = 0; i <= _hitedCount; i++)
					{
						if (i < _lineRenderers.Length)
						{
							if (i > 0)
							{
								_lineRenderers[i].SetPosition(0, hitedEntities[i - 1].View.BodyTransform.position);
							}

							if (i < _hitedCount)
							{
								_lineRenderers[i].SetPosition(1, hitedEntities[i].View.BodyTransform.position);
							}
							else
							{
								_lineRenderers[i].SetPosition(1, View.MainTransform.position);
							}
						}
					}
				}
				else
				{
					_lineRenderers[0].SetPosition(1, View.MainTransform.position);
				}
			}
		}
	}
}
