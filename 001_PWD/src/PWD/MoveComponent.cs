/*
 * Moves an entity toward a target that is either a followed Transform or a fixed position. On each
 * Alive frame it moves only while the owner's modifiers allow movement, a target exists and
 * MoveSpeed is above zero, using the view method chosen by MoveType. When the view reaches the
 * target, Owner.OnReachedTarget fires once per target set, because each Set/Remove call arms
 * _targetChanged and reaching disarms it. Ballistic movement uses the start position captured on
 * the first moving frame, a curve control point and the accumulated move time. InstantMotion skips
 * travel and teleports to the target.
 */
using UnityEngine;

namespace PWD
{
    public class MoveComponentSettings : EntityComponentSettings
    {
        public MoveTypes MoveType;

        // методы
        public override IEntityComponent Create()
        {
            return new MoveComponent(this);
        }
    }

    public class MoveComponent : EntityComponent<MoveComponentSettings>, IMove
    {
        // конструктор
        public MoveComponent(MoveComponentSettings settings)
            : base(settings)
        {
            // The settings value is the default that SetDefaultMoveType restores after MoveType is
            // changed.
            _moveType = settings.MoveType;
        }

        // методы IMove
        public MoveTypes MoveType { get { return _moveType; } set { _moveType = value; } }

        public void SetDefaultMoveType()
        {
            _moveType = Settings.MoveType;
        }

        public bool ExistsMoveTarget { get; private set; }
        public void SetCurveControlPoint(Vector3 point)
        {
            // Clearing the start position makes the next moving frame capture a fresh start for
            // the new curve.
            _startPosition = null;
            _curveControlPoint = point;
        }
        public void SetMoveTarget(Transform moveTarget)
        {
            // Arms one OnReachedTarget call for this new target.
            _targetChanged = true;
            this.ExistsMoveTarget = true;
            _moveTarget = moveTarget;
            // The cached position keeps MoveTargetPosition usable if the transform is later
            // destroyed, since Unity's null check then fails and the cache is returned unchanged.
            _moveTargetPosition = _moveTarget.position;
        }
        public void SetMoveTargetPosition(Vector3 moveTargetPosition)
        {
            _targetChanged = true;
            this.ExistsMoveTarget = true;
            _moveTarget = null;
            _moveTargetPosition = moveTargetPosition;
        }
        public void RemoveMoveTarget()
        {
            _targetChanged = true;
            // The last target position is kept, so MoveTargetPosition still returns it after
            // removal.
            _moveTarget = null;
            this.ExistsMoveTarget = false;
        }
        public Vector3 MoveTargetPosition
        {
            get
            {
                // Refreshes the cache from a followed transform on every read.
                if (_moveTarget != null)
                {
                    _moveTargetPosition = _moveTarget.position;
                }
                return _moveTargetPosition;
            }
        }
        public Transform MoveTarget
        {
            get { return _moveTarget; }
        }
        public bool ReachedTarget
        {
            get { return ExistsMoveTarget && Owner.View.ReachedPosition(MoveTargetPosition); }
        }
        /// <summary>
        /// Does nothing without a target; otherwise it faces and places the view at the target,
        /// disarms the reached flag so OnUpdate will not fire again, and notifies the owner
        /// directly.
        /// </summary>
        public void InstantMotion()
        {
            if (ExistsMoveTarget)
            {
                Owner.View.LookAt(MoveTargetPosition);
                Owner.View.Locate(MoveTargetPosition);
                _targetChanged = false;
                Owner.OnReachedTarget();
            }
        }

        protected override void OnStart()
        {
            if (MoveType != MoveTypes.Nothing)
            {
                // Any move type other than Nothing grants the CanMove modifier.
                Owner.Modifiers.Add(ModifierTypes.CanMove, 1, ModifierGroups.None);
            }
        }

        // методы
        protected override void OnUpdate(float deltaTime)
        {
            if (Owner.State == EntityStates.Alive)
            {
                if (Owner.Modifiers.Moving && ExistsMoveTarget && Owner.Modifiers.MoveSpeed > 0)
                {
                    if (_startPosition == null)
                    {
                        _startPosition = Owner.View.MainTransform.position;
                    }
                    if (ReachedTarget)
                    {
                        // Only the first frame at the target notifies the owner; later frames at
                        // the same target do nothing until a new target is set.
                        if (_targetChanged)
                        {
                            _targetChanged = false;
                            Owner.OnReachedTarget();
                        }
                    }
                    else
                    {
                        // Move time grows only while actually travelling and is the time input for
                        // ballistic flight.
                        _moveTime += deltaTime;
                        MoveToPoint(deltaTime);
                    }
                }
            }
        }
        protected void MoveToPoint(float deltaTime)
        {
            // MoveTypes.Nothing and any unlisted type produce no motion here.
            switch (_moveType)
            {
                case MoveTypes.Go:
                    Owner.View.GoToPoint(MoveTargetPosition, Owner.Modifiers.MoveSpeed, deltaTime);
                    break;
                case MoveTypes.Move:
                    Owner.View.MoveToPoint(MoveTargetPosition, Owner.Modifiers.MoveSpeed, deltaTime);
                    break;
                case MoveTypes.MoveWithoutRotation:
                    Owner.View.MoveToPointWithoutRotation(MoveTargetPosition, Owner.Modifiers.MoveSpeed, deltaTime);
                    break;
                case MoveTypes.Ballistic:
                    // On the OnUpdate path _startPosition was set just before, so the zero
                    // fallback is not used there.
                    Owner.View.BallisticMoveToPoint(_startPosition ?? Vector3.zero, _curveControlPoint, MoveTargetPosition, Owner.Modifiers.MoveSpeed, _moveTime, true);
                    break;
            }
        }

        // поля
        private Transform _moveTarget;
        private Vector3 _moveTargetPosition;
        private Vector3? _startPosition;
        private Vector3 _curveControlPoint;
        private bool _targetChanged;
        private MoveTypes _moveType;
        private float _moveTime;
    }
}
