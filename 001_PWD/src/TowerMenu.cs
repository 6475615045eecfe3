/*
 * Radial menu panel for one tower. SetEntity must come before Activate, which shows the panel and
 * fills the upgrade button and both price labels from Core.SessionManager. The upgrade price is
 * the tower's build price times ConstantData.TowerUpgradeCoef, truncated to an int; for example,
 * 150 × 1.25 = 187.5 shows as 187. OnUpgrade and OnSell act on the tower and then always close the
 * session's radial menu. Deactivate clears the tower, so a later press changes nothing but still
 * closes the menu.
 */
using PWD;
using PWD.UserInterface;
using BELVANEX.UserInterface;
using UnityEngine;

public class TowerMenu : MonoBehaviour, IRadialMenuPresentation
{
    [SerializeField]
    GameObject _pivot;
    [SerializeField]
    Animation _anim;
    [SerializeField]
    GameObject[] _items;
    [SerializeField]
    UIButtonAnimator _upgradeButton;
    [SerializeField]
    UILabel _upgradePriceLabel;
    [SerializeField]
    UILabel _sellPriceLabel;

    Entity _tower;

    public GameObject Pivot { get { return _pivot; } }

    public Animation Anim { get { return _anim; } }

    public void SetEntity(Entity tower)
    {
        _tower = tower;
    }

    TowerCardType TowerCard
    {
        // The as cast gives null when the key's card type is not a TowerCardType; _tower must be
        // set before this is read.
        get { return SettingsStorage.GetCardType(_tower.Key) as TowerCardType; }
    }

    public void Activate(Node node)
    {
        gameObject.SetActive(true);

        var session = Core.SessionManager;
        _upgradeButton.Active = session.CanUpgradeTower(_tower);
        _upgradePriceLabel.text = ((int)(session.GetTowerBuildPrice(_tower.Key) * ConstantData.TowerUpgradeCoef)).ToString();
        _sellPriceLabel.text = session.GetTowerSellPrice(_tower, TowerCard).Item1.ToString();
    }

    public void Deactivate()
    {
        _tower = null;
        gameObject.SetActive(false);
    }

    public GameObject GetItem(int index)
    {
        return _items[index];
    }

    public void OnUpgrade()
    {
        if (_tower != null && Core.SessionManager.CanUpgradeTower(_tower))
        {
            Core.SessionManager.UpgradeTower(_tower, TowerCard);
        }

        Ui.Get<SessionUiController>().RadialMenu.Deactivate();
    }

    public void OnSell()
    {
        if (_tower != null)
        {
            Core.SessionManager.SellTower(_tower, TowerCard);
        }

        Ui.Get<SessionUiController>().RadialMenu.Deactivate();
    }
}
