/*
 * Shows how a league changes for one reward state: the current league and sub-league next to the
 * league one step up or down, with an arrow between them. DrawChange sets the arrow's flip, colour
 * and sprite name, and OnPressChangeTable later reads those same values back to choose a tooltip
 * text key. So DrawChange must run before the press handlers are used. The tooltip is fetched once
 * in Awake and shared by the press and release handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface {
    public class LeagueChangeElement : MonoBehaviour {
        #region Vars
        [SerializeField]
        private UIAtlasedSprite _changeDicectionArrow;
        [SerializeField]
        private UIAtlasedSprite _currentLeagueSprite;
        [SerializeField]
        private UIAtlasedSprite _currentSubleagueSprite;
        [SerializeField]
        private UIAtlasedSprite _nextLeagueSprite;
        [SerializeField]
        private UIAtlasedSprite _nextSubleagueSprite;
        [SerializeField]
        private UITable _changeTable;

        /// <summary>
        /// Set by DrawChange; OnPressChangeTable uses _league to build the number in the tooltip
        /// text.
        /// </summary>
        private LeagueRewardState _rewardState;
        private League _league;
        /// <summary>
        /// Holds only ToNext and ToPrev. DontChange never reaches the lookup because DrawChange
        /// returns early for it.
        /// </summary>
        private static readonly Dictionary<LeagueRewardState, Color> _leagueChangeColor = new Dictionary<LeagueRewardState, Color>() {
            {LeagueRewardState.ToNext, new Color32(0, 255, 0, 255)},
            {LeagueRewardState.ToPrev, new Color32(255, 0, 0, 255)},
        };
        /// <summary>
        /// A yellowish tint used for the arrow when the neighbouring league lies outside the mine's
        /// league range.
        /// </summary>
        private static readonly Color _leagueChangeDeadColor = new Color32(239, 255, 026, 255);

        private Tooltip _tooltip;
        #endregion
        #region Unity Methods
        /// <summary>
        /// Keeps a tooltip assigned in the Inspector and only falls back to the modal controller's
        /// shared tooltip.
        /// </summary>
        private void Awake() {
            if (_tooltip == null)
                _tooltip = Ui.Get<ModalController>().Tooltip;
        }
        #endregion
        #region Methods
        public void DrawChange(League league, LeagueRewardState leagueRewardState, LeagueMineSettings settings) {
            _league = league;
            _rewardState = leagueRewardState;

            // The early return leaves every sprite, the arrow and the table exactly as an earlier
            // call left them.
            if (_rewardState == LeagueRewardState.DontChange)
                return;

            var toPrev = _rewardState == LeagueRewardState.ToPrev;

            _changeDicectionArrow.flip = toPrev ? UIBasicSprite.Flip.Vertically : UIBasicSprite.Flip.Nothing;

            _currentLeagueSprite.SetSpriteName(Library.Instance.GetLeagueBackgroundSpriteName(_league));
            _currentSubleagueSprite.SetSpriteName(Library.Instance.GetSubleagueSpriteName(_league));

            // Steps one enum value along the league order. For example, a league with value 5
            // gives 4 for ToPrev and 6 for ToNext.
            var newLeague = toPrev
                ? (int)_league - 1
                : (int)_league + 1;

            // The change counts as a dead end when the neighbour falls outside [MinLeague,
            // MaxLeague]. For example, ToNext from MaxLeague gives MaxLeague + 1, so done is true
            // and the next-league sprites are hidden.
            var done = newLeague < (int)settings.MinLeague || newLeague > (int)settings.MaxLeague;

            _nextLeagueSprite.gameObject.SetActive(!done);
            _nextSubleagueSprite.gameObject.SetActive(!done);

            if (!done) {
                // The value is clamped into the settings range before it is cast back to League.
                var tmpLeage = (League)Mathf.Min(Mathf.Max(newLeague, (int)settings.MinLeague), (int)settings.MaxLeague);
                _nextLeagueSprite.SetSpriteName(Library.Instance.GetLeagueBackgroundSpriteName(tmpLeage));
                _nextSubleagueSprite.SetSpriteName(Library.Instance.GetSubleagueSpriteName(tmpLeage));
            }

            _changeDicectionArrow.color = done
                ? _leagueChangeDeadColor
                : _leagueChangeColor[_rewardState];

            // The "_deadend" suffix is what OnPressChangeTable looks for to pick the MAX or MIN
            // tooltip.
            _changeDicectionArrow.SetSpriteName("arrow_lb" + (done ? "_deadend" : string.Empty));

            // Hiding or showing the next-league sprites changes the table's contents, so it is
            // laid out again.
            _changeTable.Reposition();
        }

        /// <summary>
        /// Builds one of four keys from the arrow's state: LeagueChangeUP_tooltip,
        /// LeagueChangeMAX_tooltip, LeagueChangeDOWN_tooltip or LeagueChangeMIN_tooltip. The key is
        /// then formatted with one less than the preliminary finish bound of the stored league.
        /// </summary>
        public void OnPressChangeTable() {
            var tpName = "LeagueChange";

            var isMin = _changeDicectionArrow.GetSpriteName().Contains("deadend");

            // An arrow that is not flipped vertically was drawn for ToNext, so it points up.
            var isUpp = _changeDicectionArrow.flip != UIBasicSprite.Flip.Vertically;

            if (isUpp) {
                tpName += isMin
                    ? "MAX"
                    : "UP";
            }
            else {
                tpName += isMin
                    ? "MIN"
                    : "DOWN";
            }

            tpName += "_tooltip";
            _tooltip.Show(transform, TextManager.ParseAndFormat(tpName, ConstantData.PvpConfig.GetPreliminaryFinishBound(_league) - 1), 0);
        }

        public void OnReleaseChangeTable() {
            _tooltip.Hide();
        }
        #endregion
    }
}
