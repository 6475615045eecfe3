/*
 * Renders one level-up reward into a slot. The reward can be a generic icon with a label, a card
 * or rune, a random-card placeholder, a row of stars for loot upgrades, an essence unlock or a
 * ship unlock. SetLoot first hides every alternative, then turns on one branch depending on
 * whether the bonus type has custom handling, and at the end lets matching ViewChangers override
 * transforms. A bonus for a level above the player's actual level is drawn as a preview, which
 * hides the amount label and uses a compact card icon. The stored description feeds the press
 * tooltip, and a resolved card instance lets a click open its info card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
  public class LevelUpLootView : MonoBehaviour
  {
    [SerializeField]
    private GameObject _bonusRoot;
    [SerializeField]
    private UIAtlasedSprite icon;
    
    [SerializeField]
    private UIAtlasedSprite autosizeIcon;

    [SerializeField]
    private GameObject iconBack;

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private GameObject labelBack;

    [SerializeField]
    private CollectionCardView _cardView;
    
    [SerializeField]
    private RuneItemView _runeView;

    [SerializeField]
    private CardTypeItemView _cardTypeItemView;
    
    [SerializeField]
    private GameObject _randomCard;

    [SerializeField]
    private GameObject _cardRarity;

    [SerializeField]
    private GameObject[] _cardRarityStars;

    [SerializeField]
    private UITable _starsTable;
    
    [SerializeField]
    private GameObject _runeRarity;

    [SerializeField]
    private GameObject[] _runeRarityStars;

    [SerializeField]
    private UITable _runestarsTable;

    [SerializeField]
    private GameObject _unlockEssence;

    /// <summary>
    /// Overlay that appears on the preview card icon only when the card is a shard; its material is
    /// chosen by the card's base rarity.
    /// </summary>
    public UIAtlasedSprite _shardMask;

    /// <summary>
    /// Transform overrides that are applied at the end of SetLoot; see ApplyChangers.
    /// </summary>
    [SerializeField]
    private LevelUpLootView.ViewChanger[] _changers;
    
    [SerializeField]
    private GameObject _shipRoot;
    [SerializeField]
    private UIAtlasedSprite _shipCrewIcon;
    
    /// <summary>
    /// Target height for icons that are not autosize; their width is scaled to keep the aspect
    /// ratio.
    /// </summary>
    private const int BASE_ICON_HEIGHT = 130;
    private const string TEXT_PREFIX = "+";

    /// <summary>
    /// Localization key or card title key that the press tooltip uses and that LevelUpScreen reads
    /// through Description.
    /// </summary>
    private string _description = string.Empty;

    private ICardInstance _cardInstance;
    /// <summary>
    /// True when the shown level is above the player's actual level, meaning the reward has not
    /// been earned yet.
    /// </summary>
    private bool _preview;
    private int _level;

    public string Description => this._description;

    /// <summary>
    /// randomCard is used only for RandomLoot bonuses whose loot table is not a single fixed card.
    /// </summary>
    public void SetLoot(ConstantData.LevelUpBonus bonus, int level, ICardInstance randomCard)
    {
      // Every alternative is hidden first because a view can be filled again, and only one branch
      // below turns its part back on.
      this._cardInstance = null;
      this._randomCard.SetActive(false);
      this._cardTypeItemView.gameObject.SetActive(false);
      this._cardView.gameObject.SetActive(false);
      this._runeView.gameObject.SetActive(false);
      this._bonusRoot.SetActive(false);
      this._cardRarity.SetActive(false);
      this._runeRarity.SetActive(false);
      this._unlockEssence.SetActive(false);
      this._shipRoot.SetActive(false);
      this._level = level;
      // Example: showing level 12 while the profile is at level 11 makes this view a preview.
      this._preview = this._level > Core.PlayerProfile.ActualLevel;
      ConstantData.LevelUpBonusInfo info = bonus.Info;
      // Bonus types outside the custom list take the generic path, with an icon, an optional
      // resource backing and a label.
      if (!this.IsCastomBonus(bonus.Bonus))
      {
        this._bonusRoot.SetActive(true);
        this._description = info.Description;
        // Autosize icons keep their own size; the other sprite is resized below.
        var targetSprite = info.Autosize ? this.autosizeIcon : this.icon;
        if (info.Autosize)
        {
          this.icon.gameObject.SetActive(false);
          this.autosizeIcon.gameObject.SetActive(true);
        }
        else
        {
          this.icon.gameObject.SetActive(true);
          this.autosizeIcon.gameObject.SetActive(false);
        }

        targetSprite.SetAtlasName(info.Atlas);
        targetSprite.SetSpriteName(info.Icon);
        // Redraws after the atlas and sprite change, so the width and height read next belong to
        // the new sprite.
        targetSprite.ForceRedrawAndSnap();
        if (!info.Autosize)
        {
          // Scales to a fixed height of 130 and keeps the aspect ratio with integer math: a
          // 200x100 sprite becomes 260x130.
          int height = LevelUpLootView.BASE_ICON_HEIGHT;
          int width = targetSprite.width * height / targetSprite.height;
          targetSprite.height = height;
          targetSprite.width = width;
        }

        // The backing behind the icon appears only for resource and session-currency bonuses.
        this.iconBack.gameObject.SetActive(this.IsResourceBonus(bonus.Bonus));
        this.label.gameObject.SetActive(!this._preview);
        if (!this._preview)
        {
          int demage;
          // A numeric text is an amount, so it gets a plus prefix and a label backing; any other
          // non-empty text is looked up as a localization key. Example: "5" shows "+5" with the
          // backing, and an empty text shows nothing.
          bool isNumber = int.TryParse(info.Text, out demage);
          this.label.text = string.IsNullOrEmpty(info.Text) ? string.Empty : isNumber ? "+" + info.Text : TextManager.GetText(info.Text);
          this.labelBack.gameObject.SetActive(isNumber);
        }
        else
        {
          this.labelBack.gameObject.SetActive(false);
        }
      }
      else
      {
        switch (bonus.Bonus)
        {
          case GameBonus.Card:
          case GameBonus.CardShards:
          case GameBonus.RandomLoot:
            // RandomLoot gets its card in one of three ways. A loot table that holds one fixed
            // card is rolled directly. Failing that, the card passed in by the caller is used.
            // With neither, a random-card placeholder is shown and the method ends early, after
            // applying changers.
            if (bonus.Bonus == GameBonus.RandomLoot)
            {
              if (this.IsSimpleCardLoot(bonus.RandomLootName))
              {
                // Takes the first generated card; IsSimpleCardLoot has already checked that the
                // table holds exactly one card entry.
                this._cardInstance = Core.PlayerProfile.LootSystem.GenerateCards(bonus.RandomLootName, 1, CurrencyAction.LevelUp)[0].CardInstance;
              }
              else if (randomCard != null)
              {
                this._cardInstance = randomCard;
              }
              else
              {
                this._randomCard.gameObject.SetActive(true);
                this._description = "levelup_screen_random_card";
                this.ApplyChangers(bonus);
                return;
              }
            }
            else
            {
              // Card and CardShards bonuses build the instance from the bonus data itself.
              this._cardInstance = CardInstanceHelper.InstantiateCardFromLevelUpBonus(bonus);
            }

            if (this._cardInstance != null)
            {
              // Runes always use the rune view. Other cards use the compact type icon in a preview
              // and the full card view otherwise.
              if (this._cardInstance.Kind == CardInstanceKind.Rune)
              {
                this._runeView.gameObject.SetActive(true);
                this._runeView.Init(this._cardInstance);
              }
              else if (this._preview)
              {
                this._cardTypeItemView.gameObject.SetActive(true);
                this._cardTypeItemView.sptire.SetSpriteName(this._cardInstance.CardType.SmallImage);
                this._cardTypeItemView.CardEvol.color = UiUtils.GetBackgroundRarityColor(this._cardInstance.CardType.BaseRarity);
                this._cardTypeItemView.Card = this._cardInstance;
                this._shardMask.gameObject.SetActive(this._cardInstance.IsShard);
                if (this._cardInstance.IsShard)
                {
                  this._shardMask.material = UiUtils.GetMaterialForAddRarity(this._cardInstance.CardType.BaseRarity);
                }
              }
              else
              {
                this._cardView.SetCard(this._cardInstance);
                this._cardView.gameObject.SetActive(true);
              }

              // The card's title key becomes the tooltip description.
              this._description = this._cardInstance.CardType.TitleKey;
            }
            else
            {
              Log.Warning(LogChannels.Unspecified, "CardInstance is null for GameBonus card. Level {0}", this._level);
            }
            break;
          // Lights the first n of six stars, where n is the total that GetTotalLevelBonus returns
          // for this level; a total of 3 lights stars 0 to 2. Reposition lays the table out again
          // after the visibility changes.
          case GameBonus.IncreaseRpveLootSlotsCount:
            this._cardRarity.SetActive(true);
            this._description = info.Description;
            int stars1 = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseRpveLootSlotsCount, this._level) + 2 - 2;
            // The star array must hold at least six objects, because the loop indexes six
            // positions.
            for (int index = 0; index < 6; ++index)
              this._cardRarityStars[index].SetActive(index < stars1);
            this._starsTable.Reposition();
            break;
          case GameBonus.IncreaseRpveLootQuality:
            this._cardRarity.SetActive(true);
            this._description = info.Description;
            int stars2 = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseRpveLootQuality, this._level);
            for (int index = 0; index < 6; ++index)
              this._cardRarityStars[index].SetActive(index < stars2);
            this._starsTable.Reposition();
            break;
          // Rune stars count from three: a total bonus of 1 lights four of the six rune stars.
          case GameBonus.IncreaseEpveLootRarity:
            this._runeRarity.SetActive(true);
            this._description = info.Description;
            int stars3 = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseEpveLootRarity, this._level) + 3;
            for (int index = 0; index < 6; ++index)
              this._runeRarityStars[index].SetActive(index < stars3);
            this._runestarsTable.Reposition();
            break;
          case GameBonus.UnlockNewEssenceForJob:
            this._unlockEssence.gameObject.SetActive(true);
            this._description = info.Description;
            break;
          case GameBonus.UnlockShip:
            this._shipRoot.SetActive(true);
            this._description = info.Description;
            // The ship branch always uses the same big ship sprite, whatever the bonus data says.
            this._shipCrewIcon.SetSpriteName("ship_big");
            break;
          // Reached only if a type is added to IsCastomBonus without a matching case here; the
          // bonus is logged, and only the changers still run.
          default:
            Log.Warning(LogChannels.Unspecified, "Not implemented level up bonus {0}", bonus);
            break;
        }
      }

      this.ApplyChangers(bonus);
    }

    /// <summary>
    /// Applies the stored transform of each changer whose Bonus matches the given bonus. For
    /// IncreaseResource bonuses, the changer's resource type must also match the bonus resource.
    /// Changers without a target are skipped, and a later match overwrites an earlier one on the
    /// same target.
    /// </summary>
    private void ApplyChangers(ConstantData.LevelUpBonus bonus)
    {
      if (this._changers != null)
      {
        foreach (LevelUpLootView.ViewChanger changer in this._changers.Where<LevelUpLootView.ViewChanger>(c => c.Bonus == bonus.Bonus))
        {
          if (!(changer.Target == null) && (bonus.Bonus != GameBonus.IncreaseResource || bonus.PlayerResource.Type.Type == changer.ResourceType))
          {
            changer.Target.transform.localPosition = changer.Position;
            changer.Target.transform.localEulerAngles = changer.Rotation;
            changer.Target.transform.localScale = changer.Scale;
          }
        }
      }
    }

    /// <summary>
    /// Each bonus type listed here has its own branch in SetLoot; every other type uses the generic
    /// icon path.
    /// </summary>
    private bool IsCastomBonus(GameBonus bonus) => 
      bonus == GameBonus.Card 
      || bonus == GameBonus.RandomLoot
      || bonus == GameBonus.CardShards
      || bonus == GameBonus.IncreaseRpveLootSlotsCount
      || bonus == GameBonus.IncreaseRpveLootQuality
      || bonus == GameBonus.IncreaseEpveLootRarity
      || bonus == GameBonus.UnlockNewEssenceForJob
      || bonus == GameBonus.UnlockShip;

    /// <summary>
    /// True only when the named loot table exists and has exactly one range, that range has exactly
    /// one bucket, and the bucket's content names a card id. Any other shape, or an unknown name,
    /// returns false.
    /// </summary>
    private bool IsSimpleCardLoot(string randomLootName)
    {
      if (SettingsStorage.LootSettings.ContainsKey(randomLootName))
      {
        LootSettings lootSettings = SettingsStorage.LootSettings[randomLootName];
        if (lootSettings.Ranges != null && lootSettings.Ranges.Length == 1)
        {
          LootRange range = lootSettings.Ranges.FirstOrDefault();
          if (range.Buckets != null && range.Buckets.Length == 1)
          {
            LootBucket bucket = range.Buckets.FirstOrDefault();
            return bucket.Content != null && !string.IsNullOrEmpty(bucket.Content.CardId);
          }
        }
      }
      return false;
    }

    private bool IsResourceBonus(GameBonus bonus) => bonus == GameBonus.IncreaseResource || bonus == GameBonus.IncreaseSessionCurrency;

    /// <summary>
    /// Shows a tooltip while the view is pressed. A preview names the level and the reward; an
    /// earned reward names only the reward. Nothing happens while an info card window is active.
    /// </summary>
    public void OnViewPress()
    {
      if (Ui.Get<WindowController>().ActiveContext is InfocardWindowContext)
        return;
      string text = string.Empty;
      if (this._preview)
        text = TextManager.ParseAndFormat("levelup_screen_next_bonus", _level, _description);
      else
        text = TextManager.ParseAndFormat("levelup_screen_this_bonus", _description);

      Ui.Get<ModalController>().Tooltip.Show(this.transform, text);
    }

    public void OnViewRelease() => Ui.Get<ModalController>().Tooltip.Hide();

    /// <summary>
    /// Opens the info card for the resolved card, unless there is no card, it is a crew card, or an
    /// info card is already open.
    /// </summary>
    public void OnViewClick()
    {
      if (this._cardInstance == null || this._cardInstance.Kind == CardInstanceKind.Crew || Ui.Get<WindowController>().ActiveContext is InfocardWindowContext)
        return;
      Ui.Get<WindowController>().ShowWindow(new InfocardWindowContext(this._cardInstance));
    }

    /// <summary>
    /// A transform override set up in the inspector for one bonus type and, for resource bonuses,
    /// for one resource type.
    /// </summary>
    [Serializable]
    public class ViewChanger
    {
      public GameBonus Bonus;
      public ResourceTypes ResourceType;
      public GameObject Target;
      public Vector3 Position;
      public Vector3 Rotation;
      public Vector3 Scale;
    }
  }
}
