/*
 * One card view in the tower build menu. It shows the card's icon and price, enables the button
 * only when building is allowed, and toggles a selection highlight. Press and click are forwarded
 * to callbacks set by the menu.
 */
using System;
using PWD;
using BELVANEX.UserInterface;
using UnityEngine;

public class BuildTowerCard : MonoBehaviour
{
    [SerializeField]
    UIAtlasedSprite _icon;
    [SerializeField]
    UILabel _priceLabel;
    [SerializeField]
    UIButtonAnimator _button;
    [SerializeField]
    GameObject _selection;

    public Action<BuildTowerCard> OnClick;
    public Action<BuildTowerCard, bool> OnHover;

    public ICardInstance Card { get; private set; }

    public string Key
    {
        // Null until SetCard has run.
        get { return Card != null ? Card.CardType.Id : null; }
    }

    /// <summary>
    /// card must not be null. Every new card also clears the selection highlight.
    /// </summary>
    public void SetCard(ICardInstance card, int price, bool canBuild)
    {
        Card = card;
        _icon.SetSpriteName(card.CardType.SmallImage);
        _priceLabel.text = price.ToString();
        _button.Active = canBuild;
        SetSelected(false);
    }

    public void SetSelected(bool selected)
    {
        if (_selection != null)
        {
            _selection.SetActive(selected);
        }
    }

    /// <summary>
    /// A press is passed on as hover on and a release as hover off.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (OnHover != null)
        {
            OnHover(this, pressed);
        }
    }

    void OnCardClick()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }
}
