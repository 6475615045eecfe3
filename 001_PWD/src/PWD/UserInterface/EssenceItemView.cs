/*
 * Displays one essence type and quality with its icon, an optional name, an amount label and a
 * glow toggle, and passes clicks to a callback set by SetOnClick. InitWithAmount shows a given
 * amount in white. Init shows either the player's stock or a "needed / owned" pair, colored red
 * when the need exceeds what is owned. UpdateCount rereads the stock from the player profile.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class EssenceItemView : MonoBehaviour {

        [SerializeField]
        private UILabel _name;
        [SerializeField]
        private UILabel _amount;
        [SerializeField]
        private UIAtlasedSprite _icon;
        [SerializeField]
        private UIToggle _glow;

        private Color _color;

        private System.Action _onClick;

        public int Amount { get; private set; }
        public EssenceTypes Type { get; private set; }
        public int Quality { get; private set; }

        public void InitWithAmount(EssenceTypes type, int quality, int amount)
        {
            Type = type;
            Quality = quality;
            Amount = amount;

            _icon.SetSpriteName(GetTextureName());
            _icon.ForceRedraw();
            // A zero or negative amount gives empty text and hides the label.
            _amount.text = amount > 0 ? amount.ToString() : string.Empty;
            _amount.gameObject.SetActive(amount > 0);
            _amount.color = Color.white;
            if (_name != null)
            {
                _name.text = TextManager.LocalizeEssenceName(type, quality); 
            }
        }

        public void Init(EssenceTypes type, int quality, int  needToEvolv = -1, int current = -1)
        {
            Type = type;
            Quality = quality;
            _icon.SetSpriteName(GetTextureName());
            _icon.ForceRedraw();
            // A negative current reads the count from the player's resources instead.
            var amount = current < 0 ? Core.PlayerProfile.Resources.GetEssenceCount(Type, Quality) : current;
            _amount.text = needToEvolv >= 0 ? string.Format("{0} / {1}", needToEvolv, amount) : amount.ToString();
            // For example, needToEvolv 5 with 3 owned shows "5 / 3" in red, and 5 with 7 owned is
            // green. Without needToEvolv, the plain count is shown in green.
            _amount.color = (needToEvolv > amount && needToEvolv >= 0) ? Color.red : Color.green;
            if (_name != null)
            {
                _name.text = TextManager.LocalizeEssenceName(type, quality); 
            }
        }

        string GetTextureName()
        {
            // The enum name is lowercased into the sprite name; for example, HeroBronze gives
            // essences_herobronze.
            return string.Format("essences_{0}", Type).ToLower();
        }

        public void UpdateCount()
        {
            _amount.text = Core.PlayerProfile.Resources.GetEssenceCount(Type, Quality).ToString();
        }

        /// <summary>
        /// Does nothing when no callback has been set.
        /// </summary>
        void OnClick()
        {
            if(_onClick != null)
                _onClick();
        }

        public void SetOnClick(System.Action callback)
        {
            _onClick = callback;
        }

        public void EnableGlow(bool value)
        {
            _glow.value = value;
        }
    }
}
