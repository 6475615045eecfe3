/*
 * Component owned by an entity. Start receives that entity and Update takes elapsed time. It
 * shares the target, hit and silence hooks of IAbility, adds callbacks for state changes and
 * shooting, and ends with Destroy.
 */
using UnityEngine;

namespace PWD
{
    public interface IEntityComponent
    {
        Entity Owner { get; }
        bool ActiveAlways { get; }

        void Start(Entity entity);
        void Update(float deltaTime);

        void OnReachedTarget();
        void OnTargetHit(Entity target, Vector3 targetPosition, string sourceName);
        void OnHit(float damage);
        void OnSpawnTarget(Entity target);
        void UnderSilenceCast();
        void OnStateChanged(EntityStates prevState);
        void OnShoot();

        void Destroy();
    }
}
