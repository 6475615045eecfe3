/*
 * Draggable rune icon. Init or InitRandomRune loads the stone, category and glow sprites with its
 * own materials tinted by rarity. A press-and-hold drag hides the parent slot, and a release over
 * a SocketItemView tries to insert the rune into the card shown in NewInfocard. On success
 * _dndDone is set, and the next OnPress removes the slot from the runes panel and destroys this
 * view and its parent. The static DragStarted flag is shared by all instances.
 */
using PWD;
using System;

using PWD.Utils;

using UnityEngine;
using BELVANEX.UserInterface;
using PWD.UserInterface;

public class RuneItemView : UIDragDropItem
{
    /// <summary>
    /// Every mode switches parts off, except WithStore, which turns the stone and glow back on. The
    /// tower and magic icons are re-enabled only by Init or InitRandomRune.
    /// </summary>
    public enum ViewMode
    {
        WithStore,
        WithoutStone, 
        WithoutGlow,
        WithoutTypeIcon, 
        InfoCard
    }

    [SerializeField]
	BundledUITexture _icon = null;

	[SerializeField]
	BundledUITexture _categoryIcon = null;

    [SerializeField]
    BundledUITexture _glowIcon = null;

	[SerializeField]
	Shader _categoryShader = null;
    [SerializeField]
    Shader _categoryShader3d = null;

	[SerializeField]
	GameObject _towerIcon = null;

	[SerializeField]
	GameObject _magicIcon = null;

	[SerializeField]
	Transform _normPositon = null;

	[SerializeField]
	Transform _infocardPosition = null;

	Action<RuneItemView> _onClick;

	Action<RuneItemView> _onPress;

	Action<RuneItemView> _onRealase;

	Transform _parent;

	string _iconName;

	string _categoryName;

	string _glowIconName;

	Material _categoryMaterial;

	Material _glowMaterial;

    /// <summary>
    /// Static, so shared by every rune view. It is set when a drag starts and cleared on release,
    /// only when dragging is allowed.
    /// </summary>
    public static bool DragStarted = false;

    /// <summary>
    /// Recorded on every press and release. Update compares it with the current pointer to detect a
    /// steady hold.
    /// </summary>
    Vector2 _pressPosition = Vector2.zero;

    /// <summary>
    /// Set after a successful insert and acted on in the next OnPress.
    /// </summary>
    public bool _dndDone = false;

    public ICardInstance CardInstance { get; private set; }

	public RuneCardType RuneCardType { get; private set; }

	public int Rarity { get; private set; }

	public RuneSlots Slot { get; private set; }

	public UseCategories Category { get; private set; }

	public bool EnableDrag { get; set; }

    /// <summary>
    /// Builds the visuals from category, slot and rarity alone, with no card instance, so
    /// CardInstance and RuneCardType are null.
    /// </summary>
    public void InitRandomRune(UseCategories category, RuneSlots slot, int rarity, bool disableCollider = false, bool is3d = false)
    {
        CardInstance = null;
        RuneCardType = null;
        Category = category;
        Slot = slot;
        Rarity = rarity;

        // The 3D shader is used only when it is requested and also assigned.
        LoadIcons(Category, Slot, Rarity, is3d && _categoryShader3d != null);

        if (disableCollider)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }

        _towerIcon.SetActive((Category & UseCategories.ForTower) == UseCategories.ForTower);
        _magicIcon.SetActive((Category & UseCategories.ForMagic) == UseCategories.ForMagic);
    }

    public void Init(ICardInstance card, bool disableCollider = false, bool is3d = false)
	{
		CardInstance = card;
		// CardInstance is already stored when this check fails, while the other properties keep
		// their previous values.
		if (CardInstance.Kind != CardInstanceKind.Rune)
		{
			Log.Error(LogChannels.Desktop, "RuneItemView. CardInstance must be Rune!");
			return;
		}

		RuneCardType = CardInstance.CardType as RuneCardType;
		Category = RuneCardType.Category;
		Slot = RuneCardType.Slot;
		// Reads rarity through Upgrades, so a rune without upgrades throws here.
		Rarity = (int)card.Upgrades.Rarity;

		LoadIcons(Category, Slot, Rarity, is3d && _categoryShader3d != null);

		if (disableCollider)
		{
			GetComponent<BoxCollider2D>().enabled = false;
		}

		_towerIcon.SetActive((RuneCardType.Category & UseCategories.ForTower) == UseCategories.ForTower);
        _magicIcon.SetActive((RuneCardType.Category & UseCategories.ForMagic) == UseCategories.ForMagic);
	}

	public void SetViewMode(ViewMode mode)
	{
		// Non-InfoCard modes first reset the type icons to the normal position, undoing an earlier
		// InfoCard offset.
		if (mode != ViewMode.InfoCard && _normPositon != null)
		{
			_towerIcon.transform.localPosition = _normPositon.localPosition;
			_magicIcon.transform.localPosition = _normPositon.localPosition;
		}

		switch (mode)
		{
			case ViewMode.WithStore:
				_icon.gameObject.SetActive(true);
                _glowIcon.gameObject.SetActive(true);
				// Recomputes the category offset, because WithoutStone sets it to zero.
				_categoryIcon.transform.localPosition = UiUtils.GetRuneCategoryOffset((Category & UseCategories.ForMagic) == UseCategories.ForMagic, Slot);
                break;
			case ViewMode.WithoutStone:
				_icon.gameObject.SetActive(false);
                _glowIcon.gameObject.SetActive(false);
				_categoryIcon.transform.localPosition = Vector3.zero;

				_towerIcon.SetActive(false);
				_magicIcon.SetActive(false);
				break;
			case ViewMode.WithoutGlow:
				_glowIcon.gameObject.SetActive(false);
				break;
			case ViewMode.WithoutTypeIcon:

				_towerIcon.SetActive(false);
				_magicIcon.SetActive(false);
				break;
			case ViewMode.InfoCard:
                _glowIcon.gameObject.SetActive(false);
                if (_infocardPosition != null)
                {
                    _towerIcon.transform.localPosition = _infocardPosition.localPosition;
                    _magicIcon.transform.localPosition = _infocardPosition.localPosition;
                }
				break;
		}
	}

	protected override void OnEnable()
	{
		LoadTextures();

		base.OnEnable();
	}

	public void DisableCollider()
	{
		// Unlike the Init paths, this tolerates a missing collider.
		var collider = gameObject.GetComponent<BoxCollider2D>();
		if (collider != null)
		{
			collider.enabled = false;
		}
	}

	void LoadTextures()
	{
	}

	/// <summary>
	/// isMagic is read before ForTower and ForMagic are stripped. The category texture then depends
	/// only on the remaining flags, while the stone and glow depend on the magic flag and the slot.
	/// </summary>
	void LoadIcons(UseCategories category, RuneSlots slot, int rarity, bool is3d)
	{
        var isMagic = (category & UseCategories.ForMagic) == UseCategories.ForMagic;
		category &= ~(UseCategories.ForTower | UseCategories.ForMagic);
        _glowIconName = UiUtils.GetRuneGlowTextureName(isMagic, slot);
		_iconName = UiUtils.GetRuneTextureName(isMagic, slot);
		_icon.SetSpriteName(_iconName);
		_icon.ForceRedraw();
		_categoryName = UiUtils.GetRuneCatregoryTextureName(category);
		_categoryIcon.SetSpriteName(_categoryName);
		_categoryIcon.ForceRedraw();
		_categoryIcon.transform.localPosition = UiUtils.GetRuneCategoryOffset(isMagic, slot);
		// Each call replaces the material this view created last time and destroys the old one, so
		// repeated Init calls do not pile up materials.
		if (_categoryMaterial != null)
		{
			Destroy(_categoryMaterial);
		}
		_categoryMaterial = new Material(is3d ? _categoryShader3d : _categoryShader);
		_categoryIcon.material = _categoryMaterial;
		_categoryIcon.material.SetColor("_AddColor", UiUtils.GetRuneEvolColor(rarity));
        
        _glowIcon.SetSpriteName(_glowIconName);
        if (_glowMaterial != null)
        {
            Destroy(_glowMaterial);
        }
        _glowMaterial = new Material(is3d ? _categoryShader3d : _categoryShader);
        _glowIcon.material = _glowMaterial;
        _glowIcon.material.SetColor("_AddColor", UiUtils.GetRuneEvolColor(rarity));
        _glowIcon.ForceRedraw();

        // Places the category icon at local z 6 and the stone at local z 4.
        _categoryIcon.transform.SetLocalZ(6f);
        _icon.transform.SetLocalZ(4f);
	}

    public void SetDepth(int delta)
    {
        // Shifts the depth of every UIWidget found under this object by delta. A negative delta
        // moves them back.
        foreach (var view in gameObject.GetComponentsRecursivly<UIWidget>())
        {
            view.depth += delta;
        }
    }

    /// <summary>
    /// Replaces the base Update without calling it. Only under PressAndHold with EnableDrag set
    /// does it start a drag: the item must be pressed, not already dragging, past the hold time,
    /// and within 5 pixels of the press point.
    /// </summary>
    protected override void Update()
    {
        if (restriction == Restriction.PressAndHold)
        {
            if (EnableDrag == false)
            {
                return;
            }

            var distance = Vector2.Distance(_pressPosition, Input.mousePosition);

            if (mPressed && !mDragging && mDragStartTime < RealTime.time && distance < 5f)
            {
                StartDragging();
            }
        }
    }

	protected override void OnDragStart()
	{
		// Blocks the drag while dragging is disabled or while the infocard is swiping.
		if (!EnableDrag || Ui.Get<WindowController>().NewInfocard.InSwipe)
        {
			return;
        }

		base.OnDragStart();
	}

	protected override void OnDragDropStart()
	{
		if (!EnableDrag || Ui.Get<WindowController>().NewInfocard.InSwipe)
        {
			return;
        }

        DragStarted = true;

	    // The parent is stored before the base call and then hidden. Release shows it again, and
	    // OnPress destroys it after a successful insert.
	    _parent = transform.parent;

		base.OnDragDropStart();

		_parent.gameObject.SetActive(false);
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		if (!EnableDrag || Ui.Get<WindowController>().NewInfocard.InSwipe)
        {
			return;
        }

        DragStarted = false;

		// The parent is shown again before any checks, so it reappears when the drop fails.
		_parent.gameObject.SetActive(true);

		if (surface == null)
		{
			// Drops on nothing, or on anything that is not a socket, snap back through
			// FailDragDrop.
			FailDragDrop();
			return;
		}
		
		var socketHit = surface.GetComponent<SocketItemView>();

		if (socketHit == null)
		{
			FailDragDrop();
			return;
		}

		if (!InsertRune(socketHit))
		{
		    _dndDone = false;
			FailDragDrop();
		}
		else
        {
            _dndDone = true;
        }
	}

	/// <summary>
	/// Checks run in order: the panel must accept the rune's category, then the socket must fit the
	/// slot and be available. An occupied socket shows a warning and still returns true, which sets
	/// _dndDone. Otherwise the profile insert decides, and on success the socket displays the new
	/// ActiveRune.
	/// </summary>
	bool InsertRune(SocketItemView socket)
	{
        if (!Ui.Get<WindowController>().NewInfocard.RunesPanel.CheckRuneCategory(RuneCardType.Category))
        {
            return false;
        }

		if (!socket.CandidateForRune(RuneCardType.Slot) || !socket.Available)
        {
			return false;
        }

		if (socket.HasRune)
		{
			Ui.Get<WindowController>().NewInfocard.RunesPanel.ShowRuneWarning(CardInstance, socket);
			return true;
		}

		var card = Ui.Get<WindowController>().NewInfocard.CardInstance;
		if (Core.PlayerProfile.Collection.InsertRuneInCard(card, (int)RuneCardType.Slot, CardInstance))
		{
			socket.SetRune(new ActiveRune { CardTypeId = CardInstance.CardType.Id, Rarity = CardInstance.Upgrades.Rarity });
			return true;
		}

		return false;
	}

	/// <summary>
	/// Lets the base class finish the drag with no surface, then snaps the item back to the slot's
	/// local origin.
	/// </summary>
	void FailDragDrop()
	{
		base.OnDragDropRelease(null);

		transform.localPosition = Vector3.zero;
	}

	public void SetTintColor(Color color)
	{
		_icon.color = color;
	}

	public void SetOnClick(Action<RuneItemView> onClick)
	{
		_onClick = onClick;
	}

	public void SetOnPress(Action<RuneItemView> onPress)
	{
		_onPress = onPress;
	}

	public void SetOnRealase(Action<RuneItemView> onRealase)
	{
		_onRealase = onRealase;
	}

    public void OnClick()
    {
        if (_onClick != null)
        {
            Ui.PlaySound("ui_click_1");
            _onClick(this);
        }
    }

    /// <summary>
    /// The press and release callbacks run before the base handling. After a successful drop the
    /// panel drops the parent RuneItemViewSelectable from its inventory, both objects are destroyed
    /// immediately, and PostRuneInsert is called last.
    /// </summary>
    protected override void OnPress(bool isDown)
    {
        _pressPosition = Input.mousePosition;

        if (isDown && _onPress != null)
        {
            _onPress(this);
        }

        if (!isDown && _onRealase != null)
        {
            _onRealase(this);
        }

        base.OnPress(isDown);

        if (_dndDone)
        {
            Ui.Get<WindowController>().NewInfocard.RunesPanel.RemoveFromInventory(_parent.gameObject.GetComponent<RuneItemViewSelectable>());
            DestroyImmediate(gameObject);
            DestroyImmediate(_parent.gameObject);
            Ui.Get<WindowController>().NewInfocard.RunesPanel.PostRuneInsert();
        }
    }
}
