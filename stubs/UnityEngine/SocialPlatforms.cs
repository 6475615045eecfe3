// Stands in for the Unity engine's social platform API (UnityEngine.Social, UnityEngine.SocialPlatforms): the default platform has no signed-in user.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform s_Active;

		public static ISocialPlatform Active
		{
			get
			{
				if (s_Active == null)
				{
					s_Active = new Local();
				}
				return s_Active;
			}
			set { s_Active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserState
	{
		Online,
		OnlineAndAway,
		OnlineAndBusy,
		Offline,
		Playing
	}

	public enum UserScope
	{
		Global,
		FriendsOnly
	}

	public enum TimeScope
	{
		Today,
		Week,
		AllTime
	}

	public struct Range
	{
		public int from;
		public int count;

		public Range(int fromValue, int valueCount)
		{
			from = fromValue;
			count = valueCount;
		}
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		void ReportProgress(Action<bool> callback);
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		Texture2D image { get; }
		string achievedDescription { get; }
		string unachievedDescription { get; }
		bool hidden { get; }
		int points { get; }
	}

	public interface IScore
	{
		void ReportScore(Action<bool> callback);
		string leaderboardID { get; set; }
		long value { get; set; }
		DateTime date { get; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard
	{
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
		bool loading { get; }
		string id { get; set; }
		UserScope userScope { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		uint maxRange { get; }
		IScore[] scores { get; }
		string title { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void Authenticate(ILocalUser user, Action<bool> callback);
		void Authenticate(ILocalUser user, Action<bool, string> callback);
		void LoadFriends(ILocalUser user, Action<bool> callback);
		void LoadScores(ILeaderboard board, Action<bool> callback);
		bool GetLoading(ILeaderboard board);
	}

	public class Local : ISocialPlatform
	{
		private readonly LocalUser m_LocalUser = new LocalUser();

		public ILocalUser localUser
		{
			get { return m_LocalUser; }
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			if (callback != null)
			{
				callback(new IUserProfile[0]);
			}
		}

		/// <summary>
		/// Always reports failure and stores nothing here; Unity's Local platform records the
		/// progress and reports success.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			if (callback != null)
			{
				callback(new IAchievementDescription[0]);
			}
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (callback != null)
			{
				callback(new IAchievement[0]);
			}
		}

		/// <summary>
		/// Returns null in this stub, where Unity's Local platform returns a new achievement
		/// object, so callers that set its fields throw here.
		/// </summary>
		public IAchievement CreateAchievement()
		{
			return null;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		/// <summary>
		/// Always empty here, because ReportScore keeps nothing.
		/// </summary>
		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			if (callback != null)
			{
				callback(new IScore[0]);
			}
		}

		/// <summary>
		/// Returns null in this stub rather than a new leaderboard as in Unity's Local platform.
		/// </summary>
		public ILeaderboard CreateLeaderboard()
		{
			return null;
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			user.Authenticate(callback);
		}

		public void Authenticate(ILocalUser user, Action<bool, string> callback)
		{
			user.Authenticate(callback);
		}

		public void LoadFriends(ILocalUser user, Action<bool> callback)
		{
			user.LoadFriends(callback);
		}

		public void LoadScores(ILeaderboard board, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		public bool GetLoading(ILeaderboard board)
		{
			return false;
		}

		private sealed class LocalUser : ILocalUser
		{
			public string userName
			{
				get { return string.Empty; }
			}

			public string id
			{
				get { return "0"; }
			}

			public bool isFriend
			{
				get { return false; }
			}

			public UserState state
			{
				get { return UserState.Offline; }
			}

			public Texture2D image
			{
				get { return null; }
			}

			public IUserProfile[] friends
			{
				get { return new IUserProfile[0]; }
			}

			public bool authenticated
			{
				get { return false; }
			}

			public bool underage
			{
				get { return false; }
			}

			/// <summary>
			/// Always fails and leaves authenticated false in this stub, unlike Unity's Local
			/// platform, which signs the local user in and passes true.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				if (callback != null)
				{
					callback(false);
				}
			}

			public void Authenticate(Action<bool, string> callback)
			{
				if (callback != null)
				{
					callback(false, "Not signed in");
				}
			}

			public void LoadFriends(Action<bool> callback)
			{
				if (callback != null)
				{
					callback(false);
				}
			}
		}
	}
}
