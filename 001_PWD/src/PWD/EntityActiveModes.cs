namespace PWD
{
  public enum EntityActiveModes
  {
    Normal,
    Start,
    Pause,
    StartAndPause,
  }
}
