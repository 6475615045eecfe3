/*
 * Shows a radial menu over a clicked map node, either a build menu of tower cards or a menu for an
 * existing tower, and passes the player's card choices to callbacks given by the caller. Each
 * public Activate variant first closes any open menu, and clicking the node that is already open
 * only closes it. Opening pauses a running session, registers the menu for miss-click dismissal
 * and starts a coroutine that waits until the end of the frame before positioning, screen-clamping
 * and animating the menu. Update keeps the menu over the node every frame, and Deactivate undoes
 * all of this.
 */
using System;
using System.Collections;
using PWD;
using PWD.UserInterface;
using UnityEngine;
using BELVANEX.UserInterface;

public class RadialMenu : UIControllerSubordinate<SessionUiController>, IDismissOnMissClick
{
    [SerializeField]
    BuildTowerMenu _buildMenu;
    [SerializeField]
    TowerMenu _towerMenu;
    public TutorialTint RadialMenuTint;
    /// <summary>
    /// Applied on activation so the menu stays tiny until the coroutine places it and sets its
    /// scale back to one.
    /// </summary>
    readonly Vector3 _startScale = Vector3.one * 0.05f;
    Action<Node, ICardInstance> _selectCallback;
    Action<ICardInstance, Node, bool> _confirmCallback;
    /// <summary>
    /// Either _buildMenu or _towerMenu, whichever Activate variant ran last; Deactivate does not
    /// clear it.
    /// </summary>
    IRadialMenuPresentation _activePresentation;
    Node _activeNode;
    SessionManager SessionManager { get { return Core.SessionManager; } }
    public bool IsActive { get; private set; }
    public const float MenuRadius = 245f;
    // если игра была "на паузе" с самого начала, то не нужно её снимать по закрытию меню
    bool _wasPaused;

    void Start()
    {
        _buildMenu.gameObject.SetActive(false);
        _towerMenu.gameObject.SetActive(false);
    }

    public void Activate(Node node, Action<Node, ICardInstance> selectCallback, Action<ICardInstance, Node, bool> confirmCallback)
    {
        // Must be checked before Deactivate, because Deactivate sets _activeNode to null.
        bool keepBuildMenu = IsClickInInnerZone(node);
        Deactivate();
        if (keepBuildMenu)
        {
            return;
        }
        _activePresentation = _buildMenu;
        _selectCallback = selectCallback;
        _confirmCallback = confirmCallback;
        _buildMenu.SetCallbacks(OnSelectCard, OnConfirm);
        _buildMenu.SetOnHoverAction(OnHoverTowerCard);
        Activate(node);
    }

    public void ActivateFly(Node node, Action<Node, ICardInstance> selectCallback, Action<ICardInstance, Node, bool> confirmCallback)
    {
        bool keepBuildMenu = IsClickInInnerZone(node);
        Deactivate();
        if (keepBuildMenu)
        {
            return;
        }
        _activePresentation = _buildMenu;
        _selectCallback = selectCallback;
        _confirmCallback = confirmCallback;
        _buildMenu.SetCallbacks(OnSelectCardFly, OnConfirmFly);
        _buildMenu.SetOnHoverAction(OnHoverTowerCard);
        Activate(node);
    }

    public void Activate(Node node, Entity tower)
    {
        bool keepBuildMenu = IsClickInInnerZone(node);
        Deactivate();
        if (keepBuildMenu)
        {
            return;
        }
        // Only Alive, Spawn and Dead towers get a menu; for any other state the menu stays closed,
        // since Deactivate has already run.
        if (tower.State != EntityStates.Alive && tower.State != EntityStates.Spawn && tower.State != EntityStates.Dead)
        {
            return;
        }
        // The later ApplyPause inside Activate(node) does nothing, because the session is already
        // paused, so _wasPaused keeps the true set here.
        ApplyPause();
        _activePresentation = _towerMenu;
        _towerMenu.SetEntity(tower);
        Activate(node);
        Controller.EntityNotificationsPanel.ShowTowerPlaceHolder(tower);
    }

    /// <summary>
    /// _wasPaused becomes true only when this call itself pauses an active, unpaused session, so
    /// RestorePause lifts only a pause this menu made.
    /// </summary>
    void ApplyPause()
    {
        if (!SessionManager.IsPaused && SessionManager.IsActive)
        {
            SessionManager.SetPause(true);
            _wasPaused = true;
            Ui.Get<SessionUiController>().Indicators.UpdatePauseButtonState();
        }
    }

    void RestorePause()
    {
        if (_wasPaused)
        {
            SessionManager.SetPause(false);
            Ui.Get<SessionUiController>().Indicators.UpdatePauseButtonState();
        }
        _wasPaused = false;
    }

    void OnHoverTowerCard(bool enable, ICardInstance card)
    {
        Controller.EntityNotificationsPanel.ShowTowerPlaceHolder(enable, card, _activeNode);
    }

    bool IsClickInInnerZone(Node newNode)
    {
        return newNode == _activeNode;
    }

    /// <summary>
    /// StopCoroutine by name before StartCoroutine keeps at most one pending SetSelected, so quick
    /// reopening does not place the menu twice.
    /// </summary>
    void Activate(Node node)
    {
        Ui.MissClickController.ControlledObject = this;
        Ui.Get<SessionUiController>().Indicators.ShowLeftTopButtons(false);
        ApplyPause();
        _activeNode = node;
        _activePresentation.Activate(node);
        _activePresentation.Pivot.GetComponent<Transform>().localScale = _startScale;
        StopCoroutine("SetSelected");
        StartCoroutine("SetSelected");
    }

    public void OnSelectCard(ICardInstance info)
    {
        // If the node can no longer be built on, the menu closes and the caller's select callback
        // is not called.
        if (!_activeNode.CanBuild)
        {
            Deactivate();
            return;
        }
        // When the placeholder reports modifiers, the popup is shown in the variant that also
        // takes those modifiers.
        EntityModifiers cardModifiers = Controller.EntityNotificationsPanel.GetTowerPlaceholderModifiers();
        if (cardModifiers != null)
        {
            Ui.Get<ModalController>().SmallPopUp.ShowAndCheckChange(info, cardModifiers);
        }
        else
        {
            Ui.Get<ModalController>().SmallPopUp.Show(info);
        }
        _selectCallback(_activeNode, info);
    }

    public void OnSelectCardFly(ICardInstance info)
    {
        var entity = info.CardType as EntityCardType;
        // The flying variant rejects any card whose entity has the GroundOccupier bit set and
        // closes the menu instead.
        if((entity.EntitySettings.Flags & EntityFlags.GroundOccupier) == EntityFlags.GroundOccupier)
        {
            Deactivate();
            return;
        }
        EntityModifiers cardModifiers = Controller.EntityNotificationsPanel.GetTowerPlaceholderModifiers();
        if (cardModifiers != null)
        {
            Ui.Get<ModalController>().SmallPopUp.ShowAndCheckChange(info, cardModifiers);
        }
        else
        {
            Ui.Get<ModalController>().SmallPopUp.Show(info);
        }
        _selectCallback(_activeNode, info);
    }

    public void OnConfirm(ICardInstance info, bool confirm)
    {
        if (!_activeNode.CanBuild)
        {
            Deactivate();
            return;
        }

        // The callback runs for both confirm values, but the menu closes only when confirm is
        // true, so a false keeps it open for another choice.
        _confirmCallback(info, _activeNode, confirm);

        if (confirm)
        {
            Deactivate();
        }
    }

    public void OnConfirmFly(ICardInstance info, bool confirm)
    {
        var entity = info.CardType as EntityCardType;
        if ((entity.EntitySettings.Flags & EntityFlags.GroundOccupier) == EntityFlags.GroundOccupier)
        {
            Deactivate();
            return;
        }

        _confirmCallback(info, _activeNode, confirm);

        if (confirm)
        {
            Deactivate();
        }
    }

    /// <summary>
    /// IsActive stays false from the Activate call until the end of that frame, when the menu is
    /// actually placed and shown.
    /// </summary>
    IEnumerator SetSelected()
    {
        yield return new WaitForEndOfFrame();

        IsActive = true;
        RecalculateAndShow();
    }

    /// <summary>
    /// Works with nothing open: the presentation and SessionManager are null-checked, and the build
    /// menu callbacks are cleared whichever presentation was used.
    /// </summary>
    public void Deactivate()
    {
        IsActive = false;
        Ui.Get<ModalController>().SmallPopUp.Hide();
        if (SessionManager != null)
        {
            // Restores the pause before the buttons come back, so the pause button indicator shows
            // the unpaused state.
            RestorePause();
            if (SessionManager.CameraController != null)
            {
                SessionManager.CameraController.RevertFocusing();
            }
            Ui.Get<SessionUiController>().Indicators.ShowLeftTopButtons(true);
        }

        if (_activePresentation != null)
        {
            _activePresentation.Deactivate();
            _activePresentation.Pivot.SetActive(false);
        }
        RadialMenuTint.gameObject.SetActive(false);
        StopCoroutine("SetSelected");
        Ui.MissClickController.ControlledObject = null;
        Controller.EntityNotificationsPanel.HideTowerPlaceholder();
        _buildMenu.SetCallbacks(null, null);
        _activeNode = null;
    }

    void RecalculateAndShow()
    {
        if (_activeNode == null || _activePresentation == null)
        {
            return;
        }
        Transform nodeTran = _activeNode.View.transform;
        Transform menuTran = _activePresentation.Pivot.GetComponent<Transform>();

        menuTran.localScale = Vector3.one;
        NGUIMath.OverlayPosition(menuTran, nodeTran);
        // The two-argument Vector3 constructor sets z to 0, flattening the menu onto the UI plane.
        menuTran.position = new Vector3(menuTran.position.x, menuTran.position.y);
        _activePresentation.Pivot.SetActive(true);

        UIRoot root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
        float pixelSizeAdjustment = root.pixelSizeAdjustment;
        // Half the screen size in root units; a 1920 by 1080 screen with an adjustment of 1 gives
        // limits of plus or minus 960 and 540.
        Vector2 minRootSize = NGUITools.screenSize * pixelSizeAdjustment * 0.5f;
        Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(menuTran.parent, menuTran);
        // delta is the shift the menu bounds would need to fit inside those limits; dividing it by
        // pixelSizeAdjustment turns it back into screen pixels for the camera.
        Vector2 delta = NGUIMath.ConstrainRect(new Vector2(bound.min.x, bound.min.y), new Vector2(bound.max.x, bound.max.y),
                                  new Vector2(-minRootSize.x, -minRootSize.y), new Vector2(minRootSize.x, minRootSize.y));
        RadialMenuTint.gameObject.SetActive(true);
        RadialMenuTint.transform.localPosition = menuTran.localPosition;
        Ui.Get<ModalController>().SmallPopUp.SetPivot(menuTran, bound, minRootSize);
        SessionManager.CameraController.FocusOnScreenPoint(delta / pixelSizeAdjustment);

        string animationName = _activePresentation.Anim.clip.name;
        // The clip speed is the inverse of the normal session time scale; with a scale of 2 the
        // clip plays at speed 0.5.
        _activePresentation.Anim[animationName].speed = 1 / ConstantData.SessionNormalTimeScale;
        _activePresentation.Anim.Play();
    }

    /// <summary>
    /// Skips one frame, then keeps waiting while there is no presentation or its animation is
    /// playing, so with no presentation it never ends.
    /// </summary>
    public IEnumerator WaitForAnimation()
    {
        yield return null;
        while (_activePresentation == null || _activePresentation.Anim.isPlaying)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Follows the node through the session camera into the UI camera, so the menu and tint stay on
    /// the node as the camera moves.
    /// </summary>
    public void Update()
    {
        if (_activeNode != null)
        {
            Transform nodeTran = _activeNode.View.transform;
            Transform menuTran = _activePresentation.Pivot.GetComponent<Transform>();

            menuTran.localScale = Vector3.one;
            NGUIMath.OverlayPosition(menuTran, nodeTran.position, SessionManager.SessionCamera, Ui.MainCamera);
            menuTran.position = new Vector3(menuTran.position.x, menuTran.position.y);
            RadialMenuTint.transform.position = menuTran.position;
            // Escape closes the menu only while a node is active.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Deactivate();
            }
        }
    }

    /// <summary>
    /// Resets only the build menu cards; the tower menu is left untouched.
    /// </summary>
    public override void Reset()
    {
        if(_buildMenu != null)
            _buildMenu.ResetCards();
    }

    public void MissClick()
    {
        Deactivate();
    }

    public void ForceReset() { }
    public GameObject GObject { get { return gameObject; } }
    /// <summary>
    /// Delegates to the current presentation, so it needs an Activate call to have set one.
    /// </summary>
    public GameObject GetItem(int index)
    {
        return _activePresentation.GetItem(index);
    }

    public BuildTowerCard GetBuildTowerCard(string key)
    {
        return _buildMenu.GetBuildTowerCard(key);
    }
}
