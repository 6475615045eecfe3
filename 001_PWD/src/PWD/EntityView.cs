/*
 * Presents one game entity in the scene. It places, moves and turns the model, aims a rotating
 * head and barrel at targets, and spawns and retires effect objects. SetOwner must run before the
 * per-frame work does anything: it binds the Entity, loads the effect-name set for the owner's
 * prefab name, and builds the optional animator and modifier visualizer. Each frame, Update
 * watches the owner's State and plays dead, spawn or cinematic effects when it changes, then
 * disposes effects flagged NeedToDispose, while LateUpdate eases the head parts back toward their
 * rest rotations. Effects come from Library.Instance, are tracked in _activeFxs and released in
 * Dispose, which OnDestroy also runs. Hide and Show keep a counter, so nested hides need matching
 * shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PWD.Utils;
namespace PWD
{
	public class EntityView : MonoBehaviour, IDisposable
	{
        /// <summary>
        /// In GoToPoint, a move speed at or above this value makes the view turn toward its target
        /// twice as fast.
        /// </summary>
        public const float MAX_SPEED_BOUND = 140;
	    public bool FlyTower = false;

        /// <summary>
        /// When set, Awake registers this view for batching with the Library, and Hide and Show
        /// hide or show it there as well.
        /// </summary>
        [SerializeField] private bool _skinnedMeshBatching;
        [SerializeField] private Transform _modelTransform;
		[SerializeField] private Transform _skeletonTransform;
        [SerializeField] private Transform _bodyTransform;
        [SerializeField] private Transform _shooterTransform;
        [SerializeField] private Transform _rotateY;
        [SerializeField] private Transform _rotateX;
        [SerializeField] private Transform _healthBarTransform;
        [SerializeField] private Transform _primePointTransform;
        [SerializeField] private Transform _iconsPointTransform;
        [SerializeField] private Transform _flyBuffPointTransform;
        [SerializeField] private GameObject _shadow;
        [SerializeField] private GameObject _cinematicShadow;
		[SerializeField] private Collider _collider;
		/// <summary>
		/// Added to every target position before the model is placed or compared, so logical
		/// positions and model positions differ by this vector; Spawn may add a random XZ jitter to
		/// it.
		/// </summary>
		[SerializeField] private Vector3 _meshOffset;		
		[SerializeField] public  EntityViewAnimatorParameters _animatorParams;
		[SerializeField] private TransformParameters _transformParameters;
		[SerializeField] private FxParameters _fxParameters;
		/// <summary>
		/// Renderers switched off by Hide and on by Show; null entries are skipped.
		/// </summary>
		[SerializeField] private Renderer[] _renderers;
		[SerializeField] private ParticleSystem[] _particleSystems;
		/// <summary>
		/// Optional muzzle points cycled in turn by GetNextShooterTransform; when null or empty,
		/// the single _shooterTransform is used instead.
		/// </summary>
		[SerializeField] private Transform[] _additionalShooters;
		/// <summary>
		/// Index of the additional shooter to hand out next; it wraps to 0 after the last one.
		/// </summary>
		int _shooterIndex;

        [Serializable]
        public class ModifierFxPair
        {
            public ModifierTypes ModifierType;
            public string FxName;
        }

        /// <summary>
        /// Within this class only checkModifierFxs, GroundOffset and permanentFxs are read; the
        /// effect names played at runtime come from the EntityViewFxs loaded in SetOwner.
        /// </summary>
        [Serializable]
        public class FxParameters
        {
            public bool checkModifierFxs = false;
            public Vector3 GroundOffset;

			public string onCinematicFx;

            public string[] OnSpawnFxs;
			public string[] OnDeadFxs;

            public string ShooterFx;
            public string[] OnShootFxs;

			public string[] OnCastFxs;

			public string onTargetHitFx;

			public string onDoFx;
			public string[] OnDoFxs;

            public string[] OnSplashFxs;

            public ModifierFxPair[] OverrideFx;

            /// <summary>
            /// Effects initialised with this view in Awake; they are not put in _activeFxs, so
            /// UpdateFxs and Dispose do not release them.
            /// </summary>
            public FxController[] permanentFxs;
        }


        [Serializable]
		public class TransformParameters
		{
            public float distanceProximity = 35;                                            // Дистанция до цели, с которой считается, что до неё дошли 
			public float headRotateSpeed = 15;                                                       // Скорость поворота головы (угол поворота на секунду)
            public Vector3 RotateYBase = new Vector3(-90, 0, 0);                                        // Поворот головы, начальное положение 
			public float waitForRotationAngle = 90;                                                     // Угол, до которого дожидаемся поворота (иначе происходит выстрел еще в процессе поворота)
			public float curveHeight = 200;                                                                 // высота кривой баллистического попадания
			public float moveRotationSmoothness = 4;												// плавность поворота при движении
			/// <summary>
			/// When true, Awake stores _rotateY's rest rotation and LateUpdate turns the head back
			/// to it while the owner is not aiming.
			/// </summary>
			public bool RotateYToDefault;
			/// <summary>
			/// Radius of a random XZ offset added to _meshOffset on each Spawn, so repeated spawns
			/// add up; zero or less turns it off.
			/// </summary>
			public float randomOffsetMagnitude;
			public Transform slopeTransform;																	// Трансформ поворачиваемый при движении вверх\вниз
			/// <summary>
			/// Percentage of the measured pitch applied to slopeTransform in GoToPoint; zero turns
			/// the tilt off.
			/// </summary>
			public float slopePercent = 40;
		}



        /// <summary>
        /// Cached in Awake; any method that moves or measures the view needs Awake to have run
        /// first.
        /// </summary>
        private Transform _mainTransform;
        /// <summary>
        /// Rest rotations captured in Awake that LateUpdate and AimAtTarget return to;
        /// _rotateYDefault is captured only when RotateYToDefault is set.
        /// </summary>
        private Quaternion _rotateXDefault, _rotateYDefault;
        /// <summary>
        /// The muzzle effect now playing, kept so that repeated shots with the same effect extend
        /// it instead of creating another.
        /// </summary>
        private ShooterFxController _currentShooterFx;

        public Entity Owner { get; private set; }

        public Vector3 MeshOffset { get { return _meshOffset; } set { _meshOffset = value; } }
        public Vector3 GroundOffset { get { return _fxParameters.GroundOffset; } }
        public Transform PrimePoint { get { return _primePointTransform; } }
        public Transform HealthPoint { get { return _healthBarTransform; } }
		public Transform MainTransform { get { return _mainTransform; } }
		public Transform ModelTransform { get { return _modelTransform; } }
        public Transform BodyTransform { get { return _bodyTransform; } }
        public GameObject CinematicShadow { get { return _cinematicShadow; } }
        public Animation Animation { get { return _animatorParams == null ? null : _animatorParams.animation; } }
        public Collider BodyCollider { get { return _collider; } }
        public bool SkinnedMeshBatching { get { return _skinnedMeshBatching; } }

        /// <summary>
        /// Returns the current additional shooter and then advances the index, wrapping to 0; with
        /// three shooters, successive calls give 0, 1, 2, 0. Without additional shooters it returns
        /// _shooterTransform and changes nothing.
        /// </summary>
        public Transform GetNextShooterTransform()
        {
            if (_additionalShooters != null && _additionalShooters.Length > 0)
            {
                var res = _additionalShooters[_shooterIndex];
                if (_shooterIndex == _additionalShooters.Length - 1)
                    _shooterIndex = 0;
                else
                    _shooterIndex++;
                return res;
            }
            return _shooterTransform;
        }

        /// <summary>
        /// Makes the same choice without advancing the index, so it returns what the next
        /// GetNextShooterTransform call will hand out.
        /// </summary>
        public Transform GetCurrentShooter()
        {
            if (_additionalShooters != null && _additionalShooters.Length > 0)
                return _additionalShooters[_shooterIndex];
            return _shooterTransform;
        }
		
		public Renderer[] Renderers { get { return _renderers; } }
		
		/// <summary>
		/// Compares squared distances to avoid a square root: with distanceProximity 35 the
		/// threshold is 1225, so a model 30 units from targetPosition plus offset counts as
		/// arrived, and one 36 units away does not.
		/// </summary>
		public bool ReachedPosition(Vector3 targetPosition)
		{
			var tp = targetPosition + _meshOffset;
			var dir = tp - _mainTransform.position;
			var len = dir.sqrMagnitude;
			if (len < _transformParameters.distanceProximity * _transformParameters.distanceProximity) return true;
			return false;
		}
		
		/// <summary>
		/// Unknown names fall through to null; Shooter gives the base shooter, never one of the
		/// additional ones.
		/// </summary>
		public Transform GetTransform(ViewTransforms name)
		{
			switch (name)
            {
                case ViewTransforms.Main:
                    return MainTransform;
                case ViewTransforms.Model:
                    return ModelTransform;
                case ViewTransforms.Body:
                    return BodyTransform;
                case ViewTransforms.Shooter:
                    return _shooterTransform;
                case ViewTransforms.Health:
                    return _healthBarTransform;
                case ViewTransforms.Icons:
                    return _iconsPointTransform;
                case ViewTransforms.Prime:
                    return _primePointTransform;
                case ViewTransforms.FlyBuff:
                    return _flyBuffPointTransform;
                default:
					return null;
			}
		}

		/// <summary>
		/// Reading MainTransform.position back afterwards gives the logical position plus
		/// _meshOffset, not the position passed in.
		/// </summary>
		public void Locate(Vector3 position)
		{
			_mainTransform.position = position + _meshOffset;
		}

		#region Unity

		/// <summary>
		/// Rest rotations must be captured here, before any aiming changes them.
		/// </summary>
		private void Awake()
		{
			_mainTransform = this.transform;
			
			if (_cinematicShadow != null) _cinematicShadow.SetActive(false);
			
			if (_transformParameters.RotateYToDefault && _rotateY != null) _rotateYDefault = _rotateY.localRotation;

            if (_rotateX != null) _rotateXDefault = _rotateX.localRotation;

            if(_fxParameters != null && _fxParameters.permanentFxs != null)
            {
                foreach (var fx in _fxParameters.permanentFxs)
				    fx.Init(this);
            }
			
			if (SkinnedMeshBatching && Library.Instance != null) Library.Instance.TryAddToBatching(this);
        }

	    /// <summary>
	    /// The parameter viewer is added only when running inside the Unity editor, and only once
	    /// per view.
	    /// </summary>
	    private void Start()
	    {
            if (Application.isEditor && _paramsViewer == null) _paramsViewer = this.gameObject.AddComponent<EntityParamsViewer>();
	    }

        /// <summary>
        /// Also clears IsDisposed, so a view can be bound again after Dispose. The animator exists
        /// only when the serialized params carry an Animation, and the visualizer only when
        /// checkModifierFxs is set, so the methods below check both for null.
        /// </summary>
        public void SetOwner(Entity owner)
		{
			Owner = owner;
			IsDisposed = false;

            // owner and its Settings must not be null; the effect set is looked up by the prefab
            // name.
            _entityViewFxs = SettingsStorage.GetEntityViewFxs(owner.Settings.PrefabName);
			if (_animatorParams != null && _animatorParams.animation != null) _animator = new EntityViewAnimator(owner, _animatorParams);
			else _animator = null;

			if (_fxParameters.checkModifierFxs)
			    _modifiersVisualizer = new EntityViewModifiersVisualizer(this, _entityViewFxs);
		}
		
		/// <summary>
		/// Scales RangeFX's X and Y by the ratio of the owner's current range to the last applied
		/// range, then stores the new range; a range going from 75 to 150 doubles the scale. A
		/// stored range of zero skips the rescale, which also avoids dividing by zero.
		/// </summary>
		public void UpdateRangeFx()
		{
			if (RangeFX == null || _range == Owner.Modifiers.Range || _range == 0) return;
			
			float size_mult = Owner.Modifiers.Range / _range;
			var sc = RangeFX.localScale;
			sc.x *= size_mult;
			sc.y *= size_mult;
			RangeFX.localScale = sc;
			
			_range = Owner.Modifiers.Range;
		}

		/// <summary>
		/// Activates the object if needed, applies the optional random offset, places the model,
		/// and resets the stored range to 75 so that UpdateRangeFx rescales RangeFX from that base;
		/// Owner must already be set when RangeFX is assigned.
		/// </summary>
		public void Spawn(Vector3 startPosition)
		{
			if (!_mainTransform.gameObject.activeSelf) _mainTransform.gameObject.SetActive(true);
			
			if (_transformParameters.randomOffsetMagnitude > 0)
			{
				var offset = UnityEngine.Random.insideUnitCircle * _transformParameters.randomOffsetMagnitude;
				_meshOffset.x += offset.x;
				_meshOffset.z += offset.y;
			}

			Locate(startPosition);
			
			_range = 75f;
			UpdateRangeFx();
		}
		
		/// <summary>
		/// This and the next three calls forward to the modifier visualizer and do nothing when
		/// SetOwner did not create one.
		/// </summary>
		public void AddFxColor(FxColor color)
		{
			if (_modifiersVisualizer == null) return;
			_modifiersVisualizer.AddFxColor(color);
		}
		
		public void RemoveFxColor(FxColor color)
		{
			if (_modifiersVisualizer == null) return;
			_modifiersVisualizer.RemoveFxColor(color);
		}

		public void SetShader(Shader shader)
		{
			if (_modifiersVisualizer == null) return;
			_modifiersVisualizer.SetShader(shader);
		}
		
		public void RestoreShaderAndColor(bool needRestoreShader = true)
		{
			if (_modifiersVisualizer == null) return;
			_modifiersVisualizer.RestoreShaderAndColor(needRestoreShader);
		}

		/// <summary>
		/// Проверяет, доступна ли анимация cinematic и есть ли эффекты для воспроизведения вместе с ней
		/// </summary>
		public bool CanPlayCinematic()
		{
			return _animator != null && _animator.ContainsAnimation("cinematic") && _entityViewFxs.OnCinematicFxs != null;
		}

		/// <summary>
		/// onlyAnimation suppresses effects only; Do, Spawn and Dead play no animation here, so
		/// with onlyAnimation set they do nothing. Dead plays every non-empty OnDeadFxs entry, plus
		/// ResurectableDeadFx unless the owner's FastDead modifier is set.
		/// </summary>
		public void Play(PlayTypes playType, bool onlyAnimation = false)
		{			
			switch (playType)
			{
                case PlayTypes.PlayShoot:
                    PlayShoot(onlyAnimation);
                    break;
                case PlayTypes.PlayAltShoot:
                    PlayAltShoot(onlyAnimation);
                    break;
				case PlayTypes.PlayCast:
					PlayCast(onlyAnimation);
					break;
				case PlayTypes.PlayDo:
                    if(!onlyAnimation)
						PlayOnDoFx();
					break;
				case PlayTypes.PlaySpawn:
                    if(!onlyAnimation)
					    PlaySpawn();
					break;
                case PlayTypes.PlayDead:
                    if(!onlyAnimation && _entityViewFxs != null)
                    {
                        if(_entityViewFxs.OnDeadFxs != null && _entityViewFxs.OnDeadFxs.Length > 0)
                        {
                            for (int i = 0; i < _entityViewFxs.OnDeadFxs.Length; i++)
                            {
                                if(!string.IsNullOrEmpty(_entityViewFxs.OnDeadFxs[i]))
                                    PlayFx(_entityViewFxs.OnDeadFxs[i]);
                            }
                        }
                        if(!Owner.Modifiers.FastDead && !string.IsNullOrEmpty(_entityViewFxs.ResurectableDeadFx))
                            PlayFx(_entityViewFxs.ResurectableDeadFx);
                    }
			        break;
			}
		}

		/// <summary>
		/// Null or empty names are skipped; _entityViewFxs must already be loaded by SetOwner.
		/// </summary>
		public void PlaySpawn()
		{
            if (_entityViewFxs.OnSpawnFxs != null && _entityViewFxs.OnSpawnFxs.Length > 0)
            {
                for (int i = 0; i < _entityViewFxs.OnSpawnFxs.Length; i++)
                {
                    if(!string.IsNullOrEmpty(_entityViewFxs.OnSpawnFxs[i]))
                        PlayFx(_entityViewFxs.OnSpawnFxs[i]);
                }
            }
		}

		/// <summary>
		/// The Cast animator state is played even when onlyAnimation is set; only the effects are
		/// skipped.
		/// </summary>
		public void PlayCast(bool onlyAnimation = false)
		{
			if(!onlyAnimation && _entityViewFxs.OnCastFxs != null && _entityViewFxs.OnCastFxs.Length > 0)
			{
                for (int i = 0; i < _entityViewFxs.OnCastFxs.Length; i++)
                {
                    if(!string.IsNullOrEmpty(_entityViewFxs.OnCastFxs[i]))
                        PlayFx(_entityViewFxs.OnCastFxs[i]);
                }
			}
			if(_animator != null) _animator.PlayAnimatorState(EntityViewAnimatorStates.Cast, false);
		}

        /// <summary>
        /// Shares PlayShootFxs with PlayAltShoot; both use the same Shoot animator state and differ
        /// only in the effect names passed.
        /// </summary>
        public void PlayShoot(bool onlyAnimation = false)
		{
            if (!onlyAnimation)
                PlayShootFxs(_entityViewFxs.ShooterFx, _entityViewFxs.OnShootFxs);

			if(_animator != null) _animator.PlayAnimatorState(EntityViewAnimatorStates.Shoot, false);
		}

        /// <summary>
        /// Keeps at most one muzzle effect alive. A playing effect with the same name is extended;
        /// one with a different name is flagged for disposal and a new one is created. Shooting a,
        /// a, b gives one "a" extended once, then flagged, then a new "b". This relies on PlayFx
        /// naming each effect after its key. If the created effect is not a ShooterFxController,
        /// the cast leaves null and the next shot creates another.
        /// </summary>
        private void PlayShootFxs(string shooterFx, string[] onShootFxs)
        {
            if (!string.IsNullOrEmpty(shooterFx))
            {
                if (_currentShooterFx != null)
			    {
                    if (_currentShooterFx.name == shooterFx)
                        _currentShooterFx.Extend();
                    else
                    {
                        _currentShooterFx.NeedToDispose = true;
                        _currentShooterFx = null;
                    }
			    }
                
                if(_currentShooterFx == null)
                    _currentShooterFx = PlayFx(shooterFx) as ShooterFxController;
            }

            // Per-shot effects play on every call, whatever happened to the muzzle effect.
            if (onShootFxs != null && onShootFxs.Length > 0)
            {
                for (int i = 0; i < onShootFxs.Length; i++)
                {
                    if(!string.IsNullOrEmpty(onShootFxs[i]))
                        PlayFx(onShootFxs[i]);
                }
            }
        }

        public void PlayAltShoot(bool onlyAnimation = false)
		{
            if (!onlyAnimation)
                PlayShootFxs(_entityViewFxs.AltShooterFx, _entityViewFxs.OnAltShootFxs);

			if(_animator != null) _animator.PlayAnimatorState(EntityViewAnimatorStates.Shoot, false);
		}

		public void StopAnim()
		{
			if(_animator != null) _animator.StopCurrentAnim();
		}
		
		/// <summary>
		/// Reads this view's hit-effect names but plays them through the given view's PlayFx, so
		/// the target owns them in its own _activeFxs and attaches them unless a position is given.
		/// </summary>
		void PlayTargetHit(EntityView view, Vector3? position = null)
		{
            if (_entityViewFxs.OnTargetHitFxs != null && _entityViewFxs.OnTargetHitFxs.Length > 0)
            {
                for (int i = 0; i < _entityViewFxs.OnTargetHitFxs.Length; i++)
                {
                    if(!string.IsNullOrEmpty(_entityViewFxs.OnTargetHitFxs[i]))
                        view.PlayFx(_entityViewFxs.OnTargetHitFxs[i], position);
                }
            }
        }

		/// <summary>
		/// target.View must not be null.
		/// </summary>
		public void PlayTargetHit(Entity target)
		{
            PlayTargetHit(target.View);
		}

        /// <summary>
        /// Plays the hit effects on this view, placed at a world position.
        /// </summary>
        public void PlayTargetHit(Vector3 position)
        {
            PlayTargetHit(this, position);
        }

        /// <summary>
        /// Splash effects are placed at the given world position and owned by this view.
        /// </summary>
        public void PlaySplash(Vector3 position)
		{
			if(_entityViewFxs.OnSplashFxs != null && _entityViewFxs.OnSplashFxs.Length > 0)
			{
                for (int i = 0; i < _entityViewFxs.OnSplashFxs.Length; i++)
                {
                    if(!string.IsNullOrEmpty(_entityViewFxs.OnSplashFxs[i]))
                        PlayFx(_entityViewFxs.OnSplashFxs[i], position);
                }
			}
		}
		
		/// <summary>
		/// Plays a fixed effect key rather than one from the prefab's effect set.
		/// </summary>
		public void PlayHeal()
		{
			PlayFx("heal_fx");
		}

		public void PlayOnDoFx()
		{
			if(_entityViewFxs.OnDoFxs != null && _entityViewFxs.OnDoFxs.Length > 0)
			{
                for (int i = 0; i < _entityViewFxs.OnDoFxs.Length; i++)
                {
                    if(!string.IsNullOrEmpty(_entityViewFxs.OnDoFxs[i]))
                        PlayFx(_entityViewFxs.OnDoFxs[i]);
                }
			}
		}

		/// <summary>
		/// Does nothing until SetOwner has run, and nothing once the owner reaches PendingDestroy;
		/// effect bookkeeping runs before the range rescale and the animator update.
		/// </summary>
		private void Update()
		{			
			if (Owner == null || Owner.State == EntityStates.PendingDestroy) return;

			UpdateFxs();
			UpdateRangeFx();
			
			if (_animator != null) _animator.Update();
		}

		/// <summary>
		/// Also stops while the owner is paused. Barrel pitch returns to rest at 100 degrees per
		/// second only when the owner is not aiming and the animator is idle or absent; once pitch
		/// is at rest, _prevXAngle is zeroed so the next aim starts level. Head yaw returns at 200
		/// degrees per second when RotateYToDefault is set and the owner is not aiming.
		/// </summary>
		private void LateUpdate()
		{
			if (Owner == null || Owner.State == EntityStates.PendingDestroy || Owner.Paused) return;

			if (_rotateX != null && _rotateX.localRotation != _rotateXDefault)
			{
				if (!Owner.Modifiers.Aiming && 
					(_animator == null || _animator.CurrentAnimatorState == EntityViewAnimatorStates.Idle))
					_rotateX.localRotation = Quaternion.RotateTowards(_rotateX.localRotation, _rotateXDefault, 100 * Time.deltaTime);
			}
			else _prevXAngle = 0;
			
			if (_transformParameters.RotateYToDefault && _rotateY != null && _rotateY.localRotation != _rotateYDefault && !Owner.Modifiers.Aiming)
			{
				_rotateY.localRotation = Quaternion.RotateTowards(_rotateY.localRotation, _rotateYDefault, 200 * Time.deltaTime);	
			}
		}

        private EntityViewFxs _entityViewFxs;
        private EntityViewAnimator _animator;
	    private EntityParamsViewer _paramsViewer;
        private EntityViewModifiersVisualizer _modifiersVisualizer;
        /// <summary>
        /// Last pitch applied by AimAtTarget, smoothed from frame to frame.
        /// </summary>
        private float _prevXAngle;
        /// <summary>
        /// Range that RangeFX's current scale matches; 0 turns the rescale off.
        /// </summary>
        private float _range;
        /// <summary>
        /// Skeleton pose saved when a cinematic effect starts and restored when the state leaves
        /// Cinematic.
        /// </summary>
        private Vector3 _skeletonTransformLocalPosition;
        private Quaternion _skeletonTransformLocalRotation;
		public Transform RangeFX;
		/// <summary>
		/// Last owner state seen by UpdateFxs, so each state's effects fire once per change;
		/// Dispose resets it to None.
		/// </summary>
		EntityStates _currentState = EntityStates.None;
        private CinematicFxController _currentCinematicFx;

		/// <summary>
		/// Effects created by PlayFx. Slots are cleared in place with ClearAt and refilled with
		/// SetOnEmpty, so null entries can appear and every loop checks for them.
		/// </summary>
		private FragmentedList<FxController> _activeFxs = new FragmentedList<FxController>();
		/// <summary>
		/// On a state change, Dead plays the death effects, Spawn the spawn effects, and Cinematic
		/// plays each cinematic effect, keeping the first that is a CinematicFxController for later
		/// retirement. Leaving Cinematic for another state flags that effect for disposal and
		/// restores the skeleton pose. Every frame, each effect flagged NeedToDispose is then
		/// disposed, removed from the visualizer by key, returned to the Library and cleared from
		/// its slot.
		/// </summary>
		private void UpdateFxs()
		{
			if (_currentState != Owner.State)
			{
				_currentState = Owner.State;
                switch (_currentState)
				{
					case EntityStates.Dead:
                        Play(PlayTypes.PlayDead);
						break;
					case EntityStates.Spawn:
						PlaySpawn();
						break;
                    case EntityStates.Cinematic:
                        _currentCinematicFx = null;
                        if(_entityViewFxs.OnCinematicFxs != null && _entityViewFxs.OnCinematicFxs.Length > 0)
						{
                            for (int i = 0; i < _entityViewFxs.OnCinematicFxs.Length; i++)
                            {
                                if(_currentCinematicFx == null)
                                {
                                    if (_skeletonTransform != null)
                                    {
                                        _skeletonTransformLocalPosition = _skeletonTransform.localPosition;
                                        _skeletonTransformLocalRotation = _skeletonTransform.localRotation;
                                    }
                                    // The skeleton pose is saved just before each candidate plays,
                                    // until one proves to be a CinematicFxController.
                                    _currentCinematicFx = PlayFx(_entityViewFxs.OnCinematicFxs[i]) as CinematicFxController;
                                }
                                else
                                    PlayFx(_entityViewFxs.OnCinematicFxs[i]);
                            }
						}
                        break;
				}

                // Runs only inside a state change, so the restore happens in the same frame the
                // state leaves Cinematic.
                if (_currentCinematicFx != null && _currentState != EntityStates.Cinematic)
                {
                    _currentCinematicFx.NeedToDispose = true;
                    _currentCinematicFx = null;
                    if (_skeletonTransform != null)
                    {
                        _skeletonTransform.localPosition = _skeletonTransformLocalPosition;
                        _skeletonTransform.localRotation = _skeletonTransformLocalRotation;
                    }
                }
			}

			if (_modifiersVisualizer != null)
			    _modifiersVisualizer.Update();

			for (int i = 0; i < _activeFxs.Count; ++i)
			{
				var fx = _activeFxs[i];
				if (fx == null || !fx.NeedToDispose) continue;
				
                if (_modifiersVisualizer != null && !string.IsNullOrEmpty(fx.Key))
					_modifiersVisualizer.Remove(fx.Key);
				
				fx.Dispose();
			    // Dropping the reference makes the next shot create a fresh muzzle effect instead
			    // of extending a disposed one.
			    if (_currentShooterFx == fx) _currentShooterFx = null;
				Library.Instance.RemoveFx(fx);
				// Clearing the slot instead of removing it keeps indices stable while this loop
				// runs.
				_activeFxs.ClearAt(i);
			}
        }

        /// <summary>
        /// Gets an effect from Library.Instance by key, names it after that key, attaches it to
        /// this view or places it at the given world position, activates it and stores it in a free
        /// slot. Returns null when the library gives none, and callers then carry on without it.
        /// </summary>
        public FxController PlayFx(string fxName, Vector3? position = null)
        {
            var fx = Library.Instance.CreateFx(fxName);

			if (fx != null)
			{
			    fx.name = fxName;
				if(!position.HasValue)
					fx.Init(this);
				else
					fx.InitOnPosition(this, position.Value);

				if (!fx.gameObject.activeSelf) fx.gameObject.SetActive(true);
            
				_activeFxs.SetOnEmpty(fx);
			}
            return fx;
        }
		
		/// <summary>
		/// Places the view on a quadratic Bezier from startPoint to targetPoint, whose control
		/// point is their midpoint raised by curveControlPoint. The curve parameter is distance
		/// covered over straight-line distance: speed 100 for 0.5 s over a 200-unit span gives t =
		/// 0.25. Once the covered distance reaches the span, t is held at 0.9999, so the view
		/// settles just short of the end.
		/// </summary>
		public void BallisticMoveToPoint(Vector3 startPoint, Vector3 curveControlPoint, Vector3 targetPoint, float moveSpeed, float time, bool lookAtPoint = true)
		{
			var controlPoint = (startPoint + targetPoint) * 0.5f;
			controlPoint += curveControlPoint;
			
			var t = 0f;
			var bezier = new QuadBez(startPoint, targetPoint, controlPoint);

			var len = (targetPoint - startPoint).magnitude;

			var max_len = moveSpeed * time;
			if (len > max_len)
				t = max_len/len;
			else
				t = 0.9999f;

			if (t < 1)			
			{
				var newPos = bezier.Interp(t);
			    if (lookAtPoint) LookAt(newPos);
                Locate(newPos);
			}
		}

		/// <summary>
		/// Faces the target, steps forward by moveSpeed times deltaTime, and snaps onto targetPoint
		/// plus offset when the step would overshoot; 3 units away at speed 10 and deltaTime 0.5,
		/// it lands on the target instead of 2 units past it.
		/// </summary>
		public void MoveToPoint(Vector3 targetPoint, float moveSpeed, float deltaTime)
		{		
			LookAt(targetPoint);
			
			var pos = _mainTransform.position;

			var newPos = pos + _mainTransform.forward * moveSpeed * deltaTime;
			
			if ((pos - newPos).sqrMagnitude > (pos - (targetPoint + _meshOffset)).sqrMagnitude) newPos = targetPoint + _meshOffset;

			_mainTransform.position = newPos;
		}

        /// <summary>
        /// Keeps the rotation and moves along the normalised direction, snapping on overshoot;
        /// unlike MoveToPoint it ignores _meshOffset, so targetPoint is compared with the model
        /// position directly.
        /// </summary>
        public void MoveToPointWithoutRotation(Vector3 targetPoint, float moveSpeed, float deltaTime)
        {
            var pos = _mainTransform.position;

            var targetDir = (targetPoint - pos).normalized;
            var newPos = pos + targetDir * moveSpeed * deltaTime;
			
            if ((pos - newPos).sqrMagnitude > (pos - targetPoint).sqrMagnitude) newPos = targetPoint;

            _mainTransform.position = newPos;
        }

        public void LookAt(Vector3 targetPoint)
        {
            _mainTransform.rotation = Quaternion.LookRotation(targetPoint + _meshOffset - _mainTransform.position);
        }

        /// <summary>
        /// Turns gradually with a lerp factor of moveRotationSmoothness times deltaTime, doubled at
        /// speeds of MAX_SPEED_BOUND or more; smoothness 4 at deltaTime 0.02 gives 0.08, or 0.16
        /// when fast. It moves along the current facing without snapping, so it can pass the
        /// target.
        /// </summary>
        public void GoToPoint(Vector3 targetPoint, float moveSpeed, float deltaTime)
        {		
			var dir = (targetPoint + _meshOffset) - _mainTransform.position;
			if (dir != Vector3.zero)
			{
				var targetRot = Quaternion.LookRotation(dir);
				
				if (moveSpeed >= MAX_SPEED_BOUND)
				{
					float smoothness = Mathf.Min(_transformParameters.moveRotationSmoothness *2 * deltaTime, _transformParameters.moveRotationSmoothness*2);
					_mainTransform.rotation = Quaternion.Lerp(_mainTransform.rotation, targetRot, smoothness);
				}
				else
				{
					float smoothness = Mathf.Min(_transformParameters.moveRotationSmoothness * deltaTime, _transformParameters.moveRotationSmoothness);
					_mainTransform.rotation = Quaternion.Lerp(_mainTransform.rotation, targetRot, smoothness);
				}
			}
			
			// Takes the x Euler angle of the rotation from the current facing to world forward,
			// folds it into 0 to 180, signs it by the rotation's x component and scales it by
			// slopePercent; 10 degrees at 40 percent tilts slopeTransform by 4 degrees.
			if (_transformParameters.slopeTransform != null && _transformParameters.slopePercent != 0)
			{
				var q = Quaternion.FromToRotation(_mainTransform.forward, Vector3.forward);
				float a = q.eulerAngles.x > 180 ? 360 - q.eulerAngles.x : q.eulerAngles.x;
				float s = q.x > 0 ? 1 : -1;
				_transformParameters.slopeTransform.localEulerAngles = new Vector3(s*a*_transformParameters.slopePercent*0.01f, 0, 0);
			}
			
			_mainTransform.Translate(_mainTransform.forward * moveSpeed * deltaTime, Space.World);
        }
		
		/// <summary>
		/// Last point aimed at by AimAtTarget; for ballistic shots it is the curve control point.
		/// InShooterCone uses it as the facing direction, and the gizmos draw it.
		/// </summary>
		public Vector3? LastTargetPoint { get; private set; }
        /// <summary>
        /// Yaws the head toward the target on the horizontal plane, adding RotateYBase, and returns
        /// whether the yaw difference measured before this frame's turn is under
        /// waitForRotationAngle. Beyond 90 degrees the head turns a fixed headRotateSpeed degrees
        /// per call; otherwise it slerps by headRotateSpeed times deltaTime. With no _rotateY it
        /// returns true without turning.
        /// </summary>
        public bool AimAtTarget(Vector3 targetPoint, bool ballistic, float deltaTime)
		{
			var res = true;
			var headRotationSpeed = deltaTime * _transformParameters.headRotateSpeed;
			float angle = 0;
            // Поворот головы
            if (_rotateY != null)
			{
				var dir = targetPoint - _rotateY.position;
                dir.y = 0;
				var lookAt = Quaternion.LookRotation(dir, _rotateY.up);
				lookAt = Quaternion.Euler(_transformParameters.RotateYBase.x, _transformParameters.RotateYBase.y + lookAt.eulerAngles.y, _transformParameters.RotateYBase.z);

                angle = Mathf.Abs(Mathf.DeltaAngle(_rotateY.rotation.eulerAngles.y, lookAt.eulerAngles.y));
				res = angle < _transformParameters.waitForRotationAngle;
                if (angle > 90) _rotateY.rotation = Quaternion.RotateTowards(_rotateY.rotation, lookAt, _transformParameters.headRotateSpeed);
				else _rotateY.rotation = Quaternion.Slerp(_rotateY.rotation, lookAt, headRotationSpeed);

				if (_rotateX != null)
				{
					// Ballistic shots aim the barrel at the midpoint of muzzle and target raised
					// by GetCurveControlPoint; _shooterTransform must be set whenever _rotateX is.
					if (ballistic)
					{
						var controlPoint = (_shooterTransform.position + targetPoint) * 0.5f;
						controlPoint += GetCurveControlPoint();
						targetPoint = controlPoint;
					}

					// Pitch changes only once yaw is within 45 degrees. The angle is taken in the
					// parent's space and approached at 25 degrees per second from the previous
					// value; if the barrel then faces away from the head (negative dot product),
					// it resets to rest.
					if (angle < 45)
					{
						Vector3 rel = _rotateX.parent.InverseTransformDirection(targetPoint - _shooterTransform.position);
						float xAngle = -Mathf.Atan2(rel.z, -rel.y) * Mathf.Rad2Deg;
						float newXAngle = Mathf.MoveTowardsAngle(_prevXAngle, xAngle, deltaTime * 25);
						_prevXAngle = newXAngle;

						var rot = Quaternion.AngleAxis(newXAngle, new Vector3(1, 0, 0));
						_rotateX.localRotation = _rotateXDefault * rot;

						var dotProduct = Vector3.Dot(_rotateX.forward, _rotateY.forward);
						if (dotProduct < 0)
						{
							_prevXAngle = 0;
							_rotateX.localRotation = _rotateXDefault;
						}
					}
				}
			}
			
			// Записать последнее направление в сторону которого выстрелил юнит для проверки конуса
			LastTargetPoint = targetPoint;

			return res;
		}

        /// <summary>
        /// Straight up by the muzzle's absolute height plus curveHeight; a muzzle at y 20 with
        /// curveHeight 200 gives (0, 220, 0), which callers add to the chord midpoint.
        /// </summary>
        public Vector3 GetCurveControlPoint()
        {
            return new Vector3(0, Mathf.Abs(_shooterTransform.position.y) + _transformParameters.curveHeight, 0);
        }

		/// <summary>
		/// Tests yaw only and rotates nothing; unlike AimAtTarget, the direction keeps its vertical
		/// part. Returns true when there is no head.
		/// </summary>
		public bool IsAimedAtTarget(Vector3 targetPoint)
        {
            if (_rotateY != null)
            {
				// Поворот головы
				var dir = targetPoint - _rotateY.position;
                var lookAt = Quaternion.LookRotation(dir, _rotateY.up);
				lookAt = Quaternion.Euler(-90, lookAt.eulerAngles.y , 0);

                var angle = Mathf.Abs(Mathf.DeltaAngle(_rotateY.rotation.eulerAngles.y, lookAt.eulerAngles.y));
                if (angle < _transformParameters.waitForRotationAngle)
					return true;
				return false;
            }
            return true;
        }
		
		/// <summary>
		/// True when the target lies within half the given angle of the facing, measured flat on
		/// the XZ plane; angle 60 accepts targets up to 30 degrees to either side, and 360 or more
		/// accepts all. The facing is the direction to LastTargetPoint once one exists, otherwise
		/// the transform's forward.
		/// </summary>
		public bool InShooterCone(Entity target, float angle)
		{
			if (angle < 360)
			{
				Vector3 directionToTarget;
				Vector3 forward;
				if (LastTargetPoint.HasValue)
				{
					directionToTarget = target.View.MainTransform.position - this.MainTransform.position;
					forward = LastTargetPoint.Value - this.MainTransform.position;
				}
				else
				{
					directionToTarget = (target.View.MainTransform.position - this.MainTransform.position);
					forward = this.MainTransform.forward;
				}
				directionToTarget.y = forward.y = 0;
                return Vector3.Angle(forward, directionToTarget) <= angle * 0.5f;
			}
			return true;
		}
		
		/// <summary>
		/// Number of counted Hide calls still outstanding; Show restores the visuals only when the
		/// last one is released.
		/// </summary>
		int _hideCounter = 0;
		bool _hidden = false;
		
        [SerializeField][Range(0, 1)] private float _alpha = 0.1f;
        [SerializeField] private Color _gizmosColor = Color.blue;
		public bool IsHidden { get { return _hidden; } }
		public bool IsShown { get { return !_hidden; } }
		
		/// <summary>
		/// Adds to the counter unless notInc is set, then switches off the shadow, the particles
		/// (stopped and cleared) and the renderers only when not already hidden; later calls just
		/// count.
		/// </summary>
		public void Hide(bool notInc=false)
		{
			if (!notInc)
				_hideCounter++;
				
			if (!_hidden)
			{
				if (_shadow != null) _shadow.SetActive(false);

				if (_particleSystems != null && _particleSystems.Length > 0)
				{
					for (int i = 0; i < _particleSystems.Length; ++i)
					{
						if (_particleSystems[i] != null)
						{
							_particleSystems[i].Stop();
							_particleSystems[i].Clear();
						}
					}
				}

				if (_renderers != null && _renderers.Length > 0)
				{
                    foreach (var rend in _renderers)
					{
						if (rend == null) continue;
						rend.enabled = false;
					}

                    if (SkinnedMeshBatching && Library.Instance != null) Library.Instance.HideInBatching(this);
				}
			}
			
			_hidden = true;
		}
		
		/// <summary>
		/// Restores the visuals when this call releases the last counted hide, or when the view was
		/// hidden with notInc and has no count. Hide, Hide, Show leaves it hidden with a count of
		/// 1; a second Show restores it. The count never goes below zero, and _hidden clears only
		/// at zero.
		/// </summary>
		public void Show()
		{	
			if ((_hideCounter == 1) || (_hideCounter == 0 && _hidden))
			{
				if (_shadow != null) _shadow.SetActive(true);

                if (_particleSystems != null && _particleSystems.Length > 0)
                {
                    for (int i = 0; i < _particleSystems.Length; ++i)
                    {
                        if (_particleSystems[i] != null) _particleSystems[i].Play();
                    }
                }
                
				if (_renderers != null && _renderers.Length > 0)
				{
					foreach (var rend in _renderers)
					{
						if (rend == null) continue;
						rend.enabled = true;
					}
					
                    if (SkinnedMeshBatching && Library.Instance != null) Library.Instance.ShowInBatching(this);
				}
			}

			_hideCounter--;
			if (_hideCounter < 0) _hideCounter = 0;

			if (_hideCounter == 0)
				_hidden = false;
		}
		
        /// <summary>
        /// Releases resources when the object is destroyed without an explicit Dispose.
        /// </summary>
        private void OnDestroy()
		{
			if (!IsDisposed)
				Dispose();
        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Marks the owner PendingDestroy and unbinds it, which stops Update, LateUpdate and the
        /// gizmos. Disposes the visualizer, the animator and every tracked effect, then empties the
        /// effect list; SetOwner makes the view usable again.
        /// </summary>
        public void Dispose()
		{
			IsDisposed = true;
			
			if(_modifiersVisualizer != null)
			{
				_modifiersVisualizer.Dispose();
				_modifiersVisualizer = null;
			}
            if (Owner != null)
			{
				Owner.State = EntityStates.PendingDestroy;
				Owner = null;
			}
			_currentState = EntityStates.None;
			if (_animator != null)
			{
				_animator.Dispose();
				_animator = null;
			}
			for (int i = 0; i < _activeFxs.Count; ++i)
			{
				var fx = _activeFxs[i];
				if (fx == null) continue;
				fx.ClearView();
				fx.Dispose();
			}
            // Effects go back to the Library only when an instance exists; they have already been
            // disposed above either way.
            if (Library.Instance != null)
			{
				for (int i = 0; i < _activeFxs.Count; ++i)
				{
					var fx = _activeFxs[i];
					if (fx == null) continue;
					Library.Instance.RemoveFx(fx);
				}
			}
			
			_currentShooterFx = null;
			_activeFxs.Clear();
		}

		#endregion

        protected QuadBez _bezier = null;
        /// <summary>
        /// Draws only while an owner is bound: when the range is positive, a translucent range
        /// sphere, the head's up axis and a line from the muzzle to LastTargetPoint.
        /// </summary>
        void OnDrawGizmos()
        {
            if(Owner == null) return;
            if (Owner.Modifiers.Range > 0)
            {
                var c = _gizmosColor;
                c.a = _alpha;
                Gizmos.color = c;
                Gizmos.DrawSphere(_mainTransform.position, Owner.Modifiers.Range);
                if (_rotateY != null)
                {
                    Gizmos.color = Color.blue;
                    Gizmos.DrawLine(_rotateY.position, _rotateY.position + _rotateY.up * 100);
                }
				if (LastTargetPoint.HasValue)
				{
		            Gizmos.color = Color.grey;
                    Gizmos.DrawLine(_shooterTransform.position, LastTargetPoint.Value);
				}
            }
            if (_bezier != null)
            {
                _bezier.GizmoDraw();
            }
        }
	}
}
