/*
 * Keys for level generation settings. Counts come as Min and Max pairs for totems, anomalies,
 * waves and creep types, and chance entries cover having zero to three totem or anomaly types.
 * Values are implicit, so inserting a key renumbers every key after it.
 */
using UnityEngine;

namespace PWD
{
    public enum MapLevelParameter
    {
        StartPrime,
        MaxTopologyLevel,
        MinTotemsCount,
        MaxTotemsCount,
        MinAnomaliesCount,
        MaxAnomaliesCount,
        MinWavesCount,
        MaxWavesCount,
        ZeroTotemTypeChance,
        OneTotemTypeChance,
        TwoTotemTypesChance,
        ThreeTotemTypesChance,
        ZeroAnomalyTypeChance,
        OneAnomalyTypeChance,
        TwoAnomalyTypesChance,
        ThreeAnomalyTypesChance,
        MinCreepMinorTypesCount,
        MaxCreepMinorTypesCount,
        MinCreepMajorTypesCount,
        MaxCreepMajorTypesCount,
        CreepBossTypesCount,
        MinorWavesCount,
        MajorWaveChance,
        EventChance,
        MinTopologyLevel,
        OneMoreMajorTypesChance,
        TwoMoreMajorTypesChance
    }
}
