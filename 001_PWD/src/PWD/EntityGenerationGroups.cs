/*
 * Generation groups numbered 0 to 4: None, Minor and Major, then BossMinor and BossMajor.
 */
namespace PWD
{
  public enum EntityGenerationGroups
  {
    None,
    Minor,
    Major,
    BossMinor,
    BossMajor
  }
}
