/*
 * Two states: None is 0 and the default, and Challenged is 1.
 */
namespace PWD
{
  public enum EndlessPveState
  {
    None,
    Challenged
  }
}
