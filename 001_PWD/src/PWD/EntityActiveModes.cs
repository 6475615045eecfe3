/*
 * Declares only four distinct values, 0 to 3. None and ActiveMode alias Normal, UpdateViewMode
 * aliases Start, and NoUpdateMode aliases Pause.
 */
namespace PWD
{
  public enum EntityActiveModes
  {
    Normal,
    Start,
    Pause,
    StartAndPause,
    None = Normal,
    ActiveMode = Normal,
    UpdateViewMode = Start,
    NoUpdateMode = Pause,
  }
}
