/*
 * Shows one ship talent as a tile. Init sets the icon and calls Invalidate, which reads level, max
 * level, craft state and affordability from the ship manager and updates the level text,
 * background, dimmer and Craftable. While an upgrade's end time has not passed, Update calls
 * FillProgress on every frame. OnClick plays a sound and passes the talent type to the callback
 * set with SetOnClick.
 */
using PWD;
using UnityEngine;
using System;
using BELVANEX;
using BELVANEX.UserInterface;
using PWD.UserInterface;

public class TalentWidget : MonoBehaviour {

    public ShipTalentType Type { get; private set; }
    public bool Craftable { get; private set; }

    [SerializeField]
    private UIAtlasedSprite _icon;
    [SerializeField]
    private GameObject _glow;
    [SerializeField]
    private UILabel _level;
    [SerializeField]
    private UILabel _timeLabel;
    [SerializeField]
    private UIAtlasedSprite _background;
    [SerializeField]
    private UIAtlasedSprite _dimmer;

    private ShipTalentState _currentState;
    private bool _upgradeInProgress;

	private Action<ShipTalentType> _onClick;

	private Color cappedLevelColor = Color.white;

	public void Init(ShipTalentType type) {
		Type = type;
		_icon.SetSpriteName(UiUtils.GetShipTalentTexture(Type));
		_icon.ForceRedraw();

		_timeLabel.gameObject.SetActive(false);
		Invalidate();
	}

	public void Invalidate() {
		var shipManager = Core.PlayerProfile.ShipManager;
		var talentType = Type;
        var maxTalentLevel = shipManager.GetTalentMaxLevel(talentType);
        // A talent is capped once its level reaches the maximum. Its level text then uses
        // cappedLevelColor and its background uses the green sprite.
        var capped = shipManager.GetTalentLevel(talentType) >= maxTalentLevel;

		var levelStr = string.Format("{0}/{1}", shipManager.GetTalentLevel(talentType), shipManager.GetTalentMaxLevel(talentType));
		if (capped) {
			levelStr = NGUIText.EncodeColor(levelStr, cappedLevelColor);
		}
        _background.SetSpriteName(capped ? "talant_back_green" : "talant_back");
        _level.text = levelStr;
        _currentState = shipManager.GetTalentState(Type);
        // The time label is switched only when the in-progress state changes, not on every call.
        var needUpdate = _currentState != null && _currentState.CraftEndTime >= Core.PlayerProfile.CurrentTime;
        if (needUpdate != _upgradeInProgress) {
            _upgradeInProgress = needUpdate;
            _timeLabel.gameObject.SetActive(_upgradeInProgress);
        }

		var shipHasTalent = shipManager.CanCraft(talentType);
        var canAfford = shipManager.CanAffordCraft(talentType);
        Craftable = shipHasTalent && canAfford;

        var isTalentLocked = ConstantData.IsPermanentlyLocked(Type);
        // && binds tighter than ||, so the tile is dimmed when it is neither craftable nor capped,
        // or whenever the talent is permanently locked.
        var requireDim = !Craftable && !capped || isTalentLocked;
        _dimmer.gameObject.SetActive(requireDim);
        // With no upgrade running, the dimmer is fully filled. During an upgrade, FillProgress
        // sets the fill instead.
        if (!_upgradeInProgress) {
            _dimmer.fillAmount = 1;
        }
    }

    private void Update() {
        if (!_upgradeInProgress) {
            return;
        }
        FillProgress();
    }

    public void FillProgress() {
        if (_currentState == null) {
            return;
        }
        var delta = _currentState.CraftEndTime - Core.PlayerProfile.CurrentTime;
        _timeLabel.text = string.Format("{0}\n{1}", TextManager.GetText("talent_upgrade_time_left"), NGUIText.EncodeColor(TextManager.LocalizeDateTime(delta), Color.green));
        var talentCraftEndTime = (int)Core.PlayerProfile.ShipManager.GetTalentCraftTime(Type, -1);
        // Fill is the remaining seconds divided by the craft time cast to int. With 30 seconds
        // left and a craft time of 120, the fill is 0.25, so the dimmer shrinks as the end time
        // approaches.
        _dimmer.fillAmount = (float)(delta.TotalSeconds / talentCraftEndTime);
    }

	public void OnClick() {
        Ui.PlaySound("ui_click_1");
        if (_onClick != null) {
			_onClick(Type);
		}
	}

	public void SetOnClick(Action<ShipTalentType> callback) {
		_onClick = callback;
	}

	public void EnableGlow(bool value) {
		_glow.SetActive(value);
	}
}
