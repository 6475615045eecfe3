/*
 * Shows the level-up window with three rewards: a fixed premium reward, the first visible reward
 * for the new level and, below level 90, a preview of the next level's reward. Show fills the loot
 * views and starts loading the bundled textures. The body appears only once OnTextureLoad has seen
 * every listed texture arrive. A click on the blocker closes the window once at least one second
 * has passed, clearing the spawned loot views and releasing the textures. A small state value
 * tracks hidden, shown and closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
  public class LevelUpScreen : BaseWindow
  {
    /// <summary>
    /// Starts as Hide. Show and OnBlockerClick move it to Show and Closing, and Hide sets it back
    /// to Hide.
    /// </summary>
    private State _currentState = State.Hide;
	
    [SerializeField]
    private GameObject _body;
    [SerializeField]
    private UILabel _labelLevel;
    [SerializeField]
    private UILabel _labelTitle;
    [SerializeField]
    private UILabel _labelBonusDesc;
    [SerializeField]
    private UILabel _labelNextBonus;
    [SerializeField]
    private GameObject _nextBonus;
    [SerializeField]
    private UIGrid _thisLootGrid;
    [SerializeField]
    private UIGrid _nextLootGrid;
    [SerializeField]
    private LevelUpLootView _premiumLootView;
    [SerializeField]
    private LevelUpLootView _thisLootView;
    [SerializeField]
    private LevelUpLootView _nextLootView;
    [SerializeField]
    private BundledUITexture[] _texturesToLoad;
    [SerializeField]
    private string[] _bundleTextureNames;

    /// <summary>
    /// Maps each distinct bundle texture name to whether it has loaded; repeated names share one
    /// entry.
    /// </summary>
    private Dictionary<string, bool> _texturesState;
    /// <summary>
    /// Set when the body appears and used by the one-second click guard.
    /// </summary>
    private DateTime _timeShown;

    private ICardInstance _randomCard;

    private void Awake()
    {
      this._texturesState = new Dictionary<string, bool>();
      // Repeated names are skipped because Dictionary.Add would throw on a duplicate key.
      Array.ForEach<string>(this._bundleTextureNames, (s =>
      {
        if (this._texturesState.ContainsKey(s))
          return;
        this._texturesState.Add(s, false);
      }));
    }

    /// <summary>
    /// Order matters. The random card must be stored before SetLoot passes it to the views, and the
    /// body is turned on later by OnTextureLoad rather than here.
    /// </summary>
    public void Show(int level, ICardInstance randomCard)
    {
      this._randomCard = randomCard;
      this.SetState(State.Show);
      this.SetLoot(level);
      this.LoadBundledTextures();
      this.SetLevel(level);
      Ui.LockUiByLayer(this.gameObject, "UiWindows");
    }

    public void OnBlockerClick()
    {
      if (InState(State.Closing))
        return;
      if (Ui.Get<WindowController>().ActiveContext is InfocardWindowContext)
        return;
      // Ignores clicks in the first second after the body appeared; for example, a tap 0.4 seconds
      // after showing does nothing.
      if ((DateTime.UtcNow - _timeShown).TotalSeconds < 1.0)
        return;

      SetState(State.Closing);
      Hide();
    }

    public override bool Enabled => this._body.activeSelf;

    public bool InState(State state) => this._currentState == state;

    private void SetState(State state) => this._currentState = state;

    private void Hide()
    {
      this.ResetLoot();
      this._body.SetActive(false);
      this.UnloadBundledTextures();
      this.Disable();
      this.SetState(State.Hide);
    }

    private void SetLoot(int thisLevel)
    {
      // The premium reward is always a resource bonus with amount 5 that is built here instead of
      // read from level data. It reuses the serialized premium view rather than a clone.
      ConstantData.LevelUpBonus bonus1 = new ConstantData.LevelUpBonus()
      {
        Bonus = GameBonus.IncreaseResource,
        Info = new ConstantData.LevelUpBonusInfo("premium_description", 5.ToString(), "money_icon", "CommonAtlas")
      };
      this.SetLootViewBonus(this._premiumLootView, bonus1, thisLevel);
      // Only the first bonus not hidden from the screen is shown for a level; if there is none,
      // the description label keeps its previous text.
      ConstantData.LevelUpBonus bonus2 = ConstantData.GetLevelUpBonuses(thisLevel).FirstOrDefault<ConstantData.LevelUpBonus>(b => !b.HideInLevelUpScreen);
      if (bonus2 != null)
      {
        LevelUpLootView levelUpLootView = this.CreateLootView(this._thisLootView, this._thisLootGrid, bonus2, thisLevel);
        this._labelBonusDesc.text = TextManager.ParseAndFormat(levelUpLootView.Description);
      }
      // From level 90 upward there is no next-level preview, and the next-bonus block is hidden
      // instead.
      if (thisLevel < 90)
      {
        int level = thisLevel + 1;
        ConstantData.LevelUpBonus bonus3 = ConstantData.GetLevelUpBonuses(level).FirstOrDefault<ConstantData.LevelUpBonus>(b => !b.HideInLevelUpScreen);
        if (bonus3 != null)
        {
          this.CreateLootView(this._nextLootView, this._nextLootGrid, bonus3, level);
          this._labelNextBonus.text = TextManager.ParseAndFormat("levelup_screen_coming_reward");
        }
      }
      else
        this._nextBonus.SetActive(false);
    }

    /// <summary>
    /// Clones the template view, fills it, parents it to the grid and sets its scale to one;
    /// ResetLoot removes the clones when the window hides.
    /// </summary>
    private LevelUpLootView CreateLootView(
      LevelUpLootView original,
      UIGrid parent,
      ConstantData.LevelUpBonus bonus,
      int level)
    {
      LevelUpLootView levelUpLootView = UnityEngine.Object.Instantiate<LevelUpLootView>(original);
      this.SetLootViewBonus(levelUpLootView, bonus, level);
      parent.AddChild(levelUpLootView.transform);
      levelUpLootView.transform.localScale = UnityEngine.Vector3.one;
      return levelUpLootView;
    }

    private void SetLootViewBonus(LevelUpLootView view, ConstantData.LevelUpBonus bonus, int level)
    {
      view.gameObject.SetActive(true);
      view.SetLoot(bonus, level, this._randomCard);
    }

    /// <summary>
    /// Hides the premium view and clears the clones from both grids, laying each grid out again
    /// afterwards.
    /// </summary>
    private void ResetLoot()
    {
      this._premiumLootView.gameObject.SetActive(false);
      this._thisLootGrid.transform.RemoveAllChildren();
      this._thisLootGrid.Reposition();
      this._nextLootGrid.transform.RemoveAllChildren();
      this._nextLootGrid.Reposition();
    }

    private void SetLevel(int level)
    {
      this._labelLevel.text = level.ToString();
      this._labelTitle.text = TextManager.ParseAndFormat("levelup_screen_level");
    }

    private void LoadBundledTextures()
    {
      // Subscribes to each distinct name before loading it, so the callback is in place when the
      // texture arrives.
      foreach (string bundleTextureName in this._bundleTextureNames.Distinct<string>())
      {
        Core.TextureCache.Subscribe(bundleTextureName, new Action<Texture2D>(this.OnTextureLoad), null);
        Core.TextureCache.LoadPersistent(bundleTextureName);
      }
      // The two arrays are paired by index: texture slot i shows bundle name i, so
      // _bundleTextureNames must be at least as long as _texturesToLoad.
      for (int index = 0; index < this._texturesToLoad.Length; ++index)
        this._texturesToLoad[index].SetTexture(this._bundleTextureNames[index]);
    }

    public bool IsActive() => this._body.activeSelf;

    private void OnTextureLoad(Texture2D texture2D)
    {
      // The loaded texture's name is used as the dictionary key, so it has to match a name in the
      // bundle list.
      this._texturesState[texture2D.name] = true;
      // Waits until every tracked name is marked as loaded; with three names, the body appears on
      // the third callback.
      if (!this._texturesState.All<KeyValuePair<string, bool>>(pair => pair.Value))
        return;
      this.Enable();
      this._timeShown = DateTime.UtcNow;
      this._body.SetActive(true);
      this._thisLootGrid.Reposition();
      this._nextLootGrid.Reposition();
    }

    /// <summary>
    /// Undoes LoadBundledTextures for each name and clears the loaded flags, so the next Show waits
    /// for the textures again.
    /// </summary>
    private void UnloadBundledTextures()
    {
      foreach (string bundleTextureName in this._bundleTextureNames.Distinct<string>())
      {
        Core.TextureCache.UnSubscribe(bundleTextureName, new Action<Texture2D>(this.OnTextureLoad), null);
        Core.TextureCache.MarkAsPersistent(bundleTextureName, false);
        this._texturesState[bundleTextureName] = false;
      }
    }

    public enum State : byte
    {
      Hide = 1,
      Show = 2,
      Closing = 3,
    }
  }
}
