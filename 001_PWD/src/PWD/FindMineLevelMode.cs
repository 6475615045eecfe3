/*
 * Two modes, named only: Greater is 0 and Lower is 1.
 */
namespace PWD
{
  public enum FindMineLevelMode
  {
    Greater,
    Lower
  }
}
