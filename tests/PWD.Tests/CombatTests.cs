/*
 * Checks combat, pathing and modifier rules on entities built directly, without the running game.
 * A helper assembles an entity from its settings and component settings, starts it at a position
 * and marks it alive. The tests then drive whole-manager updates, a PathManager over a small
 * hand-made node graph, and an entity's modifiers, and assert the health, paths, flags and prices
 * that result.
 */
using UnityEngine;
using Xunit;

namespace PWD.Tests
{
    public class CombatTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so logging and ConstantData are set up again
        /// before every test runs.
        /// </summary>
        public CombatTests()
        {
            Log.Initialize(5, 3);
            ConstantData.Initialize();
        }

        /// <summary>
        /// Builds the entity's settings from the flags and component settings, gives it a view on a
        /// new GameObject, and creates each listed component and adds it before Start. Components
        /// are therefore in place when the entity starts at the position. The entity comes back in
        /// the Alive state.
        /// </summary>
        static Entity NewEntity(EntityFlags flags, Vector3 position, params EntityComponentSettings[] components)
        {
            var settings = new EntitySettings { Key = "test", PrefabName = "test", Flags = flags, Components = components };
            var entity = new Entity("test", new GameObject("test").AddComponent<EntityView>(), new EntityModifiers(flags, -1, -1, FuseSettings.Default), settings);
            foreach (var component in components)
            {
                entity.AddComponent(component.Create());
            }
            entity.Start(position);
            entity.State = EntityStates.Alive;
            return entity;
        }

        [Fact]
        public void ShotDamagesCreepInRangeThroughEntityManagerUpdate()
        {
            // The manager is reached through a shared Instance, so it is disposed in finally; a
            // failed assert then does not leave it set up for another test.
            EntityManager.Init();
            try
            {
                // The tower takes one target at a time, filtered to entities with the Creep flag;
                // each hit deals the damager's Damage-typed value.
                var tower = NewEntity(EntityFlags.Tower, Vector3.zero,
                    new ShooterSettings { ShooterName = "Shooter", TargetsCount = 1, FilterSettings = new EntityFilterSettings { ContainsFlags = EntityFlags.Creep } },
                    new OnTargetHitDamagerSettings { Damage = new Damage { ModType = ModifierTypes.Damage, Value = 1 } });
                // Range 200 puts the creep at x = 100 inside the tower's reach and the creep at x
                // = 500 outside it.
                tower.Modifiers.Add(ModifierTypes.Range, 200, ModifierGroups.None);
                tower.Modifiers.Add(ModifierTypes.FireRate, 2, ModifierGroups.None);
                tower.Modifiers.Add(ModifierTypes.Damage, 10, ModifierGroups.None);

                var near = NewEntity(EntityFlags.Creep | EntityFlags.Ground, new Vector3(100, 0, 0), new HealthComponentSettings { StartHPCoef = 1 });
                var far = NewEntity(EntityFlags.Creep | EntityFlags.Ground, new Vector3(500, 0, 0), new HealthComponentSettings { StartHPCoef = 1 });
                near.Modifiers.Add(ModifierTypes.MaxHP, 100, ModifierGroups.None);
                far.Modifiers.Add(ModifierTypes.MaxHP, 100, ModifierGroups.None);
                // MaxHP is added before health is set, so 100 is a full bar for both creeps.
                near.Health.SetHealth(100);
                far.Health.SetHealth(100);
                foreach (var entity in new[] { tower, near, far })
                {
                    EntityManager.Instance.AddEntity(entity);
                }

                // One second at fire rate 2: two shots of 10 at the creep in range.
                for (int i = 0; i < 10; i++)
                {
                    // Ten updates of 0.1 s make one simulated second.
                    EntityManager.Instance.Update(0.1f);
                }

                // 100 − 2 shots × 10 damage = 80, compared to 3 decimal places; the far creep is
                // never hit.
                Assert.Equal(80f, near.Health.Value, 3);
                Assert.Equal(100f, far.Health.Value, 3);
            }
            finally
            {
                EntityManager.Dispose();
            }
        }

        static Node NewNode(string name, float x, float z)
        {
            // Every node is a Path tile at height 0, so ground entities may route over it.
            return new Node { Name = name, TileType = TileTypes.Path, CenterPosition = new Vector3(x, 0, z) };
        }

        [Fact]
        public void PathGoesAroundOccupiedNodeAndNoneWhenAllWaysAreBlocked()
        {
            // a - b - d and a - c - d: two ways from a to d.
            var a = NewNode("a", 0, 0);
            var b = NewNode("b", 100, 50);
            var c = NewNode("c", 100, -50);
            var d = NewNode("d", 200, 0);
            // Neighbours are listed in both directions, giving the two ways a–b–d and a–c–d.
            a.Neighbors = new[] { b, c };
            b.Neighbors = new[] { a, d };
            c.Neighbors = new[] { a, d };
            d.Neighbors = new[] { b, c };
            var paths = new PathManager(new[] { a, b, c, d });
            var flags = EntityFlags.Tower | EntityFlags.GroundOccupier;

            // With b occupied, Update reports a change and the ground path runs through c. The
            // returned list leaves out the start node a and ends with d.
            Assert.True(paths.TryAddOccupier(NewEntity(flags, b.CenterPosition), b));
            Assert.True(paths.Update());
            Assert.Equal(new[] { c, d }, paths.ShortestPath(a, d, PathTypes.Ground));
            Assert.True(paths.ExistsPath(a, d, PathTypes.Ground));

            // With c occupied as well, both ground ways are closed, while the Air path type still
            // finds a way, as the asserts expect.
            Assert.True(paths.TryAddOccupier(NewEntity(flags, c.CenterPosition), c));
            paths.Update();
            Assert.False(paths.ExistsPath(a, d, PathTypes.Ground));
            Assert.True(paths.ExistsPath(a, d, PathTypes.Air));
        }

        // A tornado lifts a ground creep by adding an in-air modifier: the creep then flies.
        [Fact]
        public void InAirModifierMakesAGroundCreepFly()
        {
            var creep = NewEntity(EntityFlags.Creep | EntityFlags.Ground, Vector3.zero);
            creep.Modifiers.Add(new Modifier(ModifierTypes.InAir, 1f));

            // Masking with Fly | Ground shows that the InAir modifier both sets Fly and clears
            // Ground.
            Assert.Equal(EntityFlags.Fly, creep.Modifiers.Flags & (EntityFlags.Fly | EntityFlags.Ground));
        }

        // A use price already read is read again lowered once a price reduction is added.
        [Fact]
        public void UsePriceReductionLowersACachedUsePrice()
        {
            var tower = NewEntity(EntityFlags.Tower, Vector3.zero);
            // A use price of 100, read once so that a value is cached before the reduction is
            // added.
            tower.Modifiers.Add(ModifierTypes.UsePrice, 100, ModifierGroups.None);
            Assert.Equal(100, tower.Modifiers.UsePrice);

            // Add returns the modifier it created, which is kept so the same one can be removed.
            // 100 lowered by 50 percent reads as 50, and after removal it reads 100 again.
            var reduction = tower.Modifiers.Add(ModifierTypes.UsePricePercentReduction, 50, ModifierGroups.None);
            Assert.Equal(50, tower.Modifiers.UsePrice);
            tower.Modifiers.Remove(reduction);
            Assert.Equal(100, tower.Modifiers.UsePrice);
        }
    }
}
