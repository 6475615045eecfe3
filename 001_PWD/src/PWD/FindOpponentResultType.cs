/*
 * Two result kinds: Impossible is 0 and the default, and NoGroupsBetter is 1.
 */
namespace PWD
{
  public enum FindOpponentResultType
  {
    Impossible,
    NoGroupsBetter
  }
}
