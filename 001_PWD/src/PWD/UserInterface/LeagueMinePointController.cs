/*
 * Drives the world-map marker for a league mine. UpdatePointState stores the point's info and
 * LeagueMinePointState, picks one of four layouts by mine state, then sets the mine sprite and its
 * pivot offsets from the mine's resource. Update uses the stored state to refresh the run
 * countdown each frame, and SetTextForStateLabel moves that shared state to WaitingInfo once the
 * run end has passed. Clicks reach the base class through ProcessClick, except one click that
 * comes soon after a reward collection. TakeLeagueReward collects a pending reward, plays the
 * mined-resource effect toward an attracter and asks for a profile commit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class LeagueMinePointController : WorldMapPointController
    {
        [SerializeField] private UIAtlasedSprite _backGround;
        [SerializeField] private UIAtlasedSprite _small;
        [SerializeField] private UIAtlasedSprite _pointer;
        [SerializeField] private UIAtlasedSprite _centerIcon;
        [SerializeField] private UIAtlasedSprite _subleagueIcon;
        [SerializeField] private UIAtlasedSprite _primeResource;
        [SerializeField] private GameObject _canGetFX;
        [SerializeField] private GameObject _maxFX;
        [SerializeField] private UILabel _levelLabel;
        [SerializeField] private GameObject _primeIcon;
        [SerializeField] private GameObject _canChangeEnemy;

        [Header("CanGetFX Parts")]
        [SerializeField] private ParticleSystem _canGetFxParticleSystem;
        [SerializeField] private UIAtlasedSprite _canGetFXSoftCircle;
        [SerializeField] private UIAtlasedSprite[] _canGetFXSparkles;

        [Space(10)]
        [SerializeField] private UILabel _stateLabel;
        [SerializeField] private UIAtlasedSprite _mineSprite;
        [SerializeField] private Transform _minePivot;
        [SerializeField] private Transform _indicatorPivot;

        /// <summary>
        /// Set after ProcessDoubleClick takes a reward; ProcessClick uses it to drop the next click
        /// if it comes within 0.35 seconds.
        /// </summary>
        private bool _wasTakeMinedClick;

        /// <summary>
        /// Last state passed to UpdatePointState. A non-league state leaves this null, and then
        /// Update does nothing.
        /// </summary>
        private LeagueMinePointState _mineState;
        private MapPointInfo _info;

        /// <summary>
        /// Sprite name of the mine picture, and also the key into both offset tables. The pressed
        /// variant is this name plus "_tap".
        /// </summary>
        private string _mineSpriteName;
        private string _mineSpriteNamePressed;

        /// <summary>
        /// Local position of the indicator pivot for each mine sprite name. Every name
        /// UpdatePointState builds must be a key here and in _mineOffsets, or the indexer throws.
        /// </summary>
        private static Dictionary<string, Vector2> _pivotOffsets = new Dictionary<string, Vector2>
        {
            { "mine_silver", new Vector2(0, 150) },
            { "mine_air", new Vector2(0, 175) },
            { "mine_fire", new Vector2(0, 135) },
            { "mine_poison", new Vector2(0, 137) },
            { "mine_stone", new Vector2(0, 129) },
            { "mine_water", new Vector2(0, 171) },
            { "mine_wood", new Vector2(0, 150) },
        };

        /// <summary>
        /// Local position of the mine pivot, keyed the same way as _pivotOffsets.
        /// </summary>
        private static Dictionary<string, Vector2> _mineOffsets = new Dictionary<string, Vector2>
        {
            { "mine_silver", new Vector2(-2, -65) },
            { "mine_air", new Vector2(-13, -70) },
            { "mine_fire", new Vector2(-4, -63) },
            { "mine_poison", new Vector2(-4, -69) },
            { "mine_stone", new Vector2(1, -62) },
            { "mine_water", new Vector2(-19, -33) },
            { "mine_wood", new Vector2(-20, -65) },
        };

        /// <summary>
        /// Colouring of the can-get effect for each reward state. Callers map DontChange to ToNext
        /// before the lookup, so that case gets the green entries.
        /// </summary>
        private static Dictionary<LeagueRewardState, string> _canGetFxSoftCircleNames = new Dictionary<LeagueRewardState, string>()
        {
            { LeagueRewardState.DontChange, "buttonround_additive" },
            { LeagueRewardState.ToNext, "buttonround_additive_green" },
            { LeagueRewardState.ToPrev, "buttonround_additive_red" },
        };

        private static Dictionary<LeagueRewardState, string> _canGetFxSparkleNames = new Dictionary<LeagueRewardState, string>()
        {
            { LeagueRewardState.DontChange, "sparkleBLUE" },
            { LeagueRewardState.ToNext, "sparkleGREEN" },
            { LeagueRewardState.ToPrev, "sparkleRED" },
        };

        private static Dictionary<LeagueRewardState, Color> _canGetFxParticleColors = new Dictionary<LeagueRewardState, Color>()
        {
            { LeagueRewardState.DontChange, new Color32(90, 173, 255, 255) },
            { LeagueRewardState.ToNext, new Color32(89, 255, 125, 255) },
            { LeagueRewardState.ToPrev, new Color32(255, 89, 89, 255) },
        };

        private static Dictionary<LeagueRewardState, string> _rewardNames = new Dictionary<LeagueRewardState, string>()
        {
            { LeagueRewardState.DontChange, "chest_blue" },
            { LeagueRewardState.ToNext, "chest_green" },
            { LeagueRewardState.ToPrev, "chest_red" },
        };

        /// <summary>
        /// Small ring sprite for each reward state, read by SetGraphicsForLevelBorder.
        /// </summary>
        private static Dictionary<LeagueRewardState, string> _smallNames = new Dictionary<LeagueRewardState, string>()
        {
            { LeagueRewardState.DontChange, "mapicon_blue_s" },
            { LeagueRewardState.ToNext, "mapicon_green_s" },
            { LeagueRewardState.ToPrev, "mapicon_red_s" },
        };

        public override void UpdatePointState(MapPointInfo info, MapPointState state)
        {
            // Any open pop-up or change-battle pop-up for this point is hidden before the input is
            // checked, so they close even when the update is ignored.
            var ui = Ui.Get<MapUiController>();
            ui.PopUpMenu.HideForPoint(Parent);
            ui.ChangeBattlePopUp.HideForPoint(Parent);

            if (info == null || state == null)
            {
                return;
            }

            // A non-league state still overwrites both fields, which leaves _mineState null and
            // stops Update.
            var leagueMineState = state as LeagueMinePointState;
            _mineState = leagueMineState;
            _info = info;
            if (leagueMineState == null)
            {
                return;
            }

            // Both labels and the centre icon are switched on for every layout; only the subleague
            // icon and the can-get effect vary by state.
            _levelLabel.gameObject.SetActive(true);
            _stateLabel.gameObject.SetActive(true);
            _centerIcon.gameObject.SetActive(true);

            // None shares the waiting layout with WaitingInfo.
            switch (leagueMineState.MineState)
            {
                case LeagueMineState.None:
                case LeagueMineState.WaitingInfo:
                    SetUpWhenWaitingInfo();
                    break;
                case LeagueMineState.InRun:
                    SetUpWhenInRun();
                    break;
                case LeagueMineState.NotInRun:
                    SetUpWhenNotInRun();
                    break;
                case LeagueMineState.New:
                    SetUpWhenNew();
                    break;
            }

            // Prime mines use the silver sprite. Essence mines build the name from the lowercased
            // enum name, so an essence value named Water would give "mine_water". Any other
            // resource type keeps the name from an earlier call.
            var resource = info.MineResource;
            switch (resource.Type)
            {
                case ResourceTypes.Prime:
                    _mineSpriteName = "mine_silver";
                    break;

                case ResourceTypes.Essence:
                    string essence = resource.EssenceType.ToString();
                    _mineSpriteName = string.Format("mine_{0}", essence.ToLower());
                    break;
            }

            _mineSprite.SetSpriteName(_mineSpriteName);

            _indicatorPivot.localPosition = _pivotOffsets[_mineSpriteName];
            _minePivot.localPosition = _mineOffsets[_mineSpriteName];
            _mineSpriteNamePressed = _mineSpriteName + "_tap";
            // The layouts above only change sprite names, so the redraw runs once all of them are
            // set.
            UpdateSprites();
        }

        /// <summary>
        /// Layout while data is missing: fixed blue sprites, the inactive league icon, no subleague
        /// icon or effect, and "..." as the level.
        /// </summary>
        private void SetUpWhenWaitingInfo()
        {
            SetTextForStateLabel(TextManager.GetText("waiting"));

            _backGround.SetSpriteName("mapicon_blue_b");
            _small.SetSpriteName("mapicon_blue_s");
            _centerIcon.SetSpriteName("league_inactive");

            _subleagueIcon.gameObject.SetActive(false);
            _canGetFX.SetActive(false);

            _levelLabel.text = "...";
        }

        /// <summary>
        /// Layout during a run. Without a group leaderboard the defaults stay: the league from the
        /// point config, the DontChange reward and an empty level.
        /// </summary>
        private void SetUpWhenInRun()
        {
            var defaultLeague = ConstantData.PvpConfig.GetDefaultLeagueForPoint(_mineState.PointName);
            LeagueRewardState reward = LeagueRewardState.DontChange;
            string mineLevel = string.Empty;
            // With no group, the end time stays at DateTime.MinValue. SetTextForStateLabel then
            // sees a negative span, writes the waiting text and switches the state to WaitingInfo.
            DateTime endTime = DateTime.MinValue;

            if (_mineState.Group != null
                    && _mineState.Group.GroupLeaderboard != null)
            {
                var group = _mineState.Group;
                var groupLeaderboard = _mineState.Group.GroupLeaderboard;

                defaultLeague = group.League;
                reward = MiningLeaderboardEntry.CalculateRewardState(Core.Client.PlayerId, groupLeaderboard, ConstantData.PvpConfig, false);
                // The player's own leaderboard row gives the level; a player missing from the
                // board gets an empty level label.
                var entry = groupLeaderboard.Find(e => e.ClientId == Core.Client.PlayerId);
                mineLevel = entry != null ? entry.MineLevel.ToString() : string.Empty;
                endTime = group.RunEndTime;
            }

            _subleagueIcon.gameObject.SetActive(true);
            SetGraphicsForLeague(defaultLeague);
            // While a run is on, the centre shows the league icon rather than a reward chest.
            SetGraphicsForCenterIcon(defaultLeague);
            SetGraphicsForLevelBorder(reward);
            SetTextForStateLabel(endTime);
            _canGetFX.SetActive(false);
            _levelLabel.text = mineLevel;
        }

        /// <summary>
        /// Layout after a run, built from the saved record of the last run. The centre shows the
        /// reward chest, and the can-get effect is on and coloured by the reward state.
        /// </summary>
        private void SetUpWhenNotInRun()
        {
            var defaultLeague = ConstantData.PvpConfig.GetDefaultLeagueForPoint(_mineState.PointName);
            LeagueRewardState reward = LeagueRewardState.DontChange;
            string mineLevel = string.Empty;

            if (_mineState.Record != null
                    && _mineState.Record.SavedLeaderboard != null)
            {
                var record = _mineState.Record;
                var leaderBoard = _mineState.Record.SavedLeaderboard;

                defaultLeague = record.League;
                reward = MiningLeaderboardEntry.CalculateRewardState(Core.Client.PlayerId, leaderBoard, ConstantData.PvpConfig, false);
                var entry = leaderBoard.Find(e => e.ClientId == Core.Client.PlayerId);
                mineLevel = entry != null ? entry.MineLevel.ToString() : string.Empty;
            }

            _subleagueIcon.gameObject.SetActive(false);
            SetGraphicsForLeague(defaultLeague);
            SetGraphicsForCanGetFX(reward);
            SetGraphicsForCenterIcon(reward);
            SetGraphicsForLevelBorder(reward);

            string takeReward = TextManager.GetText("take_reward");
            SetTextForStateLabel(takeReward);

            _levelLabel.text = mineLevel;
        }

        /// <summary>
        /// Layout for a new mine: the default league, the DontChange reward drawn as ToNext, the
        /// take-reward text and the can-get effect.
        /// </summary>
        private void SetUpWhenNew()
        {
            var defaultLeague = ConstantData.PvpConfig.GetDefaultLeagueForPoint(_mineState.PointName);
            LeagueRewardState reward = LeagueRewardState.DontChange;
            // The level is the league's default bonus plus one, so a default bonus of 2 shows "3".
            string mineLevel = (ConstantData.PvpConfig.GetDefaultBonusForLeague(defaultLeague) + 1).ToString();

            _subleagueIcon.gameObject.SetActive(false);
            SetGraphicsForLeague(defaultLeague);
            SetGraphicsForCenterIcon(reward);
            SetGraphicsForLevelBorder(reward);
            SetTextForStateLabel(TextManager.GetText("take_reward"));
            SetGraphicsForCanGetFX(reward);

            _levelLabel.text = mineLevel;
        }

        private void UpdateSprites()
        {
            UpdateSprite(_backGround);
            UpdateSprite(_centerIcon);
            UpdateSprite(_pointer);
            UpdateSprite(_small);
            UpdateSprite(_mineSprite);
        }

        /// <summary>
        /// Marks the sprite as changed and redraws it at once. On an active object, a coroutine
        /// redraws it again after the frame ends. Unity cannot start a coroutine on an inactive
        /// object, so in that case RezoomAfterSnap runs right away.
        /// </summary>
        private void UpdateSprite(UIAtlasedSprite sprite)
        {
            sprite.MarkAsChanged();
            if (gameObject.activeInHierarchy)
            {
                sprite.ForceRedraw();
                StartCoroutine(RedrawIcon(sprite));
            }
            else
            {
                sprite.ForceRedraw();
                RezoomAfterSnap();
            }
        }

        /// <summary>
        /// Waits to the end of the current frame, then redraws and calls RezoomAfterSnap.
        /// </summary>
        private IEnumerator RedrawIcon(UIAtlasedSprite sprite)
        {
            yield return new WaitForEndOfFrame();
            sprite.ForceRedraw();
            RezoomAfterSnap();
        }

        protected override void ProcessClick()
        {
            // Every click closes the mailbox window first, even a click that is then ignored.
            Ui.CloseWindowContext(Ui.Get<WindowController>().Mailbox.Context);

            var leagueMineState = Parent.GetState() as LeagueMinePointState;
            // Points without league data, or still waiting for it, take no clicks.
            if (leagueMineState == null ||
                    leagueMineState.MineState == LeagueMineState.WaitingInfo ||
                    leagueMineState.MineState == LeagueMineState.None)
            {
                return;
            }

            // Drops one click that comes within 0.35 seconds of a reward collection. With a click
            // time of 10.0 and a current time of 10.2, 10.35 > 10.2, so the click is dropped and
            // the flag cleared.
            if (_wasTakeMinedClick && UICamera.currentTouch.clickTime + 0.35f > RealTime.time)
            {
                _wasTakeMinedClick = false;
                return;
            }

            // Clearing the flag here means only the first click after a collection is checked
            // against the window.
            _wasTakeMinedClick = false;
            Ui.PlaySound("ui_click_1");
            base.ProcessClick();
        }

        private void ProcessDoubleClick()
        {
            Ui.CloseWindowContext(Ui.Get<WindowController>().Mailbox.Context);
            Debug.LogError("Implement double click here");
            // Unlike ProcessClick, this guard lets a state of None through.
            var leagueMineState = Parent.GetState() as LeagueMinePointState;
            if (leagueMineState == null ||
                    leagueMineState.MineState == LeagueMineState.WaitingInfo)
            {
                return;
            }

            // When a reward is pending, it is taken and the flag is set, so ProcessClick drops the
            // single click that follows.
            bool hasToDisplayPrime = Core.PlayerProfile.LeagueMineHasPendingReward(leagueMineState.PointName);
            if (hasToDisplayPrime)
            {
                var mapPopUp = Ui.Get<MapUiController>().PopUpMenu;
                Ui.PlaySound("ui_click_2");
                TakeLeagueReward();
                _wasTakeMinedClick = true;
                return;
            }
        }

        public void Click()
        {
            ProcessClick();
        }

        public void DoubleClick()
        {
        }

        /// <summary>
        /// Shows the pressed variant of the mine sprite and redraws it; Release restores the name
        /// set by UpdatePointState.
        /// </summary>
        public void Press()
        {
            _mineSprite.SetSpriteName(_mineSpriteNamePressed);
            UpdateSprite(_mineSprite);
        }

        public void Release()
        {
            _mineSprite.SetSpriteName(_mineSpriteName);
            UpdateSprite(_mineSprite);
        }

        /// <summary>
        /// Refreshes the countdown each frame during a run. Once the end time passes,
        /// SetTextForStateLabel sets the state to WaitingInfo and this refresh stops. Sprites
        /// change again only on the next UpdatePointState.
        /// </summary>
        private void Update()
        {
            if (_mineState == null ||
                    _info == null)
            {
                return;
            }

            if (_mineState.MineState == LeagueMineState.InRun
                    && _mineState.Group != null)
            {
                SetTextForStateLabel(_mineState.Group.RunEndTime);
            }
        }

        /// <summary>
        /// Colours the effect's particles, soft circle and every sparkle for the reward state, with
        /// DontChange shown as ToNext, then turns the effect on.
        /// </summary>
        private void SetGraphicsForCanGetFX(LeagueRewardState reward)
        {
            LeagueRewardState visibleReward = reward == LeagueRewardState.DontChange ? LeagueRewardState.ToNext : reward;

            _canGetFxParticleSystem.startColor = _canGetFxParticleColors[visibleReward];
            _canGetFXSoftCircle.SetSpriteName(_canGetFxSoftCircleNames[visibleReward]);
            foreach (var sparkle in _canGetFXSparkles)
            {
                sparkle.SetSpriteName(_canGetFxSparkleNames[visibleReward]);
            }

            _canGetFX.SetActive(true);
        }

        /// <summary>
        /// Sets the small ring sprite, with DontChange shown as ToNext.
        /// </summary>
        private void SetGraphicsForLevelBorder(LeagueRewardState reward)
        {
            LeagueRewardState visibleReward = reward == LeagueRewardState.DontChange ? LeagueRewardState.ToNext : reward;
            _small.SetSpriteName(_smallNames[visibleReward]);
        }

        /// <summary>
        /// Reward overload: puts the chest sprite for the reward state into the centre icon, with
        /// DontChange shown as ToNext.
        /// </summary>
        private void SetGraphicsForCenterIcon(LeagueRewardState reward)
        {
            LeagueRewardState visibleReward = reward == LeagueRewardState.DontChange ? LeagueRewardState.ToNext : reward;
            _centerIcon.SetSpriteName(_rewardNames[visibleReward]);
        }

        /// <summary>
        /// League overload: shows League.None as Stone3, the same as SetGraphicsForLeague.
        /// </summary>
        private void SetGraphicsForCenterIcon(League league)
        {
            var visibleLeague = league == League.None ? League.Stone3 : league;
            _centerIcon.SetSpriteName(Library.Instance.GetLeagueSpriteName(visibleLeague));
        }

        /// <summary>
        /// Sets the subleague and background sprites from the library for the league, with None
        /// shown as Stone3.
        /// </summary>
        private void SetGraphicsForLeague(League league)
        {
            var visibleLeague = league == League.None ? League.Stone3 : league;
            _subleagueIcon.SetSpriteName(Library.Instance.GetSubleagueSpriteName(visibleLeague));
            _backGround.SetSpriteName(Library.Instance.GetLeagueBackgroundSpriteName(visibleLeague));
        }

        private void SetTextForStateLabel(string text)
        {
            _stateLabel.text = text;
        }

        /// <summary>
        /// Shows the time left until endTime against the profile's clock. A negative span writes
        /// the waiting text and changes the shared state object to WaitingInfo. A span of exactly
        /// zero still counts as time left.
        /// </summary>
        private void SetTextForStateLabel(DateTime endTime)
        {
            var sinceNow = endTime - Core.PlayerProfile.CurrentTime;
            if (sinceNow.CompareTo(TimeSpan.Zero) < 0)
            {
                _stateLabel.text = TextManager.ParseAndFormat("waiting");
                _mineState.MineState = LeagueMineState.WaitingInfo;
            }
            else
            {
                _stateLabel.text = TextManager.LocalizeDateTime(sinceNow);
            }
        }

        private void SetLevelMineFromGroup()
        {
            if (_mineState.Group == null
                    || _mineState.Group.GroupLeaderboard == null)
            {
                return;
            }
            var entry = _mineState.Group.GroupLeaderboard.FirstOrDefault(e => e.ClientId == Core.Client.PlayerId);
        }

        /// <summary>
        /// Collects the pending reward for this point and sends it as an effect toward the essence
        /// or prime attracter, then asks for a profile commit. Returns with no effect and no commit
        /// when nothing is pending or the amount is zero.
        /// </summary>
        public void TakeLeagueReward()
        {
            var leagueMineState = Parent.GetState() as LeagueMinePointState;
            if (leagueMineState == null
                    || !Core.PlayerProfile.LeagueMineHasPendingReward(leagueMineState.PointName))
            {
                return;
            }

            var reward = Core.PlayerProfile.CollectRewardFromLeagueMine(leagueMineState.PointName);
            if (reward == null || reward.Amount == 0)
            {
                return;
            }

            Vector3 sourcePos = transform.position;
            var mapUi = Ui.Get<MapUiController>();
            var target = (reward.Type.Type == ResourceTypes.Essence) ? mapUi.EssenceAttracter : mapUi.PrimeAttracter;
            var mapUIController = Ui.Get<WorldmapUIController>();

            mapUIController.TakeMinedEffect.Play(sourcePos, target, (int)reward.Amount, reward.Type.Type, reward.Type.EssenceType);
            Core.Client.RequestProfileCommit(10);
        }

        /// <summary>
        /// Passes the state last stored by UpdatePointState, which is null until a league state has
        /// arrived.
        /// </summary>
        internal void RequestLeagueGroup()
        {
            Core.PlayerProfile.RequestLeagueGroup(_mineState);
        }

        internal void CheatRequestLeagueRunEnd()
        {
            Core.PlayerProfile.CheatRequestLeagueRunEnd(_mineState);
        }
    }
}
