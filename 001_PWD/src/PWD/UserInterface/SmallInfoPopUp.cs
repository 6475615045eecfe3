/*
 * Shows a small info popup for a card: its title, a short description, and either damage and range
 * for towers or damage, range and cooldown for magic. It also has an upgrade comparison mode that
 * fills up to seven prebuilt rows. Each public Show method sets the panel depth, drops any watched
 * modifiers, positions the popup, fills labels through the private Show overloads, and sets a
 * UITable reposition callback. That callback sizes the decor and, in OnReposition and
 * OnCardViewReposition, moves the popup when it leaves the screen. ShowAndCheckChange watches one
 * EntityModifiers so that Update can refresh the stat labels while its ChangingSet receives
 * entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    /// <summary>
    /// Rows and labels come from serialized references; the layout callbacks read _anchor and
    /// _offset, and OnReposition also reads _halfRootScreenHeight, which SetPivot sets.
    /// </summary>
    public class SmallInfoPopUp : UIControllerSubordinate<ModalController>
    {
        [SerializeField]
        UIBasicSprite _decor;

        [SerializeField]
        UITable _table;

        [SerializeField]
        UILabel _towerName;

        [SerializeField]
        UILabel _smallDescription;

        [SerializeField]
        UILabel _tapToCancel;

        [SerializeField]
        SmallInfoPopUpUpdateParams _updateParamsPrefab;

        [SerializeField]
        GameObject _pointer;

        [SerializeField]
        UILabel _ownerName;

        [SerializeField]
        UIWidget _ownerWidget;

        [SerializeField]
        List<UIWidget> _anchoredElements;

        [SerializeField]
        GameObject _priceInfo;

        [SerializeField]
        GameObject _towerInfo;

        [SerializeField]
        GameObject _magicInfo;

        [SerializeField]
        UILabel _priceLabel;

        [SerializeField]
        UILabel _towerDamageLabel;

        [SerializeField]
        UILabel _towerRangeLabel;

        [SerializeField]
        UILabel _magicDamageLabel;

        [SerializeField]
        UILabel _magicRangeLabel;

        [SerializeField]
        UILabel _magicCdLabel;

        /// <summary>
        /// Row instances created in Awake, one per MaxParamsShown. ShowUpgradeInfo uses slot 0 for
        /// the level and the later slots for modifier differences.
        /// </summary>
        SmallInfoPopUpUpdateParams[] _updates;

        /// <summary>
        /// Set by SetPivot or by the anchor-taking Show; most Show calls place the popup at this
        /// anchor plus _offset.
        /// </summary>
        Transform _anchor;
        /// <summary>
        /// Vertical lift above the anchor, computed in SetPivot as menu extents.y + 40.
        /// </summary>
        Vector3 _offset;

        const int MaxParamsShown = 7;
        /// <summary>
        /// Half of the screen size passed to SetPivot; OnReposition keeps the popup inside the
        /// rectangle from minus to plus this value.
        /// </summary>
        Vector2 _halfRootScreenHeight;

        /// <summary>
        /// True only for collection card views; OnCardViewReposition then tests bounds raised by
        /// 100 when checking the screen edges.
        /// </summary>
        bool _topLimited;
        const int DefaultWidth = 372;
        UIPanel _panel;

        /// <summary>
        /// Type and modifiers that Update watches after ShowAndCheckChange; ClearCheckChange sets
        /// both back to null.
        /// </summary>
        CardType _checkChangeCardType;
        EntityModifiers _checkChangeEntityModifiers;

        public void Awake()
        {
            // Builds a fixed pool of seven rows once, so ShowUpgradeInfo only toggles and fills
            // them and never creates more.
            _updates = new SmallInfoPopUpUpdateParams[MaxParamsShown];
            for (int i = 0; i < MaxParamsShown; i++)
            {
                // Each row is cloned from the prefab as a child of _table so the table lays it
                // out; the names run from 01Update to 07Update.
                GameObject go = NGUITools.AddChild(_table.gameObject, _updateParamsPrefab.gameObject);
                go.name = "0" + (i + 1) + "Update";
                _updates[i] = go.GetComponent<SmallInfoPopUpUpdateParams>();
            }

            _panel = GetComponent<UIPanel>();
        }

        public void SetPivot(Transform anchor, Bounds menuBounds, Vector2 halfScreenSize)
        {
            // Briefly activating the object lets Unity call Awake on first activation, which
            // builds the row pool; the popup is then left inactive until a Show call.
            gameObject.SetActive(true);
            _anchor = anchor;
            // With a menu extents.y of 60, the popup sits 100 above the anchor.
            _offset = new Vector3(0.0f, menuBounds.extents.y + 40.0f, 0.0f);
            _halfRootScreenHeight = halfScreenSize;
            gameObject.SetActive(false);

            // The position is set while the object is inactive, so it is ready for the next Show.
            transform.localPosition = _anchor.localPosition + _offset;
        }

        void HideAllParams()
        {
            _ownerWidget.gameObject.SetActive(false);
            // _updates stays null until Awake has run; the owner widget is still hidden in that
            // case.
            if (_updates == null)
                return;
            _priceInfo.SetActive(false);
            _towerInfo.SetActive(false);
            _magicInfo.SetActive(false);
            for (int i = 0; i < MaxParamsShown; i++)
                _updates[i].gameObject.SetActive(false);
        }

        public void Show(CollectionCardView view)
        {
            if (_panel != null)
                _panel.depth = 30;

            ClearCheckChange();

            _topLimited = true;

            NGUIMath.OverlayPosition(transform, view.transform);
            // Raised 135 above the overlaid card view; OnCardViewReposition may later move it
            // below.
            transform.localPosition += new Vector3(0, 135, 0);

            EntityModifiers mods = EntityBuilder.BuildEntityModifiers(view.CardInstance);
            _tapToCancel.gameObject.SetActive(false);

            string owner = null;
            if (view.CardInstance.FriendInfo != null)
                owner = view.CardInstance.FriendInfo.Name;

            // Passes the friend's name, or null, so the owner widget appears only for cards that
            // carry FriendInfo.
            Show(view.CardInstance, mods, owner);

            // Reposition runs OnCardViewReposition, which sizes the decor to the laid-out content.
            _table.onReposition = OnCardViewReposition;
            _table.Reposition();

            // This runs after the inner Show, because RestoreDecorAndParams inside it switches the
            // price block off.
            if (view.CardInstance.Kind == CardInstanceKind.Tower)
            {
                _priceInfo.SetActive(true);
                _priceLabel.text = mods.UsePrice.ToString();
            }
        }

        public void ShowAndCheckChange(ICardInstance instance, EntityModifiers modifiers)
        {
            if (_panel != null)
                _panel.depth = 26;

            // Releases any previously watched modifiers, so only one set is watched at a time.
            ClearCheckChange();

            _topLimited = false;

            // Needs _anchor from an earlier SetPivot or anchor-taking Show.
            transform.localPosition = _anchor.localPosition + _offset;

            _tapToCancel.gameObject.SetActive(true);
            Show(instance.CardType, modifiers);
            _table.onReposition = OnReposition;
            _table.Reposition();

            // Stores the type and modifiers that Update compares and refreshes; the fresh, empty
            // ChangingSet is the set that Update polls.
            _checkChangeCardType = instance.CardType;
            _checkChangeEntityModifiers = modifiers;
            _checkChangeEntityModifiers.ChangingSet = new HashSet<ModifierTypes>();
        }

        void Update()
        {
            // Polls once per frame. When the watched modifiers' ChangingSet has any entries, it
            // clears the set and rewrites the stat labels.
            if (_checkChangeEntityModifiers != null && _checkChangeEntityModifiers.ChangingSet.Count > 0)
            {
                // The set is cleared before refreshing, so one batch of changes causes one
                // refresh.
                _checkChangeEntityModifiers.ChangingSet.Clear();
                UpdateShow(_checkChangeCardType, _checkChangeEntityModifiers);
            }
        }

        void ClearCheckChange()
        {
            if (_checkChangeEntityModifiers != null)
            {
                // Detaches the ChangingSet from the released modifiers, so they are no longer the
                // set Update polls.
                _checkChangeEntityModifiers.ChangingSet = null;
                _checkChangeEntityModifiers = null;
            }

            _checkChangeCardType = null;
        }

        public void Show(ICardInstance instance)
        {
            if (_panel != null)
                _panel.depth = 26;

            ClearCheckChange();

            _topLimited = false;

            // Needs _anchor from an earlier SetPivot or anchor-taking Show.
            transform.localPosition = _anchor.localPosition + _offset;
            var modifiers = EntityBuilder.BuildEntityModifiers(instance);
            _tapToCancel.gameObject.SetActive(true);
            Show(instance.CardType, modifiers);
            _table.onReposition = OnReposition;
            _table.Reposition();
        }

        public void Show(ICardInstance instance, Entity entity, Transform anchor)
        {
            if (_panel != null)
                _panel.depth = 26;

            ClearCheckChange();

            _topLimited = false;

            _anchor = anchor;
            // Placed on the anchor itself without _offset; OnMagicInfoReposition later lifts it by
            // 15 without clamping it to the screen.
            transform.localPosition = _anchor.localPosition;

            // Uses the live entity's modifiers when an entity is given; otherwise it builds
            // modifiers from the card instance.
            var modifiers = entity != null ? entity.Modifiers : EntityBuilder.BuildEntityModifiers(instance);
            _tapToCancel.gameObject.SetActive(false);
            Show(instance.CardType, modifiers);
            _table.onReposition = OnMagicInfoReposition;
            _table.Reposition();
        }


        public void Show(CardType type, Entity entity)
        {
            if (_panel != null)
                _panel.depth = 26;

            ClearCheckChange();

            _topLimited = false;

            transform.localPosition = _anchor.localPosition + _offset;
            _tapToCancel.gameObject.SetActive(false);

            // When the node's AnomalyAura key is non-null, bonus text is appended to tower
            // descriptions.
            Show(type, entity.Modifiers, entity.CurrentNode.AnomalyAura);
            _table.onReposition = OnReposition;
            _table.Reposition();
        }
        
        void Show(ICardInstance cardInstance, EntityModifiers mods, string owner = null)
        {
            // Resets widths and hides the price block before new content is written, so text from
            // the previous card cannot keep a wider layout.
            RestoreDecorAndParams();

            gameObject.SetActive(true);

            _towerName.text = TextManager.GetText(cardInstance.CardType.TitleKey).ToUpper();
            _smallDescription.gameObject.SetActive(true);
            _smallDescription.text = InfocardHelpers.GetShortDescription(cardInstance, mods);

            // Enchantment cards keep their title and description but hide the tower or magic stat
            // block.
            var isEnchantment = cardInstance.CardType.Role == CardRole.FuseEnchant ||
                                cardInstance.CardType.Role == CardRole.UseEnchant;
            if (owner != null)
            {
                _ownerWidget.gameObject.SetActive(true);
                _ownerName.text = owner;
            }

            switch (cardInstance.Kind)
            {
                case CardInstanceKind.Magic:
                    _magicInfo.SetActive(!isEnchantment);
                    StatData damage = InfocardStatHelpers.GetStatValue(cardInstance, mods, CardStat.Damage);

                    // Challenge Upgrades
                    var challengeLevel = MagicDeckCard.GetChallengeUpgradeLevel(mods);
                    if (challengeLevel > 0)
                        damage.Value = GetUpgradedStat(cardInstance.CardType as EntityCardType, mods, challengeLevel);

                    _magicDamageLabel.text = damage.ToString(true);
                    // Range is rounded by UiUtils.RoundRange, and the cooldown is rounded to a
                    // whole number.
                    _magicRangeLabel.text = UiUtils.RoundRange(mods.Range).ToString();
                    _magicCdLabel.text = Mathf.RoundToInt(mods.UseCooldown).ToString();
                    break;

                case CardInstanceKind.Tower:
                    StatData towerDamage = InfocardStatHelpers.GetStatValue(cardInstance, mods, CardStat.Damage);
                    string towerRange = UiUtils.RoundRange(mods.Range).ToString();
                    _towerInfo.SetActive(!isEnchantment);
                    _towerDamageLabel.text = towerDamage.ToString(true);
                    _towerRangeLabel.text = towerRange;
                    break;

                // Creeps show only the title and description.
                case CardInstanceKind.Creep:
                    break;
            }
        }

        /// <summary>
        /// Gets challenge shows upgraded damage for child tower, because parent and child towers has same damage.
        /// </summary>
        private float GetUpgradedStat(EntityCardType type, EntityModifiers mods, int upgradeLevel)
        {
            EntitySettings entitySettings = type.EntitySettings;
            // Takes the first UpgradeComponentSettings among the entity's component settings; if
            // there is none, the fallback below is used.
            UpgradeComponentSettings upgradeComponentSettings =
                entitySettings.Components.FirstOrDefault(settings => settings is UpgradeComponentSettings) as
                UpgradeComponentSettings;

            if (upgradeComponentSettings != null)
            {
                // Each tuple is (modifier type, old value, new value), so Item3 is the damage at
                // the requested upgrade level.
                var upgraded = upgradeComponentSettings.GetModifiersDifferenceOnUpgradeLevel(mods, upgradeLevel, false);
                var damage = upgraded.FirstOrDefault(t => t.Item1 == ModifierTypes.Damage);
                if (damage != null)
                    return damage.Item3;
            }

            // Falls back to the current damage stat when there is no upgrade component or no
            // damage difference.
            return InfocardStatHelpers.GetStatValue(mods, type, null, CardStat.Damage).Value;
        }

        void Show(CardType type, EntityModifiers mods, string anomalyAuraKey = null)
        {
            // Same filling steps as the instance-based overload, but the stats are read from the
            // type and the modifiers, without enchantment checks.
            RestoreDecorAndParams();

            gameObject.SetActive(true);

            _towerName.text = TextManager.GetText(type.TitleKey).ToUpper();
            _smallDescription.gameObject.SetActive(true);
            _smallDescription.text = InfocardHelpers.GetShortDescription(type, mods);

            // Types are tested in the order tower, magic, creep; a type that matches none shows
            // only the title and description.
            if (type is TowerCardType)
            {
                StatData towerDamage = InfocardStatHelpers.GetStatValue(mods, type, null, CardStat.Damage);
                string towerRange = UiUtils.RoundRange(mods.Range).ToString();
                _towerInfo.SetActive(true);
                _towerDamageLabel.text = towerDamage.ToString(true);
                _towerRangeLabel.text = towerRange;

                if (anomalyAuraKey != null)
                {
                    string desc = TextManager.GetTextWithArgs(anomalyAuraKey);
                    String bonusAnomalyTxt = TextManager.GetText("bonus_anomaly_description");
                    // The result is the short description, then the bonus label, a space and the
                    // aura text.
                    _smallDescription.text = string.Format("{0}{1} {2}", _smallDescription.text, bonusAnomalyTxt, desc);
                }
            }
            else if (type is MagicCardType)
            {
                _magicInfo.SetActive(true);
                StatData magicDamage = InfocardStatHelpers.GetStatValue(mods, type, null, CardStat.Damage);

                // Challenge Upgrades
                var challengeLevel = MagicDeckCard.GetChallengeUpgradeLevel(mods);
                if (challengeLevel > 0)
                    magicDamage.Value = GetUpgradedStat(type as EntityCardType, mods, challengeLevel);

                _magicDamageLabel.text = magicDamage.ToString(true);
                _magicRangeLabel.text = UiUtils.RoundRange(mods.Range).ToString();
                _magicCdLabel.text = Mathf.RoundToInt(mods.UseCooldown).ToString();
            }
            else if (type is CreepCardType)
            {
            }
        }


        /// <summary>
        /// Rewrites only the stat label texts. Visibility, description and position stay as the
        /// last Show left them, and no reposition runs.
        /// </summary>
        void UpdateShow(CardType type, EntityModifiers mods)
        {
            if (type is TowerCardType)
            {
                StatData towerDamage = InfocardStatHelpers.GetStatValue(mods, type, null, CardStat.Damage);
                string towerRange = UiUtils.RoundRange(mods.Range).ToString();
                _towerDamageLabel.text = towerDamage.ToString(true);
                _towerRangeLabel.text = towerRange;
            }
            else if (type is MagicCardType)
            {
                StatData magicDamage = InfocardStatHelpers.GetStatValue(mods, type, null, CardStat.Damage);

                // Challenge Upgrades
                var challengeLevel = MagicDeckCard.GetChallengeUpgradeLevel(mods);
                if (challengeLevel > 0)
                    magicDamage.Value = GetUpgradedStat(type as EntityCardType, mods, challengeLevel);

                _magicDamageLabel.text = magicDamage.ToString(true);
                _magicRangeLabel.text = UiUtils.RoundRange(mods.Range).ToString();
                _magicCdLabel.text = Mathf.RoundToInt(mods.UseCooldown).ToString();
            }
            else if (type is CreepCardType)
            {
            }
        }

        float GetSpiritTowerDPS(float damage, CardType card)
        {
            // Multiplies damage by the recharge value of the first ShooterSettings component; for
            // example, damage 20 with recharge 1.5 gives 30.
            EntitySettings entitySettings = (card as EntityCardType).EntitySettings;
            ShooterSettings shooterSettings =
                (ShooterSettings) entitySettings.Components.FirstOrDefault(componentSettings =>
                    componentSettings is ShooterSettings);

            float fireRate = shooterSettings.Ammunition.Recharge.Value;
            return damage * fireRate;
        }

        /// <summary>
        /// This method is used only to build info about improvements.
        /// </summary>
        public void ShowUpgradeInfo(TowerCardType type, Entity entity, int levels)
        {
            if (_panel != null)
                _panel.depth = 26;

            ClearCheckChange();
            RestoreDecorAndParams();

            gameObject.SetActive(true);
            _towerName.text = TextManager.GetText(type.TitleKey).ToUpper();
            _smallDescription.gameObject.SetActive(false);
            _tapToCancel.gameObject.SetActive(false);

            // Clones the modifiers as they would be after the given number of upgrades and
            // compares them with the current ones; each tuple is (type, old, new).
            EntityModifiers clonedModifiers = entity.Upgrade.GetCloneModifiersOnUpgrade(levels);
            Tuple<ModifierTypes, float, float>[] difs = entity.Modifiers.GetModifiersDifference(clonedModifiers, false);

            _updates[0].gameObject.SetActive(true);
            _updates[0].Key.text = TextManager.GetText("level").ToUpper();

            // Shows Level + 1 and Level + 1 + levels; with Level 2 and levels 1, the row reads 3
            // and 4.
            int upgradeLevel = entity.Upgrade.Level + 1;
            _updates[0].Value1.text = (upgradeLevel).ToString();
            _updates[0].Value2.text = (upgradeLevel + levels).ToString();

            // Starts as the current range and becomes the new range if a Range difference exists;
            // the result sets the tower placeholder radius below.
            float range = entity.Modifiers.Range;

            // Damage is listed only for entities flagged HasDOT that are not also flagged
            // EfficiencyAffectedByBuff.
            bool hasDOT = entity.Modifiers.Flags.Is(EntityFlags.HasDOT) &&
                          !entity.Modifiers.Flags.Is(EntityFlags.EfficiencyAffectedByBuff);

            Tuple<ModifierTypes, float, float> dmg = difs.FirstOrDefault(tuple => tuple.Item1 == ModifierTypes.Damage);

            int shown = 0;
            for (int i = 0; i < difs.Length; i++)
            {
                // FireRate is never listed. Damage is listed only when hasDOT holds, and its row
                // then shows the damage stat text.
                if (difs[i].Item1 == ModifierTypes.FireRate || (difs[i].Item1 == ModifierTypes.Damage && hasDOT == false))
                    continue;
                // Row 0 holds the level, so at most six differences fit; when shown reaches 6, the
                // test 7 >= 7 skips the rest.
                if (shown + 1 >= MaxParamsShown)
                    continue; // not enough widgets for unlimited modifiers count.
                shown++;

                // begin DPS for Spirit
                bool spiritTowerDps = (type.Id == "burst_fire_tower" || type.Id == "burst_fire_tower_foil") &&
                                      difs[i].Item1 == ModifierTypes.DPS;
                float valNew = spiritTowerDps ? GetSpiritTowerDPS(dmg.Item3, type) : difs[i].Item3;
                float valOld = spiritTowerDps ? GetSpiritTowerDPS(dmg.Item2, type) : difs[i].Item2;

                // End DPS for Spirit
                if (difs[i].Item1 == ModifierTypes.Range)
                {
                    range = difs[i].Item3;
                    valNew = UiUtils.RoundRange(valNew);
                    valOld = UiUtils.RoundRange(valOld);
                }
                else if (difs[i].Item1 == ModifierTypes.Duration)
                {
                    valNew = Mathf.Round(valNew * 10f) / 10f;
                    valOld = Mathf.Round(valOld * 10f) / 10f;
                }
                else
                {
                    valNew = Mathf.RoundToInt(valNew);
                    valOld = Mathf.RoundToInt(valOld);
                }

                _updates[shown].gameObject.SetActive(true);

                // Effectiveness and Damage rows ignore valOld and valNew and show the damage stat
                // computed from the current and the cloned modifiers.
                if (difs[i].Item1 == ModifierTypes.Effectiveness || difs[i].Item1 == ModifierTypes.Damage)
                {
                    _updates[shown].Key.text = TextManager.GetText("effectiveness_modifier_type_tooltip").ToUpper();
                    StatData damage = InfocardStatHelpers.GetStatValue(entity.Modifiers, type, null, CardStat.Damage);
                    _updates[shown].Value1.text = damage.AddValueToString();
                    damage = InfocardStatHelpers.GetStatValue(clonedModifiers, type, null, CardStat.Damage);
                    _updates[shown].Value2.text = damage.AddValueToString();
                }
                else
                {
                    _updates[shown].Key.text = TextManager.LocalizeEntityModifierType(difs[i].Item1).ToUpper();

                    if (difs[i].Item1 == ModifierTypes.DPS)
                    {
                        _updates[shown].Value1.text = InfocardStatHelpers.GetRoundedValue(valOld);
                        _updates[shown].Value2.text = InfocardStatHelpers.GetRoundedValue(valNew);
                    }
                    else
                    {
                        _updates[shown].Value1.text = valOld.ToString();
                        _updates[shown].Value2.text = valNew.ToString();
                    }
                }

                // Each row has its own table, which lays out its key and its two values.
                _updates[shown].Table.Reposition();
            }

            Ui.Get<SessionUiController>().EntityNotificationsPanel.SetTowerPlaceHolderRadius(range);

            _table.onReposition = OnReposition;
            // Setting repositionNow makes the table lay itself out on its next update and then
            // call OnReposition.
            _table.repositionNow = true;
        }

        void OnReposition()
        {
            var off = new Vector3(0, 15, 0);
            transform.localPosition = _anchor.localPosition + _offset + off;
            // The decor is shrunk to 50 and the anchors refreshed before measuring, so the bounds
            // follow the current content.
            _decor.height = 50;
            foreach (var widget in _anchoredElements)
            {
                widget.ResetAndUpdateAnchors();
            }

            var bounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform);

            // ConstrainRect returns the shift needed to bring the bounds inside the half-screen
            // rectangle, so any non-zero shift means the popup overflows.
            var constrain = NGUIMath.ConstrainRect(new Vector2(bounds.min.x, bounds.min.y),
                new Vector2(bounds.max.x, bounds.max.y),
                new Vector2(-_halfRootScreenHeight.x, -_halfRootScreenHeight.y),
                new Vector2(_halfRootScreenHeight.x, _halfRootScreenHeight.y));

            // The decor height is the content height plus 15 minus 5; for example, a height of 200
            // gives 210.
            _decor.height = (int) bounds.size.y + (int) off.y - 5;
            if (constrain.magnitude > 0.0f)
                transform.localPosition = _anchor.localPosition - _offset - new Vector3(0.0f, bounds.size.y, 0.0f) - off;

            // Anchors are refreshed again so that anchored widgets follow the new decor height and
            // position.
            foreach (var widget in _anchoredElements)
            {
                widget.ResetAndUpdateAnchors();
            }
        }

        /// <summary>
        /// Resets widths before content is filled: the decor to 402 (372 + 30) and the text widgets
        /// to DefaultWidth. It also hides the price block, which Show(CollectionCardView) turns
        /// back on for towers.
        /// </summary>
        void RestoreDecorAndParams()
        {
            _priceInfo.SetActive(false);
            _decor.width = 372 + 30;
            _ownerWidget.width = DefaultWidth;
            _towerName.width = DefaultWidth;
            _smallDescription.width = DefaultWidth;
            _tapToCancel.width = DefaultWidth;
            foreach (var widget in _anchoredElements)
            {
                widget.ResetAndUpdateAnchors();
            }
        }

        /// <summary>
        /// Sizes the decor the same way as OnReposition, but places the popup at the anchor plus 15
        /// and never constrains it to the screen.
        /// </summary>
        void OnMagicInfoReposition()
        {
            var off = new Vector3(0, 15, 0);
            transform.localPosition = _anchor.localPosition + off;
            _decor.height = 50;
            foreach (var widget in _anchoredElements)
            {
                widget.ResetAndUpdateAnchors();
            }

            var bounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform);
            _decor.height = (int) bounds.size.y + (int) off.y - 5;

            foreach (var widget in _anchoredElements)
            {
                widget.ResetAndUpdateAnchors();
            }
        }

        void OnCardViewReposition()
        {
            // The half screen size is recomputed from the root's pixel size adjustment instead of
            // using _halfRootScreenHeight.
            UIRoot root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();

            var pixelSizeAdjustment = root.pixelSizeAdjustment;
            Vector2 halfScreenSize = NGUITools.screenSize * pixelSizeAdjustment * 0.5f;
            
            Vector3 off = new Vector3(0, 15, 0);
            _decor.height = 50;

            foreach (UIWidget widget in _anchoredElements)
            {
                widget.ResetAndUpdateAnchors();
            }

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform);

            // Only the bounds used for the check are raised by 100; the transform itself does not
            // move here.
            if (_topLimited)
            {
                bounds = new Bounds(new Vector3(bounds.center.x, bounds.center.y + 100, 0), bounds.size);
            }

            Vector2 constrain = NGUIMath.ConstrainRect(new Vector2(bounds.min.x, bounds.min.y),
                new Vector2(bounds.max.x, bounds.max.y),
                new Vector2(-halfScreenSize.x, -halfScreenSize.y),
                new Vector2(halfScreenSize.x, halfScreenSize.y));

            _decor.height = (int) bounds.size.y + (int) off.y - 5;
            // A negative y shift means the top edge is off screen, so the popup moves down by 280
            // plus its height; a height of 200 gives 480.
            if (constrain.y < 0)
            {
                transform.localPosition += new Vector3(0, -280 - bounds.size.y, 0);
            }

            foreach (UIWidget widget in _anchoredElements)
            {
                widget.ResetAndUpdateAnchors();
            }
        }

        /// <summary>
        /// Stops any watch, deactivates the popup, and hides the owner widget, the stat blocks and
        /// every update row.
        /// </summary>
        public void Hide()
        {
            ClearCheckChange();
            gameObject.SetActive(false);
            HideAllParams();
        }
    }
}
