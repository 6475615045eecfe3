/*
 * Entity states numbered 0 to 7; New is 7 and is declared after Cinematic.
 */
namespace PWD
{
  public enum EntityStates
  {
    None,
    Spawn,
    Alive,
    Dead,
    Despawn,
    PendingDestroy,
    Cinematic,
    New,
  }
}
