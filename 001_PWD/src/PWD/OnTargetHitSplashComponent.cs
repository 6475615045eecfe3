/*
 * Turns one validated hit into hits on every entity around it. Entities within Radius of the hit
 * point, or of the owner, are checked against the splash filter and an optional cone. Each one
 * that passes goes back through the owner's OnTargetHit under ShooterName, so components that
 * require that source apply the actual effect. The component also decides whether the splash
 * effect plays, and it can turn the hit into a silenced cast.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
	public class OnTargetHitSplashSettings : OnTargetHitComponentSettings
	{
		public string	ShooterName;
		public ModifierGetter Radius;
		public ModifierGetter ConeAngle;
		public EntityFilterSettings SplashFilterSettings;
		public bool		WithCenterTarget;
		public bool		InTargetPosition;

		public PlayCondition	PlaySplash;
		public bool	RaseUnderSilenceCast;

		public OnTargetHitSplashSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnTargetHitSplash(this);
		}
	}

	public class OnTargetHitSplash : OnTargetHitComponent<OnTargetHitSplashSettings>
	{
		public OnTargetHitSplash(OnTargetHitSplashSettings settings) : base(settings)
		{
			if (settings.SplashFilterSettings != null)
			{
				SplashFilter = settings.SplashFilterSettings.GetFilter();
			}
		}

		public EntityFilter SplashFilter { get; private set; }
			
		#region IShooterReceiver

		public override void OnTargetHit(Entity target, Vector3 targetPosition, string sourceName)
		{
			if (!ValidationSource(sourceName))
			{
				return;
			}

			// Always plays the splash even if the filter rejects the target; AfterFilter plays it
			// only after the area hit runs. Silence with RaseUnderSilenceCast suppresses the
			// splash in both cases.
			bool shooted = Settings.PlaySplash == PlayCondition.Always;

			if (Settings.RaseUnderSilenceCast && Owner.Modifiers.Silence)
			{
				shooted = false;
			}

			bool toHit = Filter == null;
			if (Filter != null)
			{
				// With a filter, a null or pending-destroy target leaves toHit false, so nothing
				// is splashed.
				if (target != null && target.State != EntityStates.PendingDestroy)
				{
					toHit = Filter.IsTargetForEntity(target, Owner);
				}
			}

			if (toHit)
			{
				if (Settings.RaseUnderSilenceCast && Owner.Modifiers.Silence)
				{
					Owner.UnderSilenceCast();
				}
				else
				{
					OnTargetHitAfterValidation(target, targetPosition);
					shooted |= Settings.PlaySplash == PlayCondition.AfterFilter;
				}
			}

			if (shooted)
			{
				Owner.View.PlaySplash(targetPosition);
			}
		}

		protected override void OnTargetHitAfterValidation(Entity target, Vector3 targetPosition)
		{
			IEnumerable<Entity> entities = EntityManager.Instance.GetEntitiesInRadius(Settings.InTargetPosition ? targetPosition : Owner.View.MainTransform.position, Settings.Radius.GetValue(Owner.Modifiers));

			foreach (var entity in entities)
			{ 
				// The hit target itself is skipped unless WithCenterTarget is set.
				if (Settings.WithCenterTarget || entity != target)
				{
					if (SplashFilter == null || SplashFilter.IsTargetForEntity(entity, Owner))
					{ 
						if (InArea(entity))
						{
							Owner.OnTargetHit(entity, entity.View.MainTransform.position, Settings.ShooterName);
						}
					}
				}
			}
		}
		#endregion	

		public bool InArea(Entity target)
		{ 
			if (Settings.ConeAngle != null)
			{
				return Owner.View.InShooterCone(target, Settings.ConeAngle.GetValue(Owner.Modifiers));
			}

			return true;
		}
	}
}
