/*
 * Single-method contract that updates a fire count keyed by a string tag.
 */
namespace PWD
{
  public interface IBotManager
  {
    void UpdateFireCount(string tag);
  }
}
