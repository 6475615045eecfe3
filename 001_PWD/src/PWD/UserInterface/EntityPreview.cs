/*
 * Icon preview of an entity in creep, boss or counter form, holding its settings, modifiers and a
 * press callback.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class EntityPreview : MonoBehaviour
    {
        [SerializeField]
        private UIAtlasedSprite _icon;

        [SerializeField]
        private GameObject _bossFrame;

        [SerializeField]
        private UILabel _bossLevelLabel;

        [SerializeField]
        private GameObject[] _counterMarks;

        public EntitySettings Settings;

        public EntityModifiers Modifiers;

        public Action<EntityPreview> OnPressAction;

        public CounterPowers CountersValue { get; private set; }

        public void SetCreepMode(string icon)
        {
            _icon.SetSpriteName(icon);
            _bossFrame.SetActive(false);
        }

        public void SetBossMode(string level, string icon)
        {
            _icon.SetSpriteName(icon);
            _bossFrame.SetActive(true);
            _bossLevelLabel.text = level;
        }

        /// <summary>
        /// Shows only the mark whose index equals the power's numeric value; e.g. a power of value
        /// 1 lights _counterMarks[1], and a value outside the array leaves every mark hidden.
        /// CountersValue keeps the last power set.
        /// </summary>
        public void SetCounterMode(CounterPowers power)
        {
            CountersValue = power;
            for (int i = 0; i < _counterMarks.Length; i++)
            {
                _counterMarks[i].SetActive(i == (int)power);
            }
        }

        /// <summary>
        /// Forwards clicks to OnPressAction when one is set.
        /// </summary>
        private void OnClick()
        {
            if (OnPressAction != null)
            {
                OnPressAction(this);
            }
        }
    }
}
