/*
 * Initializes a bullet with the shooter's name, the target entity and both transforms.
 */
using UnityEngine;

namespace PWD
{
  public interface IBullet
  {
    void Init(
      string shooterName,
      Entity target,
      Transform targetTransform,
      Transform shooterTransform);
  }
}
