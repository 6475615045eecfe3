/*
 * Keeps per-point league mine states and pushes changes to the profile. Fetched records fill known
 * points, fetched groups put their point in a run with a map level generated from the group's
 * seed, and a run's end stores the record, clears the group and marks the point not in a run.
 */
using System.Collections.Generic;

namespace PWD
{
	public class PvpManager
	{
		private readonly PlayerProfile _profile;

		public PointsStateContainer<LeagueMinePointState> MineStates = new PointsStateContainer<LeagueMinePointState>();
		public List<string> LeagueMinePointNames = new List<string>();

		public PvpManager(PlayerProfile profile)
		{
			_profile = profile;
		}

		public void OnNewPvpData(FetchPvpDataResult result)
		{
			if (result == null)
			{
				return;
			}

			if (result.PlayerPvpProgress != null)
			{
				foreach (var record in result.PlayerPvpProgress)
				{
					// Progress for unregistered points is skipped silently, while groups and run
					// ends for such points log an error.
					var state = MineStates.GetOrDefault(record.PointName);
					if (state == null)
					{
						continue;
					}

					state.Record = record;
					// Only these two states change, so a point already in a run keeps that state
					// when its record is refreshed.
					if (state.MineState == LeagueMineState.WaitingInfo || state.MineState == LeagueMineState.New)
					{
						state.MineState = LeagueMineState.NotInRun;
					}
				}
			}

			if (result.MiningGroups != null)
			{
				foreach (var kv in result.MiningGroups)
				{
					UpdatePvpMineGroup(kv.Value);
				}
			}

			// Every point is sent here, including those the group loop already sent.
			foreach (var state in MineStates.Points)
			{
				_profile.SendUpdatePointState(state);
			}
		}

		public void UpdatePvpMineGroup(MiningLeagueGroup group)
		{
			if (group == null)
			{
				return;
			}

			var state = MineStates.GetOrDefault(group.PointName);
			if (state == null)
			{
				Log.Error(LogChannels.Profile, "League group {0} for unknown point {1}", group.Id, group.PointName);
				return;
			}

			state.Group = group;
			// Seeding with MapSeed gives the same generated level for the same group.
			state.SetGeneratedMapLevel(_profile.GenerateMapLevel(state, SessionMode.PvpLeague, new System.Random(group.MapSeed)));
			state.MineState = LeagueMineState.InRun;
			_profile.SendUpdatePointState(state);
		}

		public void ProcessEndGroupRun(PvpMineRecord record)
		{
			if (record == null)
			{
				return;
			}

			var state = MineStates.GetOrDefault(record.PointName);
			if (state == null)
			{
				Log.Error(LogChannels.Profile, "League run end for unknown point {0}", record.PointName);
				return;
			}

			state.Record = record;
			state.Group = null;
			state.MineState = LeagueMineState.NotInRun;
			_profile.SendUpdatePointState(state);
		}
	}
}
