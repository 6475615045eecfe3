/*
 * Fills one leaderboard row from a MiningLeaderboardEntry: place, name, mine level, an optional
 * max flag, a slot background chosen by reward state, and alternating row shading. A null entry
 * returns before any widget changes.
 */
using PWD;
using UnityEngine;
using System.Collections.Generic;

public class RunLeaderboardItemView : MonoBehaviour
{
    [SerializeField]
    UILabel _place;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UILabel _mineLevel;
    [SerializeField]
    UIAtlasedSprite _mineLevelBack;
    [SerializeField]
    UIAtlasedSprite _background;

    [SerializeField]
    UIAtlasedSprite _maxFlagSprite;
    readonly Color _transparent = new Color(0f, 0f, 0f, 0f);

    [SerializeField]
    GameObject _myBack;

    MiningLeaderboardEntry _record;

    internal void Init(int placeInRun, int placeInRewardGroup, LeagueRewardState leagueRewardState, MiningLeaderboardEntry data, League lg, 
        bool pointTopLeague)
    {
        _record = data;

        if(_record == null)
            return;

        _place.text = placeInRun.ToString();
        // Falls back to the numeric ClientId when the entry has no name.
        _name.text = _record.Name == null ? _record.ClientId.ToString() : _record.Name;

        // Only the local player's row gets the extra back panel, bold name and blue outline.
        if(_record.ClientId == Core.Client.PlayerId)
        {
            _myBack.SetActive(true);
            _name.fontStyle = FontStyle.Bold;
            _name.effectColor = new Color(0f, 0.5f, 0.8f , 255f); 
        }
        _mineLevel.text = _record.MineLevel.ToString();
        // The red flag shows only outside the top league and at or above the league's preliminary
        // finish bound. Otherwise the sprite name is empty.
        _maxFlagSprite.SetSpriteName(!pointTopLeague && _record.MineLevel >= ConstantData.PvpConfig.GetPreliminaryFinishBound(lg) ? "max_flag_red" : string.Empty);
        // A reward state that is not among the dictionary's three keys throws
        // KeyNotFoundException.
        _mineLevelBack.SetSpriteName(_recordBackgrounds[leagueRewardState]);
        // Even positions in the reward group are transparent and odd ones white, giving 0 clear, 1
        // white, 2 clear.
        _background.color = placeInRewardGroup % 2 == 0 ? _transparent : Color.white;
    }


    private static readonly Dictionary<LeagueRewardState, string> _recordBackgrounds = new Dictionary<LeagueRewardState, string>
    {
        {LeagueRewardState.ToNext, "goldSlot"},
        {LeagueRewardState.DontChange, "silverSlot"},
        {LeagueRewardState.ToPrev, "copperSlot"}
    };
}
