using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELVANEX.UserInterface;
using PWD.UserInterface;
using UnityEngine;
using Xunit;

namespace PWD.Tests
{
    // Levels and level-up bonuses, map chests and battle loot, quests and jobs, with the shipped data.
    public class ProgressionTests
    {
        private static PlayerProfile P
        {
            get { GameStart.Run(); return Core.PlayerProfile; }
        }

        // Exp as a battle gives it, then the level-up that Core gives when the level-up screen shows.
        private static void GainExp(int exp)
        {
            P.Resources.UpdateResource(ResourceTypes.Exp, exp, CurrencyAction.Cheat, EssenceTypes.Air);
            P.GiveLevelUpBonuses();
        }

        [Fact]
        public void ExpRaisesTheLevelOneStepAtATimeAndEachLevelGivesItsBonus()
        {
            var p = P;
            p.GiveLevelUpBonuses();
            int level = p.Level;
            int cards = p.Collection.AllCards().Count();
            int toNext = ConstantData.GetExpByLevel(level + 1) - p.Resources.Exp;
            Assert.True(toNext > 0);

            GainExp(toNext - 1);
            Assert.Equal(level, p.Level);
            GainExp(1);

            Assert.Equal(level + 1, p.Level);
            Assert.Equal(cards + 1, p.Collection.AllCards().Count());
            Assert.True(p.Collection.TowerDeckSize > ConstantData.StartupTowerDeckSize); // level 2 opens a fourth tower slot
        }

        // BonusPointController's click: the chest's loot, then TakeCardWindow.OnCollect (TakeBonus, then OpenChest).
        [Fact]
        public void CollectedChestAddsItsCards()
        {
            var p = P;
            string point = BattleTests.MapPoint("Bonus1", MapPointType.Bonus);
            var loot = p.BonusManager.GetPointLoot(point);
            int cards = p.Collection.AllCards().Count();

            p.BonusManager.TakeBonus(point);
            p.TaskManager.OpenChest();

            Assert.Equal(ConstantData.NumCardsInChest, loot.Count);
            Assert.Equal(cards + loot.Count, p.Collection.AllCards().Count());
            Assert.All(loot, l => Assert.Contains(l.Card, p.Collection.AllCards()));
        }

        // The profile's update spawns a replayable point when the spawn time of its mode comes; the
        // point carries a loot card in each slot the player's level gives.
        [Fact]
        public void ReplayablePointSpawnsWithALootCardInEachSlot()
        {
            var point = BattleTests.SpawnReplayablePoint();

            Assert.Equal(ConstantData.StartRpveLootSlotsCount, point.Loot.Count);
            Assert.All(point.Loot, l => Assert.NotNull(SettingsStorage.GetCardType(l.Id)));
        }

        // ExploreZonePopUp's buy action opens a zone and shows its points: a raid point carries its
        // loot resource, an endless point its loot in each slot, the battle level of each has waves,
        // and the profile's next update runs.
        [Fact]
        public void OpenedZoneShowsRaidAndEndlessPointsWithTheirLoot()
        {
            var p = P;
            string zone = OpenZone(2);
            var raid = (RaidPointState)p.GetPointState(zone + "/Raid2");
            var endless = (EpvePointState)p.GetPointState(zone + "/Endless2");

            Assert.Equal(MapPointVisibility.Visible, raid.Visibility);
            Assert.True(raid.LootResource.Amount > 0);
            Assert.Equal(MapPointVisibility.Visible, endless.Visibility);
            Assert.Equal(ConstantData.EpveLootSlotsCount, endless.Loot.Count);
            Assert.All(endless.Loot, l => Assert.NotNull(SettingsStorage.GetCardType(l.Id)));
            Assert.NotEmpty(p.GetPointSessionMapLevel(raid.PointName, SessionMode.Raid, true).SpawnSettings.Waves);
            Assert.NotEmpty(p.GetPointSessionMapLevel(endless.PointName, SessionMode.Endless, true).SpawnSettings.Waves);
            var time = p.CurrentTime;
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return p.CurrentTime > time; });
        }

        // The raid point's battle, its waves spawned and killed by a tower, pays the point's loot resource.
        [Fact]
        public void WonRaidPaysItsLootResource()
        {
            var p = P;
            var state = (RaidPointState)p.GetPointState(OpenZone(3) + "/Raid3");
            PlayerResource loot = state.LootResource;
            bool prime = loot.Type.Type == ResourceTypes.Prime;
            System.Func<int> count = () => prime ? p.Resources.Prime : p.Resources.GetEssence(loot.Type.EssenceType);
            int before = count();

            var progress = new SessionProgress(state.PointName, p.Level, p.Collection, state.FriendHelpId, 0) { Mode = state.SessionMode, DifficultyMode = state.DifficultyMode };
            progress.SetLootFromMapPointState(state);
            ICardInstance towerCard = BattleTests.DeckCard(CardInstanceKind.Tower, "l_shoot_tower");
            ICollection<Node> nodes;
            var session = BattleTests.StartBattle(progress, out nodes, towerCard.CardType.EntityId);
            var spawn = SpawnManager.Instance;
            try
            {
                Assert.True(BattleTests.PlayWithATower(session, progress, towerCard, nodes));
            }
            finally
            {
                BattleTests.EndBattle();
            }
            SessionEndReport report = BattleTests.SendResult(progress, session, SessionResult.Win);

            Assert.True(spawn.SpawnedWavesCount > 0 && spawn.KilledWavesCount == spawn.TotalWaves, spawn.KilledWavesCount + " of " + spawn.TotalWaves);
            Assert.Equal(before + loot.Amount + (prime ? report.BonusPrime - progress.EntryFee : 0), count());
        }

        // A new zone of the world map prefab with a raid and an endless point, opened for the prime it costs.
        private static string OpenZone(int n)
        {
            var p = P;
            var zone = new GameObject("Zone0" + n + "_Loot");
            zone.AddComponent<WorldMapZone>();
            BattleTests.MapPoint("Raid" + n, MapPointType.RaidPve, "Map01_Raid", zone);
            BattleTests.MapPoint("Endless" + n, MapPointType.Endless, "Map01_ePvE", zone);
            p.Resources.UpdateResource(ResourceTypes.Prime, p.GetZoneUnlockPrice(zone.name), CurrencyAction.Cheat, EssenceTypes.Air);
            p.UnlockZone(zone.name, false, false, true);
            return zone.name;
        }

        [Fact]
        public void QuestAndJobAreCompletedAndPaid()
        {
            var p = P;
            var tasks = p.TaskManager;
            GainExp(ConstantData.GetExpByLevel(ConstantData.UnlockEvolveLevel) - p.Resources.Exp);
            Assert.True(p.IsUnlocked(GameBonus.UnlockEvolve)); // the jobs tab opens with evolve
            Assert.All(new[] { GameBonus.UnlockQuests, GameBonus.UnlockMail, GameBonus.UnlockShop, GameBonus.UnlockRunes, GameBonus.UnlockLeagues, GameBonus.UnlockGMEvents }, b => Assert.True(p.IsUnlocked(b), b.ToString()));
            tasks.Update(p.CurrentTime);

            Assert.Contains("quest_open_chest", tasks.GetActiveQuests().Keys);
            tasks.OpenChest();
            int keys = p.Resources.Keys;
            Assert.Equal(1, tasks.CompleteQuest("quest_open_chest"));
            Assert.Equal(keys + 1, p.Resources.Keys);

            var job = tasks.GetActiveJobs()["shoot_tower_0"];
            var battle = new SessionProgress("Zone01_Start/Story1", p.Level, p.Collection, null, 0) { Mode = SessionMode.Regular, Result = SessionResult.Win };
            battle.KilledBySource["shoot_tower"] = 10;
            tasks.SessionOver(battle);
            int essences = p.Resources.GetEssenceCount(job.EssenceType);
            Assert.Equal(10, tasks.CompleteJob("shoot_tower_0"));
            Assert.Equal(essences + 10, p.Resources.GetEssenceCount(job.EssenceType));
            Assert.Equal(0, tasks.CompleteJob("shoot_tower_0"));
        }

        // TaskItemView's description of a complete-quests achievement reads the condition's text.
        [Fact]
        public void CompleteQuestsAchievementIsDescribedByItsText()
        {
            GameStart.Run();
            TaskSettings achieve = SettingsStorage.AchieveDictionary.Values.First(a => a.QuestCondition == QuestCondition.CompleteQuests);
            TextManager.AddText("quest_condition_completequests", "Complete {0} quests", "English");

            Assert.Equal("Complete " + (int)achieve.MaxProgress + " quests", TaskManager.GetAchievementDescription(achieve.Name));
        }
    }
}
