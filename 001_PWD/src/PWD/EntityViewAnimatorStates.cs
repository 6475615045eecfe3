/*
 * Animator states numbered in declaration order, from None at 0 to Cinematic at 10.
 */
namespace PWD
{
  public enum EntityViewAnimatorStates
  {
    None,
    Idle,
    Move,
    Death,
    Stun,
    Fall,
    Spawn,
    Despawn,
    Shoot,
    Cast,
    Cinematic,
  }
}
