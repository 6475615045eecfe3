/*
 * Checks that a player profile survives its round trips: point states through Pack, Spark
 * serialization and Unpack; a local save and load; and a device synced to another player's profile
 * on the test server and back again. The sync tests share three helpers. SyncInfo reads the
 * server's sync list, OtherDevice logs in a second device and commits an edited copy of this
 * player's server profile, and RestartSession runs the steps Core takes after a sync. Each sync is
 * called first, then ticked until its callback fires, then followed by RestartSession, and only
 * then are the results asserted.
 */
using System;
using System.Linq;
using PWD;
using SharedTypes;
using Xunit;

namespace PWD.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void SavedProfileKeepsMapPointAndMineStates()
        {
            // All six containers are created here, before the loops over PointsContainers run
            // Init, Pack and Unpack on them.
            var data = new PlayerProfileData
            {
                MinesState = new PointsStateContainer<MinePointState>(),
                EpvesState = new PointsStateContainer<EpvePointState>(),
                StoriesState = new PointsStateContainer<StoryPointState>(),
                BonusesState = new PointsStateContainer<BonusPointState>(),
                RaidsState = new PointsStateContainer<RaidPointState>(),
                RpvesState = new PointsStateContainer<RpvePointState>()
            };
            // Init runs before any state is stored through the container indexers below.
            foreach (var container in data.PointsContainers())
            {
                container.Init();
            }

            // The time is fixed and in UTC, so MiningStartTime can be compared exactly after
            // loading.
            var start = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            data.StoriesState["Zone01_Start/Story1"] = new StoryPointState { PointName = "Zone01_Start/Story1", Visibility = MapPointVisibility.Visible, WinCount = 2 };
            // The mine nests a group, its state and a resource storage built at level 4, and each
            // of these is asserted after loading.
            data.MinesState["Zone01_Start/Mine1"] = new MinePointState
            {
                PointName = "Zone01_Start/Mine1",
                Visibility = MapPointVisibility.Visible,
                MineState = MineState.Mining,
                OpponentKind = PvpOpponentKind.Owner,
                MiningGroup = new MiningGroup
                {
                    Id = "group-7",
                    PointName = "Zone01_Start/Mine1",
                    State = new MiningGroupState
                    {
                        OwnerName = "Ann",
                        SequenceIdx = 3,
                        ResourceStorage = new MineResourceStorage(start, PlayerResourceType.Prime(), 4) { PrimeTakenByOwner = 120 }
                    }
                }
            };

            // Pack comes before serialization and Unpack after deserialization; the checks below
            // read only the unpacked loaded containers.
            foreach (var container in data.PointsContainers())
            {
                container.Pack();
            }
            // Only Data is set on the wrapper, and it is serialized without compression.
            var saved = Spark.SerializeNoCompression(new VersionedPlayerProfileData { Data = data });
            var loaded = Spark.Deserialize<VersionedPlayerProfileData>(saved).Data;
            foreach (var container in loaded.PointsContainers())
            {
                container.Unpack();
            }

            var story = loaded.StoriesState.Get("Zone01_Start/Story1");
            Assert.Equal(MapPointVisibility.Visible, story.Visibility);
            Assert.Equal(2, story.WinCount);

            var mine = loaded.MinesState.Get("Zone01_Start/Mine1");
            Assert.Equal(MineState.Mining, mine.MineState);
            Assert.Equal("group-7", mine.MiningGroup.Id);
            Assert.Equal(3, (int)mine.MiningGroup.State.SequenceIdx);
            Assert.Equal(4, (int)mine.MiningGroup.State.ResourceStorage.Level);
            Assert.Equal(start, mine.MiningGroup.State.ResourceStorage.MiningStartTime);
            Assert.Equal(120, mine.MiningGroup.State.ResourceStorage.PrimeTakenByOwner);
            // SessionMode is never set above, so this pins the value the loaded mine state reports
            // on its own.
            Assert.Equal(SessionMode.PvpSetup, mine.SessionMode);
        }

        [Fact]
        public void ProfileSavedLocallyLoadsAgain()
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            profile.SaveLocal();
            // LoadLocal returns whether the profile saved just before could be read back.
            Assert.True(profile.LoadLocal());
        }

        // The profile sync panel (ProfileSyncPanel) lists the players the server holds. Synced to another
        // device's player, the device logs in as that player and its own profile conflicts with the one the
        // server keeps, which the start takes; synced back to the original, its own player and profile return.
        [Fact]
        public void DeviceSyncedToAnotherProfileTakesThatProfileAndRestoresItsOwn()
        {
            GameStart.Run();
            uint own = Core.Client.PlayerId;
            // The server's current bytes are kept so the wait below can tell when the commit has
            // arrived.
            byte[] committed = GameStart.Server.GetProfile(own);
            Core.Client.RequestProfileCommit();
            // The byte arrays are compared by reference, so any new array from the server ends the
            // wait. OtherDevice then copies a profile that includes this commit.
            GameStart.Tick(() => GameStart.Server.GetProfile(own) != committed);
            // The name is kept to check that the profile returns after the sync back.
            string ownName = Core.PlayerProfile.PlayerName;
            ProfileServiceProxy otherProfiles;
            AuthResponse2 other = OtherDevice("other-device", data => data.Name = "OtherDevice", out otherProfiles);
            // A null flag means its callback has not fired yet, and Tick waits on exactly that.
            bool? synced = null, restored = null;

            // Single requires exactly one listed profile with the other device's player id.
            ProfileSyncData otherProfile = SyncInfo().OtherProfiles.Single(p => p.Id == other.PlayerId);
            Assert.Equal("OtherDevice", otherProfile.Name);
            Core.Client.SyncDeviceToOtherDeviceAsync(otherProfile.Devices[0].DeviceOrdinal, ok => synced = ok);
            GameStart.Tick(() => synced != null);
            // RestartSession asserts that the session is invalid, so the sync must leave it that
            // way.
            RestartSession();
            Assert.True(synced);
            Assert.Equal(other.PlayerId, Core.Client.PlayerId);
            Assert.Equal("OtherDevice", Core.PlayerProfile.PlayerName);
            // The wait ends once the server's profile for the other player is based on the commit
            // OtherDevice made. That commit's CommitId is the device id, and it shows this device
            // committed after taking the server's profile.
            GameStart.Tick(() => Spark.Deserialize<VersionedPlayerProfileData>(GameStart.Server.GetProfile(other.PlayerId)).Version.BaseCommitId == "other-device");
            Assert.Equal("OtherDevice", Spark.Deserialize<VersionedPlayerProfileData>(GameStart.Server.GetProfile(other.PlayerId)).Data.Name);

            // The player this device started as is offered as the original profile to sync back
            // to.
            Assert.Equal(own, SyncInfo().OriginalProfile.Id);
            Core.Client.SyncToOriginalAsync(ok => restored = ok);
            GameStart.Tick(() => restored != null);
            RestartSession();
            Assert.True(restored);
            Assert.Equal(own, Core.Client.PlayerId);
            Assert.Equal(ownName, Core.PlayerProfile.PlayerName);
        }

        // Synced while the client waits on its message poll, the device's session stays invalid as after any
        // sync: the client does not log in again on its own but waits for Core to restart the session.
        [Fact]
        public void DeviceSyncedDuringAMessagePollWaitsForTheSessionRestart()
        {
            GameStart.Run();
            uint own = Core.Client.PlayerId;
            ProfileServiceProxy otherProfiles;
            AuthResponse2 other = OtherDevice("polling-device", data => data.Name = "PollingDevice", out otherProfiles);
            bool? synced = null, restored = null;

            ProfileSyncData otherProfile = SyncInfo().OtherProfiles.Single(p => p.Id == other.PlayerId);
            Core.Client.SyncDeviceToOtherDeviceAsync(otherProfile.Devices[0].DeviceOrdinal, ok => synced = ok);
            // A message poll is forced while the sync request is still pending.
            Core.Client.ForceMessagePoll();
            GameStart.Tick(() => synced != null);
            // These frames give the client time in which it could log in on its own.
            // RestartSession then asserts that it did not.
            for (int frame = 0; frame < 30; frame++)
            {
                UnityEngine.EngineHost.Tick(GameStart.FrameTime);
            }
            RestartSession();
            Assert.True(synced);
            Assert.Equal(other.PlayerId, Core.Client.PlayerId);

            Core.Client.SyncToOriginalAsync(ok => restored = ok);
            GameStart.Tick(() => restored != null);
            RestartSession();
            Assert.Equal(own, Core.Client.PlayerId);
        }

        /// <summary>
        /// Blocks by ticking until the async callback has set the result, so the return is never
        /// null.
        /// </summary>
        private static SyncData SyncInfo()
        {
            SyncData sync = null;
            Core.Client.GetSyncInfoAsync(data => sync = data);
            GameStart.Tick(() => sync != null);
            return sync;
        }

        // Another device logs in to the server with the game's own web service (a player of its own) and
        // commits a copy of this player's profile as the server holds it, changed as given.
        internal static AuthResponse2 OtherDevice(string deviceId, Action<PlayerProfileData> change, out ProfileServiceProxy profiles)
        {
            // A separate web service gives the second device its own session, apart from
            // Core.Client's.
            var service = new RemoteWebService(0);
            service.Config.BaseUrl = ServerSwitch.GetServerUrl();
            // The service's request loop runs as a coroutine on the host GameStart.Run returns, so
            // the calls below are answered while Tick runs.
            GameStart.Run().StartCoroutine(service.ServiceWebRequests());
            AuthResponse2 auth = null;
            new AuthServiceProxy(service).Auth(deviceId, 0, deviceId, "model", "os", string.Empty, true, (response, code) => auth = response);
            GameStart.Tick(() => auth != null);
            // The session id and key from the login are installed so the profile calls below are
            // sent in that session.
            service.SessionId = Convert.ToBase64String(auth.SessionId);
            service.Integrity.SessionHash.Key = auth.SessionKey;
            profiles = new ProfileServiceProxy(service);

            // The copy is taken from the server, not from the local profile, and is read for
            // Core.Client's player.
            PlayerProfileData data = Spark.Deserialize<VersionedPlayerProfileData>(GameStart.Server.GetProfile(Core.Client.PlayerId)).Data;
            change(data);
            UpdatePlayerProfileResponse committed = null;
            // CommitId is set to the device id, which the sync test later waits for as the
            // BaseCommitId.
            profiles.UpdatePlayerProfile(Spark.SerializeNoCompression(new VersionedPlayerProfileData { Data = data, Version = new PlayerProfileVersion { CommitId = deviceId } }), false, (response, code) => committed = response);
            GameStart.Tick(() => committed != null);
            return auth;
        }

        // Core's steps when the client's session is invalid (Core.RestartNetworkSession: log in again) and when
        // the start meets a profile conflict (Core.ResolveStartupConflict below the UI: take the server's profile).
        private static void RestartSession()
        {
            // Precondition: this helper is valid only right after a sync has invalidated the
            // session.
            Assert.Equal(ClientState.SessionInvalid, Core.Client.State);
            Core.Client.PrepareSessionRestart();
            Core.Client.RestartSession();
            // After the new login, the start is expected to report a profile conflict, and the
            // wait hangs until one appears.
            GameStart.Tick(() => Core.Client.Conflict != ProfileConflict.None);
            Core.Client.ResolveConflict(ProfileConflictResolution.UseServerProfile);
            Core.Client.RequestProfileCommit();
            // The commit must complete and the client must be Working before the caller asserts on
            // the player.
            GameStart.Tick(() => Core.Client.State == ClientState.Working);
        }

        [Fact]
        public void TextManagerFormatsKeyWithArguments()
        {
            Log.Initialize(5, 3);
            TextManager.AddText("test_reward_line", "{0} got {1} chests", "English");
            TextManager.AddText("test_hero_title", "The hero", "English");

            // An argument that is itself a text key is replaced by that key's text. The next line
            // shows that an argument that is no key is inserted as given.
            Assert.Equal("The hero got 3 chests", TextManager.ParseAndFormat("test_reward_line", "test_hero_title", 3));
            Assert.Equal("Ann got 1 chests", TextManager.ParseAndFormat("test_reward_line", "Ann", 1));
            // An unknown key comes back unchanged, and its argument is not used.
            Assert.Equal("test_no_such_text", TextManager.ParseAndFormat("test_no_such_text", 5));
        }
    }
}
