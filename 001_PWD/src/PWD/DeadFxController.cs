/*
 * Death marker for a dead entity: a stone appears at once unless another shown stone lies within
 * 30 units, since all active markers share a static set. If the owner's StateSwitcherComponent
 * gives a death-animation duration, the Model is shown with "fall" and the view hidden after it
 * elapses; "despawn" plays just before the owner's destroy time. When the owner leaves Dead, or
 * the marker is disposed, it leaves the set and, if its stone was shown, the rest are rechecked so
 * a nearby hidden stone can appear.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
	public class DeadFxController : FxController
	{
		public GameObject Model;
		public GameObject Stone;
		public Animation Animation;

		private float _showModelTime;
		private float _timer;

		private StateSwitcherComponent _stateSwitcherComponent;


		/// <summary>
		/// Static and shared by every instance; ClearSet empties it.
		/// </summary>
		private static HashSet<DeadFxController> _activeDeadFxSet = new HashSet<DeadFxController>();
		public static void ClearSet()
		{
			_activeDeadFxSet.Clear();
		}

		public bool StoneActive { get; private set; }

		protected override void OnInit()
		{
			if (Model != null && Model.activeSelf)
			{
				Model.SetActive(false);
			}
			// -1 means there is no delayed model to show.
			_showModelTime = -1;

			if (View.Owner != null)
			{
				StateSwitcherComponent s = View.Owner.GetComponent<StateSwitcherComponent>();
				_stateSwitcherComponent = s;
				if (s != null && s.Settings.DeadAnimationDuration.HasValue)
				{
					_showModelTime = s.Settings.DeadAnimationDuration.Value;
				}
			}

			enabled = true;

			StoneActive = false;

			Stone.SetActive(false);

			UpdateShowStone();

			_activeDeadFxSet.Add(this);
		}

		public void UpdateShowStone()
		{
			if (!StoneActive)
			{
				Vector3 pos = transform.position;

				foreach (DeadFxController fx in _activeDeadFxSet)
				{
					if (fx != this && fx.StoneActive)
					{
						// 900 is 30 units squared.
						if (EntityManager.GetSqrDistance(pos, fx.transform.position) < 900f)
						{
							return;
						}
					}
				}

				StoneActive = true;
				Stone.SetActive(true);

				if (_showModelTime == -1)
				{
					Animation.Play("spawn");
				}
			}
		}

		private void Update()
		{
			if (View != null && View.Owner != null)
			{
				if (View.Owner.State != EntityStates.Dead)
				{
					// Remove returns true only the first time, so neighbours are rechecked only
					// once.
					if (_activeDeadFxSet.Remove(this))
					{
						if (StoneActive)
						{
							foreach (DeadFxController fx in _activeDeadFxSet)
							{
								fx.UpdateShowStone();
							}
						}
					}

					NeedToDispose = true;
					_stateSwitcherComponent = null;
					enabled = false;
					return;
				}

				if (View.Owner.Paused)
				{
					return;
				}

				if (_showModelTime > 0)
				{
					_timer += Time.deltaTime;
					if (_timer > _showModelTime)
					{
						if (Model != null)
						{
							Model.SetActive(true);
							Animation.Play("fall");
						}
						View.Hide(false);
						_showModelTime = -1;
					}
					// Fetched during the wait so the despawn check has it once the model is shown.
					_stateSwitcherComponent = View.Owner.GetComponent<StateSwitcherComponent>();
				}
				else
				{
					if (_stateSwitcherComponent != null && _stateSwitcherComponent.DestroyTime > 0)
					{
						float remainTime = _stateSwitcherComponent.DestroyTime - View.Owner.Timer;

						// "despawn" plays once in the last 0.3 seconds before DestroyTime,
						// measured on the owner's Timer, and clearing the reference stops repeats.
						if (remainTime > 0 && remainTime < 0.3f)
						{
							Animation.Play("despawn");
							_stateSwitcherComponent = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a pooled marker to a hidden model, a stopped animation and no set membership; it
		/// stays disabled until the next OnInit.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			if (Model != null && Model.activeSelf)
			{
				Model.SetActive(false);
			}
			_showModelTime = -1;

			_timer = 0;

			enabled = false;

			_activeDeadFxSet.Remove(this);

			Stone.transform.localPosition = Vector3.zero;

			Animation.Stop();
			_stateSwitcherComponent = null;
		}

		protected override void OnDispose(bool disposed)
		{
			_stateSwitcherComponent = null;

			if (!disposed)
			{
				if (View != null)
				{
					if (Model != null && Model.activeSelf)
					{
						// If the model was shown, the view hidden at fall time is shown again.
						View.Show();
					}
				}

				if (_activeDeadFxSet.Remove(this))
				{
					if (StoneActive)
					{
						Vector3 pos = transform.position;

						foreach (DeadFxController fx in _activeDeadFxSet)
						{
							fx.UpdateShowStone();
						}
					}
				}
			}
		}
	}
}
