/*
 * Runs ship talent crafting and the crew heroes seated in cabins for one player profile. Talent
 * progress lives in _talentsData.TalentState, keyed by talent type. GetTalentState and several
 * other methods insert a default state for a missing key, so even reads can add entries. Crafting
 * flows from the CanCraft and CanAffordCraft checks, through StartCraft (spends essences and sets
 * an end time) and FastenCraft (spends premium to shorten the wait), to InternalUpdate, which
 * finishes crafts whose end time has passed and raises their level. Crew heroes are collection
 * cards that are in the deck with Kind Crew, and their DeckSlot serves as the cabin index. Their
 * bonuses are summed through GetModifierValue, and changes are reported to _profile.ChangeListener
 * and saved through RequestProfileCommit or SaveLocalDeferred.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Code.Client.Services;
using UnityEngine;
using PWD;


public sealed class ShipManager
{
    /// <summary>
    /// Holds the per-talent level, CraftComplete flag and CraftEndTime that every crafting method
    /// reads and writes.
    /// </summary>
    PWD.PlayerProfileShipTalentsData _talentsData;
    PWD.PlayerProfile _profile;
    /// <summary>
    /// Source of essence and premium counts, and the target of the deductions made by crafting.
    /// </summary>
    PWD.IPlayerProfileResources _resources;

    public ShipManager(PWD.PlayerProfileShipTalentsData data, PWD.PlayerProfile profile, PWD.IPlayerProfileResources resources)
    {
        _talentsData = data;
        _profile = profile;
        _resources = resources;
    }

    public int GetShipLevel()
    {
        if (_talentsData == null)
            return 0;

        // Ship level is the sum of all talent levels; for example, levels 2, 3 and 0 give 5.
        int level = SafeLinq.Sum(_talentsData.TalentState, new Func<KeyValuePair<PWD.ShipTalentType, PWD.ShipTalentState>, int>(pair => pair.Value.Level));

        return level;
    }

    public int GetTalentLevel(PWD.ShipTalentType type)
    {
        var talent = GetTalentState(type);
        if (talent != null)
            return talent.Level;
        return 0;
    }

    public float GetTalentBonus(PWD.ShipTalentType type)
    {
        var talent = GetTalentState(type);
        if (talent == null)
            return 0f;

        return PWD.ConstantData.GetShipTalentBonus(type, talent.Level);
    }

    /// <summary>
    /// The default of -1 means the talent's current level is used; any non-negative level is passed
    /// straight to ConstantData.
    /// </summary>
    public float GetTalentCraftTime(PWD.ShipTalentType type, int level = -1)
    {
        if (level < 0)
        {
            var talent = GetTalentState(type);
            if (talent == null)
                return 0f;
            level = talent.Level;
        }
        
        return PWD.ConstantData.GetShipTalentCraftTime(type, level);
    }

    /// <summary>
    /// The cap depends on the global PWD.Core.PlayerProfile level, not on _profile.
    /// </summary>
    public int GetTalentMaxLevel(PWD.ShipTalentType type)
    {
        return PWD.ConstantData.GetShipTalentCurrentMaxLevel(type, PWD.Core.PlayerProfile.Level);
    }

    public float GetTalentNextLevelDiff(PWD.ShipTalentType type)
    {
        var talent = GetTalentState(type);

        if (talent == null)
            return PWD.ConstantData.GetShipTalentBonus(type, 1);
        
        // This is the bonus gained by one more level; at level 2 it is bonus(3) minus bonus(2).
        return PWD.ConstantData.GetShipTalentBonus(type, talent.Level + 1) - PWD.ConstantData.GetShipTalentBonus(type, talent.Level);
    }

    /// <summary>
    /// Missing talents get a fresh default state stored in the dictionary, so the returned object
    /// can be modified in place by the caller.
    /// </summary>
    public PWD.ShipTalentState GetTalentState(PWD.ShipTalentType talentType)
    {
        if (!_talentsData.TalentState.ContainsKey(talentType))
            _talentsData.TalentState[talentType] = new PWD.ShipTalentState();
        return _talentsData.TalentState[talentType];
    }

    /// <summary>
    /// A talent can be crafted only when no talent of its group has a craft running and its level
    /// is below the cap for the current player level.
    /// </summary>
    public bool CanCraft(PWD.ShipTalentType talentType)
    {
        var talentTypes = PWD.ConstantData.GetShipTalentTypesOfSameGroup(talentType);
        var allCrafted = talentTypes.All(t =>
        {
            var talent = GetTalentState(t);
            return talent == null || talent.CraftComplete;
        });

        if(!allCrafted)
            return false;
        
        var existingTalent = GetTalentState(talentType);
        if (existingTalent == null)
            return true;
        
        return existingTalent.CraftComplete && existingTalent.Level < PWD.ConstantData.GetShipTalentCurrentMaxLevel(talentType, PWD.Core.PlayerProfile.Level);   // max level craft is forbidden
    }

    public bool CanCraft(PWD.ShipTalentGroup talentGroupType)
    {
        var talentTypes = PWD.ConstantData.GetShipTalentTypes(talentGroupType);
        var allCrafted = talentTypes.All(t =>
        {
            var talent = GetTalentState(t);
            return talent == null || talent.CraftComplete;
        });
        return allCrafted;
    }

    /// <summary>
    /// An empty recipe passes, because All is true on an empty sequence. A talent already at its
    /// cap is refused before the recipe is looked up.
    /// </summary>
    public bool CanAffordCraft(PWD.ShipTalentType talentType)
    {
        if (talentType == PWD.ShipTalentType.None)
            return false;
        
        if (!_talentsData.TalentState.ContainsKey(talentType))
            _talentsData.TalentState[talentType] = new PWD.ShipTalentState();
        var level = _talentsData.TalentState[talentType].Level;
        
        if (level >= GetTalentMaxLevel(talentType))
            return false;
        
        int nextLevel = level + 1;
        var resourcesNeeded = PWD.ConstantData.GetTalentRecipe(talentType, nextLevel);
        return resourcesNeeded.All(talentRecipe => _resources.GetEssenceCount(talentRecipe.Type) >= talentRecipe.NeedCount);
    }

    public bool CanFastenCraft(PWD.ShipTalentType talentType)
    {
        var state = GetTalentState(talentType);
        // The remaining time is measured against the global PWD.Core.PlayerProfile.CurrentTime, so
        // a craft whose end time has passed but that InternalUpdate has not yet completed cannot
        // be fastened.
        return state != null && !state.CraftComplete && (state.CraftEndTime - PWD.Core.PlayerProfile.CurrentTime).TotalSeconds > 0;
    }

    public bool FastenCraft(PWD.ShipTalentType talentType)
    {
        if (!CanFastenCraft(talentType))
            return false;

        var state = _talentsData.TalentState[talentType];
        // The remaining seconds are truncated to a whole number, and both the premium cost and the
        // shortened duration are derived from that number.
        int remains = (int)(state.CraftEndTime - PWD.Core.PlayerProfile.CurrentTime).TotalSeconds;
        int cost = PWD.ConstantData.GetTalentCraftFastenCost(remains);
        if (_resources.Premium < cost)
            return false;

        // EssenceTypes.Air is passed only because UpdateResource takes an essence argument; the
        // resource changed here is Premium.
        _resources.UpdateResource(PWD.ResourceTypes.Premium, -cost, PWD.CurrencyAction.CraftTalentFaster, PWD.EssenceTypes.Air);
        // The new end time is based on _profile.CurrentTime plus the fastened duration, not on the
        // old end time.
        state.CraftEndTime = _profile.CurrentTime + new TimeSpan(0, 0, PWD.ConstantData.GetFastenedTalentCraftTime(remains));
        PWD.Core.Client.RequestProfileCommit();

        NotificationsExt.UpdateBonusAndRespawnNotifications(PWD.Core.Platform.Notifications);

        if (_profile.ChangeListener != null)
            _profile.ChangeListener.TalentUpdated();
        return true;
    }

    public bool StartCraft(PWD.ShipTalentType talentType)
    {
        if (!_talentsData.TalentState.ContainsKey(talentType))
            _talentsData.TalentState[talentType] = new PWD.ShipTalentState();
        var state = _talentsData.TalentState[talentType];
        var needResources = PWD.ConstantData.GetTalentRecipe(talentType, state.Level + 1);
        // Every recipe entry is checked before anything is spent, so a shortfall leaves all
        // essences untouched.
        if (needResources.Any(talentRecipe => _resources.GetEssenceCount(talentRecipe.Type) < talentRecipe.NeedCount))
            return false;

        // A talent with a craft already running cannot start another.
        if (!state.CraftComplete)
            return false;

        foreach (var talentRecipe in needResources)
            _resources.UpdateResource(PWD.ResourceTypes.Essence, -talentRecipe.NeedCount, PWD.CurrencyAction.CraftTalent, talentRecipe.Type);
        
        state.CraftComplete = false;
        // The duration is looked up with the current level, before InternalUpdate raises it when
        // the craft finishes.
        state.CraftEndTime = _profile.CurrentTime + new TimeSpan(0, 0, PWD.ConstantData.GetShipTalentCraftTime(talentType, state.Level));
        PWD.Core.Client.RequestProfileCommit(CommitMethodCode.CraftTalent);

        NotificationsExt.UpdateBonusAndRespawnNotifications(PWD.Core.Platform.Notifications);

        if (_profile.ChangeListener != null)
            _profile.ChangeListener.TalentUpdated();
        return true;
    }

    /// <summary>
    /// Returns the earliest end time among crafts in progress, or DateTime.MaxValue when none is
    /// running.
    /// </summary>
    public DateTime NextUpgradeFinishTime
    {
        get
        {
            DateTime finishTime = DateTime.MaxValue;
            foreach (var pair in _talentsData.TalentState)
                if (pair.Value != null && !pair.Value.CraftComplete && pair.Value.CraftEndTime.CompareTo(finishTime) < 0)
                    finishTime = pair.Value.CraftEndTime;

            return finishTime;
        }
    }
    
    public int GetPlayerLevelToUnlockCraft(PWD.ShipTalentType talentType)
    {
        int level = PWD.Core.PlayerProfile.Level;
        int current = PWD.ConstantData.GetShipTalentCurrentMaxLevel(talentType, level);
        int playerLevelToUnlock = -1;
        // Scans player levels above the current one, up to 90, for the first level that raises the
        // talent's cap. For example, at level 10 with a cap of 3, and a cap of 4 first appearing
        // at level 12, it returns 12. It returns -1 if the cap never rises.
        for (int i = ++level; i <= 90; ++i)
        {
            int next = PWD.ConstantData.GetShipTalentCurrentMaxLevel(talentType, i);
            if (next > current)
            {
                playerLevelToUnlock = i;
                break;
            }
        }
        return playerLevelToUnlock;
    }

    /// <summary>
    /// Returns true in three cases. Removing a hero already seated leaves cabinIndex at -1 and
    /// returns that hero. Replacing a seated hero with the same Id or the same non-empty GroupTag
    /// returns the replaced card and its cabin. Seating in the first free cabin returns that cabin.
    /// It returns false when every unlocked cabin is occupied.
    /// </summary>
    public bool TryProcessHero(PWD.ICardInstance heroCard, out int cabinIndex, out PWD.ICardInstance outHeroCard)
    {
        cabinIndex = -1;
        outHeroCard = null;
        if (heroCard == null)
            return false;

        var heroType = heroCard.CardType as PWD.CrewMemberCardType;
        if (heroType == null)
            return false;

        //если герой уже в корабле — убираем его из каюты
        if (heroCard.IsInDeck)
        {
            _profile.Collection.RemoveCardFromDeckSlot(heroCard);
            outHeroCard = heroCard;
            return true;
        }

        //ищем, есть ли в корабле герой с данным типом
        var existingCard = _profile.Collection.AllCards()
            .Where(card => card.IsInDeck)
            .FirstOrDefault(card =>
            {
                var cardType = card.CardType as PWD.CrewMemberCardType;
                if (cardType == null)
                    return false;

                bool isSameHero = cardType.Id.Equals(heroType.Id);
                if (isSameHero)
                    return true;
                
                bool isSameGroup = !String.IsNullOrEmpty(cardType.GroupTag) &&
                                   !String.IsNullOrEmpty(heroType.GroupTag) &&
                                   cardType.GroupTag.Equals(heroType.GroupTag);
                return isSameGroup;
            });

        //если есть — заменяем его на нового
        if (existingCard != null)
        {
            // The slot is read before removal so that the new hero takes exactly the cabin just
            // vacated.
            cabinIndex = existingCard.DeckSlot;
            outHeroCard = existingCard;

            _profile.Collection.RemoveCardFromDeckSlot(existingCard);
            _profile.Collection.AssignCardToDeckSlot(heroCard, cabinIndex);
            _profile.SaveLocalDeferred();

            return true;
        }
        else //нет такого героя — ищем свободную каюту
        {
            int cabinCount = GetCabinCount();
            // Only cabins below GetCabinCount are tried, so locked cabins are never filled.
            for (int i = 0; i < cabinCount; ++i)
            {
                var crewInCabin = GetCrewInCabin(i);
                if (crewInCabin == null)
                {
                    cabinIndex = i;
                    _profile.Collection.AssignCardToDeckSlot(heroCard, cabinIndex);
                    _profile.SaveLocalDeferred();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false for an empty cabin; otherwise it frees the cabin and hands back the removed
    /// hero.
    /// </summary>
    public bool TryProcessCabin(int cabinIndex, out PWD.ICardInstance outHeroCard)
    {
        outHeroCard = null;
        var crewInCabin = GetCrewInCabin(cabinIndex);
        if (crewInCabin == null)
            return false;

        _profile.Collection.RemoveCardFromDeckSlot(crewInCabin);
        _profile.SaveLocalDeferred();

        outHeroCard = crewInCabin;
        return true;
    }

    public PWD.ICardInstance GetCrewInCabin(int deckSlot)
    {
        // Returns the first in-deck crew card in the slot, or null if the cabin is empty.
        var crewCard = _profile.Collection.AllCards().FirstOrDefault(card =>
        {
            bool isCrew = card.IsInDeck && 
                          card.Kind == PWD.CardInstanceKind.Crew && 
                          card.DeckSlot == deckSlot;
            return isCrew;
        });
        return crewCard;
    }

    public float GetTotalCrewBonus(PWD.CrewMemberTalentType talent, string customEventId)
    {
        // Custom-event modifiers are matched by event id as well as talent type, so they take a
        // separate summing path.
        float bonus = talent == PWD.CrewMemberTalentType.CustomEvent ? GetCrewCustomEventValue(customEventId) : GetTotalCrewBonus(talent);
        return bonus;
    }
    
    /// <summary>
    /// Each seated crew card contributes GetModifierValue evaluated at its own rarity, use count
    /// and fuse level, and the contributions are added together. Cards whose type is not
    /// CrewMemberCardType are logged and skipped.
    /// </summary>
    public float GetTotalCrewBonus(PWD.CrewMemberTalentType talent)
    {
        float bonus = 0;
        var crewCards = _profile.Collection.AllCards()
            .Where(card => card != null && card.IsInDeck).Where(card => card.Kind == PWD.CardInstanceKind.Crew);
        foreach (var card in crewCards)
        {
            var crewMemberCardType = card.CardType as PWD.CrewMemberCardType;
            if (crewMemberCardType == null)
            {
                Log.Warning(LogChannels.cards, "CrewMember has wrong card type. ID: {0}", card.CardType.Id);
                continue;
            }

            var cards = crewMemberCardType.EntitySettings.Modifiers.OfType<PWD.CrewMemberModifierSettings>().Where(settings => settings.CrewMemberTalentType == talent);
            var upgrades = card.Upgrades;
            float val = GetModifierValue(cards, (int) upgrades.Rarity, (int) upgrades.UseCount, upgrades.FuseLevel);
            bonus += val;
        }

        if (bonus > 0)
        {
            bonus += bonus * 0;
        }

        return bonus;
    }

    /// <summary>
    /// Collects the event ids that the seated crew has unlocked. A modifier with Counter above 1
    /// needs UseCount of at least Counter; any other modifier needs the card's Rarity to reach the
    /// modifier's Rarity. The HashSet removes ids shared by several cards.
    /// </summary>
    public IEnumerable<string> GetCrewCustomEvents()
    {
        var result = new HashSet<string>();
        var crewCards = _profile.Collection.AllCards()
            .Where(card => card != null && card.IsInDeck).Where(card => card.Kind == PWD.CardInstanceKind.Crew);
        foreach (var card in crewCards)
        {
            var crewMemberCardType = card.CardType as PWD.CrewMemberCardType;
            if (crewMemberCardType == null)
            {
                Log.Warning(LogChannels.cards, "CrewMember has wrong card type. ID: {0}", card.CardType.Id);
                continue;
            }
            var cards = crewMemberCardType.EntitySettings.Modifiers.OfType<PWD.CrewMemberModifierSettings>().Where(settings => settings.CrewMemberTalentType == PWD.CrewMemberTalentType.CustomEvent).Where(settings => !String.IsNullOrEmpty(settings.CustomEventId));
            foreach (var settings in cards)
            {
                if (settings.Counter > 1)
                {
                    if (settings.Counter <= card.Upgrades.UseCount)
                        result.Add(settings.CustomEventId);
                    continue;
                }

                if (settings.Rarity <= card.Upgrades.Rarity)
                    result.Add(settings.CustomEventId);
            }
        }
        return result;
    }

    private float GetCrewCustomEventValue(string eventId)
    {
        float bonus = 0;
        var crewCards = _profile.Collection.AllCards()
            .Where(card => card != null && card.IsInDeck).Where(card => card.Kind == PWD.CardInstanceKind.Crew);
        foreach (var card in crewCards)
        {
            var crewMemberCardType = card.CardType as PWD.CrewMemberCardType;
            if (crewMemberCardType == null)
            {
                Log.Warning(LogChannels.cards, "CrewMember has wrong card type. ID: {0}", card.CardType.Id);
                continue;
            }

            var cards = crewMemberCardType.EntitySettings.Modifiers.OfType<PWD.CrewMemberModifierSettings>().Where(settings => settings.CrewMemberTalentType == PWD.CrewMemberTalentType.CustomEvent && settings.CustomEventId == eventId);
            var upgrades = card.Upgrades;
            float val = GetModifierValue(cards, (int) upgrades.Rarity, (int) upgrades.UseCount, upgrades.FuseLevel);
            bonus += val;
        }

        if (bonus > 0)
        {
            bonus += bonus * 0;
        }

        return bonus;
    }

    /// <summary>
    /// Previews a card's bonus at an arbitrary rarity. The talent type of the card's first crew
    /// modifier, plus its event id for custom events, selects which modifiers are counted. Use
    /// count and fuse level still come from the card itself.
    /// </summary>
    public static float GetModifierValueForRarity(PWD.ICardInstance card, int rarity)
    {
        var crewMemberCardType = card.CardType as PWD.CrewMemberCardType;
        if (crewMemberCardType == null)
        {
            Log.Warning(LogChannels.cards, "CrewMember has wrong card type. ID: {0}", card.CardType.Id);
            return 0;
        }

        var entity = crewMemberCardType.EntitySettings.Modifiers.OfType<PWD.CrewMemberModifierSettings>().FirstOrDefault();
        if (entity == null)
        {
            Log.Warning(LogChannels.cards, "CrewMember has no crew modifiers. ID: {0}", card.CardType.Id);
            return 0;
        }

        var talent = entity.CrewMemberTalentType;
        var customEvent = entity.CustomEventId;

        var cards = crewMemberCardType.EntitySettings.Modifiers.OfType<PWD.CrewMemberModifierSettings>().Where(settings => settings.CrewMemberTalentType == talent && (talent != PWD.CrewMemberTalentType.CustomEvent || settings.CustomEventId == customEvent));
        var upgrades = card.Upgrades;
        float val = GetModifierValue(cards, rarity, (int)upgrades.UseCount, upgrades.FuseLevel);
        if (talent == PWD.CrewMemberTalentType.DecreaseUnlockPrice)
            val *= 100;
        return val;
    }

    /// <summary>
    /// Adds three parts. The per-level part is taken from the first modifier only: ValuePerLevel
    /// times (level - 1). The counter part and the rarity part each take the last qualifying
    /// modifier in order, by overwriting, not the largest. For example, a first modifier with
    /// ValuePerLevel 0.5, then Rarity 2 Value 3, then Counter 5 Value 2, evaluated at rarity 2,
    /// counter 6 and level 3, gives 1 + 3 + 2 = 6. No modifiers gives 0.
    /// </summary>
    private static float GetModifierValue(IEnumerable<PWD.CrewMemberModifierSettings> modifiers, int rarity, int counter, int level)
    {
        float perLevelVal = 0f;
        float counterVal = 0f;
        float rarityVal = 0f;
        bool levelMultiplierCalculated = false;
        foreach (var modifier in modifiers)
        {
            if (!levelMultiplierCalculated)
            {
                if (modifier.ValuePerLevel > 0 && level > 1)
                    perLevelVal = modifier.ValuePerLevel * (level - 1);
                levelMultiplierCalculated = true;
            }


            if (modifier.Counter > 1)
            {
                if (modifier.Counter <= counter)
                    counterVal = modifier.Value;
                continue;
            }
            if (modifier.Rarity <= rarity)
                rarityVal = modifier.Value;
        }

        float val = counterVal + rarityVal + perLevelVal;
        return val;
    }
    
    /// <summary>
    /// The ComboBonus talent scales the base by 0.01 per point; a base of 10 with a bonus of 20
    /// gives 12.
    /// </summary>
    public float GetTotalCabinBonus(PWD.CabinTalentType talent)
    {
        float val = PWD.ConstantData.GetCabinTalentBaseValue(talent);
        float bonus = GetTalentBonus(PWD.ShipTalentType.ComboBonus) * 0.01f;
        val += val * bonus;
        return val;
    }

    public int CalculateZoneUnlockPrice(int originPrice)
    {
        float valuePercentage = GetTotalCrewBonus(PWD.CrewMemberTalentType.DecreaseUnlockPrice);
        if (valuePercentage <= 0)
            return originPrice;
        // The crew value is clamped to 0..1, and the result is rounded up with a floor of 1. A
        // price of 100 with 0.25 gives 75, and with 0.999 it gives 1 rather than 0.
        return Mathf.CeilToInt(Mathf.Max(1, originPrice * (1 - Mathf.Clamp(valuePercentage, 0, 1))));
    }

    public Tuple<int, int> CalculateSessionPrimeReward(int entryFee, int hpStart, int hp, int startCurrency, int leftCurrency)
    {
        var res = PWD.ConstantData.GetSessionPrimeReward(entryFee, hpStart, hp, startCurrency, leftCurrency);
        float talentBonus = GetTotalCrewBonus(PWD.CrewMemberTalentType.InreasePrimeReward) * 0.01f;
        // Each reward part grows by a truncated share; 150 with a bonus of 10 becomes 150 + 15 =
        // 165.
        return Tuple.Create((res.Item1 + (int) (res.Item1 * talentBonus)), (res.Item2 + (int) (res.Item2 * talentBonus)));
    }

    /// <summary>
    /// Finishes every craft whose end time is at or before currentTime by setting CraftComplete and
    /// adding one level, and runs the per-talent upgrade hook. The listener notification and the
    /// deferred save happen together, once per call, only when something finished and a
    /// ChangeListener is attached.
    /// </summary>
    public void InternalUpdate(DateTime currentTime)
    {
        bool doUpdate = false;
        foreach (var pair in _talentsData.TalentState)
        {
            if (pair.Value != null && !pair.Value.CraftComplete && currentTime >= pair.Value.CraftEndTime)
            {
                pair.Value.CraftComplete = true;
                pair.Value.Level++;
                doUpdate = true;

                OnShipTalentUpgraded(pair.Key);
            }
        }

        if (doUpdate && _profile.ChangeListener != null)
        {
            _profile.ChangeListener.TalentUpdated();

            _profile.SaveLocalDeferred();
        }
    }

    public bool HeroColorMatchesCabin(int cabinNumber)
    {
        var hero = GetCrewInCabin(cabinNumber);
        var cabinColor = PWD.ConstantData.GetCabinColor(cabinNumber, GetTalentLevel(PWD.ShipTalentType.CabinLevel));
        // Hero rarity is cast through int to CabinColor, so the match depends on both enums
        // sharing numeric values. An empty cabin gives false.
        return hero != null && (PWD.CabinColor)(int)hero.Upgrades.Rarity == cabinColor;
    }

    public int GetActiveHeroesCount()
    {
        int totalAmount = _profile.Collection.AllCards()
            .Count(card => card.IsInDeck && card.Kind == PWD.CardInstanceKind.Crew);
        return totalAmount;
    }

    /// <summary>
    /// Selects crew cards that are not seated, which is the pool NewHeroesCount counts from.
    /// </summary>
    public static bool CrewMemberFilter(PWD.ICardInstance card)
    {
        return card.Kind == PWD.CardInstanceKind.Crew && !card.IsInDeck;
    }

    public int NewHeroesCount
    {
        get { return _profile.Collection.AllCards().Where(CrewMemberFilter).Count(card => card.IsNew); }
    }

    /// <summary>
    /// The number of unlocked cabins follows the UnlockCabin talent level; reading it also adds a
    /// default UnlockCabin entry when none exists.
    /// </summary>
    public int GetCabinCount()
    {
        var talentState = GetTalentState(PWD.ShipTalentType.UnlockCabin);
        int level = talentState != null ? (int)talentState.Level : 0;
        int slotCount = PWD.ConstantData.GetShipCrewSize(level);
        return slotCount;
    }

    public bool IsDeckSlotLocked(int slotIndex)
    {
        var talentState = GetTalentState(PWD.ShipTalentType.UnlockCabin);
        int level = talentState != null ? (int)talentState.Level : 0;
        // Slots are numbered from 0, so with a crew size of 3, slots 0 to 2 are open and slot 3
        // and above are locked.
        bool isLocked = slotIndex >= PWD.ConstantData.GetShipCrewSize(level);
        return isLocked;
    }

    public int GetMaxActivePveCount(int playerLevel, PWD.SessionMode sessionMode, PWD.DifficultyMode difficultyMode, int visibleCount)
    {
        int res = PWD.ConstantData.GetMaxActivePveCount(playerLevel, sessionMode, difficultyMode, visibleCount);
        // Only Easy and Hard gain extra points from the NodesQuantity talent; every other mode
        // keeps the base value.
        switch (difficultyMode)
        {
            case PWD.DifficultyMode.Easy:
                res += GetMaxActiveEasePoints();
                break;
            case PWD.DifficultyMode.Hard:
                res += GetMaxActiveHardPoints();
                break;
        }
        return res;
    }

    int GetMaxActiveEasePoints()
    {
        return (int)Mathf.Clamp(GetTalentBonus(PWD.ShipTalentType.NodesQuantity), 0, 5);
    }

    int GetMaxActiveHardPoints()
    {
        // Hard uses the part of the NodesQuantity bonus above 5. A bonus of 7 gives Easy +5 and
        // Hard +2.
        return (int)Mathf.Clamp(GetTalentBonus(PWD.ShipTalentType.NodesQuantity) - 5, 0, 5);
    }

    private void OnCrewMemberMoved(PWD.ICardInstance cardInstance)
    {
        var cardType = cardInstance.CardType as PWD.CrewMemberCardType;
        if (cardType == null)
            return;

        // Each modifier triggers one call, so a card with several modifiers of the same type
        // repeats the refresh.
        var talentTypes = cardType.EntitySettings.Modifiers.OfType<PWD.CrewMemberModifierSettings>().Select(s => s.CrewMemberTalentType);
        foreach (var talentType in talentTypes)
            OnEquippedTalentChanged(talentType);
    }

    private void OnEquippedTalentChanged(PWD.CrewMemberTalentType type)
    {
        switch (type)
        {
            case PWD.CrewMemberTalentType.SimplifyingChestGethering:
                if (_profile.ChangeListener != null)
                    _profile.ChangeListener.UpdateBonusPointViews();
                break;
        }
    }

    private void OnShipTalentUpgraded(PWD.ShipTalentType type)
    {
        switch (type)
        {
            case PWD.ShipTalentType.HeroEfficiency:
                // A HeroEfficiency upgrade refreshes bonus point views only if the seated crew
                // currently gives a SimplifyingChestGethering bonus.
                if (GetTotalCrewBonus(PWD.CrewMemberTalentType.SimplifyingChestGethering) > 0 && _profile.ChangeListener != null)
                    _profile.ChangeListener.UpdateBonusPointViews();
                break;
        }
    }

    /// <summary>
    /// Moves the end time of every running craft to now without completing it. Levels rise and
    /// CraftComplete is set on the next InternalUpdate call whose time is at or after this one.
    /// </summary>
    public void CheatCompleteAllCraft()
    {
        var currentTime = _profile.CurrentTime;

        bool doUpdate = false;
        foreach (var pair in _talentsData.TalentState)
        {
            if (pair.Value != null && !pair.Value.CraftComplete)
            {
                pair.Value.CraftEndTime = currentTime;
                doUpdate = true;
            }
        }

        if (doUpdate && _profile.ChangeListener != null)
        {
            _profile.ChangeListener.TalentUpdated();

            _profile.SaveLocalDeferred();
        }
    }
}
