/*
 * One entry in the league PvP reward list. SetData shows an unlocked reward from a
 * LeaguePvPRewardProgress, and ShowLocked switches to a locked placeholder and drops the cached
 * progress and any Claim subscribers. The texts are rebuilt only when a different progress object
 * arrives, while the completed, claim and claimed markers and Priority are refreshed on every
 * SetData call. Pressing claim raises Claim with this view.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class LeaguePvpRewardItemView : MonoBehaviour
    {
        [SerializeField]
        private UILabel _name;
        [SerializeField]
        private UILabel _description;
        [SerializeField]
        private GameObject _current;
        [SerializeField]
        private UILabel _countLabel;
        [SerializeField]
        private GameObject _premiumIcon;
        [SerializeField]
        private GameObject _enchant1Icon;
        [SerializeField]
        private GameObject _enchant2Icon;
        [SerializeField]
        private UIAtlasedSprite _shardIcon;
        [SerializeField]
        private RuneItemView _runeView;

        [SerializeField]
        private GameObject _starsContainer;
        [SerializeField]
        private GameObject[] _stars;

        [SerializeField]
        private GameObject _claimBtn;
        [SerializeField]
        private GameObject _claimed;

        /* Locking */
        [SerializeField]
        private GameObject _activeGo;
        [SerializeField]
        private GameObject _lockedGo;

        private PvPRewardSettings _pvpRewardSettings;
        /// <summary>
        /// Caches the last progress shown; SetData compares against it to skip rebuilding the
        /// texts.
        /// </summary>
        private LeaguePvPRewardProgress _progress;

        public LeaguePvPRewardProgress Progress {
            get {
                return _progress;
            }
        }

        public event Action<LeaguePvpRewardItemView> Claim;
        
        /// <summary>
        /// Set to the league's integer value by SetData, for example to order items by league.
        /// </summary>
        public int Priority { get; private set; }

        public bool IsLocked {
            get; 
            private set;
        }

        public void SetCurrentLeague(League league) {
            _description.text = TextManager.ParseAndFormat("league_pvpmission_description", league);
        }

        /// <summary>
        /// A maxRank above zero switches the description to the rank text. A later call with the
        /// same progress but another maxRank leaves the texts as they are.
        /// </summary>
        public void SetData(LeaguePvPRewardProgress progress, int maxRank = -1)
        {
            IsLocked = false;
            if (_activeGo != null) {
                _activeGo.SetActive(true);
            }
            if (_lockedGo != null) {
                _lockedGo.SetActive(false);
            }
            if (_progress != progress) 
            {
                _progress = progress;
                _pvpRewardSettings = progress.Settings;

                _premiumIcon.SetActive(true);
                _countLabel.text = _pvpRewardSettings.RewardCount.ToString();

                if (maxRank <= 0) {
                    _description.text = TextManager.ParseAndFormat("league_pvpmission_description", progress.League);
                }
                else {
                    var leagueName = TextManager.LocalizeLeagueTitle(_progress.League);
                    var promotionsCount = ConstantData.PvpConfig.PlayersToPromoteCount;
                    // The number gets a suffix only when more than one player is promoted. For
                    // example, a count of 3 gives "-3rd" and a count of 1 gives an empty string.
                    var numberSuffix = promotionsCount > 1 ? $"-{promotionsCount}{GetOrdinalSuffix(promotionsCount)}" : string.Empty;

                    _description.text = TextManager.ParseAndFormat("league_pvpmission_rank", leagueName, numberSuffix);
                }
                // The title key is built from the league's integer value.
                _name.text = TextManager.ParseAndFormat($"league_mission_title_{(int)_progress.League}");
                _enchant1Icon.SetActive(false);
                _enchant2Icon.SetActive(false);
                _shardIcon.gameObject.SetActive(false);
                _runeView.gameObject.SetActive(false);
                _starsContainer.SetActive(false);
            }

            if (_current != null) {
                _current.SetActive(progress.Completed);
            }
            if (_claimBtn != null) {
                // The claim button shows only while the reward is completed and not yet claimed;
                // the claimed marker shows once it is both.
                _claimBtn.SetActive(progress.Completed && !progress.Claimed);
            }
            if (_claimed != null) {
                _claimed.SetActive(progress.Completed && progress.Claimed);
            }

            Priority = (int) progress.League;
        }
        
        /// <summary>
        /// Sets Claim to null, which removes every subscriber. It also clears _progress, so the
        /// next SetData rebuilds all texts.
        /// </summary>
        public void ShowLocked(){
            IsLocked = true;

            Claim = null;
            _pvpRewardSettings = null;
            _progress = null;
            
            if (_activeGo != null) {
                _activeGo.SetActive(false);
            }
            if (_lockedGo != null) {
                _lockedGo.SetActive(true);
            }
            
            _name.text = TextManager.ParseAndFormat("locked_league_pvp_reward_title");
            _description.text = TextManager.ParseAndFormat("locked_league_pvp_reward_description");
        }

        public void OnClaim()
        {
            if (Claim != null) {
                Claim(this);
            }
        }

        /// <summary>
        /// Numbers ending in 11, 12 or 13 take "th"; otherwise the last digit decides. For example,
        /// 12 gives "th", 22 gives "nd" and 101 gives "st".
        /// </summary>
        private static string GetOrdinalSuffix(int number)
        {
            var lastTwo = number % 100;
            if (lastTwo >= 11 && lastTwo <= 13) {
                return "th";
            }
            switch (number % 10) {
                case 1: return "st";
                case 2: return "nd";
                case 3: return "rd";
                default: return "th";
            }
        }
    }
}
