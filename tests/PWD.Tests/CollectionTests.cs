using System;
using System.Linq;
using System.Reflection;
using PWD;
using PWD.UserInterface;
using Xunit;

namespace PWD.Tests
{
    // Card collection (J6), runes (J7), daily reward calendar (J9), talents and the ship (J15),
    // through the profile's own methods as the screens call them.
    public class CollectionTests
    {
        private static PlayerProfile Profile
        {
            get { GameStart.Run(); return Core.PlayerProfile; }
        }

        private static ICardInstance Add(string typeId, int fuseLevel = 1)
        {
            var collection = Profile.Collection;
            var card = CardInstanceHelper.InstantiateCardWithFuseLevel(typeId, fuseLevel, CurrencyAction.Cheat);
            collection.AddCard(card);
            return card;
        }

        [Fact]
        public void CollectionWindowPutsInDeckFusesEvolvesAndSells()
        {
            var collection = Profile.Collection;
            var card = Add("cone_tower");
            var copy = Add("cone_tower");
            collection.AssignCardToDeckSlot(card, collection.TowerDeckSize - 1);
            Assert.Same(card, collection.GetCardInDeckSlot(CardInstanceKind.Tower, collection.TowerDeckSize - 1));

            Assert.Same(card, collection.Fuse(card, Profile.Level, new[] { copy }));
            Assert.True(card.Upgrades.FuseExp > 0);
            Assert.DoesNotContain(copy, collection.AllCards());

            var ripe = Add("cone_tower", ConstantData.GetMinFuseLevelForEvolve(SettingsStorage.GetCardType("cone_tower").BaseRarity));
            int rarity = ripe.Upgrades.Rarity;
            foreach (var e in SettingsStorage.GetEvolveRecipeForCard(ripe))
                Profile.Resources.UpdateResource(ResourceTypes.Essence, e.NeedCount, CurrencyAction.Cheat, e.Type);
            collection.Evolve(ripe);
            Assert.Equal(rarity + 1, (int)ripe.Upgrades.Rarity);

            int prime = Profile.Resources.Prime;
            Assert.True(collection.SellCard(ripe));
            Assert.DoesNotContain(ripe, collection.AllCards());
            Assert.True(Profile.Resources.Prime > prime);
        }

        [Fact]
        public void InfocardOpensFuseEvolveAndRunesForMagicCards()
        {
            var magic = Add("curse_magic");
            Assert.True(InfocardHelpers.HasFuse(magic));
            Assert.True(InfocardHelpers.HasEvolve(magic));
            Assert.True(InfocardHelpers.HasRunes(magic));
        }

        [Fact]
        public void FuseIsPaidInPrimeAndRefusedWithoutIt()
        {
            var collection = Profile.Collection;
            var card = Add("l_frost_tower");
            var copy = Add("l_frost_tower");
            int price = ConstantData.GetPriceForFuse(card.Upgrades.Rarity, new[] { copy });
            Assert.True(price > 0); // FusePanel reads a zero price as "no material chosen"
            int prime = Profile.Resources.Prime;
            Profile.Resources.UpdateResource(ResourceTypes.Prime, price - 1 - prime, CurrencyAction.Cheat);
            collection.Fuse(card, Profile.Level, new[] { copy });
            Assert.Equal(0f, (float)card.Upgrades.FuseExp);
            Assert.Contains(copy, collection.AllCards());

            Profile.Resources.UpdateResource(ResourceTypes.Prime, prime - price + 1, CurrencyAction.Cheat);
            collection.Fuse(card, Profile.Level, new[] { copy });
            Assert.Equal(prime - price, Profile.Resources.Prime);
            Assert.DoesNotContain(copy, collection.AllCards());
        }

        [Fact]
        public void ShardsAssembleIntoCardOnceEnough()
        {
            var collection = Profile.Collection;
            var type = SettingsStorage.GetCardType("mortar_tower");
            int need = type.GetShardsForAssemble(type.BaseRarity);
            collection.AddCard(CardInstanceHelper.InstantiateCardShards(type.Id, need - 1, CurrencyAction.Cheat));
            Assert.False(collection.CanAssembleCard(type, type.BaseRarity));

            collection.AddCard(CardInstanceHelper.InstantiateCardShards(type.Id, 1, CurrencyAction.Cheat));
            Assert.True(collection.CanAssembleCard(type, type.BaseRarity));
            var card = collection.AssembleCard(type, type.BaseRarity);
            Assert.Contains(card, collection.AllCards());
            Assert.False(card.IsShard);
            Assert.Equal(0, collection.AllCards().Single(c => c.IsShard && c.CardType == type).ShardsCount);
        }

        [Fact]
        public void DeckAndEvolveRulesRefuseWrongMoves()
        {
            var collection = Profile.Collection;
            var card = Add("l_frost_tower");
            var other = Add("l_poison_tower");
            Assert.ThrowsAny<Exception>(() => collection.AssignCardToDeckSlot(card, collection.TowerDeckSize));
            collection.AssignCardToDeckSlot(card, 0);
            Assert.ThrowsAny<Exception>(() => collection.AssignCardToDeckSlot(other, 0));
            collection.RemoveCardFromDeckSlot(CardInstanceKind.Tower, 0);
            Assert.False(card.IsInDeck);

            // evolve waits for the rarity's full fuse, and then for the recipe's essences
            Profile.Resources.UpdateResource(ResourceTypes.Essence, 35, CurrencyAction.Cheat, EssenceTypes.Wood);
            Assert.ThrowsAny<Exception>(() => collection.Evolve(card));
            var ripe = Add("l_poison_tower", ConstantData.GetMinFuseLevelForEvolve(0));
            Profile.Resources.UpdateResource(ResourceTypes.Essence, -Profile.Resources.GetEssenceCount(EssenceTypes.Poison), CurrencyAction.Cheat, EssenceTypes.Poison);
            Assert.ThrowsAny<Exception>(() => collection.Evolve(ripe));
            Assert.Equal(0, (int)ripe.Upgrades.Rarity);
        }

        [Fact]
        public void RunesPanelInsertsRemovesMergesAndSells()
        {
            var collection = Profile.Collection;
            var card = Add("assault_tower");
            var rune = Add("hp_tower_rune1");
            Assert.True(collection.InsertRuneInCard(card, 0, rune));
            Assert.DoesNotContain(rune, collection.AllCards());
            Assert.Equal("hp_tower_rune1", card.Upgrades.ActiveRunes[0].CardTypeId);

            Assert.True(collection.RemoveRuneFromCard(card, 0));
            Assert.Null(card.Upgrades.ActiveRunes[0]);
            var back = collection.AllCards().Single(c => c.CardType.Id == "hp_tower_rune1");

            Add("hp_tower_rune1");
            Assert.True(collection.HaveEnoughRunesForMerge(back));
            Assert.Equal(1, (int)collection.MergeRunes(back).Upgrades.Rarity);
            Assert.Single(collection.AllCards(), c => c.CardType.Id == "hp_tower_rune1");

            int prime = Profile.Resources.Prime;
            collection.SellRune(back);
            Assert.DoesNotContain(back, collection.AllCards());
            Assert.Equal(prime + ConstantData.GetPriceForSellRune(1), Profile.Resources.Prime);
        }

        [Fact]
        public void RuneRulesRefuseFullSlotAndLoneRuneMergeAndDestroyKeepsNothing()
        {
            var collection = Profile.Collection;
            var card = Add("l_air_tower");
            Assert.True(collection.InsertRuneInCard(card, 0, Add("damage_tower_rune1")));
            var second = Add("damage_tower_rune1");
            Assert.False(collection.InsertRuneInCard(card, 0, second));
            Assert.Contains(second, collection.AllCards());
            Assert.False(collection.HaveEnoughRunesForMerge(second));
            Assert.ThrowsAny<Exception>(() => collection.MergeRunes(second));
            Assert.Equal(0, (int)second.Upgrades.Rarity);

            Assert.True(collection.RemoveRuneFromCard(card, 0, true));
            Assert.Single(collection.AllCards(), c => c.CardType.Id == "damage_tower_rune1");
            Assert.False(collection.RemoveRuneFromCard(card, 0));
        }

        [Fact]
        public void DailyRewardIsCollectedOncePerDay()
        {
            var profile = Profile;
            Assert.NotNull(Core.Client.DailyRewardsConfig);
            // the calendar opens as a won rPvE opens it (PlayerProfile.ProcessSessionResults)
            var data = (PlayerProfileData)typeof(PlayerProfile).GetProperty("_data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(profile);
            data.NextDailyRewardTime = profile.CurrentTime.AddSeconds(-1);
            Assert.True(profile.IsDailyRewardTime);

            int keys = profile.Resources.Keys;
            profile.CollectDailyReward();
            Assert.Equal(keys + 3, profile.Resources.Keys);
            Assert.False(profile.IsDailyRewardTime);
            Assert.Null(profile.CollectDailyReward());
            Assert.Equal(keys + 3, profile.Resources.Keys);
        }

        [Fact]
        public void TalentAndShipCraftCompleteAsTimeGoesOnAndCrewTakesCabins()
        {
            var profile = Profile;
            profile.Resources.UpdateResource(PlayerResource.CreateCrystals(5, 0), CurrencyAction.Cheat);
            Assert.True(profile.Talents.StartCraft(TalentType.Hangar, 0));
            Assert.False(profile.Talents.StartCraft(TalentType.Hangar, 0));

            profile.Resources.UpdateResource(ResourceTypes.Essence, 27, CurrencyAction.Cheat, EssenceTypes.Poison);
            profile.Resources.UpdateResource(ResourceTypes.Essence, 13, CurrencyAction.Cheat, EssenceTypes.Wood);
            int cabins = profile.ShipManager.GetCabinCount();
            Assert.True(profile.ShipManager.StartCraft(ShipTalentType.UnlockCabin));

            GameStart.Tick(() => { Core.Client.UpdateProfile(); return profile.ShipManager.GetTalentLevel(ShipTalentType.UnlockCabin) == 1; });
            Assert.True(profile.ShipManager.GetCabinCount() > cabins);
            Assert.True(profile.Talents.InsertTalent());
            Assert.Single(profile.Talents.GetActiveTalents(TalentType.Hangar));

            var hero = Add("ranger_crew");
            int cabin;
            ICardInstance moved;
            Assert.True(profile.ShipManager.TryProcessHero(hero, out cabin, out moved));
            Assert.Same(hero, profile.ShipManager.GetCrewInCabin(cabin));
            Assert.True(profile.ShipManager.TryProcessCabin(cabin, out moved));
            Assert.False(hero.IsInDeck);
        }
        [Fact]
        public void ShipGroupCraftsOneTalentAtATimeAndFastenFinishesIt()
        {
            var profile = Profile;
            var ship = profile.ShipManager;
            profile.Resources.UpdateResource(ResourceTypes.Essence, 13, CurrencyAction.Cheat, EssenceTypes.Air);
            profile.Resources.UpdateResource(ResourceTypes.Essence, 6, CurrencyAction.Cheat, EssenceTypes.Poison);
            profile.Resources.UpdateResource(ResourceTypes.Premium, 1, CurrencyAction.Cheat);
            Assert.Contains(ShipTalentType.StartPrime, ConstantData.GetShipTalentTypes(ShipTalentGroup.Battle));
            Assert.True(ship.CanCraft(ShipTalentType.StartPrime));
            Assert.True(ship.StartCraft(ShipTalentType.StartPrime));

            Assert.False(ship.CanCraft(ShipTalentType.MagicCDReduction));
            Assert.True(ship.CanCraft(ShipTalentType.MineReward));
            Assert.True(ship.FastenCraft(ShipTalentType.StartPrime));
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return ship.GetTalentLevel(ShipTalentType.StartPrime) == 1; });
            Assert.True(ship.CanCraft(ShipTalentType.MagicCDReduction));
        }
    }
}
