/*
 * Difficulty levels run from 0 to 3, and None at 0 is also the default value.
 */
namespace PWD
{
  public enum DifficultyMode
  {
    None = 0,
    Easy = 1,
    Normal = 2,
    Hard = 3,
  }
}
