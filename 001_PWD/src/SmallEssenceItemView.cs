/*
 * Shows an essence icon chosen by type, with its amount as text; SetColor tints only the amount
 * label.
 */
using UnityEngine;

public class SmallEssenceItemView : MonoBehaviour 
{
    [SerializeField] UIAtlasedSprite _icon;
    [SerializeField] UILabel         _amount;

    public void Init(PWD.EssenceTypes type, int amount)
    {
        string spriteName = PWD.UserInterface.UiUtils.GetEssenceTextureName(type);
        _icon.SetSpriteName(spriteName);
        _icon.ForceRedraw();

        _amount.text = amount.ToString();
    }

    public void SetColor(Color color)
    {
        _amount.color = color;
    }
}
