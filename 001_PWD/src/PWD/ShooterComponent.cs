/*
 * Each update first advances the ammunition recharge, then checks the update condition and fog,
 * refills the shared _targets list, claims the owner's active-shooter slot by priority, aims at
 * the first target, and fires once cooldown, ammunition, fire rate and the chance roll all allow
 * it. FindTargets must run before Shoot in the same update, because Shoot walks the list that
 * FindTargets has just filled. OnStart seeds NextShootTime and the ammunition state from the
 * current Timer. The condition, fog and no-target exits and OnDestroy all go through
 * ReleaseTarget, which frees the owner's slot only if this component holds it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Shoots at the entities in range that pass the filter, once per 1 / FireRate seconds: it
	/// plays the shot, then hits each target directly or sends a bullet at it. With Ammunition it
	/// spends one shot per volley and recharges over time; with Chance a failed roll skips the
	/// volley and waits the cooldown scaled by FailChanceCooldownCoef.
	/// </summary>
	public class ShooterComponent : EntityComponent<ShooterSettings>, IShooter
	{
		/// <summary>
		/// Time when the next recharge step lands; UpdateAmmunition keeps pushing it forward while
		/// the ammunition is full.
		/// </summary>
		private float _nextRechargeTime;
		/// <summary>
		/// Reused every update: FindTargets fills it in sorted order, Shoot reads it, and index 0
		/// is the target being aimed at.
		/// </summary>
		private List<Entity> _targets = new List<Entity>();

		public ShooterComponent(ShooterSettings settings) : base(settings)
		{
			// OnUpdate and Shoot read UpdateCondition without a null check, so a default is filled
			// in here.
			if (Settings.UpdateCondition == null)
			{
				Settings.UpdateCondition = UpdateCondition.OnAliveShoot;
			}
		}

		public int Priority
		{
			get { return Settings.Priority; }
		}

		public float NextShootTime { get; private set; }

		public Transform CurrentTargetTransform { get; private set; }

		/// <summary>
		/// Shots loaded in the ammunition.
		/// </summary>
		public int ShotsCount { get; private set; }

		/// <summary>
		/// Volleys fired since start.
		/// </summary>
		public int ShootsCount { get; private set; }

		protected override void OnStart()
		{
			NextShootTime = Timer;
			if (Settings.Ammunition != null)
			{
				ShotsCount = Settings.Ammunition.ChargedOnStart ? Settings.Ammunition.ShotsCount : 0;
				_nextRechargeTime = Timer + GetRechargeTime();
			}
		}

		protected override void OnUpdate(float deltaTime)
		{
			// Recharge runs before the gates below, so shots refill even while the shooter is
			// blocked or has no target.
			UpdateAmmunition();

			if (!Settings.UpdateCondition.CanUpdate(Owner) || (!Settings.ActiveInFog && Owner.Modifiers.InFog))
			{
				ReleaseTarget();
				return;
			}

			FindTargets();
			if (_targets.Count == 0)
			{
				ReleaseTarget();
				return;
			}

			var target = _targets[0];
			CurrentTargetTransform = target.View.MainTransform;
			// Equal priority wins: with the holder at 2 and this component at 2, this one takes
			// the slot, while a holder at 3 keeps it.
			if (Owner.CurrentActiveShooter == null || Owner.CurrentActiveShooter.Priority <= Priority)
			{
				Owner.CurrentActiveShooter = this;
			}

			bool aimed = Owner.View.AimAtTarget(CurrentTargetTransform.position, Settings.BulletEntitySettings != null && Settings.BulletEntitySettings.FlyType == MoveTypes.Ballistic, deltaTime);
			// Direct aiming fires even before the view reports it is on target; other aiming types
			// wait until it is.
			if (!aimed && Settings.AimingType != AimingTypes.Direct)
			{
				return;
			}

			if (NextShootTime > Timer || (Settings.Ammunition != null && ShotsCount <= 0))
			{
				return;
			}

			float fireRate = Owner.Modifiers.FireRate;
			// Guards the division below; with a zero or negative fire rate no volley is fired at
			// all.
			if (fireRate <= 0f)
			{
				return;
			}
			float cooldown = 1f / fireRate;

			// Chance is a percent roll and 0 disables it. With 30, about three rolls in ten fire.
			// A miss spends no shot and retries after cooldown times the coefficient, e.g. fire
			// rate 2 gives 0.5 s, and with a coefficient of 0.2 the retry comes 0.1 s later.
			if (Settings.Chance > 0 && Random.Range(0f, 100f) >= Settings.Chance)
			{
				NextShootTime = Timer + cooldown * Settings.FailChanceCooldownCoef;
				return;
			}

			NextShootTime = Timer + cooldown;
			Shoot();
		}

		private void FindTargets()
		{
			_targets.Clear();
			if (EntityManager.Instance == null)
			{
				return;
			}

			IEnumerable<Entity> entities = EntityManager.Instance.GetEntitiesInRadiusWithCheckLurk(Owner, Owner.Modifiers.Range, Settings.BlindRange, Filter);
			if (Settings.ConeAngle != null)
			{
				float angle = Settings.ConeAngle.GetValue(Owner.Modifiers);
				entities = entities.Where(e => Owner.View.InShooterCone(e, angle));
			}
			if (Sorter != null)
			{
				entities = Sorter.Sort(entities);
			}

			// A zero or negative TargetsCount takes every sorted entity; 3 keeps only the first
			// three.
			int count = Settings.TargetsCount <= 0 ? int.MaxValue : Settings.TargetsCount;
			foreach (var entity in entities)
			{
				if (_targets.Count >= count)
				{
					break;
				}
				_targets.Add(entity);
			}
		}

		private void Shoot()
		{
			// Under silence the volley still plays, spends a shot and is counted, but no target is
			// hit and OnShoot is not raised.
			bool underSilence = Settings.UpdateCondition.RaiseUnderSilenceCast && Owner.Modifiers.Silence;
			Owner.View.Play(Settings.PlayType, underSilence);

			if (Settings.Ammunition != null)
			{
				ShotsCount--;
			}
			ShootsCount++;

			if (underSilence)
			{
				Owner.UnderSilenceCast();
				return;
			}

			for (int i = 0; i < _targets.Count; i++)
			{
				var target = _targets[i];
				if (Settings.BulletEntitySettings != null)
				{
					var bullet = EntityBuilder.BuildTargetBulletEntity(Settings.BulletEntitySettings, Settings.ShooterName, Owner, target, target.View.MainTransform);
					EntityManager.Instance.AddBullet(bullet);
				}
				else
				{
					Owner.View.PlayTargetHit(target);
					Owner.OnTargetHit(target, target.View.MainTransform.position, Settings.ShooterName);
				}

				// Stops as soon as a hit has put the owner into PendingDestroy; the remaining
				// targets and OnShoot are then skipped.
				if (Owner.State == EntityStates.PendingDestroy)
				{
					return;
				}
			}
			Owner.OnShoot();
		}

		private void UpdateAmmunition()
		{
			if (Settings.Ammunition == null)
			{
				return;
			}
			// While full, the timer is pushed ahead every update, so after the first shot a whole
			// Recharge interval must pass before a shot comes back.
			if (ShotsCount >= Settings.Ammunition.ShotsCount)
			{
				_nextRechargeTime = Timer + GetRechargeTime();
				return;
			}
			if (_nextRechargeTime <= Timer)
			{
				// One step per check: with 5 slots and 2 loaded, FullRecharge gives 5 and
				// otherwise 3, even if several intervals have passed.
				ShotsCount = Settings.Ammunition.FullRecharge ? Settings.Ammunition.ShotsCount : ShotsCount + 1;
				_nextRechargeTime = Timer + GetRechargeTime();
			}
		}

		private float GetRechargeTime()
		{
			// No Recharge means zero delay, so any spent shot returns on the next update.
			return Settings.Ammunition.Recharge != null ? Settings.Ammunition.Recharge.GetValue(Owner.Modifiers) : 0f;
		}

		private void ReleaseTarget()
		{
			CurrentTargetTransform = null;
			// Leaves a claim held by another shooter untouched.
			if (Owner.CurrentActiveShooter == this)
			{
				Owner.CurrentActiveShooter = null;
			}
		}

		protected override void OnDestroy()
		{
			if (Owner != null)
			{
				ReleaseTarget();
			}
		}
	}
}
