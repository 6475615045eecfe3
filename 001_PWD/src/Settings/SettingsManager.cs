/*
 * Scene component that holds references to the session loot, shop and third-party settings assets.
 * Init prepares only the session loot settings.
 */
using UnityEngine;
using ThirdParty;

namespace Settings
{
    public class SettingsManager : MonoBehaviour
    {
        [SerializeField]
        public SessionLootSettings sessionLootSettings;

        [SerializeField]
        public ShopSettings shopSettings;

        [Space, SerializeField]
        public ThirdPartySettings thirdPartySettings;

        public void Init()
        {
            sessionLootSettings.Init();
        }
    }
}
