/*
 * Drives one stat row of the card info screen: SetMode works out the values for the Info, Fuse,
 * Evolve or Runes view and writes them into the base and bonus labels as NGUI color-tagged text.
 * The card, modifiers and view come from fields set by SetCardInstance and SetInfocardView, and
 * fall back to the window's current infocard when those fields are null. Show and hide run as
 * coroutines that wait for their clip before finishing. The increase animation replays bonus text
 * saved earlier through SaveAnimationState or SetAnimationState, so callers save before the labels
 * change and call AnimateIfNeeded or ShowAnimated afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;


namespace PWD.UserInterface
{
    public class InfocardStat : MonoBehaviour
    {
        [SerializeField] private CardStat _stat = CardStat.None;
        [SerializeField] private UILabel _baseValue;
        [SerializeField] private UILabel _addValue;
        [SerializeField] private GameObject _glow;
        [SerializeField] private UIAtlasedSprite _icon;
        [SerializeField] private GameObject _lightFade;
        [SerializeField] private GameObject _hardFade;
        [SerializeField] private UILabel _statName;
        [SerializeField] private bool _customIcon;

        /// <summary>
        /// Pending bonus text for the increase animation; an empty string means nothing is pending,
        /// which is what HasAnimationState tests.
        /// </summary>
        private string _animationText = string.Empty;
        private NewInfocard.ViewMode _mode;
        private IEnumerable<ICardInstance> _runes;
        /// <summary>
        /// Stats that the Evolve view shows as MAX instead of a computed value.
        /// </summary>
        private static readonly HashSet<CardStat> s_predefinedEvolveStats = new HashSet<CardStat>()
        {
            CardStat.MaxLevel, 
            CardStat.RuneCount, 
            CardStat.MaxUses
        };

        private ICardInstance _cardInstance;
        private EntityModifiers _entityModifiers;

        private InfocardView _view;

        /// <summary>
        /// Half-transparent white used to dim the icon while a fuse bonus is shown next to it.
        /// </summary>
        private readonly Color _fadeColor = new Color(1f, 1f, 1f, 0.5f);

        public CardStat Stat
        {
            get { return _stat; }
            set { _stat = value; }
        }

        public int Priority { get; set; }

        public string Text
        {
            get { return _baseValue.text; }
            set { _baseValue.text = value; }
        }

        /// <summary>
        /// Only captures the bonus label while it is visible, so a hidden label leaves any earlier
        /// saved text untouched.
        /// </summary>
        public void SaveAnimationState()
        {
            if (_addValue.gameObject.activeSelf)
            {
                _animationText = _addValue.text;
            }
        }

        public void ClearAnimationState()
        {
            _animationText = string.Empty;
        }

        public void SetAnimationState(string value)
        {
            _animationText = value;
        }

        public bool HasAnimationState()
        {
            return _animationText != string.Empty;
        }

        /// <summary>
        /// Plays the increase clip once and clears the saved text, so a second call does nothing
        /// until a new state is saved.
        /// </summary>
        public void AnimateIfNeeded()
        {
            if (HasAnimationState())
            {
                _addValue.text = _animationText;
                GetComponent<Animation>().Play("infocardstat_increase");
                ClearAnimationState();
            }
        }

        /// <summary>
        /// Respects NeedShow, so a stat with nothing to show stays inactive, while Disable hides
        /// unconditionally.
        /// </summary>
        public void Enable()
        {
            if (NeedShow())
            {
                gameObject.SetActive(true);
            }
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// False unless this row's view is the card info's current view; otherwise true when the
        /// active runes give a rune bonus, a value without rune bonus, or when runes already in the
        /// card affect the stat.
        /// </summary>
        public bool HasRuneValue
        {
            get
            {
                if (_view != CardInfo.CurrentView)
                {
                    return false;
                }
                bool containHint;
                bool containDisabled;
                bool containDisabledByExay;
                // Refreshes the cached _runes as a side effect of reading this property; the out
                // flags are not used here.
                _runes = CardInfo.RunesPanel.GetRunesActiveRunes(out containHint, out containDisabled, out containDisabledByExay);
                // MaxUpgrades is judged only by the rune value of the MaxUpgradeLevel modifier.
                if (_stat == CardStat.MaxUpgrades)
                {
                    return InfocardStatHelpers.GetModValueForRune(CardInstance,
                            ModifierTypes.MaxUpgradeLevel, Stat, _runes) > 0;
                }
                return InfocardStatHelpers.GetStatRuneBonus(Stat, CardInstance, _runes).Value > 0 ||
                    InfocardStatHelpers.GetStatWithoutRuneBonus(Stat, CardInstance, _runes).Value > 0 ||
                    HasRuneInCardValue();
            }
        }
        
        /// <summary>
        /// Prefers the card passed to SetCardInstance, otherwise the card info's current card;
        /// EntityModifiers and View follow the same fallback pattern.
        /// </summary>
        private ICardInstance CardInstance
        {
            get { return _cardInstance ?? CardInfo.CardInstance; }
        }
        
        private EntityModifiers EntityModifiers
        {
            get { return _entityModifiers ?? View.EntityModifiers; }
        }

        private InfocardView View
        {
            get { return _view ?? Ui.Get<WindowController>().NewInfocard.CurrentView; }
        }

        private NewInfocard CardInfo
        {
            get { return Ui.Get<WindowController>().NewInfocard; }
        }

        /// <summary>
        /// Checks runes already placed in the card through three sources (the stat's current
        /// modifier type, the upgrade bonus and the percent-bonus modifier type); any positive
        /// value is enough.
        /// </summary>
        public bool HasRuneInCardValue()
        {
            if (_view != CardInfo.CurrentView)
            {
                return false;
            }
            return InfocardStatHelpers.GetModValueForRune(CardInstance,
                    InfocardStatHelpers.GetCurrentModType(Stat), Stat, View.GetRunesInCard()) > 0 || 
                InfocardStatHelpers.GetUpgradeBonus(CardInstance, Stat, View.GetRunesInCard()) > 0 || 
                InfocardStatHelpers.GetModValueForRune(CardInstance,
                    InfocardStatHelpers.GetModTypePercentBonus(Stat), Stat, View.GetRunesInCard()) > 0;
        }
        
        /// <summary>
        /// Reapplies the last mode so the labels show the new card immediately.
        /// </summary>
        public void SetCardInstance(ICardInstance cardInstance, EntityModifiers entityModifiers = null)
        {
            _cardInstance = cardInstance;
            _entityModifiers = entityModifiers;
            SetMode(_mode);
        }

        public void HideAnimated()
        {
            StartCoroutine(HideDelayed());
        }

        public void ShowAnimated()
        {
            // An inactive row starts at alpha 0.1 so the show clip begins from nearly transparent.
            if (!gameObject.activeSelf)
            {
                GetComponent<UIAtlasedSprite>().color = new Color(1, 1, 1, 0.1f);
                gameObject.SetActive(true);
            }
            StartCoroutine(ShowDelayed());
        }

        private System.Collections.IEnumerator ShowDelayed()
        {
            Animation anim = GetComponent<Animation>();
            anim.Play("infocardstat_show");
            // Waits for the show clip's length, then plays any pending increase text.
            yield return new WaitForSeconds(anim["infocardstat_show"].length);
            AnimateIfNeeded();
        }

        private System.Collections.IEnumerator HideDelayed()
        {
            Animation anim = GetComponent<Animation>();
            anim.Play("infocardstat_hide");
            yield return new WaitForSeconds(anim.clip.length);
            Disable();
            // Restores the full white tint after the row has been hidden.
            GetComponent<UIAtlasedSprite>().color = Color.white;
        }

        public void SetInfocardView(InfocardView view)
        {
            _view = view;
        }

        /// <summary>
        /// Clears glow, fades and icon tint first so nothing from the previous mode carries over.
        /// </summary>
        public void SetMode(NewInfocard.ViewMode mode)
        {
            if (_glow != null)
            {
                _glow.SetActive(false);
            }
            if (_lightFade != null)
            {
                _lightFade.SetActive(false);
            }
            if (_hardFade != null)
            {
                _hardFade.SetActive(false);
            }
            _mode = mode;
            if (_icon != null)
            {
                _icon.color = Color.white;
                if (_customIcon)
                {
                    SetIcon();
                }
            }
            // Full stat value; each mode below adjusts or decorates it.
            StatData result = InfocardStatHelpers.GetStatValue(CardInstance, EntityModifiers, Stat);

            switch (mode)
            {
                case NewInfocard.ViewMode.Info:
                    Dictionary<CardStat, StatData> fuseStats = Ui.Get<WindowController>().NewInfocard.FuseStatsValues;
                    // Info shows the value without the fuse contribution, e.g. a value of 120 with
                    // a fuse entry of 20 shows 100.
                    if (fuseStats.ContainsKey(Stat))
                    {
                        result.Value -= fuseStats[Stat].Value;
                        result.AddValue = result.AddValue - fuseStats[Stat].AddValue;
                    }
                    _baseValue.text = result.ToString(true);
                    if (_statName != null)
                    {
                        _statName.text = LocalizeStat() + ":";
                    }
                    if (_addValue != null)
                    {
                        _addValue.gameObject.SetActive(false);
                    }
                    break;
                case NewInfocard.ViewMode.Fuse:
                    // Rows without a bonus label show the fuse bonus inline in green after the
                    // value.
                    if (_addValue == null)
                    {
                        _baseValue.text = string.Format("{0}+[00FF00]{1}[-]", result,
                            InfocardStatHelpers.GetStatFuseBonus(Stat, CardInstance));
                    }
                    else
                    {
                        StatData fuseBonus = InfocardStatHelpers.GetStatFuseBonus(Stat, CardInstance);
                        // The bonus label appears, and the icon dims, only when the fuse bonus is
                        // positive.
                        _addValue.gameObject.SetActive(fuseBonus.Value > 0);
                        _icon.color = fuseBonus.Value > 0 ? _fadeColor : Color.white;
                        _baseValue.text = result.ToString(true);
                        _addValue.text = string.Format("[00FF00]+{0}[-]", fuseBonus.ToString(true));
                    }
                    break;
                case NewInfocard.ViewMode.Evolve:
                    // Evolve shows the bonus for the card's current rarity, and only while that
                    // rarity is below 6.
                    SecureInt sRarity = CardInstance.Upgrades.Rarity;
                    if (_addValue != null && sRarity < 6)
                    {
                        _addValue.text = "+" + InfocardStatHelpers.GetStatEvolveBonus(_stat, CardInstance, (int)sRarity);
                        _addValue.gameObject.SetActive(true);
                    }
                    if (s_predefinedEvolveStats.Contains(_stat))
                    {
                        _baseValue.text = "MAX";
                    }
                    else
                    {
                        // Non-MAX stats show the value at the card's rarity with the light fade
                        // on.
                        StatData data = InfocardStatHelpers.GetStatValue(CardInstance, _entityModifiers, _stat, (int) sRarity);
                        _baseValue.text = data.ToString();
                        if (_lightFade != null)
                        {
                            _lightFade.SetActive(true);
                        }
                    }
                    break;
                case NewInfocard.ViewMode.Runes:
                    bool containDisabled = false;
                    bool containHint = false;
                    bool containDisabledByExay = false;
                    // Builds temporary card instances from the card's non-null rune slots so the
                    // runes panel can evaluate them.
                    var activeRunes = CardInstance.Upgrades.ActiveRunes.Where(rune => rune != null).Select(rune => 
                        CardInstanceHelper.InstantiateCardWithRarity(rune.CardTypeId, (int)rune.Rarity, CurrencyAction.Temporary)).ToArray();
                    _runes = Ui.Get<WindowController>().NewInfocard.RunesPanel.GetRunesActiveRunes(out containHint, 
                        out containDisabled, out containDisabledByExay, activeRunes);
                    float baseResult = InfocardStatHelpers.GetUpgradeBonus(CardInstance, Stat, _runes);
                    // With a single rune and a positive upgrade bonus, the bonus shows as a yellow
                    // percentage, signed minus for cooldown, e.g. 15 on a cooldown stat shows
                    // "-15%"; the "#" format rounds to a whole number.
                    if (_addValue != null && Stat != CardStat.MaxUpgrades && CardInfo.RunesPanel.SingleRune && baseResult > 0)
                    {
                        _addValue.gameObject.SetActive(true);
                        _baseValue.text = string.Format("{0}", result);
                        _addValue.color = Color.white;
                        _addValue.text = string.Format("[FFFF00]{1}{0:#}%[-]", baseResult, 
                            InfocardStatHelpers.GetCurrentModType(Stat) == ModifierTypes.UseCooldown ? "-" : "+");
                    }
                    else if (_addValue == null)
                    {
                        _baseValue.text = string.Format("{0}+[00FF00]{1}[-]", result.Value, 
                            InfocardStatHelpers.GetStatFuseBonus(Stat, CardInstance));
                    }
                    else
                    {
                        StatData baseValue = InfocardStatHelpers.GetStatWithoutRuneBonus(Stat, CardInstance, _runes);
                        // When the runes include a hint or a disabled rune, the shown bonus is the
                        // value without rune bonus instead of the rune bonus.
                        StatData addValue = containHint || containDisabled
                            ? baseValue
                            : InfocardStatHelpers.GetStatRuneBonus(Stat, CardInstance, _runes);
                        _addValue.gameObject.SetActive(addValue.Value > 0);
                        // A negative bonus is clamped to zero after the label visibility is
                        // decided.
                        if (addValue.Value <= 0)
                        {
                            addValue.Value = 0;
                        }
                        float currentValue = result.Value;
                        float bonusValue = addValue.Value;
                        // Damage splits whole and fractional parts: current 12.3 with bonus 2.6
                        // gives fraction 0.3, so current becomes 12 and bonus 2.9, then floored to
                        // 2; current 12.7 keeps bonus 2.6, floored to 2, and current rounds to 13.
                        if (InfocardStatHelpers.GetCurrentModType(Stat) == ModifierTypes.Damage)
                        {
                            if (containHint || containDisabled)
                            {
                                // With a hint or disabled rune, the bonus is rounded to two
                                // decimals and taken out of the current value first.
                                bonusValue = Mathf.Round(bonusValue*100)/100 ;
                                currentValue -= bonusValue;
                            }
                            var fractPart = currentValue - Mathf.Floor(currentValue);
                            if (fractPart < 0.5)
                            {
                                currentValue = Mathf.Floor(currentValue);
                                bonusValue += fractPart;
                            }
                            else
                            {
                                if (bonusValue > 1)
                                    bonusValue = Mathf.Floor(bonusValue);
                            }
                            currentValue = Mathf.Round(currentValue);
                            if (bonusValue > 1)
                                bonusValue = Mathf.Floor(bonusValue);
                        }
                        else
                        {
                            if (containHint || containDisabled)
                            {
                                currentValue -= bonusValue;
                            }
                        }
                        
                        // Cooldown flips the sign: a disabled rune shows red "-" normally and red
                        // "+" for cooldown, and disabled-by-Exay shows green, winning when both
                        // flags are set because it is checked last.
                        var reverseColor = InfocardStatHelpers.GetCurrentModType(Stat) == ModifierTypes.UseCooldown;
                        string hintColor = "[FFFFFF]";
                        var hintSign = string.Empty;
                        if (containDisabled)
                        {
                            hintSign = reverseColor ? "+" : "-";
                            hintColor = "[FF0000]";
                        }
                        if (containDisabledByExay)
                        {
                            hintSign = reverseColor ? "-" : "+";
                            hintColor = "[00FF00]";
                        }
                        _baseValue.gameObject.SetActive(true);
                        // With an AddValue the bonus goes through GetRoundedValue; without one it
                        // keeps up to one decimal, e.g. 3.0 shows "3" and 2.4 shows "2.4".
                        string firstVal = addValue.AddValue.HasValue ? 
                            string.Format("{0}", InfocardStatHelpers.GetRoundedValue(bonusValue)) : 
                            string.Format("{0:0.#}", bonusValue);
                        // Text is color, sign, bonus, optional "+AddValue" and postfix, closed by
                        // [-], e.g. "[FF0000]-5%[-]".
                        _baseValue.text = string.Format("{3}{1}{0}{2}{4}[-]",
                            firstVal,
                            hintSign,
                            addValue.AddValue.HasValue
                                ? string.Format("+{0}", InfocardStatHelpers.GetRoundedValue(addValue.AddValue.Value))
                                : string.Empty,
                            hintColor, result.Postfix);
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps the stat to a sprite name; None leaves the name empty and any stat not listed
        /// throws.
        /// </summary>
        private void SetIcon()
        {
            string spriteName = string.Empty;
            switch (Stat)
            {
                case CardStat.None:
                    break;
                case CardStat.Damage:
                    spriteName = "icon_damage";
                    break;
                case CardStat.FireRate:
                    spriteName = "icon_speed";
                    break;
                case CardStat.Range:
                    spriteName = "icon_range";
                    break;
                case CardStat.Price:
                    spriteName = "icon_price";
                    break;
                case CardStat.MaxHP:
                    spriteName = "icon_maxhp";
                    break;
                case CardStat.Accuracy:
                    spriteName = "icon_accuracy";
                    break;
                case CardStat.MoveSpeed:
                    spriteName = "icon_speed";
                    break;
                case CardStat.HPAura:
                    spriteName = "icon_hpaura";
                    break;
                case CardStat.Resistance:
                    spriteName = "icon_resistance";
                    break;
                case CardStat.ResistanceAura:
                    spriteName = "icon_resistanceaura";
                    break;
                case CardStat.MaxUses:
                    spriteName = "icon_speed";
                    break;
                case CardStat.MaxLevel:
                    spriteName = "icon_speed";
                    break;
                case CardStat.Uses:
                    spriteName = "icon_speed";
                    break;
                case CardStat.Level:
                    spriteName = "icon_speed";
                    break;
                case CardStat.RuneCount:
                    spriteName = "icon_speed";
                    break;
                case CardStat.Cooldown:
                    spriteName = "icon_cooldown";
                    break;
                case CardStat.MaxUpgrades:
                    spriteName = "icon_magicduration";
                    break;
                case CardStat.Chance:
                    spriteName = "icon_chance";
                    break;
                case CardStat.EffectDuration:
                    spriteName = "effectduration";
                    break;
                case CardStat.MagicDuration:
                    spriteName = "magic_duration";
                    break;
                case CardStat.EffectPower:
                    spriteName = "icon_spellduration";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Keeps the aspect ratio at height 50 in Runes and 100 elsewhere, e.g. 80x100 becomes
            // 40x50; integer division drops any remainder.
            var iconHeight = _mode == NewInfocard.ViewMode.Runes ? 50 : 100;
            int iconWidth = _icon.width * iconHeight / _icon.height;
            _icon.height = iconHeight;
            _icon.width = iconWidth;

            // Skips setting the sprite and redrawing when the name is already current.
            if (spriteName == _icon.GetSpriteName())
                return;

            _icon.SetSpriteName(spriteName);
            _icon.ForceRedrawAndSnap();
        }

        private string LocalizeStat()
        {
            // Damage on anything other than a tower uses its own title key instead of the modifier
            // name.
            if (
                Stat == CardStat.Damage
                && CardInstance.Kind != CardInstanceKind.Tower
            ) {
                return TextManager.ParseAndFormat("damage_title");
            }
            return TextManager.LocalizeEntityModifierType(InfocardStatHelpers.GetCurrentModType(Stat));
        }

        /// <summary>
        /// Zero or negative fuseLevel and null runes default to the current infocard card; only a
        /// MaxHP entry with a nonzero Item2 yields a nonzero result, Item3 over Item2 times 100.
        /// </summary>
        private float GetBossAura(ModifierTypes type, int fuseLevel = 0, ActiveRune[] activeRunes = null)
        {
            var infocard = Ui.Get<WindowController>().NewInfocard;
            fuseLevel = fuseLevel > 0 ? fuseLevel : infocard.CardInstance.Upgrades.FuseLevel;
            activeRunes = activeRunes ?? infocard.CardInstance.Upgrades.ActiveRunes;
            var diff = EntityBuilder.TestApplayBossAuraDiff(infocard.CardInstance.CardType.Id, fuseLevel, activeRunes);
            var tuple = diff.FirstOrDefault(tuple1 => tuple1.Item1 == type);
            if (tuple == null) return 0;
            if (type != ModifierTypes.MaxHP || tuple.Item2 == 0) return 0;
            return tuple.Item3 / tuple.Item2 * 100;
        }

        /// <summary>
        /// MagicDuration, and Range on totem cards, show only with a positive value; every other
        /// stat always shows.
        /// </summary>
        public bool NeedShow()
        {
            switch (Stat)
            {
                case CardStat.MagicDuration:
                    return InfocardStatHelpers.GetStatValue(CardInstance, EntityModifiers, Stat).Value > 0;
                case CardStat.Range:
                    if (CardInstance.CardType is TotemCardType)
                    {
                        return InfocardStatHelpers.GetStatValue(CardInstance, EntityModifiers, Stat).Value > 0;
                    }
                    else
                    {
                        return true;
                    }
                default:
                    return true;
            }
        }
    }
}
