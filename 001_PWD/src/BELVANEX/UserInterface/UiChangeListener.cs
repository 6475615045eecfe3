/*
 * Forwards player profile change notices to whichever UI controllers exist right now. Each notice
 * finds its controller through Ui.Get on every access and does nothing when that controller is
 * absent. Most notices go to the map controller. Zone, point and bonus-point notices go to the
 * world map, and player info goes to the session controller.
 */
using System;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public class UiChangeListener : PlayerProfile.IChangeListener
    {
        /// <summary>
        /// Not cached, so after the map UI is rebuilt or removed, calls reach the current instance
        /// or no instance.
        /// </summary>
        private static MapUiController Map
        {
            get { return Ui.Get<MapUiController>(); }
        }

        private static WorldmapUIController WorldMap
        {
            get { return Ui.Get<WorldmapUIController>(); }
        }

        /// <summary>
        /// Any general profile change refreshes the map's button states.
        /// </summary>
        public void ProfileUpdated()
        {
            if (Map != null)
                Map.UpdateButtonsState();
        }

        public void QuestUpdated()
        {
            if (Map != null)
                Map.UpdateRewardCount();
        }

        public void TalentUpdated()
        {
            if (Map != null)
                Map.UpdateShipLevel();
        }

        /// <summary>
        /// The whole map UI is reset only when both the map and the world map controllers exist.
        /// </summary>
        public void ProfileReseted()
        {
            if (Map != null && WorldMap != null)
                Ui.ResetMapUi();
        }

        public void UpdateZoneState(string zoneName, MapZoneState state)
        {
            if (WorldMap != null)
                WorldMap.UpdateZoneState(zoneName, state);
        }

        public void UpdatePointState(string pointName, MapPointState state)
        {
            if (WorldMap != null)
                WorldMap.UpdatePointState(pointName, state);
        }

        public void UpdateBonusPointViews()
        {
            if (WorldMap != null)
                WorldMap.UpdateBonusPointViews();
        }

        /// <summary>
        /// Prime, Premium and Keys pass their new value to the map. Essence only refreshes its
        /// button. Other resource types change nothing.
        /// </summary>
        public void UpdateResource(ResourceTypes type, int newValue, int oldValue)
        {
            if (Map == null)
                return;

            switch (type)
            {
                case ResourceTypes.Prime:
                    Map.SetPrime(newValue);
                    break;
                case ResourceTypes.Premium:
                    Map.SetStars(newValue);
                    break;
                case ResourceTypes.Keys:
                    Map.SetKeys(newValue);
                    break;
                case ResourceTypes.Essence:
                    Map.UpdateEssenceButton();
                    break;
            }
        }

        /// <summary>
        /// Only the fraction of the level reaches the map.
        /// </summary>
        public void UpdateExp(int exp, float levelPart)
        {
            if (Map != null)
                Map.SetExp(levelPart);
        }

        public void UpdateLevel(int lvl)
        {
            if (Map != null)
                Map.SetLvl(lvl);
        }

        public void UpdateUIMessages()
        {
            if (Map != null)
                Map.UpdateMailCounter();
        }

        public void UpdatePlayerName(string name)
        {
            if (Map != null)
                Map.SetPlayerName(name);
        }

        public void UpdatePlayerPvpRating(double rating)
        {
            if (Map != null)
                Map.SetPvpRating(rating);
        }

        public void UpdatePlayerMinesState(int mining)
        {
            if (Map != null)
                Map.SetMinesState(mining);
        }

        public void UpdateNewCardsCount(int numNewCards)
        {
            if (Map != null)
                Map.UpdateNewCardsCount(numNewCards);
        }

        public void UpdateShop()
        {
            if (Map != null)
                Map.UpdateShopNotification();
        }

        /// <summary>
        /// Goes to the session controller, not the map, so it works without the map UI.
        /// </summary>
        public void PlayerInfoUpdated(PlayerInfoUpdate upd)
        {
            var session = Ui.Get<SessionUiController>();
            if (session != null)
                session.PlayerInfoUpdated(upd);
        }

        /// <summary>
        /// Unlocks and GM event changes both refresh button states, the same as ProfileUpdated.
        /// </summary>
        public void UpdateUnlock(GameBonus bonus)
        {
            if (Map != null)
                Map.UpdateButtonsState();
        }

        public void UpdateGMEvents()
        {
            if (Map != null)
                Map.UpdateButtonsState();
        }

        public void UpdateBoost(bool active, TimeSpan remaining)
        {
            if (Map != null)
                Map.UpdateBoostStatus(active, remaining);
        }

        /// <summary>
        /// The active flag shows or hides the chat widget. A badge and the message appear only when
        /// chat is active and a message is given.
        /// </summary>
        public void UpdateChat(bool active, ChatMessage message)
        {
            if (Map == null || Map.ChatWidget == null)
                return;

            Map.ChatWidget.gameObject.SetActive(active);
            if (active && message != null)
            {
                Map.ChatWidget.ShowBadge();
                Map.ChatWidget.ShowMessage(message);
            }
        }
    }
}
