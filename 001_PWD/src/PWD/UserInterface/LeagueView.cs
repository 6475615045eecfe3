/*
 * Draws a compact league badge: a level label, the league's background, centre and sub-league
 * sprites, and a small coloured backing picked by reward state. The defaults give a placeholder
 * badge with "..." as the level text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface {
    public class LeagueView : MonoBehaviour {
        #region Vars
        [Header("Labels")]
        [SerializeField]
        private UILabel _lvlLabel;
        [SerializeField]
        private UILabel _gratzLabel;

        [SpaceAttribute(10), Header("Sprites")]
        [SerializeField]
        private UIAtlasedSprite _commonBackground;
        [SerializeField]
        private UIAtlasedSprite _lvlBackground;
        [SerializeField]
        private UIAtlasedSprite _commonGlow;
        [SerializeField]
        private UIAtlasedSprite _centerIcon;
        [SerializeField]
        private UIAtlasedSprite _subleagueIcon;

        /// <summary>
        /// Has an entry for each of the three reward states, so the lookup in SetUpGraphics finds a
        /// name for any state passed in.
        /// </summary>
        private static Dictionary<LeagueRewardState, string> _smallBgNames = new Dictionary<LeagueRewardState, string>() {
            {LeagueRewardState.DontChange, "mapicon_blue_s"},
            {LeagueRewardState.ToNext, "mapicon_green_s"},
            {LeagueRewardState.ToPrev, "mapicon_red_s"}
        };

        #endregion

        #region Methods
        /// <summary>
        /// The league sprites come from Library by league, while the backing under the level label
        /// depends only on the state. For example, ToPrev uses "mapicon_red_s".
        /// </summary>
        public void SetUpGraphics(string level = "...", League league = League.None, LeagueRewardState state = LeagueRewardState.DontChange) {
            _lvlLabel.text = level;
            _commonBackground.SetSpriteName(Library.Instance.GetLeagueBackgroundSpriteName(league));
            _centerIcon.SetSpriteName(Library.Instance.GetLeagueSpriteName(league));
            _subleagueIcon.SetSpriteName(Library.Instance.GetSubleagueSpriteName(league));

            _lvlBackground.SetSpriteName(_smallBgNames[state]);
        }        
        #endregion
    }
}
