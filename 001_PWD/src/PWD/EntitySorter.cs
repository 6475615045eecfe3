/*
 * Orders candidate entities by a chain of criteria chosen at construction. The static constructor
 * builds named preset arrays of EntityComparers and a table mapping each enum value to a static
 * comparison. The instance constructor turns a given array into a chain of delegates, binding
 * Distance and Path to instance methods that need the owning component. Compare walks that chain
 * and returns the first nonzero verdict, and the Sort overloads and First all go through it. Most
 * criteria score each entity 0 or 1 from Entity.Modifiers and subtract the scores, so the
 * higher-scoring entity usually gets a negative result and sorts ahead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD
{
    /// <summary>
    /// Implements IComparer&lt;Entity&gt; so an instance can be handed straight to List.Sort and
    /// OrderBy; ordering is ascending, so a negative Compare result puts entity1 first.
    /// </summary>
    public class EntitySorter : IComparer<Entity>
    {
        /// <summary>
        /// One signature for every criterion, static or bound to an instance, with the same sign
        /// convention as IComparer.Compare.
        /// </summary>
        private delegate int EntitySortDelegate(Entity entity1, Entity entity2);

        /// <summary>
        /// Built once in the static constructor and read by every instance. It holds only criteria
        /// that need no instance state, which is why Distance and Path are absent and are handled
        /// in the constructor.
        /// </summary>
        private static Dictionary<EntityComparers, EntitySortDelegate> _comparersDict;

        /// <summary>
        /// Criteria in priority order. An empty array makes the Sort overloads leave the input
        /// unchanged and makes Compare return 0.
        /// </summary>
        private EntitySortDelegate[] _comparers;
        /// <summary>
        /// Set only when the chain includes Distance or Path, the only criteria that read it; its
        /// Owner is the point distances are measured from.
        /// </summary>
        private IEntityComponent _component;

        /// <summary>
        /// Every preset starts with AttackPriority and ends with PrimeCarrier then Path, so a
        /// status-specific criterion only separates entities of equal attack priority, and path
        /// length settles what remains.
        /// </summary>
        static EntitySorter()
        {
            // Default сортировка | AttackPriority, затем идет CompareByPath, если пути нет - то расстояние
            DefaultSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.PrimeCarrier, EntityComparers.Path };

            PoisonSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.NoPoisoned, EntityComparers.PrimeCarrier, EntityComparers.Path };

            BurnSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.NoBurn, EntityComparers.PrimeCarrier, EntityComparers.Path };

            // The Slow, Clean, Stun and Fear presets put Creep before their status check, so
            // creeps win over non-creeps before slow, buff-immune, stun or fear state is looked
            // at.
            SlowSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.Creep, EntityComparers.NoSlowedAndNoAntiSlow, EntityComparers.PrimeCarrier, EntityComparers.Path };

            CleanSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.Creep, EntityComparers.NoBuffImune, EntityComparers.PrimeCarrier, EntityComparers.Path };

            WitcherSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.WitherTarget, EntityComparers.PrimeCarrier, EntityComparers.Path };

            CurseSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.NoCursed, EntityComparers.PrimeCarrier, EntityComparers.Path };

            StunSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.Creep, EntityComparers.NoStunedAndNoAntiStun, EntityComparers.PrimeCarrier, EntityComparers.Path };

            BossSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.Boss, EntityComparers.PrimeCarrier, EntityComparers.Path };

            FearSortSettings = new[] { EntityComparers.AttackPriority, EntityComparers.Creep, EntityComparers.NoFear, EntityComparers.PrimeCarrier, EntityComparers.Path };


            // Comparers
            _comparersDict = new Dictionary<EntityComparers, EntitySortDelegate>();
            // Dictionary.Add throws on a repeated key, so each EntityComparers value can be
            // registered only once here.
            _comparersDict.Add(EntityComparers.AttackPriority, CompareByAttackPriority);
            _comparersDict.Add(EntityComparers.AttackPriorityEvent, CompareByAttackPriorityEvent);
            _comparersDict.Add(EntityComparers.NoPoisoned, CompareByNotPoisoned);
            _comparersDict.Add(EntityComparers.Fly, CompareByFly);
            _comparersDict.Add(EntityComparers.Tower, CompareByTower);
            _comparersDict.Add(EntityComparers.Totem, CompareByTotem);
            _comparersDict.Add(EntityComparers.Boss, CompareByBoss);
            _comparersDict.Add(EntityComparers.Creep, CompareByCreep);
            _comparersDict.Add(EntityComparers.Hp, CompareByHp);
            _comparersDict.Add(EntityComparers.Stun, CompareByStun);
            _comparersDict.Add(EntityComparers.NoBurn, CompareByNotBurn);
            _comparersDict.Add(EntityComparers.NoBuffImune, CompareByNotBuffImune);
            _comparersDict.Add(EntityComparers.NoSlowedAndNoAntiSlow, CompareByNoSlowedAndNoAntiSlow);
            _comparersDict.Add(EntityComparers.NoStunedAndNoAntiStun, CompareByNoStunedAndNoAntiStun);
            _comparersDict.Add(EntityComparers.NoCursed, CompareByNoCursed);
            _comparersDict.Add(EntityComparers.NoFear, CompareByNoFear);
            _comparersDict.Add(EntityComparers.PrimeCarrier, ComparePrimeCarrier);
            _comparersDict.Add(EntityComparers.LowHp, CompareByLowHp);
            _comparersDict.Add(EntityComparers.WitherTarget, CompareByWitherTarget);
        }
        /// <summary>
        /// Translates the enum array into delegates position by position, keeping the caller's
        /// order as the priority order. Any value that is neither Distance nor Path and is missing
        /// from _comparersDict makes the indexer throw KeyNotFoundException. Example: {
        /// AttackPriority, Path } yields the static attack-priority delegate followed by
        /// CompareByPath bound to this instance, with _component stored.
        /// </summary>
        public EntitySorter(EntityComparers[] comparers, IEntityComponent component)
        {
            _comparers = new EntitySortDelegate[comparers.Length];

            for (int i = 0; i < comparers.Length; i++)
            {
                if (comparers[i] == EntityComparers.Distance)
                {
                    _component = component;
                    _comparers[i] = CompareByDistance;
                }
                else if (comparers[i] == EntityComparers.Path)
                {
                    _component = component;
                    _comparers[i] = CompareByPath;
                }
                else
                {
                    _comparers[i] = _comparersDict[comparers[i]];
                }
            }
       }

        public static EntityComparers[] DefaultSortSettings { get; private set; }
        public static EntityComparers[] BossSortSettings { get; private set; }
        public static EntityComparers[] PoisonSortSettings { get; private set; }
        public static EntityComparers[] BurnSortSettings { get; private set; }
        public static EntityComparers[] SlowSortSettings { get; private set; }
        public static EntityComparers[] CleanSortSettings { get; private set; }
        public static EntityComparers[] WitcherSortSettings { get; private set; }
        public static EntityComparers[] CurseSortSettings { get; private set; }
        public static EntityComparers[] StunSortSettings { get; private set; }
        public static EntityComparers[] FearSortSettings { get; private set; }

        /// <summary>
        /// Passes Compare as a Comparison delegate. Array.Sort is not stable, so entities that tie
        /// on every criterion may swap places.
        /// </summary>
        public void Sort(Entity[] entities)
        {
            if (_comparers.Length > 0)
                Array.Sort(entities,  Compare);
        }

        /// <summary>
        /// Uses this instance as the IComparer; List.Sort is also unstable when entities tie on
        /// every criterion.
        /// </summary>
        public void Sort(List<Entity> entities)
        {
            if (_comparers.Length > 0)
                entities.Sort(this);
        }

        public IEnumerable<Entity> Sort(IEnumerable<Entity> entities)
        {
            // OrderBy is stable and lazy: comparisons run only when the result is enumerated, so
            // modifier changes made before then still affect the order. With no criteria the same
            // sequence is returned.
            return (_comparers.Length > 0) ? entities.OrderBy(entity => entity, this) : entities;
        }

        /// <summary>
        /// Returns the entity that would sort first, in one linear pass rather than a full sort.
        /// Null or empty input gives null; a single entity or an empty chain gives entities[0].
        /// </summary>
        public Entity First(IList<Entity> entities)
        {
            if (entities == null || entities.Count == 0) return null;
            if (_comparers.Length > 0 && entities.Count > 1)
            {
                // Не используем OrderBy().First() для производительности

                Entity first = entities[0];
                for (int i = 1; i < entities.Count; i++)
                {
                    // Replacing only on a strictly positive result keeps the earliest of tied
                    // entities; for example, with attack priorities 1, 3, 3 the first entity with
                    // 3 is returned.
                    if (Compare(first, entities[i]) > 0)
                        first = entities[i];
                }
                return first;
            }
            return entities[0];
        }

        /// <summary>
        /// Lexicographic: criteria are tried in order and the first nonzero result decides, so
        /// later criteria only break ties left by earlier ones. If every criterion ties, or there
        /// are none, the result is 0.
        /// </summary>
        public int Compare(Entity entity1, Entity entity2)
        {
            int result = 0;

            for (int i = 0; i < _comparers.Length; i++)
            {
                result = _comparers[i](entity1, entity2);
                if (result != 0)
                    break;
            }

            return result;
        }

        /// <summary>
        /// Nearer to the owner comes first, by the values EntityManager.GetSqrDistance returns.
        /// Without an owner View every pair ties, which passes the decision to the next criterion.
        /// </summary>
        private int CompareByDistance(Entity entity1, Entity entity2)
        {
            if (_component.Owner.View == null)
                return 0;

            float distance1 = EntityManager.GetSqrDistance(entity1, _component.Owner);
            float distance2 = EntityManager.GetSqrDistance(entity2, _component.Owner);

            if (distance1 < distance2)
                return -1;
            else if (distance1 == distance2)
                return 0;
            else
                return 1;
        }

        private static int CompareByBoss(Entity entity1, Entity entity2)
        {
            // boss first
            int boss1 = (((long)entity1.Modifiers.Flags & (long)EntityFlags.Boss) > 0) ? 1 : 0;
            int boss2 = (((long)entity2.Modifiers.Flags & (long)EntityFlags.Boss) > 0) ? 1 : 0;
            // If only entity1 is a boss, boss2 - boss1 = 0 - 1 = -1 and entity1 sorts ahead; both
            // or neither give 0.
            return boss2 - boss1;
        }

        private static int CompareByCreep(Entity entity1, Entity entity2)
        {
            // creep first
            int creep1 = (((long)entity1.Modifiers.Flags & (long)EntityFlags.Creep) > 0) ? 1 : 0;
            int creep2 = (((long)entity2.Modifiers.Flags & (long)EntityFlags.Creep) > 0) ? 1 : 0;
            // Same 0/1 flag pattern as CompareByBoss, applied to the Creep bit.
            return creep2 - creep1;
        }

        /// <summary>
        /// Entities without LockAura score 1 and come first. Only when neither has LockAura are
        /// both scores replaced by the Golem bit, so golems then come first. If either has
        /// LockAura, the lock-aura scores decide, and two lock-aura entities tie.
        /// </summary>
        private static int CompareByWitherTarget(Entity entity1, Entity entity2)
        {
            // no lock aura first, then golem first
            var lockAura1 = entity1.Modifiers.LockAura ? 0 : 1;
            var lockAura2 = entity2.Modifiers.LockAura ? 0 : 1;

            // Example: both entities lack lock aura, entity1 is a golem and entity2 is not; the
            // scores become 1 and 0, so the result is -1 and entity1 goes first.
            if(lockAura1 == 1 && lockAura2 == 1)
            {
                lockAura1 = (((long)entity1.Modifiers.Flags & (long)EntityFlags.Golem) > 0) ? 1 : 0;
                lockAura2 = (((long)entity2.Modifiers.Flags & (long)EntityFlags.Golem) > 0) ? 1 : 0;
            }

            return lockAura2 - lockAura1;
        }


        private static int CompareByTotem(Entity entity1, Entity entity2)
        {
            // totem first
            int totem1 = (((long)entity1.Modifiers.Flags & (long)EntityFlags.Totem) > 0) ? 1 : 0;
            int totem2 = (((long)entity2.Modifiers.Flags & (long)EntityFlags.Totem) > 0) ? 1 : 0;
            // Totem bit, same pattern: a totem sorts ahead of a non-totem.
            return totem2 - totem1;
        }

        private static int CompareByTower(Entity entity1, Entity entity2)
        {
            // tower first
            int tower1 = (((long)entity1.Modifiers.Flags & (long)EntityFlags.Tower) > 0) ? 1 : 0;
            int tower2 = (((long)entity2.Modifiers.Flags & (long)EntityFlags.Tower) > 0) ? 1 : 0;
            // Tower bit, same pattern: a tower sorts ahead of a non-tower.
            return tower2 - tower1;
        }

        private static int CompareByFly(Entity entity1, Entity entity2)
        {
            // fly first
            int fly1 = (((long)entity1.Modifiers.Flags & (long)EntityFlags.Fly) > 0) ? 1 : 0;
            int fly2 = (((long)entity2.Modifiers.Flags & (long)EntityFlags.Fly) > 0) ? 1 : 0;
            // Fly bit, same pattern: a flying entity sorts ahead of one that does not fly.
            return fly2 - fly1;
        }

        private static int CompareByNotPoisoned(Entity entity1, Entity entity2)
        {
            //not poisoned second
            int poison1 = (entity1.Modifiers.Poisoned) ? 0 : 1;
            int poison2 = (entity2.Modifiers.Poisoned) ? 0 : 1;
            // An entity that is not Poisoned scores 1, so when only entity1 is unpoisoned the
            // result is 0 - 1 = -1 and the unpoisoned entity sorts ahead.
            return poison2 - poison1;
        }

        private static int CompareByNotBurn(Entity entity1, Entity entity2)
        {
            //not burned second
            int burn1 = (entity1.Modifiers.Burn) ? 0 : 1;
            int burn2 = (entity2.Modifiers.Burn) ? 0 : 1;
            // Same scoring for Burn: an entity without Burn sorts ahead.
            return burn2 - burn1;
        }

        private static int CompareByNotBuffImune(Entity entity1, Entity entity2)
        {
            //not buffimune second
            int buffImune1 = (entity1.Modifiers.BuffImmune) ? 0 : 1;
            int buffImune2 = (entity2.Modifiers.BuffImmune) ? 0 : 1;
            // Same scoring for BuffImmune: an entity without BuffImmune sorts ahead.
            return buffImune2 - buffImune1;
        }

        private static int CompareByLockAura(Entity entity1, Entity entity2)
        {
            //not lock aura second
            int lockAura1 = (entity1.Modifiers.LockAura) ? 0 : 1;
            int lockAura2 = (entity2.Modifiers.LockAura) ? 0 : 1;
            // Same scoring for LockAura: an entity without LockAura sorts ahead.
            return lockAura2 - lockAura1;
        }


        private static int ComparePrimeCarrier(Entity entity1, Entity entity2)
        {
            //prime first
            int prime1 = (entity1.Modifiers.PrimeCarrier) ? 1 : 0;
            int prime2 = (entity2.Modifiers.PrimeCarrier) ? 1 : 0;

            // A PrimeCarrier entity scores 1 and sorts ahead.
            return prime2 - prime1;
        }

        private static int CompareByNoCursed(Entity entity1, Entity entity2)
        {
            //not cursed second
            int curse1 = (entity1.Modifiers.Cursed) ? 0 : 1;
            int curse2 = (entity2.Modifiers.Cursed) ? 0 : 1;
            // An entity that is not Cursed sorts ahead.
            return curse2 - curse1;
        }

        private static int CompareByNoFear(Entity entity1, Entity entity2)
        {
            //not fear second
            int fear1 = (entity1.Modifiers.Fear) ? 0 : 1;
            int fear2 = (entity2.Modifiers.Fear) ? 0 : 1;
            // An entity without Fear sorts ahead.
            return fear2 - fear1;
        }

        private static int CompareByStun(Entity entity1, Entity entity2)
        {
            //not stuned second
            int stun1 = (entity1.Modifiers.Stun) ? 0 : 1;
            int stun2 = (entity2.Modifiers.Stun) ? 0 : 1;
            // The operands here are in the opposite order from the other status comparisons. When
            // only entity1 is unstunned the result is 1 - 0 = 1, so stunned entities sort ahead.
            return stun1 - stun2;
        }

        private int CompareByPath(Entity entity1, Entity entity2)
        {
            int length1 = GetPathLength(entity1);
            int length2 = GetPathLength(entity2);

            // The shorter path length comes first; the difference gives the sign directly.
            return length1 - length2;
        }

        /// <summary>
        /// Has three fallbacks. A creep without its own Path borrows its Source's PathLength. Any
        /// other entity without a Path, and any Totem even when it has one, gets 10000, plus the
        /// GetSqrDistance value cast to int when the owner has a View. The offset ranks these after
        /// entities whose path length is under 10000.
        /// </summary>
        private int GetPathLength(Entity entity1)
        {
            if (entity1.Path == null)
            {
                if (entity1.Modifiers.Flags.Is( EntityFlags.Creep) && entity1.Source != null && entity1.Source.Path != null)
                {
                    return entity1.Source.Path.PathLength;
                }
                else
                {
                    if (_component.Owner.View == null)
                        return 10000;
                    else
                        return 10000 + (int)EntityManager.GetSqrDistance(entity1, _component.Owner);
                }
            }
            else
            {
                if (entity1.Modifiers.Flags.Is(EntityFlags.Totem))
                {
                    if (_component.Owner.View == null)
                        return 10000;
                    else
                        return 10000 + (int)EntityManager.GetSqrDistance(entity1, _component.Owner);
                }
                else
                    return entity1.Path.PathLength;
            }
        }

        /// <summary>
        /// The highest Health.Value comes first; an entity with no Health counts as 0.
        /// </summary>
        private static int CompareByHp(Entity entity1, Entity entity2)
        {
            float hp1 = (entity1.Health != null) ? entity1.Health.Value : 0;
            float hp2 = (entity2.Health != null) ? entity2.Health.Value : 0;

            if (hp1 > hp2)
                return -1; //MAX HEALTH FIRST
            else if (hp1 == hp2)
                return 0;
            else
                return 1;
        }

        /// <summary>
        /// Mirror of CompareByHp: the lowest value comes first, and since a missing Health counts
        /// as 0, such entities come ahead of any with positive health.
        /// </summary>
        private static int CompareByLowHp(Entity entity1, Entity entity2)
        {
            float hp1 = (entity1.Health != null) ? entity1.Health.Value : 0;
            float hp2 = (entity2.Health != null) ? entity2.Health.Value : 0;

            if (hp1 > hp2)
                return 1; //Low HP First
            else if (hp1 == hp2)
                return 0;
            else
                return -1;
        }


        /// <summary>
        /// A higher Modifiers.AttackPriority comes first. Every preset starts with this criterion,
        /// so it outranks all the others in them.
        /// </summary>
        private static int CompareByAttackPriority(Entity entity1, Entity entity2)
        {
            float priority1 = entity1.Modifiers.AttackPriority;
            float priority2 = entity2.Modifiers.AttackPriority;

            if (priority1 > priority2)
                return -1; //HIGH PRIORITY FIRST
            else if (priority1 == priority2)
                return 0;
            else
                return 1;
        }

        /// <summary>
        /// Same ordering on AttackPriorityEvent. It is reached only when a caller's array names it,
        /// since no preset includes it.
        /// </summary>
        private static int CompareByAttackPriorityEvent(Entity entity1, Entity entity2)
        {
            float priority1 = entity1.Modifiers.AttackPriorityEvent;
            float priority2 = entity2.Modifiers.AttackPriorityEvent;

            if (priority1 > priority2)
                return -1; //HIGH PRIORITY FIRST
            else if (priority1 == priority2)
                return 0;
            else
                return 1;
        }

        private static int CompareByNoSlowedAndNoAntiSlow(Entity entity1, Entity entity2)
        {
            // An entity that is neither Slowed nor AntiSlow scores 1 and sorts ahead; either flag
            // alone scores 0.
            int hp1 = (entity1.Modifiers.Slowed || entity1.Modifiers.AntiSlow) ? 0 : 1;
            int hp2 = (entity2.Modifiers.Slowed || entity2.Modifiers.AntiSlow) ? 0 : 1;
            return hp2 - hp1;
        }
        private static int CompareByNoStunedAndNoAntiStun(Entity entity1, Entity entity2)
        {
            // Same as above for Stun and AntiStun: only an entity with neither flag scores 1.
            int hp1 = (entity1.Modifiers.Stun || entity1.Modifiers.AntiStun) ? 0 : 1;
            int hp2 = (entity2.Modifiers.Stun || entity2.Modifiers.AntiStun) ? 0 : 1;
            return hp2 - hp1;
        }
    }
}
