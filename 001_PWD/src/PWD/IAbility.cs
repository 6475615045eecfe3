/*
 * Contract for an ability identified by Id and AbilityType. Refresh takes settings and a caster,
 * Apply takes an entity, and Update takes elapsed time. Hooks follow for reaching a target, hits,
 * spawns and silenced casts, and Remove ends the sequence.
 */
using UnityEngine;

namespace PWD
{
  public interface IAbility
  {
    long Id { get; }
    AbilityTypes AbilityType { get; }

    void Refresh(AbilitySettings settings, Entity caster);
    void Apply(Entity entity);
    void Update(float deltaTime);
    void OnReachedTarget();
    void OnTargetHit(Entity target, Vector3 targetPosition, string sourceName);
    void OnHit(float damage);
    void OnSpawn(Entity target);
    void UnderSilenceCast();
    void Remove();
  }
}
