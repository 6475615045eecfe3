/*
 * Builds a grid of crew member views from the player's cards that pass the crew member filter, and
 * tracks which view is selected. Initialize hides the detail view and then rebuilds the grid. Each
 * view's click goes back to SelectCrewMember, which toggles the selection, refreshes the detail
 * view and sets the glow mode of every view. RemoveSelection clears the selection through the same
 * path.
 */
using System.Collections.Generic;
using System.Linq;
using PWD.Utils;
using UnityEngine;


namespace PWD.UserInterface
{
  public class CrewDescriptionController : MonoBehaviour
  {
    [SerializeField] private CrewMemberItemView _crewMemberPrefab;
    [SerializeField] private UIGrid _crewGrid;
    [SerializeField] private SelectedCrewMemberView _selectedViewController;

    [SerializeField] private GameObject newHeroCounter;
    [SerializeField] private UILabel newHeroCounterLabel;

    private List<CrewMemberItemView> _crewMembersInventory = new List<CrewMemberItemView>();
    private CrewMemberItemView _selectedHero;

    /// <summary>
    /// Equals the number of views built by the last fill, or 0 if the list is null.
    /// </summary>
    public int UnusedHeroes => _crewMembersInventory?.Count ?? 0;
    public CrewMemberItemView SelectedHero => _selectedHero;

    public void Initialize()
    {
      _selectedViewController.Hide();
      FillCrewMembers();
    }

    public void SelectCrewMember(CrewMemberItemView view)
    {
      // Clicking the view that is already selected clears the selection, and so does passing null.
      // The new-hero counter is refreshed only when a different view becomes selected.
      if (_selectedHero == view)
      {
        _selectedHero = null;
      }
      else
      {
        _selectedHero = view;
        UpdateNewHeroCounter();
      }
      // Show receives null when the selection has just been cleared.
      _selectedViewController.Show(_selectedHero);

      _crewMembersInventory.ForEach(
        cm => cm.SetViewMode(
          cm == _selectedHero ? CrewMemberItemView.ViewMode.Selected : CrewMemberItemView.ViewMode.WithoutGlow));
    }

    public void RemoveSelection()
    {
      SelectCrewMember(null);
    }

    private void FillCrewMembers()
    {
      // Clearing the old children and the list first keeps a repeated Initialize from duplicating
      // views.
      _crewGrid.transform.RemoveAllChildren();
      _crewMembersInventory.Clear();
      foreach (var cardInstance in Core.PlayerProfile.Collection.AllCards().Where(ShipManager.CrewMemberFilter))
      {
        var goView = NGUITools.AddChild(_crewGrid.gameObject, _crewMemberPrefab.gameObject);
        var view = goView.GetComponent<CrewMemberItemView>();
        view.gameObject.SetActive(true);
        view.Init(cardInstance);
        view.SetOnClick(SelectCrewMember);
        _crewMembersInventory.Add(view);
      }

      // Runs once after all views are added so the grid lays them out together.
      _crewGrid.Reposition();
    }

    private void UpdateNewHeroCounter()
    {
      var newHeroesCount = Core.PlayerProfile.ShipManager.NewHeroesCount;
      newHeroCounter.SetActive(newHeroesCount > 0);
      newHeroCounterLabel.text = newHeroesCount.ToString();
    }
  }
}
