/*
 * Damage kinds with fixed values: Universal is 0 and NoDodge is 1.
 */
namespace PWD
{
  public enum DamageTypes
  {
    Universal = 0,
    NoDodge = 1,
  }
}
