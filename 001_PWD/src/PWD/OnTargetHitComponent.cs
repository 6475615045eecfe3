/*
 * Base class for components that react to hits. OnTargetHit ignores a target that is null or
 * pending destroy, a hit whose source RequiredSource does not allow, and a target the filter
 * rejects. Hits that pass every check go to the subclass's OnTargetHitAfterValidation.
 */
using System;
using System.Linq;
using UnityEngine;

namespace PWD {
	public abstract class OnTargetHitComponent<TSettings> : EntityComponent<TSettings> where TSettings : EntityComponentSettings, IWithRequiredSource, IWithFilterSettings{

		protected abstract void OnTargetHitAfterValidation(Entity target, Vector3 targetPosition);

        public OnTargetHitComponent(TSettings settings) : base(settings)
	    {
		    
        }

		public override void OnTargetHit(Entity target, Vector3 targetPosition, string sourceName)
		{
            if (target == null || target.State == EntityStates.PendingDestroy)
                return;

			if (!ValidationSource(sourceName))
				return;

			if (Filter != null && !Filter.IsTargetForEntity(target, Owner))
				return;

            OnTargetHitAfterValidation(target, targetPosition);
		}

		/// <summary>
		/// An empty RequiredSource accepts any source. Otherwise the source name must be non-empty
		/// and appear as a substring of RequiredSource. Example: with "FogApplay", both "Fog" and
		/// "FogApplay" pass but "Bullet" does not.
		/// </summary>
		public bool ValidationSource(string sourceName)
		{
			if (!string.IsNullOrEmpty(this.Settings.RequiredSource))
			{
				return !string.IsNullOrEmpty(sourceName) && this.Settings.RequiredSource.Contains(sourceName);
			}

			return true;
		}
	}
}
