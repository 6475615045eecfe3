/*
 * Displays one collection card as an NGUI tile and turns touch input into click and tooltip
 * events. SetCard fills the tile from an ICardInstance. Cards with a type take the full collection
 * path, and all others get only an icon. The Mode setter turns every selection mark off, then
 * turns on only the ones the chosen ViewMode needs and refreshes the shard and upgrade marks. Each
 * frame, Update runs the friend cooldown countdown and, during a press, checks for a still hold
 * long enough to show a tooltip; it shares the pressed and block-click flags with OnPress and
 * OnClick. The Get methods read the upgrades and the entity modifiers built in SetCollectionCard,
 * so a typed card must be set first.
 */
using System.Collections;
using System.Collections.Generic;
using PWD;
using PWD.UserInterface;
using UnityEngine;


public class CollectionCardView : MonoBehaviour
{
    /// <summary>
    /// Read through the static InteractionMode, so one value applies to every tile. ClickOnly skips
    /// press and tooltip handling and lets clicks through even after a hold; PressOnly drops clicks
    /// entirely.
    /// </summary>
    public enum InteractionModes
    {
        Normal,
        ClickOnly,
        PressOnly
    }

    /// <summary>
    /// Set through Mode, where each value switches on its own group of marks after all marks have
    /// been cleared.
    /// </summary>
    public enum ViewMode
    {
        Idle,
        Selected,
        SelectedForFuse,
        Busy,
        InFuse,
        SelectedForFuseRed,
        InDeck,
        FuseIncreaseCount,
        LootPreview,
        SelectedForSell
    }

    /// <summary>
    /// Real time at press start, compared in Update against ToolTipShowTime.
    /// </summary>
    private float                   _pressedTime;

    public ICardInstance            CardInstance;

    public System.Action<CollectionCardView> OnCardClick;
    public System.Action<CollectionCardView> OnCardLongPressUp;
    /// <summary>
    /// Invoked with true on every frame a still hold lasts past ToolTipShowTime, and with false on
    /// release or when the pointer drifts.
    /// </summary>
    public System.Action<CollectionCardView, bool> OnCardTooltip;

    [SerializeField]
    private UIAtlasedSprite _icon;

    [SerializeField]
    private GameObject _newMark;
    [SerializeField]
    private GameObject _upgMark;
    [SerializeField]
    private GameObject _newLeagueMark;
    [SerializeField]
    private GameObject _sharedMark;
    [SerializeField]
    private List<UIAtlasedSprite> _starsEvol;
    [SerializeField]
    private UILabel _fuseLevel;
    [SerializeField]
    private GameObject _sectionMark;
    [SerializeField]
    private GameObject _selectionMarkFuse;
    [SerializeField]
    private GameObject _selectionMarkSell;
    [SerializeField]
    private GameObject _selectionMarkChant;
    [SerializeField]
    private GameObject _inDeck;
    [SerializeField]
    private GameObject _fuseMark;
    [SerializeField]
    private GameObject _busyMark;
    [SerializeField]
    private GameObject _inFuseMark;
    [SerializeField]
    private GameObject _fuseIncreaseCountMarkTower;
    [SerializeField]
    private GameObject _fuseIncreaseCountMarkMagic;
    [SerializeField]
    private GameObject _fuseIncreaseCountMarkCrew;
    [SerializeField]
    private UIBasicSprite _fuseIndicator;

    [SerializeField]
    private UIWidget _widget;

    [SerializeField]
    private UILabel _usagesLabel;
    [SerializeField]
    private GameObject _usagesSprite;
    [SerializeField]
    private GameObject _usagesGo;

    [SerializeField]
    private GameObject _evolGo;
    [SerializeField]
    private UIBasicSprite _evolColorSprite;

    [SerializeField]
    private UILabel _shardsCount;
    [SerializeField]
    private UIProgressBar _shardsProgressBar;
    [SerializeField]
    private GameObject _fuseRoot;
    [SerializeField]
    private GameObject _shardRoot;
    [SerializeField]
    private GameObject _friendMark;
    [SerializeField]
    private GameObject _friendsCd;
    [SerializeField]
    private UILabel _friendsCdLabel;
    [SerializeField]
    private Collider2D _collider;
    [SerializeField]
    private UIAtlasedSprite _shardMask;
    [SerializeField]
    private UIAtlasedSprite _shardMaskNotFull;
    [SerializeField]
    private UIAtlasedSprite _fuseCorner;

    [SerializeField]
    private GameObject _redSelection;

    [SerializeField]
    private GameObject _rarirySpritesRoot;

    [SerializeField]
    private List<GameObject> _baseRaritySprites;

    [SerializeField]
    private Shader _shardShader;
    [SerializeField]
    private Shader _shardFullShader;
    [SerializeField]
    private Shader _defaultShader;

    /// <summary>
    /// These flags store what was requested; the new and upgrade marks still appear only when the
    /// card itself qualifies.
    /// </summary>
    [HideInInspector]
    public bool _showNewMark;
    [HideInInspector]
    public bool _showUpgMark;
    [HideInInspector]
    public bool _showJobMark;
    [HideInInspector]
    public bool _showLeagueNewMark;

    [SerializeField]
    private GameObject _airOccMark;
    [SerializeField]
    private GameObject _underOccMark;
    [SerializeField]
    private GameObject _airAndUnderOccMark;
    [SerializeField]
    private GameObject _videoIcon;
    [SerializeField]
    private UILabel _shardsForVideoLabel;
    [SerializeField]
    private GameObject _infoGo;

    [SerializeField]
    private UIAtlasedSprite _jobIcon;

    [SerializeField]
    private CardSellPriceItemView cardSellPricePriceView;

    /// <summary>
    /// The setter shows or hides the countdown object; UpdateFriendCd sets this back to false once
    /// no seconds remain.
    /// </summary>
    public bool IsOnFriendCd
    {
        get{ return _isOnFrieandCd;}
        set
        {
            _friendsCd.SetActive(value);
            _isOnFrieandCd = value;
        } 
    }

    /// <summary>
    /// Reads false and ignores writes when no info object is assigned.
    /// </summary>
    public bool InfoShown {
        get {
            return _infoGo != null && _infoGo.activeSelf;
        }
        set {
            if( _infoGo != null)
            {
                _infoGo.SetActive(value);
            }
        }
    }

    public Collider2D Collider
    {
        get { return _collider; }
    }

    private EntityModifiers _entityModifiers;

    /// <summary>
    /// The setter's order matters: marks are cleared, the upgrade label is refreshed, scale goes
    /// back to one, and only then is the new mode stored and applied. For example, leaving InFuse
    /// drops the 1.1 scale back to 1 before the next case runs.
    /// </summary>
    public ViewMode Mode
    {
        get
        {
            return _viewMode;
        }
        set
        {
            // Kept so the red rotation tween restarts and the Busy shard mask is set only when the
            // mode is entered, not when the same mode is assigned again.
            var oldMode = _viewMode;

            _sectionMark.SetActive(false);
            _sharedMark.SetActive(false);
            _fuseMark.SetActive(false);
            _busyMark.SetActive(false);
            _inFuseMark.SetActive(false);

            _redSelection.SetActive(false);

            _selectionMarkFuse.SetActive(false);
            if(_selectionMarkSell != null)
                _selectionMarkSell.SetActive(false);
            _selectionMarkChant.SetActive(false);

            _fuseIncreaseCountMarkTower.SetActive(false);
            _fuseIncreaseCountMarkMagic.SetActive(false);
            _fuseIncreaseCountMarkCrew.SetActive(false);

            _inDeck.SetActive(false);

            // Uses the current _showUpgMark; several cases below set ShowUpgMark to false, and
            // that stays in force for later modes until someone sets it true again.
            UpdateUpgLabel();
            transform.localScale = Vector3.one;

            // Stored before UpdatedShardShader and UpdateShards, because both read Mode.
            _viewMode = value;
            UpdatedShardShader();
            UpdateShards();
            switch (_viewMode)
            {
                case ViewMode.Selected:
                    // The shared mark needs both a shared card and an authenticated Facebook user.
                    _sharedMark.SetActive(Core.PlayerProfile.Collection.IsCardShared(CardInstance) &&
                                          Core.FacebookPlatform.localUser.authenticated);
                    _sectionMark.SetActive(true);
                    _selectionMarkFuse.SetActive(true);
                    _selectionMarkChant.SetActive(true);
                    // InFuse lowers these alphas to 0.8, and reactivating an object does not
                    // restore alpha, so Selected puts them back to full.
                    _sectionMark.GetComponent<UIBasicSprite>().alpha     = 1.0f;
                    _selectionMarkFuse.GetComponent<UIBasicSprite>().alpha     = 1.0f;
                    break;
                case ViewMode.SelectedForSell:
                    ShowUpgMark = false;
                    _sectionMark.SetActive(true);

                    if (_selectionMarkSell != null)
                        _selectionMarkSell.SetActive(true);
                    break;
                case ViewMode.SelectedForFuse:
                    _sectionMark.SetActive(true);
                    _fuseMark.SetActive(true);
                    ShowUpgMark = false;
                    // Shards never get the fuse selection frame.
                    if(!CardInstance.IsShard)
                        _selectionMarkFuse.SetActive(true);
                    break;
                // Red selection also hides the upgrade mark, and it shows the fuse frame only for
                // non-shards.
                case ViewMode.SelectedForFuseRed:
                    ShowUpgMark = false;
                    _redSelection.SetActive(true);

                    if(oldMode != ViewMode.SelectedForFuseRed)
                    {
                        TweenRotation tween = _redSelection.GetComponentInChildren<TweenRotation>();
                        if(tween != null)
                        {
                            tween.ResetToBeginning();
                            tween.enabled = true;                            
                        }
                    }
                        
                    if(!CardInstance.IsShard)
                        _selectionMarkFuse.SetActive(true);
                    break;
                // Busy turns on the not-full shard mask when entering, even for non-shards,
                // because UpdatedShardShader leaves that mask alone in Busy.
                case ViewMode.Busy:
                    _busyMark.SetActive(true);
                    if(oldMode != ViewMode.Busy)
                        SetShardNotNullVisability(true);
                    break;
                case ViewMode.InFuse:
                    _upgMark.SetActive(false);
                    // Enlarged by 10 percent; the reset at the top of the setter undoes this on
                    // the next mode change.
                    transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                    _busyMark.SetActive(true);
                    _sectionMark.SetActive(true);
                    _sectionMark.GetComponent<UIBasicSprite>().alpha     = 0.8f;
                    _selectionMarkFuse.GetComponent<UIBasicSprite>().alpha     = 0.8f;
                    _selectionMarkFuse.SetActive(true);
                    SetShardNotNullVisability(true);
                    break;
                case ViewMode.InDeck:
                    _inDeck.SetActive(true);
                    _sectionMark.SetActive(true);
                    _selectionMarkFuse.SetActive(true);
                    _selectionMarkChant.SetActive(true);
                    break;
                case ViewMode.FuseIncreaseCount:
                    _fuseIncreaseCountMarkTower.SetActive( CardInstance.Kind == CardInstanceKind.Tower);
                    _fuseIncreaseCountMarkMagic.SetActive( CardInstance.Kind == CardInstanceKind.Magic);
                    _fuseIncreaseCountMarkCrew.SetActive( CardInstance.Kind == CardInstanceKind.Crew);
                    break;
                case ViewMode.Idle:
                    _sharedMark.SetActive(Core.PlayerProfile.Collection.IsCardShared(CardInstance) &&
                                          Core.FacebookPlatform.localUser.authenticated);
                    break;
                // Loot preview hides both fuse and shard info and shows only the base rarity
                // border, and only when the card has a type.
                case ViewMode.LootPreview:
                    _fuseRoot.SetActive(false);
                    _shardRoot.SetActive(false);

                    if(CardInstance.CardType != null)
                    {
                        _rarirySpritesRoot.SetActive(true);
                        AssignCardRarityBorder(CardInstance.CardType.BaseRarity);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns early on prefabs without a video icon. A shard in Idle or Selected shows the video
    /// offer only when every listed condition holds, and then the count label is swapped for it.
    /// The offer label uses NGUI color markup, so 3 shards show as "3" followed by a green "+1".
    /// Any other card or mode hides the offer and shows the plain count.
    /// </summary>
    void UpdateShards()
    {
        if(_videoIcon == null)
            return;

        if (CardInstance.IsShard)
        {
            if (Mode == ViewMode.Idle || Mode == ViewMode.Selected)
            {
                _videoIcon.SetActive(Core.SupersonicManager.RewardedVideoAvailability && 
                                     !Core.IsStandalone &&
                                     !Core.PlayerProfile.RewardedVideoManager.IsShardObtained(CardInstance.CardType.Id) &&
                                     ConstantData.VideoRewardConfig.CardShardsEnabled(Core.PlayerProfile.GetSpenderGroup()) &&
                                     ConstantData.CanObtainsShards(CardInstance) &&
                                     !Core.SupersonicManager.IsLimitReached &&
                                     !Core.PlayerProfile.RewardedVideoManager.IsShardsLimitReached());

                _shardsForVideoLabel.text = $"{CardInstance.ShardsCount}"
                                            + $" [00FF00]+1[-]"
                    ;
                _shardsCount.gameObject.SetActive(!_videoIcon.activeSelf);
                return;
            }
        }

        _videoIcon.SetActive(false);
        _shardsCount.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only toggles the not-full shard mask. Non-shards outside Busy and InFuse hide it. Shards
    /// hide it once full and show it otherwise: 10 of 10 hides it, 4 of 10 shows it. Non-shards in
    /// Busy or InFuse are left as their mode case set them.
    /// </summary>
    private void UpdatedShardShader()
    {
        if (!CardInstance.IsShard &&
            Mode != ViewMode.Busy &&
            Mode != ViewMode.InFuse)
        {
            SetShardNotNullVisability(false);
        }
        else if (CardInstance.IsShard)
        {
            if (CardInstance.ShardsCount >= CardInstance.CardType.GetShardsForAssemble((int)CardInstance.Upgrades.Rarity))
            {
                SetShardNotNullVisability(false);
            }
            else
            {
                SetShardNotNullVisability(true);
            }
        }
    }

    public UIWidget Widget
    {
        get { return _widget; }
    }

    /// <summary>
    /// The mark shows only if the card is new and the flag is true.
    /// </summary>
    public bool ShowNewMark
    {
        get { return _showNewMark; }
        set
        {
            _showNewMark = value;                
            _newMark.SetActive(CardInstance.IsNew && value);
        }
    }

    /// <summary>
    /// Shows the mark when the flag is set and either the collection reports an upgrade or the card
    /// is a shard holding enough shards for its current rarity, such as 10 of 10.
    /// </summary>
    public bool ShowUpgMark
    {
        get { return _showUpgMark; }
        set
        {
            _showUpgMark = value;

            _upgMark.SetActive(value && 
                               (Core.PlayerProfile.Collection.HasUpgrade(CardInstance) ||
                                (CardInstance.IsShard && CardInstance.ShardsCount >= CardInstance.CardType.GetShardsForAssemble((int)CardInstance.Upgrades.Rarity))) &&
                               _showUpgMark);
        }
    }

    /// <summary>
    /// Toggles the job icon's parent, so the whole job badge shows or hides together.
    /// </summary>
    public bool ShowJobMark
    {
        get { return _showJobMark; }
        set
        {
            _showJobMark = value;
            if (_jobIcon != null)
            {
                _jobIcon.transform.parent.gameObject.SetActive(value);
            }
        }
    }

    public bool ShowLeagueNewMark
    {
        get { return _showLeagueNewMark; }
        set
        {
            _showLeagueNewMark = value;
            if (_newLeagueMark != null)
            {
                _newLeagueMark.SetActive(value);
            }
        }
    }

    /// <summary>
    /// The getter uses isActiveAndEnabled, so it also reads false while a parent object is
    /// inactive.
    /// </summary>
    public bool ShowPriceOnCard
    {
        get { return cardSellPricePriceView != null && cardSellPricePriceView.isActiveAndEnabled; }
        set
        {
            if (cardSellPricePriceView != null)
            {
                cardSellPricePriceView.gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Does nothing on prefabs without the not-full mask.
    /// </summary>
    private void SetShardNotNullVisability(bool value)
    {
        if(_shardMaskNotFull != null)
            _shardMaskNotFull.gameObject.SetActive(value);
    }

    /// <summary>
    /// CardInstance is stored before the null check, so a null card clears the reference but leaves
    /// the previous visuals on screen. A card with a type gets the full collection setup; one
    /// without gets only an icon.
    /// </summary>
    public void SetCard(ICardInstance instance)
    {
        CardInstance = instance;
        if (instance == null) return;
        if (instance.CardType != null)
        {
            SetCollectionCard(instance);
        }
        else
        {
            SetNonCollectionCard(instance);
        }
    }

    /// <summary>
    /// Shards get the shard mask and no rarity border. Other cards get evolution and fuse-corner
    /// tints from base rarity. UseEnchant cards take their border from the current upgrade rarity,
    /// and all others from base rarity. After that come the price, marks, stars, fuse info,
    /// modifiers, counts, cooldown and runes.
    /// </summary>
    private void SetCollectionCard(ICardInstance instance)
    {
        SetIcon(instance.CardType.SmallImage);
        // The shard target depends on the current upgrade rarity, not the base rarity.
        var shardsForAssemble = instance.CardType.GetShardsForAssemble((int) instance.Upgrades.Rarity);
        if (instance.IsShard)
        {
            _rarirySpritesRoot.SetActive(false);
            _evolColorSprite.gameObject.SetActive(false);
            _shardMask.gameObject.SetActive(true);
            SetShardNotNullVisability(instance.ShardsCount < shardsForAssemble);
        }
        else
        {
            _evolColorSprite.gameObject.SetActive(true);
            _shardMask.gameObject.SetActive(false);
            SetShardNotNullVisability(false);

            _evolColorSprite.color = UiUtils.GetSmallBorderEvolColor(instance.CardType.BaseRarity);
            _fuseCorner.color = UiUtils.GetSmallBorderEvolColor(instance.CardType.BaseRarity);
            _rarirySpritesRoot.SetActive(true);

            if (instance.CardType.Role == CardRole.UseEnchant)
            {
                AssignCardRarityBorder((int) instance.Upgrades.Rarity);
            }
            else
            {
                AssignCardRarityBorder(instance.CardType.BaseRarity);
            }
        }

        if (cardSellPricePriceView != null)
        {
            // The price is prepared now and stays hidden until ShowPriceOnCard turns it on.
            cardSellPricePriceView.SetSellPrice(CardInstanceHelper.GetCardSellPrice(instance)); 
            cardSellPricePriceView.gameObject.SetActive(false);
        }


        UpdateNewLabel();
        UpdateUpgLabel();
        // Stars count the upgrade rarity from one: rarity 0 with foil 1 lights two stars.
        SetEvol((int) instance.Upgrades.Rarity + 1, instance.CardType.BaseFoilLevel);
        UpdateFuseLevel();
        SetShaderAndColor();
        // Built only here; GetDps, GetRange, GetSpeed and GetToughness all read these modifiers.
        _entityModifiers = EntityBuilder.BuildEntityModifiers(instance);
        _fuseRoot.SetActive(!instance.IsShard);
        _shardRoot.SetActive(instance.IsShard);
        // Shown as, for example, "4/10" for four shards out of ten needed.
        _shardsCount.text = $"{instance.ShardsCount}/{shardsForAssemble}";
        bool isFriendMark = instance.FriendInfo != null;
        _friendMark.SetActive(isFriendMark);
        // Cooldown is measured against synced server time. The label is filled at once so it does
        // not wait for the next Update.
        if (Core.PlayerProfile.Collection.IsCardOnCooldown(instance, Core.Client.SyncedRealTime))
        {
             IsOnFriendCd = true;
             UpdateFriendCd();
        }
     
        // Re-applies the last choice passed to MustCheckRuneMarks for the new card.
        if(_checkRunes)
            CheckRuneMarks();
        else
            HideRuneMarks();

        // Run last so the shard mask and video offer reflect the counts just written, under the
        // current Mode.
        UpdatedShardShader();
        UpdateShards();
    }

    /// <summary>
    /// Resource cards get the small resource image chosen by resource type and essence type; the
    /// rarity border is always hidden here.
    /// </summary>
    private void SetNonCollectionCard(ICardInstance instance)
    {
        _rarirySpritesRoot.SetActive(false);

        // CardInstance equals instance here because SetCard assigned it first.
        var kind = CardInstance.Kind;
        switch (kind)
        {
            case CardInstanceKind.Resource:
                var resource = instance.Resource.Type;
                var textureName = UiUtils.GetResourceImageSmall(resource.Type, resource.EssenceType);
                SetIcon(textureName);
                break;
            default:
                SetIcon(instance.CardType != null ? instance.CardType.LargeImage : string.Empty);
                break;
        }
    }

    /// <summary>
    /// Remembered so SetCollectionCard applies the same rune choice to each new card.
    /// </summary>
    private bool _checkRunes;

    public void MustCheckRuneMarks(bool flag)
    {
        _checkRunes = flag;
        if (_checkRunes)
            CheckRuneMarks();
        else
            HideRuneMarks();
    }

    /// <summary>
    /// Skips null runes and matches rune type ids by substring. The three marks never show
    /// together: air only, underground only, or the combined mark when both kinds of rune are
    /// present.
    /// </summary>
    private void CheckRuneMarks()
    {
        if (CardInstance == null) return;

        var air = false;
        var under = false;
        foreach (var rune in CardInstance.Upgrades.ActiveRunes)
        {
            if (rune == null) continue;
            if (rune.CardTypeId.Contains("airoccupier_tower_rune"))
            {
                air = true;
            }

            if (rune.CardTypeId.Contains("undergroundoccupier_tower_rune"))
            {
                under = true;
            }
        }

        if (_airOccMark != null)
        {
            _airOccMark.SetActive(air && !under);
        }

        if (_underOccMark != null)
        {
            _underOccMark.SetActive(under && !air);
        }

        if (_airAndUnderOccMark != null)
        {
            _airAndUnderOccMark.SetActive(air && under);
        }
    }

    private void HideRuneMarks()
    {
        if (_airOccMark != null)
        {
            _airOccMark.SetActive(false);
        }

        if (_underOccMark != null)
        {
            _underOccMark.SetActive(false);
        }

        if (_airAndUnderOccMark != null)
        {
            _airAndUnderOccMark.SetActive(false);
        }
    }

    /// <summary>
    /// Exactly one border sprite is active, the one whose index equals the rarity; values above 5
    /// fall back to 0, so rarity 7 shows border 0. A negative value or an index past the list
    /// leaves all borders off.
    /// </summary>
    private void AssignCardRarityBorder(int baseRarity)
    {
        if(baseRarity > 5)
            baseRarity = 0;

        for (int i=0; i<_baseRaritySprites.Count; i++) 
        {
            _baseRaritySprites[i].SetActive(i == baseRarity);
        }        
    }

    private void SetShaderAndColor()
    {
    }

    public void ForceRedraw()
    {
        _icon.ForceRedraw();
    }

    /// <summary>
    /// Sets the sprite only when the name changes, so re-setting the same card does not reassign
    /// the sprite.
    /// </summary>
    private void SetIcon(string texture)
    {
        if (_icon.GetSpriteName() != texture)
        {
            _icon.SetSpriteName(texture);
        }
    }

    /// <summary>
    /// Star i is lit when i is below rarity plus foil, or below foil alone in foil-only mode; the
    /// first foilLevel stars use the foil sprite. With rarity 2 and foil 1, stars 0 to 2 are lit
    /// and star 0 is foil.
    /// </summary>
    private void SetEvol(int rarity, int foilLevel)
    {
        for (int i = 0; i < _starsEvol.Count; i++)
        {
            var active = _showOnlyFoilSymbols ? foilLevel > i : (rarity + foilLevel) > i;
            _starsEvol[i].gameObject.SetActive(active);
            if (active)
            {
                _starsEvol[i].SetSpriteName(i < foilLevel ? "little_star_foil" : "little_star");
            }
        }
    }

    public void UpdateNewLabel()
    {
        _newMark.SetActive(CardInstance.IsNew && _showNewMark);
    }

    /// <summary>
    /// Uses the same rule as ShowUpgMark but keeps the stored flag unchanged.
    /// </summary>
    public void UpdateUpgLabel()
    {
        _upgMark.SetActive((Core.PlayerProfile.Collection.HasUpgrade(CardInstance) ||
                           (CardInstance.IsShard && CardInstance.ShardsCount >= CardInstance.CardType.GetShardsForAssemble((int)CardInstance.Upgrades.Rarity))) &&
                           _showUpgMark);
    }

    /// <summary>
    /// The indicator fill comes from ConstantData.GetFuseProgress, using fuse experience and the
    /// player's level.
    /// </summary>
    private void UpdateFuseLevel()
    {
        var upg = CardInstance.Upgrades;
        _usagesLabel.text = upg.UseCount.ToString();
        _fuseLevel.text = string.Format("{0}", upg.FuseLevel);
        _fuseIndicator.fillAmount = ConstantData.GetFuseProgress((float)CardInstance.Upgrades.FuseExp, Core.PlayerProfile.Level);
    }

    /// <summary>
    /// The cooldown ticks even in ClickOnly mode. During a press, nothing happens for
    /// ToolTipShowTime. After that, a pointer within 40 units of the press point keeps the tooltip
    /// shown and blocks the coming click, while a larger move cancels the press, hides the tooltip
    /// and releases WaitTooltipHide.
    /// </summary>
    public void Update()
    {
        UpdateFriendCd();
        
        if(InteractionMode == InteractionModes.ClickOnly)
            return;

        if (_presssed)
        {
            // Real time is used, so a paused timescale does not stop the hold timer.
            var timePressed = Time.realtimeSinceStartup - _pressedTime;
            if (timePressed < ToolTipShowTime)
            {
                return;
            }

            var deltaMove = (UICamera.lastEventPosition - _lastPressPos).magnitude;

            if (deltaMove < 40)
            { //если персонаж была зажата пальцем в течение ToolTipShowTime секунд и не сдвинулась, 
                // то показать тултип
                if (OnCardTooltip != null && timePressed >= ToolTipShowTime)
                {
                    OnCardTooltip(this, true);
                    _blockClick = true;
                }
            }
            else
            { //если указатель сдвигался, то считать это как Отмена. Не показывать тултип.
                _presssed = false;
                if (OnCardTooltip != null)
                {
                    OnCardTooltip(this, false);
                }
                _waitForTooltipHide = false;
            }
        }
    }

    /// <summary>
    /// Formats the remaining seconds as hours, minutes and seconds with no cap on hours: 3725
    /// seconds gives 01:02:05 and 90000 gives 25:00:00. When the count reaches zero or below, the
    /// countdown turns off.
    /// </summary>
    private void UpdateFriendCd()
    {
        if ( IsOnFriendCd)
        {
            int SecondsOnCd = Core.PlayerProfile.Collection.GetCardCooldownSecondsLeft(CardInstance, Core.Client.SyncedRealTime);;
            int hours = SecondsOnCd / 3600;
            int minute = SecondsOnCd % 3600 / 60;
            _friendsCdLabel.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minute, SecondsOnCd % 60);
            if (SecondsOnCd <= 0)
            {
                IsOnFriendCd = false;
            }
        }
    }

    /// <summary>
    /// NGUI press callback. A press records time and position and clears _blockClick so a fresh tap
    /// can click. A release hides the tooltip. It leaves _blockClick set so the click that follows
    /// is dropped, and it releases WaitTooltipHide if a tooltip was shown.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if(InteractionMode == InteractionModes.ClickOnly)
            return;

        if (isPressed)
        {
            _presssed = true;
            _pressedTime = Time.realtimeSinceStartup;
            _lastPressPos = UICamera.lastEventPosition;
            _blockClick = false;
        }
        else
        {
            _presssed = false;
            if (OnCardTooltip != null)
            {
                OnCardTooltip(this, false);
            }

            if (_blockClick)
            {
                _waitForTooltipHide = false;
            }
        }
    }

    private bool _presssed = false;
    private bool _blockClick = false;

    /// <summary>
    /// Static, so changing it affects every tile at once.
    /// </summary>
    public static InteractionModes InteractionMode = InteractionModes.Normal;

    /// <summary>
    /// Seconds a still hold must last before the tooltip appears.
    /// </summary>
    private const float ToolTipShowTime = 0.2f;

    /// <summary>
    /// With showFoil true, the evolution group shows foil stars only, by calling SetEvol with
    /// rarity 0. Towers and magic cards get a matching usage icon; other kinds hide the usage
    /// group.
    /// </summary>
    public void ShowUsages(bool showFoil = false)
    {
        _showOnlyFoilSymbols = showFoil;
        _evolGo.SetActive(_showOnlyFoilSymbols);

        if (_showOnlyFoilSymbols && CardInstance != null)
        {
             SetEvol(0, CardInstance.CardType.BaseFoilLevel);
        }
        
        if (CardInstance != null)
        {
            switch (CardInstance.Kind)
            {
                case CardInstanceKind.Tower:
                    _usagesSprite.GetComponent<UIAtlasedSprite>().SetSpriteName("little_tower");
                    _usagesGo.SetActive(true);
                    break;
                case CardInstanceKind.Magic:
                    _usagesSprite.GetComponent<UIAtlasedSprite>().SetSpriteName("little_magic");
                    _usagesGo.SetActive(true);
                    break;
                default:
                    _usagesGo.SetActive(false);
                    break;
            }
        }

    }

    /// <summary>
    /// Switches back to full stars and hides usages; the stars keep whatever SetEvol last drew.
    /// </summary>
    public void ShowEvol()
    {
        _showOnlyFoilSymbols = false;
        _evolGo.SetActive(true);
        _usagesGo.SetActive(false);
    }

    /// <summary>
    /// PressOnly ignores clicks. After a hold that showed a tooltip, the click is dropped unless
    /// the mode is ClickOnly.
    /// </summary>
    public void OnClick()
    {
        if (InteractionMode == InteractionModes.PressOnly)
            return;

        if ( _blockClick && InteractionMode != InteractionModes.ClickOnly)
            return;

        if (OnCardClick != null)
        {
            OnCardClick(this);
        }
    }

    /// <summary>
    /// Adds fractional progress to the integer level so cards sort within a level: level 3 with
    /// progress 0.25 returns 3.25.
    /// </summary>
    public float GetFuse()
    {
        var upg = CardInstance.Upgrades;
        var fuse = upg.FuseLevel;
        var fuseFloat = ConstantData.GetFuseProgress((float)upg.FuseExp, Core.PlayerProfile.Level);
        return fuse + fuseFloat;
    }

    /// <summary>
    /// Damage value from InfocardStatHelpers, using the modifiers built at SetCard.
    /// </summary>
    public float GetDps()
    {
        return InfocardStatHelpers.GetStatValue(_entityModifiers, CardInstance.CardType, CardInstance.Upgrades, CardStat.Damage).Value;
    }

    public float GetRange()
    {
        return _entityModifiers.GetValue(ModifierTypes.Range);
    }

    public int GetRarity()
    {
        return (int)CardInstance.Upgrades.Rarity;
    }
    public int GetBaseRarity()
    {
        return CardInstance.CardType.BaseRarity;
    }

    public int GetBaseFoilLevel()
    { 
       return CardInstance.CardType.BaseFoilLevel;
    }

    public float GetSpeed()
    {
        return _entityModifiers.GetValue(ModifierTypes.MoveSpeed);
    }

    public float GetToughness()
    {
        return _entityModifiers.GetValue(ModifierTypes.MaxHP);
    }

    public int GetUseCount()
    {
        return (int)CardInstance.Upgrades.UseCount;
    }

    /// <summary>
    /// Logs each sort value, reading the same getters the sort uses.
    /// </summary>
    public void DumpSortParams()
    {
        Debug.Log("Fuse:" + GetFuse());
        Debug.Log("DPS:" + GetDps());
        Debug.Log("Range:" + GetRange());
        Debug.Log("Rarity:" + GetRarity());
        Debug.Log("Speed:"  + GetSpeed());
        Debug.Log("Count:" + GetUseCount());
        Debug.Log("Toughness:" + GetToughness());
    }

    /// <summary>
    /// Points the drag component at the list so dragging a tile scrolls it; does nothing when the
    /// component is absent.
    /// </summary>
    public void SetScrollView(UIScrollView view)
    {
        var comp = GetComponent<UIDragScrollView>();
        if (comp != null)
        {
            comp.scrollView = view;
        }
    }

    private bool _isOnFrieandCd;

    /// <summary>
    /// Coroutine that yields one frame at a time until a release after a tooltip, or a drag cancel,
    /// clears the flag.
    /// </summary>
    public IEnumerator WaitTooltipHide()
    {
        _waitForTooltipHide = true;
        while (_waitForTooltipHide)
        {
            yield return null;
        }
    }

    private bool _waitForTooltipHide = false;

    /// <summary>
    /// Screen position at press start; Update measures drift from here.
    /// </summary>
    private Vector2 _lastPressPos = Vector3.one;
    private bool _showOnlyFoilSymbols;
    private ViewMode _viewMode;

    /// <summary>
    /// Lets callers stop tile drags from scrolling the list; does nothing without the component.
    /// </summary>
    public void SetEnabledDragScrollView(bool isEnabled)
    {
        var comp = GetComponent<UIDragScrollView>();
        if (comp != null) {
            comp.enabled = isEnabled;
        }
    }
}
