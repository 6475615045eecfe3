/*
 * Factory methods that build the resolver chain for a card description. GetEntityContext picks by
 * card id the specialised contexts for that tower, creep, totem, anomaly or magic card, and always
 * appends an EntityContextBase so generic keys still resolve; crew ids first get a
 * crew-description resolver. GetRuneContext chooses the universal or plain rune context from the
 * rune's category flags, and the talent and crew helpers each wrap a single context. Order within
 * a chain decides which context answers a key that two of them recognise.
 */
using UnityEngine;

public partial class Contexts
{
    /// <summary>
    /// Every context built here receives the same parameters, so all links agree on preview mode
    /// and colouring. Each context runs the EntityContextBase constructor and builds its own
    /// modifiers.
    /// </summary>
    public static ContextKeyResolver GetEntityContext(ContextKeyResolverParams parameters)
    {
        ContextKeyResolver additional = null;
        string id = parameters.Id;
        // Takes the last five characters, so ids must be at least five characters long;
        // 'some_crew' ends in '_crew'.
        string end = id.Substring(id.Length - 5, 5);
        bool isServant = end == "_crew";

        if (isServant)
        {
            int efficiency = 0;
            // The crew resolver goes first. Cases below that use += keep it in front of their own
            // contexts, while cases that use = replace it.
            additional = GetCrewDescriptionResolver(parameters.CardInstance, efficiency);
        }

        switch (parameters.Id)
        {
            case "l_frost_tower":
            case "l_frost_tower_foil":
            case "frost_tower":
            case "super_frost_tower":
            case "epic_sanken_tower":
                // When additional is still null, += acts as plain assignment. The
                // MoveSpeedPercentReduction context answers 'effect' and ToHitChanceContext
                // answers 'chance'.
                additional += new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentReduction) + new ToHitChanceContext<PWD.OnTargetHitCasterSettings>(parameters);
                break;

            case "spider_nest_tower":
                additional += new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentReduction) + new ToHitChanceContext<PWD.OnTargetHitCasterSettings>(parameters);
                break;

            case "ray_tower":
            case "ray_tower_foil":
                // A single context; = drops any crew resolver set above.
                additional = new RayTowerContext(parameters);
                break;

            case "burst_fire_tower":
            case "burst_fire_tower_foil":
            case "ghost_tower":
                additional = new BurstFireTowerContext(parameters);
                break;

            case "t_shoot_tower":
                // Shows the share of damage passed on through the totem bonus.
                additional = new TotemShotTowerContext(parameters);
                break;

            case "curse_tower":
                // Three links for 'effect', 'duration' and 'chance'; the duration uses one
                // decimal.
                additional += new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.UniversalDamageVulnerability) + new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE) + new ToHitChanceContext<PWD.OnTargetHitCasterSettings>(parameters);
                break;

            case "banshee_tower":
                additional = new BansheeTowerContext<PWD.OnTargetHitCasterSettings>(parameters);
                break;

            case "super_curse_tower":
                additional += new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.UniversalDamageVulnerability) + new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE) + new ToHitChanceContext<PWD.OnTargetHitCasterSettings>(parameters);
                break;

            case "robot_creep":
            case "large_creep":
            case "witcher_creep":
            case "bronnerog_boss_creep":
                // These creeps show their damage resistance as 'effect', followed by a percent
                // sign.
                additional = new ModifierWithMultiplierContext(parameters, PWD.ModifierTypes.UniversalDamageResistance, 1, "%");
                break;

            case "stealth_creep":
            case "stealth_zone51_creep":
                additional = new AbilityDurationContext<PWD.OnHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE);
                break;

            case "mage_creep":
                // Heal per hit, or per second for a caster ability.
                additional = new CreepHealContext(parameters);
                break;

            case "accelerate_totem":
                additional += new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentBonus) + new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE);
                break;

            case "buff_totem":
                additional += new AbilityMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.UniversalDamageResistance) + new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE);
                break;

            case "heal_totem":
                additional += new CreepHealContext(parameters) + new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE);
                break;

            case "range_anomaly":
                // Anomalies show one ability modifier as 'effect', taken from the anomaly
                // component.
                additional = new AbilityMofifierContext<PWD.AnomalyComponentSettings>(parameters, PWD.ModifierTypes.RangePercentBonus);
                break;

            case "air_poison_tower":
                additional = new TicksContext<PWD.OnTargetHitCasterSettings>(parameters);
                break;

            case "machinegun_tower":
                additional = new MachinegunTowerContext(parameters);
                break;

            case "volcano_tower":
            case "volcano_tower_foil":
                additional = new VolcanoTowerContext(parameters);
                break;

            case "pumpkin_tower":
                // Both contexts recognise 'effect' and the first in the chain answers it, so the
                // pumpkin tower's 'effect' is the MoveSpeedPercentReduction value.
                // VolcanoTowerContext supplies 'range', 'damage' and 'adps'.
                additional += new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentReduction) + new VolcanoTowerContext(parameters);
                break;

            case "detonator_tower":
            case "detonator_tower_foil":
                additional = new DetonatorTowerContext(parameters);
                break;

            case "ice_tower":
            case "ice_tower_foil":
                additional = new IceTowerContext(parameters);
                break;

            case "buff_tower":
            case "buff_tower_foil":
                additional = new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.DamagePercentBonus);
                break;

            case "aim_tower":
                additional = new AimTowerContext(parameters);
                break;

            case "deadliness_magic":
                additional = new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.DamagePercentBonus);
                break;

            case "radiation_tower":
            case "l_poison_tower":
            case "cone_tower":
            case "dragon_tower":
            case "trample_tower_foil":
            case "fly_bat_tower":
                // These towers only need the time between ability ticks.
                additional = new TicksContext<PWD.OnTargetHitCasterSettings>(parameters);
                break;

            case "poison_tower":
                // TicksContext answers 'abilityCooldown' and PoisenTowerContext answers 'damage'.
                additional = new TicksContext<PWD.OnTargetHitCasterSettings>(parameters) + new PoisenTowerContext(parameters);
                break;

            case "clean_tower":
            case "clean_magic":
                additional = new CleanTowerContext(parameters);
                break;

            case "order_tower":
                // The MoveSpeedPercentReduction context takes 'effect' and CleanTowerContext takes
                // 'chance'.
                additional = new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentReduction) + new CleanTowerContext(parameters);
                break;

            case "thistle_tower":
                additional = new ZapTowerContext(parameters);
                break;

            case "zap_tower":
            case "zap_tower_foil":
                additional = new ZapTowerContext(parameters);
                break;

            case "stun_tower":
            case "stun_tower_foil":
            case "aoe_stun_tower":
            case "horrifying_tower":
            case "horrifying_tower_foil":
            case "pine_tree_tower":
            case "shiny_crest_tower":
            case "flare_tower":
            case "flare_zone51_tower":
            case "chaos_tower":
            case "mythic_mortar_tower":
                // These towers only show the hit chance of their caster ability.
                additional = new ToHitChanceContext<PWD.OnTargetHitCasterSettings>(parameters);
                break;

            case "tooth_tower_foil":
            case "tooth_tower":
                // Multiplier 100 turns a SellCoef fraction into a percent, so 0.5 shows as '50'.
                additional = new ModifierWithMultiplierContext(parameters, PWD.ModifierTypes.SellCoef, 100, string.Empty);
                break;

            case "witch_magic":
                additional = new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE);
                break;

            case "witcher_tower":
            case "witcher_tower_foil":
                additional = new WitcherTowerContext(parameters);
                break;

            case "poison_magic":
                // Hit chance comes from the aura component, and duration from the caster ability.
                additional += new ToHitChanceFromAuraComponent(parameters) + new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE);
                break;

            case "flare_magic":
                additional = new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE);
                break;

            case "shield_magic":
                additional = new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.UniversalDamageResistance);
                break;

            case "frost_magic":
                additional += new ToHitChanceContext<PWD.OnTargetHitCasterSettings>(parameters) + new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentReduction);
                break;

            case "curse_magic":
                additional += new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.UniversalDamageVulnerability) + new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE);
                break;

            case "tornado_magic":
                additional = new TornadoMagicContext(parameters);
                break;

            case "meteor_magic":
                // Meteor magic shows its duration with two decimals instead of one.
                additional += new ToHitChanceFromAuraComponent(parameters) + new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_HUNDRED_TEMPLATE);
                break;

            case "firerain_magic":
            case "magma_magic":
                // CurseMagicContext adds 'abilityCooldown' from the aura alongside the hit chance
                // and the MoveSpeedPercentReduction value.
                additional += new ToHitChanceContext<PWD.OnTargetHitCasterSettings>(parameters) + new CurseMagicContext(parameters) + new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentReduction);
                break;

            case "timestop_magic":
                additional += new ToHitChanceContext<PWD.OnTargetHitCasterSettings>(parameters) + new CurseMagicContext(parameters) + new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentReduction);
                break;

            case "target_magic":
                additional += new AbilityMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.AttackPriority) + new TicksContext<PWD.OnTargetHitCasterSettings>(parameters) + new AbilityDurationContext<PWD.OnTargetHitCasterSettings>(parameters, FLOATING_DECIMAL_TEMPLATE);
                break;

            case "storm_magic":
                additional += new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentReduction) + new ToHitChanceFromAuraComponent(parameters);
                break;

            case "engineer_tower":
            case "engineer_zone51_tower":
                // Healing per second and the cooldown derived from the fire rate, each with its
                // preview gain.
                additional = new EngineerTowerContext(parameters);
                break;

            case "snow_tower":
                additional = new SnowTowerContext(parameters) + new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentReduction);
                break;

            case "lightning_magic":
            case "lightning_magic_foil":
                // The aura gives 'count', and ToHitChanceContext gives 'chance'.
                additional = new LightningTowerContext(parameters) + new ToHitChanceContext<PWD.OnTargetHitCasterSettings>(parameters);
                break;

            case "teamster_boss_creep":
                additional = new AbilityMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.MoveSpeedPercentBonus);
                break;

            case "forester_boss_creep":
                additional = new AbilityDependentMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.UniversalDamageResistance);
                break;

            case "debuff_totem":
                additional = new AbilityMofifierContext<PWD.OnTargetHitCasterSettings>(parameters, PWD.ModifierTypes.DamagePercentReduction);
                break;

            case "speed_anomaly":
                additional = new AbilityMofifierContext<PWD.AnomalyComponentSettings>(parameters, PWD.ModifierTypes.FireRatePercentBonus);
                break;

            case "damage_anomaly":
                additional = new AbilityMofifierContext<PWD.AnomalyComponentSettings>(parameters, PWD.ModifierTypes.DamagePercentBonus);
                break;

            case "time_anomaly":
                additional = new AbilityMofifierContext<PWD.AnomalyComponentSettings>(parameters, PWD.ModifierTypes.DurationPercentBonus);
                break;

            case "effectiveness_anomaly":
                additional = new AbilityMofifierContext<PWD.AnomalyComponentSettings>(parameters, PWD.ModifierTypes.Effectiveness);
                break;

            case "stone_anomaly":
                additional = new AbilityMofifierContext<PWD.AnomalyComponentSettings>(parameters, PWD.ModifierTypes.MaxHPPercentBonus);
                break;

            case "heal_anomaly":
                additional = new AnomalyHealContext(parameters);
                break;

            case "refund_anomaly":
                // The refund anomaly shows SellCoef as a percent through the multiplier, with no
                // postfix.
                additional = new AbilityMofifierContext<PWD.AnomalyComponentSettings>(parameters, PWD.ModifierTypes.SellCoef, null, 100f);
                break;

            case "use_enchant_tower":
            case "use_enchant_magic":
                // Enchant cards show the rarity name of the card instance, so CardInstance must be
                // set.
                additional = new MagicEyeContext(parameters);
                break;

        }

        // The generic EntityContextBase is always last, so it only sees keys that every
        // specialised link left unresolved. With no matching case, additional is null and the
        // chain is that one context.
        return additional + new EntityContextBase(parameters);
    }

    /// <summary>
    /// Chooses UniversalRuneContext when the rune carries any of the five universal or upgrade
    /// category flags, since those runes take their affected stat from forCard; other runes get
    /// RuneContext. The card must hold a RuneCardType.
    /// </summary>
    public static ContextKeyResolver GetRuneContext(PWD.ICardInstance card, PWD.ICardInstance forCard = null)
    {
        var cardType = card.CardType as PWD.RuneCardType;
        // Each test checks that the whole flag is set in Category; one match is enough.
        if ((cardType.Category & PWD.UseCategories.ForUnivarsal) == PWD.UseCategories.ForUnivarsal
            || (cardType.Category & PWD.UseCategories.ForUpgrade) == PWD.UseCategories.ForUpgrade
            || (cardType.Category & PWD.UseCategories.ForUniversalRange) == PWD.UseCategories.ForUniversalRange
            || (cardType.Category & PWD.UseCategories.ForUpgradeAirOccupier) == PWD.UseCategories.ForUpgradeAirOccupier
            || (cardType.Category & PWD.UseCategories.ForUpgradeUndergroundOccupier) == PWD.UseCategories.ForUpgradeUndergroundOccupier

            )
        {
            return new UniversalRuneContext(cardType, (int)card.Upgrades.Rarity, forCard);
        }
        
        return new RuneContext(cardType, (int)card.Upgrades.Rarity, forCard);
    }

    /// <summary>
    /// One TalentContext per talent. Values are read from the player profile at resolve time, so
    /// the text follows the current talent level.
    /// </summary>
    public static ContextKeyResolver GetTalentResolver(PWD.ShipTalentType selectedTalent)
    {
        return new TalentContext(selectedTalent);
    }

    /// <summary>
    /// Wraps HeroDescriptionContext, which computes the crew value once, in its constructor, from
    /// the card's upgrades at that moment.
    /// </summary>
    public static ContextKeyResolver GetCrewDescriptionResolver(PWD.ICardInstance card, int heroEfficiencyLevel)
    {
        return new HeroDescriptionContext(card, heroEfficiencyLevel);
    }
}
