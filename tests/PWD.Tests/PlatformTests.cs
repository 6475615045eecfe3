/*
 * Tests that boot the game with GameStart.Run (all but the console-control test) and check its
 * platform-facing code: the music and language options, night-time notification scheduling, social
 * sign-in and sharing, support requests, analytics and crash-report output, bundle downloads and
 * tutorial scenarios, plus a bot run. Private state is read and replaced through the Get and Set
 * helpers imported from TestFields, and GameStart.Tick pumps the game until a condition holds. The
 * bundle tests serve files from a dictionary through a local HttpListener whose Serve callback
 * re-arms itself for each request. Log-based checks read Unity's log through CaptureLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BELVANEX.UserInterface;
using DeviceNotifications;
using PWD.UserInterface;
using UnityEngine;
using Xunit;
using ZendeskSDK;
using static PWD.Tests.TestFields;

namespace PWD.Tests
{
    public class PlatformTests
    {
        /// <summary>
        /// Subscribes to Unity's log and collects each message text into a list it returns. The
        /// handler locks the list as it adds, so a reader must lock the same list before reading
        /// it.
        /// </summary>
        private static List<string> CaptureLog()
        {
            var lines = new List<string>();
            Application.logMessageReceived += (text, stack, type) => { lock (lines) lines.Add(text); };
            return lines;
        }

        [Fact]
        public void OptionsMuteTheMusicAndTheLanguageIsKept()
        {
            GameStart.Run();
            var music = Options.GetSettingsList().Single(o => o.LocalizationKey == "option_music");

            // Flips music from its current value; the next assertion expects false, so music must
            // be on when the test starts, and it is switched back on below.
            music.ValueAction(!music.ValueFunc());
            Assert.False(music.ValueFunc());
            Assert.True(AudioManager.Instance.GetComponent<AudioSource>().mute);
            music.ValueAction(true);
            Assert.False(AudioManager.Instance.GetComponent<AudioSource>().mute);

            // Setting the language stores it under the "Language" player pref, and assigning null
            // afterwards reads back as "English".
            TextManager.Language = "Russian";
            Assert.Equal("ru", TextManager.GetLanguageAbbreviation());
            Assert.Equal("Russian", PlayerPrefs.GetString("Language"));
            TextManager.Language = null;
            Assert.Equal("English", TextManager.Language);
        }

        [Fact]
        public void MusicTurnedOffStaysOffWhenTheGameStartsAgain()
        {
            GameStart.Run();
            var music = Options.GetSettingsList().Single(o => o.LocalizationKey == "option_music");
            music.ValueAction(false);
            // Destroys the audio manager so the next Instance access must bring up the audio
            // source again, and the test checks that the stored muted setting is applied.
            UnityEngine.Object.DestroyImmediate(AudioManager.Instance.gameObject);
            try
            {
                AudioManager.Instance.PlayMenu();
                Assert.True(AudioManager.Instance.GetComponent<AudioSource>().mute);
            }
            finally
            {
                // Music is restored in finally so later tests do not start muted even if the
                // assertion fails.
                music.ValueAction(true);
            }
        }

        [Fact]
        public void SignInAndSharingAnswerNotSignedIn()
        {
            GameStart.Run();
            // Nullable, so a callback that never runs leaves null, and Assert.False fails on null
            // as well as on true.
            bool? googlePlay = null;
            SocialPlatformsHelper.TryLoginWithUserRefuseCheck(ok => googlePlay = ok);
            Assert.False(googlePlay);

            // Assert.IsType both checks the platform type and returns it cast, which gives access
            // to localUser.
            var facebook = Assert.IsType<FacebookPlatformMobile>(Core.FacebookPlatform);
            var called = false;
            facebook.AuthAndLoadFriends(Core.PlayerProfile, () => called = true);
            Assert.True(called);
            Assert.False(facebook.localUser.authenticated);
            bool? shared = null;
            SharingHelper.FbPostFeed("win", "text", SharingHelper.GetPictureUrl("win"), ok => shared = ok);
            Assert.False(shared);
        }

        [Fact]
        public void TheNightOptionSchedulesTheRespawnThenTheBonusNotificationOutOfTheNight()
        {
            GameStart.Run();
            var night = Options.GetSettingsList().Single(o => o.LocalizationKey == "option_notifications_at_night");
            var profile = Core.PlayerProfile;
            // A player below level 5 has no bonus timer yet.
            ((VersionedPlayerProfileData)Get(profile, "_versionedData")).Data.NextBonusTime = default(DateTime);
            try
            {
                night.ValueAction(true);
                // Single requires exactly one scheduled notification, so each call of the option's
                // action must replace what was scheduled before.
                var respawn = LocalNotifications.Scheduled.Single();
                Assert.Equal("respawn_push_message", respawn.Text);
                // Takes the earliest spawn time, skipping default entries, which stand for spawns
                // with no time set.
                var spawn = profile.GetNextPveSpawnTimes().Where(t => t.Time != default(DateTime)).Min(t => t.Time);
                // Converts the game-clock delay into wall-clock time: if the spawn is 600 s after
                // the profile's current time, the expected fire time is now plus 600 s.
                var expected = DateTime.Now + (spawn - profile.CurrentTime);
                // The 5 s slack below allows for DateTime.Now advancing between scheduling and
                // this line; a fire time later than expected fails.
                Assert.InRange(respawn.FireTime, expected.AddSeconds(-5), expected);

                // With a bonus timer set, rescheduling must yield only the bonus notification
                // instead of the respawn one.
                profile.BonusManager.UpdateNextBonusTime();
                night.ValueAction(true);
                var bonus = LocalNotifications.Scheduled.Single();
                Assert.Equal("bonus_push_message", bonus.Text);
                expected = DateTime.Now + (profile.NextBonusTime - profile.CurrentTime);
                Assert.InRange(bonus.FireTime, expected.AddSeconds(-5), expected);

                // With the option off, the single scheduled notification must fall at 7:00 or
                // later in the day.
                night.ValueAction(false);
                Assert.True(LocalNotifications.Scheduled.Single().FireTime.Hour >= 7);
            }
            finally
            {
                // Leaves the option off and its notifications in that state for later tests.
                night.ValueAction(false);
            }
        }

        [Fact]
        public void ARequestToSupportReachesTheSupportServiceUnderThePlayersId()
        {
            GameStart.Run();
            // Core signs the player in to support after the UI layer, which needs the prefabs.
            Core.Support.Auth(Core.Client.PlayerId, Core.PlayerProfile.PlayerName);

            // The window is a bare component on a new object, and the request is read back from
            // SupportService after the window is destroyed.
            var options = new GameObject("Options").AddComponent<ProfileAndOptionsWindow>();
            options.OnSendRequest();
            UnityEngine.Object.Destroy(options.gameObject);
            // Last takes the request just sent, since earlier tests may have left requests in the
            // list.
            var request = SupportService.Requests.Last();
            Assert.Equal(Core.Client.PlayerId.ToString(), request.RequesterId);
            Assert.Equal(Core.PlayerProfile.PlayerName, request.RequesterName);
            Assert.Contains(BuildInfo.Instance.Version, request.Subject);
        }

        [Fact]
        public void CheatControlsCallTheirActions()
        {
            var button = new GameObject("Cheat").AddComponent<ConsoleButton>();
            // Fills the private _label field with a label on the same object before SetLabel is
            // called; the Name assertion below expects the label text.
            Set(button, "_label", button.gameObject.AddComponent<UILabel>());
            ConsoleButton clicked = null;
            button.SetAction(b => clicked = b);
            button.SetLabel("add prime");
            button.OnAction();
            Assert.Same(button, clicked);
            Assert.Equal("add prime", clicked.Name);

            var group = new GameObject("Group").AddComponent<ToggleGroupControl>();
            var toggle = group.gameObject.AddComponent<UIToggle>();
            Set(group, "_toggle", toggle);
            group.value = "English";
            string chosen = null;
            group.SetActionKeyCallback(v => chosen = v);
            // With the toggle off, ValueChange must not invoke the callback, so chosen stays null;
            // with it on, the callback gets the group's value.
            toggle.value = false;
            group.ValueChange();
            Assert.Null(chosen);
            toggle.value = true;
            group.ValueChange();
            Assert.Equal("English", chosen);
        }

        [Fact]
        public void LevelUpReachesTheAnalyticsAndTheBugContextReachesTheCrashReport()
        {
            GameStart.Run();
            var log = CaptureLog();
            // Statistics are started before the level-up so the analytics events below reach the
            // log.
            Core.StatisticProvider.Start(true);
            var profile = Core.PlayerProfile;
            // Experience still needed for the next level: if level 6 needs 1000 and the profile
            // has 850, 150 is added.
            var exp = ConstantData.GetExpByLevel(profile.Level + 1) - profile.Resources.Exp;
            profile.Resources.UpdateResource(ResourceTypes.Exp, exp, CurrencyAction.Cheat, EssenceTypes.Air);
            profile.GiveLevelUpBonuses(null);

            Core.UpdateCustomBugContext("startup", "test");
            Bugsnag.Notify(new Exception("probe"));

            // Locks the same list the log handler locks while adding.
            lock (log)
            {
                Assert.Contains(log, l => l.Contains("[Firebase] event level_up") && l.Contains("level=" + profile.Level));
                Assert.Contains(log, l => l.Contains("[Facebook] event fb_mobile_level_achieved " + profile.Level));
                Assert.Contains(log, l => l.Contains("[Bugsnag]") && l.Contains("startup=test"));
            }
        }

        [Fact]
        public void BundlesDownloadOverHttpAfterTheZipFailsAndTheLoaderOpensThem()
        {
            GameStart.Run();
            // The bundle body is the UTF-8 text of "ShopSettings", 12 bytes, and that length is
            // the Size in the manifest.
            var bundle = Encoding.UTF8.GetBytes("ShopSettings");
            // Keys are request paths matched against Url.AbsolutePath in Serve:
            // prefix/version/BundlesInfo.xml and prefix/revision/name. No zip path is listed, so a
            // zip request is answered with 404.
            var files = new Dictionary<string, byte[]>
            {
                { "/b/v1/BundlesInfo.xml", Encoding.UTF8.GetBytes("<BundleInfoCollection><Version>v1</Version><ZipFileSize>10</ZipFileSize><Bundles>" +
                    "<BundleInfo Name=\"shopbundle\" Revision=\"r1\" Size=\"" + bundle.Length + "\" /></Bundles></BundleInfoCollection>") },
                { "/b/r1/shopbundle", bundle },
            };
            // Port 0 makes the OS pick a free port; the TcpListener is stopped at once so
            // HttpListener can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            // Starts the serving loop; Serve gets the listener and file map through the async
            // state tuple.
            http.BeginGetContext(Serve, Tuple.Create(http, files));
            BuildInfo.Instance.BundlesUrl = "http://127.0.0.1:" + port + "/";
            BuildInfo.Instance.BundlePrefix = "b";
            BuildInfo.Instance.BundlesVersion = "v1";
            try
            {
                var manager = new BundlesManager();
                manager.Process();
                GameStart.Tick(() => manager.Finished);
                // The flag set to 1 records that the zip download failed and was skipped.
                Assert.Equal(1, PlayerPrefs.GetInt("ignore_zip_download", 0));

                // Turning off included bundles makes the loader use the downloaded copy, which is
                // asserted by its name.
                BuildInfo.Instance.BundlesIncluded = false;
                Settings.ShopSettings loaded = null;
                Core.Loader.Load<Settings.ShopSettings>("shopbundle", r => loaded = r);
                GameStart.Tick(() => loaded != null);
                Assert.Equal("shopbundle", loaded.name);

                // Builds the v2 manifest from the v1 text by replacing "v1" and "r1", so its
                // bundle points at revision r2.
                files["/b/v2/BundlesInfo.xml"] = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(files["/b/v1/BundlesInfo.xml"]).Replace("v1", "v2").Replace("r1", "r2"));
                files["/b/r2/shopbundle"] = bundle;
                var update = new BundlesManager();
                update.Process("v2");
                GameStart.Tick(() => update.Finished);
                // The device's manifest holds one "name:revision" line per bundle, here updated to
                // r2.
                Assert.Equal("shopbundle:r2", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, BundlesManager.LoadedBundlesManifest)).Trim());
            }
            finally
            {
                // Restored in finally so later tests load bundles shipped with the build.
                BuildInfo.Instance.BundlesIncluded = true;
                http.Close();
            }
        }

        // An update that outdates the bundles on the device takes the zip; the zip fails, and the
        // retry downloads each bundle once over http: the loading screen's total is their size and
        // the device lists each once.
        [Fact]
        public void BundlesOutdatedOnTheDeviceAreDownloadedOnceWhenTheZipFails()
        {
            GameStart.Run();
            var bundle = Encoding.UTF8.GetBytes("ShopSettings");
            var files = new Dictionary<string, byte[]>
            {
                { "/b/v3/BundlesInfo.xml", Encoding.UTF8.GetBytes("<BundleInfoCollection><Version>v3</Version><ZipFileSize>10</ZipFileSize><Bundles>" +
                    "<BundleInfo Name=\"shopbundle\" Revision=\"r3\" Size=\"" + bundle.Length + "\" /></Bundles></BundleInfoCollection>") },
                { "/b/r3/shopbundle", bundle },
            };
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            http.BeginGetContext(Serve, Tuple.Create(http, files));
            BuildInfo.Instance.BundlesUrl = "http://127.0.0.1:" + port + "/";
            BuildInfo.Instance.BundlePrefix = "b";
            BuildInfo.Instance.BundlesVersion = "v3";
            string loadedPath = System.IO.Path.Combine(Application.persistentDataPath, BundlesManager.LoadedBundlesManifest);
            // Clears the skip flag so this run tries the zip first.
            PlayerPrefs.SetInt("ignore_zip_download", 0);
            // The device lists shopbundle at r2 while the server offers r3, so the bundle counts
            // as outdated.
            System.IO.File.WriteAllText(loadedPath, "shopbundle:r2\n");
            try
            {
                var manager = new BundlesManager();
                manager.Process();
                GameStart.Tick(() => manager.Finished);
                Assert.Equal(1, PlayerPrefs.GetInt("ignore_zip_download", 0));
                // Only one bundle is outdated, so a total equal to its 12 bytes shows it was
                // counted once.
                Assert.Equal(bundle.Length, manager.BytesToLoad);
                Assert.Equal("shopbundle:r3", System.IO.File.ReadAllText(loadedPath).Trim());
            }
            finally
            {
                http.Close();
            }
        }

        /// <summary>
        /// Handles one request, serving the mapped bytes or a 404.
        /// </summary>
        private static void Serve(IAsyncResult ar)
        {
            var state = (Tuple<HttpListener, Dictionary<string, byte[]>>)ar.AsyncState;
            HttpListenerContext context;
            try
            {
                // Once the listener is closed, EndGetContext throws and the loop ends here without
                // re-arming.
                context = state.Item1.EndGetContext(ar);
            }
            catch (Exception)
            {
                return;
            }
            // Re-arms before answering so the next request can be accepted while this one is
            // written.
            state.Item1.BeginGetContext(Serve, state);
            byte[] body;
            if (state.Item2.TryGetValue(context.Request.Url.AbsolutePath, out body))
            {
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            // Closing the response sends it; with no body written and no 404 set, the status stays
            // 200.
            context.Response.Close();
        }

        [Fact]
        public void TutorialScenariosStartAsCoreStartsThemAndOpeningTheSettingsBreaksTheCurrentOne()
        {
            var core = GameStart.Run();
            // Unregisters the tutorial UI when it is present before the test sets up its own
            // scenarios.
            if (Ui.Get<TutorialUi>() != null)
            {
                Ui.UnRegisterController(Ui.Get<TutorialUi>());
            }
            var controller = new ScenarioController(Core.PlayerProfile);
            // Replaces the core's private controller so Core.ScenarioController is the one built
            // here.
            Set(core, "_scenarioController", controller);
            var first = NewScenario("FirstCombatScenario");
            var fuse = NewScenario("FuseScenario");
            // First combat is registered before fuse; the checks below expect locking it to block
            // fuse.
            controller.InitScenario(first);
            controller.InitScenario(fuse);
            Core.CheckStartFirstScenario(true);
            GameStart.Tick(() => true);

            string index;
            Assert.True(Core.PlayerProfile.Registry.GetTextValue(ProfileRegistryKeys.DemoStepIndex, out index));
            Assert.Equal("0", index);
            // Locking the first scenario blocks fuse, and Break must clear the current scenario
            // and unblock fuse.
            first.Lock();
            Assert.True(fuse.Blocked);
            Core.ScenarioController.Break();
            Assert.Null(BaseScenario.CurrentScenario);
            Assert.False(fuse.Blocked);
            controller.Stop();
            Assert.True(controller.Stopped);
        }

        /// <summary>
        /// Creates a scenario by name from Core's assembly under the PWD namespace; passing true
        /// allows a non-public constructor.
        /// </summary>
        private static BaseScenario NewScenario(string name)
        {
            return (BaseScenario)Activator.CreateInstance(typeof(Core).Assembly.GetType("PWD." + name), true);
        }

        // The bot pays the entry fee of the story mission it wins and gets the won mission's prime reward.
        [Fact]
        public void BotLogsInAndWinsAStoryMissionPayingItsEntryFeeForThePrimeReward()
        {
            GameStart.Run();
            var go = new GameObject("Bots");
            // The object is inactive, so the component's Awake does not run until the configs are
            // set and it is activated.
            go.SetActive(false);
            var bots = go.AddComponent<BotScript>();
            // All mode frequencies are zero and the story win chance is 1, so the bot only plays
            // story missions and wins them.
            Set(bots, "_botConfigs", new List<BotConfig> { new BotConfig { PVPFrequency = 0, RaidFrequency = 0, RpveFrequency = 0, EpveFrequency = 0, StoryWinChance = 1f } });
            go.SetActive(true);
            try
            {
                var all = (Dictionary<string, Bot>)Get(bots, "_bots");
                // Waits until the first bot exists under the key "bot_0_0" and its profile is
                // valid.
                GameStart.Tick(() => all.Count > 0 && all["bot_0_0"].Profile.IsValid);
                PlayerProfile bot = all["bot_0_0"].Profile;
                // Prime and entry fee are read before the mission so the balance can be checked
                // afterwards.
                int prime = bot.Resources.Prime;
                int fee = bot.Talents.SessionEntryPrimeCost;
                GameStart.Tick(() => bot.GetPointState("Zone01_Start/Story1").CompleteCount > 0);

                var reward = ConstantData.GetSessionPrimeReward(fee, 20, 20, 0, 0);
                Assert.True(fee > 0);
                // Expected balance is the starting prime minus the fee plus both parts of the
                // reward tuple.
                Assert.Equal(prime - fee + reward.Item1 + reward.Item2, bot.Resources.Prime);
            }
            finally
            {
                // Destroying the object stops the bot runner so it does not keep playing into
                // later tests.
                UnityEngine.Object.Destroy(go);
            }
        }
    }
}
