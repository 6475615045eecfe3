/*
 * Drives the ship's crew-cabin panel: six cabin views built from a prefab under fixed anchors, a
 * selection, a tip line and a text description. Initialize builds the views from the profile's
 * ShipManager, then draws the text and the selected-hero view. Refresh redraws the overview and
 * the tip and repositions the table, and SelectCabin calls it after every selection change. Cabin
 * colour, talent and lock state are read fresh from ShipManager and ConstantData at the current
 * talent levels, so a redraw shows upgrades without rebuilding the views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;

using PWD;
using PWD.UserInterface;
using PWD.Utils;

/// <summary>
/// Описание комнат в рубке, настройка комнат.
/// </summary>
public class CabinDescriptionController : MonoBehaviour
{
  [SerializeField]
  private UILabel _tipLabel;
  [SerializeField]
  private GameObject _tipBackground;
  [SerializeField]
  private SelectedCrewMemberView _heroInCabinView;
  [SerializeField]
  private UILabel _description;
  [SerializeField]
  private UILabel _cabinEmptyLabel;
  [SerializeField]
  private CabinItemView _cabinPrefab;
  [SerializeField]
  private List<Transform> _cabinAncors;
  [SerializeField]
  private UITable _descriptionTable;

  private CabinItemView _selectedCabin;
  /// <summary>
  /// Ordered by cabin number: index i holds the view initialised with number i.
  /// </summary>
  private List<CabinItemView> _cabins = new List<CabinItemView>(6);
  private readonly Color MATCH_COLOR = Color.white;
  private readonly Color NOT_MATCH_COLOR = Color.gray;

  /// <summary>
  /// Выбранная комната.
  /// </summary>
  public CabinItemView SelectedCabin { get { return _selectedCabin; } }

  /// <summary>
  /// В рубке есть хоть одна свободная открытая каюта.
  /// </summary>
  public bool HasEmptyCabin { get { return _cabins.Any(c => !c.IsLocked && c.IsEmpty); } }

  /// <summary>
  /// Locked cabins count too if they hold a card, since only IsEmpty is checked.
  /// </summary>
  public int OccupiedCabinsCount { get { return _cabins.Count(c => !c.IsEmpty); } }

  public void Initialize()
  {
    // This is only logged. FillCabins still indexes anchors 0 to 5, so fewer than six anchors
    // throws from the list and any extra anchors stay unused.
    if (_cabinAncors.Count != 6)
    {
      Log.Error(LogChannels.Cabins, "Wrong number of cabin anchors.");
    }
    FillCabins();
    Refresh();
    UpdateHeroInCabin();
  }

  public void Refresh()
  {
    DrawCabinsOverview();
    DrawSelectedCabinDescription();
    UpdateTip();
    _descriptionTable.Reposition();
  }

  private void FillCabins()
  {
    _cabins.Clear();
    for (int i = 0; i < 6; i++)
    {
      // Old views are removed before new ones are added, so calling FillCabins again does not
      // stack duplicates.
      _cabinAncors[i].RemoveAllChildren();
      var cabin = NGUITools.AddChild(_cabinAncors[i].gameObject, _cabinPrefab.gameObject);
      var item = cabin.GetComponent<CabinItemView>();
      item.gameObject.SetActive(true);
      // Each view gets its cabin number and whichever card ShipManager has placed there, with null
      // meaning empty.
      item.Init(i, Core.PlayerProfile.ShipManager.GetCrewInCabin(i));
      _cabins.Add(item);
    }
  }

  public void SelectCabin(CabinItemView view)
  {
    // Selecting the cabin that is already selected clears the selection. Passing null always ends
    // with nothing selected.
    if (_selectedCabin == view) { _selectedCabin = null; }
    else { _selectedCabin = view; }

    if (_selectedCabin == null)
    {
      _cabins.ForEach(c => { c.SetViewMode(CabinItemView.ViewMode.Regular); });
    }
    else
    {
      // With a selection, every other cabin is dimmed.
      _cabins.ForEach(c => { c.SetViewMode(c == _selectedCabin ? CabinItemView.ViewMode.Selected : CabinItemView.ViewMode.Dimmed); });
    }

    UpdateHeroInCabin();
    Refresh();
  }

  /// <summary>
  /// Находит первую свободную открытую каюту.
  /// </summary>
  public CabinItemView GetEmptyCabin()
  {
    return _cabins.FirstOrDefault(c => !c.IsLocked && c.IsEmpty);
  }

  public void RemoveSelection()
  {
    SelectCabin(null);
  }

  private void UpdateHeroInCabin()
  {
    _heroInCabinView.Show(_selectedCabin);
  }

  private void UpdateTip()
  {
    // The tip shows only while no cabin is selected. Otherwise the label and its background are
    // hidden and the text is left as it was.
    bool everythingIsEmpty = _selectedCabin == null;
    _tipLabel.gameObject.SetActive(everythingIsEmpty);
    _tipBackground.SetActive(everythingIsEmpty);

    if (!everythingIsEmpty) { return; }

    int cabinColorUpgradeLevel = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.CabinLevel);

    // The checks run in order: all cabins locked, else every cabin grey at the current cabin
    // level, else the general tip.
    if (_cabins.All(c => c.IsLocked))
    {
      _tipLabel.text = TextManager.GetText("cabins_description_tip_1");
    }
    else if (_cabins.All(c => ConstantData.GetCabinColor(c.CabinNumber, cabinColorUpgradeLevel) == CabinColor.Gray))
    {
      _tipLabel.text = TextManager.GetText("cabins_description_tip_2");
    }
    else
    {
      _tipLabel.text = TextManager.GetText("cabins_description_tip_3");
    }
  }

  /// <summary>
  /// Builds the selected cabin's text: either a locked notice, or the coloured cabin heading
  /// followed by its talent. The talent is drawn in white when the seated hero's colour matches,
  /// and in grey with a condition line otherwise. An empty cabin always gets the grey version.
  /// </summary>
  private void DrawSelectedCabinDescription()
  {
    // Returns early when nothing is selected, leaving the current text in place.
    if (SelectedCabin == null) { return; }

    int cabinColorUpgradeLevel = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.CabinLevel);
    CabinTalentType talent = ConstantData.GetCabinTalent(SelectedCabin.CabinNumber, cabinColorUpgradeLevel);

    if (SelectedCabin.IsLocked)
    {
      _description.text = TextManager.GetText("cabin_locked");
    }
    else if (SelectedCabin.CardInstance == null)
    {
      // Only the empty branch shows this label, and DrawCabinsOverview hides it again.
      _cabinEmptyLabel.gameObject.SetActive(true);

      var builder = new StringBuilder();
      Color32 cabinColor = UiUtils.GetCabinColorValue(ConstantData.GetCabinColor(SelectedCabin.CabinNumber, cabinColorUpgradeLevel));
      builder.AppendLine(NGUIText.EncodeColor(TextManager.GetText("cabin"), cabinColor));

      if (talent != CabinTalentType.Undefined)
      {
        int comboBonusLevel = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.ComboBonus);
        string talentDescription = TextManager.LocalizeCabinTalentDescription(talent, SelectedCabin.CabinNumber, comboBonusLevel);

        builder.AppendLine(TextManager.GetText("if_cabin_color_suits_hero"));
        builder.Append(NGUIText.EncodeColor(talentDescription, NOT_MATCH_COLOR));
      }

      _description.text = builder.ToString();
    }
    else
    {
      _cabinEmptyLabel.gameObject.SetActive(false);

      var builder = new StringBuilder();
      Color cabinColor = UiUtils.GetCabinColorValue(ConstantData.GetCabinColor(SelectedCabin.CabinNumber, cabinColorUpgradeLevel));
      builder.AppendLine(NGUIText.EncodeColor(TextManager.GetText("cabin"), cabinColor));

      if (talent != CabinTalentType.Undefined)
      {
        int comboBonusLevel = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.ComboBonus);
        string talentDescription = TextManager.LocalizeCabinTalentDescription(talent, SelectedCabin.CabinNumber, comboBonusLevel);

        bool match = Core.PlayerProfile.ShipManager.HeroColorMatchesCabin(SelectedCabin.CabinNumber);

        if (match) { builder.Append(NGUIText.EncodeColor(talentDescription, MATCH_COLOR)); }
        else
        {
          builder.AppendLine(TextManager.GetText("if_cabin_color_suits_hero"));
          builder.Append(NGUIText.EncodeColor(talentDescription, NOT_MATCH_COLOR));
        }
      }
      _description.text = builder.ToString();
    }
  }

  private void DrawCabinsOverview()
  {
    // Hidden here so that a label left on by the selected-cabin text does not linger.
    _cabinEmptyLabel.gameObject.SetActive(false);

    StringBuilder builder = new StringBuilder();
    int cabinColorUpgradeLevel = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.CabinLevel);
    int comboBonusLevel = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.ComboBonus);
    int effeciencyLevel = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.HeroEfficiency);

    foreach (var cabin in _cabins)
    {
      bool match = Core.PlayerProfile.ShipManager.HeroColorMatchesCabin(cabin.CabinNumber);

      Color32 color = UiUtils.GetCabinColorValue(ConstantData.GetCabinColor(cabin.CabinNumber, cabinColorUpgradeLevel));
      string effect;
      // A matching hero gets the plain occupied text. Otherwise the word for cabin is drawn in the
      // cabin colour.
      if (match) { effect = TextManager.GetText("cabin_occupied"); }
      else { effect = NGUIText.EncodeColor(TextManager.GetText("cabin"), color); }

      string heroName;
      if (cabin.IsLocked) { heroName = TextManager.GetText("cabin_locked"); }
      else if (cabin.CardInstance == null) { heroName = TextManager.GetText("cabin_no_one_in"); }
      else
      {
        // When the hero does not match, the name takes the colour of the card's rarity, cast
        // straight to CabinColor, instead of the cabin colour.
        if (!match) { color = UiUtils.GetCabinColorValue((CabinColor)(int)cabin.CardInstance.Upgrades.Rarity); }
        heroName = NGUIText.EncodeColor(TextManager.ParseAndFormat(cabin.CardInstance.CardType.TitleKey), color);
      }

      // Each cabin gives one line of effect and name. An occupied cabin adds a crew summary line,
      // which depends on the hero efficiency level.
      string line = string.Format("{0} {1}", effect, heroName);
      builder.AppendLine(line);

      if (!cabin.IsEmpty)
      {
        builder.AppendLine(TextManager.LocalizeCrewShortDescription(
          cabin.CardInstance.CardType.DescriptionKey,
          (cabin.CardInstance as RegularCardInstance).TypeId,
          effeciencyLevel
        ));
      }
    }
    _description.text = builder.ToString();
  }
}
