/*
 * Saved progress for one map point, serialized through numbered members; CachedInfo is not stored.
 * MapLevel, BattleDifficulty, SessionMode and FillStatisticContext are virtual, so subclasses can
 * change where the level and difficulty come from. GetStatisticContext builds a fresh dictionary
 * through FillStatisticContext and then adds entries for challenge, difficulty, completion count
 * and friend help.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class MapPointState
	{
		public const string TestZoneName = "ZoneTest";

		[Member(1)] public string PointName;
		[Member(2)] public MapPointVisibility Visibility;
		[Member(3)] public MapPointStatus Status;
		[Member(4)] public SecureInt CompleteCount = 0;
		[Member(5)] public int PlayStreak;
		[Member(6)] public DifficultyMode DifficultyMode;
		[Member(7)] public string FriendHelpId;
		[Member(8)] public DateTime FriendHelpFinishTime;
		[Member(9)] public MapLevel GeneratedMapLevel;
		[Member(30)] public SecureInt GeneratedBattleDifficulty = 0;
		[Member(31)] public DateTime CanResetTime;

		[BsonIgnore] public MapPointInfo CachedInfo;

		public virtual MapLevel MapLevel
		{
			get { return GeneratedMapLevel; }
			set { GeneratedMapLevel = value; }
		}

		public virtual int BattleDifficulty
		{
			get { return GeneratedBattleDifficulty; }
			set { GeneratedBattleDifficulty = value; }
		}

		public virtual SessionMode SessionMode
		{
			get { return SessionMode.Regular; }
		}

		public bool IsTest
		{
			// Test points carry the ZoneTest prefix followed by a slash: "ZoneTest/a" is a test
			// point, while "ZoneTestA" is not. A null name is never a test point.
			get { return PointName != null && PointName.StartsWith(TestZoneName + "/"); }
		}

		public string GetCurrentLevelName()
		{
			return CachedInfo == null ? null : CachedInfo.LevelName;
		}

		public bool CanFriendHelp(DateTime time)
		{
			// Help is possible when no helper is set or the current help has finished by the given
			// time.
			return string.IsNullOrEmpty(FriendHelpId) || FriendHelpFinishTime <= time;
		}

		public MapPointState CloneForUi()
		{
			// A shallow copy, so reference fields such as the generated map level and the cached
			// info are shared with the original.
			return (MapPointState)MemberwiseClone();
		}

		public virtual void FillStatisticContext(Dictionary<string, object> context)
		{
			context["point_name"] = PointName;
			context["point_level"] = BattleDifficulty;
			context["session_mode"] = SessionMode.ToString();
		}

		public Dictionary<string, object> GetStatisticContext(DateTime time, int challengeNumber, DifficultyMode difficultyMode)
		{
			var context = new Dictionary<string, object>();
			FillStatisticContext(context);
			context["challengeN"] = challengeNumber;
			// A None argument falls back to the point's own difficulty mode.
			context["difficulty"] = (int)(difficultyMode == DifficultyMode.None ? DifficultyMode : difficultyMode);
			context["complete_count"] = (int)CompleteCount;
			// True only while a helper is set and the help has not finished yet.
			context["friend_help"] = !string.IsNullOrEmpty(FriendHelpId) && FriendHelpFinishTime > time;
			return context;
		}
	}
}
