/*
 * Exposes a shooter's priority, next shot time and current target transform.
 */
using UnityEngine;

namespace PWD
{
    public interface IShooter
    {
        int Priority { get; }
        float NextShootTime { get; }
        Transform CurrentTargetTransform { get; }
    }
}
