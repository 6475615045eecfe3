/*
 * Turns placeholder keys found in description text into display strings. Each Context subclass
 * implements Resolve(key, ref value, ref result), and contexts are chained into one multicast
 * ContextKeyResolver. Every link sees the same value and result and returns at once when result is
 * already true, so the first link that recognises a key wins. Entity contexts read current stats
 * from a modifier set and, during a fuse or evolve preview, from a second 'after' set; they format
 * the current value and keep the gain in _addValue, which FormatValue then colours and appends.
 * Rune, ship-talent and crew contexts read rune settings, the player profile's ship talents and
 * crew modifier settings.
 */
using System;
using System.Linq;
using UnityEngine;

public partial class Contexts 
{
    /// <summary>
    /// Six-digit hex colour codes placed inside the [c][RRGGBB]…[-][/c] markup by FormatValue: the
    /// first for the main value when Colored is set, the second for the '+gain' suffix.
    /// </summary>
    private const string PARAMS_COLOR = "000000";
    private const string ADD_PARAMS_COLOR = "006400";

    /// <summary>
    /// Keys that the talent, crew and entity contexts match exactly (UniversalRuneContext matches
    /// 'value' as a prefix). 'value' is the current number, 'value_inc' the gain from the next
    /// level, and 'value_sum' and 'value_sum_round' their total, unrounded or rounded to a whole
    /// number.
    /// </summary>
    protected const string VALUE_KEY = "value";
    protected const string VALUE_INCREASE_KEY = "value_inc";
    protected const string VALUE_SUM_KEY = "value_sum";
    protected const string VALUE_SUM_KEY_ROUND = "value_sum_round";
    /// <summary>
    /// Ready-made templates in the same colour markup; the decimal ones show at most one decimal
    /// place, so a gain of 2.46 is printed as '+2.5' inside the tags.
    /// </summary>
    protected const string GREEN_DECIMAL_TEMPLATE = "([c][00FF00]+{0:0.#}[-][/c])";
    protected const string BLUE_DECIMAL_TEMPLATE = "([c][0000FF]+{0:0.#}[-][/c])";
    protected const string SIMPLEGREEN_DECIMAL_TEMPLATE = "[c][00FF00]{0:0.#}[-][/c]";
    protected const string GREEN_COLOR_TEMPLATE = "[c][00FF00]{0}[-][/c]";
    /// <summary>
    /// Custom numeric formats that drop trailing zeros: 3.14159 gives '3.142', '3.14' and '3.1',
    /// and 2 is shown as '2' by all three.
    /// </summary>
    protected const string FLOATING_THOUSAND_TEMPLATE = "{0:0.###}";
    protected const string FLOATING_HUNDRED_TEMPLATE = "{0:0.##}";
    protected const string FLOATING_DECIMAL_TEMPLATE = "{0:0.#}";

    /// <summary>
    /// Base of every resolver. Most subclasses follow one convention: return at once when result is
    /// already true, and otherwise set value and result only for keys they recognise.
    /// </summary>
    public abstract class Context
    {
        /// <summary>
        /// Implementations write the display text to value and set result to true once they have
        /// handled the key; value arrives holding whatever earlier links in the chain left there.
        /// </summary>
        public abstract void Resolve(string key, ref string value, ref bool result);

        /// <summary>
        /// The conversion binds the instance's virtual Resolve, so the subclass override runs when
        /// the delegate is invoked.
        /// </summary>
        public static implicit operator ContextKeyResolver(Context context)
        {
            return context.Resolve;
        }

        /// <summary>
        /// Combining two contexts gives a multicast delegate that calls lhs first and then rhs with
        /// the same ref arguments, so rhs sees result already true when lhs handled the key.
        /// </summary>
        public static ContextKeyResolver operator +(Context lhs, Context rhs)
        {
            return (ContextKeyResolver)lhs + (ContextKeyResolver)rhs;
        }

        /// <summary>
        /// Lets a chain keep growing: in a + b + c the first + yields a delegate and this overload
        /// appends c. If lhs is null, delegate combination gives just rhs.
        /// </summary>
        public static ContextKeyResolver operator +(ContextKeyResolver lhs, Context rhs)
        {
            return lhs + (ContextKeyResolver)rhs;
        }
    }

    /// <summary>
    /// Input for the entity contexts. Upgrade selects a before/after preview: Fuse reads
    /// OldFuseLevel and Evolve reads OldRarity to rebuild the 'before' stats, while CardInstance
    /// supplies the 'after' ones. CardInstance must be set whenever Upgrade is not None, or the
    /// EntityContextBase constructor throws.
    /// </summary>
    public struct ContextKeyResolverParams
    {
        public enum UpgradeType
        {
            None,
            Fuse,
            Evolve
        }

        /// <summary>
        /// Card type id. It selects the settings and, in GetEntityContext, the specialised
        /// contexts.
        /// </summary>
        public string Id;
        public PWD.ICardInstance CardInstance;
        /// <summary>
        /// Ready-built modifiers used instead of building them from CardInstance; they are read
        /// only when Upgrade is None.
        /// </summary>
        public PWD.EntityModifiers Modifiers;
        public UpgradeType Upgrade;
        /// <summary>
        /// When true, FormatValue wraps the value and the gain in colour markup.
        /// </summary>
        public bool Colored;

        /// <summary>
        /// Fuse level the card had before the fuse, used to rebuild the 'before' stats for a Fuse
        /// preview.
        /// </summary>
        public int OldFuseLevel;
        /// <summary>
        /// Rarity the card had before evolving, used for the 'before' stats of an Evolve preview,
        /// including the volcano tower's spawned-entity stats.
        /// </summary>
        public int OldRarity;

        /// <summary>
        /// True for Fuse and Evolve. Every gain computation, and the appending of _addValue,
        /// depends on it.
        /// </summary>
        public bool HasUpgrade
        {
            get { return this.Upgrade != UpgradeType.None; }
        }
    }

    /// <summary>
    /// Rune whose affected stat comes from the target card. 'stat:' keys name that stat, and
    /// 'value' or 'valueN' keys show the N-th modifier of the rune at its rarity; all other keys go
    /// to RuneContext.
    /// </summary>
    public class UniversalRuneContext : RuneContext
    {
        /// <summary>
        /// Built only when a target card is given; while it is null, 'stat:' shows the raw name
        /// from the key.
        /// </summary>
        private PWD.EntityModifiers _entityModifiers;
        private PWD.EntitySettings _settings;

        public UniversalRuneContext(PWD.RuneCardType cardType, int rarity, PWD.ICardInstance forCard) : base(cardType, rarity, forCard)
        {
            _settings = cardType.EntitySettings;
            if (forCard != null)
            {
                _entityModifiers = PWD.EntityBuilder.BuildEntityModifiers(forCard);
            }
        }
        public override void Resolve(string key, ref string value, ref bool result)
        {
            // Nothing resolves for a rune with no modifiers at its rarity, so the base 'effect:'
            // and 'mod:' handling is skipped too.
            if (result || _modifiers.Length == 0)
            {
                return;
            }

            // 'stat:' is five characters long, so 'stat:Damage' yields 'Damage'. That raw text is
            // shown when the target card has no universal modifier; otherwise the localized
            // modifier name is shown.
            if (key.StartsWith("stat:"))
            {
                var type = key.Substring(5);

                if (_entityModifiers == null || _entityModifiers.UnivarsalModifier == PWD.ModifierTypes.None)
                {
                    value = type;
                }
                else
                {
                    value = PWD.TextManager.LocalizeEntityModifierType(_entityModifiers.UnivarsalModifier);
                }

                result = true;
            }
            else if (key.StartsWith(VALUE_KEY))
            {
                if (_modifiers.Length == 0)
                {
                    Log.Warning(LogChannels.Templates, "Rune {0} don't have any modifier.", _settings.Key);
                }
                else
                {
                    // Plain 'value' picks the first modifier. For a longer key, the text after
                    // 'value' is parsed as a 1-based index: 'value2' gives pos 1, and an index
                    // past the end falls back to 0. A non-numeric suffix such as '_inc' in
                    // 'value_inc' also leaves pos at 0, because int.TryParse writes 0 when it
                    // fails.
                    var pos = 0;
                    if (key.Length != VALUE_KEY.Length)
                    {
                        var numStr = key.Substring(5);
                        if (int.TryParse(numStr, out pos))
                        {
                            pos--;
                            if (pos >= _modifiers.Length)
                            {
                                pos = 0;
                            }
                        }
                    }

                    // At most one decimal is shown: a modifier value of 12.27 appears as '12.3'.
                    value = string.Format(FLOATING_DECIMAL_TEMPLATE, _modifiers[pos].Value);
                    result = true;
                }
            }

            // Runs even after this method has set result. RuneContext.Resolve then returns
            // immediately, so it only acts on keys not handled above.
            base.Resolve(key, ref value, ref result);
        }
    }

    /// <summary>
    /// Resolves rune text. 'effect:' chooses between the rune's generic effect name and the target
    /// card's own localized rune ability, and 'mod:' shows one modifier of the rune at the given
    /// rarity.
    /// </summary>
    public class RuneContext : Context
    {
        private PWD.ICardInstance _forCard;
        /// <summary>
        /// Modifier settings of the rune at the rarity passed to the constructor, copied into an
        /// array; UniversalRuneContext reads it too.
        /// </summary>
        protected PWD.ModifierSettings[] _modifiers;
        private PWD.RuneCardType _cardType;

        public RuneContext(PWD.RuneCardType cardType, int rarity, PWD.ICardInstance forCard)
        {
            _cardType = cardType;
            // Only the rarity given here is ever shown; a rune at another rarity needs a new
            // context.
            _modifiers = cardType.EntitySettings.GetModifiersForRarity(rarity).ToArray();
            _forCard = forCard;
        }

        /// <summary>
        /// Maps the target card's kind to the single category flag a rune must carry to apply to
        /// it. A null card or an unlisted kind gives None.
        /// </summary>
        private PWD.UseCategories GetCategory(PWD.ICardInstance card)
        {
            if (card == null)
            {
                return PWD.UseCategories.None;
            }

            switch (card.Kind)
            {
                case PWD.CardInstanceKind.Magic: return PWD.UseCategories.ForMagic;
                case PWD.CardInstanceKind.Tower: return PWD.UseCategories.ForTower;
                case PWD.CardInstanceKind.Creep: return PWD.UseCategories.ForBoss;
                default: return PWD.UseCategories.None;
            }
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || _modifiers.Length == 0)
            {
                return;
            }

            // 'effect:' is seven characters long, so 'effect:burn' yields 'burn'. That text is
            // shown whenever the target card cannot use the rune's ability.
            if (key.StartsWith("effect:"))
            {
                var effectKey = key.Substring(7);

                // Computed before the loop even when _forCard is null; GetCategory returns None in
                // that case.
                var bitCaregory = GetCategory(_forCard);
                bool toHitChanceBonus = false;
                bool durationTime = false;
                bool efectiveness = false;
                // Only the first modifier of one of these three types sets a flag, because each
                // branch breaks the loop. A rune whose first such modifier is Effectiveness never
                // has RuneAffectsChance checked.
                foreach (var modifier in _modifiers)
                {
                    if (modifier.ModType == PWD.ModifierTypes.ToHitChanceBonus)
                    {
                        toHitChanceBonus = true;
                        break;
                    }
                    else if (modifier.ModType == PWD.ModifierTypes.Effectiveness)
                    {
                        efectiveness = true;
                        break;
                    }
                    else if (modifier.ModType == PWD.ModifierTypes.DurationPercentBonus)
                    {
                        durationTime = true;
                        break;
                    }
                }

                // The category test passes when the rune's Category contains the flag. When
                // GetCategory returns None the mask is 0, x & 0 equals 0, and the test passes, so
                // an unmapped card kind with a non-null card reaches the else branch.
                if (_forCard == null || (_cardType.Category & bitCaregory) != bitCaregory)
                {
                    value = effectKey;
                    result = true;
                }
                else
                {
                    var card = _forCard.CardType as PWD.EntityCardType;
                    // Falls back to the effect text in three cases: the target is not an entity
                    // card, the flagged stat is one the card says runes do not affect, or the card
                    // has no rune ability text key.
                    if (card == null
                        || (toHitChanceBonus && !card.RuneAffectsChance)
                        || (efectiveness && !card.RuneAffectsEffectiveness)
                        || (durationTime && !card.RuneAffectsDuration)
                        || string.IsNullOrEmpty(card.RuneAbilityLocalizationKey))
                    {
                        value = effectKey;
                        result = true;
                    }
                    else
                    {
                        // The target card's own ability text replaces the rune's generic effect
                        // name.
                        value = PWD.TextManager.GetText(card.RuneAbilityLocalizationKey);
                        result = true;
                    }
                }
            }
            else if (key.StartsWith("mod:"))
            {
                var type = key.Substring(4);
                // Enum.IsDefined is case-sensitive, so the name after 'mod:' must match an enum
                // member exactly. Unknown names are logged and left for later links in the chain.
                if (!Enum.IsDefined(typeof (PWD.ModifierTypes), type))
                {
                    Log.Warning(LogChannels.UI, "Modifier Type {0} for localization was not found.", type);
                    return;
                }

                PWD.ModifierTypes modifier = (PWD.ModifierTypes)Enum.Parse(typeof(PWD.ModifierTypes), type, true);
                // Shows the first rune modifier of that type, or 0 when the rune has none.
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, GetModValue(modifier));
                result = true;
            }
        }

        protected float GetModValue(PWD.ModifierTypes type)
        {
            return GetModValue(type, _modifiers);
        }

        /// <summary>
        /// Returns the first non-null setting of the given type, or 0 when none matches, so a
        /// missing modifier displays as '0'.
        /// </summary>
        protected float GetModValue(PWD.ModifierTypes type, System.Collections.Generic.IEnumerable<PWD.ModifierSettings> modifiers)
        {
            var conditon = modifiers.FirstOrDefault(s => s != null && s.ModType == type);

            return conditon != null ? conditon.Value : 0;
        }
    }

    /// <summary>
    /// Answers a single 'mod:' key with a value the caller supplies, which lets a precomputed total
    /// of one modifier type be shown. Keys for other types fall through.
    /// </summary>
    public class RuneStatSumContext : Context
    {
        private PWD.ModifierTypes _type;
        private float _value;

        public RuneStatSumContext(PWD.ModifierTypes type, float value)
        {
            _type = type;
            _value = value;
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result)
            {
                return;
            }

            if (key.StartsWith("mod:"))
            {
                var type = key.Substring(4);
                // Parsed ignoring case. A name outside the enum makes Enum.Parse throw an
                // ArgumentException.
                var modifier = (PWD.ModifierTypes)Enum.Parse(typeof(PWD.ModifierTypes), type, true);

                if (this._type == modifier)
                {
                    value = string.Format(FLOATING_DECIMAL_TEMPLATE, _value);
                    result = true;
                }
            }
        }
    }

    /// <summary>
    /// Resolves a ship talent's description from the player profile's ship manager. 'value' is the
    /// current bonus and 'value_inc' the green gain from the next level; both are scaled to percent
    /// for LeagueMineCostCut and NodeSpawnCDReduction.
    /// </summary>
    public class TalentContext : Context
    {
        private PWD.ShipTalentType _selectedTalent;
        private int _talentlevel;

        public TalentContext(PWD.ShipTalentType selectedTalent)
        {
            _selectedTalent = selectedTalent;
            
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            // A None talent leaves every key to later links.
            if (result || this._selectedTalent == PWD.ShipTalentType.None)
            {
                return;
            }

            // Matches only the exact key 'value', unlike the prefix match in UniversalRuneContext.
            if (string.Equals(VALUE_KEY, key))
            {
                var val = GetTalentValue(_selectedTalent);
                // These two bonuses are fractions shown as percent, so 0.15 becomes '15'. The
                // count-like talents are floored, so 2.9 becomes '2'. All others keep one decimal.
                switch (_selectedTalent)
                {
                    case PWD.ShipTalentType.LeagueMineCostCut:
                    case PWD.ShipTalentType.NodeSpawnCDReduction:
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, val*100);
                        break;

                    case PWD.ShipTalentType.StartPrime:
                    case PWD.ShipTalentType.OrdersQuantity:
                    case PWD.ShipTalentType.MineReward:
                    case PWD.ShipTalentType.NodesQuantity:
                        value = Mathf.FloorToInt(val).ToString();
                        break;

                    default:
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, val);
                        break;
                }

                result = true;
            }
            else if (string.Equals(VALUE_INCREASE_KEY, key))
            {
                // At or past the maximum level there is no next step, so the gain shows as a plain
                // '0' without colour markup.
                var levelMax =  PWD.Core.PlayerProfile.ShipManager.GetTalentLevel(_selectedTalent) >= PWD.Core.PlayerProfile.ShipManager.GetTalentMaxLevel(_selectedTalent);

                var diff = PWD.Core.PlayerProfile.ShipManager.GetTalentNextLevelDiff(_selectedTalent);
                var toLocalize = string.Empty;
                switch (_selectedTalent)
                {
                    case PWD.ShipTalentType.LeagueMineCostCut:
                    case PWD.ShipTalentType.NodeSpawnCDReduction:
                        // Uses two decimals here, against one for 'value': a next-level diff of
                        // 0.025 for a percent talent shows as '2.5'.
                        toLocalize = string.Format(FLOATING_HUNDRED_TEMPLATE, diff*100);
                        break;

                    default:
                        toLocalize = string.Format(FLOATING_HUNDRED_TEMPLATE, diff);
                        break;
                }

                value = levelMax ? "0" : string.Format(GREEN_COLOR_TEMPLATE,  toLocalize);
                result = true;
            }
        }

        /// <summary>
        /// Current bonus for the talent as the ship manager reports it, in the talent's raw units.
        /// It is read at resolve time, so it follows the player's current level.
        /// </summary>
        protected float GetTalentValue(PWD.ShipTalentType type)
        {
            return PWD.Core.PlayerProfile.ShipManager.GetTalentBonus(type);
        }
    }

    /// <summary>
    /// Crew-member description. The constructor folds the base value and the rarity, use-count and
    /// fuse-level bonuses from the crew card's settings into one number in _value; Resolve formats
    /// that number by talent type.
    /// </summary>
    private class HeroDescriptionContext : Context
    {
        private readonly float _value;
        private readonly int _efficiency;
        /// <summary>
        /// Stays None, and _value stays 0, when the constructor returns early on missing or
        /// mistyped modifiers.
        /// </summary>
        private readonly PWD.CrewMemberTalentType _talentType = PWD.CrewMemberTalentType.None;

        public HeroDescriptionContext(PWD.ICardInstance card, int heroEfficiencyLevel)
        {
            _efficiency = heroEfficiencyLevel;

            var cardTypeId = card.CardType.Id;

            var entitySettings = PWD.SettingsStorage.GetEntitySettings(cardTypeId);
            // The first modifier must exist and be a crew-member modifier; it fixes the talent
            // type and the base value.
            if (entitySettings.Modifiers == null || entitySettings.Modifiers.Length < 1)
            {
                Log.Error(LogChannels.Contexts, "Modifiers not defined for crew member: {0}", cardTypeId);
                return;
            }

            var mod = entitySettings.Modifiers[0] as PWD.CrewMemberModifierSettings;
            if (mod == null)
            {
                Log.Error(LogChannels.Contexts, "1st Modifier must have CrewMember type: {0}", cardTypeId);
                return;
            }

            _talentType = mod.CrewMemberTalentType;
            _value = mod.Value;

            float fuseBonus = 0f;
            // Each fuse level above 1 adds ValuePerLevel, so ValuePerLevel 0.5 at FuseLevel 3
            // gives a bonus of 1.
            if (mod.ValuePerLevel > 0 && card.Upgrades.FuseLevel > 1)
            {
                fuseBonus = mod.ValuePerLevel * (card.Upgrades.FuseLevel - 1);
            }

            // With only the base modifier there are no rarity or counter steps, so the fuse bonus
            // is added to the base and construction ends.
            if (entitySettings.Modifiers.Length < 2)
            {
                _value += fuseBonus;
                return;
            }

            float counterBonus = 0f;
            // Later modifiers of the same talent type act as steps. A step with Counter > 0 sets
            // counterBonus once UseCount reaches Counter; any other step replaces _value once the
            // card's rarity reaches its Rarity. Steps are read in array order and the last
            // satisfied one of each kind wins, so when steps are listed by rising threshold, the
            // highest one reached applies.
            for (int i = 1; i < entitySettings.Modifiers.Length; i++)
            {
                var rarityMod = entitySettings.Modifiers[i] as PWD.CrewMemberModifierSettings;
                if (rarityMod == null || rarityMod.CrewMemberTalentType != _talentType)
                {
                    continue;
                }

                if (rarityMod.Counter > 0)
                {
                    if (rarityMod.Counter <= card.Upgrades.UseCount)
                    {
                        counterBonus = rarityMod.Value;
                    }
                }
                else if (rarityMod.Rarity <= card.Upgrades.Rarity)
                {
                    _value = rarityMod.Value;
                }
            }

            // Worked example: base 5, rarity steps of 7 at rarity 2 and 9 at rarity 3, a counter
            // step of 1 at 10 uses, and ValuePerLevel 0.5. A rarity-2 card used 12 times at
            // FuseLevel 3 gets 7 + 1 + 1 = 9.
            _value += counterBonus + fuseBonus;
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result)
            {
                return;
            }

            if (string.Equals(VALUE_KEY, key))
            {
                // Count-like talents are floored to whole numbers. DecreaseUnlockPrice is a
                // fraction shown as percent (0.1 gives '10'), and the rest keep up to two
                // decimals.
                switch (_talentType)
                {
                    case PWD.CrewMemberTalentType.DestroyNegativeAnomaly:
                    case PWD.CrewMemberTalentType.AddPositiveAnomaly:
                    case PWD.CrewMemberTalentType.AddFarmPoint:
                    case PWD.CrewMemberTalentType.SnowdeerUpgradeLvl:
                        value = string.Format("{0}", Mathf.FloorToInt(_value));
                        break;

                    case PWD.CrewMemberTalentType.DecreaseUnlockPrice:
                        value = string.Format(FLOATING_HUNDRED_TEMPLATE, _value * 100); 
                        break;

                    default:
                        value = string.Format(FLOATING_HUNDRED_TEMPLATE, _value);
                        break;
                }
            }
            else if (string.Equals(VALUE_INCREASE_KEY, key))
            {
                // The gain comes from GetHeroTalentBonusValue and is wrapped in green. For
                // DecreaseUnlockPrice it is scaled to percent and printed with default float
                // formatting instead of the two-decimal template.
                var toLocalize = string.Empty;
                var bonuFromLevelUp = GetHeroTalentBonusValue();
                switch (_talentType)
                {
                    case PWD.CrewMemberTalentType.DecreaseUnlockPrice:
                        toLocalize = string.Format("{0}", (bonuFromLevelUp * 100));
                        break;

                    default:
                        toLocalize = string.Format(FLOATING_HUNDRED_TEMPLATE, (bonuFromLevelUp));
                        break;
                }

                value = string.Format(GREEN_COLOR_TEMPLATE, toLocalize);

            }
            else if (string.Equals(VALUE_SUM_KEY, key) || string.Equals(VALUE_SUM_KEY_ROUND, key))
            {
                // value_sum adds the base value, in display units, to the same gain. The round
                // variant rounds the total to a whole number, so 7.6 gives '8'.
                float baseVal = 0f;
                switch (_talentType)
                {
                    case PWD.CrewMemberTalentType.DestroyNegativeAnomaly:
                    case PWD.CrewMemberTalentType.AddPositiveAnomaly:
                        baseVal = Mathf.FloorToInt(_value);
                        break;

                    case PWD.CrewMemberTalentType.DecreaseUnlockPrice:
                        baseVal = (_value * 100);
                        break;

                    default:
                        baseVal = _value;
                        break;
                }

                float upgradeVal = 0f;
                var bonuFromLevelUp = GetHeroTalentBonusValue();
                switch (_talentType)
                {
                    case PWD.CrewMemberTalentType.DecreaseUnlockPrice:
                        upgradeVal = (bonuFromLevelUp * 100);
                        break;

                    default:
                        // Rounds the gain to two decimals through an integer: 0.456 becomes 46 and
                        // then 0.46.
                        upgradeVal = Mathf.RoundToInt(bonuFromLevelUp * 100); 
                        upgradeVal /= 100;
                        break;
                }

                if (string.Equals(VALUE_SUM_KEY, key))
                {
                    value = (baseVal + upgradeVal).ToString();
                }
                else
                {
                    value = Mathf.RoundToInt(baseVal + upgradeVal).ToString();
                }
            }

            // result is set for every key that reaches this point, including keys that none of the
            // branches above matched, so later links in a chain never receive such a key.
            result = true;
        }

        /// <summary>
        /// Gain used by value_inc and value_sum, computed as _value times the level counter held in
        /// currlvl.
        /// </summary>
        private float GetHeroTalentBonusValue()
        {
            var currlvl = 0;
            return _value * currlvl;
        }
    }

    /// <summary>
    /// Shared base of the card-entity contexts and the final fallback in every entity chain. It
    /// prepares _entityModifiers (the current stats, or the 'before' stats in a preview) and
    /// _newEntityModifiers (the 'after' stats). It also resolves the generic 'mod:', 'moda:',
    /// 'adps', 'value' and 'value_inc' keys.
    /// </summary>
    public class EntityContextBase : Context
    {
        /// <summary>
        /// Null when the id does not name an entity card type; the Resolve paths read it without a
        /// check, so they expect an entity card id.
        /// </summary>
        protected PWD.EntitySettings _settings;
        protected ContextKeyResolverParams _parameters;
        protected PWD.EntityModifiers _entityModifiers;
        protected PWD.EntityModifiers _newEntityModifiers;
        /// <summary>
        /// Formatted gain for the key being resolved, or null when there is none to show;
        /// FormatValue colours it and appends it to value.
        /// </summary>
        protected string _addValue;

        public EntityContextBase(ContextKeyResolverParams parameters)
        {
            _parameters = parameters;

            // Settings are loaded only for entity card types; any other id leaves _settings null.
            var ct = PWD.SettingsStorage.GetCardType(_parameters.Id) as PWD.EntityCardType;
            if (ct != null)
            {
                _settings = PWD.SettingsStorage.GetEntitySettings(_parameters.Id);
            }

            // A preview needs a live card instance to build the 'after' stats from.
            if (_parameters.Upgrade != ContextKeyResolverParams.UpgradeType.None && _parameters.CardInstance == null)
            {
                throw new ArgumentException(" If _parameters.Upgrade != ContextKeyResolverParams.UpgradeType.None then _parameters.CardInstance must be not null.");
            }

            if (_parameters.CardInstance != null)
            {
                // Fuse and Evolve store the card's current stats as 'after' in
                // _newEntityModifiers. They rebuild 'before' in _entityModifiers from the same
                // card with one input swapped back: the old fuse level for Fuse, the old rarity
                // for Evolve. Every diff in the subclasses is after minus before.
                switch (_parameters.Upgrade)
                {
                    case ContextKeyResolverParams.UpgradeType.None:
                        // A modifier set supplied by the caller takes priority over building one
                        // from the card.
                        if (parameters.Modifiers == null)
                        {
                            _entityModifiers = PWD.EntityBuilder.BuildEntityModifiers(_parameters.CardInstance);
                        }
                        else
                        {
                            _entityModifiers = parameters.Modifiers;
                        }
                        break;

                    case ContextKeyResolverParams.UpgradeType.Fuse:
                        _newEntityModifiers = PWD.EntityBuilder.BuildEntityModifiers(_parameters.CardInstance);
                        _entityModifiers = PWD.EntityBuilder.BuildEntityModifiers(
                            _parameters.Id,
                            _parameters.OldFuseLevel,
                            (int)_parameters.CardInstance.Upgrades.Rarity,
                            _parameters.CardInstance.CardType.BaseFoilLevel,
                            _parameters.CardInstance.Upgrades.ActiveRunes
                        );

                        break;

                    case ContextKeyResolverParams.UpgradeType.Evolve:
                        _newEntityModifiers = PWD.EntityBuilder.BuildEntityModifiers(_parameters.CardInstance);
                        _entityModifiers = PWD.EntityBuilder.BuildEntityModifiers(
                            _parameters.Id, 
                            _parameters.CardInstance.Upgrades.FuseLevel,
                            _parameters.OldRarity,
                            _parameters.CardInstance.CardType.BaseFoilLevel,
                            _parameters.CardInstance.Upgrades.ActiveRunes
                        );
 
                        break;
                }
            }
            else if(parameters.Upgrade == ContextKeyResolverParams.UpgradeType.None && parameters.Modifiers != null)
            {
                // Without a card instance only the caller's modifiers can be used. With neither,
                // _entityModifiers stays null and lookups fall back to raw settings values.
                _entityModifiers = parameters.Modifiers;
            }

        }

        /// <summary>
        /// Looks up the entity's own settings modifiers through the virtual overload, so subclass
        /// overrides decide where values come from.
        /// </summary>
        protected float GetModValue(PWD.ModifierTypes type)
        {
            return GetModValue(type, _settings.Modifiers);
        }

        /// <summary>
        /// Gain of a stat between the before and after stats. The settings list is passed only to
        /// satisfy the signature, since the base overload does not read it.
        /// </summary>
        protected float GetAddModDiffValue(PWD.ModifierTypes type)
        {
            return GetAddModDiffValue(type, _settings.Modifiers);
        }

        /// <summary>
        /// Built modifiers take precedence over the list: whenever _entityModifiers exists the list
        /// argument is ignored. Otherwise the first matching setting is returned, or 0.
        /// </summary>
        protected virtual float GetModValue(PWD.ModifierTypes type, System.Collections.Generic.IEnumerable<PWD.ModifierSettings> modifiers)
        {
            if (this._entityModifiers != null)
            {
                return this._entityModifiers.GetValue(type);
            }

            var conditon = modifiers.FirstOrDefault(s => s != null && s.ModType == type);
            return conditon != null ? conditon.Value : 0;
        }

        /// <summary>
        /// Returns the 'after' value in a preview and the current one otherwise; the list is a
        /// fallback only when no modifiers were built.
        /// </summary>
        protected virtual float GetModAddValue(PWD.ModifierTypes type, System.Collections.Generic.IEnumerable<PWD.ModifierSettings> modifiers )
        {
            if (this._entityModifiers != null)
            {
                if (this._parameters.HasUpgrade)
                {
                    return _newEntityModifiers.GetValue(type);
                }

                return this._entityModifiers.GetValue(type);
            }

            var conditon = modifiers.FirstOrDefault(s => s != null && s.ModType == type);
            return conditon != null ? conditon.Value : 0;
        }

        /// <summary>
        /// After minus before in a preview: Damage 10 before and 12 after gives 2. Returns 0 when
        /// there is no preview or no built modifiers. The result can be negative, and callers show
        /// a gain only when it is above 0.
        /// </summary>
        protected virtual float GetAddModDiffValue(PWD.ModifierTypes type, System.Collections.Generic.IEnumerable<PWD.ModifierSettings> modifiers) 
        {
            if (this._entityModifiers != null)
            {
                if (this._parameters.HasUpgrade)
                {
                    return _newEntityModifiers.GetValue(type) - this._entityModifiers.GetValue(type);
                }

                return 0;
            }

            return 0;
        }

        /// <summary>
        /// Reads the given list directly and never the built modifiers, so values that belong to a
        /// component rather than to the entity's stats are shown unscaled.
        /// </summary>
        protected float GetModValueFromList(PWD.ModifierTypes type, System.Collections.Generic.IEnumerable<PWD.ModifierSettings> modifiers)
        {
            var condition = modifiers.FirstOrDefault(s => s != null && s.ModType == type);

            return condition != null ? condition.Value : 0;
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result)
            {
                return;
            }

            // 'mod:' is four characters long, so 'mod:Range' yields 'Range'. The name is checked
            // and parsed without regard to case.
            if (key.StartsWith("mod:"))
            {
                string type = key.Substring(4);
                if (!IsDefinedInsensetive(typeof(PWD.ModifierTypes), type))
                {
                    Log.Warning(LogChannels.Templates, "Modifier Type {0} for localization was not found.", type);
                    return;
                }

                PWD.ModifierTypes modifier = (PWD.ModifierTypes)Enum.Parse(typeof(PWD.ModifierTypes), type, true);

                float multValue = GetModValue(modifier);
                float multAddDiffValue = GetAddModDiffValue(modifier);
                // Damage and DPS are rounded to whole numbers from 1 upward (12.6 becomes 13).
                // Fractions below 1 are kept, so a small value still shows as '0.4' rather than
                // '0'.
                if (modifier == PWD.ModifierTypes.Damage || modifier == PWD.ModifierTypes.DPS)
                {
                    if (multValue >= 1f)
                    {
                        multValue = Mathf.Round(multValue);
                    }

                    if (multAddDiffValue >= 1f)
                    {
                        multAddDiffValue = Mathf.Round(multAddDiffValue);
                    }
                }

                // Duration keeps two decimals and other stats one. A gain of 0 or less clears
                // _addValue, so no '+' suffix appears.
                value = string.Format(modifier == PWD.ModifierTypes.Duration ? FLOATING_HUNDRED_TEMPLATE : FLOATING_DECIMAL_TEMPLATE, multValue);
                this._addValue = multAddDiffValue > 0 ? string.Format(modifier == PWD.ModifierTypes.Duration ? FLOATING_HUNDRED_TEMPLATE : FLOATING_DECIMAL_TEMPLATE, multAddDiffValue) : null;
                result = true;
            }
            else if (key.StartsWith("moda:"))
            {
                // 'moda:' reads the modifier from the entity's first ability component. Because
                // the base GetModValue prefers built modifiers, the ability's own list is used
                // only when _entityModifiers is null.
                var stype = key.Substring(5);
                if (!IsDefinedInsensetive(typeof(PWD.ModifierTypes), stype))
                {
                    Log.Warning(LogChannels.Templates, "Modifier Type {0} for localization was not found.", stype);
                    return;
                }

                var modifierType = (PWD.ModifierTypes)Enum.Parse(typeof(PWD.ModifierTypes), stype, true);

                // Takes the first component that implements the ability-settings interface. When
                // there is none, the key is logged and left for later links.
                var abilityEntity = (PWD.IWithAbilitySettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.IWithAbilitySettings);
                if (abilityEntity == null)
                {
                    Log.Warning(LogChannels.Templates, "Entity {0} don't have an ability settings for localization {1}.", _settings.Key, stype);
                    return;
                }

                value = string.Format(FLOATING_DECIMAL_TEMPLATE, GetModValue(modifierType, abilityEntity.AbilitySettings.Modifiers));

                var addValue = GetAddModDiffValue(modifierType, abilityEntity.AbilitySettings.Modifiers);
                // _addValue holds a gain only when there is a positive gain to show.
                if (this._parameters.HasUpgrade && addValue > 0)
                {
                    _addValue = string.Format(FLOATING_DECIMAL_TEMPLATE, addValue);
                }
                else
                {
                    _addValue = null;
                }

                result = true;
            }
            else if (key == "adps")
            {
                var abilityEntity = (PWD.IWithAbilitySettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.IWithAbilitySettings);
                if (abilityEntity == null)
                {
                    Log.Warning(LogChannels.Templates, "Entity {0} don't have an ability settings for localization.", _settings.Key);
                    return;
                }

                // Ability damage per tick, scaled by the built modifiers, times ticks per second:
                // 4.2 per tick at 2 ticks gives 8.4, shown as '8'.
                var adps = abilityEntity.AbilitySettings.Damage.GetValue(this._entityModifiers) * abilityEntity.AbilitySettings.TicksPerSecond;

                if (adps >= 1)
                {
                    adps = Mathf.Round(adps);
                }

                value = string.Format(FLOATING_DECIMAL_TEMPLATE, adps);
                result = true;

                if (this._parameters.HasUpgrade)
                {
                    // The gain applies the same formula to the 'after' modifiers minus the
                    // 'before' ones and is rounded the same way.
                    var adpsDiff = abilityEntity.AbilitySettings.TicksPerSecond * (abilityEntity.AbilitySettings.Damage.GetValue(_newEntityModifiers) - abilityEntity.AbilitySettings.Damage.GetValue(this._entityModifiers));

                    if (adpsDiff >= 1)
                    {
                        adpsDiff = Mathf.Round(adpsDiff);
                    }

                    this._addValue = adpsDiff > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, adpsDiff) : null;
                }


            }
            else if (key == VALUE_KEY)
            {
                // Shows the raw value of the first settings modifier whatever the card's level, so
                // settings must have at least one modifier.
                PWD.SecureFloat val = this._settings.Modifiers[0].Value;
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, val);
                result = true;
            }
            else if (key == VALUE_INCREASE_KEY)
            {
                // The increase shown is a tenth of the HeroEfficiency ship-talent bonus at the
                // player's current talent level, so a bonus of 0.5 shows as '0.05'.
                const float HERO_LEVEL_UP_STEP = 0.1f;

                var talSlevelSave = PWD.Core.PlayerProfile.ShipManager.GetTalentLevel(PWD.ShipTalentType.HeroEfficiency);

                var increaseValue = PWD.ConstantData.GetShipTalentBonus(PWD.ShipTalentType.HeroEfficiency, talSlevelSave)*HERO_LEVEL_UP_STEP;

                value = string.Format(FLOATING_HUNDRED_TEMPLATE, increaseValue);
                result = true;
            }

            // Runs after every key, matched or not.
            FormatValue(ref value);
        }

        /// <summary>
        /// With Colored set, wraps value in the main colour and _addValue in the gain colour with a
        /// '+' prefix; the gain is appended only during a preview. Example: value '12' and gain '2'
        /// give '[c][000000]12[-][/c][c][006400]+2[-][/c]'.
        /// </summary>
        protected virtual void FormatValue(ref string value)
        {
            if (this._parameters.Colored)
            {
                value = string.Format("[c][{1}]{0}[-][/c]", value, PARAMS_COLOR);
                if (this._addValue != null)
                {
                    this._addValue = string.Format("[c][{1}]+{0}[-][/c]", this._addValue, ADD_PARAMS_COLOR);
                }
            }

            if (this._parameters.HasUpgrade && this._addValue != null)
            {
                value += this._addValue;
            }

        }

        /// <summary>
        /// Case-insensitive name check that matches the ignoreCase parse used right after it, so
        /// 'mod:damage' and 'mod:Damage' both resolve.
        /// </summary>
        protected bool IsDefinedInsensetive(Type enumType, string type)
        {
            return Enum.GetNames(enumType).Any(s=>string.Equals(s, type, StringComparison.CurrentCultureIgnoreCase));
        }
    }

    /// <summary>
    /// For the key 'effect', shows one modifier from the ability settings of the first component of
    /// type T, scaled by a multiplier and followed by a postfix. It reads the raw list, ignores
    /// previews and does not colour its output.
    /// </summary>
    public class AbilityMofifierContext<T> : EntityContextBase where T : PWD.IWithAbilitySettings
    {
        private string _postfix;
        private float _multiplier;
        private PWD.ModifierTypes _type;

        public AbilityMofifierContext(ContextKeyResolverParams parameters, PWD.ModifierTypes type, string postfix = null, float multiplier = 1) : base(parameters)
        {
            this._postfix = postfix;
            _multiplier = multiplier;
            this._type = type;
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result)
            {
                return;
            }

            if (key == "effect")
            {
                if (this._settings.Components == null)
                {
                    return;
                }

                var settings = (PWD.IWithAbilitySettings)this._settings.Components.FirstOrDefault(settings1 => settings1 is T);
                if (settings != null)
                {
                    // For example, SellCoef 0.35 with multiplier 100 gives '35'; a null postfix
                    // adds nothing.
                    value = string.Format("{0:0.#}{1}", GetModValueFromList(this._type, settings.AbilitySettings.Modifiers) * this._multiplier, this._postfix);
                    result = true;
                }
            }
        }
    }

    /// <summary>
    /// Like AbilityMofifierContext, but reads DependentModifiers, scales them by the entity's
    /// effectiveness coefficient, and shows a preview gain from the 'after' coefficient.
    /// </summary>
    public class AbilityDependentMofifierContext<T> : EntityContextBase where T : PWD.IWithAbilitySettings
    {
        private string _postfix;
        private float _multiplier;
        private PWD.ModifierTypes _type;

        public AbilityDependentMofifierContext(ContextKeyResolverParams parameters, PWD.ModifierTypes type, string postfix = null, float multiplier = 1) : base(parameters)
        {
            this._postfix = postfix;
            _multiplier = multiplier;
            this._type = type;
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            

            if (result)
            {
                return;
            }

            if (key == "effect")
            {
                if (this._settings.Components == null)
                {
                    return;
                }

                var settings = (PWD.IWithAbilitySettings)this._settings.Components.FirstOrDefault(settings1 => settings1 is T);
                if (settings != null)
                {
                    // Without built modifiers the coefficient defaults to 1, so the raw dependent
                    // value is shown.
                    var l = 1f;
                    if (this._entityModifiers != null)
                    {
                        l = this._entityModifiers.EffectivenessCoef;
                    }

                    // The GetModValue override in this class reads only the list passed in, so
                    // built modifiers affect the result only through the coefficient.
                    var mod = GetModValue(this._type, settings.AbilitySettings.DependentModifiers) * l * this._multiplier;

                    value = string.Format("{0:0.#}{1}", mod, this._postfix);
                    result = true;

                    if (_parameters.HasUpgrade)
                    {
                        // Example: dependent value 20 with multiplier 1, coefficient 1.0 before
                        // and 1.1 after, gives value '20' and gain 22 − 20 = 2. The base
                        // constructor sets _newEntityModifiers whenever HasUpgrade is true.
                        var l2 = _newEntityModifiers.EffectivenessCoef;
                        var mod2 = GetModValue(this._type, settings.AbilitySettings.DependentModifiers) * l2 * this._multiplier - mod;

                        this._addValue = mod2 > 0 ? string.Format("{0:0.#}{1}", mod2, this._postfix) : null;
                    }
                } 
            }

            this.FormatValue(ref value);
        }

        /// <summary>
        /// Reads only the given list. A null list gives 0, which covers abilities without dependent
        /// modifiers.
        /// </summary>
        protected override float GetModValue(PWD.ModifierTypes type, System.Collections.Generic.IEnumerable<PWD.ModifierSettings> modifiers)
        {
            if (modifiers == null)
            {
                return 0f;
            }

            var conditon = modifiers.FirstOrDefault(s => s != null && s.ModType == type);

            return conditon != null ? conditon.Value : 0;
        }
    }

    /// <summary>
    /// Answers 'effect' with one entity stat times a multiplier, followed by a postfix. The stat
    /// comes from the built modifiers when present and from the settings list otherwise.
    /// </summary>
    public class ModifierWithMultiplierContext : EntityContextBase
    {
        private float _multiplier;
        private PWD.ModifierTypes _type;
        private string _postfix;

        public ModifierWithMultiplierContext(ContextKeyResolverParams parameters, PWD.ModifierTypes type, float multiplier, string postfix = "")
            : base(parameters)
        {
            this._type = type;
            this._multiplier = multiplier;
            this._postfix = postfix;
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result)
            {
                return;
            }

            if (key == "effect")
            {
                // For example, UniversalDamageResistance 25 with multiplier 1 and postfix '%'
                // gives '25%'.
                value = string.Format("{0:0.#}{1}", GetModValue(this._type) * this._multiplier, this._postfix);
                result = true;
            }
        }
    }

    /// <summary>
    /// Void-ray tower: 'effect' is the damage per stack as a percent, and 'stack' is the maximum
    /// stack count.
    /// </summary>
    public class RayTowerContext : EntityContextBase
    {
        public RayTowerContext(ContextKeyResolverParams parameters) : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            // Every key needs the void-ray component; without it nothing is resolved and
            // FormatValue is skipped as well.
            var rayDig = (PWD.VoidRayComponentSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.VoidRayComponentSettings);

            if (rayDig == null)
            {
                return;
            }

            switch (key)
            {
                case "effect":
                    {
                        // The coefficient is shown as a percent, so 0.05 becomes '5'.
                        var val = rayDig.DamagePerStuck.GetValueCoef(this._entityModifiers) * 100f;
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, val);
                        result = true;

                        if (_parameters.HasUpgrade)
                        {
                            var val2 = (rayDig.DamagePerStuck.GetValueCoef(this._newEntityModifiers) * 100f) - val;
                            this._addValue = val2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, val2) : null;
                        }

                        break;
                    }
                case "stack":
                    {
                        this._addValue = null;
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, rayDig.MaxSuckCount);
                        result = true;
                        break;
                    }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Answers 'rarity_level_name' with the localized name for the card instance's rarity. It needs
    /// a CardInstance and does not format its output.
    /// </summary>
    public class MagicEyeContext : EntityContextBase
    {
        public MagicEyeContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result)
            {
                return;
            }


            if (key == "rarity_level_name")
            {
                // The text key is the prefix followed by the rarity as text.
                value = PWD.TextManager.GetText("rarity_level_name_" + this._parameters.CardInstance.Upgrades.Rarity);
                result = true;
            }
        }
    }

    /// <summary>
    /// Detonator tower: 'effect' is the damage of the entity spawned on hit, as a percent of the
    /// tower's damage, scaled by effectiveness.
    /// </summary>
    public class DetonatorTowerContext : EntityContextBase
    {
        public DetonatorTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            // The spawner component carries the settings of the entity created on hit; 'effect'
            // also needs that entity to have a damager.
            var filterParams = (PWD.OnTargetHitSpawnerSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitSpawnerSettings);
            if (filterParams == null)
            {
                return;
            }

            if (key == "effect")
            {
                var damager =
                    (PWD.OnTargetHitDamagerSettings)
                    filterParams.EntitySettings.Components.FirstOrDefault(
                        settings => settings is PWD.OnTargetHitDamagerSettings);

                if (damager == null)
                {
                    return;
                }

                // Goes through this class's override, so the spawned entity's ModifiersFromSource
                // list is used and built modifiers are bypassed.
                var modifierValue = GetModValue(PWD.ModifierTypes.Damage, filterParams.EntitySettings.ModifiersFromSource);

                // 0.3 × 100 × coefficient 1.2 gives '36'. The coefficient is read from the built
                // modifiers, so they must exist.
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, modifierValue * 100f  * this._entityModifiers.EffectivenessCoef);
                result = true;
            }

            this.FormatValue(ref value);
        }

        /// <summary>
        /// List-only lookup: the first match or 0, never the built modifiers.
        /// </summary>
        protected override float GetModValue(PWD.ModifierTypes type, System.Collections.Generic.IEnumerable<PWD.ModifierSettings> modifiers)
        {
            var conditon = modifiers.FirstOrDefault(s => s != null && s.ModType == type);

            return conditon != null ? conditon.Value : 0;
        }
    }

    /// <summary>
    /// Ice tower: 'effect' is the on-hit damage, as a percent, of the first damager that has filter
    /// settings.
    /// </summary>
    public class IceTowerContext : EntityContextBase
    {
        public IceTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            // The FilterSettings test picks a damager that applies to filtered targets, skipping
            // any damager without a filter.
            var filterParams =
                this._settings.Components.FirstOrDefault(
                    settings => settings is PWD.OnTargetHitDamagerSettings && (settings as PWD.OnTargetHitDamagerSettings).FilterSettings != null) as
                PWD.OnTargetHitDamagerSettings;
            if (filterParams == null)
            {
                return;
            }

            if (key == "effect")
            {
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, filterParams.Damage.GetValueCoef(this._entityModifiers) * 100f);
                result = true;
            }

            this.FormatValue(ref value);
        }

        protected override float GetModValue(PWD.ModifierTypes type, System.Collections.Generic.IEnumerable<PWD.ModifierSettings> modifiers)
        {
            var conditon = modifiers.FirstOrDefault(s => s != null && s.ModType == type);

            return conditon != null ? conditon.Value : 0;
        }
    }

    /// <summary>
    /// Clean tower and clean magic: 'chance' is the dispel chance of the first dispel component,
    /// together with the preview gain.
    /// </summary>
    public class CleanTowerContext : EntityContextBase
    {
        public CleanTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {

            if (result || this._settings.Components == null)
            {
                return;
            }

            var clean = (PWD.OnTargetHitDispellSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitDispellSettings);
            if (clean == null)
            {
                return;
            }

            if (key == "chance")
            {
                var chance = clean.ToHitChance.GetChance(this._entityModifiers);
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, chance);
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var chance2 = clean.ToHitChance.GetChance(this._newEntityModifiers) - chance;
                    this._addValue = chance2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, chance2) : null;
                }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Aim tower: 'dmgPercentBonus' and 'rangePercentBonus' are forwarded as 'effect' to a
    /// temporary AbilityDependentMofifierContext for the matching modifier, which resolves and
    /// formats the value itself.
    /// </summary>
    public class AimTowerContext : EntityContextBase
    {
        public AimTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result)
            {
                return;
            }

            if (key == "dmgPercentBonus")
            {
                // A new context is made on each call, so its constructor rebuilds the modifiers
                // every time the key is resolved.
                var cont = new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(this._parameters, PWD.ModifierTypes.DamagePercentBonus);
                cont.Resolve("effect", ref value, ref result);
            }

            if (key == "rangePercentBonus")
            {
                var cont = new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(this._parameters, PWD.ModifierTypes.RangePercentBonus);
                cont.Resolve("effect", ref value, ref result);
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Resolves 'duration' for an ability of type T found in the settings' Modifiers list. The
    /// value shown is the LiveTime stat, while the preview gain is the change in that ability's
    /// Duration.
    /// </summary>
    public class TimestopMagicContext<T> : EntityContextBase where T : PWD.IWithAbilitySettings
    {
       private string _format;

        public TimestopMagicContext(ContextKeyResolverParams parameters, string format = "{0:0.#}")
            : base(parameters)
        {
            this._format = format;
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var abilityEntity = (PWD.IWithAbilitySettings)this._settings.Modifiers.FirstOrDefault(settings => settings is T);

            if (key == "duration")
            {
                var duration = abilityEntity.AbilitySettings.Duration.GetValue(this._entityModifiers);
                value = string.Format(this._format, GetModValue(PWD.ModifierTypes.LiveTime));
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var currDuration = abilityEntity.AbilitySettings.Duration.GetValue(this._newEntityModifiers) - duration;
                    this._addValue = currDuration > 0 ? string.Format(this._format, currDuration) : null;
                }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Banshee tower: 'effect' is the caster ability's UniversalDamageVulnerability, and 'chance'
    /// is the hit chance of the last component of type T. 'chance' is not passed through
    /// FormatValue here.
    /// </summary>
    public class BansheeTowerContext<T> : EntityContextBase where T : PWD.IWithAbilitySettings
    {
        public BansheeTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result)
            {
                return;
            }

            // At least one T component is required for any key.
            var abilityEntity = (PWD.IWithAbilitySettings)this._settings.Components.FirstOrDefault(settings => settings is T);
            if (abilityEntity == null)
            {
                return;
            }

            if (key == "effect")
            {
                var cont = new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(this._parameters, PWD.ModifierTypes.UniversalDamageVulnerability);
                cont.Resolve("effect", ref value, ref result);
            }

            if (key == "chance")
            {
                this._addValue = null;
                // LastOrDefault picks the final matching component, which differs from the first
                // one used for 'effect' when there are several.
                var abilityEntity2 = (PWD.IWithAbilitySettings)this._settings.Components.LastOrDefault(settings => settings is T);
                if (abilityEntity2.AbilitySettings.ToHitChance == null)
                {
                    return;
                }

                var currChance = abilityEntity2.AbilitySettings.ToHitChance.GetChance(this._entityModifiers);
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, currChance);
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var currChance2 = abilityEntity2.AbilitySettings.ToHitChance.GetChance(this._newEntityModifiers) - currChance;
                    this._addValue = currChance2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, currChance2) : null;
                }
            }
        }
    }



    /// <summary>
    /// Zap and thistle towers: 'effect' is the first damager's bonus range damage as a percent, or
    /// 0 when it has none.
    /// </summary>
    public class ZapTowerContext : EntityContextBase
    {
        public ZapTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            if (key == "effect")
            {
                var effect = (PWD.OnTargetHitDamagerSettings)this._settings.Components.FirstOrDefault(
                        settings => settings is PWD.OnTargetHitDamagerSettings);
                if (effect == null)
                {
                    return;
                }

                // A coefficient of 0.25 is shown as '25'.
                var bonus = effect.BonusRangeDamage != null ? effect.BonusRangeDamage.GetValueCoef(this._entityModifiers) * 100 : 0;
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, bonus);
                result = true;
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// 'heal' is the healer component's raw heal value as a percent (0.05 gives '5'), not scaled by
    /// modifiers.
    /// </summary>
    public class HealContext : EntityContextBase
    {
        public HealContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var effect = (PWD.OnTargetHitHealerSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitHealerSettings);
            if (effect == null)
            {
                return;
            }

            if (key == "heal")
            {
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, effect.Heal.Value * 100);
                result = true;
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Poison tower: 'damage' is the caster ability's damage under the built modifiers, together
    /// with the preview gain.
    /// </summary>
    public class PoisenTowerContext : EntityContextBase
    {
        public PoisenTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }
            
            var caster = this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitCasterSettings) as PWD.OnTargetHitCasterSettings;
            if (caster == null)
            {
                return;
            }

            if (key == "damage")
            {
                var damage = caster.AbilitySettings.Damage.GetValue(_entityModifiers);
                value = string.Format(FLOATING_DECIMAL_TEMPLATE,caster.AbilitySettings.Damage.GetValue(_entityModifiers));
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var damage2 = caster.AbilitySettings.Damage.GetValue(_newEntityModifiers) - damage;
                    this._addValue = damage2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, damage2) : null;
                }
            }

            FormatValue(ref value);
        }
    }

    /// <summary>
    /// Machine-gun tower: 'effect' is the trigger's DamagePercentBonus taken straight from its
    /// modifiers, and 'stack' is its maximum stack count.
    /// </summary>
    public class MachinegunTowerContext : EntityContextBase
    {
        public MachinegunTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var trigger = this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitTriggerSettings) as PWD.OnTargetHitTriggerSettings;
            if (trigger == null)
            {
                return;
            }

            switch (key)
            {
                case "effect":
                    {
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, GetModValueFromList(PWD.ModifierTypes.DamagePercentBonus, trigger.Modifiers));
                        result = true;
                        break;
                    }
                case "stack":
                    {
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, trigger.MaxStucksCount);
                        result = true;
                        break;
                    }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Witcher tower: two caster components are told apart by their filter flags. 'chance' reads
    /// the one whose filter contains Boss, and 'chance2' the one whose filter contains Creep.
    /// </summary>
    public class WitcherTowerContext : EntityContextBase
    {
        public WitcherTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            // Cleared on every call so that a gain left from an earlier key is not appended to
            // this one.
            this._addValue = null;

            if (key == "chance")
            {
                // (flags & Boss) == Boss holds whenever Boss is among the filter's flags, whatever
                // other flags are set.
                var caster = this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitCasterSettings && (((PWD.OnTargetHitCasterSettings)settings).FilterSettings.ContainsFlags & PWD.EntityFlags.Boss) == PWD.EntityFlags.Boss) as PWD.OnTargetHitCasterSettings;
                if (caster == null)
                {
                    return;
                }

                var chance = caster.AbilitySettings.ToHitChance.GetChance(this._entityModifiers);
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, chance);
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var chance2 = caster.AbilitySettings.ToHitChance.GetChance(this._newEntityModifiers) - chance;
                    this._addValue = chance2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, chance2) : null;
                }  
            }
            else if (key == "chance2")
            {
                var caster = this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitCasterSettings && (((PWD.OnTargetHitCasterSettings)settings).FilterSettings.ContainsFlags & PWD.EntityFlags.Creep) == PWD.EntityFlags.Creep) as PWD.OnTargetHitCasterSettings;
                if (caster == null)
                {
                    return;
                }

                var chance = caster.AbilitySettings.ToHitChance.GetChance(this._entityModifiers);
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, chance);
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var chance2 = caster.AbilitySettings.ToHitChance.GetChance(this._newEntityModifiers) - chance;
                    this._addValue = chance2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, chance2) : null;
                }  
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Volcano tower, also used by the pumpkin tower. Values come from the entity spawned on hit:
    /// 'effect' is its caster's Duration, 'range' and 'damage' are its stats, and 'adps' is its
    /// full damage per second.
    /// </summary>
    public class VolcanoTowerContext : EntityContextBase
    {
        public VolcanoTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            this._addValue = null;

            var sp = this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitSpawnerSettings) as PWD.OnTargetHitSpawnerSettings;
            if (sp == null)
            {
                return;
            }

            switch (key)
            {
                case "effect":
                    var caster = sp.EntitySettings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitCasterSettings) as PWD.OnTargetHitCasterSettings;
                    if (caster == null)
                    {
                        return;
                    }

                    // Because of the override below, GetModValue reads only the list passed in and
                    // never the built modifiers.
                    value = string.Format(FLOATING_DECIMAL_TEMPLATE, GetModValue(PWD.ModifierTypes.Duration, caster.AbilitySettings.Modifiers));
                    result = true;
                    break;
                case "range":
                    value = string.Format(FLOATING_DECIMAL_TEMPLATE, GetModValue(PWD.ModifierTypes.Range, sp.EntitySettings.Modifiers));
                    result = true;
                    break;

                case "damage":
                    var val = GetModValue(PWD.ModifierTypes.Damage, sp.EntitySettings.Modifiers);
                    // Damage per hit of the spawned entity times the tower's FireRate from its
                    // settings list; the one-argument GetModValue also ends in the override. The
                    // '#' format drops all decimals and shows zero as an empty string.
                    value = string.Format("{0:#}", val * GetModValue(PWD.ModifierTypes.FireRate));
                    result = true;

                    if (_parameters.HasUpgrade)
                    {
                        // The gain scales the spawned damage by the FireRate change between the
                        // built before and after modifiers, because GetAddModDiffValue is not
                        // overridden.
                        var val2 = val * GetAddModDiffValue(PWD.ModifierTypes.FireRate);
                        _addValue = val2 > 0 ? string.Format("{0:#}", val2) : null;
                    }
                    break;

                case "adps":
                    // Builds the spawned entity's stats from its settings with the card's rarity,
                    // its base foil level and the tower's modifiers, then multiplies damage, fire
                    // rate and effectiveness. It needs a CardInstance.
                    var stat = PWD.EntityBuilder.BuildEntityModifiers(sp.EntitySettings, (int)_parameters.CardInstance.Upgrades.Rarity, _parameters.CardInstance.CardType.BaseFoilLevel, this._entityModifiers);
                    value = string.Format("{0:#}", stat.Damage * stat.FireRate * stat.EffectivenessCoef);
                    result = true;

                    if (_parameters.HasUpgrade)
                    {
                        PWD.EntityModifiers newStat = null;
                        // Fuse keeps the current rarity on both sides. Evolve builds the 'before'
                        // stats with OldRarity, so the value shown is recomputed from those stats
                        // before the gain is added.
                        switch (_parameters.Upgrade)
                        {
                            case ContextKeyResolverParams.UpgradeType.Fuse:
                                newStat = PWD.EntityBuilder.BuildEntityModifiers(sp.EntitySettings, (int)_parameters.CardInstance.Upgrades.Rarity, _parameters.CardInstance.CardType.BaseFoilLevel, this._newEntityModifiers);
                                stat = PWD.EntityBuilder.BuildEntityModifiers(sp.EntitySettings, (int)_parameters.CardInstance.Upgrades.Rarity, _parameters.CardInstance.CardType.BaseFoilLevel, this._entityModifiers);
                                break;

                            case ContextKeyResolverParams.UpgradeType.Evolve:
                                newStat = PWD.EntityBuilder.BuildEntityModifiers(sp.EntitySettings, (int)_parameters.CardInstance.Upgrades.Rarity, _parameters.CardInstance.CardType.BaseFoilLevel, this._newEntityModifiers);
                                stat = PWD.EntityBuilder.BuildEntityModifiers(sp.EntitySettings, _parameters.OldRarity, _parameters.CardInstance.CardType.BaseFoilLevel, this._entityModifiers);
                                break;

                        }
                        
                        if (newStat == null)
                        {
                            return;
                        }
                        
                        value = string.Format("{0:#}", stat.Damage * stat.FireRate * stat.EffectivenessCoef);

                        var diffValue = newStat.Damage * newStat.FireRate * newStat.EffectivenessCoef - stat.Damage * stat.FireRate * stat.EffectivenessCoef;

                        _addValue = diffValue > 0 ? string.Format("{0:#}", diffValue) : null;
                    }
                    break;
            }

            this.FormatValue(ref value);
        }

        protected override float GetModValue(PWD.ModifierTypes type, System.Collections.Generic.IEnumerable<PWD.ModifierSettings> modifiers)
        {
            var conditon = modifiers.FirstOrDefault(s => s != null && s.ModType == type);

            return conditon != null ? conditon.Value : 0;
        }
    }

    /// <summary>
    /// Hit chance of the first component of type T, together with the preview gain; without a T
    /// component or a ToHitChance, every key is left alone. T is unconstrained, so the cast to
    /// IWithAbilitySettings is checked only at run time.
    /// </summary>
    public class ToHitChanceContext<T> : EntityContextBase
    {
        public ToHitChanceContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }
            // Cleared first so that a gain left from an earlier key is not appended.
            this._addValue = null;
            var abilityEntity = (PWD.IWithAbilitySettings)this._settings.Components.FirstOrDefault(settings => settings is T);
            if (abilityEntity == null || abilityEntity.AbilitySettings.ToHitChance == null)
            {
                return;
            }

            if (key == "chance")
            {
                var chance = abilityEntity.AbilitySettings.ToHitChance.GetChance(this._entityModifiers);
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, chance);
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var chance2 = abilityEntity.AbilitySettings.ToHitChance.GetChance(this._newEntityModifiers) - chance;
                    this._addValue = chance2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, chance2) : null;
                }  
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Hit chance taken from the entity's aura component rather than from an ability, together with
    /// the preview gain.
    /// </summary>
    public class ToHitChanceFromAuraComponent : EntityContextBase
    {
        public ToHitChanceFromAuraComponent(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }
            this._addValue = null;
            var aura = (PWD.AuraComponentSettings)_settings.Components.FirstOrDefault(settings => settings is PWD.AuraComponentSettings);
            if (aura == null)
            {
                return;
            }

            if (key == "chance")
            {
                var chance = aura.ToHitChance.GetChance(this._entityModifiers);
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, aura.ToHitChance.GetChance(this._entityModifiers));
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var chance2 = aura.ToHitChance.GetChance(this._newEntityModifiers) - chance;
                    this._addValue = chance2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, chance2) : null;
                }  
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// 'abilityCooldown' is the time between ability ticks, 1 / TicksPerSecond, so 0.5 ticks per
    /// second shows '2'.
    /// </summary>
    public class TicksContext<T> : EntityContextBase
    {
        public TicksContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var abilityEntity = (PWD.IWithAbilitySettings)this._settings.Components.FirstOrDefault(settings => settings is T);
            if (abilityEntity == null)
            {
                return;
            }

            if (key == "abilityCooldown")
            {
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, 1 / abilityEntity.AbilitySettings.TicksPerSecond);
                result = true;
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// 'duration' is the ability's Duration under the built modifiers, in the format the caller
    /// passes, together with the preview gain.
    /// </summary>
    public class AbilityDurationContext<T> : EntityContextBase where T : PWD.IWithAbilitySettings
    {
        private string _format;

        public AbilityDurationContext(ContextKeyResolverParams parameters, string format = "{0:0.#}")
            : base(parameters)
        {
            this._format = format;
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var abilityEntity = (PWD.IWithAbilitySettings)this._settings.Components.FirstOrDefault(settings => settings is T);
            if (abilityEntity == null)
            {
                return;
            }

            if (key == "duration")
            {
                var duration = abilityEntity.AbilitySettings.Duration.GetValue(this._entityModifiers);
                value = string.Format(this._format, abilityEntity.AbilitySettings.Duration.GetValue(this._entityModifiers));
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var currDuration = abilityEntity.AbilitySettings.Duration.GetValue(this._newEntityModifiers) - duration;
                    this._addValue = currDuration > 0 ? string.Format(this._format, currDuration) : null;
                }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// 'abilityCooldown' is the aura's raw Cooldown value, not scaled by modifiers.
    /// </summary>
    public class CurseMagicContext : EntityContextBase
    {
        public CurseMagicContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var aura = (PWD.AuraComponentSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.AuraComponentSettings);
            if (aura == null)
            {
                return;
            }

            switch (key)
            {
                case "abilityCooldown":
                    {
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, aura.Cooldown.Value);
                        result = true;
                        break;
                    }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Tornado magic: 'effect' is the chance to affect ground creeps and 'duration' the affect
    /// time, each with its preview gain.
    /// </summary>
    public class TornadoMagicContext : EntityContextBase
    {
        public TornadoMagicContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            this._addValue = null;

            var comp = this._settings.Components.FirstOrDefault(settings => settings is PWD.TornadoMagicSettings) as PWD.TornadoMagicSettings;
            if (comp == null)
            {
                return;
            }

            switch (key)
            {
                case "effect":
                    {
                        var chance = comp.GroundCreepChance.GetChance(this._entityModifiers);
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, chance);
                        result = true;

                        if (_parameters.HasUpgrade)
                        {
                            var chance2 = comp.GroundCreepChance.GetChance(this._newEntityModifiers) - chance;
                            this._addValue = chance2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, chance2) : null;
                        }

                        break;
                    }

                case "duration":
                    {
                        var duration = comp.AffectTime.GetValue(this._entityModifiers);
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, duration);
                        result = true;

                        if (_parameters.HasUpgrade)
                        {
                            var duration2 = comp.AffectTime.GetValue(this._newEntityModifiers) - duration;
                            this._addValue = duration2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, duration2) : null;
                        }

                        break;
                    }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Engineer tower: 'effect' is the healing per second as a percent, and 'abilityCooldown' is
    /// the number of seconds between heals.
    /// </summary>
    public class EngineerTowerContext : EntityContextBase
    {
        public EngineerTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            this._addValue = null;
            var healer = this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitHealerSettings) as PWD.OnTargetHitHealerSettings;
            if (healer == null)
            {
                return;
            }

            switch (key)
            {
                case "effect":
                    // Effectiveness scales the heal only when the heal is marked as depending on
                    // it. Example: 0.02 × 100 × coefficient 1.5 × FireRate 2 = 6, shown as '6'.
                    var percMult = healer.Heal.DependsEffectiveness ? this._entityModifiers.EffectivenessCoef : 1f;
                    var rslt = healer.Heal.Value * 100f * percMult * this._entityModifiers.FireRate;
                    value = Mathf.Round(rslt).ToString();
                    result = true;

                    if (_parameters.HasUpgrade)
                    {
                        var percMult2 = healer.Heal.DependsEffectiveness ? this._newEntityModifiers.EffectivenessCoef : 1f;
                        var rslt2 = healer.Heal.Value * 100f * percMult2 * this._newEntityModifiers.FireRate - rslt;
                        this._addValue = rslt2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, rslt2) : null;
                    }
                    break;

                case "abilityCooldown":
                    // The cooldown is the inverse of the fire rate, so FireRate 2 gives '0.5'. The
                    // gain is the new cooldown minus the old one, so it appears only when the
                    // upgrade lowers the fire rate.
                    var rslt3 = 1 / this._entityModifiers.FireRate;
                    value = string.Format(FLOATING_DECIMAL_TEMPLATE, rslt3);
                    result = true;

                    if (_parameters.HasUpgrade)
                    {
                        var rslt4 = (1 / this._newEntityModifiers.FireRate) - rslt3;
                        this._addValue = rslt4 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, rslt4) : null;
                    }
                    break;
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Lightning magic: 'count' is the aura's target count.
    /// </summary>
    public class LightningTowerContext : EntityContextBase
    {
        public LightningTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }


            var aura = (PWD.AuraComponentSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.AuraComponentSettings);
            if (aura == null)
            {
                return;
            }

            switch (key)
            {
                case "count":
                    value = string.Format(FLOATING_DECIMAL_TEMPLATE, aura.TargetsCount);
                    result = true;

                    break;
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Snow tower: 'targets' is the shooter's target count.
    /// </summary>
    public class SnowTowerContext : EntityContextBase
    {
        public SnowTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var shooter = (PWD.ShooterSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.ShooterSettings);
            if (shooter == null)
            {
                return;
            }

            switch (key)
            {
                case "targets":
                    value = string.Format(FLOATING_DECIMAL_TEMPLATE, shooter.TargetsCount);
                    result = true;

                    break;
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Burst-fire and ghost towers: 'recharge' is the ammunition recharge time and 'stack' the shot
    /// count. Both need the shooter to have ammunition with a recharge.
    /// </summary>
    public class BurstFireTowerContext : EntityContextBase
    {
        public BurstFireTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var shooter = (PWD.ShooterSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.ShooterSettings);
            if (shooter == null || shooter.Ammunition == null || shooter.Ammunition.Recharge == null)
            {
                return;
            }

            switch (key)
            {
                case "recharge":
                    {
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, shooter.Ammunition.Recharge.Value);
                        result = true;
                        break;
                    }

                case "stack":
                    {
                        value = string.Format(FLOATING_DECIMAL_TEMPLATE, shooter.Ammunition.ShotsCount);
                        result = true;
                        break;
                    }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Totem-shot tower: 'effect' is the share of the tower's damage set by
    /// TotemDamagePercentBonus, so Damage 40 at 25 percent shows '10'. The preview gain is the
    /// share from the 'after' stats minus the share shown.
    /// </summary>
    public class TotemShotTowerContext : EntityContextBase
    {
        public TotemShotTowerContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result)
            {
                return;
            }

            this._addValue = null;
            
            if (key == "effect")
            {
                // Both stats come from the built modifiers when they exist, otherwise from the
                // settings list.
                float val = GetModValue(PWD.ModifierTypes.Damage) * GetModValue(PWD.ModifierTypes.TotemDamagePercentBonus) / 100;
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, val);
                result = true;

                if (_parameters.HasUpgrade)
                {
                    float val2 = GetModAddValue(PWD.ModifierTypes.Damage, _settings.Modifiers) * GetModAddValue(PWD.ModifierTypes.TotemDamagePercentBonus, _settings.Modifiers) / 100 - val;
                    this._addValue = val2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, val2) : null;
                }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Healing for creeps and the heal totem. A healer component gives the heal per hit as a
    /// percent; otherwise the caster ability's heal is multiplied by its ticks per second.
    /// </summary>
    public class CreepHealContext : EntityContextBase
    {
        public CreepHealContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var effect = (PWD.OnTargetHitHealerSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitHealerSettings);
            if (effect != null)
            {
                if (key == "effect")
                {
                    value = string.Format(FLOATING_DECIMAL_TEMPLATE, effect.Heal.Value * 100);
                    result = true;
                }

                this.FormatValue(ref value);
            }
            else
            {

                // Example for the caster path: heal 0.01 × 100 × 2 ticks gives '2' per second.
                // With neither component, keys are left for later links.
                var caster = (PWD.OnTargetHitCasterSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.OnTargetHitCasterSettings);
                if (caster == null || caster.AbilitySettings.Heal == null)
                {
                    return;
                }

                if (key == "effect")
                {
                    value = string.Format(FLOATING_DECIMAL_TEMPLATE, caster.AbilitySettings.Heal.Value * 100 * caster.AbilitySettings.TicksPerSecond);
                    result = true;
                }

                FormatValue(ref value);
            }
        }
    }

    /// <summary>
    /// Heal anomaly: 'effect' is the ability's heal as a percent, and 'cooldown' is the number of
    /// seconds between ticks.
    /// </summary>
    public class AnomalyHealContext : EntityContextBase
    {
        public AnomalyHealContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var anomaly = (PWD.AnomalyComponentSettings)this._settings.Components.FirstOrDefault(settings => settings is PWD.AnomalyComponentSettings);
            if (anomaly == null)
            {
                return;
            }

            if (key == "effect")
            {
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, anomaly.AbilitySettings.Heal.Value * 100);
                result = true;
            }

            if (key == "cooldown")
            {
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, 1 / anomaly.AbilitySettings.TicksPerSecond);
                result = true;
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Hit chance of the first T component's ability together with the preview gain, like
    /// ToHitChanceContext but with T constrained to ability settings.
    /// </summary>
    public class AbilityToHitChanceContext<T> : EntityContextBase where T : PWD.IWithAbilitySettings
    {
        public AbilityToHitChanceContext(ContextKeyResolverParams parameters)
            : base(parameters)
        {
        }

        public override void Resolve(string key, ref string value, ref bool result)
        {
            if (result || this._settings.Components == null)
            {
                return;
            }

            var toHitChanceBonusAbilityEntity = (PWD.IWithAbilitySettings)this._settings.Components.FirstOrDefault(settings => settings is T);
            if (toHitChanceBonusAbilityEntity == null)
            {
                return;
            }

            if (key == "chance")
            {
                var chance = toHitChanceBonusAbilityEntity.AbilitySettings.ToHitChance.GetChance(this._entityModifiers);
                value = string.Format(FLOATING_DECIMAL_TEMPLATE, chance);
                result = true;

                if (_parameters.HasUpgrade)
                {
                    var chance2 = toHitChanceBonusAbilityEntity.AbilitySettings.ToHitChance.GetChance(this._newEntityModifiers) - chance;
                    this._addValue = chance2 > 0 ? string.Format(FLOATING_DECIMAL_TEMPLATE, chance2) : null;
                }
            }

            this.FormatValue(ref value);
        }
    }

    /// <summary>
    /// Signature that every resolver and every chain shares. Because value and result are ref
    /// parameters, a multicast delegate passes the same variables to each link in order, so
    /// whatever one link writes is what the next one reads.
    /// </summary>
    public delegate void ContextKeyResolver(string key, ref string value, ref bool result);
}
