/*
 * Draws one reward group of a league leaderboard. The group has a chest and an ornament background
 * chosen by reward state, an optional league-change element, and one row per participant cloned
 * from a hidden template row. Init receives the group's starting place from the window, so places
 * carry on across the groups above it. The layout runs immediately and once more a frame later.
 */
using System.Collections.Generic;
using System.Collections;
using PWD.Utils;
using UnityEngine;

namespace PWD.UserInterface {
    public class LeagueGroupLeaderboardItemView : MonoBehaviour {
        /// <summary>
        /// This is a template row; Start deactivates it, and Init clones it once for each
        /// participant.
        /// </summary>
        [SerializeField]
        private RunLeaderboardItemView _runItemViewBase;
        [SerializeField]
        private UITable _playersTable;
        [SerializeField]
        private UIAtlasedSprite _leagueChangeBackgroundSprite;
        [SerializeField]
        private UIAtlasedSprite _prize;
        [SerializeField]
        private UITable _playersAndRewardsTable;
        [SerializeField]
        private LeagueChangeElement leagueChange;
        
        private LeagueRewardState _rewardState;
        private League _league;

        /// <summary>
        /// Covers all three reward states, so the lookups in Init find a key for each of them.
        /// </summary>
        private static readonly Dictionary<LeagueRewardState, string> _prizeSpriteNames = new Dictionary<LeagueRewardState, string>() {
            {LeagueRewardState.ToNext, "chest_green" },
            {LeagueRewardState.DontChange, "chest_blue" },
            {LeagueRewardState.ToPrev, "chest_red" }
        };
        private static readonly Dictionary<LeagueRewardState, string> _backgroundSpriteNames = new Dictionary<LeagueRewardState, string>() {
            {LeagueRewardState.ToNext, "OrnamentGold" },
            {LeagueRewardState.DontChange, "OrnamentSilver" },
            {LeagueRewardState.ToPrev, "OrnamentCopper" }
        };

        private void Awake() {
            // Falls back to a UITable on this same GameObject when none is assigned.
            if (_playersAndRewardsTable == null) {
                this._playersAndRewardsTable = GetComponent<UITable>();
            }
        }

        private void Start() {
            _runItemViewBase.gameObject.SetActive(false);
        }

        /// <summary>
        /// participants must not be null. startPlace is the 1-based place of the first entry in
        /// this group.
        /// </summary>
        internal void Init(League league, LeagueRewardState leagueRewardState, List<MiningLeaderboardEntry> participants, int startPlace, LeagueMineSettings settings) {
            _league = league;
            _rewardState = leagueRewardState;

            if (leagueChange != null)
                leagueChange.DrawChange(_league, leagueRewardState, settings);

            _prize.SetSpriteName(_prizeSpriteNames[_rewardState]);
            _leagueChangeBackgroundSprite.SetSpriteName(_backgroundSpriteNames[_rewardState]);

            _playersTable.transform.RemoveAllChildren();

            // Rows get consecutive places. For example, startPlace 4 with three participants gives
            // places 4, 5 and 6, with indices 0, 1 and 2 inside the group.
            for (var i = 0; i < participants.Count; i++) {
                var participant = participants[i];
                var item = NGUITools.AddChild(_playersTable.gameObject, _runItemViewBase.gameObject);
                var itemView = item.GetComponent<RunLeaderboardItemView>();
                item.SetActive(true);
                // This is true when the league is at or above the mine's MaxLeague, and it is
                // passed on to each row.
                var isOnMaxLeague = league >= settings.MaxLeague;
                itemView.Init(i + startPlace, i, leagueRewardState, participant, _league, isOnMaxLeague);
            }

            _playersTable.Reposition();
            _playersAndRewardsTable.Reposition();
            StartCoroutine(DelayReposition());
        }

        /// <summary>
        /// Waiting one frame lets the cloned rows finish sizing before the tables are laid out
        /// again.
        /// </summary>
        IEnumerator DelayReposition() {
            yield return null;
            _playersTable.Reposition();
            _playersAndRewardsTable.Reposition();
        }
    }
}
