/*
 * Turns a head transform, by yaw only, toward the owner's shooting target or its movement
 * destination, switching between the two around each shot. Update finds the owner's
 * ShooterComponent and then runs shot counting, the stop timer, the aim timer and aiming in that
 * order, so a change seen in one step is used in the same frame. A new shot arms the stop timer.
 * When that expires, the aim timer is armed. While the aim timer runs, the head faces the mover's
 * destination; otherwise it tracks the current target. Both timers are deadlines on the owner's
 * Timer, and null means inactive.
 */
using UnityEngine;

namespace PWD
{
    /// <summary>
    /// Класс контроллера эффекта головы дракона босса Креп.
    /// </summary>
    public class DragonBossCreepFxController : FxController
    {
        [SerializeField]
        private Transform _rotateTransform;

        [SerializeField]
        private float _rotateSpeed;

        [SerializeField]
        private float _timeStop;

        [SerializeField]
        private float _timeToAim;


        //Программная часть
        private ShooterComponent _shooter;
        /// <summary>
        /// Highest shot count seen from the shooter; it is compared against the shooter's running
        /// total to detect new shots.
        /// </summary>
        private int _shootsCount;

        private float? _stopTimer;
        private float? _aimTimer;



        protected override void OnInit()
        {
            // Scales the inspector values each time OnInit runs: for example, a speed of 3 becomes
            // 6 and a stop time of 1 becomes 0.5.
            _rotateSpeed *= 2;
            _timeStop /= 2;
            _timeToAim /= 2;
            return;
        }



        public override void Reset()
        {
            // Clears all runtime tracking so a reused controller starts with no shooter, no
            // counted shots and no running timers.
            base.Reset();
            _shooter = null;
            _shootsCount = 0;
            _stopTimer = null;
            _aimTimer = null;
            return;
        }


        protected override void OnDispose(bool disposed)
        {
            _shooter = null;
            _shootsCount = 0;
            _stopTimer = null;
            _aimTimer = null;
            return;
        }



        private void Update()
        {
            // Skips the frame while the owner is missing or about to be destroyed, so the later
            // steps can use View.Owner without null checks.
            if (View == null || View.Owner == null || View.Owner.State == EntityStates.PendingDestroy)
            {
                return;
            }

            if (_shooter == null)
            {
                // The lookup repeats every frame until the owner has a ShooterComponent; until
                // then the head does not turn.
                _shooter = View.Owner.GetComponent<ShooterComponent>();
            }

            if (_shooter != null)
            {
                UpdateShootCount();

                UpdateStopTimer();

                UpdateAimTimer();

                UpdateAiming();
            }
        }


        private void UpdateShootCount()
        {
            int oldShootsCount = _shooter.ShootsCount;
            // A count equal to or lower than the stored one is ignored, so only a rise past the
            // last seen value restarts the stop timer.
            if (oldShootsCount > _shootsCount)
            {
                _shootsCount = oldShootsCount;
                _stopTimer = View.Owner.Timer + _timeStop;
                return;
            }

            return;
        }


        private void UpdateStopTimer()
        {
            if (_stopTimer != null && View.Owner.Timer > _stopTimer.Value)
            {
                _stopTimer = null;
                // The aim window starts only after the stop window ends: with a stop time of 0.5
                // and an aim time of 1, the head faces the destination from 0.5 to 1.5 after the
                // shot.
                _aimTimer = View.Owner.Timer + _timeToAim;
            }
            return;
        }


        private void UpdateAimTimer()
        {
            if (_aimTimer != null && View.Owner.Timer > _aimTimer.Value)
            {
                _aimTimer = null;
            }
            return;
        }


        private void UpdateAiming()
        {            
            // The target is used whenever no aim window is running, including during the stop
            // window; otherwise, or without a target, the mover's destination is used.
            if (_aimTimer == null && _shooter.CurrentTargetTransform != null)
            {
                LookAtTarget(_shooter.CurrentTargetTransform.position, Time.deltaTime);
            }
            else if (View.Owner.Mover != null)
            {
                LookAtTarget(View.Owner.Mover.MoveTargetPosition, Time.deltaTime);
            }
            return;
        }
        

        private void LookAtTarget(Vector3 targetPoint, float deltaTime)
        {
            float rotationDelta = deltaTime * _rotateSpeed;
            float deltaAngle = 0;

            if (_rotateTransform != null)
            {
                Vector3 targetDirection = targetPoint - _rotateTransform.position;
                Quaternion lookRotation = Quaternion.LookRotation(targetDirection, _rotateTransform.up);
                // Keeps only the yaw, so the head turns horizontally and never tilts toward a
                // higher or lower point.
                lookRotation = Quaternion.Euler(0, lookRotation.eulerAngles.y, 0);

                deltaAngle = Mathf.Abs(Mathf.DeltaAngle(_rotateTransform.rotation.eulerAngles.y, lookRotation.eulerAngles.y));
                // Differences of 2 degrees or less are left alone to avoid jitter.
                if (deltaAngle > 2)
                {
                    if (deltaAngle > 90)
                    {
                        // Large turns move a fixed number of degrees per frame, scaled by
                        // timeScale but not by deltaTime; a speed of 6 at timeScale 1 turns 6
                        // degrees each frame.
                        _rotateTransform.rotation = Quaternion.RotateTowards(_rotateTransform.rotation, lookRotation, _rotateSpeed * Time.timeScale);
                    }
                    else
                    {
                        // Small turns cover a fraction of the remaining angle: a deltaTime of 0.02
                        // and a speed of 6 give 0.12 of the gap per frame.
                        _rotateTransform.rotation = Quaternion.Slerp(_rotateTransform.rotation, lookRotation, rotationDelta);
                    }
                }
            }
            return;
        }

    }
}
