/*
 * Checks SettingsStorage lookups into the data that ConstantData.Initialize loads. Known ids give
 * typed settings, unknown ids give null or no key, and the random shop slot loot changes with its
 * arguments.
 */
using Xunit;

namespace PWD.Tests
{
    public class GameDataTests
    {
        public GameDataTests()
        {
            Log.Initialize(5, 3);
            ConstantData.Initialize();
        }

        [Fact]
        public void DataSetUpFindsCardsEntitiesLootAndLevelsByTheirIds()
        {
            var card = SettingsStorage.GetCardType("shoot_tower");
            Assert.IsType<TowerCardType>(card);
            // The card found for the id is a TowerCardType with unique number 208.
            Assert.Equal(208u, card.UniqueNumber);

            var totem = SettingsStorage.GetEntitySettings(EntityKeys.HEAL_TOTEM);
            Assert.Equal(EntityKeys.HEAL_TOTEM, totem.Key);

            Assert.True(SettingsStorage.LootSettings.ContainsKey("RedBoosterCrewSlot"));

            var level = SettingsStorage.GetMapLevelSettings("sPVE_1");
            Assert.Equal("Map01", level.MapName);
            // The level's first generator settings, at index 0, name the story-level setup for
            // Map01.
            Assert.Equal("Map01StoryLevel01", level.GetGeneratorSettings(0).SettingsName);
        }

        [Fact]
        public void UnknownIdsGiveNothing()
        {
            // Unknown ids return null instead of throwing.
            Assert.Null(SettingsStorage.GetCardType("no_such_card"));
            Assert.Null(SettingsStorage.GetEntitySettings("no_such_entity"));
            Assert.Null(SettingsStorage.GetMapLevelSettings("no_such_level"));
            Assert.False(SettingsStorage.LootSettings.ContainsKey("no_such_loot"));
        }

        [Fact]
        public void RandomShopSlotComesFromTheHighestRowThePlayerReaches()
        {
            // Raising the second argument from 23 to 24 moves the result from the 08_14 row to the
            // 15_23 row. A first argument of 6 selects a different slot's loot.
            Assert.Equal("RSL_l_08_14_low", SettingsStorage.GetLootForRandomShopSlot(0, 23, SharedTypes.SpenderGroup.I).Loot);
            Assert.Equal("RSL_l_15_23_low", SettingsStorage.GetLootForRandomShopSlot(0, 24, SharedTypes.SpenderGroup.I).Loot);
            Assert.Equal("RandomShopLootSlot1", SettingsStorage.GetLootForRandomShopSlot(6, 24, SharedTypes.SpenderGroup.I).Loot);
        }
    }
}
