/*
 * Tests that drive the player profile's card collection, resources, daily reward, talents and ship
 * through the running game core, checking each operation by its effect on the collection and
 * resource counts. Every read of P starts the game first and returns Core.PlayerProfile. Add and
 * Give create cards and resources with CurrencyAction.Cheat. The UI tests build views from prefabs
 * with ShopTests.Prefab and reach private fields through TestFields. Tests read current counts,
 * such as prime or an occupied deck slot, before acting rather than assuming a fresh profile.
 */
using System;
using System.Linq;
using System.Reflection;
using BELVANEX.UserInterface;
using PWD;
using PWD.UserInterface;
using Xunit;

namespace PWD.Tests
{
    // Card collection, runes, daily rewards, talents and the ship.
    public class CollectionTests
    {
        private static PlayerProfile P
        {
            // GameStart.Run is called on every access, so the core is started before
            // Core.PlayerProfile is read, whichever test runs first.
            get { GameStart.Run(); return Core.PlayerProfile; }
        }

        /// <summary>
        /// Returns the same instance it adds, so tests can check ownership by reference with
        /// Contains, DoesNotContain and Same.
        /// </summary>
        private static ICardInstance Add(string typeId, int fuseLevel = 1)
        {
            var collection = P.Collection;
            var card = CardInstanceHelper.InstantiateCardWithFuseLevel(typeId, fuseLevel, CurrencyAction.Cheat);
            collection.AddCard(card);
            return card;
        }

        private static void Give(ResourceTypes type, int amount, EssenceTypes essence = EssenceTypes.Air)
        {
            P.Resources.UpdateResource(type, amount, CurrencyAction.Cheat, essence);
        }

        [Fact]
        public void CollectionPutsInDeckFusesEvolvesAndSells()
        {
            var c = P.Collection;
            var card = Add("cone_tower");
            var copy = Add("cone_tower");
            if (c.GetCardInDeckSlot(CardInstanceKind.Tower, 0) != null)
                c.RemoveCardFromDeckSlot(CardInstanceKind.Tower, 0);
            c.AssignCardToDeckSlot(card, 0);
            Assert.Same(card, c.GetCardInDeckSlot(CardInstanceKind.Tower, 0));
            // Fusing consumes the copy: it leaves the collection and the target gains fuse
            // experience.
            c.Fuse(card, P.Level, new[] { copy });
            Assert.True(card.Upgrades.FuseExp > 0);
            Assert.DoesNotContain(copy, c.AllCards());

            // Creates a second card of the same type already at the minimum fuse level for
            // evolving at the first card's rarity, then grants exactly each essence its recipe
            // asks for.
            var ripe = Add("cone_tower", ConstantData.GetMinFuseLevelForEvolve(card.Upgrades.Rarity));
            int rarity = ripe.Upgrades.Rarity;
            foreach (var e in SettingsStorage.GetEvolveRecipeForCard(ripe))
                Give(ResourceTypes.Essence, e.NeedCount, e.Type);
            c.Evolve(ripe);
            Assert.Equal(rarity + 1, (int)ripe.Upgrades.Rarity);

            int prime = P.Resources.Prime;
            Assert.True(c.SellCard(ripe));
            Assert.DoesNotContain(ripe, c.AllCards());
            Assert.True(P.Resources.Prime > prime);
        }

        // Selecting a tower and the magic cards in the collection window's sell mode, then the sell button: the
        // magic cards left would not fill the magic deck, so the panel asks first.
        [Fact]
        public void SellingATowerWithMagicCardsThatLeaveTooFewForTheMagicDeckAsksFirst()
        {
            var c = P.Collection;
            // Lists owned cards of one kind, leaving out cards the infocard classes as enchants,
            // so only plain towers and magic cards count.
            Func<CardInstanceKind, ICardInstance[]> owned = kind => c.GetAllTowersAndMagic()
                .Where(card => card.Kind == kind && InfocardHelpers.GetCardKind(card) != InfocardModel.CardKind.Enchant).ToArray();
            // Guarantees at least four towers and one magic card before the sell panel is used.
            while (owned(CardInstanceKind.Tower).Length < 4)
                Add("cone_tower");
            if (owned(CardInstanceKind.Magic).Length == 0)
                Add("fireball_magic");
            // Reuses a live modal controller and its dialog view where they exist, otherwise
            // creates them so the sell panel has a dialog to open.
            var modal = Ui.Get<ModalController>() ?? new UnityEngine.GameObject("Modal").AddComponent<ModalController>();
            var dialog = (CommonModalDialogView)TestFields.Get(modal, "_dialogView") ?? TestFields.NewDialogView(modal);
            var panel = ShopTests.Prefab<SellPanel>("SellPanel", 1);
            ((UIButtonController)TestFields.Get(panel, "_btnSell")).gameObject.AddComponent<UIButtonAnimator>();
            // Builds a card tile and fills its evolve and fuse sprite fields before SetCard.
            Func<ICardInstance, CollectionCardView> view = card =>
            {
                var v = ShopTests.Prefab<CollectionCardView>("Card", 2);
                TestFields.Set(v, "_evolColorSprite", new UnityEngine.GameObject("Evol").AddComponent<UIAtlasedSprite>(),
                    "_fuseIndicator", new UnityEngine.GameObject("Fuse").AddComponent<UIAtlasedSprite>());
                v.SetCard(card);
                return v;
            };

            var tower = owned(CardInstanceKind.Tower)[0];
            panel.Show(tower, cards => { });
            panel.CardSelected(view(tower));
            foreach (var magic in owned(CardInstanceKind.Magic))
                panel.CardSelected(view(magic));
            // Selling must stop at the warning dialog instead of selling.
            panel.Sell();

            Assert.True(dialog.gameObject.activeSelf);
            // The message is read before any button is pressed.
            string asked = ((UILabel)TestFields.Get(dialog, "_message")).text;
            var grid = (UIGrid)TestFields.Get(dialog, "_buttonsGrid");
            // Presses the last button whose Priority is int.MinValue; the tower still being owned
            // afterwards shows this button does not confirm the sale.
            grid.GetComponentsInChildren<AlertDialogButtonView>(true).Last(b => b.Priority == int.MinValue).gameObject.SendMessage("OnClick");
            Assert.Equal(TextManager.ParseAndFormat("sell_warning_4"), asked);
            Assert.Contains(tower, c.AllCards());
        }

        // A tile reused for a card whose type this client does not know (a card the game's data has dropped)
        // shows no icon instead of the tile's previous card's.
        [Fact]
        public void CardTileShowsNoIconForACardOfUnknownType()
        {
            var view = ShopTests.Prefab<CollectionCardView>("Card", 2);
            TestFields.Set(view, "_evolColorSprite", new UnityEngine.GameObject("Evol").AddComponent<UIAtlasedSprite>(),
                "_fuseIndicator", new UnityEngine.GameObject("Fuse").AddComponent<UIAtlasedSprite>());
            // Shows a known card first so the tile holds an icon, then reuses it for a type the
            // settings lack.
            view.SetCard(Add("cone_tower"));
            view.SetCard(new RegularCardInstance { UniqueId = "dropped", TypeId = "dropped_tower" });
            Assert.Equal(string.Empty, ((UIAtlasedSprite)TestFields.Get(view, "_icon")).GetSpriteName());
        }

        [Fact]
        public void FuseIsPaidInPrimeAndRefusedWithoutIt()
        {
            var c = P.Collection;
            var card = Add("l_frost_tower");
            var copy = Add("l_frost_tower");
            // Price of fusing one copy into a card of this rarity.
            int price = ConstantData.GetPriceForFuse(card.Upgrades.Rarity, new[] { copy });
            Assert.True(price > 0); // FusePanel reads a zero price as "no material chosen"
            int prime = P.Resources.Prime;
            // Brings prime to one below the price: with prime 100 and price 30 the grant is -71,
            // leaving 29, so the fuse is refused and the copy stays.
            Give(ResourceTypes.Prime, price - 1 - prime);
            c.Fuse(card, P.Level, new[] { copy });
            Assert.Contains(copy, c.AllCards());
            // Restores prime to its start, 29 + 71 = 100 in the example, so the fuse succeeds and
            // leaves 100 - 30 = 70.
            Give(ResourceTypes.Prime, prime - price + 1);
            c.Fuse(card, P.Level, new[] { copy });
            Assert.Equal(prime - price, P.Resources.Prime);
        }

        [Fact]
        public void DeckEvolveAndAssembleRulesAndMagicCardUpgrades()
        {
            var c = P.Collection;
            var card = Add("l_frost_tower");
            // An index equal to TowerDeckSize lies past the last slot and throws.
            Assert.ThrowsAny<Exception>(() => c.AssignCardToDeckSlot(card, c.TowerDeckSize));
            c.AssignCardToDeckSlot(card, 1);
            Assert.ThrowsAny<Exception>(() => c.AssignCardToDeckSlot(Add("l_poison_tower"), 1));
            c.RemoveCardFromDeckSlot(CardInstanceKind.Tower, 1);

            // evolve waits for the rarity's full fuse, then for the recipe's essences
            Give(ResourceTypes.Essence, 35, EssenceTypes.Wood);
            // A card at fuse level 1 cannot evolve even with essences granted.
            Assert.ThrowsAny<Exception>(() => c.Evolve(card));
            var ripe = Add("l_poison_tower", ConstantData.GetMinFuseLevelForEvolve(0));
            // Subtracts the whole poison essence count, so the ripe poison tower lacks its recipe
            // and evolving throws.
            Give(ResourceTypes.Essence, -P.Resources.GetEssenceCount(EssenceTypes.Poison), EssenceTypes.Poison);
            Assert.ThrowsAny<Exception>(() => c.Evolve(ripe));

            var type = SettingsStorage.GetCardType("mortar_tower");
            int r = type.BaseRarity;
            // One shard short of the assemble count: assembling is refused until the last shard is
            // added.
            c.AddCard(CardInstanceHelper.InstantiateCardShards(type.Id, type.GetShardsForAssemble(r) - 1, CurrencyAction.Cheat));
            Assert.False(c.CanAssembleCard(type, r));
            c.AddCard(CardInstanceHelper.InstantiateCardShards(type.Id, 1, CurrencyAction.Cheat));
            Assert.False(c.AssembleCard(type, r).IsShard);
            // The shard entry stays in the collection with a count of zero after assembly.
            Assert.Equal(0, c.AllCards().Single(s => s.IsShard && s.CardType == type).ShardsCount);

            var magic = Add("curse_magic"); // the infocard offers fuse, evolve and runes to magic cards too
            Assert.True(InfocardHelpers.HasFuse(magic) && InfocardHelpers.HasEvolve(magic) && InfocardHelpers.HasRunes(magic));
        }

        [Fact]
        public void RunesInsertRemoveMergeAndSell()
        {
            var c = P.Collection;
            var card = Add("assault_tower");
            Assert.True(c.InsertRuneInCard(card, 0, Add("hp_tower_rune1")));
            Assert.Equal("hp_tower_rune1", card.Upgrades.ActiveRunes[0].CardTypeId);
            Assert.True(c.RemoveRuneFromCard(card, 0));
            Assert.Null(card.Upgrades.ActiveRunes[0]);

            // After removal the rune is back in the collection as its only entry of that type.
            var rune = c.AllCards().Single(r => r.CardType.Id == "hp_tower_rune1");
            Add("hp_tower_rune1");
            Assert.True(c.HaveEnoughRunesForMerge(rune));
            // Merging two rarity-0 runes yields one rune of rarity 1, and the other rune leaves
            // the collection.
            Assert.Equal(1, (int)c.MergeRunes(rune).Upgrades.Rarity);
            Assert.Single(c.AllCards(), r => r.CardType.Id == "hp_tower_rune1");

            int prime = P.Resources.Prime;
            c.SellRune(rune);
            Assert.DoesNotContain(rune, c.AllCards());
            Assert.Equal(prime + ConstantData.GetPriceForSellRune(1), P.Resources.Prime);
        }

        [Fact]
        public void RunesRefuseFullSlotAndLoneMergeAndDestroyedRuneIsGone()
        {
            var c = P.Collection;
            var card = Add("l_air_tower");
            Assert.True(c.InsertRuneInCard(card, 0, Add("damage_tower_rune1")));
            var second = Add("damage_tower_rune1");
            // Slot 0 already holds a rune, so a second insert into it is refused.
            Assert.False(c.InsertRuneInCard(card, 0, second));
            // A rune with no partner cannot merge; it throws and the rarity is unchanged.
            Assert.ThrowsAny<Exception>(() => c.MergeRunes(second));
            Assert.Equal(0, (int)second.Upgrades.Rarity);
            // With true the rune in the slot is discarded instead of returned, so only the second
            // rune remains.
            Assert.True(c.RemoveRuneFromCard(card, 0, true));
            Assert.Single(c.AllCards(), r => r.CardType.Id == "damage_tower_rune1");
        }

        [Fact]
        public void DailyRewardIsCollectedOncePerDay()
        {
            var p = P;
            Assert.NotNull(Core.Client.DailyRewardsConfig);
            // the calendar's day comes as a won rPvE brings it (PlayerProfile.SessionEndAndMessages.cs)
            var data = (PlayerProfileData)typeof(PlayerProfile).GetProperty("_data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p);
            // One second before the current time makes the reward due at once.
            data.NextDailyRewardTime = p.CurrentTime.AddSeconds(-1);
            Assert.True(p.IsDailyRewardTime);
            int keys = p.Resources.Keys;
            var reward = p.CollectDailyReward(); // the window shows the day's card
            Assert.False(p.IsDailyRewardTime);
            // A second collection on the same day returns null.
            Assert.Null(p.CollectDailyReward());
            Assert.Equal(3, (int)reward.Resource.Amount);
            Assert.Equal(keys + 3, p.Resources.Keys);
        }

        [Fact]
        public void TalentAndShipCraftsCompleteAsTimeGoesOnAndCrewTakesCabins()
        {
            var p = P;
            var ship = p.ShipManager;
            // Five crystals pay for starting the Hangar talent craft at index 0.
            p.Resources.UpdateResource(PlayerResource.CreateCrystals(5, 0), CurrencyAction.Cheat);
            Assert.True(p.Talents.StartCraft(TalentType.Hangar, 0));
            var talent = p.Talents.GetTalentCraftedState().CraftingTalent;
            float bonus = p.Talents.GetTotalBonus(talent.Bonus);
            // Poison and wood essences for the cabin unlock craft.
            Give(ResourceTypes.Essence, 27, EssenceTypes.Poison);
            Give(ResourceTypes.Essence, 13, EssenceTypes.Wood);
            int cabins = ship.GetCabinCount();
            Assert.True(ship.StartCraft(ShipTalentType.UnlockCabin));
            // GameStart.Tick gets a predicate that refreshes the profile from the client and
            // reports when the cabin unlock reaches level 1.
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return ship.GetTalentLevel(ShipTalentType.UnlockCabin) == 1; });
            Assert.True(ship.GetCabinCount() > cabins);
            // Inserting the finished talent raises the total bonus by exactly its value.
            Assert.True(p.Talents.InsertTalent());
            Assert.Single(p.Talents.GetActiveTalents(TalentType.Hangar));
            Assert.True(talent.Value > 0);
            Assert.Equal(bonus + talent.Value, p.Talents.GetTotalBonus(talent.Bonus));

            var hero = Add("ranger_crew");
            int cabin;
            ICardInstance moved;
            // Places the hero in a cabin and returns that cabin's index; processing the same cabin
            // then takes the hero out of the deck.
            Assert.True(ship.TryProcessHero(hero, out cabin, out moved));
            Assert.Same(hero, ship.GetCrewInCabin(cabin));
            Assert.True(ship.TryProcessCabin(cabin, out moved));
            Assert.False(hero.IsInDeck);
        }

        [Fact]
        public void ShipGroupCraftsOneTalentAtATimeAndFastenFinishesIt()
        {
            var ship = P.ShipManager;
            Give(ResourceTypes.Essence, 13, EssenceTypes.Air);
            Give(ResourceTypes.Essence, 6, EssenceTypes.Poison);
            Give(ResourceTypes.Premium, 1);
            Assert.Contains(ShipTalentType.StartPrime, ConstantData.GetShipTalentTypes(ShipTalentGroup.Battle));
            // While StartPrime crafts, the test expects MagicCDReduction to be refused and
            // MineReward allowed.
            Assert.True(ship.StartCraft(ShipTalentType.StartPrime));
            Assert.False(ship.CanCraft(ShipTalentType.MagicCDReduction));
            Assert.True(ship.CanCraft(ShipTalentType.MineReward));
            // The one premium granted above pays to finish the craft early.
            Assert.True(ship.FastenCraft(ShipTalentType.StartPrime));
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return ship.GetTalentLevel(ShipTalentType.StartPrime) == 1; });
            // Once StartPrime reaches level 1, MagicCDReduction can be crafted again.
            Assert.True(ship.CanCraft(ShipTalentType.MagicCDReduction));
        }
    }
}
