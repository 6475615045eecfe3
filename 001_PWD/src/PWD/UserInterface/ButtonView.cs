/*
 * Clickable view whose label text and atlas icon are set by callers; clicks arrive through the
 * inherited OnClickEvent.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class ButtonView : CommonClickableView
    {
        [SerializeField] protected UILabel labelText;
        [SerializeField] protected UIAtlasedSprite iconImage;

        public void SetLabel(string value)
        {
            labelText.text = value;
        }

        public void SetIcon(string value)
        {
            iconImage.SetSpriteName(value);
        }
    }
}
