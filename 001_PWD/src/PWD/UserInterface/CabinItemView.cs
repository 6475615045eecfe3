/*
 * A single cabin tile in the cabin panel. Init stores the cabin number and card, then sets the
 * hero icon, the colour strip and the interior decoration from ShipManager talent levels and
 * ConstantData, and resets the tile to the regular view. Clicks play a sound and are passed to
 * whatever callback SetOnClick stored.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
  public class CabinItemView : MonoBehaviour
  {
    public enum ViewMode
    {
      Regular,
      Selected,
      Dimmed
    }

    [SerializeField]
    private UIAtlasedSprite _color;
    [SerializeField]
    private UIAtlasedSprite _heroIcon;
    [SerializeField]
    private Animator _selectedAnimator;
    [SerializeField]
    private Animator _dimAnimator;
    [SerializeField]
    private GameObject _selected;
    [SerializeField]
    private GameObject _locked;
    [SerializeField]
    private List<UIAtlasedSprite> _interiorSlots;

    private Action<CabinItemView> _onClick;

    private static string EMPTY_HERO_TEXTURE_NAME = "buttonround_s_hud";

    #region Properties

    public int CabinNumber { get; private set; }

    public ICardInstance CardInstance { get; private set; }

    /// <summary>
    /// Read from ShipManager on every access, so it follows unlocks without calling Init again.
    /// </summary>
    public bool IsLocked { get { return Core.PlayerProfile.ShipManager.IsDeckSlotLocked(CabinNumber); } }

    public bool IsEmpty { get { return CardInstance == null; } }

    public GameObject Icon { get { return _heroIcon.gameObject; } }

    #endregion

    public void Init(int cabinNumber, ICardInstance cardInstance)
    {
      CardInstance = cardInstance;
      CabinNumber = cabinNumber;

      _heroIcon.gameObject.SetActive(CardInstance != null);
      _heroIcon.SetSpriteName(CardInstance == null ? EMPTY_HERO_TEXTURE_NAME : UiUtils.GetCrewTextureName(CardInstance));
      _heroIcon.ForceRedraw();

      // The colour level here comes from GetTalentBonus cast to int, while FillInteriorSlots uses
      // GetTalentLevel for its talent lookup.
      int cabinColorUpgradeLevel = (int)Core.PlayerProfile.ShipManager.GetTalentBonus(ShipTalentType.CabinLevel);
      var cabinColor = ConstantData.GetCabinColor(CabinNumber, cabinColorUpgradeLevel);
      // Grey cabins hide the colour strip entirely.
      _color.gameObject.SetActive(cabinColor != CabinColor.Gray);
      _color.color = UiUtils.GetCabinColorValue(cabinColor);

      FillInteriorSlots();

      SetViewMode(ViewMode.Regular);
    }

    public void SetViewMode(ViewMode mode)
    {
      _selected.gameObject.SetActive(mode == ViewMode.Selected);
      _dimAnimator.SetBool("Dim", mode == ViewMode.Dimmed);
      // The lock overlay is re-read on every mode change, so any SetViewMode call refreshes it.
      _locked.gameObject.SetActive(IsLocked);
    }

    private void FillInteriorSlots()
    {
      if (_interiorSlots == null)
      {
        Log.Error(LogChannels.UI, "Cabin interior slots serialization failed!");
        return;
      }

      // All slots start hidden, so a cabin whose talent has no interior config shows none.
      foreach (var slot in _interiorSlots) { slot.gameObject.SetActive(false); }

      int roomUpgradeLevel = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.CabinLevel);

      var talent = ConstantData.GetCabinTalent(CabinNumber, roomUpgradeLevel);

      var config = UiUtils.GetCabinInteriorForTalent(talent);
      if (config == null) { return; }

      for (var i = 0; i < _interiorSlots.Count; i++)
      {
        // Slot is 1-based: a config with Slot 2 shows only index 1. Every slot receives the sprite
        // name, but only that one is visible.
        _interiorSlots[i].gameObject.SetActive(i == (int)config.Slot - 1);
        _interiorSlots[i].SetSpriteName(config.SpriteName);
      }
    }

    public void SetOnClick(Action<CabinItemView> onClick)
    {
      // Replaces any earlier callback, so only one listener is kept.
      _onClick = onClick;
    }

    public void OnClick()
    {
      Ui.PlaySound("ui_click_1");
      if (_onClick != null) { _onClick(this); }
    }
  }
}
