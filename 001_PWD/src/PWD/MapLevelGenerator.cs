/*
 * Generates randomized map levels and their spawn data for a session: the map's topology groups,
 * the paths creeps walk, the creep type set, the entities placed before play, and the timed waves
 * with a boss aura level. GenerateMapLevel drives the first stage. It runs GetGroups, the
 * list-filling GetMapNodes, GeneratePathSettings, GenerateCreepSet and GenerateStartEntities in
 * that order, over one shared GraphPathFinder and node lists that the callees mutate.
 * GenerateSpawnSettings is the second stage: it turns the stored BaseSpawnSettings into waves
 * through GenerateSpawnWaves and adds difficulty from start entities and creep types. Every random
 * choice uses the passed System.Random when it is not null and UnityEngine.Random otherwise, so a
 * seeded generator makes a run repeatable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX;

namespace PWD
{
    public static class MapLevelGenerator
    {
        /// <summary>
        /// Diagnostic text for the generation in progress. GenerateMapLevel and GenerateSpawnWaves
        /// start it with a fresh header and later steps append to it. GetGroups appends only when
        /// it is non-null, while the list-filling GetMapNodes appends unconditionally, which C#
        /// string concatenation allows even from null.
        /// </summary>
        private static string _log;

        /// <summary>
        /// Filters candidate totem types against those already chosen. A type is kept only when its
        /// entity settings exist and, if it has GenerationSettings, it occurs in result fewer than
        /// MaxCount times; a type without GenerationSettings has no cap. Example: MaxCount 2 with
        /// the key already twice in result drops the type, so later draws can no longer pick it.
        /// </summary>
        private static ItemWeight[] ValidateTotems(IList<ItemWeight> source, List<string> result)
        {
            return source.Where((s) =>
            {
                var t = SettingsStorage.GetEntitySettings(s.Key);
                if (t != null)
                {
                    // Counting occurrences by key is what enforces the per-type cap; a MaxCount of
                    // 0 excludes the type before it is chosen even once.
                    if (t.GenerationSettings != null)
                        return result.Where(r => r == s.Key).Count() < t.GenerationSettings.MaxCount;
                    return true;
                }
                // Keys with no entity settings are dropped rather than kept, so unknown names
                // never reach a spawn entry.
                return false;
            }).ToArray();
        }

        /// <summary>
        /// Picks 0 to 3 totem types from four chances treated as cumulative bands over [0, sum).
        /// Example: chances 10, 20, 30, 40 give a sum of 100. A roll of 25 is not below 10 but is
        /// below 30, so the result is 1; a roll of 95 lands in the last band and gives 3.
        /// </summary>
        public static int GetTotemTypesCount(MapLevelParameters parameters, System.Random random)
        {
            var maxValue = parameters.ZeroTotemTypeChance + parameters.OneTotemTypeChance + parameters.TwoTotemTypesChance + parameters.ThreeTotemTypesChance;
            var value = random != null ? random.Next(maxValue) : UnityEngine.Random.Range(0, (int)maxValue);
            if (value < parameters.ZeroTotemTypeChance)
                return 0;
            if (value < (SecureInt) (parameters.ZeroTotemTypeChance + parameters.OneTotemTypeChance))
                return 1;
            if (value < (SecureInt)(parameters.ZeroTotemTypeChance + parameters.OneTotemTypeChance + parameters.TwoTotemTypesChance))
                return 2;
            if (value < (SecureInt)(parameters.ZeroTotemTypeChance + parameters.OneTotemTypeChance + parameters.TwoTotemTypesChance + parameters.ThreeTotemTypesChance))
                return 3;
            // Reached when every chance is zero: both random sources then return 0 for the empty
            // range, and 0 is below none of the zero thresholds.
            return 0;
        }

        /// <summary>
        /// Same cumulative band scheme as GetTotemTypesCount, applied to the four anomaly chances;
        /// all-zero chances also fall through to 0.
        /// </summary>
        public static int GetAnomalyTypesCount(MapLevelParameters parameters, System.Random random)
        {
            var maxValue = parameters.ZeroAnomalyTypeChance + parameters.OneAnomalyTypeChance + parameters.TwoAnomalyTypesChance + parameters.ThreeAnomalyTypesChance;
            var value = random != null ? random.Next(maxValue) : UnityEngine.Random.Range(0, (int)maxValue);
            if (value < parameters.ZeroAnomalyTypeChance)
                return 0;
            if (value < (SecureInt)(parameters.ZeroAnomalyTypeChance + parameters.OneAnomalyTypeChance))
                return 1;
            if (value < (SecureInt)(parameters.ZeroAnomalyTypeChance + parameters.OneAnomalyTypeChance + parameters.TwoAnomalyTypesChance))
                return 2;
            if (value < (SecureInt)(parameters.ZeroAnomalyTypeChance + parameters.OneAnomalyTypeChance + parameters.TwoAnomalyTypesChance + parameters.ThreeAnomalyTypesChance))
                return 3;
            return 0;
        }

        /// <summary>
        /// Builds count totem names from at most typesCount types. Each drawn type is placed once
        /// first. The remaining slots are then filled by draws among the drawn types, with
        /// ValidateTotems re-run after each addition so MaxCount caps hold. Example: count 4 with
        /// types A (MaxCount 1) and B (no cap) gives [A, B]; A is then filtered out and B fills the
        /// rest, giving [A, B, B, B]. The result is shorter than count when every type reaches its
        /// cap.
        /// </summary>
        private static string[] GetTotems(int count, int typesCount, ItemWeight[] availableTotems, System.Random random)
        {
            // With no candidates, returns an empty array before any random draw, so the random
            // sequence is not advanced.
            if (availableTotems.Length == 0)
                return new string[0];

            // Draws the types for this level by the Weight selector; the later fills never add a
            // type outside this set.
            var types = RandomUtils.GetRandomItems(availableTotems, typesCount, item => item.Weight, true, random);
            var totems = new List<string>();
            if (types.Length > 0)
            {
                // Take(count) covers the case of more drawn types than slots: only the first count
                // types appear.
                totems.AddRange(types.Select(t => t.Key).Take(count));
                // Filtering right after seeding matters: a type with MaxCount 1 has already used
                // its only slot.
                types = ValidateTotems(types, totems);
                while (types.Length > 0 && totems.Count < count)
                {
                    var totem = RandomUtils.GetRandomItem(types, item => item.Weight, random).Key;
                    // A null key ends the fill instead of looping on it.
                    if (totem != null)
                    {
                        totems.Add(totem);
                        types = ValidateTotems(types, totems);
                    }
                    else
                        break;
                }
            }
            return totems.ToArray();
        }

        /// <summary>
        /// Builds count anomaly names from at most typesCount drawn types. Unlike totems there is
        /// no per-type cap, so types repeat freely. When towerDamageEffect is set, anomalies whose
        /// groups include TargetDamage or AOEDamage are removed from the pool first.
        /// GenerateMapLevel sets that flag when the creep set already has one of those groups.
        /// </summary>
        private static string[] GetAnomalies(int count, int typesCount, bool towerDamageEffect, ItemWeight[] availableAnomalies, System.Random random)
        {
            if (towerDamageEffect)
                availableAnomalies = availableAnomalies.Where(item => (item.EntitySettings.Groups & (EntityGroups.TargetDamage | EntityGroups.AOEDamage)) == 0).ToArray();
            
            // An empty draw leaves the result empty, since the fill below runs only when types
            // were drawn.
            var anomalies = RandomUtils.GetRandomItems(availableAnomalies, typesCount, item => item.Weight, true, random);
            var results = new List<string>();
            if (anomalies.Length > 0)
            {
                // Each drawn type is used once before any repeats, trimmed to count when there are
                // more types than slots.
                results.AddRange(anomalies.Select(t => t.Key).Take(count));
                // Fills the rest by draws among the chosen types; a null draw stops the fill so
                // the loop cannot spin.
                while (results.Count < count)
                {
                    var item = RandomUtils.GetRandomItem(anomalies, a => a.Weight, random);
                    if (item != null)
                        results.Add(item.Key);
                    else
                        break;
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Fisher–Yates shuffle of the sub-range [startIndex, startIndex + length): each slot swaps
        /// with a random slot at or after it. Both random sources take an exclusive upper bound
        /// here, so the last reachable index is startIndex + length - 1. Ranges shorter than 2 are
        /// left unchanged.
        /// </summary>
        private static void Shuffle<T>(List<T> source, int startIndex, int length, System.Random random)
        {
            if (length < 2)
                return;
            // The final slot is skipped because its only possible swap partner is itself.
            for (var i = startIndex; i < startIndex + length - 1; ++i)
            {
                var rnd = random != null ? random.Next(i, startIndex + length) : UnityEngine.Random.Range(i, startIndex + length);
                var temp = source[i];
                source[i] = source[rnd];
                source[rnd] = temp;
            }
        }

        /// <summary>
        /// Reorders the wave creep list in place, position by position. For slot i it collects
        /// later entries whose MinWaveIndex is at most i and swaps a random one into place. When
        /// the previous two slots hold the same settings, the creep of slot i-1 is skipped so no
        /// creep fills three slots in a row. If nothing qualifies, those repeats are allowed after
        /// all, or else the entry with the smallest MinWaveIndex is taken. The last slot keeps
        /// whatever remains.
        /// </summary>
        private static void ShuffleWaves(List<EntitySettings> result, System.Random random)
        {
            if (result.Count < 2)
                return;

            var canSwap = new List<int>();
            bool wasLast;

            // Carries over whether the two slots before the current one hold the same settings; it
            // is recomputed after each swap.
            var prevWasSuper = false;
            for (var i = 0; i < result.Count - 1; ++i)
            {
                canSwap.Clear();
                wasLast = false;
                for (var j = i; j < result.Count; ++j)
                {
                    // MinWaveIndex is compared with the slot index, so a creep with MinWaveIndex 3
                    // can occupy slot 3, the fourth wave, at the earliest.
                    if (result[j].GenerationSettings.MinWaveIndex <= i)
                    {
                        // wasLast records that an entry was eligible but rejected only as a third
                        // repeat; this decides which fallback runs below.
                        if (prevWasSuper)
                        {
                            if (result[j] != result[i - 1])
                                canSwap.Add(j);
                            else
                                wasLast = true;
                        }
                        else
                            canSwap.Add(j);
                    }
                }

                // An empty candidate list means either every eligible entry was a repeat or no
                // remaining entry is allowed at this slot yet.
                if (canSwap.Count == 0)
                {
                    // Repeats are allowed here rather than breaking the MinWaveIndex order.
                    if (wasLast)
                    {
                        for (var j = i; j < result.Count; ++j)
                        {
                            if (result[j].GenerationSettings.MinWaveIndex <= i)
                                canSwap.Add(j);
                        }
                    }
                    else
                    {
                        // No remaining entry is allowed yet, so the one with the lowest
                        // MinWaveIndex is moved forward. Example: remaining values 5 and 3 at slot
                        // 2 move the entry with 3 into slot 2.
                        var value = int.MaxValue;
                        var index = i + 1;
                        for (var j = i; j < result.Count; ++j)
                        {
                            if (value > result[j].GenerationSettings.MinWaveIndex)
                            {
                                value = result[j].GenerationSettings.MinWaveIndex;
                                index = j;
                            }
                        }
                        canSwap.Add(index);
                    }
                }
               
                // Uniform choice among the candidates; slot i itself is a candidate when it
                // qualifies, so the entry may stay put.
                var rnd = random != null ? random.Next(canSwap.Count) : UnityEngine.Random.Range(0, canSwap.Count);
                var swapIndex = canSwap[rnd];
                var temp = result[i];
                result[i] = result[swapIndex];
                result[swapIndex] = temp;

                // Updated after the swap so the next slot sees the settled pair at i-1 and i.
                prevWasSuper = i >= 1 && result[i] == result[i - 1];
            }
        }

        /// <summary>
        /// Fills authored wave slots with creep settings. Slots with an EntityName use that entity;
        /// the others are grouped by their Group string into "minor", "major" and "boss". Every
        /// available type of a group is first placed once in a random slot of that group, then the
        /// remaining slots are filled by Weight. Example: 5 minor slots and 2 minor types put each
        /// type in one random slot and draw the other 3. All boss slots receive one shared boss,
        /// and slots with any other Group stay null.
        /// </summary>
        private static EntitySettings[] GenarateCreepsToWaves(WaveSettings[] waves, ItemWeight[] creepSet, string bossName, System.Random random)
        {
            // A named boss overrides the creep set; null is kept otherwise, so a boss is drawn
            // only when a boss slot exists.
            var bossSetting = ! string.IsNullOrEmpty(bossName) ? SettingsStorage.GetEntitySettings(bossName) : null;
            var minorIndices = new List<int>();
            var majorIndices = new List<int>();
            var bossIndices = new List<int>();
            var result = new List<EntitySettings>();
            // result keeps one entry per authored wave in order, so index i always refers to
            // waves[i].
            for (var i = 0; i < waves.Length; ++i)
            {
                if (!string.IsNullOrEmpty(waves[i].EntityName))
                    result.Add(SettingsStorage.GetEntitySettings(waves[i].EntityName));
                else
                {
                    result.Add(null);
                    switch (waves[i].Group)
                    {
                        case "minor":
                            minorIndices.Add(i);
                            break;
                        case "major":
                            majorIndices.Add(i);
                            break;
                        case "boss":
                            bossIndices.Add(i);
                            break;
                    }
                }
            }

            if (minorIndices.Count > 0)
            {
                var availableMinorSet = creepSet.Where(item => item.EntitySettings.GenerationSettings != null && item.EntitySettings.GenerationSettings.Group == EntityGenerationGroups.Minor).ToArray();
                if (availableMinorSet.Length == 0)
                    Log.Warning(LogChannels.SessionGenerator, "GenarateCreepsToWaves: availableMinorCreeps Length == 0");

                if (availableMinorSet.Length > 0)
                {
                    // Walks the types in set order and gives each a random remaining slot,
                    // removing that slot so no slot is written twice.
                    for (var i = 0; i < availableMinorSet.Length; ++i)
                    {
                        if (minorIndices.Count > 0)
                        {
                            var index = random != null ? random.Next(minorIndices.Count) : UnityEngine.Random.Range(0, minorIndices.Count);
                            result[minorIndices[index]] = availableMinorSet[i].EntitySettings;
                            minorIndices.RemoveAt(index);
                        }
                        else
                            break;
                    }

                    // Slots left after every type got one are filled by Weight from the same
                    // subset.
                    for (var i = 0; i < minorIndices.Count; ++i)
                    {
                        result[minorIndices[i]] = RandomUtils.GetRandomItem(availableMinorSet, item => item.Weight, random).EntitySettings;
                    }
                }
            }

            if (majorIndices.Count > 0)
            {
                var availableMajorSet = creepSet.Where(item => item.EntitySettings.GenerationSettings != null && item.EntitySettings.GenerationSettings.Group == EntityGenerationGroups.Major).ToArray();
                if (availableMajorSet.Length == 0)
                    Log.Warning(LogChannels.SessionGenerator, "GenarateCreepsToWaves: availableMajorCreeps Length == 0");

                if (availableMajorSet.Length > 0)
                {
                    for (var i = 0; i < availableMajorSet.Length; ++i)
                    {
                        if (majorIndices.Count > 0)
                        {
                            var index = random != null ? random.Next(majorIndices.Count) : UnityEngine.Random.Range(0, majorIndices.Count);
                            result[majorIndices[index]] = availableMajorSet[i].EntitySettings;
                            majorIndices.RemoveAt(index);
                        }
                        else
                            break;
                    }

                    for (var i = 0; i < majorIndices.Count; ++i)
                    {
                        result[majorIndices[i]] = RandomUtils.GetRandomItem(availableMajorSet, item => item.Weight, random).EntitySettings;
                    }
                }
            }

            if (bossIndices.Count > 0)
            {
                // Without a named boss, one boss is drawn from the creep set entries marked
                // IsBoss, and the same settings fill every boss slot.
                if (bossSetting == null)
                {
                    var availableBossSet = creepSet.Where(item => item.EntitySettings.GenerationSettings != null && item.EntitySettings.GenerationSettings.IsBoss).ToArray();
                    if (availableBossSet.Length == 0)
                        Log.Warning(LogChannels.SessionGenerator, "GenarateCreepsToWaves: availableBossCreeps Length == 0");

                    bossSetting = RandomUtils.GetRandomItem(availableBossSet, item => item.Weight, random).EntitySettings;
                }
                for (var i = 0; i < bossIndices.Count; ++i)
                {
                    result[bossIndices[i]] = bossSetting;
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Builds the ordered creep list for procedurally generated waves. One wave is held back
        /// for a boss whenever a boss candidate exists. The rest are split between major and minor
        /// types, each type is added once, and the remaining slots are filled by Weight.
        /// ShuffleWaves then orders the list, and the boss is inserted BeforLastWave places from
        /// the end. Example: 15 waves with a boss leave 14; 2 major types and majorCreepChance 25
        /// give max(2, 14 × 25 / 100 = 3) = 3 majors and 11 minors; BeforLastWave 2 puts the boss
        /// at index 12 with two waves after it.
        /// </summary>
        private static EntitySettings[] GetCreepsInWaves(int wavesCount, ItemWeight[] availableCreeps, float majorCreepChance, string bossName, System.Random random)
        {
            var result = new List<EntitySettings>(wavesCount);
            //Выбираем минориков
            var availableMinorCreeps = availableCreeps.Where(item => item.EntitySettings.GenerationSettings != null && item.EntitySettings.GenerationSettings.Group == EntityGenerationGroups.Minor).ToArray();
            if (availableMinorCreeps.Length == 0)
                Log.Warning(LogChannels.SessionGenerator, "GetCreepsInWaves: availableMinorCreeps Length == 0");

            //Выбираем мажорников
            var availableMajorCreeps = availableCreeps.Where(item => item.EntitySettings.GenerationSettings != null && item.EntitySettings.GenerationSettings.Group == EntityGenerationGroups.Major).ToArray();
            //Выбираем боссов
            ItemWeight[] availableBossCreeps;
            // With no boss name, bosses come from the available creeps flagged IsBoss. A given
            // name becomes the only candidate, so its weight of 100 does not affect the draw.
            if (string.IsNullOrEmpty(bossName))
                availableBossCreeps = availableCreeps.Where(item => item.EntitySettings.GenerationSettings != null && item.EntitySettings.GenerationSettings.IsBoss).ToArray();
            else
                availableBossCreeps = new[] { new ItemWeight(bossName, 100) };

            // The boss wave is reserved before the split, so the boss is in addition to the minors
            // and majors, not one of them.
            if (availableBossCreeps.Length > 0)
                wavesCount--;

            var majorCreepCount = 0;

            // With no minor types at all, every non-boss wave is major. Otherwise the major count
            // is at least the number of major types, so each can appear once; the percentage part
            // is truncated to an integer.
            if (availableMajorCreeps.Length > 0)
            {
                if (availableMinorCreeps.Length == 0)
                    majorCreepCount = wavesCount;
                else
                    majorCreepCount = Math.Max(availableMajorCreeps.Length, (int)(wavesCount * majorCreepChance / 100));
            }

            // Minors take whatever waves the majors leave.
            var minorCreepCount = wavesCount - majorCreepCount;
            // Each minor type is placed once, in set order, before any repeats.
            for (var i = 0; i < availableMinorCreeps.Length && i < minorCreepCount; ++i)
            {
                result.Add(availableMinorCreeps[i].EntitySettings);
            }

            // Tops up by Weight; a null draw from an empty minor set ends the loop instead of
            // spinning.
            while (result.Count < minorCreepCount)
            {
                var item = availableMinorCreeps.GetRandomItemOrDefault(c => c.Weight, random);
                if (item != null)
                    result.Add(item.EntitySettings);
                else
                    break;
            }

            // Resets the count to what was actually added. The major loop below can then measure
            // its own additions as result.Count minus this value, even when minors ran short.
            minorCreepCount = result.Count;

            for (var i = 0; i < availableMajorCreeps.Length && i < majorCreepCount; ++i)
            {
                result.Add(availableMajorCreeps[i].EntitySettings);
            }

            // Same top-up for majors, counting only entries added after the minors.
            while (result.Count - minorCreepCount < majorCreepCount)
            {
                var item = availableMajorCreeps.GetRandomItemOrDefault(c => c.Weight, random);
                if (item != null)
                    result.Add(item.EntitySettings);
                else
                    break;
            }

            // Shuffling happens before the boss is inserted, so the position set by BeforLastWave
            // is kept.
            ShuffleWaves(result, random);
            
            if (availableBossCreeps.Length > 0)
            {
                var item = availableBossCreeps.GetRandomItem(c => c.Weight, random);
                // BeforLastWave comes from the drawn boss's own settings and counts positions from
                // the end of the list.
                var beforLastWave = item.EntitySettings.GenerationSettings.BeforLastWave;
                int pos = result.Count - beforLastWave;
                // A BeforLastWave larger than the list puts the boss first; 0 appends it as the
                // last wave.
                if (pos < 0)
                    pos = 0;

                if (pos >= result.Count)
                    result.Add(item.EntitySettings);
                else
                    result.Insert(pos, item.EntitySettings);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Draws the creep types for a level: bossCount bosses, then minorCount minors, then
        /// majorCount majors, each by Weight from the matching subset. When exactly one boss is
        /// drawn and it belongs to BossMajor, one fewer major is drawn as long as at least one
        /// remains, so the boss counts toward the majors. Example: majorCount 3 with a BossMajor
        /// boss draws 2 majors. The result may be shorter than requested when a subset is small.
        /// </summary>
        private static ItemWeight[] GetCreeps(int minorCount, int majorCount, int bossCount, ItemWeight[] availableCreeps, System.Random random)
        {
            var list = new List<ItemWeight>();
            if (bossCount > 0)
            {
                list.AddRange(RandomUtils.GetRandomItems(availableCreeps.Where(item =>
                {
                    if (item.EntitySettings.GenerationSettings.IsBoss)
                        return true;
                    return false;
                }).ToArray(), bossCount, item => item.Weight, true, random));

                // list.Count is checked right after the boss draw, so here it equals the number of
                // bosses drawn.
                if (list.Count == 1 && list[0].EntitySettings.GenerationSettings.Group == EntityGenerationGroups.BossMajor && majorCount >= 2)
                    majorCount--;
            }

            if (minorCount > 0)
            {
                list.AddRange(RandomUtils.GetRandomItems(availableCreeps.Where(item =>
                {
                    if (item.EntitySettings.GenerationSettings.Group == EntityGenerationGroups.Minor)
                        return true;
                    return false;
                }).ToArray(), minorCount, item => item.Weight, true, random));
            }

            if (majorCount > 0)
            {
                list.AddRange(RandomUtils.GetRandomItems(availableCreeps.Where(item =>
                {
                    if (item.EntitySettings.GenerationSettings.Group == EntityGenerationGroups.Major)
                        return true;
                    return false;
                }).ToArray(), majorCount, item => item.Weight, true, random));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Reports whether a map point's stored map level still matches its current settings. The
        /// map name must equal the settings map name. For at least one candidate topology, meaning
        /// the single SettingsName or each SettingsPool entry, every stored group must exist by
        /// name and its chosen SettingName must be in that group's allowed list. Missing level
        /// settings, or no topology that accepts all groups, return false; the outcome is logged
        /// either way.
        /// </summary>
        public static bool IsValidTopology(MapPointState mapPointState)
        {
            var levelName = mapPointState.GetCurrentLevelName();
            var mapLevelSettings = SettingsStorage.GetMapLevelSettings(levelName);
            if (mapLevelSettings == null)
                return false;

            // The generator settings depend on how many times the point was completed, so the same
            // point can have different valid topologies over time.
            var complete = (int) mapPointState.CompleteCount;
            var generatorSettings = mapLevelSettings.GetGeneratorSettings(complete);
            var groups = mapPointState.MapLevel.Groups;
            var mapName = mapPointState.MapLevel.MapName;

            if (mapName != mapLevelSettings.MapName)
                return false;

            // A single SettingsName takes precedence over the pool, matching the choice GetGroups
            // makes when generating.
            var settingsList = new List<string>();
            if (!string.IsNullOrEmpty(generatorSettings.SettingsName))
            {
                settingsList.Add(generatorSettings.SettingsName);
            }
            else if (generatorSettings.SettingsPool != null && generatorSettings.SettingsPool.Length > 0)
            {
                for (int i = 0; i < generatorSettings.SettingsPool.Length; i++)
                {
                    settingsList.Add(generatorSettings.SettingsPool[i].Name);
                }
            }

            for (int j = 0; j < settingsList.Count; j++)
            {
                var settingName = settingsList[j];
                var mapGroupsSettings = MapLoader.LoadMapSettings(mapName, settingName);

                var isValid = true;
                foreach (var gs in groups)
                {
                    // Groups are matched by Name; the first topology group with that name is used.
                    var group = mapGroupsSettings.Groups.Where(g => g.Name == gs.Name).FirstOrDefault();
                    if (group == null)
                    {
                        isValid = false;
                        break;
                    }

                    // group.SettingName is the list of allowed setting names; the stored choice
                    // must be one of them.
                    if (!group.SettingName.Contains(gs.SettingName))
                    {
                        isValid = false;
                        break;
                    }
                }
                // The first topology that accepts every group ends the search, and later
                // candidates are not loaded.
                if (isValid)
                {
                    Log.Info(LogChannels.SessionGenerator, "Topology is Valid. mapPoint {0} mapName {1} groups {2}", mapPointState.PointName, mapName, string.Join(", ", groups.Select(g => g.ToString()).ToArray()));
                    return true;
                }
            }

            Log.Warning(LogChannels.SessionGenerator, "Topology is Not Valid!! mapPoint {0} mapName {1} groups {2}", mapPointState.PointName, mapName, string.Join(", ", groups.Select(g => g.ToString()).ToArray()));
            return false;
        }

        /// <summary>
        /// Chooses a topology and one setting per group. A non-empty SettingsName is used directly
        /// and leaves difficaltyInc at 0. Otherwise a pool entry is drawn by Weight and its
        /// DifficaltyInc becomes the output. A group with one allowed setting takes it, a group
        /// with several picks one uniformly, and a group with an empty list is skipped with a
        /// warning.
        /// </summary>
        private static GroupSetting[] GetGroups(string mapName, GeneratorSettings settings, int maxTopologyLevel, int minTopologyLevel, System.Random random, out float difficaltyInc)
        {
            string settingsName = null;
            difficaltyInc = 0;
            if (!string.IsNullOrEmpty(settings.SettingsName))
            {
                settingsName = settings.SettingsName;
                if (_log != null)
                    _log += string.Format(" topology: {0}", settingsName);
            }
            else if (settings.SettingsPool != null && settings.SettingsPool.Length > 0)
            {
                var topologySettings = settings.SettingsPool;
                // The level filter applies only when the range is valid, with max at least 0 and
                // at least min. Example: pool levels 1, 2 and 3 with min 2 and max 2 keep only
                // level 2. If no entry falls in the range, the whole pool is used instead.
                if (maxTopologyLevel >= 0 && maxTopologyLevel >= minTopologyLevel)
                {
                    var availableSettings = settings.SettingsPool.Where(item => item.Level <= maxTopologyLevel && item.Level >= minTopologyLevel).ToArray();
                    if (availableSettings.Length > 0)
                        topologySettings = availableSettings;
                }

                // The drawn topology supplies both the settings name loaded below and the
                // difficulty increment stored on the spawn settings.
                var topology = RandomUtils.GetRandomItem(topologySettings, item => item.Weight, random);
                if (_log != null)
                    _log += string.Format(" topology: {0}(level {1})", topology.Name, topology.Level);

                settingsName = topology.Name;
                difficaltyInc = topology.DifficaltyInc;
            }
            else
                Debug.LogError("Не найдено settingsName");

            var mapGroupsSettings = MapLoader.LoadMapSettings(mapName, settingsName);
            var list = new List<GroupSetting>();
            foreach (var groupsSetting in mapGroupsSettings.Groups)
            {
                // Null and empty setting lists both count as empty.
                if(groupsSetting.SettingName != null && groupsSetting.SettingName.Count > 0)
                {
                    if (groupsSetting.SettingName.Count == 1)
                        list.Add(new GroupSetting {Name = groupsSetting.Name, SettingName = groupsSetting.SettingName[0]});
                    else
                    {
                        var rnd = random != null ? random.Next(groupsSetting.SettingName.Count) : UnityEngine.Random.Range(0, groupsSetting.SettingName.Count);
                        list.Add(new GroupSetting { Name = groupsSetting.Name, SettingName = groupsSetting.SettingName[rnd] });
                    }
                }
                else
                {
                    Debug.LogWarning("Пустой список SettingName");
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns an integer in [minValue, maxValue] with both ends included; the random sources
        /// take an exclusive upper bound, hence maxValue + 1. Equal bounds return that value
        /// without drawing, and reversed bounds return maxValue without drawing. Example: 2 and 4
        /// draw Next(2, 5), giving 2, 3 or 4; 5 and 3 return 3.
        /// </summary>
        private static int GenerateValue(int minValue, int maxValue, System.Random random)
        {
            if (minValue == maxValue)
                return minValue;
            if (minValue > maxValue)
                return maxValue;

            return (random != null ? random.Next(minValue, maxValue + 1) : UnityEngine.Random.Range(minValue, maxValue + 1));
        }

        /// <summary>
        /// Picks uniformly one node from startNodes that differs from finishNode and ignoreNode and
        /// has a path to finishNode in pathFinder; returns null when none qualifies. With
        /// ignoreNode left null, only finishNode itself is excluded.
        /// </summary>
        private static Node GetStartNode(Node finishNode, IList<Node> startNodes, GraphPathFinder pathFinder, System.Random random, Node ignoreNode = null)
        {
            var curStartNodes = new List<Node>();
            foreach (var node in startNodes)
            {
                if (node != finishNode && node != ignoreNode && pathFinder.ExistsPath(node, finishNode))
                    curStartNodes.Add(node);
            }

            // The random draw happens only when there is a candidate, so an empty result does not
            // consume a random number.
            if(curStartNodes.Count != 0)
            {
                var index = random != null ? random.Next(curStartNodes.Count) : UnityEngine.Random.Range(0, curStartNodes.Count);
                return curStartNodes[index];
            }
            else
                return null;
        }

        /// <summary>
        /// Applies the same filter as GetStartNode, without ignoreNode or a random choice, and
        /// returns every qualifying node. GeneratePathSettings also passes finish nodes here to
        /// list those that have a path to the prime node.
        /// </summary>
        private static List<Node> GetAllStartNodes(Node finishNode, IList<Node> startNodes, GraphPathFinder pathFinder)
        {
            var curStartNodes = new List<Node>();
            foreach (var node in startNodes)
            {
                if (node != finishNode && pathFinder.ExistsPath(node, finishNode))
                    curStartNodes.Add(node);
            }
            return curStartNodes;
        }

        /// <summary>
        /// Loads the map's nodes keyed by Name and sets each node's TileType from the tile lists of
        /// the level's chosen group settings. Tile IDs with no matching node are logged and
        /// skipped. ToDictionary throws on duplicate node names.
        /// </summary>
        public static Dictionary<string, Node> GetMapNodes(MapLevel mapLevel)
        {
            var tileMap = MapLoader.LoadMap(mapLevel.MapName);
            var nodesForDict = tileMap.GetNodes();
            var nodes = nodesForDict.ToDictionary(node => node.Name);

            foreach (var groupSetting in mapLevel.Groups)
            {
                var groupSettings = MapLoader.LoadGroupSettings(mapLevel.MapName, groupSetting.Name, groupSetting.SettingName);

                foreach (var tileSettings in groupSettings.tileList)
                {
                    Node node;
                    if (!nodes.TryGetValue(tileSettings.ID.ToString(), out node))
                    {
                        Log.Error(LogChannels.SessionGenerator, " Cant find node " + tileSettings.ID + " : " + _log);
                        continue;
                    }

                    // Groups are applied in order, so a tile listed in two groups ends with the
                    // type from the later one.
                    node.TileType = tileSettings.Type;
                }
            }
            return nodes;
        }

        /// <summary>
        /// Loads nodes like the single-argument overload and also sorts them into the caller's
        /// lists. Start and finish tiles go to startNodes and/or finishNodes, and a tile can be
        /// both; prime tiles go to primeNodes. Every other tile can be an anomaly spot (build node
        /// not flagged CantSpawnAnomaly), a totem spot (path or build node not flagged
        /// CantSpawnTotem) and an event spot (path node), and may be in several of these. The lists
        /// are appended to, not cleared.
        /// </summary>
        public static Dictionary<string, Node> GetMapNodes(MapLevel mapLevel, List<Node> startNodes, List<Node> finishNodes, List<Node> primeNodes, List<Node> nodesForAnomalies, List<Node> nodesForTotems, List<Node> nodesForEvents)
        {
            var tileMap = MapLoader.LoadMap(mapLevel.MapName);
            var nodesForDict = tileMap.GetNodes();
            var nodes = nodesForDict.ToDictionary(node => node.Name);

            // Appends the chosen group settings to the shared log; the list is closed with "]"
            // after the loop.
            _log += " settingGroup: [ ";

            foreach (var groupSetting in mapLevel.Groups)
            {
                var groupSettings = MapLoader.LoadGroupSettings(mapLevel.MapName, groupSetting.Name, groupSetting.SettingName);

                _log += " " + groupSetting.SettingName;

                foreach (var tileSettings in groupSettings.tileList)
                {
                    Node node;
                    if (!nodes.TryGetValue(tileSettings.ID.ToString(), out node))
                    {
                        Log.Error(LogChannels.SessionGenerator, " Cant find node " + tileSettings.ID + " : " + _log);
                        continue;
                    }

                    node.TileType = tileSettings.Type;

                    // Start and finish tiles are never also prime or spawn spots, because those
                    // checks sit in else branches.
                    if (node.TileType.IsStartOrFinish())
                    {
                        if (node.TileType.IsValidStart())
                            startNodes.Add(node);
                        if (node.TileType.IsValidFinish())
                            finishNodes.Add(node);
                    }
                    else if (node.TileType.IsValidPrime())
                        primeNodes.Add(node);
                    else
                    {
                        if (!node.CantSpawnAnomaly && node.IsBuildNode)
                            nodesForAnomalies.Add(node);

                        if (!node.CantSpawnTotem && (node.IsPathNode || node.IsBuildNode))
                            nodesForTotems.Add(node);

                        if (node.IsPathNode)
                            nodesForEvents.Add(node);
                    }
                }
            }

            _log += "]";

            return nodes;
        }

        /// <summary>
        /// Produces the paths creeps walk, plus the prime node when there is one. Authored paths
        /// are copied, and their first interior prime waypoint becomes the prime node. PvP modes
        /// build one path start → prime → finish. Raid builds one loop path that starts and ends at
        /// the same node through the prime. Endless builds two paths from different starts into one
        /// finish, and all other modes build one start → finish path. The passed lists are mutated
        /// as candidates are rejected or used, and GenerateMapLevel throws on an empty result.
        /// </summary>
        public static PathSettings[] GeneratePathSettings(GeneratorSettings settings, SessionMode sessionMode, GraphPathFinder pathFinder, Dictionary<string, Node> nodes, List<Node> startNodes, List<Node> finishNodes, List<Node> primeNodes, System.Random random, out Node primeNode)
        {
            var list = new List<PathSettings>();
            primeNode = null;
            // Authored paths take precedence over the session mode.
            if (settings.SpawnGeneratorSettings.Paths != null)
            {
                list.AddRange(settings.SpawnGeneratorSettings.Paths);
                foreach (var path in list)
                {
                    // Only interior waypoints are checked, since the first and last are start and
                    // finish; the first prime found stops both loops. A waypoint name missing from
                    // nodes makes the indexer throw.
                    for (int i = 1; i < path.Waypoints.Length - 1; i++)
                    {
                        var node = nodes[path.Waypoints[i]];
                        if (node.TileType.IsValidPrime())
                        {
                            primeNode = node;
                            break;
                        }
                    }

                    if (primeNode != null)
                        break;
                }
            }
            else if (sessionMode == SessionMode.PvpSetup
                || sessionMode == SessionMode.PvpAttack
                || sessionMode == SessionMode.PvpLeague)
            {
                // Runs once on success. When a candidate fails, i-- followed by continue brings i
                // back to 0 and retries. Each retry removes one entry from primeNodes or
                // startNodes, so the loop ends once those lists run out.
                for (var i = 0; i < 1; ++i)
                {
                    if (primeNodes.Count == 0)
                    {
                        if (i == 0)
                            Log.Error(LogChannels.SessionGenerator, _log + " Empty list primeNodes");
                        break;
                    }

                    // A prime node survives a retry that only discarded a start node, so the same
                    // prime is tried with the remaining starts.
                    if (primeNode == null)
                    {
                        var index = random != null ? random.Next(primeNodes.Count) : UnityEngine.Random.Range(0, primeNodes.Count);
                        primeNode = primeNodes[index];
                    }

                    // The start must have a path to the prime; a prime that no start reaches is
                    // removed and another is drawn.
                    var startNode = GetStartNode(primeNode, startNodes, pathFinder, random);
                    if(startNode == null)
                    {
                        if (i == 0)
                        {
                            primeNodes.Remove(primeNode);
                            i--;
                            primeNode = null;
                            continue;
                        }
                        break;
                    }

                    Node finishNode = null;

                    // GetAllStartNodes is reused with finishNodes to list finish candidates that
                    // have a path to the prime.
                    var curFinishNodes = GetAllStartNodes(primeNode, finishNodes, pathFinder);

                    if (curFinishNodes.Count == 0)
                    {
                        if (i == 0)
                        {
                            primeNodes.Remove(primeNode);
                            i--;
                            primeNode = null;
                            continue;
                        }
                        break;
                    }

                    // If the only finish reaching the prime is the chosen start itself, that start
                    // is removed and the step is retried, so start and finish always differ.
                    if (curFinishNodes.Count == 1 && curFinishNodes[0] == startNode)
                    {
                        startNodes.Remove(startNode);
                        i--;
                        continue;
                    }

                    // Otherwise the start is dropped from the finish candidates, which still
                    // leaves at least one.
                    curFinishNodes = curFinishNodes.Where(n => n != startNode).ToList();

                    var index2 = random != null ? random.Next(curFinishNodes.Count) : UnityEngine.Random.Range(0, curFinishNodes.Count);
                    finishNode = curFinishNodes[index2];

                    // Path names are 1-based positions in the list, so the first path is "1".
                    list.Add(new PathSettings
                    {
                        Name = (list.Count + 1).ToString(),
                        Waypoints = new[] { startNode.Name, primeNode.Name, finishNode.Name }
                    });
                }

            }
            else if (sessionMode == SessionMode.Raid)
            {
                // Only nodes that are both start and finish can close a loop path.
                var ffNodes = startNodes.Intersect(finishNodes).ToList();
                Node ffNode = null;
                for (var i = 0; i < 1; ++i)
                {
                    if (primeNodes.Count == 0)
                    {
                        if (i == 0)
                            Log.Error(LogChannels.SessionGenerator, _log + " Empty list primeNodes");
                        break;
                    }

                    if (primeNode == null)
                    {
                        var index = random != null ? random.Next(primeNodes.Count) : UnityEngine.Random.Range(0, primeNodes.Count);
                        primeNode = primeNodes[index];
                    }

                    // A prime with no loop node that reaches it is removed from primeNodes and
                    // another prime is tried.
                    ffNode = GetStartNode(primeNode, ffNodes, pathFinder, random);
                    if(ffNode == null)
                    {
                        if (i == 0)
                        {
                            primeNodes.Remove(primeNode);
                            i--;
                            primeNode = null;
                            continue;
                        }
                        break;
                    }
                    ffNodes.Remove(ffNode);

                    // The same node is the first and last waypoint, so creeps leave by the node
                    // they entered.
                    list.Add(new PathSettings
                    {
                        Name = (list.Count+1).ToString(),
                        Waypoints = new[] { ffNode.Name, primeNode.Name, ffNode.Name }
                    });
                }
            }
            else if (sessionMode == SessionMode.Endless)
            {
                // Finishes are tried in random order, and each tried finish is removed from the
                // caller's list whether or not it is used.
                if (finishNodes.Count == 0)
                    Log.Error(LogChannels.SessionGenerator, _log + " Empty list finishNodes");

                while (finishNodes.Count != 0)
                {
                    var index = random != null ? random.Next(finishNodes.Count) : UnityEngine.Random.Range(0, finishNodes.Count);
                    var endNode = finishNodes[index];
                    var curStartNodes = GetAllStartNodes(endNode, startNodes, pathFinder);
                    finishNodes.Remove(endNode);
                    // A finish needs at least two reachable starts. The first finish that has them
                    // ends the search; if none has, no path is produced.
                    if (curStartNodes.Count >= 2)
                    {
                        // Each pick is removed from curStartNodes, so the two paths start at
                        // different nodes.
                        for (var i = 0; i < 2; ++i)
                        {
                            var index2 = random != null ? random.Next(curStartNodes.Count) : UnityEngine.Random.Range(0, curStartNodes.Count);
                            var startNode = curStartNodes[index2];
                            list.Add(new PathSettings
                            {
                                Name = (list.Count + 1).ToString(),
                                Waypoints = new[] {startNode.Name, endNode.Name}
                            });
                            curStartNodes.Remove(startNode);
                        }
                        break;
                    }
                }
            }
            else
            {
                // Runs once on success. A finish that no start reaches is removed and the step
                // retried, so the loop ends when finishNodes runs out.
                for (var i = 0; i < 1; ++i)
                {
                    if (finishNodes.Count == 0)
                    {
                        if (i == 0)
                            Log.Error(LogChannels.SessionGenerator, _log + " Empty list finishNodes");
                        break;
                    }
                    if (startNodes.Count == 0)
                    {
                        if (i == 0)
                            Log.Error(LogChannels.SessionGenerator, _log + " Empty list startNodes");
                        break;
                    }

                    var index = random != null ? random.Next(finishNodes.Count) : UnityEngine.Random.Range(0, finishNodes.Count);
                    var endNode = finishNodes[index];

                    // The chosen finish is passed as the node to avoid, so start and finish
                    // differ.
                    var startNode = GetStartNode(endNode, startNodes, pathFinder, random);
                    if (startNode == null)
                    {
                        finishNodes.Remove(endNode);
                        i--;
                        continue;
                    }

                    // The used start is removed from both caller lists, since a node can be in
                    // both.
                    startNodes.Remove(startNode);
                    finishNodes.Remove(startNode);
                    list.Add(new PathSettings
                    {
                        Name = (list.Count + 1).ToString(),
                        Waypoints = new[] { startNode.Name, endNode.Name }
                    });
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Builds the entities placed before play. Anomaly and totem pools and type counts come
        /// from parameters, unless StartEntitySet lists anomaly or totem entities; these then
        /// replace the pool, with the type count capped at 3. Authored StartEntities are copied,
        /// and unnamed ones in the "anomaly" or "totem" group get names from GetAnomalies and
        /// GetTotems. Otherwise a random event is chosen and totems (unless the event is
        /// night_magic), anomalies and the event are placed on free nodes, marking tiles as they
        /// go. Talent events and a prime_mine on the prime node are added in both cases.
        /// </summary>
        public static SpawnEntitySettings[] GenerateStartEntities(GeneratorSettings settings, int playerLevel, MapLevelParameters parameters, GraphPathFinder pathFinder, bool towerDamageEffect, Dictionary<string,Node> nodes, List<Node> nodesForAnomalies, List<Node> nodesForTotems, List<Node> nodesForEvents, Node primeNode, Node[] startFinishNodes, System.Random random)
        {
            var list = new List<SpawnEntitySettings>();
            SpawnEntitySettings primeMineSettings = null;

            // The type count is drawn before the StartEntitySet check, so a random number is used
            // even when the authored set replaces it.
            var anomalyTypesCount = GetAnomalyTypesCount(parameters, random);
            var availableAnomalies = parameters.AvailableAnomalies;
            if (settings.SpawnGeneratorSettings.StartEntitySet != null)
            {
                var startAnomalyEntities = settings.SpawnGeneratorSettings.StartEntitySet.Where(item =>
                {
                    var setting = SettingsStorage.GetEntitySettings(item.Key);
                    return (setting.Flags & EntityFlags.Anomaly) == EntityFlags.Anomaly;
                }).ToArray();
                if (startAnomalyEntities.Length != 0)
                {
                    availableAnomalies = startAnomalyEntities;
                    // Example: an authored set with 5 anomaly types gives a type count of 3; with
                    // 2 it gives 2.
                    anomalyTypesCount = Mathf.Min(startAnomalyEntities.Length, 3);
                }
            }
            
            var totemTypesCount = GetTotemTypesCount(parameters, random);
            var availableTotems = parameters.AvailableTotems;
            if (settings.SpawnGeneratorSettings.StartEntitySet != null)
            {
                var startTotemEntities = settings.SpawnGeneratorSettings.StartEntitySet.Where(item =>
                {
                    var setting = SettingsStorage.GetEntitySettings(item.Key);
                    // Totem candidates exclude entities that are also flagged Portal.
                    return (setting.Flags & EntityFlags.Totem) == EntityFlags.Totem && (setting.Flags & EntityFlags.Portal) == 0;
                }).ToArray();
                if (startTotemEntities.Length != 0)
                {
                    availableTotems = startTotemEntities;
                    totemTypesCount = Mathf.Min(startTotemEntities.Length, 3);
                }
            }

            if (settings.SpawnGeneratorSettings.StartEntities != null)
            {
                var anomalies = new List<SpawnEntitySettings>();
                var totems = new List<SpawnEntitySettings>();

                // Each authored entry is copied into a new SpawnEntitySettings, so later name
                // assignments do not change the generator settings.
                foreach (var startEntity in settings.SpawnGeneratorSettings.StartEntities)
                {
                    var entity = new SpawnEntitySettings();
                    entity.PathName = startEntity.PathName;
                    entity.EntityName = startEntity.EntityName;
                    entity.CheckDead = startEntity.CheckDead;
                    entity.SpawnTileName = startEntity.SpawnTileName;
                    // A Count of 0 means one entity.
                    entity.Count = startEntity.Count == 0 ? 1 : (int)startEntity.Count;
                    entity.AdditionalModifiers = startEntity.AdditionalModifiers;

                    // Remembering an authored prime_mine prevents a second one from being added at
                    // the end.
                    if (startEntity.EntityName == "prime_mine")
                        primeMineSettings = entity;

                    // Only unnamed entries are grouped for generation; a Group other than
                    // "anomaly" or "totem" leaves the entry unnamed.
                    if (string.IsNullOrEmpty(entity.EntityName))
                    {
                        switch (startEntity.Group)
                        {
                            case "anomaly":
                                anomalies.Add(entity);
                                break;
                            case "totem":
                                totems.Add(entity);
                                break;
                        }
                    }

                    // The same object sits in list and in anomalies or totems, so names assigned
                    // below show up in the returned array.
                    list.Add(entity);
                }

                if (anomalies.Count > 0)
                {
                    var rostAnomalies = GetAnomalies(anomalies.Count, anomalyTypesCount, towerDamageEffect,
                        availableAnomalies, random);
                    // If fewer names come back than there are slots, the remaining entries stay
                    // unnamed.
                    for (var i = 0; i < rostAnomalies.Length; ++i)
                        anomalies[i].EntityName = rostAnomalies[i];
                }

                if (totems.Count > 0)
                {
                    var rostTotems = GetTotems(totems.Count, totemTypesCount, availableTotems, random);
                    for (var i = 0; i < rostTotems.Length; ++i)
                        totems[i].EntityName = rostTotems[i];
                }
            }
            else
            {
                var eventName = string.Empty;
                // The event roll below uses a percentage; an authored StartEntitySet with event
                // entities forces it to 100.
                var eventChance = (int)parameters.EventChance;
                var availableEvents = parameters.AvailableEvents;

                if (settings.SpawnGeneratorSettings.StartEntitySet != null)
                {
                    var startEventEntities = settings.SpawnGeneratorSettings.StartEntitySet.Where(item =>
                    {
                        var setting = SettingsStorage.GetEntitySettings(item.Key);
                        return (setting.Flags & EntityFlags.Event) == EntityFlags.Event;
                    }).ToArray();
                    if (startEventEntities.Length != 0)
                    {
                        eventChance = 100;
                        availableEvents = startEventEntities;
                    }
                }
                // The roll is in 0..99, so a chance of 30 hits on 30 of the 100 values. A random
                // number is drawn even when no event can be picked.
                var rnd = random != null ? random.Next(100) : UnityEngine.Random.Range(0, 100);
                if (availableEvents.Length > 0 && eventChance > 0 && rnd < eventChance)
                    eventName = RandomUtils.GetRandomItem(availableEvents, item => item.Weight, random).Key;

                // night_magic is dropped when CanSpawnNightEvent rejects it; everything below then
                // treats the level as having no event.
                if (eventName == "night_magic" && ! CanSpawnNightEvent(nodes, playerLevel, primeNode, startFinishNodes))
                    eventName = string.Empty;

                // While night_magic remains the event, no totems are placed.
                if (eventName != "night_magic")
                {
                    // The totem count is drawn from [MinTotemsCount, min(MaxTotemsCount,
                    // MaxTotemsCount of the spawn settings)].
                    var totems = GetTotems(GenerateValue((int)parameters.MinTotemsCount, Mathf.Min((int)parameters.MaxTotemsCount, settings.SpawnGeneratorSettings.MaxTotemsCount), random), totemTypesCount, availableTotems, random);
                    // From player level 25, totems may also go on path nodes that are not
                    // IsLockPath. Below that level, only build nodes that are not path nodes
                    // qualify.
                    if (playerLevel >= 25)
                        nodesForTotems = nodesForTotems.Where(n => (n.IsBuildNode || n.IsPathNode) && !n.IsLockPath).ToList();
                    else
                        nodesForTotems = nodesForTotems.Where(n => n.IsBuildNode && !n.IsPathNode).ToList();
                    // Built lazily by the first SpawnNearPath totem, then reused and shrunk as
                    // nodes are taken.
                    List<Node> validTotemNodes = null;
                    for (int i = 0; i < totems.Length; ++i)
                    {
                        if (nodesForTotems.Count == 0)
                            break;
                        Node node;

                        // A SpawnNearPath totem needs a path node that reaches the target, or a
                        // non-path node with a path neighbour that reaches it. The target is the
                        // prime node or, without one, the first finish among the path ends.
                        if (SettingsStorage.GetEntitySettings(totems[i]).GenerationSettings.SpawnNearPath)
                        {
                            var finish = primeNode != null ? primeNode : startFinishNodes.FirstOrDefault(n => (n.TileType & TileTypes.Finish) == TileTypes.Finish);
                            if (validTotemNodes == null)
                            {
                                validTotemNodes = new List<Node>();
                                foreach (var n in nodesForTotems)
                                {
                                    if (n.IsPathNode)
                                    {
                                        if (pathFinder.ExistsPath(n, finish))
                                            validTotemNodes.Add(n);
                                    }
                                    else if (n.Neighbors != null && n.Neighbors.Length > 0)
                                    {
                                        foreach (var nb in n.Neighbors)
                                        {
                                            if (nb.IsPathNode && pathFinder.ExistsPath(nb, finish))
                                            {
                                                validTotemNodes.Add(n);
                                                break;
                                            }
                                        }   
                                    }
                                }    
                            }

                            // With no valid spot, this totem is skipped rather than placed
                            // elsewhere.
                            if (validTotemNodes.Count == 0)
                                continue;
                            var validTotemNodesIndex = random != null ? random.Next(validTotemNodes.Count) : UnityEngine.Random.Range(0, validTotemNodes.Count);
                            node = validTotemNodes[validTotemNodesIndex];
                        }
                        else
                        {
                            var index = random != null ? random.Next(nodesForTotems.Count) : UnityEngine.Random.Range(0, nodesForTotems.Count);
                            node = nodesForTotems[index];
                        }
                        // A used node is removed from the candidate lists, so the next totem
                        // cannot take it.
                        nodesForTotems.Remove(node);
                        nodesForAnomalies.Remove(node);
                        if (validTotemNodes != null)
                            validTotemNodes.Remove(node);
                        var item = new SpawnEntitySettings
                        {
                            EntityName = totems[i],
                            SpawnTileName = node.Name,
                            Count = 1,
                            CheckDead = false,
                        };
                        list.Add(item);

                        // Marking the tile occupied also keeps it out of the later placements that
                        // filter on OccupierType None.
                        node.OccupierType = PathTypes.Ground;
                        // A totem on a path node is marked occupied in pathFinder. Paths and
                        // locked nodes are then recomputed, and path candidates now flagged
                        // IsLockPath are dropped for later totems.
                        if (node.IsPathNode)
                        {
                            pathFinder.SetNodeOccupired(node.Name, true);
                            pathFinder.UpdateAllPaths();
                            pathFinder.UpdateLockedNodes();
                            nodesForTotems = nodesForTotems.Where(n => !n.IsPathNode || !n.IsLockPath).ToList();
                        }
                        
                    }
                }

                // The anomaly count is drawn from [MinAnomaliesCount, min(MaxAnomaliesCount,
                // MaxAnomaliesCount of the spawn settings)]. Candidates are limited to free tiles
                // that are not IsLockPath.
                var anomaliesResult = GetAnomalies(GenerateValue((int)parameters.MinAnomaliesCount, Mathf.Min((int)parameters.MaxAnomaliesCount, settings.SpawnGeneratorSettings.MaxAnomaliesCount), random), anomalyTypesCount, towerDamageEffect, availableAnomalies, random);
                nodesForAnomalies = nodesForAnomalies.Where(n => n.OccupierType == PathTypes.None && !n.IsLockPath).ToList();
                for (int i = 0; i < anomaliesResult.Length; ++i)
                {
                    if (nodesForAnomalies.Count == 0)
                        break;
                    var index = random != null ? random.Next(nodesForAnomalies.Count) : UnityEngine.Random.Range(0, nodesForAnomalies.Count);
                    var node = nodesForAnomalies[index];

                    nodesForAnomalies.Remove(node);
                    nodesForTotems.Remove(node);

                    var item = new SpawnEntitySettings
                    {
                        EntityName = anomaliesResult[i],
                        SpawnTileName = node.Name,
                        Count = 1,
                        CheckDead = false,
                    };
                    list.Add(item);
                }

                if (!string.IsNullOrEmpty(eventName))
                {
                    // The tornado goes to any free Build tile of the whole map, not only to event
                    // spots.
                    if (eventName == "tornado_event")
                    {
                        var buildNodes = nodes.Values.Where(n => (n.TileType & TileTypes.Build) == TileTypes.Build && n.OccupierType == PathTypes.None).ToArray();
                        if (buildNodes.Length > 0)
                        {
                            var index = random != null ? random.Next(buildNodes.Length) : UnityEngine.Random.Range(0, buildNodes.Length);
                            var node = buildNodes[index];
                            var item = new SpawnEntitySettings
                            {
                                EntityName = eventName,
                                SpawnTileName = node.Name,
                                Count = 1,
                                CheckDead = false,
                            };
                            list.Add(item);
                        }
                    }
                    else if(eventName == "storm_event")
                    {
                        // The storm needs a node that is both path and build. GetVectorNode toward
                        // every path end must give at least 5 nodes and, when there is a prime, at
                        // least 3 toward it.
                        var validNodes = new List<Node>();
                        foreach (var node in nodesForEvents)
                        {
                            if (!node.IsPathNode || !node.IsBuildNode)
                                continue;
                            var isValid = true;
                            foreach (var finish in startFinishNodes)
                            {
                                var vectorNode = pathFinder.GetVectorNode(node, finish);
                                if(vectorNode == null || vectorNode.NodesCount < 5)
                                {
                                    isValid = false;
                                    break;
                                }
                            }

                            if(isValid && primeNode != null)
                            {
                                var vectorNode = pathFinder.GetVectorNode(node, primeNode);
                                if (vectorNode == null || vectorNode.NodesCount < 3)
                                {
                                    isValid = false;
                                }
                            }

                            if(isValid)
                                validNodes.Add(node);
                        }

                        if (validNodes.Count > 0)
                        {
                            var index = random != null ? random.Next(validNodes.Count) : UnityEngine.Random.Range(0, validNodes.Count);
                            var node = validNodes[index];
                            var item = new SpawnEntitySettings
                            {
                                EntityName = eventName,
                                SpawnTileName = node.Name,
                                Count = 1,
                                CheckDead = false,
                            };
                            list.Add(item);
                        }
                    }
                    else if (eventName == "small_portal" || eventName == "burrow_portal_enter" || eventName == "burrow_portal_exit")
                    {
                        // Portals need free path nodes with at least 7 nodes toward every path end
                        // and at least 5 toward the prime; burrow portals also skip
                        // CantSpawnBurrow nodes.
                        var validNodes = new List<Node>();
                        bool isBurrow = (eventName == "burrow_portal_enter" || eventName == "burrow_portal_exit");
                        foreach (var node in nodesForEvents)
                        {
                            if (!node.IsPathNode)
                                continue;
                            if (node.OccupierType != PathTypes.None)
                                continue;

                            var isValid = true;
                            foreach (var finish in startFinishNodes)
                            {
                                var vectorNode = pathFinder.GetVectorNode(node, finish);
                                if (vectorNode == null || vectorNode.NodesCount < 7)
                                {
                                    isValid = false;
                                    break;
                                }
                            }

                            if (isValid && primeNode != null)
                            {
                                var vectorNode = pathFinder.GetVectorNode(node, primeNode);
                                if (vectorNode == null || vectorNode.NodesCount < 5)
                                {
                                    isValid = false;
                                }
                            }

                            if (isValid && isBurrow && node.CantSpawnBurrow)
                            {
                                isValid = false;
                            }

                            if (isValid)
                                validNodes.Add(node);
                        }
                        // Portal count: 10 for burrow portals, 3 when there are more than 4 path
                        // ends, and 2 otherwise.
                        var portalCount = 2;
                        if (isBurrow)
                            portalCount = 10;
                        else if (startFinishNodes.Length > 4)
                            portalCount = 3;
                        
                        // Strictly more valid nodes than portals are required.
                        if(validNodes.Count > portalCount)
                        {
                            var portalIndices = new List<SpawnEntitySettings>();
                            for (int i = 0; i < portalCount; ++i)
                            {
                                // Once candidates run out, the remaining iterations do nothing, so
                                // fewer portals than portalCount can result.
                                if (validNodes.Count == 0)
                                    continue;

                                var index = random != null ? random.Next(validNodes.Count) : UnityEngine.Random.Range(0, validNodes.Count);
                                var node = validNodes[index];

                                var item = new SpawnEntitySettings
                                {
                                    EntityName = eventName,
                                    SpawnTileName = node.Name,
                                    Count = 1,
                                    CheckDead = false,
                                };
                                portalIndices.Add(item);

                                // After each portal, every candidate with no vector node to it, or
                                // fewer than 5 nodes between them, is removed. j advances only
                                // when nothing is removed at that index.
                                for (var j = 0; j < validNodes.Count;)
                                {
                                    var vectorNode = pathFinder.GetVectorNode(node, validNodes[j]);
                                    if(vectorNode == null || vectorNode.NodesCount < 5)
                                    {
                                        validNodes.RemoveAt(j);
                                    }
                                    else
                                    {
                                        j++;
                                    }
                                }
                            }
                            // Portals are added only as a set of two or more; a single placed
                            // portal is discarded.
                            if (portalIndices.Count >= 2)
                                list.AddRange(portalIndices);

                        }

                    }
                    else
                    {
                        // Any other event goes to a random free event node.
                        nodesForEvents = nodesForEvents.Where(n => n.OccupierType == PathTypes.None).ToList();
                        if (nodesForEvents.Count != 0)
                        {
                            var eventIndex = random != null ? random.Next(nodesForEvents.Count) : UnityEngine.Random.Range(0, nodesForEvents.Count);
                            var eventNode = nodesForEvents[eventIndex];

                            var item = new SpawnEntitySettings
                            {
                                EntityName = eventName,
                                SpawnTileName = eventNode.Name,
                                Count = 1,
                                CheckDead = false,
                            };
                            list.Add(item);
                        }
                    }
                }
            }

            // Talent events are added in both branches, each on its own free event node.
            SpawnEventEntities(ConstantData.PredefinedTalentEvents, nodesForEvents, list, random);

            // Without an authored prime_mine, one is placed on the prime node whenever there is a
            // prime.
            if (primeNode != null && primeMineSettings == null)
            {
                primeMineSettings = new SpawnEntitySettings
                {
                    EntityName = "prime_mine",
                    SpawnTileName = primeNode.Name,
                    Count = 1,
                    CheckDead = false,
                };
                list.Add(primeMineSettings);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Places each id on its own random free node, removing each used node so no two ids share
        /// one. It stops early when nodes run out, so later ids may be left out.
        /// </summary>
        private static void SpawnEventEntities(IEnumerable<string> eventIds, ICollection<Node> nodes, ICollection<SpawnEntitySettings> startEntities, System.Random random)
        {
            var eventNodes = nodes.Where(node => node.OccupierType == PathTypes.None).ToList();
            if (eventNodes.Count == 0)
                return;
            foreach (var eventId in eventIds)
            {
                var eventIndex = random != null ? random.Next(eventNodes.Count) : UnityEngine.Random.Range(0, eventNodes.Count);
                var eventNode = eventNodes[eventIndex];

                var item = new SpawnEntitySettings
                {
                    EntityName = eventId,
                    SpawnTileName = eventNode.Name,
                    Count = 1,
                    CheckDead = false,
                };
                startEntities.Add(item);
                eventNodes.RemoveAt(eventIndex);
                if (eventNodes.Count == 0)
                    break;
            }
        }

        /// <summary>
        /// Decides whether night_magic may be used. The light range comes from the night
        /// component's light entity modifiers. Tower tiles are the nodes that pass the light's
        /// range filter, or all nodes if it has none. Towers within max(GetMinRange, light range)
        /// of the prime node, or of each finish path end when there is no prime, count as covered,
        /// and the check passes once they reach 65% of all tower tiles. Missing night or range
        /// settings, no tower tiles or no origin nodes return false.
        /// </summary>
        private static bool CanSpawnNightEvent(Dictionary<string,Node> nodes, int playerLevel, Node primeNode, Node[] startFinishNodes)
        {
            var setting = SettingsStorage.GetEntitySettings("night_magic");
            var nightSettings = setting.Components != null ? setting.Components.FirstOrDefault(c => c is NightComponentSettings) as NightComponentSettings : null;
            if(nightSettings == null)
                return false;
            var mods = EntityBuilder.BuildEntityModifiers(nightSettings.LightEntitySettings, -1, -1, null);
            // Range is read after the FuseLevel modifier built from playerLevel is added.
            mods.Add(new Modifier(ModifierTypes.FuseLevel, playerLevel, ModifierGroups.None));
            var lightRange = mods.Range;
            
            var rangeSettings = nightSettings.LightEntitySettings.Components != null ? nightSettings.LightEntitySettings.Components.FirstOrDefault(c => c is RangeComponentSettings) as RangeComponentSettings : null;
            if (rangeSettings == null)
                return false;

            NodeFilter filter = rangeSettings.FilterSettings != null ? new NodeFilter(rangeSettings.FilterSettings) : null;
            // A HashSet, so each tower tile counts once and can be removed during the expansion.
            var towerNodes = new HashSet<Node>(nodes.Values.Where(n => filter == null ||filter.IsTarget(n))); 
            if (towerNodes.Count == 0)
                return false;

            var startNodes = new List<Node>();
            if (primeNode != null)
                startNodes.Add(primeNode);
            else
            {
                for (int i = 0; i < startFinishNodes.Length; i++)
                {
                    if((startFinishNodes[i].TileType & TileTypes.Finish) == TileTypes.Finish)
                        startNodes.Add(startFinishNodes[i]);
                }
            }
            if (startNodes.Count == 0)
                return false;

            var testedTowers = new List<Node>();
            for (int i = 0; i < startNodes.Count; i++)
            {
                // The radius is the light range, or the GetMinRange result for the range's
                // MinCount when that is larger.
                var r = RangeComponent.GetMinRange(towerNodes, startNodes[i].CenterPosition, rangeSettings.MinCount, null);
                if (r < lightRange)
                    r = lightRange;

                foreach (var tn in towerNodes)
                {
                    // Squared distances are compared with r*r, avoiding a square root.
                    // testedTowers.Contains keeps a tower near two origins from counting twice.
                    if (EntityManager.GetSqrDistance(tn.CenterPosition, startNodes[i].CenterPosition) <= r*r && !testedTowers.Contains(tn))
                        testedTowers.Add(tn);
                }
            }

            var nodesCount = towerNodes.Count;
            // Example: 20 tower tiles with 13 covered give 13 × 100 / 20 = 65, which passes.
            if (testedTowers.Count*100f/nodesCount >= 65)
                return true;

            // Covered towers leave towerNodes, so the expansion only looks at uncovered ones.
            for (int i = 0; i < testedTowers.Count; i++)
                towerNodes.Remove(testedTowers[i]);
            var subTestedTowers = new List<Node>();
            // Expands coverage from each covered tower to uncovered towers within a fixed squared
            // distance of it. New towers are appended to testedTowers and the loop bound is
            // re-read, so they are expanded in turn, and the test repeats after each step.
            for (int i = 0; i < testedTowers.Count; i++)
            {
                subTestedTowers.Clear();
                foreach (var tn in towerNodes)
                {
                    if (EntityManager.GetSqrDistance(tn.CenterPosition, testedTowers[i].CenterPosition) <= 99225f)
                    {
                        testedTowers.Add(tn);
                        subTestedTowers.Add(tn);
                    }
                }

                if (testedTowers.Count * 100f / nodesCount >= 65)
                    return true;

                // Removal waits until the foreach over the HashSet has ended, since changing a
                // collection while enumerating it throws.
                for (int j = 0; j < subTestedTowers.Count; j++)
                    towerNodes.Remove(subTestedTowers[j]);
            }

            // Final check once the expansion stops.
            return testedTowers.Count * 100f / nodesCount >= 65;
        }

        /// <summary>
        /// Draws count new creep types from the given generation groups that are not already in
        /// currentCreepsSet, applying the same map and mode exclusions as GenerateCreepSet. Up to
        /// player level 45, the set is kept to one of air or underground: the first current creep
        /// with Air drops Underground candidates, or one with Underground drops Air candidates.
        /// Returns an empty array when nothing qualifies.
        /// </summary>
        private static ItemWeight[] GenerateAddCreeps(int count, EntityGenerationGroups[] groups, ItemWeight[] currentCreepsSet, ItemWeight[] availableCreeps, SessionMode sessionMode, int playerLevel, bool containesBuildPathNodes, System.Random random)
        {
            var availableCreepsForAdd = new List<ItemWeight>();
            for (int i = 0; i < availableCreeps.Length; ++i)
            {
                var item = availableCreeps[i];
                if (groups.Contains(item.EntitySettings.GenerationSettings.Group) && currentCreepsSet.FirstOrDefault(c => c.Key == item.Key) == null)
                {
                    // Without nodes that are both build and path, these two creeps are excluded.
                    if (!containesBuildPathNodes && (item.Key == "adventurer_creep" || item.Key == "forwarder_boss_creep"))
                        continue;
                    if ((sessionMode == SessionMode.Endless || sessionMode == SessionMode.Replayable) && item.Key == "primemage_boss_creep")
                        continue;
                    if ((sessionMode == SessionMode.Raid || sessionMode == SessionMode.PvpAttack || sessionMode == SessionMode.PvpSetup || sessionMode == SessionMode.PvpLeague) &&
                        item.Key == "glowworms_boss_creep")
                        continue;
                    availableCreepsForAdd.Add(item);
                }
            }

            if (availableCreepsForAdd.Count > 0 && playerLevel <= 45)
            {
                // The loop stops at the first current creep in either family, so that creep
                // decides which family is excluded.
                for (var j = 0; j < currentCreepsSet.Length; j++)
                {
                    if ((currentCreepsSet[j].EntitySettings.Groups & EntityGroups.Air) == EntityGroups.Air)
                    {
                        availableCreepsForAdd = availableCreepsForAdd.Where(b => !((b.EntitySettings.Groups & EntityGroups.Underground) == EntityGroups.Underground)).ToList();
                        break;
                    }
                    if ((currentCreepsSet[j].EntitySettings.Groups & EntityGroups.Underground) == EntityGroups.Underground)
                    {
                        availableCreepsForAdd = availableCreepsForAdd.Where(b => !((b.EntitySettings.Groups & EntityGroups.Air) == EntityGroups.Air)).ToList();
                        break;
                    }
                }
            }

            if (availableCreepsForAdd.Count > 0)
                return RandomUtils.GetRandomItems(availableCreepsForAdd, count, item => item.Weight, true, random);
            return new ItemWeight[0];
        }

        /// <summary>
        /// Chooses the creep types of a level and gives each a spawn weight of Periodicity + 100.
        /// Type counts come from parameter ranges, shifted toward majors by chance. Authored waves
        /// add their named creeps at the end, and their minor, major and boss slot counts cap the
        /// drawn counts. The pool is then narrowed by the air/underground choice and the map and
        /// mode exclusions before GetCreeps draws from it.
        /// </summary>
        public static ItemWeight[] GenerateCreepSet(GeneratorSettings settings, MapLevelParameters parameters, SessionMode sessionMode, int playerLevel, bool containesBuildPathNodes, System.Random random)
        {
            var minorCount = GenerateValue((int)parameters.MinCreepMinorTypesCount, (int)parameters.MaxCreepMinorTypesCount, random);
            var majorCount = GenerateValue((int)parameters.MinCreepMajorTypesCount, (int)parameters.MaxCreepMajorTypesCount, random);

            var addedTwoMajor = false;
            if (parameters.TwoMoreMajorTypesChance > 0)
            {
                int rnd = random != null ? random.Next(100) : UnityEngine.Random.Range(0, 100);
                // The roll is 0..99 and compared with <=, so a chance of 30 hits on 31 values. A
                // hit moves two types from minor to major, keeping at least one minor; the
                // one-type shift below is tried only when this one misses.
                if (rnd <= parameters.TwoMoreMajorTypesChance)
                {
                    majorCount += 2;
                    minorCount -= 2;

                    if (minorCount <= 0)
                        minorCount = 1;
                    addedTwoMajor = true;
                }
            }

            if (!addedTwoMajor && parameters.OneMoreMajorTypesChance > 0)
            {
                int rnd = random != null ? random.Next(100) : UnityEngine.Random.Range(0, 100);
                if (rnd <= parameters.OneMoreMajorTypesChance)
                {
                    majorCount++;
                    minorCount--;

                    if (minorCount <= 0)
                        minorCount = 1;
                }
            }

            var bossCount = parameters.CreepBossTypesCount;
            var creepSet = new List<ItemWeight>();
            // An authored CreepSet replaces the parameter pool.
            if (settings.SpawnGeneratorSettings.CreepSet != null)
                creepSet.AddRange(settings.SpawnGeneratorSettings.CreepSet);
            else
                creepSet.AddRange(parameters.AvailableCreeps);


            var ignoreCreeps = new HashSet<string>();
            if (settings.SpawnGeneratorSettings.Waves != null)
            {
                var startCreepsMinor = 0;
                var startCreepsMajor = 0;
                var startCreepsBoss = 0;
                
                // Named waves go to ignoreCreeps; unnamed ones are counted by group to cap how
                // many types are drawn.
                foreach (var wave in settings.SpawnGeneratorSettings.Waves)
                {
                    if (!string.IsNullOrEmpty(wave.EntityName))
                        ignoreCreeps.Add(wave.EntityName);
                    else
                    {
                        switch (wave.Group)
                        {
                            case "minor":
                                startCreepsMinor++;
                                break;

                            case "major":
                                startCreepsMajor++;
                                break;

                            case "boss":
                                startCreepsBoss++;
                                break;
                        }
                    }
                }

                // Example: 3 minor types rolled but only 2 minor slots authored gives 2 minor
                // types.
                if (startCreepsMinor < minorCount)
                    minorCount = startCreepsMinor;
                if (startCreepsMajor < majorCount)
                    majorCount = startCreepsMajor;
                // Without a boss slot, no boss type is drawn.
                if (startCreepsBoss == 0)
                    bossCount = 0;
            }

            // If named waves exist and no slot needs a drawn type, the pool is emptied. Otherwise
            // only the named creeps leave it, since they are added separately at the end.
            if (ignoreCreeps.Count > 0)
            {
                if (minorCount == 0 && majorCount == 0 && bossCount == 0)
                {
                    creepSet.Clear();
                }
                else
                {
                    for (int i = 0; i < creepSet.Count;)
                    {
                        if (ignoreCreeps.Contains(creepSet[i].Key))
                            creepSet.RemoveAt(i);
                        else
                            ++i;
                    }
                }
            }
            // PvpSetup never draws a boss.
            if (sessionMode == SessionMode.PvpSetup)
                bossCount = 0;

            var creepSetList = new List<ItemWeight>();
            // Up to player level 45, the pool keeps only air or only underground creeps, chosen by
            // weight.
            if (creepSet.Count > 0 && playerLevel <= 45)
                ChooseAirOrUnderground(creepSet, random);

            if (creepSet.Count > 0)
            {
                for (int i = 0; i < creepSet.Count; i++)
                {
                    if (!containesBuildPathNodes)
                    {
                        if (creepSet[i].Key == "adventurer_creep" || creepSet[i].Key == "forwarder_boss_creep")
                        {
                            creepSet.RemoveAt(i);
                            // i-- after RemoveAt keeps the next element from being skipped.
                            i--;
                            continue;
                        }
                    }

                    if (sessionMode == SessionMode.Endless || sessionMode == SessionMode.Replayable)
                    {
                        if (creepSet[i].Key == "primemage_boss_creep")
                        {
                            creepSet.RemoveAt(i);
                            i--;
                            continue;
                        }
                    }

                    if (sessionMode == SessionMode.Raid || sessionMode == SessionMode.PvpAttack || sessionMode == SessionMode.PvpSetup || sessionMode == SessionMode.PvpLeague)
                    {
                        if (creepSet[i].Key == "glowworms_boss_creep")
                        {
                            creepSet.RemoveAt(i);
                            i--;
                            continue;
                        }
                    }
                }

                var creeps = GetCreeps(minorCount, majorCount, (int)bossCount, creepSet.ToArray(), random);
                foreach (var creep in creeps)
                {
                    // GenerateSpawnWaves later drops entries with weight 0 or less, so a creep
                    // with Periodicity -100 or lower never spawns in generated waves.
                    creepSetList.Add(new ItemWeight { Key = creep.Key, Weight = creep.EntitySettings.GenerationSettings.Periodicity + 100 });
                }
            }
            if (ignoreCreeps.Count > 0)
            {
                foreach (var key in ignoreCreeps)
                {
                    // Named wave creeps get the same weight formula from their own settings.
                    creepSetList.Add(new ItemWeight { Key = key, Weight = SettingsStorage.GetEntitySettings(key).GenerationSettings.Periodicity + 100});
                }
            }

            return creepSetList.ToArray();
        }

        /// <summary>
        /// When the pool holds both air and underground creeps, removes one family in place,
        /// keeping the other with probability proportional to its summed Weight. Example: air
        /// weights totalling 30 and underground 10 keep air three times in four. A creep in both
        /// groups counts as air. A pool missing either family is left unchanged.
        /// </summary>
        private static void ChooseAirOrUnderground(List<ItemWeight> availableCreeps, System.Random random)
        {
            var airCreeps = new List<ItemWeight>();
            var undergrounds = new List<ItemWeight>();
            float weightsAir = 0;
            float weightsUnderground = 0;
            for (int i = 0; i < availableCreeps.Count; i++)
            {
                var settings = availableCreeps[i].EntitySettings;
                if ((settings.Groups & EntityGroups.Air) != 0)
                {
                    airCreeps.Add(availableCreeps[i]);
                    weightsAir += availableCreeps[i].Weight;
                }
                else if ((settings.Groups & EntityGroups.Underground) != 0)
                {
                    undergrounds.Add(availableCreeps[i]);
                    weightsUnderground += availableCreeps[i].Weight;
                }
            }
            if (airCreeps.Count == 0 || undergrounds.Count == 0)
            {
                return;
            }

            List<ItemWeight> remove;
            if (random != null)
            {
                var weights = new[] { weightsAir, weightsUnderground };
                // ChanceFloat returning 0 selects the air side, so the underground list is the one
                // removed.
                remove = RandomUtils.ChanceFloat(weights, random) == 0 ? undergrounds : airCreeps;
            }
            else
            {
                // Without a System.Random, the same proportional choice uses a float roll over the
                // total weight.
                var randomWeight = UnityEngine.Random.Range(0, weightsAir + weightsUnderground);
                remove = randomWeight < weightsAir ? undergrounds : airCreeps;
            }

            for (int i = 0; i < remove.Count; i++)
            {
                availableCreeps.Remove(remove[i]);
            }
        }

        /// <summary>
        /// Strengthens a stored PvP base spawn setting for the player. The wave count is raised to
        /// a new roll when that roll is higher. From player level 10, a set without a boss gets one
        /// BossMinor or BossMajor type. A set with a boss may, from level 20, gain a major or minor
        /// type when it has fewer types than newly rolled counts, or, from level 50, have a random
        /// minor replaced by a new major. Changes are written into mapLevel.BaseSpawnSettings.
        /// </summary>
        public static void UpgradePvpBaseSpawnSettings(PlayerProfile playerProfile, MapLevel mapLevel, System.Random random)
        {
            var mapParameters = playerProfile.GetMapLevelParameters(SessionMode.PvpAttack, DifficultyMode.None);
            var baseSpawnSettings = mapLevel.BaseSpawnSettings;

            var wavesCount = GenerateValue((int)mapParameters.MinWavesCount, (int)mapParameters.MaxWavesCount, random);
            // The wave count only grows, never shrinks.
            if (baseSpawnSettings.WavesCount < wavesCount)
                baseSpawnSettings.WavesCount = wavesCount;

            if (playerProfile.Level >= 10)
            {
                var majorCount = 0;
                var bossMinor = false;

                var availableMinorCreeps = new List<ItemWeight>();
                var majorCreepCount = 0;

                // bossMinor marks a boss of either group; a BossMajor boss also counts as one
                // major through majorCount.
                for (var i = 0; i < baseSpawnSettings.CreepSet.Length; i++)
                {
                    var item = baseSpawnSettings.CreepSet[i].EntitySettings;
                    if (item.GenerationSettings.Group == EntityGenerationGroups.BossMinor)
                        bossMinor = true;
                    else if (item.GenerationSettings.Group == EntityGenerationGroups.BossMajor)
                    {
                        bossMinor = true;
                        majorCount = 1;
                    }
                    else if (item.GenerationSettings.Group == EntityGenerationGroups.Minor)
                    {
                        availableMinorCreeps.Add(baseSpawnSettings.CreepSet[i]);
                    }
                    else if (item.GenerationSettings.Group == EntityGenerationGroups.Major)
                        majorCreepCount++;
                }

                if (bossMinor == false)
                {
                    var nodes = GetMapNodes(mapLevel);
                    // The last argument is true when some node is both build and path, matching
                    // what GenerateMapLevel passes.
                    var newCreeps = GenerateAddCreeps(1, new[] { EntityGenerationGroups.BossMinor, EntityGenerationGroups.BossMajor }, baseSpawnSettings.CreepSet, mapParameters.AvailableCreeps, SessionMode.PvpAttack, playerProfile.Level, (nodes.Values.FirstOrDefault(n => n.IsBuildNode && n.IsPathNode) != null), random);
                    if (newCreeps != null && newCreeps.Length > 0)
                    {
                        // Array.Resize allocates a larger array and writes it back through ref;
                        // the new type then goes in the last slot.
                        Array.Resize(ref baseSpawnSettings.CreepSet, baseSpawnSettings.CreepSet.Length + 1);
                        baseSpawnSettings.CreepSet[baseSpawnSettings.CreepSet.Length - 1] = newCreeps[0];
                    }
                }
                else
                {
                    var minorCount = GenerateValue((int)mapParameters.MinCreepMinorTypesCount, (int)mapParameters.MaxCreepMinorTypesCount, random);
                    var majorCount2 = GenerateValue((int)mapParameters.MinCreepMajorTypesCount, (int)mapParameters.MaxCreepMajorTypesCount, random);
                    // Example: 3 minors and 1 major held against rolls of 3 and 2 give 4 < 5, so
                    // one type is added; with majors (1) below 2 it is a major.
                    if (playerProfile.Level >= 20 && availableMinorCreeps.Count + majorCreepCount < minorCount + majorCount2)
                    {
                        // majorCount adds 1 here when the boss is BossMajor.
                        if (majorCreepCount + majorCount < majorCount2)
                        {
                            var nodes = GetMapNodes(mapLevel);
                            Debug.LogError("Implement case for SessionMode.PvpLeague  0");
                            var newCreeps = GenerateAddCreeps(1, new[] { EntityGenerationGroups.Major }, baseSpawnSettings.CreepSet,
                                mapParameters.AvailableCreeps, SessionMode.PvpAttack, playerProfile.Level, (nodes.Values.FirstOrDefault(n => n.IsBuildNode && n.IsPathNode) != null), random);
                            if (newCreeps != null && newCreeps.Length > 0)
                            {
                                Array.Resize(ref baseSpawnSettings.CreepSet, baseSpawnSettings.CreepSet.Length + 1);
                                baseSpawnSettings.CreepSet[baseSpawnSettings.CreepSet.Length - 1] = newCreeps[0];
                            }
                        }
                        else
                        {
                            var nodes = GetMapNodes(mapLevel);
                            Debug.LogError("Implement case for SessionMode.PvpLeague  0");
                            var newCreeps = GenerateAddCreeps(1, new[] { EntityGenerationGroups.Minor }, baseSpawnSettings.CreepSet,
                                mapParameters.AvailableCreeps, SessionMode.PvpAttack, playerProfile.Level, (nodes.Values.FirstOrDefault(n => n.IsBuildNode && n.IsPathNode) != null), random);
                            if (newCreeps != null && newCreeps.Length > 0)
                            {
                                Array.Resize(ref baseSpawnSettings.CreepSet, baseSpawnSettings.CreepSet.Length + 1);
                                baseSpawnSettings.CreepSet[baseSpawnSettings.CreepSet.Length - 1] = newCreeps[0];
                            }
                        }
                    }
                    else
                    {
                        // Replacement keeps the number of types unchanged.
                        if (playerProfile.Level >= 50 && majorCreepCount + majorCount < majorCount2 && availableMinorCreeps.Count > 0)
                        {
                            var oldCreep = availableMinorCreeps.GetRandomItem(item => item.Weight, random);
                            var nodes = GetMapNodes(mapLevel);
                            Debug.LogError("Implement case for SessionMode.PvpLeague  0");
                            var newCreeps = GenerateAddCreeps(1, new[] { EntityGenerationGroups.Major }, baseSpawnSettings.CreepSet,
                                mapParameters.AvailableCreeps, SessionMode.PvpAttack, playerProfile.Level, (nodes.Values.FirstOrDefault(n => n.IsBuildNode && n.IsPathNode) != null), random);
                            if (newCreeps != null && newCreeps.Length > 0)
                            {
                                // oldCreep came from the same array, so IndexOf finds its slot.
                                var index = Array.IndexOf(baseSpawnSettings.CreepSet, oldCreep);
                                baseSpawnSettings.CreepSet[index] = newCreeps[0];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Main entry for building a map level for a map point. Topology groups are always chosen.
        /// If the generator settings carry fixed SpawnSettings, those are used as they are and the
        /// rest is skipped. Otherwise node lists are filled, paths chosen and loaded into the
        /// pathfinder, and the creep set and start entities generated. Up to five positive-event
        /// nodes are reserved and path names are assigned to entities that need them, all stored in
        /// BaseSpawnSettings. Throws when no path can be built.
        /// </summary>
        public static MapLevel GenerateMapLevel(MapPointState mapPointState, PlayerProfile playerProfile, SessionMode sessionMode, System.Random random = null)
        {
            var mapLevel = new MapLevel();

            var levelName = mapPointState.CachedInfo.LevelName;
            var mapLevelSettings = SettingsStorage.GetMapLevelSettings(levelName);
            mapLevel.PrefabName = mapLevelSettings.PrefabName;
            mapLevel.MapName = mapLevelSettings.MapName;

            _log = "GenerateMapLevel() levelName: " + levelName + " map: " + mapLevelSettings.MapName + " sessionMode: " + sessionMode;

            float difficaltyInc;
            var generatorSettings = mapLevelSettings.GetGeneratorSettings((int)mapPointState.CompleteCount);

            // Overrides from the generator settings are written to the map point before
            // GetMapLevelParameters reads its DifficultyMode below.
            if (generatorSettings.BattleDifficulty.HasValue)
                mapPointState.BattleDifficulty = generatorSettings.BattleDifficulty.Value;

            if (generatorSettings.DifficultyMode.HasValue)
                mapPointState.DifficultyMode = generatorSettings.DifficultyMode.Value;

            var mapParameters = playerProfile.GetMapLevelParameters(sessionMode, mapPointState.DifficultyMode);
            var playerLevel = playerProfile.Level;

            if (sessionMode == SessionMode.PvpLeague)
            {
                var leagueMinePointState = mapPointState as LeagueMinePointState;
                var league = League.None;
                if (leagueMinePointState != null && leagueMinePointState.Group != null)
                {
                    league = leagueMinePointState.Group.League;
                }
                // In PvpLeague, the player level is replaced by the league's default bonus, which
                // then drives the level-based creep and totem rules.
                playerLevel = ConstantData.PvpConfig.GetDefaultBonusForLeague(league);
            }

            mapLevel.Groups = GetGroups(mapLevel.MapName, generatorSettings, (int) mapParameters.MaxTopologyLevel, (int) mapParameters.MinTopologyLevel, random, out difficaltyInc);

            if (generatorSettings.SpawnSettings != null)
                mapLevel.SpawnSettings = generatorSettings.SpawnSettings;
            else
            {
                var startNodes = new List<Node>();
                var finishNodes = new List<Node>();
                var primeNodes = new List<Node>();
                var nodesForAnomalies = new List<Node>();
                var nodesForTotems = new List<Node>();
                var nodesForEvents = new List<Node>();
                var nodes = GetMapNodes(mapLevel, startNodes, finishNodes, primeNodes, nodesForAnomalies, nodesForTotems, nodesForEvents);

                _log += " startNodes=" + startNodes.Count + " finishNodes=" + finishNodes.Count + " primeNodes=" + primeNodes.Count;

                // The pathfinder holds all nodes; the paths and occupancy set later are kept in it
                // and read during start entity placement.
                var pathFinder = new GraphPathFinder(nodes.Values);

                var baseSpawnSettings = new BaseSpawnSettings()
                {
                    LevelName = levelName,
                    CompleteCount = mapPointState.CompleteCount,
                    TopologyDifficaltyInc = difficaltyInc
                };

                Node primeNode = null;
                baseSpawnSettings.Paths = GeneratePathSettings(generatorSettings, sessionMode, pathFinder, nodes, startNodes, finishNodes, primeNodes, random, out primeNode);
                if (baseSpawnSettings.Paths.Length == 0)
                    throw new Exception(_log + " Paths not founded !!");

                // Clearing the cache and loading the chosen paths lets UpdateLockedNodes reflect
                // the real routes before totems and anomalies check IsLockPath.
                pathFinder.ClearPathCache();
                pathFinder.InitPaths(baseSpawnSettings.Paths);
                pathFinder.UpdateLockedNodes();

                // Path ends are the first and last waypoints; a Raid loop path contributes a
                // single node because the set removes duplicates.
                var startFinishNodesHash = new HashSet<Node>();
                foreach (var path in baseSpawnSettings.Paths)
                {
                    startFinishNodesHash.Add(nodes[path.Waypoints[0]]);
                    startFinishNodesHash.Add(nodes[path.Waypoints[path.Waypoints.Length - 1]]);
                }

                // Authored waves fix the count to their length; otherwise it is drawn from the
                // parameter range.
                if (generatorSettings.SpawnGeneratorSettings.Waves != null)
                    baseSpawnSettings.WavesCount = generatorSettings.SpawnGeneratorSettings.Waves.Length;
                else
                    baseSpawnSettings.WavesCount = GenerateValue((int) mapParameters.MinWavesCount, (int) mapParameters.MaxWavesCount, random);

                baseSpawnSettings.CreepSet = GenerateCreepSet(generatorSettings, mapParameters, sessionMode, playerLevel, nodes.Values.FirstOrDefault(n => n.IsBuildNode && n.IsPathNode) != null, random);

                _log += string.Format(" creepSet: [{0}]", string.Join(", ", baseSpawnSettings.CreepSet.Select(item => item.Key).ToArray()));

                // Any creep with TargetDamage or AOEDamage makes GetAnomalies drop anomalies of
                // those groups.
                var towerDamageEffect = baseSpawnSettings.CreepSet.FirstOrDefault(item => (item.EntitySettings.Groups & (EntityGroups.TargetDamage | EntityGroups.AOEDamage)) != 0) != null;

                baseSpawnSettings.StartEntities = GenerateStartEntities(generatorSettings, playerLevel, mapParameters, pathFinder, towerDamageEffect, nodes, nodesForAnomalies, nodesForTotems, nodesForEvents,
                    primeNode, startFinishNodesHash.ToArray(), random);

                // Positive-event spots are build tiles among the anomaly candidates that no start
                // entity uses. Up to 5 are picked at random and removed from the other lists.
                var validNodes = nodesForAnomalies.Where(n => (n.TileType & TileTypes.Build) == TileTypes.Build && 
                    !baseSpawnSettings.StartEntities.Select(se => se.SpawnTileName).Contains(n.Name)).ToList();
                var numberNodesForPositiveEvents = Math.Min(5, validNodes.Count);
                var nodesForPositiveEvents = new List<string>();
                for (int i = 0; i < numberNodesForPositiveEvents; ++i)
                {
                    var index = random != null ? random.Next(validNodes.Count) : UnityEngine.Random.Range(0, validNodes.Count);
                    var node = validNodes[index];
                    nodesForPositiveEvents.Add(node.Name);
                    nodesForTotems.Remove(node);
                    nodesForAnomalies.Remove(node);
                    validNodes.Remove(node);
                }
                baseSpawnSettings.SpawnNodesForPositiveEvents = nodesForPositiveEvents.ToArray();

                _log += " startEntities: [";
                foreach (var se in baseSpawnSettings.StartEntities)
                {
                    _log += " " + se.EntityName;
                }
                _log += "]";

                if (baseSpawnSettings.StartEntities.Length > 0)
                {
                    var paths = baseSpawnSettings.Paths;

                    // Entities without a path whose settings have NeedPathName get a random path;
                    // the dummy entity and names with no settings are skipped.
                    foreach (var entity in baseSpawnSettings.StartEntities)
                    {
                        if (string.IsNullOrEmpty(entity.PathName) && entity.EntityName != ConstantData.DummyEntityName)
                        {
                            EntitySettings entitySettings = SettingsStorage.GetEntitySettings(entity.EntityName);
                            if (entitySettings == null)
                            {
                                continue;
                            }
                            var generationSettings = entitySettings.GenerationSettings;
                            if (generationSettings != null && generationSettings.NeedPathName)
                            {
                                // paths is non-empty here because an empty result threw earlier.
                                var index = random != null ? random.Next(paths.Length) : UnityEngine.Random.Range(0, paths.Length);
                                entity.PathName = paths[index].Name;
                            }
                        }
                    }
                }

                baseSpawnSettings.MajorChance = (int) mapParameters.MajorWaveChance;
                baseSpawnSettings.StartPrime = mapParameters.StartPrime;

                _log += string.Format(" majorChance: {0} startPrime: {1}", baseSpawnSettings.MajorChance, baseSpawnSettings.StartPrime);

                mapLevel.BaseSpawnSettings = baseSpawnSettings;

                // The gathered log is written once and then cleared.
                Log.Info(LogChannels.SessionGenerator, _log);
                _log = null;
            }
            return mapLevel;
        }

        /// <summary>
        /// Number of creeps in one wave, rising with the prime total so far. Equal bounds return
        /// that value, but at least 1, and reversed bounds return 1. Otherwise totals up to 60 give
        /// the minimum, 300 and above give the maximum, and in between the count is interpolated
        /// and rounded up. Example: min 4, max 10 and a total of 180 give k = 0.5 and ceil(6 × 0.5
        /// + 4) = 7.
        /// </summary>
        private static int GetCreepsCountInWave(string key, EntityGenerationSettings setting, int primeSum)
        {
            if (setting.MaxCountInWave == setting.MinCountInWave)
                return Mathf.Max(setting.MaxCountInWave, 1);
            if (setting.MaxCountInWave > setting.MinCountInWave)
            {
                if (primeSum <= 60)
                    return setting.MinCountInWave;
                if (primeSum >= 300)
                    return Mathf.CeilToInt(setting.MaxCountInWave / 1f);
                var k = (primeSum - 60) / 240f;
                var value = Mathf.CeilToInt((setting.MaxCountInWave / 1f - setting.MinCountInWave) * k + setting.MinCountInWave);
                return value;
            }
            return 1;
        }

        /// <summary>
        /// Builds the timed waves, taking the creep order from GenarateCreepsToWaves for authored
        /// waves or from GetCreepsInWaves otherwise. A first pass totals the prime rewards of all
        /// waves as nextSessionCurrency. A second pass sets each wave's count, swarm, spacing, path
        /// and start time, scales boss HP, and adds each wave's reward to primeSum. Both passes
        /// compute counts from the same running total, so the first-pass total matches the waves
        /// built. Non-normal generation uses the generator settings for a complete count of 1.
        /// </summary>
        private static SpawnWaves[] GenerateSpawnWaves(BaseSpawnSettings baseSpawnSettings, string bossName, SessionMode sessionMode, ref int primeSum, out float nextSessionCurrency, int currencyAtSessionStart, int currencyAfterNormal, bool normal, System.Random random)
        {
            _log = "GenerateSpawnWaves() LevelName: " + baseSpawnSettings.LevelName;
            var mapLevelSettings = SettingsStorage.GetMapLevelSettings(baseSpawnSettings.LevelName);
            var generatorSettings = mapLevelSettings.GetGeneratorSettings(normal ? (int)baseSpawnSettings.CompleteCount : 1);

            var spawnWavesList = new List<SpawnWaves>((int)baseSpawnSettings.WavesCount);
            var creepSet = baseSpawnSettings.CreepSet.Where(item => item.Weight > 0).ToArray();
            EntitySettings[] wavesCreeps;
            if (generatorSettings.SpawnGeneratorSettings.Waves != null)
            {
                wavesCreeps = GenarateCreepsToWaves(generatorSettings.SpawnGeneratorSettings.Waves, creepSet, bossName, random);
            }
            else
            {
                // At least MinSessionWavesCount waves are generated.
                wavesCreeps = GetCreepsInWaves(
                Mathf.Max(ConstantData.MinSessionWavesCount, (int)baseSpawnSettings.WavesCount),
                creepSet,
                baseSpawnSettings.MajorChance,
                bossName,
                random);

            }


            var paths = baseSpawnSettings.Paths;
            var primeSumTemp = 0f;

            var primeSumMain = baseSpawnSettings.StartPrime;
            for (int i = 0; i < wavesCreeps.Length; ++i)
            {
                SecureInt count = 0;
                if (generatorSettings.SpawnGeneratorSettings.Waves != null)
                    count = generatorSettings.SpawnGeneratorSettings.Waves[i].Count;

                // Authored counts take precedence; a count of 0 is computed from StartPrime plus
                // the rewards of earlier waves.
                if (count == 0)
                    count = (SecureInt)GetCreepsCountInWave(wavesCreeps[i].Key, wavesCreeps[i].GenerationSettings, (int)(primeSumTemp + primeSumMain));
                primeSumTemp += wavesCreeps[i].CalcGenerationPrimeReward() * count;
            }
            nextSessionCurrency = primeSumTemp;
            if (normal)
            {
                // In normal mode currencyAfterNormal becomes start plus this session's rewards,
                // which makes Diff1 equal to 1 below, up to rounding.
                currencyAfterNormal = (int)(currencyAtSessionStart + primeSumTemp);
            }

            // Example for non-normal mode: start 1000, session rewards 500 and currencyAfterNormal
            // 1800 give Diff1 = 1800 / 1500 = 1.2; with StartPrime 200, Diff2 = 1.2 × 1000 / 200 =
            // 6.
            var Diff1 = (float)currencyAfterNormal / (currencyAtSessionStart + primeSumTemp);
            var Diff2 = Diff1 * currencyAtSessionStart / (int)primeSumMain;

            Log.Info(LogChannels.SessionGenerator, "Hard difficulty setting: currencyAtSessionStart = " + currencyAtSessionStart);
            Log.Info(LogChannels.SessionGenerator, "Hard difficulty setting: thisSessionPrimeSum = " + primeSumTemp);
            Log.Info(LogChannels.SessionGenerator, "Hard difficulty setting: currencyAfterNormal = " + currencyAfterNormal);
            Log.Info(LogChannels.SessionGenerator, "Hard difficulty setting: x = " + Diff2);
            Log.Info(LogChannels.SessionGenerator, "Hard difficulty setting: y = " + Diff1);

            // This equals Diff1 × currencyAtSessionStart, 1200 in the example above, and it grows
            // by Diff1 × reward after each wave.
            var primeSum2 = Diff2 * (int)primeSumMain;
            // primeSum3 repeats the first pass's running total, so the counts computed here match
            // it.
            var primeSum3 = primeSumMain;

            // The first wave starts at 3 seconds plus any authored delay.
            var time = 3f;
            var addTime = 0f;
            for (int i = 0; i < wavesCreeps.Length; ++i)
            {
                var settings = new WaveSettings();
                settings.EntityName = wavesCreeps[i].Key;
                settings.CheckDead = true;
                if (generatorSettings.SpawnGeneratorSettings.Waves != null)
                {
                    var waveSettings = generatorSettings.SpawnGeneratorSettings.Waves[i];
                    settings.PathName = waveSettings.PathName;
                    settings.Count = waveSettings.Count;
                    settings.DelayBetween = waveSettings.DelayBetween;
                    settings.Swarm = waveSettings.Swarm;
                    settings.AdditionalModifiers = waveSettings.AdditionalModifiers;
                    // A negative DelayWave shortens the gap after the previous wave, but never
                    // below zero.
                    addTime += waveSettings.DelayWave;
                    if (addTime < 0)
                        addTime = 0;
                }

                // Fewer than 13 waves stretch the difficulty curve: 10 waves give difFactor 1.3,
                // so wave 5 is treated as 6.5 steps in with 6.5 remaining.
                float difFactor = wavesCreeps.Length >= 13f ? 1f : 13f / wavesCreeps.Length;
                float remainingWaves = (wavesCreeps.Length - i) * difFactor;
                // Target DPS-to-HPS ratio: a base, plus a per-wave delta scaled by difFactor, plus
                // an extra ramp once the remaining scaled waves fall below the bias. Normal and
                // hard use their own constants.
                float realdPS = normal    ? ConstantData.BattleConfig.DPStoHPSNormal + i * difFactor * ConstantData.BattleConfig.DPStoHPSDeltaNormal + (remainingWaves >= ConstantData.BattleConfig.DPStoHPSDelta2BiasNormal ? 0f : (ConstantData.BattleConfig.DPStoHPSDelta2BiasNormal - remainingWaves) * ConstantData.BattleConfig.DPStoHPSDelta2Normal)
                                          : ConstantData.BattleConfig.DPStoHPSHard + i * difFactor * ConstantData.BattleConfig.DPStoHPSDeltaHard + (remainingWaves >= ConstantData.BattleConfig.DPStoHPSDelta2BiasHard ? 0f : (ConstantData.BattleConfig.DPStoHPSDelta2BiasHard - remainingWaves) * ConstantData.BattleConfig.DPStoHPSDelta2Hard);
                
                float primeSum2Temp = primeSum2 / 30 * 66;
                // realHpS scales that ratio by primeSum2 and by 60 over StartPrime; it feeds the
                // spacing below.
                float realHpS = primeSum2Temp * realdPS * (60f / (int)primeSumMain);

                var hpModifier = wavesCreeps[i].Modifiers.FirstOrDefault(m => m.ModType == ModifierTypes.MaxHP);
                var mvSpeedModifier = wavesCreeps[i].Modifiers.FirstOrDefault(m => m.ModType == ModifierTypes.MoveSpeed);

                // Counts that are not authored follow GetCreepsCountInWave over the running total.
                if (settings.Count == 0)
                    settings.Count = (SecureInt)GetCreepsCountInWave(wavesCreeps[i].Key, wavesCreeps[i].GenerationSettings, (int)primeSum3);

                Log.Info(LogChannels.SessionGenerator, "  " + i + ") " + settings.EntityName + " count: " + settings.Count + " primeSum: " + primeSum + " primeSum2: " + primeSum2 + " primeSum3: " + primeSum3 + " currentDPS: " + primeSum2Temp + " currentHPS: " + realHpS);
                // A non-positive authored swarm falls back to the creep's own Swarm.
                if (settings.Swarm <= 0)
                    settings.Swarm = (SecureInt)wavesCreeps[i].GenerationSettings.Swarm;
                // Spacing is computed only for waves larger than one swarm group that have no
                // authored delay.
                if (settings.Count > settings.Swarm + 1 && settings.DelayBetween == 0)
                {
                    var coef = wavesCreeps[i].GenerationSettings.HpsCoef == 0 ? 1f : wavesCreeps[i].GenerationSettings.HpsCoef;
                    if (hpModifier != null && mvSpeedModifier != null && settings.Count > 1)
                    {
                        // Example: HP 100, coefficient 1, 5 creeps and realHpS 50 give 100 × 5 /
                        // 50 / 4 = 2.5 seconds between creeps. An HpsCoef of 0 counts as 1.
                        settings.DelayBetween = (float)(hpModifier.Value * coef * settings.Count / realHpS / (int)(settings.Count - 1));
                        Log.Info(LogChannels.SessionGenerator, "calc delay: " + settings.DelayBetween + " hp: " + hpModifier.Value + " creepsCount: " + settings.Count);
                    }
                    // For non-swarm creeps, the MinTimeDistance and MaxTimeDistance bounds are
                    // only logged; swarm creeps use MinTimeDistance instead.
                    if (wavesCreeps[i].GenerationSettings.Swarm == 0)
                    {
                        if (settings.DelayBetween < wavesCreeps[i].GenerationSettings.MinTimeDistance)
                            Log.Info(LogChannels.SessionGenerator, " calc delay < MinTimeDistance " + wavesCreeps[i].GenerationSettings.MinTimeDistance);
                        else if (settings.DelayBetween > wavesCreeps[i].GenerationSettings.MaxTimeDistance)
                            Log.Info(LogChannels.SessionGenerator, " calc delay > MaxTimeDixtance " + wavesCreeps[i].GenerationSettings.MaxTimeDistance);
                    }
                    else
                    {
                        settings.DelayBetween = wavesCreeps[i].GenerationSettings.MinTimeDistance;
                    }
                }

                // Waves without an authored path get a random one.
                if (string.IsNullOrEmpty(settings.PathName))
                {
                    var index = random != null ? random.Next(paths.Length) : UnityEngine.Random.Range(0, paths.Length);
                    settings.PathName = paths[index].Name;
                }

                // Real bosses with a DpsPrime and no authored modifiers get a MaxHpCoef modifier.
                // In normal mode currencyAfterNormal matches the denominator, so the coefficient
                // is primeSum / DpsPrime when that is above the 0.01 floor, for example 600 / 400
                // = 1.5. A coefficient of exactly 1 adds no modifier.
                if (settings.AdditionalModifiers == null &&
                    wavesCreeps[i].Flags.IsRealBoss() && 
                    wavesCreeps[i].GenerationSettings.DpsPrime > 0)
                {
                    var hpCoef = Mathf.Max(0.01f, (float)primeSum * currencyAfterNormal / wavesCreeps[i].GenerationSettings.DpsPrime) / (currencyAtSessionStart + primeSumTemp);
                    if (hpCoef != 1)
                        settings.AdditionalModifiers = new[] { new ModifierSettings { ModType = ModifierTypes.MaxHpCoef, Group = ModifierGroups.AbilityMax, Value = hpCoef } };
                    Log.Info(LogChannels.SessionGenerator, "Hard difficulty: boss hp multiplier = " + hpCoef);
                }

                time += addTime;
                spawnWavesList.Add(new SpawnWaves
                {
                    time = time,
                    settings = new[] {settings}
                });

                // primeSum is the caller's running total, passed by ref, and already includes
                // earlier waves when a boss reads it above.
                primeSum += (int)(wavesCreeps[i].CalcGenerationPrimeReward() * settings.Count);
                primeSum2 += Diff1 * wavesCreeps[i].CalcGenerationPrimeReward() * (int)settings.Count;
                primeSum3 += wavesCreeps[i].CalcGenerationPrimeReward() * settings.Count;

                // Sets the gap before the next wave: 1.5 seconds after a real boss, otherwise the
                // release time of the groups plus a walk time of 18 / (speed / 75). Example: 6
                // creeps, swarm 1, spacing 2 and speed 75 give 6 / 2 × 2 + 18 = 24 seconds.
                if (wavesCreeps[i].Flags.IsRealBoss())
                {
                    addTime = 1.5f;
                }
                else
                {
                    addTime = ((int)settings.Count / ((int)settings.Swarm + 1f)) * settings.DelayBetween + 18f / (mvSpeedModifier.Value / 75f);
                }
            }

            Log.Info(LogChannels.SessionGenerator, "Hard difficulty: primeSum = "+ primeSum);

            _log += " waves: [";
            foreach (var w in spawnWavesList)
            {
                _log += string.Format("{0}({1}) ", w.settings.First().EntityName, w.time);
            }
            _log += "]";

            _log = null;
            
            return spawnWavesList.ToArray();
        }

        /// <summary>
        /// Sums the difficulty added by the chosen topology and the DifficaltyInc of every start
        /// entity whose settings have generation settings.
        /// </summary>
        public static float GetDifficultyInc(BaseSpawnSettings baseSpawnSettings)
        {
            var difficultyInc = (float) baseSpawnSettings.TopologyDifficaltyInc;
            for (var i = 0; i < baseSpawnSettings.StartEntities.Length; ++i)
            {
                var generationSettings = SettingsStorage.GetEntitySettings(baseSpawnSettings.StartEntities[i].EntityName).GenerationSettings;
                if (generationSettings != null)
                {
                    difficultyInc += generationSettings.DifficaltyInc;
                }
            }
            return difficultyInc;
        }

        /// <summary>
        /// Counts how many of three creep categories, each a fixed flag or group bit test, appear
        /// anywhere in the waves, and maps that count of 0 to 3 through ConstantData.
        /// </summary>
        private static float GetDifficultyIncFromCreepTypes(SpawnWaves[] waves)
        {
            var creepTypes = new int[3];
            foreach (var spawnWave in waves)
            {
                foreach (var settings in spawnWave.settings)
                {
                    var creepInfo = SettingsStorage.GetEntitySettings(settings.EntityName);
                    if (((long)creepInfo.Flags & 32) > 0)
                        creepTypes[0]++;
                    if (((long)creepInfo.Flags & 0x100000) > 0)
                        creepTypes[1]++;
                    if (((long)creepInfo.Groups & 512) > 0 && ((long)creepInfo.Groups & 8) > 0)
                        creepTypes[2]++;
                }
            }

            // Only presence matters: ten creeps of one category count the same as one.
            var typeCounter = creepTypes.Count(g => g > 0);
            return ConstantData.GetDifficultyInFromCreepTypes(typeCounter);
        }

        /// <summary>
        /// Turns BaseSpawnSettings into the session's SpawnSettings. Paths and start entities are
        /// taken from the base, and the waves come from GenerateSpawnWaves. The boss aura level is
        /// baseDifficulty lowered by the summed difficulty increments. PrimeSum and
        /// PrimeThisSession come back from the wave generation.
        /// </summary>
        public static SpawnSettings GenerateSpawnSettings(BaseSpawnSettings baseSpawnSettings, SessionMode sessionMode, DifficultyMode difficultyMode, string bossName, int baseDifficulty, System.Random random = null, bool isNormal = true, int currencyAtSessionStart = 0, int currencyAfterNormal = 0)
        {
            int primeSum;
            // Normal sessions start the running total at StartPrime; others start at the currency
            // carried in.
            if (isNormal)
            {
                primeSum = baseSpawnSettings.StartPrime;
            }
            else
            {
                primeSum = currencyAtSessionStart;
            }
            float nextSessionCurrency;
            // GenerateSpawnWaves runs inside the initializer and updates primeSum through ref
            // before it is read below.
            var result = new SpawnSettings()
            {
                Paths = baseSpawnSettings.Paths,
                StartEntities = baseSpawnSettings.StartEntities,
                Waves = GenerateSpawnWaves(baseSpawnSettings, bossName, sessionMode, ref primeSum, out nextSessionCurrency, isNormal ? (int)baseSpawnSettings.StartPrime : (int)currencyAtSessionStart, currencyAfterNormal, isNormal, random)
            };
            result.PrimeSum = primeSum;
            result.PrimeThisSession = (int) nextSessionCurrency;

            var difficultyInc = GetDifficultyInc(baseSpawnSettings);

            var difficultyFromCreepsIncrease = GetDifficultyIncFromCreepTypes(result.Waves);
            var commonIncrease = difficultyInc + difficultyFromCreepsIncrease;

            // Endless, Raid and Replayable subtract the PvE increment for the difficulty mode.
            if (sessionMode == SessionMode.Endless || sessionMode == SessionMode.Raid || sessionMode == SessionMode.Replayable)
            {
                commonIncrease -= ConstantData.GetPveDifficultyInc(difficultyMode);
            }

            // The increment is truncated toward zero: 2.7 becomes 2 and -1.4 becomes -1. With
            // baseDifficulty 5 and an increment of 2.7, the aura level is 3, and it never goes
            // below 1.
            var difInc = 0;
            if (commonIncrease < 0)
                difInc = (int)Math.Ceiling(commonIncrease);
            else if (commonIncrease > 0)
                difInc = (int)Math.Floor(commonIncrease);
            var auraLevel = Math.Max(1, baseDifficulty - difInc);

            

            result.BossAura = new BossAura(bossName, auraLevel);
            
            Log.Info(LogChannels.SessionGenerator, "Difficulty: inc={0} type_inc={1} base={2} result={3}", difficultyInc, difficultyFromCreepsIncrease, baseDifficulty, auraLevel);

            // Without a named boss, the aura takes the key of the boss found in the generated
            // waves, if there is one.
            if (string.IsNullOrEmpty(bossName))
            {
                var bossSettings = result.GetBossSettings();
                if (bossSettings != null)
                    result.BossAura.BossKey = bossSettings.Key;
            }

            return result;
        }
    }
}
