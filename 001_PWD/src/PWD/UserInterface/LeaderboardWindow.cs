/*
 * A leaderboard window with Global, Local and Friends tabs. GetAllScores chains async Core.Client
 * requests: each scope's player rank comes first, then its top list and, for players ranked beyond
 * the top, the five entries around them. Friends scores load once the global rank is known. Each
 * response is cached in a field and passed to FillScores, which rebuilds the grids only if the
 * window is enabled and that tab is selected; switching tabs refills from the cache.
 */
using BELVANEX.UserInterface;
namespace PWD.UserInterface
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using PWD.Utils;
	using Facebook.Unity;
	using UnityEngine.SocialPlatforms;
	using SharedTypes;

	public class LeaderboardWindow : Window<LeaderboardWindowContext>
	{
		/// <summary>
		/// Each top list covers positions 0 to 49, and players ranked above this also get a
		/// neighbours block.
		/// </summary>
		private const int TOP_AMOUNT = 50;

		public enum Category
		{
			Global,
			Local,
			Friends
		}

		/// <summary>
		/// Links a tab to the objects shown when it is selected and those shown when it is not;
		/// HighLightCategory toggles them.
		/// </summary>
		[System.Serializable]
		public class CategorySelection
		{
			public Category Category;
			public List<GameObject> Active;
			public List<GameObject> Deactevated;
		}

		[SerializeField]
		private LeaderboardItemView _leaderboardItemViewBase;
		[SerializeField]
		private UIGrid _grid;
		[SerializeField]
		private UIGrid _friendsGrid;
		[SerializeField]
		private UIScrollView _scrollView;
		[SerializeField]
		private List<CategorySelection> _tabPreferences;
		[SerializeField] 
		private GameObject _top3Root;
		[SerializeField]
		private LeaderboardItemView[] _top3;
		[SerializeField]
		private GameObject _emptyLabel;
		[SerializeField]
		private GameObject _loading;
		[SerializeField]
		private UILabel _locationLabel;
		[SerializeField] 
		private LocationView _locationView;

		private Category _selectedCategory;
		private int _globalRank;
		private int _localRank;
		private string _locationCode;
		private bool _lockFbClick;

		private List<ScoreData> _globalScores = new List<ScoreData>();
		private List<ScoreData> _playerGlobalNeighborsScores = new List<ScoreData>();
		private List<ScoreData> _localScores = new List<ScoreData>();
		private List<ScoreData> _playerLocalNeighborsScores = new List<ScoreData>();
		private List<ScoreData> _friendsScores = new List<ScoreData>();

		public int GetPlayerRank(bool isGlobal)
		{
			return isGlobal ? _globalRank : _localRank;
		}

		private void Start()
		{
			_grid.onCustomSort = ComparisonByRank;
			_friendsGrid.onCustomSort = ComparisonByRank;
		}

		/// <summary>
		/// Note the swap: tmp2 is a and tmp1 is b, and a negative result puts a first. The result
		/// is ordinary rows ranked below TOP_AMOUNT in rank order, then the separator, then the
		/// neighbour rows in rank order. Example: a separator against a top row of rank 7 returns
		/// 1, so the row goes first.
		/// </summary>
		int ComparisonByRank(Transform a, Transform b)
		{
			var tmp1 = b.gameObject.GetComponent<LeaderboardItemView>();
			var tmp2 = a.gameObject.GetComponent<LeaderboardItemView>();

			if (tmp2.IsSeparator || tmp1.IsSeparator)
			{
				if (tmp2.IsSeparator && tmp1.IsSeparator)
				{
					return 0;
				}

				if (tmp2.IsSeparator)
				{
					if (tmp1.IsPlayerNeighbors)
					{
						return -1;
					}

					return tmp1.ScoreData.Rank < TOP_AMOUNT ? 1 : -1;
				}

				if (tmp2.IsPlayerNeighbors)
				{
					return 1;
				}

				return tmp2.ScoreData.Rank < TOP_AMOUNT ? -1 : 1;
			}
			
			// Any neighbour row sorts after any ordinary row, and two rows of the same kind
			// compare by ascending rank.
			if (tmp2.IsPlayerNeighbors || tmp1.IsPlayerNeighbors)
			{
				if (tmp2.IsPlayerNeighbors && tmp1.IsPlayerNeighbors)
				{
					return tmp2.ScoreData.Rank.CompareTo(tmp1.ScoreData.Rank);
				}

				return tmp2.IsPlayerNeighbors ? 1 : -1;
			}

			return tmp2.ScoreData.Rank.CompareTo(tmp1.ScoreData.Rank);
		}

		int ComparisonByRank(ScoreData a, ScoreData b)
		{
			return a.Rank.CompareTo(b.Rank);
		}

		/// <summary>
		/// Negated so higher ratings come first; 1200 against 900 gives -1.
		/// </summary>
		int ComparisonByPvpRating(ScoreData a, ScoreData b)
		{
			return -a.PvpRating.CompareTo(b.PvpRating);
		}

		/// <summary>
		/// Starts on the Global tab with the spinner on, until the first FillScoresViews call hides
		/// it.
		/// </summary>
		public override void Show(LeaderboardWindowContext context)
		{
			Ui.ResetTouches();
			Enable();
			_loading.SetActive(true);

			_selectedCategory = Category.Global;
			HighLightCategory();
			GetAllScores();
		}

		public override void Hide(bool overlap)
		{
			_grid.transform.RemoveAllChildren();
			_friendsGrid.transform.RemoveAllChildren();
			Disable();
			ClearScores();
		}
		/// <summary>
		/// The lists can be null because a failed request stores null in them.
		/// </summary>
		void ClearScores()
		{
			if (_globalScores != null)
			{
				_globalScores.Clear();
			}

			if (_playerGlobalNeighborsScores != null)
			{
				_playerGlobalNeighborsScores.Clear();
			}

			if (_localScores != null)
			{
				_localScores.Clear();
			}

			if (_playerLocalNeighborsScores != null)
			{
				_playerLocalNeighborsScores.Clear();
			}

			if (_friendsScores != null)
			{
				_friendsScores.Clear();
			}
		}

		/// <summary>
		/// Choosing Friends without a Facebook login starts a login and leaves the tab unchanged; a
		/// successful login comes back here with Friends.
		/// </summary>
		private void SetCategoty(Category category)
		{
			if (category == Category.Friends && !Core.FacebookPlatform.localUser.authenticated)
			{
				if (_lockFbClick)
				{
					return;
				}

				OnFacebookLogin();
				return;
			}

			_selectedCategory = category;
			FillScores(_selectedCategory);
			HighLightCategory();
			ResetScroll();
		}

		/// <summary>
		/// _lockFbClick blocks repeat logins while one is pending. The callback clears it on
		/// failure, or on success while the window is active, and CloseMe clears it too.
		/// </summary>
		public void OnFacebookLogin()
		{
			if (_lockFbClick)
			{
				return;
			}

			var fb = Core.FacebookPlatform;

			if (!FB.IsInitialized && !Core.IsStandalone)
			{
				return;
			}

			_lockFbClick = true;
			if (!fb.localUser.authenticated)
			{
				fb.AuthAndLoadFriends(Core.PlayerProfile, () =>
				{
					if (fb.localUser.authenticated)
					{
						if (this.gameObject.activeSelf && _lockFbClick)
						{
							_lockFbClick = false;
							this.SetCategoty(Category.Friends);
						}
					}
					else
					{
						_lockFbClick = false;
					}
				});
			}
		}

		/// <summary>
		/// Responses that arrive after Hide or for a tab that is not selected stop here, and their
		/// data stays cached for when that tab is chosen.
		/// </summary>
		void FillScores(Category callBackCategory)
		{
			if (!Enabled)
			{
				return;
			}

			if (callBackCategory != _selectedCategory)
			{
				return;
			}

			_grid.transform.RemoveAllChildren();
			_friendsGrid.transform.RemoveAllChildren();

			switch (_selectedCategory)
			{
				case Category.Global:
					_locationLabel.gameObject.SetActive(false);
					_friendsGrid.gameObject.SetActive(false);
					_grid.gameObject.SetActive(true);
					_top3Root.SetActive(_globalScores != null && _globalScores.Count > 0);
					FillScoresViews(_globalScores, false, false);
					// The separator and neighbour rows follow only a non-empty top list; for a
					// player inside the top, the neighbour list stays empty, so only the separator
					// is added.
					if (_globalScores != null && _globalScores.Count != 0)
					{
						AddSeparator();
						FillScoresViews(_playerGlobalNeighborsScores, false, true);
					}
					break;
				case Category.Local:
					_locationLabel.text = _locationCode;
					_locationLabel.gameObject.SetActive(true);
					_locationView.Init(_locationCode);
					_friendsGrid.gameObject.SetActive(false);
					_grid.gameObject.SetActive(true);
					_top3Root.SetActive(_localScores != null && _localScores.Count > 0);
					FillScoresViews(_localScores, false, false);
					if (_localScores != null && _localScores.Count != 0)
					{
						AddSeparator();
						FillScoresViews(_playerLocalNeighborsScores, false, true);
					}
					break;
				case Category.Friends:
					_locationLabel.gameObject.SetActive(false);
					_friendsGrid.gameObject.SetActive(true);
					_grid.gameObject.SetActive(false);
					_top3Root.SetActive(false);
					FillScoresViews(_friendsScores, true, false);
					break;
			}

			// Repositions now and again one frame later through DelayReposition, after the new
			// children have been through a frame.
			_friendsGrid.Reposition();
			_grid.Reposition();

			StartCoroutine(DelayReposition());
		}

		private IEnumerator DelayReposition()
		{
			yield return null;

			_friendsGrid.Reposition();
			_grid.Reposition();
		}

		#region scores

		/// <summary>
		/// The global and local chains run independently. Once the global rank arrives, the global
		/// top list and the friends list are requested side by side, and the neighbour request
		/// waits for the top list.
		/// </summary>
		void GetAllScores()
		{
			GetPlayerScore(true, () =>
			{
				GetGlobalScores(() =>
				{
					GetPlayerNeighborsScores(() =>
					{
						FillScores(Category.Global);
					}, true);
				});
				GetFriendsScores(() =>
				{
					FillScores(Category.Friends);
				});
			});

			GetPlayerScore(false, () =>
			{
				GetLocalScores(() =>
				{
					GetPlayerNeighborsScores(() =>
					{
						FillScores(Category.Local);
					}, false);
				});
			});
		}

		/// <summary>
		/// A null list shows the empty label. For a plain top list, the first _top3.Length entries
		/// fill the fixed top-three views and the rest become grid rows. Friend rows go to the
		/// friends grid, and the index i becomes their displayed position.
		/// </summary>
		void FillScoresViews(List<ScoreData> scores, bool isFriends, bool isPlayerNeighbors)
		{
			_loading.SetActive(false);
			if (scores == null)
			{
				_emptyLabel.SetActive(true);
				_top3Root.SetActive(false);
				return;
			}

			_emptyLabel.SetActive(false);

			if (!isFriends && !isPlayerNeighbors)
			{
				for (var i = 0; i < _top3.Length; i++)
				{
					_top3[i].gameObject.SetActive(false);
				}
			}

			var isGlobal = _selectedCategory == Category.Global;
			for (var i = 0; i < scores.Count; i++)
			{
				if (!isFriends && !isPlayerNeighbors && i < _top3.Length)
				{
					_top3[i].Init(scores[i], isGlobal, false, false, 0, GetPlayerRank(isGlobal));
					_top3[i].gameObject.SetActive(true);
				}
				else
				{
					var data = scores[i];

					var obj = NGUITools.AddChild(isFriends ? _friendsGrid.gameObject : _grid.gameObject, _leaderboardItemViewBase.gameObject);
					var view = obj.GetComponent<LeaderboardItemView>();
					obj.SetActive(true);

					view.Init(data, isGlobal, isFriends, isPlayerNeighbors, 
						i, GetPlayerRank(isGlobal));
				}
			}
		}

		void GetGlobalScores(System.Action callback)
		{
			// Asks for positions 0 to TOP_AMOUNT - 1, which is 50 entries; a null response leaves
			// the list null, and it is shown as empty.
			Core.Client.GetPlayersScoreData(0, TOP_AMOUNT - 1, true, (resp) =>
			{
				_globalScores = resp != null ? resp.ScoresData : null;
				if (callback != null)
				{
					callback();
				}
			});
		}

		void GetPlayerNeighborsScores(System.Action callback, bool isGlobal)
		{
			var rank = GetPlayerRank(isGlobal);
			// Only ranks beyond the top get neighbours, from rank - 2 to rank + 2, so rank 120
			// asks for 118 to 122. Otherwise the callback runs at once.
			if (rank > TOP_AMOUNT)
			{
				if (isGlobal)
				{
					Core.Client.GetPlayersScoreData(rank - 2, rank + 2, true, (resp) =>
					{
						_playerGlobalNeighborsScores = resp != null ? resp.ScoresData : null;
						if (callback != null)
						{
							callback();
						}
					});
				}
				else
				{
					Core.Client.GetPlayersScoreData(rank - 2, rank + 2, false, (resp) =>
					{
						_playerLocalNeighborsScores = resp != null ? resp.ScoresData : null;
						if (callback != null)
						{
							callback();
						}
					});
				}
			}
			else if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// The separator goes only into the main grid, where ComparisonByRank finds it through
		/// IsSeparator.
		/// </summary>
		private void AddSeparator()
		{
			var obj = NGUITools.AddChild(_grid.gameObject, _leaderboardItemViewBase.gameObject);
			var view = obj.GetComponent<LeaderboardItemView>();
			view.InitSeparator();
			obj.SetActive(true);

			obj.name = "separator";
		}

		void GetLocalScores(System.Action callback)
		{
			Core.Client.GetPlayersScoreData(0, TOP_AMOUNT - 1, false, (resp) =>
			{
				if (resp != null)
				{
					_localScores = resp.ScoresData;
					// The location code feeds the Local tab's label and LocationView.
					_locationCode = resp.LocationCode;
				}
				else
				{
					_localScores = null;
					_locationCode = null;
				}
				if (callback != null)
				{
					callback();
				}
			});
		}

		void GetFriendsScores(System.Action callback)
		{
			Core.Client.GetFriendsScoreData((list) =>
			{
				_friendsScores = list;
				if (_friendsScores != null)
				{
					// The player's own entry is appended, the list is sorted by rating descending,
					// and Rank is overwritten with the index, so the friends grid's rank sort
					// follows rating order. A null list gets no entry.
					_friendsScores.Add(new ScoreData
					{
						FacebookId = Core.FacebookPlatform.localUser.authenticated ? Core.FacebookPlatform.localUser.id : string.Empty,
						Level = Core.PlayerProfile.Level,
						Name = Core.PlayerProfile.PlayerName,
						Rank = _globalRank,
						PvpRating = ConstantData.RoundPvpRating(Core.PlayerProfile.PVPRating),
					});
					_friendsScores.Sort(ComparisonByPvpRating);
					for (var i = 0; i < _friendsScores.Count; i++)
					{
						_friendsScores[i].Rank = i;
					}
				}
				if (callback != null)
				{
					callback();
				}
			});
		}

		void GetPlayerScore(bool isGlobal, System.Action callback)
		{
			Core.Client.GetRank(isGlobal, (rank) =>
			{
				if (isGlobal)
				{
					_globalRank = rank;
				}
				else
				{
					_localRank = rank;
				}
				if (callback != null)
				{
					callback();
				}
			});
		}

		#endregion

		#region ui

		void HighLightCategory()
		{
			foreach (var cat in _tabPreferences)
			{
				foreach (var act in cat.Active)
				{
					act.SetActive(cat.Category == _selectedCategory);
				}
				foreach (var deact in cat.Deactevated)
				{
					deact.SetActive(!(cat.Category == _selectedCategory));
				}
			}
		}

		/// <summary>
		/// Drag amount 0,0 moves the list back to the start of its content.
		/// </summary>
		void ResetScroll()
		{
			_scrollView.SetDragAmount(0, 0, false);
		}

		public void ActivateCategoty(GameObject go)
		{
			if (go == null)
			{
				return;
			}

			// Tab objects must be named exactly after a Category member, or Enum.Parse throws;
			// clicking the tab that is already selected does nothing.
			var category = (Category)System.Enum.Parse(typeof(Category), go.name);
			if (category == _selectedCategory)
			{
				return;
			}

			this.SetCategoty(category);
		}

		#endregion

		#region buttons

		public void CloseMe()
		{
			_lockFbClick = false;
			Ui.CloseWindow();
		}

		public void SendGift(LeaderboardItemView item)
		{
		}

		public void ScrollUp()
		{
			var pos = new Vector3(_scrollView.panel.transform.localPosition.x, 456, 0);
			SpringPanel.Begin(_scrollView.panel.cachedGameObject, pos, 8);
		}

		#endregion
	}
}
