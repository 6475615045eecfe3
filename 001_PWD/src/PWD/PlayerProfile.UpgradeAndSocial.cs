/*
 * Runs the repair and migration steps for loaded profile data, resolves which map level a point
 * uses in each session mode, and handles reward mail, social and client notifications, friend
 * cards, deleted-point recovery and daily rewards. Most methods read and change the shared `_data`
 * record, then persist it with `SaveLocal` or `SaveLocalDeferred`. Server-bound notifications
 * follow one pattern: build a `ClientNotificationMessage`, pass it to `PushMessageToServer`, then
 * call `_asyncRequestService.Commit`. Daily rewards use a single counter,
 * `CurrentDailyRewardIndex`, both to pick the reward table and to pick the row within it.
 */
using BELVANEX;
namespace PWD
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using SharedTypes;

  public partial class PlayerProfile : IPlayerProfileRandom, IPlayerProfileCommon, IPlayerProfileStatistic
  {
    /// <summary>
    /// Serializes the whole dictionary, without compression, into a new container and hands it back
    /// through `cont`, then empties the dictionary so the state is held only in serialized form.
    /// Serialization must come before `Clear`, or the container would hold an empty dictionary.
    /// </summary>
    public void UpgradePointsState<T>( ref Dictionary<string, T> dict, ref PointsStateContainer<T> cont ) where T : MapPointState
    {
      cont = new PointsStateContainer<T> { Serialized = Spark.SerializeNoCompression( dict ) };
      dict.Clear( );
    }

    /// <summary>
    /// Edits the raw data in place: raises zero deck sizes, prunes task progress whose names are no
    /// longer in settings, fills in the actual level counter, rebuilds the bonus dictionary from
    /// legacy flags and grants level-based unlocks.
    /// </summary>
    private void UpgradeRawProfile( VersionedPlayerProfileData vdata )
    {
      var data = vdata.Data;

      var deckData = data.CardCollectionData;

      // suppose there were no old profiles with magic deck size == 0
      if ( deckData.MagicDeckSize == 0 )
      {
        // A zero size is raised to one slot. Sizes that are already non-zero are left as they are.
        deckData.MagicDeckSize = 1;
      }
      if ( deckData.TowerDeckSize == 0 )
      {
        deckData.TowerDeckSize = 1;
      }

      // Set to 1 on every run, whatever value was stored before.
      data.MinorVersion = 1;

      // remove unknown quests and jobs
      if ( data.TaskData.QuestProgressDict.Count > 0 )
      {
        // `ToArray` copies the dead keys first, because removing entries from a dictionary while
        // enumerating its `Keys` throws `InvalidOperationException`.
        var deadQuests = data.TaskData.QuestProgressDict.Keys.Where( name => !SettingsStorage.QuestDictionary.ContainsKey( name ) ).ToArray( );
        foreach ( var t in deadQuests )
        {
          data.TaskData.QuestProgressDict.Remove( t );
        }
      }

      if ( data.TaskData.JobProgressDict.Count > 0 )
      {
        var deadJobs = data.TaskData.JobProgressDict.Keys.Where( name => !SettingsStorage.JobDictionary.ContainsKey( name ) ).ToArray( );
        foreach ( var t in deadJobs )
        {
          data.TaskData.JobProgressDict.Remove( t );
        }
      }

      if ( data.ActualLevel == 0 )
      {
        // Runs only while the counter is still 0. Example: Level 10 with WasLevelUp set gives
        // ActualLevel 9; without that flag it gives 10.
        data.ActualLevel = data.WasLevelUp ? data.Level - 1 : (int)data.Level;
        Log.Warning( LogChannels.ProfileData, "Profile level counter upgrade level={0} actual_level={1}", data.Level, data.ActualLevel );
      }

      if ( data.UnlockedBonuses == null )
      {
        Log.Warning( LogChannels.ProfileData, "Upgrading bonuses" );

        // Each legacy boolean that is set becomes a key in the new dictionary, with value 0. A
        // flag that is false adds no entry.
        data.UnlockedBonuses = new Dictionary<GameBonus, SecureInt>( );

        if (data.IsFriendCardsUnlocked)
        {
          data.UnlockedBonuses[GameBonus.UnlockFriendCards] = 0;
        }

        if (data.IsHardModeUnlocked)
        {
          data.UnlockedBonuses[GameBonus.UnlockHardMode] = 0;
        }

        if (data.CardCollectionData.EvolveUnlocked)
        {
          data.UnlockedBonuses[GameBonus.UnlockEvolve] = 0;
        }

        if (data.CardCollectionData.RunesUnlocked)
        {
          data.UnlockedBonuses[GameBonus.UnlockRunes] = 0;
        }

        Log.Warning(LogChannels.ProfileData, "Current bonuses is: {0}", 
          string.Join(" ", data.UnlockedBonuses.Keys.Select(x => x.ToString()).ToArray()));
      }

      // The two checks below write into `UnlockedBonuses`, which the block above guarantees is
      // non-null. Each bonus is granted with value 0 when `GetLevelForNextGameBonus` returns 0 for
      // the current level and the bonus is not already unlocked.
      if ( ConstantData.GetLevelForNextGameBonus( data.Level, GameBonus.UnlockCardSelling ) == 0
        && !IsUnlocked( GameBonus.UnlockCardSelling ) )
      {
        data.UnlockedBonuses[GameBonus.UnlockCardSelling] = 0;
      }

      if ( ConstantData.GetLevelForNextGameBonus( data.Level, GameBonus.UnlockQuests ) == 0
        && !IsUnlocked( GameBonus.UnlockQuests ) )
      {
        data.UnlockedBonuses[GameBonus.UnlockQuests] = 0;
      }
    }

    /// <summary>
    /// Calls `Unpack` on each points container, then rebuilds the loot data from its serialized
    /// bytes. A null result is replaced with an empty instance, so later code can rely on
    /// `LootData` being non-null.
    /// </summary>
    private void UnpackInternalData( PlayerProfileData data )
    {
      foreach ( var container in data.PointsContainers( ) )
      {
        container.Unpack( );
      }
      
      data.LootData = Spark.Deserialize<PlayerProfileLootData>( data.SerializedLootData );

      if ( data.LootData == null )
      {
        data.LootData = new PlayerProfileLootData( );
      }
    }

    /// <summary>
    /// Runs on the loaded profile. When the collection version is below 2, it sets the shard flag
    /// on bonus-point loot and random-shop cards that carry a shard count but are unflagged. It
    /// then validates the collection, grants Fuse if due, drops transient state of mines that are
    /// now league mines, and saves.
    /// </summary>
    public void UpgradeLoadedProfile()
    {
      if (Collection.Version < 2)
      {
        foreach (var t in _data.BonusesState.Points)
        {
          if (t.Loot != null)
          {
            foreach (var t1 in t.Loot)
            {
              // hack for fixing shards with wrong flag
              if (t1.Card.ShardsCount > 0 && !t1.Card.IsShard)
              {
                ((RegularCardInstance)t1.Card).IsShard = true;
              }
            }
          }
        }

        foreach (var t in RandomShop.RandomShopSlots)
        {
          // наличие shards и небитый флаг что шард
          if (t.CardInstance.ShardsCount > 0 && !t.CardInstance.IsShard)
          {
            t.CardInstance.IsShard = true;
          }
        }
      }

      Collection.Validate();

      // `val` is only an out target. Fuse is granted either by level or when the registry holds 1
      // for the scenario key; the `||` means the registry is not read when the level test already
      // passes.
      int val = 0;
      if (ConstantData.GetLevelForNextGameBonus(_data.Level, GameBonus.UnlockFuse) == 0
        || (Registry.GetNumberValue(ProfileRegistryKeys.FuseScenarioStarted, out val) && val == 1))
      {
        if (!IsUnlocked(GameBonus.UnlockFuse))
        {
          _data.UnlockedBonuses[GameBonus.UnlockFuse] = 0;
        }
      }

      foreach (var pointName in PvpManager.LeagueMinePointNames)
      {
        // `Remove` returns true only when the key was present, so the warning is logged only for
        // mines that were actually dropped.
        if (_data.MinesState.TransientPointsState.Remove(pointName))
        {
          Log.Warning(LogChannels.ProfileData, "Forgot about old mine {0} that became league one.", pointName);
        }
      }

      SaveLocal();
    }

    /// <summary>
    /// ненужно оптимизировать
    /// </summary>
    public void GodMode()
    {
      // reset
      var name = PlayerName;
      // Wipes the profile to empty data but keeps the current name. The reset notification comes
      // after the wipe and before any resources are granted.
      InitWithEmptyData(name);
      ProfileReseted();

      // Experience is granted as the amount for level 90. The currency calls that follow pass the
      // gap to a target: with Premium at 30000, `CheatAddPremium` receives 70000, which reaches
      // 100000 if the call adds the amount.
      Resources.UpdateResource(ResourceTypes.Exp, ConstantData.GetExpByLevel(90), CurrencyAction.Cheat, EssenceTypes.Air, 0);
      Resources.CheatAddPremium(100000 - Resources.Premium);
      Resources.CheatAddPrime(100000 - Resources.Prime);
      Resources.CheatAddKeys(1000 - Resources.Keys);

      var essTypes = Enum.GetValues(typeof(EssenceTypes));
      foreach (EssenceTypes t1 in essTypes)
      {
        // `k` takes the values 0, 1 and 2, giving three tiers per essence type. Each tier gets
        // `999 - count`, so a tier holding 400 receives 599.
        for (var k = 0; k <= 2; ++k)
        {
          var count = Resources.GetEssenceCount(t1, k);
          Resources.UpdateResource(ResourceTypes.Essence, 999 - count, CurrencyAction.Cheat, t1, k);
        }
      }

      Talents.CheatAddCrystals(500, -1);

      // open zones
      foreach (var zoneInfo in _worldMapInfo.Zones)
      {
        if ( !_data.ZonesState.ContainsKey( zoneInfo.Name ) )
        {
          continue;
        }

        // Prime equal to the zone's unlock price is credited just before the unlock. Zones with no
        // state entry are skipped by the check above.
        Resources.CheatAddPrime( GetZoneUnlockPrice( zoneInfo.Name ) );
        UnlockZone( zoneInfo.Name, false, false, true );
      }

      // open all points
      foreach (var t in _worldMapInfo.Points)
      {
        // Branches on the runtime type of the state. Mine and bonus points are left unchanged,
        // story points are shown, raid/rPvE/ePvE points are shown as active, and any other kind is
        // set visible.
        var state = GetPointState(t.Name);
        if (state is MinePointState)
        {
          continue;
        }
        else if (state is StoryPointState)
        {
          // A `NullReferenceException` from one story point is logged, and the loop goes on to the
          // next point.
          try {
            ShowStoryPoint((state as StoryPointState), PointVisibilityReason.GodMode);
          }
          catch (NullReferenceException nre) {
            Log.Error(LogChannels.ProfileData, "Godmode exception in show points: {0}", nre.ToString());
          }
        }
        else if (state is RaidPointState || state is RpvePointState || state is EpvePointState)
        {
          ShowPvePoint(state, ShowMapPointType.Active, PointVisibilityReason.GodMode);
        }
        else if (state is BonusPointState)
        {
          continue;
        }
        else
        {
          SetPointVisibility(state, MapPointVisibility.Visible, PointVisibilityReason.GodMode);
        }
      }

      // create cards
      Collection.Clear();
      // The deck sizes are worked out again from `Level` after the collection is cleared, before
      // any cards are added.
      Collection.UpdateTowerDeckSize(Level);
      Collection.UpdateMagicDeckSize(Level);

      int towerCount = 0, magicCount = 0;
      // Adds one card of each tower, rune and magic type at rarity 6, with fuse experience and use
      // count at the maximum for that rarity.
      var cardTypes = SettingsStorage.GetCardTypes(c => c is TowerCardType || c is RuneCardType || c is MagicCardType);
      foreach (var cardType in cardTypes)
      {
        var instance = CardInstanceHelper.InstantiateCardWithRarity(cardType.Id, 6, CurrencyAction.Cheat);
        instance.Upgrades.FuseExp = ConstantData.GetMaxFuseExp(6);
        instance.Upgrades.UseCount = EntityCardType.GetMaxUseCountForRarity(6, cardType);
        Collection.AddCard(instance);

        // assign to deck
        if (cardType is TowerCardType && towerCount < 8)
        {
          Collection.AssignCardToDeckSlot(instance, towerCount);
          ++towerCount;
        }
        else if (cardType is MagicCardType && magicCount < 4)
        {
          Collection.AssignCardToDeckSlot(instance, magicCount);
          ++magicCount;
        }
      }

      // set tutor mode
      Tutorial.SetStateForAll(TutorialHelperStates.New);

      // end
      SaveLocal();
      // The profile is saved before the UI refresh.
      FullUpdateUI();
    }

    /// <summary>
    /// A stored override takes precedence; otherwise the name comes from the point's own state.
    /// </summary>
    public string GetPointLevelName( string pointName )
    {
      string overrideName;
      if ( _data.MapPointLevelsOverride.TryGetValue( pointName, out overrideName ) )
      {
        return overrideName;
      }

      return GetPointState( pointName ).GetCurrentLevelName( );
    }

    public void OverridePointLevel( string pointName, string levelName )
    {
      // Null and empty names are rejected, so every stored override is a non-empty string.
      if ( string.IsNullOrEmpty( levelName ) )
      {
        throw new Exception( "OverridePointLevel: invalid level name" );
      }

      // ensures the point exists
      GetPointState( pointName );
      _data.MapPointLevelsOverride[pointName] = levelName;
    }

    public void ResetPointLevelOverride( string pointName )
    {
      // ensures the point exists
      GetPointState( pointName );
      _data.MapPointLevelsOverride.Remove( pointName );
    }

    /// <summary>
    /// Records the point as `LastMission` and checks that settings exist for its level name; the
    /// settings object is only checked for null and not used further. It then fetches or builds the
    /// map level for the session mode. Unless noted for a mode, spawn settings are rebuilt when
    /// `resetSpawnSettings` is set or none exist. Some PvP failures return null, and an unknown
    /// mode throws.
    /// </summary>
    public MapLevel GetPointSessionMapLevel( string pointName, SessionMode sessionMode, bool resetSpawnSettings )
    {
      LastMission = pointName;

      var levelName = GetPointLevelName( pointName );
      var levelSettings = SettingsStorage.GetMapLevelSettings( levelName );
      if ( levelSettings == null )
      {
        throw new Exception( "Failed to load level " + levelName );
      }

      MapLevel mapLevel = null;

      if ( sessionMode == SessionMode.Regular )
      {
        var storyState = GetStoryPointState( pointName );
        if ( storyState.MapLevel == null )
        {
          // Story levels are generated once and cached on the story state. Later calls reuse the
          // cached level.
          storyState.MapLevel = MapLevelGenerator.GenerateMapLevel( storyState, this, sessionMode, null );
        }

        mapLevel = storyState.MapLevel;
        Log.Info( LogChannels.ProfileData, "Story boss fuse level: {0}", storyState.BattleDifficulty );

        if ( resetSpawnSettings || mapLevel.SpawnSettings == null )
        {
          mapLevel.SpawnSettings = MapLevelGenerator.GenerateSpawnSettings( mapLevel.BaseSpawnSettings, sessionMode,
            storyState.DifficultyMode, null, storyState.BattleDifficulty, null, true, 0, 0 );
        }
      }
      else if ( sessionMode == SessionMode.Endless || sessionMode == SessionMode.Raid || sessionMode == SessionMode.Replayable )
      {
        var pointState = GetPointState( pointName );
        mapLevel = pointState.MapLevel;
        if ( mapLevel == null )
        {
          Log.Error( LogChannels.ProfileData, "No generated {0} level on point {1}", sessionMode, pointName );
        }

        // If the topology is invalid, the level is regenerated and replaces the one read above.
        if ( !MapLevelGenerator.IsValidTopology( pointState ) )
        {
          pointState.MapLevel = null;
          pointState.MapLevel = GenerateMapLevel( pointState, sessionMode, null );
          mapLevel = pointState.MapLevel;
        }

        if ( resetSpawnSettings || mapLevel.SpawnSettings == null )
        {
          mapLevel.SpawnSettings = MapLevelGenerator.GenerateSpawnSettings( mapLevel.BaseSpawnSettings, sessionMode,
            pointState.DifficultyMode, null, pointState.BattleDifficulty, null, true, 0, 0 );
        }
      }
      else if ( sessionMode == SessionMode.PvpAttack )
      {
        var mineState = GetMinePointState( pointName );
        mapLevel = mineState.MapLevel;
        if ( mapLevel == null )
        {
          Log.Error( LogChannels.ProfileData, "No generated PVP level on point {0}", pointName );
          return null;
        }

        var group = mineState.MiningGroup;
        if ( group == null )
        {
          Log.Error( LogChannels.ProfileData, "Attacking mine {0} without group", pointName );
          return null;
        }

        // A Test opponent whose spawn settings already exist keeps them even when
        // `resetSpawnSettings` is true. Any other opponent kind follows the usual rule.
        if ( mineState.OpponentKind != PvpOpponentKind.Test || mapLevel.SpawnSettings == null )
        {
          if ( resetSpawnSettings || mapLevel.SpawnSettings == null )
          {
            mapLevel.SpawnSettings = MapLevelGenerator.GenerateSpawnSettings( mapLevel.BaseSpawnSettings, sessionMode,
              mineState.DifficultyMode, group.State.BossCardId, (int)group.State.ResourceStorage.Level, null, true, 0, 0 );
          }
        }
      }
      else if ( sessionMode == SessionMode.PvpSetup )
      {
        var mineState = GetMinePointState( pointName );
        mapLevel = mineState.MapLevel;

        // The boss card and storage level of the mining group feed into spawn generation for this
        // mode.
        int storageLevel = (int)mineState.MiningGroup.State.ResourceStorage.Level;
        string bossCardId = mineState.MiningGroup.State.BossCardId;

        if ( resetSpawnSettings || mapLevel.SpawnSettings == null )
        {
          mapLevel.SpawnSettings = MapLevelGenerator.GenerateSpawnSettings( mapLevel.BaseSpawnSettings, sessionMode,
            mineState.DifficultyMode, bossCardId, storageLevel, null, true, 0, 0 );
        }
      }
      else if ( sessionMode == SessionMode.PvpLeague )
      {
        var leagueState = GetLeagueMinePointState( pointName );
        mapLevel = leagueState.MapLevel;
        if ( mapLevel == null )
        {
          Log.Error( LogChannels.ProfileData, "No generated PVP level on point {0}", pointName );
          return null;
        }

        var leagueGroup = leagueState.Group;
        if ( leagueGroup == null )
        {
          Log.Error( LogChannels.ProfileData, "Attacking mine {0} without group", pointName );
          return null;
        }

        // League spawns are built only when missing; `resetSpawnSettings` is ignored here. Seeding
        // `System.Random` with the group's MapSeed makes the same seed produce the same random
        // sequence.
        if ( mapLevel.SpawnSettings == null )
        {
          var seededRandom = new System.Random( leagueGroup.MapSeed );
          mapLevel.SpawnSettings = MapLevelGenerator.GenerateSpawnSettings( mapLevel.BaseSpawnSettings, sessionMode,
            leagueState.DifficultyMode, null, leagueState.BattleDifficulty, seededRandom, true, 0, 0 );
        }
      }
      else
      {
        throw new Exception( "Unsupported game mode" );
      }

      return mapLevel;
    }

    /// <summary>
    /// Throws unless the mine is in the Mining state, then returns the result of
    /// `Spark.CloneObject` applied to the group's resource storage.
    /// </summary>
    public MineResourceStorage GetMinePrimeStorage( string minePointName )
    {
      var mineState = GetMinePointState( minePointName );
      if ( mineState.MineState != MineState.Mining )
      {
        throw new Exception( "GetMineStorage - mine " + minePointName + " is not mining" );
      }

      return Spark.CloneObject<MineResourceStorage>( mineState.MiningGroup.State.ResourceStorage );
    }

    public int GetPointDifficulty( string pointName )
    {
      var pointState = GetPointState( pointName );
      return pointState.BattleDifficulty;
    }

    /// <summary>
    /// Wraps the key as a localized message stamped with `CurrentTime`, then refreshes UI messages
    /// if a listener is attached, and saves. `clientTimeToLiveDays` is not used in this body.
    /// </summary>
    public void AddRewardMessage( ICardInstance cardInstance, string localizationKey, int clientTimeToLiveDays = 0 )
    {
      AddRewardMessage( cardInstance, new ExternalLocalizedString { LocalizationKey = localizationKey }, CurrentTime );

      if ( ChangeListener != null )
      {
        ChangeListener.UpdateUIMessages( );
      }

      SaveLocal( );
    }

    /// <summary>
    /// Builds a resource or regular-card reward from the card's kind. A non-null message replaces
    /// the reward's text, and the result is stored as a mailbox message with the given creation
    /// time.
    /// </summary>
    public void AddRewardMessage( ICardInstance cardInstance, ExternalLocalizedString message, DateTime createdUtc )
    {
      RewardMessage reward;
      if ( cardInstance.Kind == CardInstanceKind.Resource )
      {
        reward = RewardMessage.ResourceCardReward( cardInstance.Resource, cardInstance.SourceAction, null );
      }
      else
      {
        reward = RewardMessage.RegularCardReward( cardInstance.CardType.Id, cardInstance.Upgrades, cardInstance.SourceAction, cardInstance.ShardsCount );
      }

      if ( message != null )
      {
        reward.LocalizedMessage = message;
      }

      NewStoredUIMessage( new StoredUiMessage( MailboxMessageContainer.WrapMessage( reward, 0 ), createdUtc ) );
    }

    /// <summary>
    /// Reverses the packing done above: an empty CardTypeId means a resource card. Otherwise a
    /// regular card is built, and the shard flag is true exactly when ShardsCount is above 0.
    /// </summary>
    public ICardInstance GetRewardMessageCard( RewardMessage msg )
    {
      if ( string.IsNullOrEmpty( msg.CardTypeId ) )
      {
        return CardInstanceHelper.InstantiateResourceCard( msg.PlayerResource, msg.SourceAction );
      }

      return CardInstanceHelper.InstantiateCard( msg.CardTypeId, msg.CardUpgrades, msg.SourceAction, (int)msg.ShardsCount, msg.ShardsCount > 0 );
    }

    /// <summary>
    /// Prime changes count as silver gained only when the value rises; for 100→150, `GainSilver`
    /// receives 50, and a drop is ignored. Exp changes go to `OnExpChanged`. Essence changes
    /// refresh the cached "enough resources to evolve" state of all cards.
    /// </summary>
    public void ResourceUpdated( PlayerResourceType t, int oldValue, int newValue, CurrencyAction action )
    {
      if ( t.Type == ResourceTypes.Prime && oldValue < newValue )
      {
        TaskManager.GainSilver( newValue - oldValue );
      }
      else if ( t.Type == ResourceTypes.Exp )
      {
        OnExpChanged( oldValue, newValue, action );
      }
      else if ( t.Type == ResourceTypes.Essence )
      {
        Collection.UpdateCacheStatesAll( PlayerProfileCardCollection.CardUpgradeStates.EnoughResForEvolve, null );
      }
    }

    public void AddToLevelupBonuses(int level, RegularCardInstance card)
    {

    }

    /// <summary>
    /// Устанавливает социальный идентификатор (если уже был задан, то перезаписывает идентификатор)
    /// </summary>
    public void SetSocialId(SocialNetwork network, string id)
    {
      // Null is rejected, but an empty string is accepted.
      if (id == null)
      {
        throw new ArgumentException();
      }

      SocialIdStatus prof;
      if (!_currentSocialIds.TryGetValue(network, out prof))
      {
        prof = new SocialIdStatus();
        _currentSocialIds[network] = prof;
      }

      // Clearing WasSent makes the next `EnqueueSocialIds` send this id again, including when it
      // replaces an id already sent.
      prof.Id = id;
      prof.WasSent = false;

      _asyncRequestService.Commit();
    }

    /// <summary>
    /// Sends only the entries not yet sent, and marks each one after queuing it. While the profile
    /// is invalid nothing is sent, so the flags stay false until a later call.
    /// </summary>
    private void EnqueueSocialIds()
    {
      if (_currentSocialIds.Count == 0)
      {
        return;
      }

      if (!IsValid)
      {
        return;
      }

      foreach (var pair in _currentSocialIds)
      {
        if (!pair.Value.WasSent)
        {
          EnqueueSetSocialId(pair.Key, pair.Value.Id);
          pair.Value.WasSent = true;
        }
      }
    }

    private void EnqueueSetSocialId(SocialNetwork network, string id)
    {
      Log.Info(LogChannels.ProfileData, "Set id for social network {0} : {1}", network, id);
      // The payload is the network enum's name followed by the id.
      var msg = new ClientNotificationMessage
      {
        Notification = ClientNotification.SetSocialId,
        StringList = new List<string> { network.ToString(), id }
      };
      PushMessageToServer(msg);
    }

    /// <summary>
    /// Clears every flag, so the next `EnqueueSocialIds` sends all stored ids.
    /// </summary>
    private void ForceResendSocialIds()
    {
      foreach (var pair in _currentSocialIds)
      {
        pair.Value.WasSent = false;
      }
    }

    /// <summary>
    /// Records the invitations in the task manager, then reports a copy of the list to the server.
    /// </summary>
    public void InviteFriends( List<string> invitations )
    {
      TaskManager.InviteFriends( invitations );

      var msg = new ClientNotificationMessage
      {
        Notification = ClientNotification.ReportInvitedFriends,
        StringList = new List<string>( invitations )
      };
      PushMessageToServer( msg );
      _asyncRequestService.Commit( );
    }

    public void UpdatePlayingFacebookFriends( List<string> friendsIds )
    {
      Log.Info( LogChannels.ProfileData, "Update facebook playing friends, count: {0}", friendsIds.Count );

      var msg = new ClientNotificationMessage
      {
        Notification = ClientNotification.UpdatePlayingFriends,
        StringList = new List<string>( friendsIds )
      };
      PushMessageToServer( msg );
      _asyncRequestService.Commit( );
    }

    /// <summary>
    /// Builds a session copy of a friend's shared card. LastUsed is set to `default(DateTime)`, the
    /// friend's id and name are attached, and the fuse experience is recorded before any level cap
    /// is applied. The card is taken out of the deck, with slot -1.
    /// </summary>
    private RegularCardInstance CreateFriendCard( FriendInfo friendInfo, RegularCardInstance friendCard )
    {
      RegularCardInstance newCard = Spark.CloneObject<RegularCardInstance>( friendCard );
      newCard.LastUsed = new DateTime( );
      newCard.FriendCardInfo = new FriendCardInfo
      {
        Id = friendInfo.Id,
        Name = friendInfo.Name,
        OriginalFuseExp = newCard.Upgrades.FuseExp
      };
      newCard.IsInDeck = false;
      newCard.DeckSlot = (-1);
      return newCard;
    }

    private void MoveFriendCardsToCollection( ICardCollection cardCollection )
    {
      // Nothing happens when friend cards are disabled or there is no friend info.
      if (!cardCollection.EnabledFriendCards) 
        return;

      if ( _data.FriendsInfo == null )
      {
        return;
      }

      List<RegularCardInstance> newFriendCards = new List<RegularCardInstance>( );
      // Each friend adds up to two cards, one for a shared magic card and one for a shared tower
      // card.
      foreach ( FriendInfo friendInfo in _data.FriendsInfo )
      {
        if ( friendInfo.SharedMagic != null )
        {
          newFriendCards.Add( CreateFriendCard( friendInfo, friendInfo.SharedMagic ) );
        }

        if ( friendInfo.SharedTower != null )
        {
          newFriendCards.Add( CreateFriendCard( friendInfo, friendInfo.SharedTower ) );
        }
      }

      cardCollection.InternalUpdateFriendCards( newFriendCards );

      // Friend info is cleared after it is handed over, so a second call returns early until new
      // friend info arrives.
      _data.FriendsInfo = null;
    }

    public void PrepareFriendCardsForSession( ICardCollection cardCollection )
    {
      if ( !cardCollection.EnabledFriendCards )
      {
        return;
      }

      // Friend cards are moved first, so the fuse cap for the player's level also applies to newly
      // added cards.
      MoveFriendCardsToCollection( cardCollection );
      cardCollection.InternalAdjustFriendCardsLevel( ConstantData.GetMaxFriendCardFuseLevel( Level ) );
      SaveLocalDeferred( );
    }

    public void SetPushData( string id, string languageName, bool notifyAtNight )
    {
      // A null id becomes empty, and an empty id is logged as clearing the push id before it is
      // still sent.
      if ( id == null )
      {
        id = string.Empty;
      }

      if ( id == string.Empty )
      {
        Log.Warning( LogChannels.ProfileData, "Clearing player push id" );
      }

      var tz = System.TimeZone.CurrentTimeZone;
      // The zone name depends on whether daylight saving is in effect now. The offset is sent in
      // minutes, so UTC+3 gives 180.
      string timeZoneName = tz.IsDaylightSavingTime( System.DateTime.Now ) ? tz.DaylightName : tz.StandardName;
      double timeZoneOffsetMinutes = tz.GetUtcOffset( System.DateTime.Now ).TotalMinutes;

      var msg = new ClientNotificationMessage
      {
        Notification = ClientNotification.UpdatePushData,
        StringList = new List<string> 
        { 
          id, 
          languageName, 
          timeZoneName
        },
        Value = timeZoneOffsetMinutes,
        BoolValue = notifyAtNight,
      };
      PushMessageToServer( msg );
      _asyncRequestService.Commit( );
    }

    public void UpdateClientInfo( string clientVersion, string protocolVersion )
    {
      ClientNotificationMessage msg = new ClientNotificationMessage( )
      {
        Notification = ClientNotification.UpdateClientInfo,
        StringList = new List<string> 
        { 
          clientVersion,
          protocolVersion
        }
      };
      PushMessageToServer( msg );
      _asyncRequestService.Commit( );
    }

    public void MarkMineLostMessageAsRead( string minePointName )
    {
      ClientNotificationMessage msg = new ClientNotificationMessage( )
      {
        Notification = ClientNotification.ReadMineLostMessage,
        StringValue = minePointName
      };

      // The offer manager is told about the lost mine before the read notice is pushed to the
      // server.
      ContextOfferManager.AwayMine( );
      PushMessageToServer( msg );
      _asyncRequestService.Commit( );
    }

    public void UpdateOpponentInfo( uint playerId )
    {
      // The request carries the current token. `OnPlayerInfoUpdated` ignores any reply whose token
      // differs.
      _asyncRequestService.GetActualPlayerInfo( playerId, _asyncOperationToken );
    }

    public void OnPlayerInfoUpdated( PlayerInfoUpdate data, int token )
    {
      Log.Info( LogChannels.ProfileData, "Received player info update: token={0} cur_token={1} id={2} name={3} level={4}",
        token, _asyncOperationToken, data.PlayerId, data.Name, data.Level );

      if ( token != _asyncOperationToken )
      {
        return;
      }

      // Copies the new name, level and PvP rating to every mine whose group owner matches the
      // updated player id.
      foreach (var minePoint in _data.MinesState.Points.Where(
        st => st.MiningGroup != null && st.MiningGroup.OwnerPlayerId == data.PlayerId))
      {
        Log.Info(LogChannels.ProfileData, "Updated player {0} info on point {1}", data.PlayerId, minePoint.PointName);
        minePoint.MiningGroup.State.OwnerName = data.Name;
        minePoint.MiningGroup.State.OwnerLevel = data.Level;
        minePoint.MiningGroup.State.OwnerPvpRating = data.PvpRating;
      }

      SaveLocalDeferred( );

      if ( ChangeListener != null )
      {
        ChangeListener.PlayerInfoUpdated( data );
      }
    }

    /// <summary>
    /// Treats the starting zone's rPvE point as a marker. If the zone is not locked and that point
    /// is missing or Absent, every Absent point in unlocked zones is restored by type. Text, friend
    /// and league points are skipped, and an unhandled type throws. A bonus is then scheduled one
    /// minute ahead, the profile is saved, and a critical-error statistic is reported.
    /// </summary>
    private void TryFixDeletedPoints()
    {
      MapZoneState zoneState = _data.ZonesState["Zone01_Start"];

      if (zoneState == MapZoneState.Locked)
      {
        return;
      }

      RpvePointState ss = _data.RpvesState.GetOrDefault("Zone01_Start/rPvE");
      if (ss != null && ss.Visibility != MapPointVisibility.Absent) 
        return;

      Log.Error( LogChannels.ProfileData, "Deleted Points found" );

      foreach (var zoneInfo in _worldMapInfo.Zones)
      {
        var zone = _data.ZonesState[zoneInfo.Name];
        if (zone != MapZoneState.Unlocked)
          continue;

        foreach (var point in zoneInfo.Points)
        {
          switch (point.Type)
          {
            case MapPointType.Story:
              TryFixDeletedPointsStory(point);
              break;

            case MapPointType.Text:
              break;

            case MapPointType.Mine:
              TryFixDeletedPointsMines(point);
              break;

            case MapPointType.Bonus:
              TryFixDeletedPointsBonus(point);
              break;

            case MapPointType.Endless:
              TryFixDeletedPointsEpve(point);
              break;

            case MapPointType.ReplayablePve:
              TryFixDeletedPointsRpve(point);
              break;

            case MapPointType.RaidPve:
              TryFixDeletedPointsRaid(point);
              break;

            case MapPointType.FriendPve:
              break;

            case MapPointType.LeagueMine:
              break;

            default:
              throw new ArgumentOutOfRangeException();
          }
        }
      }

      // Enqueue bonus for new opened points
      var bonusTime = CurrentTime + TimeSpan.FromMinutes(1);
      _data.NextBonusTime = bonusTime;      

      SaveLocalDeferred( );

      Core.StatisticProvider.CriticalErrorEvent("deleted_points");
    }

    private void TryFixDeletedPointsStory(MapPointInfo pointInfo)
    {
      var point = _data.StoriesState.GetOrDefault(pointInfo.Name);

      if (point == null || point.Visibility != MapPointVisibility.Absent)
        return;

      // Give point for fight
      ShowStoryPoint(point, PointVisibilityReason.Reset);
    }

    private void TryFixDeletedPointsEpve(MapPointInfo pointInfo)
    {
      var point = _data.EpvesState.GetOrDefault(pointInfo.Name);

      if (point == null || point.Visibility != MapPointVisibility.Absent)
        return;
      
      // `Next(2)` returns 0 or 1, so Alt and Active are picked with equal chance.
      var type = _random.Next(2) == 1 ? ShowMapPointType.Alt : ShowMapPointType.Active;
      ShowPvePoint(point, type, PointVisibilityReason.Reset);
    }

    private void TryFixDeletedPointsRpve(MapPointInfo pointInfo)
    {
      var point = _data.RpvesState.GetOrDefault(pointInfo.Name);

      if (point == null || point.Visibility != MapPointVisibility.Absent)
        return;

      var type = _random.Next(2) == 1 ? ShowMapPointType.Alt : ShowMapPointType.Active;
      ShowPvePoint(point, type, PointVisibilityReason.Reset);
    }

    private void TryFixDeletedPointsRaid(MapPointInfo pointInfo)
    {
      var point = _data.RaidsState.GetOrDefault(pointInfo.Name);

      if (point == null || point.Visibility != MapPointVisibility.Absent)
        return;

      var type = _random.Next(2) == 1 ? ShowMapPointType.Alt : ShowMapPointType.Active;
      ShowPvePoint(point, type, PointVisibilityReason.Reset);
    }

    private void TryFixDeletedPointsBonus(MapPointInfo pointInfo)
    {
      var point = _data.BonusesState.GetOrDefault(pointInfo.Name);

      if (point == null || point.Visibility != MapPointVisibility.Absent)
        return;

      // Give point for fight
      point.Visibility = MapPointVisibility.Unlocked;
      point.Cooldown = CurrentTime;
    }

    private void TryFixDeletedPointsMines(MapPointInfo pointInfo)
    {
      var point = _data.MinesState.GetOrDefault(pointInfo.Name);

      if (point == null || point.Visibility != MapPointVisibility.Absent)
        return;

      // A restored mine becomes visible and is given a bot as a Fake opponent.
      point.Visibility = MapPointVisibility.Visible;
      point.OpponentKind = PvpOpponentKind.Fake;
      AddBotToPoint(point, PointVisibilityReason.Reset, 0, 0);
    }

    /// <summary>
    /// Returns null when no reward time has been set, the time has not come yet, or there is no
    /// config. Otherwise it collects the row for the current index, adds any extra daily silver,
    /// moves the index forward and schedules the next reward. The index advances even when the row
    /// gave no card.
    /// </summary>
    public ICardInstance CollectDailyReward()
    {
      if (_data.NextDailyRewardTime == default(DateTime))
      {
        return null;
      }

      if (_data.NextDailyRewardTime > CurrentTime)
      {
        return null;
      }

      DailyRewardsConfig drc = Core.Client.DailyRewardsConfig;

      if (drc == null)
      {
        return null;
      }

      var curDrt = CurrentDailyRewardsTable;
      var curDrtIndex = CurrentDailyRewardsTableIndex;
      var curItemSettings = curDrt.Items[curDrtIndex];

      ICardInstance retVal = null;

      if (!string.IsNullOrEmpty(curItemSettings.LootKey))
      {
        retVal = CollectDailyRewardRandom( curItemSettings.LootKey );
      }
      else if (!string.IsNullOrEmpty(curItemSettings.GmolKey))
      {
        retVal = LootSystem.GetAndAddCard(curItemSettings.GmolKey, CurrencyAction.DailyReward);
      }
      else
      {
        Log.Error(LogChannels.ProfileData, "Wrong daily reward item for index {0}", _data.CurrentDailyRewardIndex);
      }
      if (ConstantData.AdditionalDailySilver > 0)
      {
        Resources.UpdateResource(PlayerResourceType.Prime(), ConstantData.AdditionalDailySilver, CurrencyAction.DailyReward);
      }
      _data.CurrentDailyRewardIndex += 1;

      UpdateNextDailyReward();

      return retVal;
    }

    private ICardInstance CollectDailyRewardRandom(string randomKey)
    {
      var cfg = Core.Client.DailyRewardsConfig;

      if (cfg == null || cfg.RandomTables == null)
      {
        Log.Error(LogChannels.ProfileData, "None random tables found in daily rewards config");
        return null;
      }

      if (!cfg.RandomTables.ContainsKey(randomKey))
      {
        Log.Error(LogChannels.ProfileData, "Random table with key '{0}' not found in daily rewards config", randomKey);
        return null;
      }

      var lootTable = cfg.RandomTables[randomKey];
      var itemCount = new int[lootTable.Items.Count];
      // `itemCount` is a fresh array of zeros, one per item, and the roll is a float in [0, 1).
      var index = lootTable.FindItem(itemCount, (float) _random.NextDouble());
      var itemSettings = lootTable.Items[index];

      return LootSystem.GetAndAddCard(itemSettings.ItemKey, CurrencyAction.DailyReward);
    }

    public void UpdateNextDailyReward()
    {
      // Picks the next 04:00 local time. At local 03:30 that is today's 04:00; at 04:00 or later
      // it is tomorrow's. The new `DateTime` has Unspecified kind, which `ToUniversalTime` treats
      // as local time.
      var localTime = CurrentTime.ToLocalTime();
      var localTimeAtFour = new System.DateTime(localTime.Year, localTime.Month, localTime.Day, 4, 0, 0);
      if (localTime.Hour >= 4)
      {
        localTimeAtFour += TimeSpan.FromDays(1);
      }

      _data.NextDailyRewardTime = localTimeAtFour.ToUniversalTime();

      SaveLocalDeferred();
    }

    private void TryFixDailyRewards()
    {
      // A next-reward time more than two days ahead is pulled back to now, which makes the reward
      // due at once.
      if (_data.NextDailyRewardTime > CurrentTime)
      {
        if ((_data.NextDailyRewardTime - CurrentTime).TotalDays > 2)
        {
          _data.NextDailyRewardTime = CurrentTime;
        }
      }

      // new days rewards fix
      if (_data.FixVersion > 2)
      {
        return;
      }

      // The steps below run once, guarded by FixVersion. They reset the level, move any non-zero
      // index to the month count (switching it to the main table), and set FixVersion to 3 so they
      // do not run again.
      _data.CurrentDailyRewardLevel = 0;

      if (_data.CurrentDailyRewardIndex > 0)
      {
        _data.CurrentDailyRewardIndex = ConstantData.DailyRewardsInMonthCount;
      }

      _data.FixVersion = 3;

      SaveLocalDeferred();
    }

    public DailyRewardsItemTable CurrentDailyRewardsTable
    {
      get
      {
        // Example with a month count of 30: indices 0–29 use the intro table, and 30 or higher use
        // the main table.
        return (_data.CurrentDailyRewardIndex < ConstantData.DailyRewardsInMonthCount) ? Core.Client.DailyRewardsConfig.IntroTable : Core.Client.DailyRewardsConfig.MainTable;
      }
    }

    public int CurrentDailyRewardsTableIndex
    {
      get
      {
        // With a month count of 30, index 45 maps to row 15 and index 29 maps to row 29.
        return _data.CurrentDailyRewardIndex % ConstantData.DailyRewardsInMonthCount;
      }
    }

    public DateTime NextDailyRewardTime
    {
      get
      {
        return _data.NextDailyRewardTime;
      }
    }

    public DateTime RealNextDailyRewardTime
    {
      get
      {
        return _data.NextDailyRewardTime.ToLocalTime();
      }
    }

    public bool IsDailyRewardTime
    {
      get
      {
        // All three must hold: a config is present, the level is strictly above the minimum, and
        // the stored time is strictly in the past.
        return Core.Client.DailyRewardsConfig != null && 
                 (Level > ConstantData.MinDailyRewardPlayerLevel) && 
                 (_data.NextDailyRewardTime < CurrentTime);
      }
    }

    public DateTime DailyRewardCurrentTime
    {
      get
      {
        // The current time is shifted by the stored daily-reward offset.
        return CurrentTime + _data.DailyRewardTimeOffset;
      }
    }
  }
}
