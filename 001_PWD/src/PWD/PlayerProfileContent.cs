/*
 * Tracks which card types a player has unlocked and the map-generation settings for each session
 * mode and difficulty, and rebuilds both from experience. Init seeds a fixed set of
 * SessionParameters and the default unlocks. SetNewExp then walks the levels between the old and
 * new experience and passes each level effect whose threshold falls in that range to
 * ApplyExpEffect. An effect either overrides one map parameter in a session's ParametersDict, or
 * writes a weight into a session's UnlockTable or the profile-wide ContentUnlockTable. Each
 * SessionParameters lazily builds a LevelContent and a MapLevelParameters, and each session write
 * made through ApplyExpEffect clears the matching cache so the next read rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PWD
{
	public class PlayerProfileContent : IPlayerProfileContentUnlockTable
	{
		public class SessionParameters
		{
			/// <summary>
			/// Per-parameter overrides laid over the mode preset when Parameters is rebuilt.
			/// Writing here directly does not clear the cache, so callers go through
			/// UpdateMapLevelParameter or call ClearCache(false, true) themselves.
			/// </summary>
			public Dictionary<MapLevelParameter, SecureInt> ParametersDict = new Dictionary<MapLevelParameter, SecureInt>();
			/// <summary>
			/// Card type id to spawn weight for this session, read only when Content is rebuilt;
			/// direct writes need ClearCache(true, false) to take effect.
			/// </summary>
			public Dictionary<string, float> UnlockTable = new Dictionary<string, float>();
			public SessionMode SessionMode { get; private set; }
			public DifficultyMode DifficultyMode { get; private set; }

			private LevelContent _content;
			public LevelContent Content
			{
				get
				{
					// Built on the first read after construction or after ClearCache(true, ...),
					// so repeated reads share one instance until the unlock table changes.
					if (_content == null)
					{
						_content = new LevelContent(UnlockTable);
					}

					return _content;
				}
			}

			private MapLevelParameters _parameters;
			public MapLevelParameters Parameters
			{
				get
				{
					if (_parameters == null)
					{
						_parameters = new MapLevelParameters();
						// The preset chosen here is only the starting point; overrides from
						// ParametersDict are laid over it below.
						switch (SessionMode)
						{
							case SessionMode.Endless:
								ConstantData.InitMapLevelParametersForEPVE(_parameters);
								break;
							case SessionMode.PvpSetup:
							case SessionMode.PvpAttack:
							case SessionMode.PvpLeague:
								ConstantData.InitMapLevelParametersForPVP(_parameters);
								break;
							case SessionMode.Raid:
								ConstantData.InitMapLevelParametersForRaid(_parameters);
								break;
							case SessionMode.Regular:
							case SessionMode.Replayable:
							case SessionMode.ZoneEvent:
								ConstantData.InitMapLevelParametersForRpve(_parameters);
								break;
							// Modes without a case keep whatever MapLevelParameters starts with,
							// but still receive overrides and content.
							default:
								break;
						}

						UpdateMapLevelParameters(_parameters, ParametersDict);
					}

					// Runs on every read, not only on rebuild, so after just the content cache is
					// cleared the cached parameters still pick up the new creep, anomaly, totem
					// and event arrays.
					Content.UpdateMapLevelParameters(_parameters);
					return _parameters;
				}
			}

			/// <summary>
			/// Copies each override onto the matching field; a key with no case here is skipped, so
			/// a new MapLevelParameter needs its own case to have any effect.
			/// </summary>
			private void UpdateMapLevelParameters(MapLevelParameters mapLevelParameters, Dictionary<MapLevelParameter, SecureInt> updates)
			{
				foreach (KeyValuePair<MapLevelParameter, SecureInt> pair in updates)
				{
					switch (pair.Key)
					{
						case MapLevelParameter.CreepBossTypesCount:
							mapLevelParameters.CreepBossTypesCount = pair.Value;
							break;
						case MapLevelParameter.EventChance:
							mapLevelParameters.EventChance = pair.Value;
							break;
						case MapLevelParameter.MajorWaveChance:
							mapLevelParameters.MajorWaveChance = pair.Value;
							break;
						case MapLevelParameter.MaxAnomaliesCount:
							mapLevelParameters.MaxAnomaliesCount = pair.Value;
							break;
						case MapLevelParameter.MaxCreepMajorTypesCount:
							mapLevelParameters.MaxCreepMajorTypesCount = pair.Value;
							break;
						case MapLevelParameter.MaxCreepMinorTypesCount:
							mapLevelParameters.MaxCreepMinorTypesCount = pair.Value;
							break;
						case MapLevelParameter.MaxTopologyLevel:
							mapLevelParameters.MaxTopologyLevel = pair.Value;
							break;
						case MapLevelParameter.MaxTotemsCount:
							mapLevelParameters.MaxTotemsCount = pair.Value;
							break;
						case MapLevelParameter.MaxWavesCount:
							mapLevelParameters.MaxWavesCount = pair.Value;
							break;
						case MapLevelParameter.MinAnomaliesCount:
							mapLevelParameters.MinAnomaliesCount = pair.Value;
							break;
						case MapLevelParameter.MinCreepMajorTypesCount:
							mapLevelParameters.MinCreepMajorTypesCount = pair.Value;
							break;
						case MapLevelParameter.MinCreepMinorTypesCount:
							mapLevelParameters.MinCreepMinorTypesCount = pair.Value;
							break;
						case MapLevelParameter.MinTopologyLevel:
							mapLevelParameters.MinTopologyLevel = pair.Value;
							break;
						case MapLevelParameter.MinTotemsCount:
							mapLevelParameters.MinTotemsCount = pair.Value;
							break;
						case MapLevelParameter.MinWavesCount:
							mapLevelParameters.MinWavesCount = pair.Value;
							break;
						case MapLevelParameter.OneAnomalyTypeChance:
							mapLevelParameters.OneAnomalyTypeChance = pair.Value;
							break;
						case MapLevelParameter.OneTotemTypeChance:
							mapLevelParameters.OneTotemTypeChance = pair.Value;
							break;
						case MapLevelParameter.StartPrime:
							mapLevelParameters.StartPrime = pair.Value;
							break;
						case MapLevelParameter.ThreeAnomalyTypesChance:
							mapLevelParameters.ThreeAnomalyTypesChance = pair.Value;
							break;
						case MapLevelParameter.ThreeTotemTypesChance:
							mapLevelParameters.ThreeTotemTypesChance = pair.Value;
							break;
						case MapLevelParameter.TwoAnomalyTypesChance:
							mapLevelParameters.TwoAnomalyTypesChance = pair.Value;
							break;
						case MapLevelParameter.TwoTotemTypesChance:
							mapLevelParameters.TwoTotemTypesChance = pair.Value;
							break;
						case MapLevelParameter.ZeroAnomalyTypeChance:
							mapLevelParameters.ZeroAnomalyTypeChance = pair.Value;
							break;
						case MapLevelParameter.ZeroTotemTypeChance:
							mapLevelParameters.ZeroTotemTypeChance = pair.Value;
							break;
						case MapLevelParameter.OneMoreMajorTypesChance:
							mapLevelParameters.OneMoreMajorTypesChance = pair.Value;
							break;
						case MapLevelParameter.TwoMoreMajorTypesChance:
							mapLevelParameters.TwoMoreMajorTypesChance = pair.Value;
							break;
					}
				}
			}

			public void ClearCache(bool content, bool parameters)
			{
				if (content)
				{
					_content = null;
				}

				if (parameters)
				{
					_parameters = null;
				}
			}

			public SessionParameters(SessionMode sessionMode, DifficultyMode difficultyMode)
			{
				SessionMode = sessionMode;
				DifficultyMode = difficultyMode;
			}
		}

		/// <summary>
		/// Read only by GetMaxHardsNumber, for the hard-mode unlock and the profile level.
		/// </summary>
		private PlayerProfile _profile;
		/// <summary>
		/// Experience and level already accounted for; SetNewExp applies only effects whose
		/// threshold lies above _currentExp, which keeps an effect from being applied twice.
		/// </summary>
		private int _currentExp;
		private int _currentLevel = 1;
		/// <summary>
		/// Searched linearly by GetSessionParameters and grown by it on a miss, so it can hold more
		/// pairs than the ten Init creates.
		/// </summary>
		private List<SessionParameters> _sessionParametersList = new List<SessionParameters>();

		public IEnumerable<SessionParameters> GetAllSessionParameters()
		{
			return _sessionParametersList;
		}

		/// <summary>
		/// Never returns null: an unknown pair gets a fresh SessionParameters appended. For PvP the
		/// difficulty passed is kept, so (PvpLeague, Hard) looks up (PvpAttack, Hard), not the
		/// (PvpAttack, None) entry made by Init. Regular and ZoneEvent keep a None difficulty
		/// unchanged.
		/// </summary>
		public SessionParameters GetSessionParameters(SessionMode sessionMode, DifficultyMode difficultyMode = DifficultyMode.None)
		{
			// PvP set-up and league battles use the PvpAttack settings
			if (sessionMode == SessionMode.PvpSetup || sessionMode == SessionMode.PvpLeague)
			{
				sessionMode = SessionMode.PvpAttack;
			}
			// a PvE point with no difficulty (one opened with its zone) is a Normal one
			else if (difficultyMode == DifficultyMode.None && (sessionMode == SessionMode.Endless || sessionMode == SessionMode.Raid || sessionMode == SessionMode.Replayable))
			{
				difficultyMode = DifficultyMode.Normal;
			}
			SessionParameters session = null;
			// The loop does not stop at the first match; if a pair were present twice, the later
			// entry would be returned.
			for (int i = 0; i < _sessionParametersList.Count; i++)
			{
				if (_sessionParametersList[i].SessionMode == sessionMode && _sessionParametersList[i].DifficultyMode == difficultyMode)
				{
					session = _sessionParametersList[i];
				}
			}
			if (session == null)
			{
				session = new SessionParameters(sessionMode, difficultyMode);
				_sessionParametersList.Add(session);
			}
			return session;
		}

		public void UpdateMapLevelParameter(SessionMode sessionMode, DifficultyMode difficultyMode, MapLevelParameter key, SecureInt value)
		{
			SessionParameters session = GetSessionParameters(sessionMode, difficultyMode);
			session.ParametersDict[key] = value;
			// Only the parameter cache is dropped, because the override does not touch the unlock
			// table behind Content.
			session.ClearCache(false, true);
		}

		public void UpdateUnlockTable(SessionMode sessionMode, DifficultyMode difficultyMode, string id, float weight)
		{
			var session = GetSessionParameters(sessionMode, difficultyMode);
			session.UnlockTable[id] = weight;
			// Only Content is dropped; Parameters is kept, but its content arrays refresh on its
			// next read.
			session.ClearCache(true, false);
		}

		public Dictionary<string, float> ContentUnlockTable { get; private set; } //key: cardTypeId

		/// <summary>
		/// A missing id and a stored weight of zero or below both count as locked.
		/// </summary>
		public bool IsUnlocked(string id)
		{
			float weight;
			if (ContentUnlockTable.TryGetValue(id, out weight))
			{
				return weight > 0.0f;
			}

			return false;
		}

		/// <summary>
		/// Returns 0 for an id that was never written, the same value a locked card reads as.
		/// </summary>
		public float GetCardWeight(string id)
		{
			float weight;
			if (ContentUnlockTable.TryGetValue(id, out weight))
			{
				return weight;
			}

			return 0.0f;
		}

		/// <summary>
		/// One "id: weight" line per entry in the dictionary's enumeration order; an empty table
		/// gives an empty string.
		/// </summary>
		public string GetUnlockContentDump()
		{
			var builder = new StringBuilder();
			foreach (var key in ContentUnlockTable)
			{
				builder.AppendLine(key.Key + ": " + key.Value);
			}

			return builder.ToString();
		}

		public PlayerProfileContent(PlayerProfile profile)
		{
			_profile = profile;
			ContentUnlockTable = new Dictionary<string, float>();
		}

		/// <summary>
		/// Resets progress to level 1 with no experience and replaces every SessionParameters,
		/// discarding any earlier overrides, unlocks or caches, then replays the level effects up
		/// to playerExp.
		/// </summary>
		public void Init(int playerExp)
		{
			_currentExp = 0;
			_currentLevel = 1;
			_sessionParametersList = new List<SessionParameters>
			{
				new SessionParameters(SessionMode.PvpAttack, DifficultyMode.None),
				new SessionParameters(SessionMode.Endless, DifficultyMode.Easy),
				new SessionParameters(SessionMode.Endless, DifficultyMode.Normal),
				new SessionParameters(SessionMode.Endless, DifficultyMode.Hard),
				new SessionParameters(SessionMode.Raid, DifficultyMode.Easy),
				new SessionParameters(SessionMode.Raid, DifficultyMode.Normal),
				new SessionParameters(SessionMode.Raid, DifficultyMode.Hard),
				new SessionParameters(SessionMode.Replayable, DifficultyMode.Easy),
				new SessionParameters(SessionMode.Replayable, DifficultyMode.Normal),
				new SessionParameters(SessionMode.Replayable, DifficultyMode.Hard),
			};

			// Default unlocks are split by card type: those flagged as content go into the
			// profile-wide table, and the rest get weight 1 in every session's table, PvP
			// included.
			ContentUnlockTable.Clear();
			foreach (var cardType in ConstantData.DefaultUnlocks)
			{
				var entityCardType = SettingsStorage.GetCardType(cardType);
				if (entityCardType.IsUnlockedAsContent)
				{
					ContentUnlockTable[cardType] = 1.0f;
				}
				else
				{
					for (int p = 0; p < _sessionParametersList.Count; p++)
					{
						_sessionParametersList[p].UnlockTable[cardType] = 1.0f;
					}
				}
			}

			// With _currentExp just set to 0, this replays every effect whose threshold is above 0
			// and at most playerExp; if playerExp is 0 or less, nothing is applied.
			SetNewExp(playerExp);
		}

		/// <summary>
		/// Dispatches one effect by its kind; a kind with no branch here does nothing.
		/// </summary>
		private void ApplyExpEffect(ConstantData.ExpEffect effect)
		{
			if (effect.Kind == ConstantData.ExpEffectKind.UpdateParam)
			{
				switch (effect.ParamSessionMode)
				{
					case SessionMode.Endless:
					case SessionMode.Raid:
					case SessionMode.Replayable:
						// None here means the override applies to all three PvE difficulties,
						// written as three separate updates.
						if (effect.ParamUpdate.DifficultyMode == DifficultyMode.None)
						{
							UpdateMapLevelParameter(effect.ParamSessionMode, DifficultyMode.Easy, effect.ParamUpdate.Parameter, effect.ParamUpdate.Value);
							UpdateMapLevelParameter(effect.ParamSessionMode, DifficultyMode.Normal, effect.ParamUpdate.Parameter, effect.ParamUpdate.Value);
							UpdateMapLevelParameter(effect.ParamSessionMode, DifficultyMode.Hard, effect.ParamUpdate.Parameter, effect.ParamUpdate.Value);
						}
						else
						{
							UpdateMapLevelParameter(effect.ParamSessionMode, effect.ParamUpdate.DifficultyMode, effect.ParamUpdate.Parameter, effect.ParamUpdate.Value);
						}

						break;
					case SessionMode.PvpAttack:
						UpdateMapLevelParameter(effect.ParamSessionMode, DifficultyMode.None, effect.ParamUpdate.Parameter, effect.ParamUpdate.Value);
						break;
					// Modes with no case here, such as PvpSetup or Regular, fall through and
					// change nothing.
					case SessionMode.PvpLeague:
						throw new NotImplementedException("SessionMode.PvpLeague settings are not expected. PvpLeague uses PvpAttack settings");
				}
			}
			else if (effect.Kind == ConstantData.ExpEffectKind.UnlockForPve)
			{
				// Only sessions already in the list are updated; a PvE pair that
				// GetSessionParameters creates later starts without this unlock.
				for (int sessionIndex = 0; sessionIndex < _sessionParametersList.Count; sessionIndex++)
				{
					var session = _sessionParametersList[sessionIndex];
					if (session.SessionMode == SessionMode.Endless ||
						session.SessionMode == SessionMode.Raid ||
						session.SessionMode == SessionMode.Replayable)
					{
						session.UnlockTable[effect.UnlockId] = effect.UnlockWeight;
						session.ClearCache(true, false);
					}
				}
			}
			else if (effect.Kind == ConstantData.ExpEffectKind.UnlockForEasyPve)
			{
				for (int sessionIndex = 0; sessionIndex < _sessionParametersList.Count; sessionIndex++)
				{
					var session = _sessionParametersList[sessionIndex];
					if (session.DifficultyMode == DifficultyMode.Easy)
					{
						if (session.SessionMode == SessionMode.Endless ||
							session.SessionMode == SessionMode.Raid ||
							session.SessionMode == SessionMode.Replayable)
						{
							session.UnlockTable[effect.UnlockId] = effect.UnlockWeight;
							session.ClearCache(true, false);
						}
					}
				}
			}
			else if (effect.Kind == ConstantData.ExpEffectKind.UnlockForNormalPve)
			{
				for (int sessionIndex = 0; sessionIndex < _sessionParametersList.Count; sessionIndex++)
				{
					var session = _sessionParametersList[sessionIndex];
					if (session.DifficultyMode == DifficultyMode.Normal)
					{
						if (session.SessionMode == SessionMode.Endless ||
							session.SessionMode == SessionMode.Raid ||
							session.SessionMode == SessionMode.Replayable)
						{
							session.UnlockTable[effect.UnlockId] = effect.UnlockWeight;
							session.ClearCache(true, false);
						}
					}
				}
			}
			else if (effect.Kind == ConstantData.ExpEffectKind.UnlockForHardPve)
			{
				for (int sessionIndex = 0; sessionIndex < _sessionParametersList.Count; sessionIndex++)
				{
					var session = _sessionParametersList[sessionIndex];
					if (session.DifficultyMode == DifficultyMode.Hard)
					{
						if (session.SessionMode == SessionMode.Endless ||
							session.SessionMode == SessionMode.Raid ||
							session.SessionMode == SessionMode.Replayable)
						{
							session.UnlockTable[effect.UnlockId] = effect.UnlockWeight;
							session.ClearCache(true, false);
						}
					}
				}
			}
			else if (effect.Kind == ConstantData.ExpEffectKind.UnlockForPvp)
			{
				// Goes through GetSessionParameters, so only the PvpAttack/None session receives
				// the unlock.
				UpdateUnlockTable(SessionMode.PvpAttack, DifficultyMode.None, effect.UnlockId, effect.UnlockWeight);
			}
			else if (effect.Kind == ConstantData.ExpEffectKind.UnlockContent)
			{
				// No cache is cleared, because LevelContent is built from session tables and never
				// from ContentUnlockTable.
				ContentUnlockTable[effect.UnlockId] = effect.UnlockWeight;
			}
		}

		/// <summary>
		/// Ignored when experience does not grow or level 90 is already reached. Otherwise each
		/// level from the current one to the new one is checked, including the current level, whose
		/// later effects may now fall in range.
		/// </summary>
		public void SetNewExp(int newExp)
		{
			if (_currentExp >= newExp || _currentLevel >= 90)
			{
				return;
			}

			int newLevel = ConstantData.GetLevelByExp(newExp);
			for (int level = _currentLevel; level <= newLevel; level++)
			{
				// Level 90 has no next level to interpolate toward, so all its effects apply in
				// full once it is reached; the early return above stops them from running again.
				if (level == 90)
				{
					foreach (var effect in ConstantData.GetExpEffects(level))
					{
						ApplyExpEffect(effect);
					}
				}
				else
				{
					int levelExp = ConstantData.GetExpByLevel(level);
					int nextLevelExp = ConstantData.GetExpByLevel(level + 1);
					foreach (var effect in ConstantData.GetExpEffects(level))
					{
						// Each effect fires at a percentage of the way through its level. Example:
						// level exp 1000, next 2000 and Fraction 25 give 1000 + 25 * 1000 / 100 =
						// 1250, applied when _currentExp < 1250 <= newExp. The integer division
						// rounds down.
						int expAt = levelExp + effect.Fraction * (nextLevelExp - levelExp) / 100;
						if (expAt > _currentExp && expAt <= newExp)
						{
							ApplyExpEffect(effect);
						}
					}
				}
			}

			// Recorded only after every effect has run, so the thresholds above compare against
			// the old experience throughout the loop.
			_currentExp = newExp;
			_currentLevel = newLevel;
		}

		/// <summary>
		/// Zero while hard mode is locked; otherwise one plus the level bonus, so a total bonus of
		/// 2 gives 3.
		/// </summary>
		public int GetMaxHardsNumber()
		{
			return _profile.IsUnlocked(GameBonus.UnlockHardMode)
				? 1 + ConstantData.GetTotalLevelBonus(GameBonus.IncreaseMaxHardsNumber, _profile.Level)
				: 0;
		}

		public class LevelContent
		{
			public ItemWeight[] AvailableTotems;
			public ItemWeight[] AvailableAnomalies;
			public ItemWeight[] AvailableCreeps;
			public ItemWeight[] AvailableEvents;

			public LevelContent(Dictionary<string, float> unlockTable)
			{
				List<ItemWeight> availableCreepList = new List<ItemWeight>();
				List<ItemWeight> availableAnomalyList = new List<ItemWeight>();
				List<ItemWeight> availableTotemList = new List<ItemWeight>();
				List<ItemWeight> availableEventList = new List<ItemWeight>();
				foreach (var pair in unlockTable)
				{
					// Ids that do not resolve to an EntityCardType are skipped; entries with zero
					// weight are still kept, with that weight.
					var cardType = SettingsStorage.GetCardType(pair.Key) as EntityCardType;
					if (cardType != null)
					{
						// Enchant cards are left out of every list.
						if (cardType.Role == CardRole.FuseEnchant || cardType.Role == CardRole.UseEnchant)
						{
							continue;
						}

						// An entity card of a subtype other than the four checked below is dropped
						// after this item is built.
						var itemWeight = new ItemWeight(cardType.EntityId, pair.Value);
						if (cardType is CreepCardType)
						{
							availableCreepList.Add(itemWeight);
						}
						else if (cardType is AnomalyCardType)
						{
							availableAnomalyList.Add(itemWeight);
						}
						else if (cardType is TotemCardType)
						{
							availableTotemList.Add(itemWeight);
						}
						else if (cardType is EventCardType)
						{
							availableEventList.Add(itemWeight);
						}
					}
				}

				AvailableCreeps = availableCreepList.ToArray();
				AvailableAnomalies = availableAnomalyList.ToArray();
				AvailableTotems = availableTotemList.ToArray();
				AvailableEvents = availableEventList.ToArray();
			}

			/// <summary>
			/// Assigns the same array instances, so every MapLevelParameters filled from one
			/// LevelContent shares them.
			/// </summary>
			public void UpdateMapLevelParameters(MapLevelParameters mapLevelParameters)
			{
				mapLevelParameters.AvailableAnomalies = AvailableAnomalies;
				mapLevelParameters.AvailableCreeps = AvailableCreeps;
				mapLevelParameters.AvailableEvents = AvailableEvents;
				mapLevelParameters.AvailableTotems = AvailableTotems;
			}
		}
	}
}
