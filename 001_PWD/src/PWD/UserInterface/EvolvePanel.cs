/*
 * Drives a panel for evolving one card to the next rarity. Show loads the card's evolve recipe,
 * builds one essence view per recipe entry, and sets the evolve button, price, job counter,
 * fuse-level notice and stat previews. EvolveUp checks the fuse level and essences and may ask for
 * confirmation. ConfirmEvolveUp then charges the price through a purchase check and, on success,
 * evolves the card, commits the profile and refreshes the panel through OnEvolve. _cardInstance
 * and _recipe are set by Show and replaced after each evolve, so Show must run before the other
 * instance methods; the static helpers need no panel.
 */
using System;
using System.Linq;
using PWD.Utils;
using UnityEngine;
using UnityEngine.Serialization;
using BELVANEX;
using BELVANEX.UserInterface;

namespace PWD.UserInterface {
    public class EvolvePanel : MonoBehaviour {
        [Header("Labels"), Space(5)]
        [SerializeField] UILabel _price;
        [SerializeField] UILabel _jobsCounter;
        [SerializeField] UILabel _tooltipEssenceName;
        [SerializeField] UILabel _reqareLabel;

        [Space(15), Header("GObjects"), Space(5)]
        [SerializeField] GameObject _evolveBtnAnimation;
        [SerializeField] GameObject _rhombus;

        [Space(15), Header("Other"), Space(5)]
        [SerializeField] EssenceItemView _essencePrefab;
        [SerializeField] UIGrid _essenceGrid;
        [SerializeField] UIButtonController _btnEvolve;
        [SerializeField] InfocardTooltip _tooltip;
        /// <summary>
        /// Keeps values saved under the old field name "_stats", so scenes and prefabs that already
        /// assign these stats still load them.
        /// </summary>
        [FormerlySerializedAs("_stats")]
        [SerializeField] InfocardStat[] _predefinedStats;
        [SerializeField] UIButtonAnimator _evolveBtn;
        /// <summary>
        /// Row for the stat boosted by the card's rarity modifier; its Stat is reassigned on every
        /// Show and after nothing else.
        /// </summary>
        [SerializeField] InfocardStat _customStat;

        [Space(15)]
        [SerializeField] UIGrid _statGrid;

        /// <summary>
        /// Replaced by the instance returned from Collection.Evolve, so later refreshes see the
        /// evolved card.
        /// </summary>
        ICardInstance _cardInstance;
        /// <summary>
        /// Recipe for the card's current state; it may be null, which leaves the essence grid
        /// empty.
        /// </summary>
        EvolveRecipe[] _recipe;
        Action<ICardInstance> _onEvolv;

        /// <summary>
        /// Window contexts are created lazily on the first Show and reused by later Shows and the
        /// open-window buttons.
        /// </summary>
        EssencesInventoryContext _essencesInventoryContext;
        TaskWindowContext _taskWindowContext;
        /// <summary>
        /// When true, EvolveUp goes straight to ConfirmEvolveUp; the purchase check still runs
        /// there.
        /// </summary>
        bool _skipConfirmation;

        /// <summary>
        /// The panel starts hidden and only Show activates it.
        /// </summary>
        void Awake() => gameObject.SetActive(false);

        public InfocardTooltip Tooltip => _tooltip;

        public void SetConfirmationSkipping(bool skip) {
            _skipConfirmation = skip;
        }

        public void Show(ICardInstance cardInstance, Action<ICardInstance> onEvolv) {
            _onEvolv = onEvolv;

            gameObject.SetActive(true);
            gameObject.SetActive(true);
            _cardInstance = cardInstance;
            _recipe = SettingsStorage.GetEvolveRecipeForCard(_cardInstance);
            FillEssences();

            UpdateButtonState();

            if (_taskWindowContext == null) {
                _taskWindowContext = new TaskWindowContext(TasksWindow.Category.Jobs);
            }

            // Counts jobs that reached their maximum progress but were not claimed yet.
            var cnt = Core.PlayerProfile.TaskManager.GetActiveJobs().Values.Count(j => !j.Claimed && j.Progress >= j.Settings.MaxProgress);
            if (cnt > 0) {
                _jobsCounter.gameObject.SetActive(true);
                _jobsCounter.text = cnt.ToString();
            } else {
                _jobsCounter.gameObject.SetActive(false);
            }

            if (_essencesInventoryContext == null) {
                _essencesInventoryContext = new EssencesInventoryContext();
            }

            var model = Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().Model;
            // The required-fuse-level notice is visible only while the collection model says the
            // minimum fuse level is not reached; its text carries that minimum level.
            _reqareLabel.gameObject.SetActive(!model[InfocardBoolData.MinEvolveFuseLevelReached]);
            _reqareLabel.text = TextManager.ParseAndFormat("need_fuse_level", model[InfocardCountData.MinEvolveFuseLevel]);

            foreach (var stat in _predefinedStats) {
                // Crew cards hide the rune-count row; every other stat row stays visible.
                stat.gameObject.SetActive(!(_cardInstance.Kind == CardInstanceKind.Crew && stat.Stat == CardStat.RuneCount));
                stat.SetCardInstance(_cardInstance, null);
                stat.SetMode(NewInfocard.ViewMode.Evolve);
            }
            // The custom stat is set before the grid repositions so the layout includes its row.
            UpdateAdditionalStat();
            _statGrid.Reposition();

            Core.PlayerProfile.ContextOfferManager.InEvolveTab(cardInstance);
        }

        public void Hide() {
            // Returns early when already hidden, so the upgrade mark is only restored on a real
            // hide.
            if (!gameObject.activeSelf) {
                return;
            }

            gameObject.SetActive(false);
            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().SetUpgradeMarkVisibility(true);
        }

        void UpdateAdditionalStat() {
            _customStat.Stat = GetEvolveRarityStat();
            _customStat.SetCardInstance(_cardInstance, null);
            _customStat.SetMode(NewInfocard.ViewMode.Evolve);
        }

        /// <summary>
        /// Takes the first RarityModifierSettings among the card's entity modifiers and maps its
        /// type to the stat it boosts. For example, a DamagePercentBonus rarity modifier previews
        /// CardStat.Damage. With no rarity modifier, or an unmapped type, the result is
        /// CardStat.None.
        /// </summary>
        CardStat GetEvolveRarityStat() {
            var settings = SettingsStorage.GetEntitySettings(_cardInstance.CardType.Id);
            var modifierSetting = settings.Modifiers.FirstOrDefault(modifierSettings => modifierSettings is RarityModifierSettings);
            if (modifierSetting == null) {
                return CardStat.None;
            }

            switch (modifierSetting.ModType) {
                case ModifierTypes.DamagePercentBonus:
                    return CardStat.Damage;
                case ModifierTypes.FireRatePercentBonus:
                    return CardStat.FireRate;
                case ModifierTypes.RangePercentBonus:
                    return CardStat.Range;
                case ModifierTypes.MaxHPPercentBonus:
                    return CardStat.MaxHP;
                case ModifierTypes.MoveSpeedPercentBonus:
                    return CardStat.MoveSpeed;
                case ModifierTypes.DurationPercentBonus:
                    return CardStat.EffectDuration;
                case ModifierTypes.LiveTimeBonusPercent:
                    return CardStat.MagicDuration;
                case ModifierTypes.ToHitChanceBonus:
                    return CardStat.Chance;
                case ModifierTypes.UseCooldownDecreasePercent:
                    return CardStat.Cooldown;
                case ModifierTypes.UsePrice:
                    return CardStat.Price;
                case ModifierTypes.Effectiveness:
                    return CardStat.EffectPower;
                default:
                    return CardStat.None;
            }
        }

        void UpdateButtonState() {
            // The button turns active only when essences suffice and the collection allows the
            // evolve; currency is left to the purchase check at confirm time.
            if (InfocardHelpers.EssencesAvailableForEvolve(_cardInstance, Core.PlayerProfile.Resources) &&
                Core.PlayerProfile.Collection.CanEvolveCard(_cardInstance)) {
                _evolveBtn.Active = true;
                _evolveBtnAnimation.SetActive(true);
                _rhombus.SetActive(false);
            } else {
                _evolveBtn.Active = false;
                _evolveBtnAnimation.SetActive(false);
                _rhombus.SetActive(true);
            }

            // Set in both branches; GetEvolvePrice gives 0 at Mythic and above.
            _price.text = GetEvolvePrice(_cardInstance).ToString();
        }

        void OnEssenceClick() {
            Ui.Get<WindowController>().NewInfocard.Disable();
            Ui.ShowWindow(_essencesInventoryContext);
        }

        /// <summary>
        /// Compares the card's fuse level with the minimum ConstantData gives for its current
        /// rarity index.
        /// </summary>
        bool FuseSatisfiesCondition() {
            var cardFuseLvl = _cardInstance.Upgrades.FuseLevel;
            var minFuseLvlReq = ConstantData.GetMinFuseLevelForEvolve((int)_cardInstance.Upgrades.Rarity);
            return minFuseLvlReq <= cardFuseLvl;
        }

        void ConfirmEvolveUp() {
            var price = GetEvolvePrice(_cardInstance);
            // Runs after the purchase succeeds, so it checks CanEvolveCard again against the state
            // at that moment. Only then does it evolve, store the returned instance, commit the
            // profile and refresh.
            Action succ = () => {
                if (Core.PlayerProfile.Collection.CanEvolveCard(_cardInstance)) {
                    _cardInstance = Core.PlayerProfile.Collection.Evolve(_cardInstance);
                    Core.Client.RequestProfileCommit();
                    OnEvolve();
                }
            };
            // The price is cast to int for the currency check; statistics are tagged with the
            // Evolve action and the card.
            ResourcesModalWindows.CheckPrimeAndBuy((int)price, succ, null, new StatisticData(null, null, CurrencyAction.Evolve.ToString(), null, null, null, null, _cardInstance)); ;
        }

        void CancelEvolveUp() {
        }

        void OnEvolve() {
            var rarityStat = GetEvolveRarityStat();
            // Asks for the bonus at the rarity index one below the card's new rarity.
            var evolveBonus = InfocardStatHelpers.GetStatEvolveBonus(rarityStat, _cardInstance, (int)_cardInstance.Upgrades.Rarity - 1); 
            // Only a non-zero bonus is written into the infocard's FuseStatsValues, keyed by the
            // previewed stat.
            if (evolveBonus.Value > 0 || evolveBonus.AddValue > 0) {
                Ui.Get<WindowController>().NewInfocard.FuseStatsValues[rarityStat] = evolveBonus;
            }

            _onEvolv?.Invoke(_cardInstance);
            // At Mythic or above the panel hides, but the recipe, essences and button below are
            // still refreshed.
            if (_cardInstance.Upgrades.Rarity >= CardRarity.Mythic) {
                Hide();
            }

            _recipe = SettingsStorage.GetEvolveRecipeForCard(_cardInstance);
            FillEssences();
            UpdateButtonState();
        }

        void FillEssences() {
            // Old essence views are removed before rebuilding so repeated calls don't stack
            // entries.
            _essenceGrid.transform.RemoveAllChildren();

            if (_recipe != null) {
                // Snapshot of the player's essence counts for every essence type at qualities 0 to
                // 2, keyed by type and quality.
                var playerEssenceCount = new System.Collections.Generic.Dictionary<Tuple<EssenceTypes, int>, int>();
                foreach (EssenceTypes essenceType in Enum.GetValues(typeof(EssenceTypes))) {
                    for (int q = 0; q <= 2; q++) {
                        var cnt = Core.PlayerProfile.Resources.GetEssenceCount(essenceType, q);
                        playerEssenceCount.Add(Tuple.Create(essenceType, q), cnt);
                    }
                }

                // The snapshot is a running balance, so recipe entries with the same type and
                // quality share the stock. For example, with 5 owned, an entry needing 3 shows 5
                // and a later entry needing 4 shows 2. Clamping at 0 keeps later entries from
                // showing negative counts.
                foreach (var evolveRecipe in _recipe) {
                    var key = Tuple.Create(evolveRecipe.Type, evolveRecipe.Quality);  
                    var obj = NGUITools.AddChild(_essenceGrid.gameObject, _essencePrefab.gameObject);
                    var essenceInfocard = obj.GetComponent<EssenceItemView>();
                    // The clone is activated explicitly, so it shows even if the template object
                    // is inactive.
                    essenceInfocard.gameObject.SetActive(true);
                    essenceInfocard.Init(evolveRecipe.Type, evolveRecipe.Quality, evolveRecipe.NeedCount, playerEssenceCount[key]);

                    playerEssenceCount[key] -= evolveRecipe.NeedCount;
                    if (playerEssenceCount[key] < 0) playerEssenceCount[key] = 0;
                }
            }

            _essenceGrid.Reposition();
        }

        public void EvolveUp() {
            // The fuse check comes first, so a card failing both checks shows the fuse warning,
            // not the essence warning.
            if (!FuseSatisfiesCondition()) {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), 
                                                TextManager.ParseAndFormat("warning_notenough_fuse"));
                return;
            }

            if (InfocardHelpers.EssencesAvailableForEvolve(_cardInstance, Core.PlayerProfile.Resources)) {
                if (_skipConfirmation) {
                    ConfirmEvolveUp();
                } else {
                    Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("confirm_title"),
                        TextManager.ParseAndFormat("confirm_evolve_message"),
                        ConfirmEvolveUp, CancelEvolveUp);
                }
            } else {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"),
                                                TextManager.ParseAndFormat("warning_notenough_essences"));
            }
        }

        public void ShowEssenceTooltip(EssenceItemView essenceItemView) {
            _tooltipEssenceName.text = TextManager.LocalizeEssenceName(essenceItemView.Type, essenceItemView.Quality);

            // Picks the unclaimed active job that yields this essence type, choosing the lowest
            // settings quality when several match.
            var tmpEActive = Core.PlayerProfile.TaskManager.GetActiveJobs().Values
                .Where(j => j.EssenceType == essenceItemView.Type && !j.Claimed)
                .OrderBy(j => j.Settings.Quality)
                .FirstOrDefault();

            var descAvailable = string.Empty;

            if (tmpEActive != null) {
                descAvailable = descAvailable + "\n" + tmpEActive.Settings.GetLocalizedDescription() + "\n";
            }

            // An empty description means no matching job was found, so the "not available" text is
            // shown instead.
            var tooltipText = string.IsNullOrEmpty(descAvailable) ? TextManager.ParseAndFormat("job_not_available_all") : TextManager.ParseAndFormat("available_job") + descAvailable;

            _tooltip.Show(essenceItemView.transform, tooltipText);
        }

        public void HideTooltip() {
            _tooltip.Hide();
        }

        public void OpenEssencesInventory() {
            // The card's collection tab and the info view are hidden before the essence inventory
            // window opens.
            Ui.Get<WindowController>().CollectionWindow.GetTab(CollectionWindow.GetKindFromCard(_cardInstance)).gameObject.SetActive(false);
            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(false);
            Ui.ShowWindow(_essencesInventoryContext);
        }

        public void OpenJobs() {
            // Same hiding as OpenEssencesInventory, then opens the window on the Jobs category.
            Ui.Get<WindowController>().CollectionWindow.GetTab(CollectionWindow.GetKindFromCard(_cardInstance)).gameObject.SetActive(false);
            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(false);
            Ui.ShowWindow(_taskWindowContext);
        }

        /// <summary>
        /// Static check that needs no open panel. The card needs an evolve step and enough Prime
        /// for the price, and then both the essence check and the collection rule must pass.
        /// </summary>
        public static bool CanEvolveCard(ICardInstance card) {
            if (!InfocardHelpers.HasEvolve(card)) {
                return false;
            }
            if (GetEvolvePrice(card) > Core.PlayerProfile.Resources.Prime) {
                return false;
            }

            return InfocardHelpers.EssencesAvailableForEvolve(card, Core.PlayerProfile.Resources) &&
                   Core.PlayerProfile.Collection.CanEvolveCard(card);
        }

        public static int GetEvolvePrice(ICardInstance cardInstance) {
            // A missing card costs 0.
            if (cardInstance == null) {
                return 0;
            }

            // Mythic and above have no further evolve, so the price is 0.
            if (cardInstance.Upgrades.Rarity >= CardRarity.Mythic) {
                return 0;
            }

            return ConstantData.GetPriceForEvolve((int)cardInstance.Upgrades.Rarity);
        }
    }
}
