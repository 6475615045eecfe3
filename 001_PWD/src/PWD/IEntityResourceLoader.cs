/*
 * Loads entity resources and hands the settings back through a callback. It also reports whether a
 * spawn wave is waiting and returns that wave's waiting prefab names as an array.
 */
using UnityEngine;

namespace PWD
{
  public interface IEntityResourceLoader
  {
    void LoadEntityResources(EntitySettings entitySettings, System.Action<EntitySettings> callback);

    bool WaitingWave(SpawnWaves wave);

    string[] GetWaitingWavePrefabs(SpawnWaves wave);
  }
}
