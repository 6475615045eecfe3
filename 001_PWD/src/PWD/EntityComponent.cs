/*
 * Base class for components attached to an entity. The constructor reads the settings once to
 * derive ActiveAlways, the target filter, the sorter and the ability id. Start must run before the
 * timer or owner-based logic is used: it sets Owner and then calls OnStart. Update advances a
 * private timer when the settings ask for one and then calls OnUpdate. Destroy calls OnDestroy
 * before clearing Owner. The public event hooks are empty here, so subclasses override only the
 * ones they need.
 */
using UnityEngine;

namespace PWD {
	public class EntityComponent<TSettings> : IEntityComponent where TSettings : EntityComponentSettings
	{
		private float _privateTimer;

		public EntityComponent(TSettings settings){
			Settings = settings;

			// With null settings, Filter, Sorter, AbilityId and ActiveAlways keep their default
			// values.
			if (settings == null)
				return;
			
			ActiveAlways = settings.ActiveAlways;

			if (settings is IWithFilterSettings) {
				var filterSettings = (settings as IWithFilterSettings).FilterSettings;

				Filter = filterSettings?.GetFilter();
			}

			if (settings is IWithSorter) {
				var comparers = (settings as IWithSorter).SortSettings;

				// The sorter is handed this component while Owner is still unset, because Start
				// has not run yet.
				Sorter = comparers != null ? new EntitySorter(comparers, this) : null;
			}

			if (settings is IWithAbilitySettings) {
				var abilitySettings = (settings as IWithAbilitySettings).AbilitySettings;

				if (abilitySettings != null)
					this.AbilityId = Entity.GenerateAbilityId(abilitySettings);
			}
		}

		public Entity Owner {
			get;
			private set;
		}

		public EntityFilter Filter {
			get;
			private set;
		}

		public EntitySorter Sorter {
			get;
			private set;
		}

		public TSettings Settings {
			get;
			private set;
		}

		public bool ActiveAlways {
			get;
			set;
		}

		public long AbilityId {
			get;
			private set;
		}

		/// <summary>
		/// With UsePrivateTimer this returns the sum of the deltas passed to this component's
		/// Update, starting at zero. Otherwise it returns the owner's timer, which needs Owner to
		/// be set by Start.
		/// </summary>
		protected float Timer {
			get {
				if (Settings.UsePrivateTimer)
					return _privateTimer;
				else
					return Owner.Timer;
			}
		}

		public void Start(Entity owner){
			Owner = owner;
			OnStart();
		}

		protected virtual void OnStart(){
		}

		public void Update(float deltaTime){
			// The null check lets a component without settings still forward updates to OnUpdate.
			if (Settings != null && Settings.UsePrivateTimer)
				_privateTimer += deltaTime;
			OnUpdate(deltaTime);
		}

		protected virtual void OnUpdate(float deltaTime){
		}

		public virtual void OnReachedTarget()
		{}

		public virtual void OnStateChanged(EntityStates prevState){
		}

		public virtual void OnTargetHit(Entity target, Vector3 targetPosition, string sourceName){
		}

		public virtual void OnHit(float damage){
		}

		public virtual void OnSpawnTarget(Entity target){
		}

		public virtual void UnderSilenceCast(){
		}

		public virtual void OnShoot()
		{
		}

		public void Destroy(){
			// OnDestroy runs while Owner is still set, so overrides can use the owner during
			// cleanup.
			OnDestroy();

			Owner = null;
		}

		protected virtual void OnDestroy(){
		}
	}
}
