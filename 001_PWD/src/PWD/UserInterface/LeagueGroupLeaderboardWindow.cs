/*
 * A window that shows a league mine leaderboard split into promotion, stay and demotion groups.
 * Show fills it from the context: entries are grouped by
 * MiningLeaderboardEntry.CalculateRewardState, and one LeagueGroupLeaderboardItemView is cloned
 * per non-empty group, in a fixed order, with places running on between groups. Pressing the chest
 * runs a small timing state machine on global coroutines that share _chestClickCounter and
 * _pressPos. A short tap opens LeagueDetailsPopup, and a held press shows a tooltip until release.
 */
using System.Collections;
using System.Collections.Generic;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;
namespace PWD.UserInterface {
    public class LeagueGroupLeaderboardWindow : Window<LeagueGroupLeaderboardWindowContext> {
        [SerializeField]
        private UIAtlasedSprite _leagueSprite;
        [SerializeField]
        private UILabel _title;
        [SerializeField]
        private LeagueGroupLeaderboardItemView _groupItemViewBase;
        [SerializeField]
        private UITable _infoTable;
        [SerializeField]
        private UITable _groupsTable;
        [SerializeField]
        private GameObject _emptyLabel;
        [SerializeField]
        private GameObject _loading;
        [SerializeField]
        private LocationView _locationView;

        private LeagueGroupLeaderboardWindowContext _context;

		[Header("Rewards info")]

        #region Unities
        private CardTypeItemView[] _unlocksCardSlots;
        [SerializeField]
        private UIAtlasedSprite _chestSprite;
        [SerializeField]
        private LeagueChangeElement topLeagueChange;
        [SerializeField]
        private LeagueChangeElement bottomLeagueChange;

        /// <summary>
        /// Counts releases. OnReleaseChest increases it, and ResetChestClicks sets it back to zero
        /// 0.2 seconds after each release.
        /// </summary>
        private int _chestClickCounter;
        /// <summary>
        /// The pointer position at press; ChestClicksHandler compares against it to tell a drag
        /// from a tap.
        /// </summary>
        private Vector2 _pressPos;

        private Tooltip _tooltip;
        #endregion
        #region Unity methods

        private void Awake() {
            if (_tooltip == null)
                _tooltip = Ui.Get<ModalController>().Tooltip;
        }

        private void Start() {
            _groupItemViewBase.gameObject.SetActive(false);
		}
        #endregion
        public override void Show(LeagueGroupLeaderboardWindowContext context) {
            _context = context;
            Ui.ResetTouches();
            Enable();
            // FillLeaderboardGroups hides the loading indicator again, because the data is already
            // in the context.
            _loading.SetActive(true);
            FillLeaderboard();
            StartCoroutine(DelayReposition());
        }

        /// <summary>
        /// Clearing the rows and the context means a later Show rebuilds everything from its new
        /// context.
        /// </summary>
        public override void Hide(bool overlap) {
            _groupsTable.transform.RemoveAllChildren();
            Disable();
            ClearScores();
        }

        private void ClearScores() {
            _context = null;
        }

        private void FillLeaderboard() {
            // Fill only when the window is enabled and has a context.
            if (!Enabled || _context == null) {
                return;
            }

            var league = _context.League;

            if (_title != null) {
                _title.text = TextManager.LocalizeLeagueTitle(league);
            }
            if (_leagueSprite != null) {
                _leagueSprite.SetSpriteName(Library.Instance.GetLeagueSpriteName(league));
            }
            _groupsTable.transform.RemoveAllChildren();

            FillLeaderboardGroups();
            _groupsTable.Reposition();
        }

        private void FillLeaderboardGroups() {
            _loading.SetActive(false);
            if (_emptyLabel != null) {
                // The empty label shows when the leaderboard is null or has no entries. A null
                // list stops here, and an empty list simply creates no groups.
                _emptyLabel.SetActive(_context.Leaderboard == null || _context.Leaderboard.Count == 0);
            }
            if (_context.Leaderboard == null) {
                return;
            }

            var groups = new Dictionary<LeagueRewardState, List<MiningLeaderboardEntry>>();
            foreach (var entry in _context.Leaderboard) {
                var group = MiningLeaderboardEntry.CalculateRewardState(entry, _context.Leaderboard, _context.Config, false);
                if (!groups.ContainsKey(group)) groups[group] = new List<MiningLeaderboardEntry>();
                groups[group].Add(entry);
            }

            // This fixed order sets the order of the groups on screen and the places they get. For
            // example, 3 ToNext, 5 DontChange and 2 ToPrev entries start at places 1, 4 and 9. A
            // state with no entries is skipped and uses up no places.
            var order = new[] { LeagueRewardState.ToNext, LeagueRewardState.DontChange, LeagueRewardState.ToPrev };

            var curPlace = 1;

            var pointSettings = _context.Config.MapPointSettings[_context.PointName];

            foreach (var groupType in order) {
                if (groups.ContainsKey(groupType)) {
                    FillGroup(groupType, groups[groupType], curPlace, pointSettings);
                    curPlace += groups[groupType].Count;
                }
            }

            // Both change elements are always drawn, whether or not those groups have entries.
            topLeagueChange.DrawChange(_context.League, LeagueRewardState.ToNext, pointSettings);
            bottomLeagueChange.DrawChange(_context.League, LeagueRewardState.ToPrev, pointSettings);
        }

        private void FillGroup(LeagueRewardState leagueRewardState, List<MiningLeaderboardEntry> participants, int startPlace, LeagueMineSettings pointSettings) {
            var groupGo = NGUITools.AddChild(_groupsTable.gameObject, _groupItemViewBase.gameObject);
            var groupView = groupGo.GetComponent<LeagueGroupLeaderboardItemView>();
            groupGo.SetActive(true);

            groupView.Init(_context.League, leagueRewardState, participants, startPlace, pointSettings);
        }

        IEnumerator DelayReposition() {
            yield return null;
            _groupsTable.Reposition();
            _infoTable.Reposition();
        }
        /// <summary>
        /// The context's close callback, when there is one, runs before the window closes.
        /// </summary>
        public void CloseMe() {
            if (Context != null && Context.OnCloseAction != null) {
                Context.OnCloseAction();
            }
            Ui.CloseWindow();
        }

        #region Chest handlers
        /// <summary>
        /// Only the first press in a sequence, while the counter is still zero, starts the handler.
        /// </summary>
        public void OnPressChest() {
            _pressPos = UICamera.lastEventPosition;
            if (_chestClickCounter == 0)
                Core.StartGlobalCoroutine(ChestClicksHandler());
        }
        /// <summary>
        /// Each release schedules its own reset 0.2 seconds later.
        /// </summary>
        public void OnReleaseChest() {
            _chestClickCounter++;
            if (_chestClickCounter != 0)
                Core.StartGlobalCoroutine(ResetChestClicks());
        }

        /// <summary>
        /// After 0.2 seconds the press is dropped if the pointer has moved 40 or more units. If
        /// nothing has been released by then, it waits until 0.5 seconds in total; if still nothing
        /// is released, it shows the long-press tooltip, keyed by the chest sprite name, until a
        /// release. If exactly one release came within the first 0.2 seconds, it opens the league
        /// details popup. Two or more releases do nothing.
        /// </summary>
        public IEnumerator ChestClicksHandler() {
            var firstDuration = 0.2f;
            yield return new WaitForSeconds(firstDuration);

            if ((UICamera.lastEventPosition - _pressPos).magnitude >= 40f)
                yield break;


            if (_chestClickCounter == 0) {
                yield return new WaitForSeconds(0.5f - firstDuration);

                if (_chestClickCounter == 0) {
                    _tooltip.Show(_chestSprite.transform, TextManager.ParseAndFormat(string.Format("{0}_longpress_tooltip", _chestSprite.GetSpriteName()), 0), 0);

                    yield return new WaitUntil(() => _chestClickCounter != 0);

                    _tooltip.Hide();
                }
            }
            else if (_chestClickCounter == 1) {
                var context = new LeagueDetailsPopupContext(Context.League, null);
                Ui.ShowWindow(context);
            }
        }

        private IEnumerator ResetChestClicks() {
            yield return new WaitForSeconds(0.2f);
            _chestClickCounter = 0;
        }
        #endregion

        #region Debug        
        private void TestCreateFakeLeaderboard() {
            _context.Leaderboard = new List<MiningLeaderboardEntry>();
            for (uint i = 0; i < 12; i++) {
                var leaderboardEntry = new MiningLeaderboardEntry {
                    ClientId = i,
                    MineLevel = (int)i * 10,
                    Name = string.Format("Player Name {0}", i),
                    RecordTime = System.DateTime.Now
                };
                _context.Leaderboard.Add(leaderboardEntry);
            }
        }
        #endregion
    }
}
