/*
 * Fills the name and level labels of the opponent panel on the preview. Profile updates write the
 * name and level directly. Session progress picks one of three sources: a mining group's owner, a
 * league title with the point's battle difficulty, or a mode header with the difficulty for other
 * sessions.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    [Serializable]
    public class PVPOpponentInfo : MonoBehaviour
    {
        [SerializeField]
        private Transform _allinfo;

        [SerializeField]
        private UILabel _playerName;
        [SerializeField]
        private UILabel _playerLvl;

        private void Start()
        {

        }

        /// <summary>
        /// Overwrites both labels from a profile update.
        /// </summary>
        public void UpdateOpponentInfo(PlayerInfoUpdate upd)
        {
            _playerName.text = upd.Name;
            _playerLvl.text = upd.Level.ToString();
        }

        //обновляем имя и лвл
        public void UpdateInfo(SessionProgress sp)
        {
            //пвп рейд
            if (sp != null && sp.MiningGroup != null)
            {
                // PvP raid: the owner name and level come from the group state.
                MiningGroupState state = sp.MiningGroup.State;
                // Empty names and negative levels are skipped, leaving the previous text in place.
                if (_playerName != null && !String.IsNullOrEmpty(state.OwnerName))
                {
                    _playerName.text = state.OwnerName;
                }

                if (_playerLvl != null && state.OwnerLevel >= 0)
                {
                    _playerLvl.text = Convert.ToString(state.OwnerLevel);
                }
            }
            //лиговой рейд
            else if (sp != null && sp.MiningLeagueGroup != null)
            {
                // League raid: the name label shows the localized league title and the level label
                // shows the map point's battle difficulty.
                _playerName.text = TextManager.LocalizeLeagueTitle(sp.MiningLeagueGroup.League);
                _playerLvl.text = Core.SessionManager.MapPointState.BattleDifficulty.ToString();
            }
            else
            {
                // Modes not listed in the switch leave an empty header.
                string pointNameIdPart = string.Empty;
                switch (sp.Mode)
                {
                    case SessionMode.Raid:
                        // The header text, a space and the difficulty text. The key uses the
                        // lowercased enum name, so a value named Hard gives difficulty_mode_hard.
                        pointNameIdPart =
                            TextManager.ParseAndFormat("popup_header_raid") + " " +
                            TextManager.ParseAndFormat("difficulty_mode_" + sp.DifficultyMode.ToString().ToLower());
                        break;
                    case SessionMode.Endless:
                        pointNameIdPart =
                            TextManager.ParseAndFormat("popup_header_endless") + " " +
                            TextManager.ParseAndFormat("difficulty_mode_" + sp.DifficultyMode.ToString().ToLower());
                        break;
                    case SessionMode.Replayable:
                        pointNameIdPart =
                            TextManager.ParseAndFormat("popup_header_replayable") + " " +
                            TextManager.ParseAndFormat("difficulty_mode_" + sp.DifficultyMode.ToString().ToLower());
                        break;
                    case SessionMode.Regular:
                        // Story sessions show the header alone, without a difficulty.
                        pointNameIdPart = TextManager.ParseAndFormat("popup_header_story");
                        break;
                }

                _playerName.text = pointNameIdPart;
                // The level label shows the battle difficulty in every case without a group.
                _playerLvl.text = Core.SessionManager.MapPointState.BattleDifficulty.ToString();
            }
        }
    }
}
