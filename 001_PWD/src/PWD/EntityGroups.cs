/*
 * Declares a long-backed flags enum whose single-bit members combine with OR. Composite members
 * serve as masks for whole categories: layers, pack types, immunities, defenses and counters. A
 * test such as (value & PackGroups) != 0 tells whether any pack flag is set.
 */
using System;

namespace PWD
{
  /// <summary>
  /// With Flags, ToString prints a combined value as a comma-separated list of names.
  /// </summary>
  [Flags]
  public enum EntityGroups : long
  {
    None = 0,
    Service = 1,
    HardCounter = 2,
    Underground = 4,
    Ground = 8,
    Air = 16, // 0x0000000000000010
    UndergroundLight = 32, // 0x0000000000000020
    GroundLight = 64, // 0x0000000000000040
    AirLight = 128, // 0x0000000000000080
    LayerGroupsBase = Air | Ground | Underground, // 0x000000000000001C
    LayerGroupsLight = AirLight | UndergroundLight | GroundLight, // 0x00000000000000E0
    LayerGroups = LayerGroupsLight | LayerGroupsBase, // 0x00000000000000FC
    /// <summary>
    /// Combines only the light layers with Service, not the base layers, so the value is 0xE0 | 0x1
    /// = 0xE1, which is 225.
    /// </summary>
    LayersAndService = LayerGroupsLight | Service,
    Single = 256, // 0x0000000000000100
    Swarm = 512, // 0x0000000000000200
    Boss = 1024, // 0x0000000000000400
    PackGroups = Boss | Swarm | Single, // 0x0000000000000700
    ControlOrImmune = 2048, // 0x0000000000000800
    MagicOrImmune = 4096, // 0x0000000000001000
    ImmunityGroups = MagicOrImmune | ControlOrImmune, // 0x0000000000001800
    DamageAffectControlImmunes = 8192, // 0x0000000000002000
    Teleport = 16384, // 0x0000000000004000
    Armor = 32768, // 0x0000000000008000
    LongRange = 65536, // 0x0000000000010000
    Frost = 131072, // 0x0000000000020000
    DefenseGroups = Frost | LongRange | Armor | Teleport, // 0x000000000003C000
    TargetDamage = 262144, // 0x0000000000040000
    AOEDamage = 524288, // 0x0000000000080000
    Stealth = 1048576, // 0x0000000000100000
    StealthAlways = 2097152, // 0x0000000000200000
    Necromancy = 4194304, // 0x0000000000400000
    Buffing = 8388608, // 0x0000000000800000
    SelfBuff = 16777216, // 0x0000000001000000
    Fog = 33554432, // 0x0000000002000000
    Summon = 67108864, // 0x0000000004000000
    AggroTotemsSpawn = 134217728, // 0x0000000008000000
    Totems = 268435456, // 0x0000000010000000
    /// <summary>
    /// DefIsUnit is bit 29 (0x20000000) and lies outside every composite mask here.
    /// </summary>
    DefIsUnit = 536870912,
    /// <summary>
    /// Covers bits 18 to 28, from TargetDamage (0x40000) to Totems (0x10000000).
    /// </summary>
    CounterGroups = Totems | AggroTotemsSpawn | Summon | Fog | SelfBuff | Buffing | Necromancy | StealthAlways | Stealth | AOEDamage | TargetDamage, // 0x000000001FFC0000
  }
}
