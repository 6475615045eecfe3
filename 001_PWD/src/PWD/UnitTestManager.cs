/*
 * Runs automated balance tests. For each tower in SettingsStorage.TestDict and each creep listed
 * for it, the level is replayed while the difficulty is adjusted to find the lowest difficulty at
 * which the tower loses. After each battle, NextUnitTest moves the difficulty in steps of 5 until
 * the outcome flips, then in steps of 1 until it flips again. Next then records the last losing
 * difficulty in UnitTestStatistics, which rewrites a text file, and moves on to the next creep or
 * tower. OnStartEntity makes tower spawners use the tower under test. The constructor adds the
 * session's first tower and first-wave creep to TestDict if that tower is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;
using File = System.IO.File;

namespace PWD
{
    public class UnitTestManager
    {
        /// <summary>
        /// A result table with one row per tower and one column per non-boss creep card id, sorted
        /// alphabetically. Cells that were never filled stay 0.
        /// </summary>
        public class UnitTestStatistics
        {
            public string[] AllCreeps;
            public Dictionary<string, int[]> TowerResult;
            public string FilePath;

            public UnitTestStatistics(string levelName)
            {
                AllCreeps = SettingsStorage.CardTypes.Values.Where(ct => ((ct is CreepCardType) && !(ct is BossCardType))).Select(ct => ct.Id).OrderBy(id => id).ToArray();
                TowerResult = new Dictionary<string, int[]>();
                // The folder "UnitTest" sits next to the data folder. The file name combines the
                // level name with the current time.
                FilePath = Path.Combine(Directory.GetParent(Application.dataPath).FullName, "UnitTest");
                if (!Directory.Exists(FilePath))
                    Directory.CreateDirectory(FilePath);
                FilePath = Path.Combine(FilePath, string.Format("{0}_{1:dd.MM.yy HH.mm.ss}.txt", levelName, DateTime.Now));
            }

            /// <summary>
            /// The creep must be in AllCreeps, because IndexOf returns -1 for any other name and
            /// the indexing then throws. The whole file is rewritten after every result, so it
            /// always holds every result recorded so far.
            /// </summary>
            public void SetTowerResult(string tower, string creep, int lossDifficulty)
            {
                int[] towerResult;
                if (!TowerResult.TryGetValue(tower, out towerResult))
                {
                    towerResult = new int[AllCreeps.Length];
                    TowerResult.Add(tower, towerResult);
                }
                towerResult[Array.IndexOf(AllCreeps, creep)] = lossDifficulty;
                File.WriteAllText(FilePath, ToFileText());
            }

            /// <summary>
            /// The header line is "Creeps:, a, b, ...", followed by one line per tower such as
            /// "tower, 30, 0, ...".
            /// </summary>
            public string ToFileText()
            {
                var sb = new StringBuilder("Creeps:");
                for (int i = 0; i < AllCreeps.Length; i++)
                {
                    sb.Append((", " + AllCreeps[i]));
                }
                foreach (var keyValue in TowerResult)
                {
                    sb.Append("\r\n" + keyValue.Key);
                    for (int i = 0; i < keyValue.Value.Length; i++)
                    {
                        sb.Append(", " + keyValue.Value[i]);
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Towers and creeps still to be tested. Entries are removed as each pair finishes.
        /// </summary>
        public List<string> _towersPull;
        public List<string> _creepsPull;

        /// <summary>
        /// Null means a new search is starting. Otherwise it holds the battle outcome the current
        /// step direction is looking for.
        /// </summary>
        private bool? _findWin;
        private int _difficultyInc;
        private int _defaultDifficulty;

        public UnitTestManager(SessionManager sessionManager)
        {
            var waveSettings = sessionManager.MapLevel.SpawnSettings.Waves.First();
            CurrentCreep = waveSettings.settings.First().EntityName;
            CurrentTower = sessionManager.CardCollection.TowerDeck.First().CardType.Id;
            if (!SettingsStorage.TestDict.ContainsKey(CurrentTower))
            {
                SettingsStorage.TestDict.Add(CurrentTower, new[] { CurrentCreep });
            }
            Statistics = new UnitTestStatistics(sessionManager.MapLevel.BaseSpawnSettings.LevelName);
            _towersPull = SettingsStorage.TestDict.Keys.ToList();
            _creepsPull = SettingsStorage.TestDict[CurrentTower].ToList();
            _defaultDifficulty = sessionManager.MapPointState.BattleDifficulty;
            CurrentDifficulty = _defaultDifficulty;
            Debug.LogWarning(string.Format("Start defficulty {0} creep {1} tower {2} file {3}", CurrentDifficulty, CurrentCreep, CurrentTower, Statistics.FilePath));
        }

        public string CurrentCreep { get; private set; }
        public int CurrentDifficulty { get; private set; }
        public string CurrentTower { get; private set; }
        public int CurrentLossDifficulty { get; private set; }
        public UnitTestStatistics Statistics { get; private set; }

        public void OnStartEntity(Entity entity)
        {
            var towerSpawner = entity.GetComponent<TowerSpawnerComponent>();
            if (towerSpawner != null)
            {
                towerSpawner.TowerKey = CurrentTower;
            }
        }
        /// <summary>
        /// Example: starting at 20 with a win sets the target to a loss and the step to +5, so the
        /// difficulty goes 25, then 30. A loss at 30 records 30 and switches to step -1, so the
        /// difficulty becomes 29. A win at 29 ends the pair with loss difficulty 30. Returns false
        /// once no tower or creep is left to test.
        /// </summary>
        public bool NextUnitTest(MapPointState mapPointState, MapLevel mapLevel, bool win)
        {
            if (!_findWin.HasValue)
            {
                _findWin = !win;
                _difficultyInc = win ? 5 : -5;
            }

            if (!win)
                CurrentLossDifficulty = CurrentDifficulty;
            if (_findWin.Value != win)
            {
                // Difficulty never goes below 1. If it is already 1 and must drop further, the
                // pair ends with its current loss difficulty, which is 0 if the tower never lost.
                if (CurrentDifficulty + _difficultyInc <= 0)
                {
                    if (CurrentDifficulty == 1)
                    {
                        if (!Next())
                            return false;
                    }
                    else
                    {
                        CurrentDifficulty = 1;
                    }
                }
                else
                {
                    CurrentDifficulty += _difficultyInc;
                }
            }
            else if (Mathf.Abs(_difficultyInc) != 1)
            {
                _findWin = !win;
                _difficultyInc = win ? 1 : -1;
                if (CurrentDifficulty + _difficultyInc <= 0)
                {
                    if (CurrentDifficulty == 1)
                    {
                        if (!Next())
                            return false;
                    }
                    else
                    {
                        CurrentDifficulty = 1;
                    }
                }
                else
                {
                    CurrentDifficulty += _difficultyInc;
                }

            }
            else
            {
                Debug.LogWarning(string.Format("End defficulty {0} loss {3}  creep {1} tower {2}", CurrentDifficulty, CurrentCreep, CurrentTower, CurrentLossDifficulty));
                if (!Next())
                    return false;
            }
            Debug.LogWarning(string.Format("NextUnitTest defficulty {0} creep {1} tower {2}", CurrentDifficulty, CurrentCreep, CurrentTower));
            // Restricts the creep set to the current creep alone, then regenerates the spawn
            // settings at the new difficulty.
            mapLevel.BaseSpawnSettings.CreepSet = new[] { (new ItemWeight(CurrentCreep, 1))};
                mapLevel.SpawnSettings = MapLevelGenerator.GenerateSpawnSettings(mapLevel.BaseSpawnSettings, mapLevel.BaseSpawnSettings.Mode, 
                    mapPointState.DifficultyMode, null, CurrentDifficulty, null, true);
            return true;
        }

        /// <summary>
        /// Saves the result, resets the search state, and advances first through the creeps of the
        /// current tower, then to the next tower, each time restarting from the default difficulty.
        /// </summary>
        private bool Next()
        {
            Statistics.SetTowerResult(CurrentTower, CurrentCreep, CurrentLossDifficulty);
            _findWin = null;
            _difficultyInc = 0;
            CurrentLossDifficulty = 0;
            _creepsPull.Remove(CurrentCreep);
            if (_creepsPull.Count > 0)
            {
                CurrentCreep = _creepsPull.First();
                CurrentDifficulty = _defaultDifficulty;
            }
            else
            {
                _towersPull.Remove(CurrentTower);
                var nextTower = NextTower();
                if (nextTower != null)
                {
                    _creepsPull = SettingsStorage.TestDict[nextTower].ToList();
                    CurrentCreep = _creepsPull.First();
                    CurrentDifficulty = _defaultDifficulty;
                    CurrentTower = nextTower;
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Discards towers that have no creeps listed in TestDict, and returns null when no tower
        /// is left.
        /// </summary>
        private string NextTower()
        {
            while (_towersPull.Count > 0)
            {
                string[] creeps;
                if (SettingsStorage.TestDict.TryGetValue(_towersPull[0], out creeps) && creeps != null && creeps.Length > 0)
                {
                    return _towersPull[0];
                }
                _towersPull.RemoveAt(0);
            }
            return null;
        }
    }
}
