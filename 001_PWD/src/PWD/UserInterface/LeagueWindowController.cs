/*
 * Drives a window with two switchable panels, leagues and mines, plus a ratings tab, and keeps a
 * strip of three toggles and the header text in step with the selected state. Showing the window
 * enables it and pushes the map's top info. Enabling re-applies the last stored state, so
 * reopening returns to the same panel. SetStateAndShow writes the state to both the field and the
 * window context, hides both panels, resets all three toggles and then lights the chosen one; the
 * Open methods are thin wrappers over it. ResetStateAndPanels goes back to the leagues state
 * without showing anything.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
  public class LeagueWindowController : Window<LeagueWindowContext>
  {
    [SerializeField, Space(10f), Header("Panels")] 
    private LeaguesPanelController _leaguesPanelController;
    [SerializeField]
    private MinesPanelController _minesPanelController;

    [SerializeField, Space(10f), Header("Buttons")]
    private ToggleButton _leaguesToggle;
    [SerializeField] 
    private ToggleButton _minesToggle;
    [SerializeField]
    private ToggleButton _ratingsToggle;
    
    [SerializeField, Space(10f), Header("Lables")]
    private UILabel _headerTitle;

    /// <summary>
    /// Kept across hide and show; it defaults to the leagues panel, so the first Enable opens that
    /// panel.
    /// </summary>
    private LeaguePanelState state = LeaguePanelState.LeaguesPanel;
    
    /// <summary>
    /// Yields the three toggles in a fixed order so SetStateAndShow can put every one back to its
    /// unselected look before it highlights one.
    /// </summary>
    private IEnumerable<ToggleButton> _togglesToDefault
    {
      get
      {
        yield return this._leaguesToggle;
        yield return this._minesToggle;
        yield return this._ratingsToggle;
      }
    }
    
    /// <summary>
    /// Holds only the two panel roots; the ratings tab has no panel object here, so nothing is
    /// hidden or shown for it.
    /// </summary>
    private IEnumerable<GameObject> _panelsToDisable
    {
      get
      {
        yield return this._leaguesPanelController.gameObject;
        yield return this._minesPanelController.gameObject;
      }
    }

    public LeaguesPanelController LeaguesPanelController => this._leaguesPanelController;

    /// <summary>
    /// Marks the parent object of the ratings toggle's glow sprite as a locked button once, when
    /// the component wakes.
    /// </summary>
    private void Awake() => UiUtils.SetLockButton(this._ratingsToggle.GlowBackground.parent.gameObject, true);

    /// <summary>
    /// The context argument is not read; the panel to show comes from the stored state through
    /// Enable.
    /// </summary>
    public override void Show(LeagueWindowContext context)
    {
      this.Enable();
      Ui.Get<MapUiController>().PushTopInfo(true);
    }

    /// <summary>
    /// Pops the map top info that Show pushed, then disables the window.
    /// </summary>
    public override void Hide(bool overlap)
    {
      Ui.Get<MapUiController>().PushTopInfo(false);
      this.Disable();
    }

    /// <summary>
    /// Re-applies the stored state after the base enable, so every time the window is enabled it
    /// shows the last chosen panel.
    /// </summary>
    public override void Enable()
    {
      base.Enable();
      this.SetStateAndShow(this.state);
    }

    /// <summary>
    /// Stores newState in the field and the context first. For RatingsPanel it returns right after
    /// that and leaves the current panel, toggles and header as they were. For the other states it
    /// clears both panels, all toggles and the header. The switch then turns on one panel with its
    /// toggle glow and selected label, sets the localized title and calls that panel's Open.
    /// Example: OpenMinesPanel hides the leagues panel and shows the mines panel with its toggle
    /// lit and the mines title.
    /// </summary>
    public void SetStateAndShow(LeaguePanelState newState)
    {
      this.Context.State = this.state = newState;
      if (newState == LeaguePanelState.RatingsPanel)
        return;
      foreach (GameObject gameObject in this._panelsToDisable)
        gameObject.SetActive(false);
      // The unselected look is glow off, plain label on and selected label off.
      foreach (ToggleButton togglesTo in this._togglesToDefault)
      {
        togglesTo.GlowBackground.gameObject.SetActive(false);
        togglesTo.Label.gameObject.SetActive(true);
        togglesTo.SelectedLabel.gameObject.SetActive(false);
      }
      this._headerTitle.text = string.Empty;
      switch (state)
      {
        case LeaguePanelState.LeaguesPanel:
          this._leaguesPanelController.gameObject.SetActive(true);
          this._leaguesToggle.GlowBackground.gameObject.SetActive(true);
          this._leaguesToggle.Label.gameObject.SetActive(false);
          this._leaguesToggle.SelectedLabel.gameObject.SetActive(true);
          this._headerTitle.text = TextManager.ParseAndFormat("leagues_panel_title");
          this._leaguesPanelController.Open();
          break;
        case LeaguePanelState.MinesPanel:
          this._minesPanelController.gameObject.SetActive(true);
          this._minesToggle.GlowBackground.gameObject.SetActive(true);
          this._minesToggle.Label.gameObject.SetActive(false);
          this._minesToggle.SelectedLabel.gameObject.SetActive(true);
          this._headerTitle.text = TextManager.ParseAndFormat("mines_panel_title");
          this._minesPanelController.Open();
          break;
        case LeaguePanelState.RatingsPanel:
          this._ratingsToggle.GlowBackground.gameObject.SetActive(true);
          this._ratingsToggle.Label.gameObject.SetActive(false);
          this._ratingsToggle.SelectedLabel.gameObject.SetActive(true);
          this._headerTitle.text = TextManager.ParseAndFormat("ratings_panel_title");
          break;
      }
    }

    public void OpenLeaguesPanel() => this.SetStateAndShow(LeaguePanelState.LeaguesPanel);

    public void OpenMinesPanel() => this.SetStateAndShow(LeaguePanelState.MinesPanel);

    public void OpenRatingsPanel() => this.SetStateAndShow(LeaguePanelState.RatingsPanel);

    public void Exit() => Ui.CloseWindow();

    /// <summary>
    /// Goes back to the leagues state, zeroes both panels' OpenCounter and hides both panels, but
    /// leaves the toggles and header alone; the next Enable rebuilds the leagues view. The
    /// attribute tells JetBrains tooling that the method is reached implicitly, since nothing in
    /// this class calls it.
    /// </summary>
    [UsedImplicitly]
    public void ResetStateAndPanels()
    {
      this.Context.State = (this.state = LeaguePanelState.LeaguesPanel);
      this._leaguesPanelController.OpenCounter = 0;
      this._minesPanelController.OpenCounter = 0;
      foreach (GameObject gameObject in this._panelsToDisable)
        gameObject.SetActive(false);
    }

    public void ShowLockedMinesPanelTooltip(GameObject go)
    {
      TextManager.ParseAndFormat("league_panel_locked_tooltip");
    }

    /// <summary>
    /// Shows the shared modal tooltip at the given object's transform, with the locked-panel text.
    /// </summary>
    public void ShowLockedRatingsPanelTooltip(GameObject go)
    {
      string text = TextManager.ParseAndFormat("league_panel_locked_tooltip");
      Ui.Get<ModalController>().Tooltip.Show(go.transform, text);
    }

    /// <summary>
    /// Hides the same shared tooltip that the locked-panel handler shows.
    /// </summary>
    public void HideTooltip() => Ui.Get<ModalController>().Tooltip.Hide();

    /// <summary>
    /// Groups the three widgets that make up one tab button; it is serializable so they can be
    /// assigned in the inspector.
    /// </summary>
    [Serializable]
    private class ToggleButton
    {
      public UIAtlasedSprite GlowBackground;
      public UILabel Label;
      public UILabel SelectedLabel;
    }
  }
}
