/*
 * Runs the talents window. On Enable it locks slots by the profile's unlocked count, fills the
 * active talent slots, and opens either the category panel or the crafting panel. The category
 * panel shows a grid of four talent tiles; the crafting panel opens when the profile reports a
 * craft. Tile and slot views call back into the OnSelect and OnDeselect methods so that selecting
 * one turns the others off. Button handlers call Core.PlayerProfile.Talents to buy, boost, insert
 * or break, then refresh panels and crystal counts. Update polls the crafting state about every
 * half second of unscaled time and touches the three panel icon textures each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PWD.Utils;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public partial class TalentsWindow : Window<TalentsWindowContex>
    {
        [SerializeField]
        private UIToggle _driveSelection;
        [SerializeField]
        private UIToggle _gunSelection;
        [SerializeField]
        private UIToggle _hangarSelection;
        [SerializeField]
        private UIToggle _craftingSelection;
        [SerializeField]
        private Transform _cursor;

        [SerializeField]
        private GameObject _selectItemPanel;
        [SerializeField]
        private BundledUITexture _completedIcon;
        [SerializeField]
        private BundledUITexture _craftingIcon;
        [SerializeField]
        private BundledUITexture _slotPreviewIcon;
        [SerializeField]
        private GameObject _progressPanel;
        [SerializeField]
        private UIProgressBar _craftingProgress;
        [SerializeField]
        private UILabel _craftingLabel;
        [SerializeField]
        private GameObject _completedPanel;
        [SerializeField]
        private UILabel _topHeader;
		[SerializeField]
		private UILabel _talentName;
		[SerializeField]
        private UILabel _bottomHeader;
        [SerializeField]
        private UILabel _talentDescription;
		[SerializeField]
		private UILabel _completedLabel;
        [SerializeField]
        private UILabel _craftingLabelStat;
        [SerializeField]
        private UILabel _previewLabel;
        [SerializeField]
        private GameObject _slotPreviewPanel;

        [SerializeField]
        private UIGrid _talentsGrid;
        [SerializeField]
        private UILabel _telentItemDescription;
        [SerializeField]
        private GameObject _buyItem;

        [SerializeField]
        private TalentItemView _talentPrefab;
        [SerializeField]
        private UILabel _amoutTier1;
        [SerializeField]
        private UILabel _amoutTier2;
        [SerializeField]
        private UILabel _amoutTier3;
        [SerializeField]
        private UILabel _amoutTier4;
        [SerializeField]
        private UILabel _amoutDust;
        [SerializeField]
        private GameObject _buyIconL0;
        [SerializeField]
        private GameObject _buyIconL1;
        [SerializeField]
        private GameObject _buyIconL2;
        [SerializeField]
        private GameObject _buyIconL3;

        [SerializeField]
        private GameObject _boostCraftBotton;
        [SerializeField]
        private GameObject _boostButton;
        [SerializeField]
        private GameObject _craftingButton;
        [SerializeField]
        private UILabel _buyPrice;
        [SerializeField]
        private UILabel _boostCraftPrice;
        [SerializeField]
        private BundledUITexture _backTexture;

        /// <summary>
        /// These slot views are set up in the scene. LockUnlockSlots and FillActiveTalents group
        /// them by their Type field. LockUnlockSlots indexes slots 0 to 2 of every type, so each
        /// TalentType needs at least three entries here.
        /// </summary>
        [SerializeField]
        private List<TalentSlotItemView> _talentSlotItems = new List<TalentSlotItemView>();

        /// <summary>
        /// Disable does not reset this field, so reopening the window returns to the last category
        /// shown.
        /// </summary>
        private TalentType _selectedCategory = TalentType.Drive;

        private List<TalentItemView> _talentItems = new List<TalentItemView>();
        /// <summary>
        /// The tile picked in the grid, which OnBuy crafts from. It is set back to null whenever
        /// the category changes or the window is disabled.
        /// </summary>
        private TalentItemView _selectedItem;
        private TalentSlotItemView _selectedSlot;

        /// <summary>
        /// A cached copy of the profile's crafting state, where null means no craft exists. Enable,
        /// ShowCraftingPanel, CheckCraftingState and OnBuy fetch it again. It is set to null
        /// locally after an insert or a destroy.
        /// </summary>
        private CraftingTalentState _craftingTalentState;
        private Dictionary<BundledUITexture, string> _texturesToLoad;
        /// <summary>
        /// These three names are the textures now shown on the completed, crafting and slot preview
        /// icons. Each is compared before loading, so a texture loads only when its name changes.
        /// Update touches all three every frame.
        /// </summary>
        public string CompletedIconName { get; private set; }
        public string CraftingIconName { get; private set; }
        public string SlotPreviewIconName { get; private set; }

        /// <summary>
        /// FillTalents creates one tile per level from 0 to 3, so this is the tile count per
        /// category.
        /// </summary>
        private const uint MAX_TALENT_LEVEL = 4;

        public void Awake()
        {
        }

        private void UnloadBundledTextures()
        {
        }

        private void LoadBundledTextures()
        {
        }

        /// <summary>
        /// Loads only on a cache miss, so repeated calls with the same name do no extra loading.
        /// </summary>
        private void LoadTexture(string texName)
        {
            if (Core.TextureCache.Get(texName) == null)
            {
                Core.TextureCache.Load(texName);
            }
        }

        /// <summary>
        /// Hides every panel, empties every slot and destroys the grid tiles. Clearing the icon
        /// names makes the next Enable load and set the icons again, because the name comparisons
        /// then differ.
        /// </summary>
        public override void Disable()
        {
            base.Disable();
            
            _selectedItem = null;
            _slotPreviewPanel.SetActive(false);
            _selectItemPanel.SetActive(false);
            _progressPanel.SetActive(false);
            _completedPanel.SetActive(false);

            CompletedIconName = string.Empty;
            CraftingIconName = string.Empty;
            SlotPreviewIconName = string.Empty;

            foreach (var item in _talentSlotItems)
            {
                item.Clear();
            }

            // The list is cleared together with the child removal, so OnSelectTalentItem never
            // iterates tiles that were destroyed.
            _talentItems.Clear();

            _talentsGrid.gameObject.transform.RemoveAllChildren();
            UnloadBundledTextures();
        }

        public override void Enable()
        {
            // All four panels are hidden, then exactly one is reopened, depending on whether the
            // profile reports a craft.
            base.Enable();
            LockUnlockSlots();
            LoadBundledTextures();

            // The level 0 currency icon stays the default until a tile is selected.
            SetCurrency(0);

            _slotPreviewPanel.SetActive(false);
            _selectItemPanel.SetActive(false);
            _progressPanel.SetActive(false);
            _completedPanel.SetActive(false);

            UpdateCrystalAmount();

            _craftingTalentState = Core.PlayerProfile.Talents.GetTalentCraftedState();

            if (_craftingTalentState == null)
            {
                ShowSelectedPanel();
            }
            else
            {
                ShowCraftingPanel();
            }

            _buyPrice.text = 5.ToString();

            FillActiveTalents();
        }

        private void UpdateCrystalAmount()
        {
            _amoutTier1.text = Core.PlayerProfile.Resources.GetCrystalCount(CrystalType.PrimeCrystalsLevel0).ToString();
            _amoutTier2.text = Core.PlayerProfile.Resources.GetCrystalCount(CrystalType.PrimeCrystalsLevel1).ToString();
            _amoutTier3.text = Core.PlayerProfile.Resources.GetCrystalCount(CrystalType.PrimeCrystalsLevel2).ToString();
            _amoutTier4.text = Core.PlayerProfile.Resources.GetCrystalCount(CrystalType.PrimeCrystalsLevel3).ToString();
            _amoutDust.text = Core.PlayerProfile.Resources.GetCrystalCount(CrystalType.GrayDust).ToString();
        }

        /// <summary>
        /// Shows only the buy icon that matches the level. A level outside 0 to 3 hides all four.
        /// </summary>
        private void SetCurrency(int talentLevel)
        {
            _buyIconL0.SetActive(talentLevel == 0);
            _buyIconL1.SetActive(talentLevel == 1);
            _buyIconL2.SetActive(talentLevel == 2);
            _buyIconL3.SetActive(talentLevel == 3);
        }

        /// <summary>
        /// HideSelection runs with the default byItself false, so the window keeps its
        /// _selectedSlot reference and only the glow turns off. It also does nothing when the slot
        /// is empty.
        /// </summary>
        private void DeselectItemSlot()
        {
            if (_selectedSlot != null)
            {
                _selectedSlot.HideSelection();
            }
        }

        /// <summary>
        /// Switches to the category view. It hides the preview, progress and completed panels,
        /// rebuilds the tile grid for _selectedCategory, and shows the description in place of the
        /// buy area.
        /// </summary>
        private void ShowSelectedPanel()
        {
            UpdateTexts();

            // While this flag is false, CheckCraftingState only shades the crafting tab button and
            // never switches panels.
            _craftingPanelOpen = false;
            _slotPreviewPanel.SetActive(false);
            DeselectItemSlot();
            _progressPanel.SetActive(false);
            _completedPanel.SetActive(false);
            _selectItemPanel.SetActive(true);

            SetCategoty(_selectedCategory);
            _telentItemDescription.gameObject.SetActive(true);
            _buyItem.SetActive(false);
        }

        /// <summary>
        /// Switches to the crafting tab. It needs a non-null crafting state from the profile,
        /// because it reads CraftComplete and CraftingTalent directly.
        /// </summary>
        private void ShowCraftingPanel()
        {
            _boostCraftBotton.SetActive(true);
            _slotPreviewPanel.SetActive(false);
            DeselectItemSlot();
            _selectItemPanel.SetActive(false);
            _progressPanel.SetActive(false);
            _completedPanel.SetActive(false);

            _craftingPanelOpen = true;

            // The tabs are set by hand here, because HighLightCategory never turns on the crafting
            // toggle.
            _driveSelection.value = false;
            _gunSelection.value = false;
            _hangarSelection.value = false;
            _craftingSelection.value = true;

            _cursor.SetX(_craftingSelection.transform.position.x);

            _craftingTalentState = Core.PlayerProfile.Talents.GetTalentCraftedState();

            if (_craftingTalentState.CraftComplete)
            {
                _completedPanel.SetActive(true);
                var iconName = GetTalentTextureName(_craftingTalentState.CraftingTalent);
                if (iconName != CompletedIconName)
                {
                    CompletedIconName = iconName;
                    LoadTexture(iconName);
                    _completedIcon.SetTexture(CompletedIconName);
                }

                _completedLabel.text = GetTalentBonusText(_craftingTalentState.CraftingTalent);
            }
            else
            {
                // The remaining time feeds the boost price for this level. For example, an end
                // time 600 seconds after the profile's current time gives 600 seconds left.
                var left = _craftingTalentState.CraftEndTime - Core.PlayerProfile.CurrentTime;

                var level = _craftingTalentState.CraftingTalent.Level;
                var boostCostPlayer = ConstantData.GetBoostCostForTalentCraft(left, level);
                _boostCraftPrice.text = boostCostPlayer.ToString();

                _progressPanel.SetActive(true);
                var iconName = GetTalentTextureName(_craftingTalentState.CraftingTalent);
                if (iconName != CraftingIconName)
                {
                    CraftingIconName = iconName;
                    LoadTexture(CraftingIconName);
                    _craftingIcon.SetTexture(CraftingIconName);
                }
                // Fills the countdown label and progress bar at once instead of waiting for the
                // next Update tick.
                CheckCraftingState();

                _craftingLabelStat.text = GetTalentBonusText(_craftingTalentState.CraftingTalent);
            }
        }

        private string GetTalentBonusText(PlayerTalent talent)
        {
            return GetTalentBonusText(talent.Bonus, talent.Value);
        }

        /// <summary>
        /// The key is built from the bonus enum name, as talent_bonus_X for bonus X, and the value
        /// is formatted into that text.
        /// </summary>
        private string GetTalentBonusText(PlayerTalentBonus bonus, float value)
        {
            return TextManager.ParseAndFormat(string.Format("talent_bonus_{0}", bonus), value);
        }

        /// <summary>
        /// Locks slot index i of every type when i is at or past the unlocked count. For example,
        /// with 2 unlocked, indices 0 and 1 are open and index 2 is locked.
        /// </summary>
        private void LockUnlockSlots()
        {
            var unlockedCount = Core.PlayerProfile.Talents.GetUnlockedSlotCount();
            foreach (TalentType type in Enum.GetValues(typeof(TalentType)))
            {
                var slots = _talentSlotItems.Where(view => view.Type == type).ToArray();
                for (int i = 0; i < 3; i++)
                {
                    slots[i].IsLocked = i >= unlockedCount;
                    slots[i].UnlockLevel = GetSlotUnlockLevel(i);
                }
            }
        }

        /// <summary>
        /// Finds the level-up bonus that sets the unlocked slot count to slotNum + 1 and returns
        /// its level. It returns 0 when no such bonus exists.
        /// </summary>
        private int GetSlotUnlockLevel(int slotNum)
        {
            var dataBonus = ConstantData.LevelUpBonuses.FirstOrDefault(bonus => bonus.Bonus == GameBonus.SetUnlockedTalentSlotsCount && bonus.Amount == slotNum + 1);
            return dataBonus == null ? 0 : dataBonus.Level;
        }

        /// <summary>
        /// Puts each type's active talents into that type's slots in profile order. The count is
        /// capped at both the unlocked count and the number of slot views; any extra talents only
        /// log a warning.
        /// </summary>
        private void FillActiveTalents()
        {
            foreach (TalentType type in Enum.GetValues(typeof(TalentType)))
            {
                // A local copy, so the Where lambda captures this iteration's type.
                var lType = type;
                var talents = Core.PlayerProfile.Talents.GetActiveTalents(lType);
                var slots = _talentSlotItems.Where(view => view.Type == lType).ToArray();

                var unlockedCount = Core.PlayerProfile.Talents.GetUnlockedSlotCount();
                if (talents.Count > unlockedCount)
                {
                    Log.Warning(LogChannels.GUI, "Active talents of type {0} more than unlocked. Current: {1}; Unlocked: {2} ",
                        lType,
                        talents.Count,
                        unlockedCount);
                }

                // For example, 3 active talents with 2 unlocked slots fill only slots 0 and 1.
                for (int i = 0; i < Mathf.Min(unlockedCount, talents.Count); i++)
                {
                    if (i >= slots.Length)
                    {
                        Log.Warning(LogChannels.GUI, "Need more talent slots");
                        break;
                    }
                    slots[i].Init(this, talents[i]);
                }
            }
        }

        /// <summary>
        /// Greys a button by giving every active child atlased sprite the library's grayscale
        /// shader. EnableButton reverses this with the Unlit/Transparent Colored shader.
        /// </summary>
        private void DisableButton(GameObject button)
        {
            var atlasedSprites = button.GetComponentsInChildren<UIAtlasedSprite>(false);
            foreach (var sprite in atlasedSprites)
            {
                sprite.shader = Library.Instance.grayscaleShader;
            }
        }

        private void EnableButton(GameObject button)
        {
            var atlasedSprites = button.GetComponentsInChildren<UIAtlasedSprite>(false);
            var shader = Shader.Find("Unlit/Transparent Colored");
            foreach (var sprite in atlasedSprites)
            {
                sprite.shader = shader;
            }
        }

        /// <summary>
        /// Changing category drops the grid selection and rebuilds the tiles, so any lit tile is
        /// lost.
        /// </summary>
        private void SetCategoty(TalentType category)
        {
            _selectedCategory = category;
            HighLightCategory();

            _selectedItem = null;
            _telentItemDescription.gameObject.SetActive(true);
            _buyItem.SetActive(false);

            FillTalents(_selectedCategory);
        }

        /// <summary>
        /// Destroys the old tiles and creates one per level, 0 to 3, all of the given type.
        /// Reposition lays them out once all of them are added.
        /// </summary>
        private void FillTalents(TalentType type)
        {
            _talentsGrid.transform.RemoveAllChildren();
            _talentItems.Clear();

            for (int i = 0; i < MAX_TALENT_LEVEL; ++i)
            {
                var go = NGUITools.AddChild(_talentsGrid.gameObject, _talentPrefab.gameObject);
                var view = go.GetComponent<TalentItemView>();
                view.Init(this, type, i);
                view.gameObject.SetActive(true);

                _talentItems.Add(view);
            }

            _talentsGrid.Reposition();
        }

        private void HighLightCategory()
        {
            // All four toggles are cleared first, so only the matching one stays on. No case here
            // lights the crafting toggle.
            _driveSelection.value = false;
            _gunSelection.value = false;
            _hangarSelection.value = false;
            _craftingSelection.value = false;

            switch (_selectedCategory)
            {
                case TalentType.Drive:
                    _driveSelection.value = true;
                    _cursor.SetX(_driveSelection.transform.position.x);
                    break;
                case TalentType.Gun:
                    _gunSelection.value = true;
                    _cursor.SetX(_gunSelection.transform.position.x);
                    break;
                case TalentType.Hangar:
                    _hangarSelection.value = true;
                    _cursor.SetX(_hangarSelection.transform.position.x);
                    break;
            }
        }

        /// <summary>
        /// A tile calls this after lighting itself. The other tiles get HideSelection(false), which
        /// turns off their glow without clearing _selectedItem. The buy area then shows the picked
        /// level; for example, level 2 uses the name key suffix 3 and the L2 icon.
        /// </summary>
        public void OnSelectTalentItem(TalentItemView item)
        {
            foreach (var talent in _talentItems)
            {
                if (!item.Equals(talent))
                {
                    talent.HideSelection(false);
                }
            }

            _selectedItem = item;
            _telentItemDescription.gameObject.SetActive(false);
            _buyItem.SetActive(true);

            SetCurrency(item.Talent.Level);
            _talentName.text = TextManager.ParseAndFormat(string.Format("talent_{0}_name{1}", GetTextPrefix(), item.Talent.Level + 1));
        }

        /// <summary>
        /// Only a tile's own deselect clears the selection. The false case comes from
        /// OnSelectTalentItem while another tile takes over.
        /// </summary>
        public void OnDeselectTalentItem(TalentItemView item, bool byItself)
        {
            if (byItself)
            {
                _selectedItem = null;
                _telentItemDescription.gameObject.SetActive(true);
                _buyItem.SetActive(false);
                SetCurrency(0);
            }
        }

        /// <summary>
        /// The slot preview and top header refresh only when the selected slot holds a talent. The
        /// bottom title and description always follow _selectedCategory, even when the slot belongs
        /// to another type.
        /// </summary>
        private void UpdateTexts()
        {
            if (_selectedSlot != null && _selectedSlot.Talent != null)
            {
                // The preview uses the boosted figure from GetTalentValue, not the raw Value.
                _previewLabel.text = GetTalentBonusText(_selectedSlot.Talent.Bonus, GetTalentValue(_selectedSlot.Talent));
                _topHeader.text = TextManager.ParseAndFormat(string.Format("talent_{0}_name{1}", GetTextPrefix(_selectedSlot.Talent.Type), _selectedSlot.Talent.Level + 1));
            }

            var textPrefix = GetTextPrefix();
            _bottomHeader.text = TextManager.ParseAndFormat(string.Format("talents_{0}_title", textPrefix));
            _talentDescription.text = TextManager.ParseAndFormat(string.Format("talents_{0}_description", textPrefix));
        }        

        private string GetTextPrefix()
        {
            return GetTextPrefix(_selectedCategory);
        }

        /// <summary>
        /// Maps a talent type to the prefix used in text keys. Types that are not listed give an
        /// empty prefix.
        /// </summary>
        private string GetTextPrefix(TalentType type)
        {
            var textPrefix = string.Empty;
            switch (type)
            {
                case TalentType.Gun:
                    textPrefix = "cannon";
                    break;
                case TalentType.Hangar:
                    textPrefix = "deck";
                    break;
                case TalentType.Drive:
                    textPrefix = "balloon";
                    break;
                default:
                    break;
            }
            return textPrefix;
        }

        /// <summary>
        /// A slot calls this before it lights its glow. Every other slot gets HideSelection with
        /// byItself false. The preview panel then shows this slot's icon, loading it only when the
        /// name changed.
        /// </summary>
        public void OnSelectTalentSlotItem(TalentSlotItemView item)
        {
            foreach (var talentSlot in _talentSlotItems)
            {
                if (!item.Equals(talentSlot))
                {
                    talentSlot.HideSelection();
                }
            }

            _selectedSlot = item;
            _slotPreviewPanel.SetActive(true);
            var iconName = GetTalentTextureName(item.Talent);
            if (iconName != SlotPreviewIconName)
            {
                SlotPreviewIconName = iconName;
                LoadTexture(iconName);
                _slotPreviewIcon.SetTexture(SlotPreviewIconName);
            }

            // The boost button is offered only for a talent that is not yet boosted.
            _boostButton.SetActive(!item.Talent.Boost);
            UpdateTexts();
        }
        
        public string GetTalentTextureName(PlayerTalent talent)
        {
            // Builds the cache key from the lowercased type and the level; for example, Gun at
            // level 1 gives talent_gun_1. Tiles, slots and the three panel icons all use it.
            return string.Format("talent_{0}_{1}", talent.Type.ToString().ToLower(), talent.Level);
        }

        /// <summary>
        /// Only the slot's own deselect closes the preview. Calls from OnSelectTalentSlotItem or
        /// DeselectItemSlot pass false and keep _selectedSlot.
        /// </summary>
        public void OnDeselectTalentSlotItem(TalentSlotItemView item, bool byItself)
        {
            if (byItself)
            {
                _selectedSlot = null;
                _slotPreviewPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Fetches the crafting state again. While the crafting tab is open, it picks one of three
        /// views: the category panel when the craft is gone, the completed panel when it is
        /// finished, or the countdown otherwise. With the tab closed, it only greys or restores the
        /// crafting button.
        /// </summary>
        private void CheckCraftingState()
        {
            _craftingTalentState = Core.PlayerProfile.Talents.GetTalentCraftedState();
            if (_craftingPanelOpen)
            {
                if (_craftingTalentState == null)
                {
                    _progressPanel.SetActive(false);
                    _completedPanel.SetActive(false);
                    ShowSelectedPanel();
                }
                else if (_craftingTalentState.CraftComplete)
                {
                    _progressPanel.SetActive(false);
                    _completedPanel.SetActive(true);
                    var iconName = GetTalentTextureName(_craftingTalentState.CraftingTalent);
                    if (iconName != CompletedIconName)
                    {
                        CompletedIconName = iconName;
                        LoadTexture(iconName);
                        _completedIcon.SetTexture(CompletedIconName);
                    }
                    EnableButton(_craftingButton);

                    _completedLabel.text = GetTalentBonusText(_craftingTalentState.CraftingTalent);
                }
                else 
                {
                    var left = _craftingTalentState.CraftEndTime - Core.PlayerProfile.CurrentTime;
                    _craftingLabel.text = FormatSeconds((int) left.TotalSeconds);

                    // Progress is the elapsed share of the total crafting time. For example, 300
                    // of 1200 seconds left gives 1 - 0.25 = 0.75.
                    _craftingProgress.value = 1f - (float)(left.TotalSeconds / ConstantData.GetCraftingTime((int)_craftingTalentState.CraftingTalent.Level).TotalSeconds);
                }
            }
            else
            {
                if (_craftingTalentState == null)
                {
                    DisableButton(_craftingButton);
                }
                else
                {
                    EnableButton(_craftingButton);
                }
            }
        }

        /// <summary>
        /// Uses the coarsest unit that applies. For example, 90061 seconds gives days_and_hours
        /// with 1 and 1, 3725 gives 1:02 as hours and minutes, 125 gives 2:05 as minutes and
        /// seconds, and 45 gives 0:45.
        /// </summary>
        private string FormatSeconds(int totalSeconds)
        {
            int minutes = totalSeconds / 60;
            int hours = minutes / 60;
            int days = hours / 24;

            int secondsRemaining = totalSeconds - minutes * 60;
            int minutesRemaining = minutes - hours * 60;
            int hoursRemaining = hours - days * 24;

            if (days > 0)
            {
                return TextManager.ParseAndFormat("days_and_hours", days, hoursRemaining);
            }

            if (hoursRemaining > 0)
            {
                return string.Format("{0}:{1:00}", hoursRemaining, minutesRemaining);
            }

            if (minutesRemaining > 0)
            {
                return string.Format("{0}:{1:00}", minutesRemaining, secondsRemaining);
            }


            return string.Format("0:{0:00}", secondsRemaining);
        }

        /// <summary>
        /// Accumulates unscaled time, so the polling keeps running even when the time scale is
        /// zero.
        /// </summary>
        float _elapsedTime = 0;
        const float CHECK_INTERVAL = 0.5f;
        void Update()
        {
            Core.TextureCache.Touch(CompletedIconName);
            Core.TextureCache.Touch(CraftingIconName);
            Core.TextureCache.Touch(SlotPreviewIconName);

            _elapsedTime += Time.unscaledDeltaTime;
            if (_elapsedTime > CHECK_INTERVAL)
            {
                // Resetting to zero rather than subtracting the interval means each poll waits a
                // full half second after the frame that fired.
                _elapsedTime = 0;
                CheckCraftingState();
            }
            
        }

        /// <summary>
        /// Refreshes the crafting state, crystal counts and slot preview value without rebuilding
        /// the grid or the slots.
        /// </summary>
        public void UpdateValues()
        {
            CheckCraftingState();

            UpdateCrystalAmount();

            if (_selectedSlot != null && _selectedSlot.Talent != null)
            {
                _previewLabel.text = GetTalentBonusText(_selectedSlot.Talent.Bonus, GetTalentValue(_selectedSlot.Talent));
            }
        }

        /// <summary>
        /// A boosted talent shows one and a half times its value; for example, 10 becomes 15. A
        /// null talent gives 0.
        /// </summary>
        private int GetTalentValue(PlayerTalent talent)
        {
            if (talent == null)
            {
                return 0;
            }
            return talent.Boost ? talent.Value * 3 / 2 : (int)talent.Value;
        }
    }

    public partial class TalentsWindow
    {
        /// <summary>
        /// True while the crafting tab is showing. ShowCraftingPanel sets it, ShowSelectedPanel
        /// clears it, and it decides whether CheckCraftingState may switch panels.
        /// </summary>
        bool _craftingPanelOpen = false;

        /// <summary>
        /// Handles a tab click, keyed by the clicked object's name. The name craft opens the
        /// crafting panel only when a craft exists.
        /// </summary>
        public void ActivateCategory(GameObject go)
        {
			if (go == null)
			{
				return;
            }
			
			if (go.name.ToLower() == "craft")
			{
				if (_craftingTalentState != null)
				{
					ShowCraftingPanel();
					return;
				}
				else
				{
					return;
				}
			}
			
			
			// Any other name must match a TalentType name exactly, because Enum.Parse throws
			// otherwise.
			var talentType = (TalentType)Enum.Parse(typeof(TalentType), go.name);

			// Clicking the current category again is ignored, unless the crafting tab is showing.
			if ((talentType == _selectedCategory) && (!_craftingPanelOpen))
			{
				return;
			}

			_selectedCategory = talentType;
			ShowSelectedPanel();
			UpdateTexts();
        }

        public void OnClose()
        {
            Disable();
        }

        /// <summary>
        /// Pays to finish the current craft. A false result from BoostCraft is shown as lacking
        /// premium currency and leaves the panel as it was. On success, the boost button hides and
        /// CheckCraftingState moves to the completed view if the profile now reports one.
        /// </summary>
        public void OnBoostCraft()
        {
            if (_craftingTalentState == null)
            {
                Log.Error(LogChannels.GUI, "Cannot boost craft. Crafting talent is null.");
                return;
            }

            if (!Core.PlayerProfile.Talents.BoostCraft())
            {
                Ui.Get<ModalController>().Alert(
                    TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("warning_notenough_premium"));
                return;
            }

            _boostCraftBotton.SetActive(false);
            CheckCraftingState();
            UpdateCrystalAmount();
        }

        /// <summary>
        /// Boosts the selected slot's talent. A false result is shown as too few prime crystals.
        /// </summary>
        public void OnBoostTalent()
        {
            if (_selectedSlot == null || _selectedSlot.Talent == null)
            {
                Log.Error(LogChannels.GUI, "Cannot boost talent. Talent is null.");
                return;
            }

            if (!Core.PlayerProfile.Talents.BoostTalent(_selectedSlot.Talent))
            {
                Ui.Get<ModalController>().Alert(
                    TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("warning_notenough_prime_crystals"));
                return;
            }

            // Refreshing the texts makes the preview show the boosted value.
            UpdateTexts();
            UpdateCrystalAmount();
            _boostButton.SetActive(false);
        }

        /// <summary>
        /// Starts crafting the selected tile's talent. Only the Drive category can craft; the
        /// others get a placeholder alert.
        /// </summary>
        public void OnBuy()
        {
            if (_selectedItem == null || _selectedItem.Talent == null)
            {
                Log.Error(LogChannels.GUI, "Cannot craft talet. Talent isn't selected");
                return;
            }

            if (_selectedCategory != TalentType.Drive)
            {
                Ui.Get<ModalController>().Alert(
                    TextManager.ParseAndFormat("warning_title"),
                    "coming soon...");
                return;
            }

            _craftingTalentState = Core.PlayerProfile.Talents.GetTalentCraftedState();
            // When a craft already exists, no new one starts. A finished craft sends the player to
            // the crafting panel once the alert is closed. An unfinished one offers to boost it at
            // its current price.
            if (_craftingTalentState != null)
            {
                if (_craftingTalentState.CraftComplete)
                {
                    Ui.Get<ModalController>().Alert(
                        TextManager.ParseAndFormat("warning_title"),
                        TextManager.ParseAndFormat("talents_craft_message"),
                        ShowCraftingPanel);
                }
                else
                {
                    var left = _craftingTalentState.CraftEndTime - Core.PlayerProfile.CurrentTime;
                    var level = _craftingTalentState.CraftingTalent.Level;
                    var boostCostPlayer = ConstantData.GetBoostCostForTalentCraft(left, level);
                    Ui.Get<ModalController>().Confirm(
                        TextManager.ParseAndFormat("warning_title"),
                        TextManager.ParseAndFormat("talents_craft_and_boost_message", boostCostPlayer),
                        () =>
                        {
                            // ShowCraftingPanel then shows whatever state the profile reports
                            // after this boost call.
                            Core.PlayerProfile.Talents.BoostCraft();
                            ShowCraftingPanel();
                            UpdateCrystalAmount();
                        });
                }
                return;
            }

            // A false result from StartCraft is shown as too few prime crystals.
            if (Core.PlayerProfile.Talents.StartCraft(_selectedItem.Talent.Type, _selectedItem.Talent.Level))
            {
                _selectItemPanel.SetActive(false);
                ShowCraftingPanel();
                EnableButton(_craftingButton);
                UpdateCrystalAmount();
            }
            else
            {
                Ui.Get<ModalController>().Alert(
                    TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("warning_notenough_prime_crystals"));
            }
        }

        /// <summary>
        /// After the player confirms, destroys the selected slot's talent, empties the slot and
        /// hides the preview.
        /// </summary>
        public void OnBreakFromSlot()
        {
            if (_selectedSlot == null || _selectedSlot.Talent == null)
            {
                Log.Error(LogChannels.GUI, "Cannot destroy talet. Talent is null");
                return;
            }

            Ui.Get<ModalController>().Confirm(
                TextManager.ParseAndFormat("warning_title"),
                TextManager.ParseAndFormat("warning_destroy_talent"),
                () =>
                {
                    // The lambda reads _selectedSlot when the player confirms, not when the dialog
                    // opened.
                    Core.PlayerProfile.Talents.DestroyTalent(_selectedSlot.Talent, true);
                    // Clear turns the glow off and sets the talent to null, so the
                    // DeselectItemSlot call that follows returns at once.
                    _selectedSlot.Clear();
                    _slotPreviewPanel.SetActive(false);
                    DeselectItemSlot();
                    UpdateCrystalAmount();
                });

        }

        /// <summary>
        /// Destroys the finished craft instead of inserting it, then returns to the category panel.
        /// It passes false where slot destruction passes true.
        /// </summary>
        public void OnBreakCompleted()
        {
            if (_craftingTalentState == null)
            {
                Log.Error(LogChannels.GUI, "Cannot destroy crafting talet. Crafting talent is null.");
                return;
            }

            Ui.Get<ModalController>().Confirm(
                TextManager.ParseAndFormat("warning_title"),
                TextManager.ParseAndFormat("warning_destroy_talent"),
                () =>
                {
                    Core.PlayerProfile.Talents.DestroyTalent(_craftingTalentState.CraftingTalent, false);
                    _completedPanel.SetActive(false);
                    _craftingTalentState = null;
                    ShowSelectedPanel();
                    UpdateCrystalAmount();
                });
        }

        /// <summary>
        /// Moves the finished craft into a slot. First the profile's CanInsertTalent must agree,
        /// and an unlocked, empty slot of the talent's type must exist in the view.
        /// </summary>
        public void OnInsert()
        {
            if (_craftingTalentState == null)
            {
                Log.Error(LogChannels.GUI, "Cannot insert talet. Crafting talent is null.");
                return;
            }

            if (!Core.PlayerProfile.Talents.CanInsertTalent(_craftingTalentState.CraftingTalent))
            {
                Ui.Get<ModalController>().Alert(
                    TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("warning_cannot_insert_talent_1"));
                return;
            }

            // Takes the first slot in list order that is unlocked, empty and of the crafted type.
            var slot = _talentSlotItems.FirstOrDefault(view => !view.IsLocked && view.Talent == null && view.Type == _craftingTalentState.CraftingTalent.Type);
            if (slot == null)
            {
                Ui.Get<ModalController>().Alert(
                    TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("warning_cannot_insert_talent"));
                return;
            }

            // The slot is filled and the local crafting state is dropped only after InsertTalent
            // succeeds.
            if (Core.PlayerProfile.Talents.InsertTalent())
            {
                slot.Init(this, _craftingTalentState.CraftingTalent);
                _craftingTalentState = null;
                ShowSelectedPanel();
                _completedPanel.SetActive(false);
                // The crafting tab goes grey because no craft remains.
                DisableButton(_craftingButton);
            }
        }

        public void OnDeselectTalent()
        {
            if (_selectedItem == null)
            {
                return;
            }

            // Acts as if the lit tile were pressed again, which clears the buy area and resets the
            // currency icon.
            _selectedItem.HideSelection(true);
        }
        /// <summary>
        /// The context is not used. Showing maps to Enable, and hiding, whatever the overlap flag,
        /// maps to Disable.
        /// </summary>
        public override void Show(TalentsWindowContex context)
        {
            Enable();
        }

        public override void Hide(bool overlap)
        {
            Disable();
        }
    }
}
