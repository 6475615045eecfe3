/*
 * Shows a zone's unlock level with either available or locked visuals and reports clicks with its
 * own transform.
 */
using System;
using UnityEngine;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public class WorldMapZoneUnlockIcon : MonoBehaviour
    {
        [SerializeField]
        private GameObject _lockedRoot;

        [SerializeField]
        private GameObject _availableRoot;

        [SerializeField]
        private UILabel _levelLabel;

        public Action<Transform> ClickDelegate;

        public void SetState(int playerLevel, int unlockLevel)
        {
            // The zone counts as available once the player level reaches the unlock level; for
            // example, 5 against 5 is available.
            bool available = playerLevel >= unlockLevel;
            _availableRoot.SetActive(available);
            _lockedRoot.SetActive(!available);
            _levelLabel.text = unlockLevel.ToString();
        }

        private void OnClick()
        {
            if (ClickDelegate != null)
            {
                ClickDelegate(transform);
            }
        }
    }
}
