/*
 * Radial tower build menu. Activate fills the card views from the session's tower deck. A first
 * click on a buildable card selects it and calls the select callback, and a second click on the
 * same card deselects it and confirms. Deactivate clears any selection.
 */
using System;
using System.Linq;
using PWD;
using UnityEngine;

public class BuildTowerMenu : MonoBehaviour, IRadialMenuPresentation
{
    [SerializeField]
    GameObject _pivot;
    [SerializeField]
    Animation _anim;
    [SerializeField]
    BuildTowerCard[] _cards;

    Action<ICardInstance> _selectCallback;
    Action<ICardInstance, bool> _confirmCallback;
    Action<bool, ICardInstance> _onHover;
    BuildTowerCard _selected;

    public GameObject Pivot { get { return _pivot; } }

    public Animation Anim { get { return _anim; } }

    public void SetCallbacks(Action<ICardInstance> selectCallback, Action<ICardInstance, bool> confirmCallback)
    {
        _selectCallback = selectCallback;
        _confirmCallback = confirmCallback;
    }

    public void SetOnHoverAction(Action<bool, ICardInstance> onHover)
    {
        _onHover = onHover;
    }

    public void Activate(Node node)
    {
        gameObject.SetActive(true);
        _selected = null;

        var session = Core.SessionManager;
        // Empty deck slots are dropped and the rest are ordered by DeckSlot. For example, with
        // three towers and five views, views 3 and 4 are hidden.
        var towers = session.CardCollection.TowerDeck.Where(c => c != null).OrderBy(c => c.DeckSlot).ToArray();
        for (int i = 0; i < _cards.Length; i++)
        {
            var view = _cards[i];
            view.gameObject.SetActive(i < towers.Length);
            if (i < towers.Length)
            {
                string id = towers[i].CardType.Id;
                view.SetCard(towers[i], session.GetTowerBuildPrice(id), session.CanBuildTower(id));
                // The handlers are assigned again on each activation, replacing earlier ones.
                view.OnClick = OnCardClick;
                view.OnHover = OnCardHover;
            }
        }
    }

    public void Deactivate()
    {
        ResetCards();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the view at that index whether it is active or not.
    /// </summary>
    public GameObject GetItem(int index)
    {
        return _cards[index].gameObject;
    }

    public void ResetCards()
    {
        _selected = null;
        foreach (var card in _cards)
        {
            card.SetSelected(false);
        }
    }

    public BuildTowerCard GetBuildTowerCard(string key)
    {
        // Only active views match, so a hidden view that still holds an old card is never
        // returned.
        return _cards.FirstOrDefault(c => c.gameObject.activeSelf && c.Key == key);
    }

    void OnCardClick(BuildTowerCard card)
    {
        // A click on a card that cannot be built is ignored completely, with no change in
        // selection.
        if (!Core.SessionManager.CanBuildTower(card.Key))
        {
            return;
        }

        if (_selected == card)
        {
            _selected = null;
            card.SetSelected(false);
            if (_confirmCallback != null)
            {
                _confirmCallback(card.Card, true);
            }
            return;
        }

        // Clearing every card first keeps at most one card highlighted.
        ResetCards();
        _selected = card;
        card.SetSelected(true);
        if (_selectCallback != null)
        {
            _selectCallback(card.Card);
        }
    }

    void OnCardHover(BuildTowerCard card, bool enable)
    {
        if (_onHover != null)
        {
            _onHover(enable, card.Card);
        }
    }
}
