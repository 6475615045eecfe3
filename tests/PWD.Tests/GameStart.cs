using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using BELVANEX.UserInterface;
using PWD.UserInterface;
using UnityEngine;

namespace PWD.Tests
{
    // Runs the program as the player does (PWD.Core under the player loop) against the server
    // stand-in, once per test run. Core stops where the UI prefabs are needed (they are not in the
    // tree); the game then takes Core's next steps, the world map info and
    // Client.SetCanInitalizeProfile, so that the client commits its profile and reaches Working.
    public static class GameStart
    {
        public const float FrameTime = 1f / 30f;

        private static GameServer.GameServer _server;

        public static GameServer.GameServer Server
        {
            get { Run(); return _server; }
        }

        public static Core Run()
        {
            if (_server == null)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Environment.SetEnvironmentVariable("PWD_SERVER", "127.0.0.1:" + port);
                _server = new GameServer.GameServer(port);
                _server.Start();

                EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "pwd-game-" + Guid.NewGuid().ToString("N"));
                Player.Player.LoadStartScene();
                Tick(() => Core.Client != null && Core.Client.State == ClientState.StartupWaitForProfileInit);
                LoadWorldMap();
                WorldMapInfo worldMapInfo = Core.ValidateWorldMapAndGenerateInfo();
                typeof(Core).GetField("_worldMapInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(UnityEngine.Object.FindObjectOfType<Core>(), worldMapInfo);
                Core.PlayerProfile.SetWorldMapInfo(worldMapInfo);
                Core.Client.SetCanInitalizeProfile();
                Tick(() => Core.Client.State == ClientState.Working);
            }
            return UnityEngine.Object.FindObjectOfType<Core>();
        }

        // The world map prefab holds the zones and their points; the test map has the first zone
        // with two story points, a mine and a league mine. The mines name the raid level of the
        // zone's map, Map01_Raid (raid and PvP battles take the same prime tiles).
        private static void LoadWorldMap()
        {
            var zone = new GameObject("Zone01_Start");
            zone.AddComponent<WorldMapZone>();
            var point = new GameObject("Story1");
            point.transform.SetParent(zone.transform);
            point.AddComponent<WorldMapPoint>().Info.LevelName = "sPVE_1";
            var story2 = new GameObject("Story2");
            story2.transform.SetParent(zone.transform);
            story2.AddComponent<WorldMapPoint>().Info.LevelName = "sPVE_2";
            var mine = new GameObject("Mine1");
            mine.transform.SetParent(zone.transform);
            MapPointInfo mineInfo = mine.AddComponent<WorldMapPoint>().Info;
            mineInfo.Type = MapPointType.Mine;
            mineInfo.LevelName = "Map01_Raid";
            var leagueMine = new GameObject("League1");
            leagueMine.transform.SetParent(zone.transform);
            MapPointInfo leagueInfo = leagueMine.AddComponent<WorldMapPoint>().Info;
            leagueInfo.Type = MapPointType.LeagueMine;
            leagueInfo.LevelName = "Map01_Raid";
            EngineHost.Tick(FrameTime);
        }

        public static void Tick(Func<bool> done)
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            while (!done())
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("the game did not get there in 20 s: " + (Core.Client == null ? "no client" : Core.Client.State.ToString()));
                }
                EngineHost.Tick(FrameTime);
                System.Threading.Thread.Sleep(5);
            }
        }
    }
}
