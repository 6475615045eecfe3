/*
 * Shows one league as a list item: its localized title, league, sub-league and background sprites,
 * and a row of small mine icons for the league-mine map points whose league range includes this
 * league. Clicks report the stored league through the OnItemClick delegate.
 */
using System;
using System.Linq;
using PWD.Utils;
using UnityEngine;

namespace PWD.UserInterface {
    public class LeagueInfoItem : MonoBehaviour {
        [SerializeField]
        private UILabel _leagueName;
        [SerializeField]
        private UIAtlasedSprite _leagueSprite;
        [SerializeField]
        private UIAtlasedSprite _subleagueSprite;
        [SerializeField]
        private UIAtlasedSprite _leagueBackgroundSprite;
        [SerializeField]
        private UIAtlasedSprite _mineItem;
        [SerializeField]
        private UITable _minesTable;

        private League _league;
        
        /// <summary>
        /// Receives the league stored by SetItemInfo; OnClick calls it only when something is
        /// assigned.
        /// </summary>
        public Action<League> OnItemClick;
        
        public League League {
            get {
                return _league;
            }
        }

        public void OnClick() {
            if (OnItemClick != null) {
                OnItemClick(_league);
            }
        }

        public void SetItemInfo(League league) {
            _league = league;

            if (_leagueName != null) {
                _leagueName.text = TextManager.LocalizeLeagueTitle(league);
            }

            // When the league's underlying value is zero, the sprites are drawn for Stone3. The
            // title label still uses the league that was passed in.
            var leagueToDraw = league == 0 ? League.Stone3 : league;
            if (_leagueSprite != null) {
                _leagueSprite.SetSpriteName(Library.Instance.GetLeagueSpriteName(leagueToDraw));
            }
            if (_subleagueSprite != null) {
                _subleagueSprite.SetSpriteName(Library.Instance.GetSubleagueSpriteName(leagueToDraw));
            }
            if (_leagueBackgroundSprite != null) {
                _leagueBackgroundSprite.SetSpriteName(Library.Instance.GetLeagueBackgroundSpriteName(leagueToDraw));
            }
            
            UpdateMinesTable();
        }

        private void UpdateMinesTable() {
            _minesTable.transform.RemoveAllChildren();
            var points = Core.WorldMapInfo.Points;
            // Each point name is cut at its first '/' and the part before it looks up a
            // two-element range, where element 0 is the lowest and element 1 the highest league,
            // both inclusive. For example, a point named "a/b" is shown when the stored league
            // lies within the range stored under "a".
            var pointsToAdd = points.Where(p => p.Type == MapPointType.LeagueMine
                                                && _league >= ConstantData.LeaguesRangeForPoint[p.Name.Split('/')[0]][0]
                                                            && _league <= ConstantData.LeaguesRangeForPoint[p.Name.Split('/')[0]][1]).ToList();
            foreach (var point in pointsToAdd) {
                var item = NGUITools.AddChild(_minesTable.gameObject, _mineItem.gameObject);
                var itemSprite = item.GetComponent<UIAtlasedSprite>();
                item.SetActive(true);
                item.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                // Prime mines use "mine_silver", and Essence mines use "mine_" plus the
                // lower-cased essence name, so HeroGold gives "mine_herogold". Any other resource
                // type keeps the template's sprite.
                if (point.MineResource.Type == ResourceTypes.Prime) {
                    itemSprite.SetSpriteName("mine_silver");
                }
                else if (point.MineResource.Type == ResourceTypes.Essence) {
                    var essenceName = point.MineResource.EssenceType.ToString().ToLower();
                    itemSprite.SetSpriteName(string.Format("mine_{0}", essenceName));
                }
            }
            _minesTable.Reposition();
        }
    }
}
