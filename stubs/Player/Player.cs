// Stands in for the engine's host part: loads the start scene's objects (PWD.Core with its settings, the logo) and runs the player loop.
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Player
{
    public static class Player
    {
        public const float FrameTime = 1f / 30f;

        public static string GameRoot
        {
            get
            {
                string dir = AppContext.BaseDirectory;
                while (dir != null && !File.Exists(Path.Combine(dir, "PWD.csproj")))
                {
                    dir = Path.GetDirectoryName(dir);
                }
                return dir;
            }
        }

        public static PWD.Core LoadStartScene()
        {
            string resources = Path.Combine(GameRoot, "001_PWD", "Resources");
            EngineHost.ResourcesPath = resources;
            EngineHost.StreamingAssetsPath = Path.Combine(GameRoot, "001_PWD", "StreamingAssets");

            var logo = new GameObject("Logo");
            new GameObject("Image").transform.SetParent(logo.transform);
            logo.transform.GetChild(0).gameObject.AddComponent<UnityEngine.UI.Image>();

            var start = new GameObject("Core");
            start.SetActive(false);
            var settings = start.AddComponent<Settings.SettingsManager>();
            settings.sessionLootSettings = LoadAsset<Settings.SessionLootSettings>(resources, "SessionLootSettings");
            settings.shopSettings = LoadAsset<Settings.ShopSettings>(resources, "ShopSettings");
            settings.thirdPartySettings = LoadAsset<ThirdParty.ThirdPartySettings>(resources, "ThirdPartySettings");
            var core = start.AddComponent<PWD.Core>();
            typeof(PWD.Core).GetField("settings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(core, settings);
            start.SetActive(true);
            return core;
        }

        private static T LoadAsset<T>(string resources, string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            // Fills assets from JSON by Json.NET; Unity reads its own serialized asset format.
            JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(resources, "Settings", name + ".json")), asset);
            return asset;
        }

        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 30f;
            LoadStartScene();
            int frames = (int)(seconds / FrameTime);
            // Runs a fixed tick count, seconds over FrameTime, each given the constant FrameTime
            // and a 33 ms sleep; Unity's player measures real frame time and runs until asked to
            // quit.
            for (int frame = 0; frame < frames && !EngineHost.QuitRequested; frame++)
            {
                EngineHost.Tick(FrameTime);
                System.Threading.Thread.Sleep((int)(FrameTime * 1000));
            }
            return 0;
        }
    }
}
