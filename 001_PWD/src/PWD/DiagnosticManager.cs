#if !FINAL && !FINAL_RELEASE
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PWD.UserInterface;
using UnityEngine;
using UnityEngine.Profiling;
using BELVANEX.UserInterface;

namespace PWD {
    public class DiagnosticManager : MonoBehaviour {        
        private static DiagnosticManager _instance;
        
        private TextWriter _writer;

        private bool _scenarioEnded = true;
        
        private static readonly Dictionary<string, BaseDisgnosticScenarion> _scenarios = new Dictionary<string, BaseDisgnosticScenarion>();
        
        public static DiagnosticManager Instance {
            get {
                if (_instance == null) {
                    var im = new GameObject("DiagnosticManager");
                    
                    _instance = im.AddComponent<DiagnosticManager>();
                    Init();
                }
                return _instance;
            }
        }

        private static void Init() {
            _scenarios.Clear();
            _scenarios.Add("level_in_out", new LevelInOutScenarion(_instance));
            _scenarios.Add("level_win", new LevelWinScenarion(_instance));
            _scenarios.Add("play_session_scenario", new PlaySessionScenario(_instance));
            _scenarios.Add("play_session__restart_scenario", new PlaySessionRestartScenario(_instance));
            _scenarios.Add("reroll_scenario", new RerollScenarion(_instance));
        }

        private abstract class BaseDisgnosticScenarion {
            protected DiagnosticManager _manager;

            protected float _timeLeft;

            protected float _stepStartTime;

            public BaseDisgnosticScenarion(DiagnosticManager manager) {
                _manager = manager;
            }

            public abstract IEnumerator Run(float timeInSecons);
        }

        private class LevelInOutScenarion : BaseDisgnosticScenarion {
            public LevelInOutScenarion(DiagnosticManager manager) : base(manager) {
            }

            public override IEnumerator Run(float seconds) {
                _timeLeft = 0;
                while (_timeLeft < seconds) {
                    Core.PlayerProfile.Resources.CheatAddPrime(500);

                    _stepStartTime = Time.realtimeSinceStartup;
                    
                    MapPointState point = Core.PlayerProfile.ActivePves.FirstOrDefault();
                    if (point != null && point.Status == MapPointStatus.CanReset) {
                        Core.PlayerProfile.Resources.CheatAddPremium(20);
                        Core.PlayerProfile.ActivateMapPoint(point);
                    }

                    if (point == null) {
                        _manager.EndScenario();
                        yield break;
                    }
                
                    _manager.DumpMemory("Pre Core.GoToSession");
                    Core.GoToSession(point, Core.PlayerProfile.Level, Core.PlayerProfile.Collection, ConstantData.GetEnterPreviewMode(point), Core.OnReturnedToMap);
                                        
                    while (Core.SessionManager == null || !Core.SessionManager.IsInitialized) {
                        yield return null;
                    }

                    yield return new WaitForSeconds(3f);
                    Ui.Get<WindowController>().CollectionWindow.Attack();
                    while (!Core.SessionManager.CanPlay) {
                        yield return null;
                    }
                    _manager.DumpMemory("After Core.GoToSession");
                    yield return new WaitForSeconds(2f);
                    
                    Core.SessionManager.GameOver(SessionResult.Aborted, 0, false);
                    
                    while (Core.InLoading) {
                        yield return null;
                    }
            
                    _manager.DumpMemory("After Game Over");
                    
                    _timeLeft += Time.realtimeSinceStartup - _stepStartTime;
                    
                    yield return new WaitForSeconds(3);
                }
            
            
                _manager.EndScenario();
            }
        }
        
        private class RerollScenarion : BaseDisgnosticScenarion {
            public RerollScenarion(DiagnosticManager manager) : base(manager) {
            }

            public override IEnumerator Run(float seconds) {
                var point = Core.PlayerProfile.ActivePves.FirstOrDefault(state => state.SessionMode == SessionMode.Replayable);
                _timeLeft = 0;
                
                while (_timeLeft < seconds) {
                    Core.PlayerProfile.Resources.CheatAddPremium(1000);
                    Core.PlayerProfile.ActivateMapPoint(point);
                    Core.PlayerProfile.Resources.CheatAddPrime(500);

                    _stepStartTime = Time.realtimeSinceStartup;
                    
                
                    _manager.DumpMemory("Pre Core.GoToSession");
                    Core.GoToSession(point, Core.PlayerProfile.Level, Core.PlayerProfile.Collection, ConstantData.GetEnterPreviewMode(point), Core.OnReturnedToMap);
                                        
                    while (Core.SessionManager == null || !Core.SessionManager.IsInitialized) {
                        yield return null;
                    }

                    _manager.DumpMemory("After Core.GoToSession");
                    yield return new WaitForSeconds(1);

                    Ui.Get<WindowController>().CollectionWindow.Attack();
                    
                    while (!Core.SessionManager.CanPlay) {
                        yield return null;
                    }
                    
                    _manager.DumpMemory("After Attack");
                    yield return new WaitForSeconds(1f);

                    Core.SessionManager.GameOver(SessionResult.Win, (int) SpawnManager.Instance.TotalWaves, true);
                    
                    var victoryScreen = Ui.Get<WindowController>().VictoryWindow;
                    while (!victoryScreen.HasState(VictoryWindow.States.ResAnimationDone)) {
                        yield return null;
                    }
                    
                    bool done = false;
                    Action onRerollShow = () => { done = true; };
                    yield return new WaitForSeconds(5f);
                    victoryScreen.SkipAnimation();
                    
                    victoryScreen.SkipAnimation();

                    yield return new WaitForSeconds(3.1f);
                    while (!done) {
                        yield return new WaitForSeconds(.1f);
                    }

                    yield return new WaitForSeconds(1f);
                    victoryScreen.SetState(VictoryWindow.States.Closing);
                    yield return null;
                    victoryScreen.OnContinue();

                    yield return new WaitForSeconds(1f);

                    while (Core.InLoading) {
                        yield return null;
                    }
            
                    _manager.DumpMemory("After Game Over");
                    
                    _timeLeft += Time.realtimeSinceStartup - _stepStartTime;
                    
                    yield return new WaitForSeconds(1);

                    Core.PlayerProfile.Collection.IncreaseOtherCardsInventory(1, ResourceTypes.Premium);
                    Core.PlayerProfile.Collection.IncreaseRunesInventory(1, ResourceTypes.Premium);
                }
            
            
                _manager.EndScenario();
            }
        }
        
        private class LevelWinScenarion : BaseDisgnosticScenarion {
            public LevelWinScenarion(DiagnosticManager manager) : base(manager) {
            }

            public override IEnumerator Run(float seconds) {

                var point = Core.PlayerProfile.ActivePves.FirstOrDefault();
                _timeLeft = 0;
                
                while (_timeLeft < seconds) {
                    Core.PlayerProfile.Resources.CheatAddPremium(1000);
                    Core.PlayerProfile.ActivateMapPoint(point);
                    Core.PlayerProfile.Resources.CheatAddPrime(500);

                    _stepStartTime = Time.realtimeSinceStartup;
                    
                
                    _manager.DumpMemory("Pre Core.GoToSession");
                    Core.GoToSession(point, Core.PlayerProfile.Level, Core.PlayerProfile.Collection, ConstantData.GetEnterPreviewMode(point), Core.OnReturnedToMap);
                                        
                    while (Core.SessionManager == null || !Core.SessionManager.IsInitialized) {
                        yield return null;
                    }

                    _manager.DumpMemory("After Core.GoToSession");
                    yield return new WaitForSeconds(1f);

                    Ui.Get<WindowController>().CollectionWindow.Attack();
                    
                    while (!Core.SessionManager.CanPlay) {
                        yield return null;
                    }
                    
                    _manager.DumpMemory("After Attack");
                    yield return new WaitForSeconds(1f);

                    Core.SessionManager.GameOver(SessionResult.Win, (int) SpawnManager.Instance.TotalWaves, true);
                    var victoryScreen = Ui.Get<WindowController>().VictoryWindow;
                    while (!victoryScreen.HasState(VictoryWindow.States.ResAnimationDone)) {
                        yield return null;
                    }
                    yield return new WaitForSeconds(5f);
                    victoryScreen.SkipAnimation();

                    yield return new WaitForSeconds(5f);
                    victoryScreen.SetState(VictoryWindow.States.Closing);
                    yield return null;
                    victoryScreen.OnContinue();

                    yield return new WaitForSeconds(1f);

                    while (Core.InLoading) {
                        yield return null;
                    }
            
                    _manager.DumpMemory("After Game Over");
                    
                    _timeLeft += Time.realtimeSinceStartup - _stepStartTime;
                    
                    yield return new WaitForSeconds(1);

                    
                    Core.PlayerProfile.Collection.IncreaseOtherCardsInventory(1, ResourceTypes.Premium);
                    Core.PlayerProfile.Collection.IncreaseRunesInventory(1, ResourceTypes.Premium);
                }
            
            
                _manager.EndScenario();
            }
        }
        
        private class PlaySessionScenario : BaseDisgnosticScenarion {
            public PlaySessionScenario(DiagnosticManager manager) : base(manager) {
            }

            public override IEnumerator Run(float timeInSecons) {
                Core.PlayerProfile.UnlockZone("ZoneTest", true, false, false);

                Ui.Get<WorldmapUIController>().SwitchArea(ConstantData.WorldMapAreas.DevArea);
                
                MapPointInfo benchInfo = null;
                foreach (var point in Core.WorldMapInfo.GetZone("ZoneTest").Points) {
                    if (point.LevelName == "Benchmark_rPvE") {
                        benchInfo = point;
                        break;
                    }
                }

                if (benchInfo == null) {
                    Log.Error(LogChannels.Diagnostics, "Cannot find benchmark level");
                    _manager.EndScenario();
                    yield break;
                }

                var state = Core.PlayerProfile.GetPointState(benchInfo.Name);
                _timeLeft = 0;
                
                while (_timeLeft < timeInSecons) {
                    Core.PlayerProfile.Resources.CheatAddPremium(1000);
                    Core.PlayerProfile.ActivateMapPoint(state);
                    Core.PlayerProfile.Resources.CheatAddPrime(500);

                    _stepStartTime = Time.realtimeSinceStartup;
                    
                
                    _manager.DumpMemory("Pre Core.GoToSession");
                    Core.GoToSession(state, Core.PlayerProfile.Level, Core.PlayerProfile.Collection, ConstantData.GetEnterPreviewMode(state), Core.OnReturnedToMap);
                                        
                    while (Core.SessionManager == null || !Core.SessionManager.IsInitialized) {
                        yield return null;
                    }

                    _manager.DumpMemory("After Core.GoToSession");
                    yield return new WaitForSeconds(1f);

                    Ui.Get<WindowController>().CollectionWindow.Attack();
                    
                    while (!Core.SessionManager.CanPlay) {
                        yield return null;
                    }



                    var victoryScreen = Ui.Get<WindowController>().VictoryWindow;
                    for (int n = 0; n < 4; n++) {
                        _manager.DumpMemory("After Attack");
                        yield return new WaitForSeconds(1f);
                        Core.SessionManager.SetSessionState(SessionManager.State.Active);
                        Core.SessionManager.SetHP(200);
                        Core.SessionManager.ToggleSpeedUp(true);

                        while (Core.SessionManager.IsActive) {
                            _manager.DumpMemory("Play session");
                            yield return new WaitForSeconds(3);
                        }
                        
                        Core.SessionManager.SetHP(20);

                        while (!victoryScreen.HasState(VictoryWindow.States.ResAnimationDone)) {
                            yield return null;
                        }
                        _manager.DumpMemory("VS res anim done");

                        yield return new WaitForSeconds(5f);
                        victoryScreen.SkipAnimation();
                        _manager.DumpMemory("after skip animation");

                        yield return new WaitForSeconds(5f);
                        if (n != 3) {
                            victoryScreen.SetState(VictoryWindow.States.Closing | VictoryWindow.States.Challenge);
                            yield return null;
                            victoryScreen.OnChallenge();
                            victoryScreen.Hide();
                            yield return new WaitForSeconds(1f);
                        }
                    }


                    victoryScreen.SetState(VictoryWindow.States.Closing);
                    yield return null;
                    victoryScreen.OnContinue();

                    yield return new WaitForSeconds(1f);

                    while (Core.InLoading) {
                        yield return null;
                    }
            
                    _manager.DumpMemory("After Game Over");
                    
                    _timeLeft += Time.realtimeSinceStartup - _stepStartTime;
                    
                    yield return new WaitForSeconds(1);

                    Core.PlayerProfile.Collection.IncreaseOtherCardsInventory(1, ResourceTypes.Premium);
                    Core.PlayerProfile.Collection.IncreaseRunesInventory(1, ResourceTypes.Premium);
                }
            
            
                _manager.EndScenario();
            }
        }

        private class PlaySessionRestartScenario : BaseDisgnosticScenarion {
            public PlaySessionRestartScenario(DiagnosticManager manager) : base(manager) {
            }

            public override IEnumerator Run(float timeInSecons) {
                Core.PlayerProfile.UnlockZone("ZoneTest", true, false, true);
                Ui.Get<WorldmapUIController>().SwitchArea(ConstantData.WorldMapAreas.DevArea);
                
                MapPointInfo benchInfo = null;
                foreach (var point in Core.WorldMapInfo.GetZone("ZoneTest").Points) {
                    if (point.LevelName == "Benchmark_rPvE") {
                        benchInfo = point;
                        break;
                    }
                }

                if (benchInfo == null) {
                    Log.Error(LogChannels.Diagnostics, "Cannot find benchmark level");
                    _manager.EndScenario();
                    yield break;
                }

                MapPointState state = Core.PlayerProfile.GetPointState(benchInfo.Name);
                _timeLeft = 0;
                
                while (_timeLeft < timeInSecons) {
                    Core.PlayerProfile.Resources.CheatAddPremium(1000);
                    Core.PlayerProfile.ActivateMapPoint(state);
                    Core.PlayerProfile.Resources.CheatAddPrime(500);

                    _stepStartTime = Time.realtimeSinceStartup;
                    
                
                    _manager.DumpMemory("Pre Core.GoToSession");
                    Core.GoToSession(state, Core.PlayerProfile.Level, Core.PlayerProfile.Collection, ConstantData.GetEnterPreviewMode(state), Core.OnReturnedToMap);
                                        
                    while (Core.SessionManager == null || !Core.SessionManager.IsInitialized) {
                        yield return null;
                    }

                    _manager.DumpMemory("After Core.GoToSession");
                    yield return new WaitForSeconds(1f);

                    while (!Core.SessionManager.CanPlay) {
                        yield return null;
                    }



                    var victoryScreen = Ui.Get<WindowController>().VictoryWindow;
                    for (int n = 0; n < 50; n++) {
                        _manager.DumpMemory("After Attack");
                        yield return new WaitForSeconds(2f);
                        Core.SessionManager.SetSessionState(SessionManager.State.Active);
                        Core.SessionManager.SetHP(200);
                        Core.SessionManager.ToggleSpeedUp(true);

                        yield return new WaitForSeconds(1f);

                        _manager.DumpMemory("Play session");
                        Core.SessionManager.SetHP(1);
                        Core.SessionManager.RestartSession();
                        _manager.DumpMemory("after skip animation");

                        yield return new WaitForSeconds(5f);
                    }


                    victoryScreen.SetState(VictoryWindow.States.Closing);
                    yield return null;
                    victoryScreen.OnContinue();

                    yield return new WaitForSeconds(1f);

                    while (Core.InLoading) {
                        yield return null;
                    }
            
                    _manager.DumpMemory("After Game Over");
                    
                    _timeLeft += Time.realtimeSinceStartup - _stepStartTime;
                    
                    yield return new WaitForSeconds(1);

                    Core.PlayerProfile.Collection.IncreaseOtherCardsInventory(1, ResourceTypes.Premium);
                    Core.PlayerProfile.Collection.IncreaseRunesInventory(1, ResourceTypes.Premium);
                }
            
            
                _manager.EndScenario();
            }
        }

        public void PrepareResources() {
            Core.PlayerProfile.Resources.CheatAddPrime(1000);
            Core.PlayerProfile.Resources.CheatAddPremium(1000);
            Core.PlayerProfile.Resources.CheatAddEssences(1000);
        }
        
        public void EndScenario() {
            _writer.Flush();
            _writer.Close();
            _scenarioEnded = true;
        }

        public void StartScenario(string scenarioName) {
            if (!_scenarioEnded) {
                return;
            }
            
            BaseDisgnosticScenarion scenario = null;
            if (_scenarios.TryGetValue(scenarioName, out scenario)) {
                
                var file = Application.persistentDataPath + "/Logs/" + "Diagnostic_" + scenarioName + ".csv";
            
                if (!Directory.Exists(Application.persistentDataPath + "/Logs")) {
                    Directory.CreateDirectory(Application.persistentDataPath + "/Logs");
                }
            
                _scenarioEnded = false;
                _writer = File.CreateText(file);
                _writer.WriteLine(
                    "Stage;Time;UsedHeap; MonoHeap; MonoUsed; Alloc; Reserved; UnusedReserved; GC Total memory");

                StartCoroutine(scenario.Run(2000));
            }
            
        }

        public void DumpMemory(string stage) {
            _writer.WriteLine("{0};{1};{2};{3};{4};{5};{6};{7};{8}", stage, DateTime.Now.TimeOfDay, ToMb(Profiler.usedHeapSize), ToMb(Profiler.GetMonoHeapSize()),
                    ToMb(Profiler.GetMonoUsedSize()), ToMb(Profiler.GetTotalAllocatedMemory())
                    , ToMb(Profiler.GetTotalReservedMemory()), ToMb(Profiler.GetTotalUnusedReservedMemory())
                , ToMb((uint) GC.GetTotalMemory(false)));
            _writer.Flush();
        }

        private void OnDestroy() {
            if (_scenarioEnded) {
                return;
            }
            _writer.Flush();
            _writer.Close();
        }
        
        private string ToMb(uint bytes) {
            var mbytes = (float) bytes / 1024 / 1024;
            return string.Format("{0:.00}", mbytes);
        }
    }
}
#endif
