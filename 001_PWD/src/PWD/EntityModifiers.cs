/*
 * Holds an entity's live modifiers and a lazily computed, cached value for each modifier type.
 * Modifiers enter through Add and leave through Remove, and every change calls UpdateCache.
 * UpdateCache invalidates that type and, recursively, each type in its ModifiersData Affects list;
 * it also raises VisualModifierChanged for visible types and records the types in ChangingSet.
 * GetValue recomputes an invalid entry with ModifiersData.Get(type).Calculate(this). GetSum,
 * GetMult, GetMax and GetValues give raw aggregates of one type's modifiers. Flags derives air and
 * ground flags from the InAir and OnGround values and caches the result until those values or the
 * base flags change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
    public class EntityModifiers : ICloneable, IEnumerable<Modifier>
    {
        /// <summary>
        /// Explicit flag only; FastDead also reads true when the entity is not resurrectable or is
        /// underground.
        /// </summary>
        private bool _fastDead;

        /// <summary>
        /// Flags from construction plus any added by AddBaseFlags; the source from which Flags is
        /// derived.
        /// </summary>
        private EntityFlags _baseFlags;
        /// <summary>
        /// Cached result of Flags; null marks it stale so the next read recomputes it.
        /// </summary>
        private EntityFlags? _currentFlags = null;
        /// <summary>
        /// Cached value per modifier type, indexed by the enum's integer value; an entry is
        /// meaningful only where _validValues is true.
        /// </summary>
        private float[] _values;
        /// <summary>
        /// Per-type validity; false forces GetValue to recompute that entry on its next read.
        /// </summary>
        private bool[] _validValues;
        /// <summary>
        /// A HashSet, so a modifier equal to one already held is not added a second time.
        /// </summary>
        private HashSet<Modifier> _modifierSet;

        #region constructors 

        /// <summary>
        /// Both arrays are sized to ModifiersData.ModifiersCount, so every ModifierTypes value cast
        /// to int must be below that count. All entries start invalid, so the first read of each
        /// type computes it. A null fuseSettings falls back to the shared FuseSettings.Default
        /// instance.
        /// </summary>
        public EntityModifiers(EntityFlags flags, int rarity, int foilLevel, FuseSettings fuseSettings)
        {
            this.Rarity = rarity;
            this.FoilLevel = foilLevel;
            this._baseFlags = flags;
            // Starts as the raw base flags rather than null, so Flags does not derive air or
            // ground until an InAir or OnGround change, or AddBaseFlags, clears it.
            this._currentFlags = flags;
            this.FuseSettings = fuseSettings ?? FuseSettings.Default;
            _values = new float[ModifiersData.ModifiersCount];
            _validValues = new bool[ModifiersData.ModifiersCount];
            _modifierSet = new HashSet<Modifier>();
        }

        #endregion

        public FuseSettings FuseSettings { get; private set; }
        public int Rarity { get; private set; }
        public int FoilLevel { get; private set; }

        #region properties

        /// <summary>
        /// The setter sets only the explicit flag; the getter can still return true through
        /// Resurrectable or Underground.
        /// </summary>
        public bool FastDead { get { return _fastDead || !Resurrectable || Underground; } set { _fastDead = value; } }

        /// <summary>
        /// InAir takes precedence over OnGround. Example: base flags Ground with InAir &gt; 0 give
        /// Fly without Ground, even if OnGround is also positive.
        /// </summary>
        public EntityFlags Flags
        {
            get
            {
                if (!_currentFlags.HasValue)
                {
                    if (InAir)
                        _currentFlags = (_baseFlags | EntityFlags.Fly) & ~EntityFlags.Ground;
                    else
                        if (OnGround)
                            _currentFlags = (_baseFlags | EntityFlags.Ground) & ~EntityFlags.Fly;
                        else
                            _currentFlags = _baseFlags;
                }

                return _currentFlags.Value;
            }
        }

        /// <summary>
        /// Casts the float computed for ModifierTypes.None to a ModifierTypes value, truncating any
        /// fraction.
        /// </summary>
        public ModifierTypes UnivarsalModifier { get { return (ModifierTypes)GetValue(ModifierTypes.None); } }
        public float AttackPriority { get { return GetValue(ModifierTypes.AttackPriority); } }
        public float AttackPriorityEvent { get { return GetValue(ModifierTypes.AttackPriorityEvent); } }
        /// <summary>
        /// The boolean properties in this region read true only for strictly positive values, so a
        /// negative total reads as false.
        /// </summary>
        public bool TrueVision { get { return GetValue(ModifierTypes.TrueVision) > 0; } }
        /// <summary>
        /// Effectiveness is a percentage: 25 gives 1.25, 0 gives 1 and -100 gives 0.
        /// </summary>
        public float EffectivenessCoef { get { return 1 + GetValue(ModifierTypes.Effectiveness) / 100; } }

        public float MaxHP { get { return GetValue(ModifierTypes.MaxHP); } }
        public float MoveSpeed { get { return GetValue(ModifierTypes.MoveSpeed); } }
        public float Range { get { return GetValue(ModifierTypes.Range); } }
        public float Damage { get { return GetValue(ModifierTypes.Damage); } }
        public float DPS { get { return GetValue(ModifierTypes.DPS); } }
        public float FireRate { get { return GetValue(ModifierTypes.FireRate); } }
        public bool Misfired { get { return GetValue(ModifierTypes.Misfired) > 0; } }
        public float Cooldown { get { return GetValue(ModifierTypes.Cooldown); } }
        public float Duration { get { return GetValue(ModifierTypes.Duration); } }
        public float ToHitChanceBonus { get { return GetValue(ModifierTypes.ToHitChanceBonus); } }
        public float LiveTime { get { return GetValue(ModifierTypes.LiveTime); } }
        public float PlayerDamage { get { return GetValue(ModifierTypes.PlayerDamage); } }
        public float MaxPlayerDamage { get { return GetValue(ModifierTypes.MaxPlayerDamage); } }
        public float PrimeReward { get { return GetValue(ModifierTypes.PrimeReward); } }
        public bool Stun { get { return GetValue(ModifierTypes.Stun) > 0; } }
        public bool Recover { get { return GetValue(ModifierTypes.Recover) > 0; } }
        public bool Silence { get { return GetValue(ModifierTypes.Silence) > 0; } }
        public bool Fear { get { return GetValue(ModifierTypes.Fear) > 0; } }
        public bool Frozen { get { return GetValue(ModifierTypes.Frozen) > 0; } }
        public bool Poisoned { get { return GetValue(ModifierTypes.Poisoned) > 0; } }
        public bool Burn { get { return GetValue(ModifierTypes.Burn) > 0; } }
        public bool Accelerated { get { return GetValue(ModifierTypes.Accelerated) > 0; } }
        public bool Slowed { get { return GetValue(ModifierTypes.Slowed) > 0; } }
        public bool AntiSlow { get { return GetValue(ModifierTypes.AntiSlow) > 0; } }
        public bool AntiStun { get { return GetValue(ModifierTypes.AntiStun) > 0; } }
        public bool Defended { get { return GetValue(ModifierTypes.Defended) > 0; } }
        public bool Active { get { return GetValue(ModifierTypes.Active) > 0; } }
        public bool PriorityTarget { get { return GetValue(ModifierTypes.PriorityTarget) > 0; } }
        public bool Invisible { get { return GetValue(ModifierTypes.Stealth) > 0; } }
        public bool Underground { get { return GetValue(ModifierTypes.Underground) > 0; } }
        public bool InNight { get { return GetValue(ModifierTypes.InNight) > 0; } }
        public bool InFog { get { return GetValue(ModifierTypes.InFog) > 0; } }
        /// <summary>
        /// Tests for exactly zero, so any nonzero NotResurrected value, even a negative one, makes
        /// the entity not resurrectable.
        /// </summary>
        public bool Resurrectable { get { return GetValue(ModifierTypes.NotResurrected) == 0; } }
        public bool Cursed { get { return GetValue(ModifierTypes.Cursed) > 0; } }
        public float UniversalDamageResistance { get { return GetValue(ModifierTypes.UniversalDamageResistance); } }
        public float UniversalDamageVulnerability { get { return GetValue(ModifierTypes.UniversalDamageVulnerability); } }
        public float PenetrationChance { get { return GetValue(ModifierTypes.PenetrationChance); } }
        public float TotemDamagePercentBonus { get { return GetValue(ModifierTypes.TotemDamagePercentBonus); } }

        public bool Buffed { get { return GetValue(ModifierTypes.Buffed) > 0; } }
        public bool Buffed2 { get { return GetValue(ModifierTypes.Buffed2) > 0; } }
        public bool TornadoAffected { get { return GetValue(ModifierTypes.TornadoAffected) > 0; } }
        public bool Immortal { get { return GetValue(ModifierTypes.Immortal) > 0; } }
        public float CriticalChance { get { return GetValue(ModifierTypes.CriticalChance); } }
        public float DodgeChance { get { return GetValue(ModifierTypes.DodgeChance); } }
        public float MissChance { get { return GetValue(ModifierTypes.MissChance); } }

        public bool PrimeCarrier { get { return GetValue(ModifierTypes.PrimeCarrier) > 0; } }
        public bool PrimeAttracted { get { return GetValue(ModifierTypes.PrimeAttracted) > 0; } }
        public float PrimeCarrierDamagePercentBonus { get { return GetValue(ModifierTypes.PrimeCarrierDamagePercentBonus); } }
        /// <summary>
        /// The int cast truncates toward zero: 2.9 gives 2.
        /// </summary>
        public int FuseLevel { get { return (int)GetValue(ModifierTypes.FuseLevel); } }
        public float SellCoef { get { return GetValue(ModifierTypes.SellCoef); } }
        public bool Radiation { get { return GetValue(ModifierTypes.Radiation) > 0; } }
        public bool BuffImmune { get { return GetValue(ModifierTypes.BuffImmune) > 0; } }
        public bool MagicImmune { get { return GetValue(ModifierTypes.MagicImmune) > 0; } }
        public float LurkRangeReduction { get { return GetValue(ModifierTypes.LurkRangeReduction); } }

        public float BlockRange { get { return GetValue(ModifierTypes.BlockRange); } }
        public bool LockAura { get { return GetValue(ModifierTypes.LockAura) > 0; } }
        public int MaxUpgradeLevel { get { return (int)GetValue(ModifierTypes.MaxUpgradeLevel); } }
        public float UseCooldown { get { return GetValue(ModifierTypes.UseCooldown); } }
        public int UsePrice { get { return (int)GetValue(ModifierTypes.UsePrice); } }

        public bool InAir { get { return GetValue(ModifierTypes.InAir) > 0; } }
        public bool OnGround { get { return GetValue(ModifierTypes.OnGround) > 0; } }

        /// <summary>
        /// Stun or Fear blocks actions; Silence is not considered here.
        /// </summary>
        public bool CanDo { get { return !Stun && !Fear; } }
        /// <summary>
        /// Needs a positive CanMove value and no stun; fear alone does not stop movement here.
        /// </summary>
        public bool Moving { get { return GetValue(ModifierTypes.CanMove) > 0 && !Stun; } }
        /// <summary>
        /// Plain state set by callers, not derived from modifiers.
        /// </summary>
        public bool Aiming { get; set; }

        /// <summary>
        /// When non-null, UpdateCache adds each invalidated type that has ModifiersData, including
        /// types reached through Affects; this class never clears it.
        /// </summary>
        public HashSet<ModifierTypes> ChangingSet { get; set; }

        #endregion

        /// <summary>
        /// Clears only the cached Flags so the next read re-derives them from the new base; cached
        /// modifier values stay valid.
        /// </summary>
        public void AddBaseFlags(EntityFlags flag)
        {
            _baseFlags |= flag;
            _currentFlags = null;
        }

        public string GetValueString(ModifierTypes modType)
        {
            return ModifiersData.GetString(modType, GetValue(modType));
        }

        #region values

        /// <summary>
        /// An invalid entry is computed once through ModifiersData and then reused until
        /// UpdateCache clears it. Types without ModifiersData read as 0. Calculate receives this
        /// instance, so it may read other types through GetValue during the computation.
        /// </summary>
        public float GetValue(ModifierTypes modType)
        {
            var modTypeIndex = (int)modType;

            if (!_validValues[modTypeIndex])
            {
                var modData = ModifiersData.Get(modType);

                if (modData != null)
                    _values[modTypeIndex] = modData.Calculate(this);
                else
                    _values[modTypeIndex] = 0;
                // Set only after the value is stored, once Calculate has returned.
                _validValues[modTypeIndex] = true;
            }

            return _values[modTypeIndex];
        }

        /// <summary>
        /// Lazy; adding or removing modifiers while the sequence is enumerated invalidates the
        /// HashSet enumerator. Order follows the set and is not defined.
        /// </summary>
        public IEnumerable<float> GetValues(ModifierTypes modType)
        {
            foreach (var mod in _modifierSet)
            {
                if (mod.ModifierType == modType)
                    yield return mod.Value;
            }
        }

        /// <summary>
        /// Returns defautValue only when no modifier of the type exists. Example: values 5 and -2
        /// give 3, values that cancel give 0, and no match gives the default.
        /// </summary>
        public float GetSum(ModifierTypes modType, float defautValue = 0f)
        {
            float sum = 0;
            bool any = false;
            foreach (var mod in _modifierSet)
            {
                if (mod.ModifierType == modType)
                {
                    sum += mod.Value;
                    any = true;
                }
            }

            return any ? sum : defautValue;
        }

        /// <summary>
        /// Product seeded by the first matching value. Example: 1.5 and 2 give 3, any 0 makes the
        /// product 0, and no match gives defautValue (1 by default).
        /// </summary>
        public float GetMult(ModifierTypes modType, float defautValue = 1f)
        {
            float sum = 0;
            bool any = false;
            foreach (var mod in _modifierSet)
            {
                if (mod.ModifierType == modType)
                {
                    if (any)
                        sum *= mod.Value;
                    else
                    {
                        any = true;
                        sum = mod.Value;
                    }
                }
            }

            return any ? sum : defautValue;
        }

        /// <summary>
        /// Starting at float.MinValue lets the first finite value win. Example: 3, 7 and 5 give 7.
        /// A lone value equal to float.MinValue, or NaN, never exceeds max, so defaultValue is
        /// returned.
        /// </summary>
        public float GetMax(ModifierTypes modType, float defaultValue = 0)
        {
            float max = float.MinValue;
            bool any = false;
            foreach (var mod in _modifierSet)
            {
                if (mod.ModifierType == modType && mod.Value > max)
                {
                    max = mod.Value;
                    any = true;
                }
            }

            return any ? max : defaultValue;
        }

        #endregion

        #region Add, remove

        /// <summary>
        /// The cache is invalidated even when the set already held the modifier.
        /// </summary>
        public void Add(Modifier mod)
        {
            _modifierSet.Add(mod);
            UpdateCache(mod.ModifierType);
        }

        /// <summary>
        /// Returns the new Modifier so the caller can keep it and later pass it to Remove.
        /// </summary>
        public Modifier Add(ModifierSettings modSettings)
        {
            var mod = new Modifier(modSettings);
            Add(mod);
            return mod;
        }

        /// <summary>
        /// Like the overload above, but builds the modifier from a type, value and group.
        /// </summary>
        public Modifier Add(ModifierTypes modifierType, float value, ModifierGroups group = ModifierGroups.None)
        {
            Modifier mod = new Modifier(modifierType, value, group);
            Add(mod);
            return mod;
        }

        /// <summary>
        /// The cache is invalidated only when the modifier was actually present; false means
        /// nothing changed.
        /// </summary>
        public bool Remove(Modifier mod)
        {
            if (_modifierSet.Remove(mod))
            {
                UpdateCache(mod.ModifierType);
                return true;
            }
            return false;
        }

        public bool Containes(Modifier mod)
        {
            return _modifierSet.Contains(mod);
        }

        #endregion



        /// <summary>
        /// Raised from UpdateCache for visible types, including dependent types reached through
        /// Affects.
        /// </summary>
        public event Action<ModifierTypes> VisualModifierChanged;

        private void RaiseVisualModifierChanged(ModifierTypes modType)
        {
            if (VisualModifierChanged != null)
                VisualModifierChanged(modType);
        }
        
        #region interface

        /// <summary>
        /// Invalidation runs depth first through each Affects list, so a type reachable along
        /// several paths is invalidated and reported more than once. A type without ModifiersData
        /// is only marked invalid: it raises no event and is not added to ChangingSet.
        /// </summary>
        public void UpdateCache(ModifierTypes modType)
        {
            // Flags derives from these two types, so a change to either must reset the cached
            // flags.
            if (modType == ModifierTypes.InAir || modType == ModifierTypes.OnGround)
                _currentFlags = null;

            _validValues[(int)modType] = false;

            var modData = ModifiersData.Get(modType);

            if (modData != null)
            {
                for (var i = 0; i < modData.Affects.Length; i++)
                    UpdateCache(modData.Affects[i]);

                if (modData.IsVisible)
                    RaiseVisualModifierChanged(modType);

                if (ChangingSet != null)
                {
                    ChangingSet.Add(modType);
                }

            }

           
        }

        /// <summary>
        /// Compares computed values for every type that has registered data (only IsMain ones when
        /// onlyMain is set). Returns (type, this value, other value) for each exact float
        /// inequality. Reading the values fills both instances' caches.
        /// </summary>
        public Tuple<ModifierTypes, float, float>[] GetModifiersDifference(EntityModifiers other, bool onlyMain)
        {
            var diffs = new List<Tuple<ModifierTypes, float, float>>();
            // Data is indexed by the type's integer value, matching the cache arrays.
            for (var i = 0; i < ModifiersData.Data.Length; i++)
            {
                if (ModifiersData.Data[i] == null || (onlyMain && !ModifiersData.Data[i].IsMain))
                    continue;

                var modType = (ModifierTypes)i;
                var a = GetValue(modType);
                var b = other.GetValue(modType);
                
                if (a != b)
                    diffs.Add(new Tuple<ModifierTypes, float, float>(modType, a, b));
            }
            return diffs.ToArray();
        }

        #endregion



        public IEnumerator<Modifier> GetEnumerator()
        {
            return _modifierSet.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _modifierSet.GetEnumerator();
        }

        /// <summary>
        /// Copies cached values and validity, so the clone skips recomputation. The clone gets a
        /// new set with the same entries, so adding or removing on one side does not affect the
        /// other. FuseSettings stays the same shared instance. Event subscribers, ChangingSet,
        /// Aiming and _fastDead are not copied.
        /// </summary>
        public object Clone()
        {
            var clone = new EntityModifiers(this._baseFlags, this.Rarity, this.FoilLevel, this.FuseSettings);
            clone._currentFlags = this._currentFlags;

            this._values.CopyTo(clone._values, 0);
            this._validValues.CopyTo(clone._validValues, 0);

            clone._modifierSet = new HashSet<Modifier>(this._modifierSet);
            

            return clone;
        }
    }
}
