/*
 * Runs one projectile fired by a source entity through the states Start, Flight, Hit and
 * PendingDestroy while its view moves toward a target position. Start records where the projectile
 * begins and what it aims at, and Update then advances it by the elapsed time. Update first lets a
 * timer move the state on when the current stage's configured duration runs out, then moves the
 * view according to the new state. Reaching the target, or sweeping through nearby entities for
 * Direction bullets, reports hits through the source's OnTargetHit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD {
	public class BulletEntitySettings {
		public string PrefabName;
		public EntityActiveModes ActiveModes;
		public float StartDuration;
		public float FlightDuration;
		public float HitDuration;
		public float Speed;
		public ModifierGetter DespawnRange;
		public EntityFilterSettings FilterSettings;
		public float Range;
		public bool Stuck;
		public MoveTypes FlyType;
		public BulletTypes BulletType;
	}
	
	public class BulletEntity {
		private Vector3 _startPosition;
		private Vector3 _curveControlPoint;
		private Vector3 _targetPosition;
		private BulletEntityState _state;

		/// <summary>
		/// Ids of entities a Direction bullet has already hit, so each one is hit at most once per
		/// bullet.
		/// </summary>
		private HashSet<long> _hitedEntities;
		private EntityFilter _filter;
		private float _nextStateTime;
		/// <summary>
		/// Set only when a Stuck bullet reaches a live target entity; it lets the Hit state keep
		/// the bullet on that target.
		/// </summary>
		private bool _canStuck;
		private float _flightTime;

		public string Name { get; private set; }

		public Entity Source { get; private set; }

		public BulletEntityView View { get; private set; }

		public BulletEntitySettings Settings { get; private set; }

		public Transform StartTransform { get; private set; }

		public Entity Target { get; private set; }

		public Transform TargetTransform { get; private set; }

		public EntityActiveModes ActiveModes {
			get { return Settings.ActiveModes; }
		}

		public EntityActiveModes CurrentActiveMode { get; set; }

		public BulletEntity(string name, Entity source, BulletEntitySettings settings, BulletEntityView view) {
			Name = name;
			Source = source;
			Settings = settings;
			View = view;

			// Only Direction bullets sweep for hits, so only they get the hit set and the filter,
			// which is null without FilterSettings.
			if (Settings.BulletType == BulletTypes.Direction) {
				_hitedEntities = new HashSet<long>();
				_filter = Settings.FilterSettings != null ? Settings.FilterSettings.GetFilter() : null;
			}
		}

		public float Timer { get; private set; }

		public BulletEntityState State {
			get { return _state; }
			set {
				if (_state != value) {
					var prevState = _state;
					_state = value;
					
					OnStateChanged(prevState);
				}
			}
		}

		/// <summary>
		/// Pauses only in Flight or Hit, and only when ActiveModes lacks a bit of a non-None
		/// CurrentActiveMode; for example, ActiveModes A with a current mode of A|B gives A, which
		/// is not A|B, so the bullet pauses.
		/// </summary>
		public bool Paused {
			get {
				return CurrentActiveMode != EntityActiveModes.None &&
				       (_state == BulletEntityState.Flight || _state == BulletEntityState.Hit) &&
				       (ActiveModes & CurrentActiveMode) != CurrentActiveMode;
			}
		}

		public void Start(Transform startTransform, Entity target, Transform targetTransform) {
			View.gameObject.SetActive(true);
			
			if (Settings.FlyType == MoveTypes.Ballistic) {
				_curveControlPoint = Source.View.GetCurveControlPoint();
			}

			StartTransform = startTransform;
			if (StartTransform != null) {
				View.Locate(StartTransform.position);
			}

			_startPosition = View.MainTransform.position;
			
			switch(Settings.BulletType) {
				case BulletTypes.Zone:
					if (targetTransform != null) {
						_targetPosition = targetTransform.position;
					}
					break;
				case BulletTypes.Target:
				case BulletTypes.Point:
					Target = target;
					TargetTransform = targetTransform;
					if (TargetTransform != null) {
						_targetPosition = TargetTransform.position;
					}
					break;
				case BulletTypes.Direction:
					var from = _startPosition;
					// The start is lifted to the target's height, so the path is level; from
					// (0,5,0) toward (3,0,4) with DespawnRange 10 gives (6,0,8).
					var to = targetTransform.position;
					from.y = to.y;
					_targetPosition = from + (to - from).normalized * Settings.DespawnRange.GetValue(Source.Modifiers);
					break;
			}
			
			
			State = BulletEntityState.Start;
		}

		public void Update(float deltaTime) {
			if (_state == BulletEntityState.PendingDestroy) {
				return;
			}
			// While paused, Timer stands still too, so stage durations do not run out during a
			// pause.
			if (!Paused) {
				Timer += deltaTime;
				UpdateStateSwitcher(deltaTime);
				
				// A state change to PendingDestroy this frame skips movement.
				if (_state == BulletEntityState.PendingDestroy) {
					return;
				}

				UpdatePosition(deltaTime);
			}
		}

		private void UpdateStateSwitcher(float deltaTime) {
			// The comparison is strict, so with StartDuration 0.2 set at Timer 1.0 the switch to
			// Flight happens on the first update after Timer passes 1.2.
			if (_nextStateTime < Timer) {
				var state = _state;
				switch (_state) {
					case BulletEntityState.Start:
						state = BulletEntityState.Flight;
						break;
					case BulletEntityState.Flight:
						state = BulletEntityState.PendingDestroy;
						break;
					case BulletEntityState.Hit:
						state = BulletEntityState.PendingDestroy;
						break;
				}

				State = state;
			}
		}

		private float CalcNextStateTime() {
			if (_state == BulletEntityState.Start) {
				// A negative duration becomes float.MaxValue, so the timer never ends that stage.
				return Settings.StartDuration < 0 ? float.MaxValue : Settings.StartDuration;
			}

			if (_state == BulletEntityState.Hit) {
				return Settings.HitDuration < 0 ? float.MaxValue : Settings.HitDuration;
			}

			if (_state == BulletEntityState.Flight) {
				return Settings.FlightDuration < 0 ? float.MaxValue : Settings.FlightDuration;
			}

			return float.MaxValue;
		}
		
		public void OnStateChanged(BulletEntityState prevState) {
			// The deadline is absolute against Timer and is set once per real state change, since
			// the State setter ignores assigning the same state.
			_nextStateTime = Timer + CalcNextStateTime();

			if (_state == BulletEntityState.Flight) {
				// Flight restarts from where the view actually is, because during Start it
				// followed StartTransform.
				_startPosition = View.MainTransform.position;
			}

			if (View != null) {
				View.SetState(_state);
			}
		}

		private void UpdatePosition(float deltaTime) {
			if (_state == BulletEntityState.Start) {
				if (StartTransform != null) {
					View.Locate(StartTransform.position);
				}

				if (Target != null) {
					if (Target.State == EntityStates.PendingDestroy) {
						Target = null;
						TargetTransform = null;
					} else if (TargetTransform != null) {
						_targetPosition = TargetTransform.position;
					}
				}
			} else if (_state == BulletEntityState.Flight) {
				if (Target != null) {
					if (Target.State == EntityStates.PendingDestroy) {
						Target = null;
						TargetTransform = null;
					} else if (TargetTransform != null) {
						// If the tracked transform jumped more than 160 units since the last
						// stored target position, tracking is dropped and the bullet finishes at
						// the old position.
						var travelDist = (TargetTransform.position - _targetPosition).magnitude;
						if (travelDist > 160f) {
							Target = null;
							TargetTransform = null;
						} else {
							_targetPosition = TargetTransform.position;
						}
					}
				}

				if (View.ReachedPosition(_targetPosition)) {
					OnReachedTarget();
				} else {
					FlyToPoint(deltaTime);

					if (Settings.BulletType == BulletTypes.Direction) {
						// Direction bullets deal their hits along the way, each frame, rather than
						// on arrival.
						HitEntitiesInRadius();
					}
				}
			} else {
				// In Hit, a stuck bullet follows a live target; once the target is gone it stays
				// where it is.
				if (_canStuck && Settings.Stuck && State == BulletEntityState.Hit) {
					if (Target != null && Target.State != EntityStates.PendingDestroy && TargetTransform != null) {
						View.MainTransform.position = TargetTransform.position;
					} else {
						Target = null;
						TargetTransform = null;
						_canStuck = false;
					}
				}
			}
		}

		protected void FlyToPoint(float deltaTime) {
			// Flight time only accumulates during flight steps; Ballistic uses it as an absolute
			// time along the curve through start, control point and target, while the other move
			// types step by deltaTime.
			_flightTime += deltaTime;
			switch (Settings.FlyType) {
				case MoveTypes.Go:
					View.GoToPoint(_targetPosition, Settings.Speed, deltaTime);
					break;
				case MoveTypes.Move:
					View.MoveToPoint(_targetPosition, Settings.Speed, deltaTime);
					break;
				case MoveTypes.MoveWithoutRotation:
					View.MoveToPointWithoutRotation(_targetPosition, Settings.Speed, deltaTime);
					break;
				case MoveTypes.Ballistic:
					View.BallisticMoveToPoint(_startPosition, _curveControlPoint, _targetPosition, Settings.Speed, _flightTime);
					break;
			}
		}
		
		private void OnReachedTarget() {
			if (Settings.BulletType == BulletTypes.Direction) {
				// A Direction bullet reports nothing on arrival, because its hits were already
				// made in flight.
				State = BulletEntityState.Hit;
			} else {
				if (Target != null && Target.State == EntityStates.PendingDestroy) {
					Target = null;
				}

				// Snapping to the exact target position avoids leaving the bullet short of it.
				View.Locate(_targetPosition);

				if (Target != null) {
					if (Source != null && Source.State != EntityStates.PendingDestroy) {
						Source.View.PlayTargetHit(Target);
						Source.OnTargetHit(Target, TargetTransform.position, Name);
					}

					if (Settings.Stuck) {
						_canStuck = true;
						View.MainTransform.position = TargetTransform.position;
					}
				} else {
					// With no live target entity, the hit is reported at the point, which is how
					// Zone bullets always end.
					if (Source != null && Source.State != EntityStates.PendingDestroy) {
						Source.View.PlayTargetHit(_targetPosition);
						Source.OnTargetHit(null, _targetPosition, Name);
					}
				}

				State = BulletEntityState.Hit;
			}
		}

		private void HitEntitiesInRadius() {
			if (Source != null && Source.State != EntityStates.PendingDestroy) {
				var entities = EntityManager.Instance
					.GetEntitiesInRadius(Source, View.MainTransform.position, Settings.Range, _filter).Where(entity => 
						!_hitedEntities.Contains(entity.Id));
				foreach (var entity in entities) {
					HitEntity(entity, entity.View.MainTransform.position);
				}
			}
		}

		private void HitEntity(Entity target, Vector3 targetPosition) {
			if (target != null) {
				// The id is recorded before the source is notified, so it is marked as hit even
				// when the source is gone.
				_hitedEntities.Add(target.Id);
					
				if (Source != null && Source.State != EntityStates.PendingDestroy) {
					Source.View.PlayTargetHit(target);
					Source.OnTargetHit(target, targetPosition, Name);
				}
			}
		}

		public void OnDestroy() {
			View = null;
			Source = null;
		}
	}
}
