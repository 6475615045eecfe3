/*
 * Popup for opening a locked world-map zone. It shows a title and the unlock price and, on
 * confirmation, checks Prime and buys the zone. Through the interface, Show and HideForPoint act
 * only on WorldMapZone objects and ignore anything else. Calling Show while the popup is already
 * shown just hides it.
 */
using PWD;

using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class ExploreZonePopUp : BasePointPopUp, IWorldMapPopUp
    {
        [SerializeField]
        private UILabel _titleLabel = null;

        [SerializeField]
        private GameObject _openZoneGo = null;

        [SerializeField]
        private UILabel _openZonePriceLabel = null;

        WorldMapZone _activeZone = null;

    #region IWorldMapPopUp

        // IWorldMapPopUp

        void IWorldMapPopUp.Show(object point)
        {
            if (point is WorldMapZone)
                Show(point as WorldMapZone);
        }

        void IWorldMapPopUp.HideForPoint(object point)
        {
            if (point is WorldMapZone)
                HideForPoint(point as WorldMapZone);
        }

    #endregion

        #region Common

        private void HideForPoint(WorldMapZone zone)
        {
            if (Shown && _activeZone == zone)
            {
                Hide();
                return;
            }
        }

        private void Show(WorldMapZone zone)
        {
            if (Shown)
            {
                Hide();
                return;
            }
                
            _activeZone = zone;

            // The base price comes from the zone info and is adjusted by the ship manager when a
            // profile exists.
            int unlockPrice = zone.Info.UnlockPrice;
            if (Core.PlayerProfile != null)
            {
                unlockPrice = Core.PlayerProfile.ShipManager.CalculateZoneUnlockPrice(unlockPrice);
            }
            _openZoneGo.SetActive(true);
            _openZonePriceLabel.text = unlockPrice.ToString();
            _titleLabel.text = TextManager.ParseAndFormat("popup_title_open_zone");

            ShowAt(zone.Pivot.transform);
        }

        #endregion

        #region Open Zone

        void OnOpenZone()
        {
            // The local copy keeps the zone for the deferred buy action, whatever happens to
            // _activeZone later.
            var zone = _activeZone;
            if (zone != null)
            {
                Hide();
                // The price is recomputed at click time instead of reusing the label text.
                int unlockPrice = zone.Info.UnlockPrice;
                if (Core.PlayerProfile != null)
                {
                    unlockPrice = Core.PlayerProfile.ShipManager.CalculateZoneUnlockPrice(unlockPrice);
                }

                int price = unlockPrice;
                System.Action buyAction = () =>
                {
                    Core.PlayerProfile.UnlockZone(zone.Info.Name, false, false, true);
                    // After unlocking, the map zoom component fires its zoom event.
                    Ui.Get<WorldmapUIController>().WorldMapZoom.InvokeZoomEvent();
                };
                string customMessage = CurrencyAction.ZoneUnlock.ToString();
                ResourcesModalWindows.CheckPrimeAndBuy(price, buyAction, null, new StatisticData(customMessage: customMessage));
            }
        }

        #endregion

    }
}
