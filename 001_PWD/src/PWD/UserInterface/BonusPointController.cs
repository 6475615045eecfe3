/*
 * Drives a bonus map point. Its effect sprite reflects the crew bonus for simplified chest
 * gathering. Clicking the point sends the map ship there, closes the mailbox window and opens a
 * chest of the point's loot. Before the chest opens, an active GM currency event may replace one
 * random loot card, and while a boost is active the Essence and Prime amounts are raised. The
 * bonus itself is taken only in the chest's callback.
 */
using System.Collections.Generic;

using SharedTypes;

using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class BonusPointController : WorldMapPointController
    {
        [SerializeField] private UIAtlasedSprite _fxSprite;

        public override void UpdatePointState(MapPointInfo info, MapPointState state)
        {
            var player = Core.PlayerProfile;
            if (player != null)
            {
                var simplifierChances = player.ShipManager.GetTotalCrewBonus(CrewMemberTalentType.SimplifyingChestGethering);
                _fxSprite.gameObject.SetActive(simplifierChances > 0);
                if (simplifierChances > 0)
                {
                    // The bonus is read as a percentage: 25 gives alpha 0.25.
                    _fxSprite.alpha = simplifierChances /100f;
                }
            }
            else
            {
                _fxSprite.gameObject.SetActive(false);
            }
        }

        protected override void ProcessClick()
        {
            var uic = Ui.Get<WorldmapUIController>();
            if(uic.MapShip != null)
                uic.MapShip.Goto(Parent.ShipPivot);

            Ui.CloseWindowContext(Ui.Get<WindowController>().Mailbox.Context);

            var profile = Core.PlayerProfile;
            var pointName = Parent.GetState().PointName;
            var loot = profile.BonusManager.GetPointLoot(pointName);

            GenerateGMEventLoot(loot);

            UpdateBoostedLoot(loot);

            // TakeBonus runs from the chest callback, not here, so the point's bonus is claimed
            // only through the chest.
            Ui.Get<WindowController>().ShowChest(loot, () => profile.BonusManager.TakeBonus(pointName));
        }

        private static void GenerateGMEventLoot(IList<BonusLootCard> loot)
        {
            var gmEventManager = Core.PlayerProfile.GMEventManager;
            var gmEvent = gmEventManager.CurrencyDropMapChest();
            if (gmEvent == null)
                return;

            var rand = Core.PlayerProfile.Random;

            var currencyAmount = gmEvent.FinalDropForMapChest().Total;
            var loom = PlayerResource.CreateGMCurrency(currencyAmount, gmEvent.CurrencyCode, gmEvent.EventId);
            var card = CardInstanceHelper.InstantiateResourceCard(loom, CurrencyAction.BonusPointLoot)
                as RegularCardInstance;
            // The event card overwrites one existing card instead of being added, so the loot
            // count stays the same.
            var index = rand.Next(loot.Count);
            loot[index] = new BonusLootCard {Card = card, MinigameValue = 0};
        }

        private static void UpdateBoostedLoot(IList<BonusLootCard> loot)
        {
            if (!BoostManager.Active)
                return;

            foreach(var lootCard in loot)
            {
                var card = lootCard.Card;
                if (card.Kind != CardInstanceKind.Resource)
                    continue;

                var resourceType = card.Resource.Type.Type;
                if(resourceType == ResourceTypes.Essence || resourceType == ResourceTypes.Prime)
                {
                    // The amount is truncated to int, and the boosted total then replaces it on
                    // the card in place.
                    int value = (int)card.Resource.Amount;
                    var boostValue = ConstantData.BoostBonusPointResourceValue(value, true);
                    card.Resource.Amount = boostValue.Total;
                }
            }
        }
    }
}
