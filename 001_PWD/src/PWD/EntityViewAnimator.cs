/*
 * Drives a legacy Unity Animation component from the state of an owning Entity. Update is meant to
 * run once per frame, in this order. It first mirrors the owner's pause flag, stopping the clip
 * and later resuming it at the saved time. It then counts down any delayed clip. When the owner's
 * EntityStates value changes, it maps the new value to an EntityViewAnimatorStates value and plays
 * the matching clip. Otherwise it picks move, cast, stun or idle clips while the owner is Alive,
 * scaling their speed from move speed or fire rate, and then applies the optional random turn and
 * sinking on death, undoing both if the owner returns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq; 
using PWD.Utils;

namespace PWD
{
    /// <summary>
    /// Clip names looked up in the Animation component; a state whose name has no clip resolves to
    /// null, and playback is then stopped.
    /// </summary>
    public class AnimationNames
    {
        public const string Default = "default";
        public const string None = "none";
        public const string Run = "run";
        public const string Walk = "walk";
        public const string Death = "death";
        public const string Stun = "stun";
        public const string Fall = "fall";
        public const string Spawn = "spawn";
        public const string Cinematic = "cinematic";
        public const string Despawn = "despawn";
        public const string Shoot = "shoot";
        public const string Idle = "idle";
        /// <summary>
        /// Together with Idle, these are the only names the constructor gathers into the random
        /// idle pool.
        /// </summary>
        public const string Idle1 = "idle1";
        public const string Idle2 = "idle2";
        public const string TowerRotation = "rotate";
        public const string Cast = "cast";
        /// <summary>
        /// Fallback name that GetCastAnimation tries when there is no clip named by Cast.
        /// </summary>
        public const string Cast2 = "_walk";
    }

    /// <summary>
    /// Serialized settings for one animator; animation must be assigned, since the constructor
    /// enumerates its clips and every play and stop goes through it.
    /// </summary>
    [Serializable]
    public class EntityViewAnimatorParameters
    {
        public Animation animation;

        /// <summary>
        /// Fraction of the way from walkSpeed to runSpeed at which movement switches from walk to
        /// run: walkSpeed 2, runSpeed 6 and 0.5 give a switch point of 2 + (6 - 2) * 0.5 = 4.
        /// </summary>
        public float switchProportion = 0.5f;
        /// <summary>
        /// Delay before playing idle
        /// </summary>
        public float delayAnimation = 3f;

        public float fakeFieldDontUseIt;
        /// <summary>
        /// Move speed at which the run clip plays at speed 1; with zero or less the run clip plays
        /// at speed 1 for any nonzero move speed.
        /// </summary>
        public float runSpeed;
        /// <summary>
        /// Reference speed for the walk clip and also for the cast clip in GetCastAnimation.
        /// </summary>
        public float walkSpeed;

        /// <summary>
        /// При смерти авторотация в сторону случайную в плоскости XZ
        /// </summary>
        public bool RandomRotateOnDead;
        /// <summary>
        /// Время после смерти, через которое юнит опускается в землю
        /// </summary>
        public float SinkingTimeAfterDead;
    }

    /// <summary>
    /// Update must be called every frame for delays, pause handling and sinking to advance; after
    /// Dispose, Update returns at once because the owner is null.
    /// </summary>
    public class EntityViewAnimator : IDisposable
    {
        EntityViewAnimatorParameters _parameters;
        /// <summary>
        /// Clips keyed by name, filled once in the constructor; two clips with the same name would
        /// make Dictionary.Add throw.
        /// </summary>
        Dictionary<string, AnimationState> _animationStates;
        /// <summary>
        /// Idle variants found among the clips, possibly none; GetIdleAnimationName draws from this
        /// array.
        /// </summary>
        string[] _idleAnimationNames;
        Entity _owner;

        /// <summary>
        /// Seconds left before _waitAnimationName is played; only meaningful while that name is
        /// non-null, which marks a pending delayed clip.
        /// </summary>
        float _wait;
        string _waitAnimationName;
        AnimationState _currentAnimation;
        /// <summary>
        /// Last state chosen by SetAnimatorState, which rewrites Cast to Move when no cast clip
        /// exists.
        /// </summary>
        EntityViewAnimatorStates _currentAnimatorState;
        /// <summary>
        /// When true, the next move clip starts at a random point so units do not step in sync; set
        /// back to true on every frame the owner is not moving.
        /// </summary>
        bool _randomizeMoveAnim = true;
        /// <summary>
        /// Move speed the current move clip was set up for; -1 makes the next moving frame count as
        /// a speed change and restart the move clip.
        /// </summary>
        float _currentMoveSpeed;
        /// <summary>
        /// Owner state last reacted to; when it differs from _owner.State, Update replays the clip
        /// for the new state.
        /// </summary>
        EntityStates _currentEntityState;
        /// <summary>
        /// Cached copy of the owner's pause flag, so pausing and resuming each run only once per
        /// transition.
        /// </summary>
        bool _paused = false;
        /// <summary>
        /// Clip and its time captured at pause, to be resumed on unpause; null when nothing was
        /// playing.
        /// </summary>
        AnimationState _pausedAnimation;
        float _pausedAnimationTime;

        /// <summary>
        /// Local Euler angles saved before the random death turn; non-null means the turn is
        /// applied and not yet undone.
        /// </summary>
        Vector3? _beforDeadRotation = null;
        /// <summary>
        /// Half-width in degrees of the random yaw range used on death.
        /// </summary>
        const int DEAD_ROTATE_DIFF_ANGLE = 90;
        #region Механика опускания в землю
        /// <summary>
        /// Countdown from SinkingTimeAfterDead; null until the first dead frame, then it keeps
        /// decreasing past zero while sinking runs.
        /// </summary>
        float? _sinkingDelay = null;
        /// <summary>
        /// World position captured when sinking starts; it is the base height for the depth and is
        /// put back if the owner leaves Dead.
        /// </summary>
        Vector3? _beforSinkPos = null;
        #endregion

        public EntityViewAnimatorStates CurrentAnimatorState { get { return _currentAnimatorState; } }

        /// <summary>
        /// Indexes every clip of the Animation by name and collects the idle variants; these tables
        /// are not rebuilt if clips are added later.
        /// </summary>
        public EntityViewAnimator(Entity owner, EntityViewAnimatorParameters param)
        {
            _parameters = param;
            _owner = owner;

            _animationStates = new Dictionary<string, AnimationState>();

            foreach (AnimationState state in _parameters.animation)
            {
                _animationStates.Add(state.name, state);
            }

            // Idle state names
            _idleAnimationNames = _animationStates
                .Where(kv => kv.Key == AnimationNames.Idle || kv.Key == AnimationNames.Idle1 || kv.Key == AnimationNames.Idle2)
                .Select(kv => kv.Value.name)
                .ToArray();
        }

        public bool ContainsAnimation(string animationName)
        {
            return GetAnimationState(animationName) != null;
        }

        /// <summary>
        /// Returns null instead of throwing for unknown names, and every caller treats null as no
        /// clip.
        /// </summary>
        AnimationState GetAnimationState(string name)
        {
            AnimationState result;
            if (_animationStates.TryGetValue(name, out result))
                return result;

            return null;
        }

        /// <summary>
        /// Only picks the clip and may set its speed; it never plays or stops anything, so the Play
        /// methods must act on _currentAnimation afterwards.
        /// </summary>
        void SetAnimatorState(EntityViewAnimatorStates newAnimatorState)
        {
            _currentAnimatorState = newAnimatorState;

            switch (_currentAnimatorState)
            {
                case EntityViewAnimatorStates.None:
                    _currentAnimation = GetAnimationState(AnimationNames.None);
                    break;
                case EntityViewAnimatorStates.Idle:
                    // A new random idle variant is drawn on every call, so successive idle
                    // requests can alternate between idle, idle1 and idle2.
                    _currentAnimation = GetAnimationState(GetIdleAnimationName());
                    break;
                case EntityViewAnimatorStates.Move:
                    _currentAnimation = GetMoveAnimation(_owner.Modifiers.MoveSpeed);
                    break;
				case EntityViewAnimatorStates.Cast:
                    _currentAnimation = GetCastAnimation(_owner.Modifiers.MoveSpeed);
                    // With no cast clip the state falls back to Move and records Move, so later
                    // checks for Cast do not match.
                    if (_currentAnimation == null)
                    {
                        _currentAnimation = GetMoveAnimation(_owner.Modifiers.MoveSpeed);
                        _currentAnimatorState = EntityViewAnimatorStates.Move;
                    }
                    break;
                case EntityViewAnimatorStates.Shoot:
                    _currentAnimation = GetShootAnimation(_owner.Modifiers.FireRate);
                    break;
                case EntityViewAnimatorStates.Death:
                    _currentAnimation = GetAnimationState(AnimationNames.Death);
                    break;
                case EntityViewAnimatorStates.Cinematic:
                    _currentAnimation = GetAnimationState(AnimationNames.Cinematic);
                    break;
                case EntityViewAnimatorStates.Spawn:
                    _currentAnimation = GetAnimationState(AnimationNames.Spawn);
                    break;
                case EntityViewAnimatorStates.Despawn:
                    _currentAnimation = GetAnimationState(AnimationNames.Despawn);
                    break;
                case EntityViewAnimatorStates.Stun:
                    _currentAnimation = GetAnimationState(AnimationNames.Stun);
                    break;
                case EntityViewAnimatorStates.Fall:
                    _currentAnimation = GetAnimationState(AnimationNames.Fall);
                    break;
                // Unlisted states get no clip, so the Play methods stop playback.
                default:
                    _currentAnimation = null;
                    break;
            }
        }

        /// <summary>
        /// For a positive delay it only records the clip name and the delay, and Update plays the
        /// clip later. Whatever clip is already playing keeps running during the delay unless reset
        /// stops it.
        /// </summary>
        public void PlayAnimatorStateWithDelay(EntityViewAnimatorStates newAnimatorState, float delay, bool reset = false)
        {
            SetAnimatorState(newAnimatorState);

            // Cancels any earlier delayed clip, so the newest request always wins.
            _waitAnimationName = null;
            if (_currentAnimation != null)
            {
                if (reset && _parameters.animation.isPlaying)
                {
                    _parameters.animation.Stop();
                }

                if (delay > 0f)
                {
                    _waitAnimationName = _currentAnimation.name;
                    _wait = delay;
                }
                else
                {
                    _parameters.animation.Play(_currentAnimation.name);
                }
            }
            else
            {
                // With no clip for the state, the previous clip is stopped.
                if (_parameters.animation.isPlaying)
                {
                    _parameters.animation.Stop();
                }
            }
        }

        /// <summary>
        /// Immediate variant; it also cancels a pending delayed clip, so a state change overrides a
        /// queued idle.
        /// </summary>
        public void PlayAnimatorState(EntityViewAnimatorStates newAnimatorState, bool reset = false)
        {
            SetAnimatorState(newAnimatorState);

            _waitAnimationName = null;
            if (_currentAnimation != null)
            {
                if (reset && _parameters.animation.isPlaying)
                {
                    _parameters.animation.Stop();
                }

                _parameters.animation.Play(_currentAnimation.name);
            }
            else
            {
                if (_parameters.animation.isPlaying)
                {
                    _parameters.animation.Stop();
                }
            }
        }

        string GetIdleAnimationName()
        {
            if (_idleAnimationNames.Length == 0)
                return string.Empty;

            // The int overload of Random.Range excludes its upper bound, so with three idle clips
            // each of indices 0, 1 and 2 is equally likely.
            return _idleAnimationNames[UnityEngine.Random.Range(0, _idleAnimationNames.Length)];
        }

        /// <summary>
        /// Prefers run above the switch point and walk at or below it. When the preferred clip is
        /// missing it uses the other one. Playback speed is moveSpeed divided by that clip's
        /// reference speed. Example: walkSpeed 2, runSpeed 6 and switchProportion 0.5 give a switch
        /// point of 4. A moveSpeed of 5 then plays run at 5 / 6 ≈ 0.83, and a moveSpeed of 3 plays
        /// walk at 3 / 2 = 1.5.
        /// </summary>
        AnimationState GetMoveAnimation(float moveSpeed)
        {
            var run = GetAnimationState("run");
            var walk = GetAnimationState("walk");

            var switcher = _parameters.walkSpeed + (_parameters.runSpeed - _parameters.walkSpeed) * _parameters.switchProportion; // switch point

            // A reference speed of zero or less is replaced by moveSpeed itself, so the ratio is 1
            // and the clip plays at normal speed.
            var maxSpeed = _parameters.runSpeed <= 0 ? moveSpeed : _parameters.runSpeed;
            var minSpeed = _parameters.walkSpeed <= 0 ? moveSpeed : _parameters.walkSpeed;

            if (moveSpeed > switcher)
            {
                if (run != null)
                {
                    run.speed = moveSpeed / maxSpeed;
                    return run;
                }
                else
                if (walk != null)
                {
                    walk.speed = moveSpeed / minSpeed;
                    return walk;
                }
            }
            else
            {
                if (walk != null)
                {
                    walk.speed = moveSpeed / minSpeed;
                    return walk;
                }
                else
                if (run != null)
                {
                    run.speed = moveSpeed / maxSpeed;
                    return run;
                }
            }

            // Null when neither clip exists; the caller then stops playback.
            return null;
        }

        /// <summary>
        /// Tries the Cast name, then Cast2, and scales speed by moveSpeed / walkSpeed: walkSpeed 2
        /// and move speed 3 play the clip at 1.5.
        /// </summary>
        AnimationState GetCastAnimation(float moveSpeed)
        {
            var result = GetAnimationState(AnimationNames.Cast);
            if (result == null)
            {
                result = GetAnimationState(AnimationNames.Cast2);
            }
            if (result != null)
            {
                if (_parameters.walkSpeed <= 0)
                {
                    // скорость ходьбы не задана - запускаем анимацию с обычной скоростью
                    result.speed = 1f;
                }
                else
                {
                    result.speed = moveSpeed / _parameters.walkSpeed;
                }
                return result;
            }

            return null;
        }

        /// <summary>
        /// Keeps speed 1 when the clip is shorter than one shot interval, and otherwise speeds it
        /// up so it ends a little before the next shot. Example: a 1.5 s clip at fireRate 1 has a 1
        /// s interval, so speed = 1.5 * 1.1 = 1.65 and the clip lasts about 0.91 s. With fireRate
        /// 0, the float division gives an infinite interval, so the speed stays 1.
        /// </summary>
        AnimationState GetShootAnimation(float fireRate)
        {
            var shoot = GetAnimationState(AnimationNames.Shoot);
            if (shoot != null)
            {
                // Reset first because AnimationState.speed keeps its value between calls.
                shoot.speed = 1f;

                float shootLength = shoot.length;

                if (shootLength >= 1f / fireRate)
                    shoot.speed = shootLength * (fireRate + 0.1f);
            }

            return shoot;
        }

        /// <summary>
        /// Returns whether anything was playing. When it stops a clip, it resets
        /// _currentEntityState to None, so the next Update sees a mismatch and replays the clip for
        /// the owner's state, unless that state is itself None.
        /// </summary>
        public bool StopCurrentAnim()
        {
            _pausedAnimation = null;
            if (_parameters.animation.isPlaying)
            {
                _parameters.animation.Stop();
                _currentAnimation = null;
                _currentEntityState = EntityStates.None;
                _currentAnimatorState = EntityViewAnimatorStates.None;
                return true;
            }

            return false;
        }

        public void Update()
        {
            if (_owner == null || _owner.State == EntityStates.PendingDestroy)
                return;

            // Acts only on the frame where the owner's pause flag differs from the cached one.
            if (_owner.Paused != _paused)
            {
                _paused = _owner.Paused;

                if (_paused)
                {
                    // Only a clip that is actually playing is remembered; if nothing was playing
                    // at pause time, nothing is resumed.
                    if (_parameters.animation.isPlaying && _currentAnimation != null)
                    {
                        _pausedAnimation = _currentAnimation;
                        _pausedAnimationTime = _currentAnimation.time;

                        _parameters.animation.Stop();
                    }
                    else
                    {
                        _pausedAnimation = null;
                    }
                }
                else if (_pausedAnimation != null)
                {
                    _parameters.animation.Play(_pausedAnimation.name);
                    // Writes back the time captured at pause so playback continues from that
                    // point.
                    _pausedAnimation.time = _pausedAnimationTime;
                    _pausedAnimation = null;
                }
            }

            // While paused, nothing below runs, so delay countdowns and the sinking timer are
            // frozen too.
            if (_paused)
            {
                return;
            }

            // The check comes before the decrement. With _wait 3 and one second per frame, _wait
            // reaches 0 on the third frame and the clip starts on the fourth.
            if (_waitAnimationName != null)
            {
                if (_wait <= 0)
                {
                    _parameters.animation.Play(_waitAnimationName);
                    _waitAnimationName = null;
                }
                else
                {
                    _wait -= Time.deltaTime;
                }
            }

            // On a state change only the new state's clip is started, and the method returns, so
            // alive updates and UpdateDeadState skip that frame. Owner states without a case leave
            // the current clip as it is.
            if (_owner.State != _currentEntityState)
            {
                _currentEntityState = _owner.State;

                switch (_currentEntityState)
                {
                    case EntityStates.None:
                        PlayAnimatorState(EntityViewAnimatorStates.None);
                        break;

                    case EntityStates.Cinematic:
                        PlayAnimatorState(EntityViewAnimatorStates.Cinematic);
                        break;

                    case EntityStates.Spawn:
                        PlayAnimatorState(EntityViewAnimatorStates.Spawn);
                        break;

                    case EntityStates.Dead:
                        PlayAnimatorState(EntityViewAnimatorStates.Death);
                        break;

                    case EntityStates.Despawn:
                        PlayAnimatorState(EntityViewAnimatorStates.Despawn);
                        break;

                    case EntityStates.Alive:
                        // Forces TryUpdateMoveAnimation to see a speed change, so the move clip
                        // restarts if the owner is already moving.
                        _currentMoveSpeed = -1;
                        UpdateAliveAnimations();
                        break;
                }

                return;
            }

            if (_currentEntityState == EntityStates.Alive)
            {
                UpdateAliveAnimations();
            }

            // Called on every remaining frame whatever the state; the method checks the owner's
            // state itself.
            UpdateDeadState();
        }

        /// <summary>
        /// Applies at most one random yaw per death and undoes it when the owner becomes Alive or
        /// Spawn. Separately, it counts down SinkingTimeAfterDead, lowers the transform over 0.5 s,
        /// and restores the position if the owner leaves Dead other than into PendingDestroy.
        /// </summary>
        void UpdateDeadState()
        {
            if (_parameters.RandomRotateOnDead)
            {

                if (_beforDeadRotation != null)
                {
                    if (_owner.State == EntityStates.Alive
                        || _owner.State == EntityStates.Spawn
                        )
                    {
                        // restore before rotate
                        _owner.View.MainTransform.localEulerAngles = _beforDeadRotation.Value;
                        _beforDeadRotation = null;
                    }
                }
                else if (_owner.State == EntityStates.Dead)
                {
                    // random rotate on death
                    var diff = UnityEngine.Random.Range(-DEAD_ROTATE_DIFF_ANGLE, DEAD_ROTATE_DIFF_ANGLE);
                    // Saving the angles makes _beforDeadRotation non-null, which stops a second
                    // turn and lets revival undo this one.
                    var before = _owner.View.MainTransform.localEulerAngles;
                    _beforDeadRotation = before;

                    // The added yaw comes from the int overload of Random.Range(-90, 90), whose
                    // upper bound is exclusive, so it lies between -90 and 89 degrees.
                    _owner.View.MainTransform.localEulerAngles = before + new Vector3(0, diff, 0);
                }
            }
            if (_parameters.SinkingTimeAfterDead > 0)
            {
                if (_owner.State == EntityStates.Dead)
                {
                    // The first dead frame only arms the countdown; decrementing starts on the
                    // next frame.
                    if (_sinkingDelay == null)
                    {
                        _sinkingDelay = _parameters.SinkingTimeAfterDead;
                    }
                    else
                    {
                        _sinkingDelay -= Time.deltaTime;
                        const float SINKING_ANIMATION_TIME = 0.5f;

                        // Sinking runs while the countdown is between 0 and -0.5 s. For example,
                        // at -0.25 the unit is 100 * 0.25 / 0.5 = 50 units below its start height.
                        // Past -0.5 the last lowered position is kept.
                        if (_sinkingDelay <= 0 && SINKING_ANIMATION_TIME >= Mathf.Abs(_sinkingDelay.Value))
                        {
                            const int SINKING_DEEP = 100;

                            // Captured once, so each frame's depth is measured from the original
                            // height rather than from the already lowered one.
                            if (_beforSinkPos == null)
                            {
                                _beforSinkPos = _owner.View.MainTransform.position;
                            }
                            _owner.View.MainTransform.SetY(_beforSinkPos.Value.y - SINKING_DEEP * (Mathf.Abs(_sinkingDelay.Value) / SINKING_ANIMATION_TIME));
                        }
                    }
                }
                else if (_owner.State != EntityStates.PendingDestroy)
                {
                    // restore before sinking
                    if (_sinkingDelay != null)
                    {
                        // Clearing the countdown lets a later death wait the full
                        // SinkingTimeAfterDead again.
                        _sinkingDelay = null;
                    }
                    if (_beforSinkPos != null)
                    {
                        _owner.View.MainTransform.position = _beforSinkPos.Value;
                        _beforSinkPos = null;
                    }
                }
            }
        }

        /// <summary>
        /// Priority order is moving, then stun, then aiming or an unfinished shoot clip, then idle;
        /// each earlier case returns before the later ones.
        /// </summary>
        void UpdateAliveAnimations()
        {
            if (TryUpdateMoveAnimation() == true)
                return;

            if (_owner.Modifiers.Stun)
            {
                if (_currentAnimatorState != EntityViewAnimatorStates.Stun)
                {
                    PlayAnimatorState(EntityViewAnimatorStates.Stun);
                }
                return;
            }

            // Leaves the current clip alone. This class never requests Shoot itself; that state is
            // entered only through the public Play methods.
            if (_owner.Modifiers.Aiming || (_currentAnimatorState == EntityViewAnimatorStates.Shoot && _parameters.animation.isPlaying))
                return;

            // Requests idle when coming from another state. It also re-queues idle, possibly a
            // different variant, after delayAnimation when idle has finished and nothing is
            // pending. With delayAnimation 3 there is a 3 s gap between idle clips. Without idle
            // clips nothing is re-queued, and when coming from movement the move clip keeps
            // playing during the delay.
            if (_currentAnimatorState != EntityViewAnimatorStates.Idle || (_waitAnimationName == null && _parameters.animation.isPlaying == false && _idleAnimationNames.Length > 0))
                PlayAnimatorStateWithDelay(EntityViewAnimatorStates.Idle, _parameters.delayAnimation);
        }

        /// <summary>
        /// Returns the owner's Moving flag, so the caller skips stun and idle while moving; the
        /// clip is only replayed when the move speed changed or a cast clip has finished.
        /// </summary>
        bool TryUpdateMoveAnimation()
        {
            if (_owner.Modifiers.Moving)
            {
                // A finished cast also counts as a change, and the branch below then switches back
                // to Move.
                bool updateState = _currentMoveSpeed != _owner.Modifiers.MoveSpeed ||
                    (_currentAnimatorState == EntityViewAnimatorStates.Cast && _parameters.animation.isPlaying == false);

                if (updateState)
                {
                    _currentMoveSpeed = _owner.Modifiers.MoveSpeed;

                    // A still-playing cast is replayed at the new speed instead of being replaced
                    // by walking, and the next move start is not randomized.
                    if (_currentAnimatorState == EntityViewAnimatorStates.Cast && _parameters.animation.isPlaying)
                    {
                        PlayAnimatorState(EntityViewAnimatorStates.Cast);
                        _randomizeMoveAnim = false;
                    }
                    else
                    {
                        PlayAnimatorState(EntityViewAnimatorStates.Move);

                        // The random start spans length / speed, so a 1 s clip at speed 2 starts
                        // somewhere between 0 and 0.5 s.
                        if (_randomizeMoveAnim && _currentAnimation != null && _currentAnimation.speed > 0)
                        {
                            _currentAnimation.time = UnityEngine.Random.Range(0, _currentAnimation.length / _currentAnimation.speed);
                            _randomizeMoveAnim = false;
                        }
                    }
                }
            }
            else
            {
                _randomizeMoveAnim = true;
                _currentMoveSpeed = -1;
            }

            return _owner.Modifiers.Moving;
        }

        /// <summary>
        /// Only drops references; it does not stop the Animation or restore the transform.
        /// </summary>
        public void Dispose()
        {
            _owner = null;
            _currentAnimation = null;
            _waitAnimationName = null;

            _parameters = null;
            _animationStates = null;
        }
    }
}
