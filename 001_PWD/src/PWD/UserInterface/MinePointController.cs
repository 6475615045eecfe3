/*
 * Drives the world-map marker for an ordinary mine. UpdatePointState colours the marker blue for
 * own mines and red for PvP targets. It then fills the labels and effects for one of three cases:
 * waiting for an opponent, friendly or hostile. Last, it chooses the resource and mine sprites and
 * the pivot offsets. Update keeps the fill effects and the change-opponent marker in step with the
 * profile each frame. A click on a filled mine collects it through TakeMined, and a click within
 * 0.35 seconds after that is dropped; other clicks reach the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class MinePointController : WorldMapPointController
    {
        [SerializeField] private UIAtlasedSprite _backGround;
        [SerializeField] private UIAtlasedSprite _small;
        [SerializeField] private UIAtlasedSprite _pointer;
        [SerializeField] private UIAtlasedSprite _esenceResource;
        [SerializeField] private UIAtlasedSprite _primeResource;
        [SerializeField] private GameObject _canGetFX;
        [SerializeField] private GameObject _maxFX;
        [SerializeField] private UILabel _levelLabel;
        [SerializeField] private GameObject _primeIcon;
        [SerializeField] private GameObject _canChangeEnemy;
        [SerializeField] private UILabel _enemyName;
        [SerializeField] private UIAtlasedSprite _mineSprite;
        [SerializeField] private Transform _minePivot;
        [SerializeField] private Transform _indicatorPivot;

        /// <summary>
        /// Set when a click collected the mine, so the next click within 0.35 seconds is dropped.
        /// </summary>
        private bool _wasTakeMinedClick;

        private MinePointState _mineState;
        private MapPointInfo _info;

        private string _mineSpriteName;
        private string _mineSpriteNamePressed;

        /// <summary>
        /// Local pivot positions for each mine sprite name. The name chosen in UpdatePointState
        /// must be a key in both tables, or the indexer throws.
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
        /// Blue sprites are for friendly mines, red ones for PvP targets.
        /// </summary>
        private const string BigCircleRed = "mapicon_red_b";
        private const string BigCircleBlue = "mapicon_blue_b";

        private const string SmallCircleRed = "mapicon_red_s";
        private const string SmallCircleBlue = "mapicon_blue_s";

        private const string PointerRed = "mapicon_red_point";
        private const string PointerBlue = "mapicon_blue_point";

        public override void UpdatePointState(MapPointInfo info, MapPointState state)
        {
            var ui = Ui.Get<MapUiController>();
            ui.PopUpMenu.HideForPoint(Parent);
            ui.ChangeBattlePopUp.HideForPoint(Parent);

            if (info == null || state == null)
            {
                return;
            }

            var mineState = state as MinePointState;
            _mineState = mineState;
            _info = info;
            if (mineState == null)
            {
                return;
            }

            _levelLabel.gameObject.SetActive(false);
            _enemyName.gameObject.SetActive(false);

            // Every state other than PvpTarget counts as friendly.
            bool friendly = mineState.MineState != MineState.PvpTarget;
            // Waiting for an opponent takes precedence over both the friendly and the hostile
            // layouts below.
            bool hasOpponent = Core.PlayerProfile.IsWaitingForMineOpponent(mineState.PointName);

            _backGround.SetSpriteName(friendly ? BigCircleBlue : BigCircleRed);
            _small.SetSpriteName(friendly ? SmallCircleBlue : SmallCircleRed);
            _pointer.SetSpriteName(friendly ? PointerBlue : PointerRed);

            _levelLabel.gameObject.SetActive(true);
            _small.gameObject.SetActive(true);
            _primeIcon.SetActive(false);
            // The change-opponent marker appears only on hostile mines where the profile allows a
            // change; Update keeps it current.
            _canChangeEnemy.SetActive(!friendly && Core.PlayerProfile.CanChangeOpponentOnMine(_mineState.PointName));

            if (hasOpponent)
            {
                _enemyName.gameObject.SetActive(true);
                _small.gameObject.SetActive(true);
                _canGetFX.SetActive(false);
                _maxFX.SetActive(false);
                _levelLabel.text = string.Empty;
                _enemyName.text = TextManager.ParseAndFormat("opponent_search");
            }
            else if (friendly)
            {
                // The fill effect shows while the mine can display as filled, and the max effect
                // when no seconds remain until mining stops. Update also requires the mine to be
                // filled before it shows the max effect.
                bool hasToDisplayPrime = Core.PlayerProfile.CanDisplayMineAsFilledWithPrime(info.Name);
                _canGetFX.SetActive(hasToDisplayPrime);
                _maxFX.SetActive(Core.PlayerProfile.GetSecondsUntilMiningStopped(info.Name) == 0);
                if (mineState.MiningGroup != null)
                {
                    _levelLabel.text = mineState.MiningGroup.State.ResourceStorage.Level.ToString();
                }
                else
                {
                    _levelLabel.text = string.Empty;
                }
            }
            else
            {
                // Hostile mine: shows the owner's name and storage level from the mining group, or
                // blanks both when there is no group.
                _enemyName.gameObject.SetActive(true);
                _small.gameObject.SetActive(true);
                _canGetFX.SetActive(false);
                _maxFX.SetActive(false);
                if (mineState.MiningGroup != null)
                {
                    _levelLabel.text = mineState.MiningGroup.State.ResourceStorage.Level.ToString();
                    _enemyName.text = mineState.MiningGroup.State.OwnerName;
                }
                else
                {
                    _levelLabel.text = string.Empty;
                    _enemyName.text = string.Empty;
                }
            }

            // For an essence mine, the icon is "essences_" plus the lowercased essence name and
            // the mine sprite is "mine_" plus that name, so Water gives "essences_water" and
            // "mine_water". Other mines show the prime icon and use "mine_silver".
            bool essence = mineState.GetResourceType().Type == ResourceTypes.Essence;
            _esenceResource.gameObject.SetActive(essence);
            _primeResource.gameObject.SetActive(!essence);
            if (essence)
            {
                string essenceName = mineState.GetResourceType().EssenceType.ToString().ToLower();
                essenceName = string.Format("essences_{0}", essenceName);
                _esenceResource.SetSpriteName(essenceName);
            }

            _mineSpriteName = "mine_silver";
            if (essence)
            {
                string essenceType = mineState.GetResourceType().EssenceType.ToString().ToLower();
                _mineSpriteName = string.Format("mine_{0}", essenceType);
            }
            _mineSprite.SetSpriteName(_mineSpriteName);

            _indicatorPivot.localPosition = _pivotOffsets[_mineSpriteName];
            _minePivot.localPosition = _mineOffsets[_mineSpriteName];
            _mineSpriteNamePressed = _mineSpriteName + "_tap";
            UpdateSprites();
        }

        private void UpdateSprites()
        {
            UpdateSprite(_backGround);
            UpdateSprite(_esenceResource);
            UpdateSprite(_pointer);
            UpdateSprite(_small);
            UpdateSprite(_mineSprite);
        }

        /// <summary>
        /// Redraws at once, and on an active object again after the frame ends. A coroutine cannot
        /// start on an inactive object, so in that case the rezoom runs immediately.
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

        private IEnumerator RedrawIcon(UIAtlasedSprite sprite)
        {
            yield return new WaitForEndOfFrame();
            sprite.ForceRedraw();
            RezoomAfterSnap();
        }

        protected override void ProcessClick()
        {
            Ui.CloseWindowContext(Ui.Get<WindowController>().Mailbox.Context);

            var state = Parent.GetState();
            // No clicks are handled while an opponent search is running.
            if (Core.PlayerProfile.IsWaitingForMineOpponent(state.PointName))
            {
                return;
            }

            // Collecting comes before the double-tap check, so a mine that still shows as filled
            // is collected on every click.
            bool hasToDisplayPrime = Core.PlayerProfile.CanDisplayMineAsFilledWithPrime(state.PointName);
            if (hasToDisplayPrime)
            {
                Ui.PlaySound("ui_click_2");
                TakeMined();
                _wasTakeMinedClick = true;
                return;
            }

            // After a collect at click time 5.0, a click at 5.3 is dropped because 5.35 > 5.3; a
            // click at 5.4 reaches the base class.
            if (_wasTakeMinedClick && UICamera.currentTouch.clickTime + 0.35f > RealTime.time)
            {
                _wasTakeMinedClick = false;
                return;
            }

            _wasTakeMinedClick = false;
            Ui.PlaySound("ui_click_1");
            base.ProcessClick();
        }

        public void Click()
        {
            ProcessClick();
        }

        /// <summary>
        /// A double click on a mine that is not a PvP target collects from all mines through the
        /// world-map UI; on a PvP target it does nothing.
        /// </summary>
        public void DoubleClick()
        {
            bool imPrey = _mineState.MineState == MineState.PvpTarget;
            if (!imPrey)
            {
                Ui.Get<WorldmapUIController>().TakeMinedFromAllMines();
            }
        }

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
        /// Each frame, refreshes the fill and max effects while mining, and the change-opponent
        /// marker for PvP targets. SetActive is only called when the marker's value changes.
        /// </summary>
        private void Update()
        {
            if (_mineState == null ||
                    _info == null)
            {
                return;
            }
            
            if (_mineState.MineState == MineState.Mining)
            {
                bool hasToDisplayPrime = Core.PlayerProfile.CanDisplayMineAsFilledWithPrime(_info.Name);
                _canGetFX.SetActive(hasToDisplayPrime);
                _maxFX.SetActive(hasToDisplayPrime && Core.PlayerProfile.GetSecondsUntilMiningStopped(_info.Name) == 0);
            }

            if (_mineState.MineState == MineState.PvpTarget)
            {
                bool needChangeChallenger = Core.PlayerProfile.CanChangeOpponentOnMine(_mineState.PointName);
                if (_canChangeEnemy.activeSelf != needChangeChallenger)
                {
                    _canChangeEnemy.SetActive(needChangeChallenger);
                }
            }
        }

        /// <summary>
        /// Collects only from a mining point with a nonzero mined amount. It commits the profile,
        /// then plays the effect from this marker toward the essence or prime attracter.
        /// </summary>
        public void TakeMined()
        {
            Vector3 sourcePos = transform.position;

            var state = Parent.GetState() as MinePointState;
            if (state.MineState != MineState.Mining)
            {
                return;
            }

            int amount = Core.PlayerProfile.GetMinedPrimeAmount(state.PointName);
            if (amount == 0)
            {
                return;
            }

            var reward = Core.PlayerProfile.CollectResorceFromMine(state.PointName);
            Core.Client.RequestProfileCommit(10);

            var mapUi = Ui.Get<MapUiController>();
            var target = (reward.Type.Type == ResourceTypes.Essence) ? mapUi.EssenceAttracter : mapUi.PrimeAttracter;
            var mapUIController = Ui.Get<WorldmapUIController>();

            mapUIController.TakeMinedEffect.Play(sourcePos, target, (int)reward.Amount, reward.Type.Type, reward.Type.EssenceType);
        }
    }
}
