/*
 * Fills one list item for a map point that holds a mine. SetItemInfo looks up the point's league
 * mine state, point info and zone info by the point's name, works out a display state and switches
 * which child objects are shown. TouchTimer is called from outside to refresh the countdown, and
 * it moves the item between the in-run and waiting states as the run end passes. GoToMine and
 * GoToZone send the world map controller to the point or zone and then close the window.
 * SetItemInfo must run first, because every other member reads the fields it fills.
 */
using PWD;
using UnityEngine;
using JetBrains.Annotations;

namespace BELVANEX.UserInterface
{
    public class MineInfoItem : MonoBehaviour
    {
        /// <summary>
        /// UnlockedAndNotInRun and WaitingServerInfo share one layout in SetItemState, and None
        /// falls to the default branch, which uses the locked, level-too-low layout.
        /// </summary>
        public enum MineInfoItemState
        {
            None,
            UnlockedAndInRun,
            UnlockedAndNotInRun,
            LockedAndNotEnoughLevel,
            LockedAndEnoughLevel,
            WaitingServerInfo
        }

        [Header("UILabel")]
        [SerializeField]
        private UILabel _mineName;

        [SerializeField]
        private UILabel _leagueName;

        [SerializeField]
        private UILabel _mineLvl;

        [SerializeField]
        private UILabel _timeText;

        [SerializeField]
        private UILabel _requiredLevel;

        [SerializeField]
        private UILabel _mineDisabledText;

        [SerializeField]
        private UILabel _mineRevealText;

        [Space(10f)]
        [Header("UIAtlasedSprite")]
        [SerializeField]
        private UIAtlasedSprite _mineSprite;

        [SerializeField]
        private UIAtlasedSprite _subleagueSprite;

        [SerializeField]
        private UIAtlasedSprite _leagueBackgroundSprite;

        [Space(10f)]
        [Header("Buttons")]
        [SerializeField]
        private GameObject _gotoMineBtn;

	    /// <summary>
	    /// This is the state that was last applied. TouchTimer compares it with a freshly computed
	    /// state, so the layout is rebuilt only when the state changes.
	    /// </summary>
	    private MineInfoItemState _itemState;

        /// <summary>
        /// Can be null. CalcItemState treats null as not in run, and TouchTimer does nothing while
        /// it is null.
        /// </summary>
        private LeagueMinePointState _mineState;

        private MapPointInfo _mineInfo;

	    private MapZoneInfo _zoneInfo;

	    /// <summary>
	    /// When there is no mine state, this name is used to look up the point's default league.
	    /// </summary>
	    private string _pointName;

        /// <summary>
        /// These four properties return the parent of a known label or sprite, so SetActive on them
        /// shows or hides that whole panel. This depends on each label or sprite sitting directly
        /// under its panel in the hierarchy.
        /// </summary>
        private GameObject _timeRibbon
        {
            get { return _timeText.transform.parent.gameObject; }
        }

        private GameObject _itemDescription
        {
            get { return _leagueBackgroundSprite.transform.parent.gameObject; }
        }

        private GameObject _itemDisabled
        {
            get { return _requiredLevel.transform.parent.gameObject; }
        }

        private GameObject _itemUnknown
        {
            get { return _mineRevealText.transform.parent.gameObject; }
        }
        
        public void OnClick()
        {
        }

        public void SetItemInfo(string name)
        {
            // The name is expected in the form zone/point, and the zone is the part before the
            // first slash. For example, "north/mine3" gives "north". A name with no slash uses the
            // whole name as the zone.
            var zoneName = name.Split('/')[0];
            _pointName = name;
            _mineState = Core.PlayerProfile.PvpManager.MineStates[name];
            _mineInfo = Core.WorldMapInfo.GetPoint(name);
            _zoneInfo = Core.WorldMapInfo.GetZone(zoneName);
            // The state is applied before the name and sprite are set. The name and sprite are
            // filled for every state, including the locked ones.
            SetItemState(CalcItemState());
            string nameToken = "art_level_name_" + Core.PlayerProfile.GetPrefabNameForPoint(name);
            _mineName.text = TextManager.ParseAndFormat(nameToken);
            // A Prime mine uses the silver sprite. An Essence mine builds the sprite name from its
            // essence type in lower case, so a type named Fire gives "mine_fire". Any other
            // resource type leaves the sprite as it was.
            if (_mineInfo.MineResource.Type == ResourceTypes.Prime)
            {
                _mineSprite.SetSpriteName("mine_silver");
                return;
            }
            if (_mineInfo.MineResource.Type == ResourceTypes.Essence)
            {
                var spriteName = _mineInfo.MineResource.EssenceType.ToString().ToLower();
                _mineSprite.SetSpriteName($"mine_{spriteName}");
            }
        }

        public void TouchTimer()
        {
            // Items that are hidden or have no mine state get no timer updates.
            if (!gameObject.activeSelf || _mineState == null)
            {
                return;
            }
            // Only the two time-driven states can change as time passes. The other layouts stay as
            // they are until SetItemInfo runs again.
            if (_itemState != MineInfoItemState.WaitingServerInfo && _itemState != MineInfoItemState.UnlockedAndInRun)
            {
                return;
            }
            MineInfoItemState newSate = MineInfoItemState.None;
            if (_itemState == MineInfoItemState.WaitingServerInfo)
            {
                // While waiting, the state is recomputed from the profile, so fresh server data
                // moves the item out of waiting.
                newSate = CalcItemState();
            }
            else
            {
                var time  = _mineState.Group.RunEndTime - Core.PlayerProfile.CurrentTime;
                _timeText.text = TextManager.LocalizeDateTime(time);
                // A run that is still marked InRun but whose end time has passed shows as waiting.
                // For example, an end at 12:00:00 and a current time of 12:00:05 give -5 seconds.
                // Otherwise the state is recomputed, which catches a mine leaving its run.
                newSate = _mineState.MineState == LeagueMineState.InRun &&  time.TotalSeconds < 0 ?
                    MineInfoItemState.WaitingServerInfo  : CalcItemState();
            }
            if (_itemState != newSate)
            {
                SetItemState(newSate);
            }
        }

	    private MineInfoItemState CalcItemState()
	    {
		    // Both locked checks run before the mine state is looked at, so a locked zone never
		    // shows run details. For example, with an unlock level of 10, player level 8 gives
		    // LockedAndNotEnoughLevel and level 10 gives LockedAndEnoughLevel.
		    if (!Core.PlayerProfile.IsZoneUnlocked(_zoneInfo.Name) && ConstantData.GetLevelByExp(Core.PlayerProfile.Resources.Exp) < _zoneInfo.UnlockLevel)
		    {
			    return MineInfoItemState.LockedAndNotEnoughLevel;
	    	}
		    if (!Core.PlayerProfile.IsZoneUnlocked(_zoneInfo.Name) && ConstantData.GetLevelByExp(Core.PlayerProfile.Resources.Exp) >= _zoneInfo.UnlockLevel)
		    {
			    return MineInfoItemState.LockedAndEnoughLevel;
		    }
			if (_mineState == null || _mineState.MineState == LeagueMineState.NotInRun || _mineState.MineState == LeagueMineState.New)
		    {
				return MineInfoItemState.UnlockedAndNotInRun;
		    }
		    if (_mineState.MineState == LeagueMineState.InRun)
		    {
			    // This is the same expiry test TouchTimer uses: a negative remaining time means
			    // the result is waiting on the server.
			    return (_mineState.Group.RunEndTime - Core.PlayerProfile.CurrentTime).TotalSeconds < 0 ? MineInfoItemState.WaitingServerInfo : MineInfoItemState.UnlockedAndInRun;
		    }
		    // Any other mine state gets the default layout in SetItemState.
		    return MineInfoItemState.None;
	    }

        private void SetItemState(MineInfoItemState newState)
	    {
		    _itemState = newState;
		    switch (_itemState)
		    {
			    case MineInfoItemState.UnlockedAndInRun:
				    SetUpWhenUnlockedAndInRun();
				    break;

			    case MineInfoItemState.UnlockedAndNotInRun:
            case MineInfoItemState.WaitingServerInfo:
				    SetUpWhenUnlockedAndNotInRun();
				    break;

			    case MineInfoItemState.LockedAndEnoughLevel:
				    SetUpWhenLockedAndEnoughLevel();
				    break;

			    default:
				    SetUpWhenLockedAndNotEnoughLevel();
				    break;
		    }
	    }

        private void SetUpWhenUnlockedAndInRun()
        {
	        _itemUnknown.SetActive(false);
	        _itemDisabled.SetActive(false);
		    _mineSprite.gameObject.SetActive(true);
		    _mineName.gameObject.SetActive(true);
		    _itemDescription.SetActive(true);
		    _gotoMineBtn.SetActive(true);
		    _timeRibbon.SetActive(true);

		    // Reached only from the InRun state, which CalcItemState returns only when the mine
		    // state is not null, so Group can be read here.
		    var league = _mineState.Group.League;
		    var mineLvl = _mineState.BattleDifficulty;
		    _leagueBackgroundSprite.SetSpriteName(Library.Instance.GetLeagueBackgroundSpriteName(league));
		    _subleagueSprite.SetSpriteName(Library.Instance.GetSubleagueSpriteName(league));

		    var time = _mineState.Group.RunEndTime - Core.PlayerProfile.CurrentTime;
		    _timeText.text = TextManager.LocalizeDateTime(time);
			_mineLvl.text = mineLvl.ToString();
		    _leagueName.text = TextManager.LocalizeLeagueTitle(league);
	    }

        private void SetUpWhenUnlockedAndNotInRun()
        {
	        _itemUnknown.SetActive(false);
		    _itemDisabled.SetActive(false);
		    _mineSprite.gameObject.SetActive(true);
		    _mineName.gameObject.SetActive(true);
            _itemDescription.SetActive(true);
		    // While waiting, the layout matches the not-in-run one, but the go-to button stays
		    // hidden.
		    _gotoMineBtn.SetActive(_itemState != MineInfoItemState.WaitingServerInfo);
		    _timeRibbon.SetActive(true);

            // The league comes from the mine's record when there is one. Otherwise it is the
            // configured default league for the point.
            var league = _mineState != null && _mineState.Record != null ? _mineState.Record.League : ConstantData.PvpConfig.GetDefaultLeagueForPoint(_mineState != null ? _mineState.PointName : _pointName);
            string mineLevel = string.Empty;
            if (_mineState != null && _mineState.Record != null && _mineState.Record.SavedLeaderboard != null)
            {
                // Finds the player's own entry in the saved leaderboard by client id. If the entry
                // is missing, the level label stays empty.
                var rivalEntry = _mineState.Record.SavedLeaderboard.Find((e) => e.ClientId == Core.Client.PlayerId);
                mineLevel = rivalEntry != null ? rivalEntry.MineLevel.ToString() : string.Empty;
            }
		    _leagueBackgroundSprite.SetSpriteName(Library.Instance.GetLeagueBackgroundSpriteName(league));
		    _subleagueSprite.SetSpriteName(Library.Instance.GetSubleagueSpriteName(league));
		    _mineLvl.text = mineLevel;
		    _leagueName.text = TextManager.LocalizeLeagueTitle(league);
			_timeText.color = new Color(255f, 255f, 255f, 255f);
			
			if (_itemState == MineInfoItemState.WaitingServerInfo)
			{
				_timeText.text = TextManager.ParseAndFormat("waiting");
			}
			else
			{
				_timeText.text = TextManager.ParseAndFormat("take_reward");
			}
	    }

        private void SetUpWhenLockedAndNotEnoughLevel()
        {
			_itemUnknown.SetActive(false);
			_itemDisabled.SetActive(true);
		    _mineSprite.gameObject.SetActive(true);
		    _mineName.gameObject.SetActive(false);
		    _itemDescription.SetActive(false);
		    _gotoMineBtn.SetActive(false);
		    _timeRibbon.SetActive(false);
		    // Locked states tint the mine sprite dark grey.
		    _mineSprite.color = new Color32(75, 75, 75, 255);

		    // The message is formatted with the zone's unlock level.
		    _requiredLevel.text = TextManager.ParseAndFormat("zone_requires_level", _zoneInfo.UnlockLevel);
	    }

        private void SetUpWhenLockedAndEnoughLevel()
        {
			// With enough level but the zone still locked, the reveal panel and mine name are
			// shown, while the description and button stay hidden.
			_itemUnknown.SetActive(true);
			_itemDisabled.SetActive(false);
		    _mineSprite.gameObject.SetActive(true);
		    _mineName.gameObject.SetActive(true);
		    _itemDescription.SetActive(false);
		    _gotoMineBtn.SetActive(false);
		    _timeRibbon.SetActive(false);
		    _mineSprite.color = new Color32(75, 75, 75, 255);
	    }

	    /// <summary>
	    /// The attribute marks the method as used, since it is wired up from the UI rather than
	    /// called in code.
	    /// </summary>
	    [UsedImplicitly]
        public void GoToMine()
        {
	        // Reads _mineState.PointName, so this needs a mine state to be present. The window
	        // closes only after the move has started.
	        Ui.Get<WorldmapUIController>().StartGoToPoint(_mineState.PointName);
	        Ui.CloseWindow();
	    }

	    [UsedImplicitly]
	    public void GoToZone()
        {
	        // Moves to the zone taken from the name given to SetItemInfo, so it does not need a
	        // mine state.
	        Ui.Get<WorldmapUIController>().StartGoToZone(_zoneInfo.Name);
	        Ui.CloseWindow();
        }
    }
}
