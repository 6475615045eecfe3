/*
 * View pairing an atlas icon with a value label, each set by its own method.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class UIIconValueView : CommonView
    {
        [SerializeField] protected UIAtlasedSprite iconSprite;
        [SerializeField] protected UILabel valueText;

        public void SetIcon(string spriteName)
        {
            iconSprite.SetSpriteName(spriteName);
        }

        public void SetValue(string value)
        {
            valueText.text = value;
        }
    }
}
