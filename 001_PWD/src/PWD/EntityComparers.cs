/*
 * Lists 21 implicitly numbered comparison kinds, from AttackPriority at 0 to WitherTarget at 20,
 * so reordering the members renumbers them.
 */
namespace PWD
{
  public enum EntityComparers
  {
    AttackPriority,
    AttackPriorityEvent,
    Path,
    NoPoisoned,
    Fly,
    Tower,
    Totem,
    Boss,
    Creep,
    Hp,
    Distance,
    Stun,
    NoBurn,
    NoBuffImune,
    NoSlowedAndNoAntiSlow,
    NoCursed,
    PrimeCarrier,
    NoStunedAndNoAntiStun,
    NoFear,
    LowHp,
    WitherTarget,
  }
}
