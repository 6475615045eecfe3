/*
 * Four display modes, and Allways, not None, is value 0 and so the default.
 */
namespace PWD
{
  public enum HealthBarDisplayMode
  {
    Allways,
    None,
    AllwaysWhenHpLessMax,
    SetFromTimer,
  }
}
