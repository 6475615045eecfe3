using PWD;
using PWD.UserInterface;
namespace BELVANEX.UserInterface
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PWD.Utils;
    using UnityEngine;

    public class RunesPanel : MonoBehaviour
    {
        private NewInfocard NewInfocard
        {
            get { return Ui.Get<WindowController>().NewInfocard; }
        }

        public bool NeedUpdateCollection { get; set; }
        public bool NeedUpdateSockets { get; set; }
        public bool SingleRune { get; private set; }
        public bool RuneSelected
        {
            get { return _selectedRuneView.gameObject.activeSelf; }    
        }

        private Action _onSelectRune;
        private Action _onInsertRune;

        [SerializeField]
        private UIGrid _grid;
        [SerializeField]
        private RuneItemViewSelectable _runePrefab;
        private List<RuneItemViewSelectable> _runesInInventory = new List<RuneItemViewSelectable>();
        [SerializeField]
        private SelectedRuneView _selectedRuneView;
        [SerializeField] 
        private UILabel _title;

        [SerializeField] 
        private GameObject _emptyLabel;

        [SerializeField] 
        private GameObject _selectRuneLabel;

        [SerializeField]
        private UIPanel _panel;
        [SerializeField] 
        private UILabel _sortMethodTitle;

        protected void Awake()
        {
            _sorter = new RunesCollectionSort(this);
            _sortPanel.Init(_sorter);
            ApplySorterValue();
        }
        private RunesCollectionSort _sorter;

        [SerializeField]
        private RunesSortPanel _sortPanel;
        
        private void ApplySorterValue()
        {
            var modeName = _sorter.GetActiveSortModeName();
            _sortMethodTitle.text = TextManager.ParseAndFormat("collection_sort_by", TextManager.ParseAndFormat(modeName));
            UpdateSorter(_sorter.GetActiveSortModeDelegate());
        }


        public void Show(Action onInserRune, Action onSelectRune)
        {
            _onInsertRune = onInserRune;
            _onSelectRune = onSelectRune;
            gameObject.SetActive(true);
            UpdateSockets();
            FillActiveRunes();
            FillAllRunes();
            Core.PlayerProfile.Collection.UpdateMaxRuneCardCount();
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            _title.text = string.Format(" ({0}/{1})", Core.PlayerProfile.Collection.RuneCardCount,
                Core.PlayerProfile.Collection.MaxRuneCardCount);
        }

        private ICardInstance _lastSelectedRune;
        
        private void FillAllRunes()
        {
            _grid.transform.RemoveAllChildren();
            _runesInInventory.Clear();

            _sorter.ClearCache();

            foreach (var runeInstance in Core.PlayerProfile.Collection.AllCards().Where(RuneFilter))
            {
                var runeType = runeInstance.CardType as RuneCardType;

                var runeGo = NGUITools.AddChild(_grid.gameObject, _runePrefab.gameObject);
                var runeItem = runeGo.GetComponent<RuneItemViewSelectable>();
                runeItem.Init(runeInstance);
                runeItem.gameObject.SetActive(true);
                runeItem.SetLockEnabled(!HasFreeSlotForRune(runeType.Slot, false) || !IsRuneForThisCategory(runeType.Category));
                runeItem.SetOnClick(OnRuneSelected);
                runeItem.Deselect();

                _sorter.AddToCache(runeGo.transform, runeItem);

                _runesInInventory.Add(runeItem);
            }
            _runesInInventory.Sort((selectable, viewSelectable) => _sorter.GetActiveSortModeDelegate().Invoke(selectable.transform, viewSelectable.transform));


            _emptyLabel.SetActive(_runesInInventory.Count == 0);
            _selectRuneLabel.SetActive(_runesInInventory.Count != 0);

            _grid.Reposition();
        }

        public IEnumerable<ICardInstance> GetRunesActiveRunes(ICardInstance[] sockets)
        {
            bool itIsAllFromCard;
            bool itIsOneFromCard;
            bool itIsOneFromInventory;

            return GetRunesActiveRunes(out itIsAllFromCard, out itIsOneFromCard, out itIsOneFromInventory, sockets);
            
        }

        public IEnumerable<ICardInstance> GetRunesActiveRunes(out bool itIsAllFromCard, out bool itIsOneFromCard, out bool itIsOneFromInventory, ICardInstance[] runesInCard = null)
        {
            itIsAllFromCard = false;
            itIsOneFromCard = false;
            itIsOneFromInventory = false;

            if (!Ui.Get<WindowController>().CollectionWindow.Inited ||
                Ui.Get<WindowController>().CollectionWindow.Context == null)
            {
                return new List<ICardInstance>();
            }

            // Если один из камней выбран - показываем статы только для него
            if (_selectedRuneView.SocketItemView != null)
            {
                itIsOneFromCard = true;
                return new[] { _selectedRuneView.SocketItemView.CardInstance };
            }

            // Если один из камней выбран - показываем статы только для него
            if (_selectedRuneView.RuneView != null)
            {
                itIsOneFromInventory = true;
                return new[] { _selectedRuneView.RuneView.RuneItem.CardInstance };
            }

            itIsAllFromCard = true;

            if (NeedUpdateSockets)
            {
                UpdateSockets();
                FillActiveRunes();
            }

            var sockets = Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().Sockets;

            var cards = runesInCard ?? sockets.Select(view => view.CardInstance).Where(instance => instance != null);

            // Возвращаем руны из КАРТЫ
            return cards;
        }

        private bool RuneFilter(ICardInstance instance)
        {
            if (instance.Kind != CardInstanceKind.Rune) return false;

            return true;
        }

        public UseCategories GetCategory()
        {
            
            if (NewInfocard == null || NewInfocard.CardInstance == null)
                return UseCategories.None;

            switch (NewInfocard.CardInstance.Kind)
            {
                case CardInstanceKind.Magic:
                    return UseCategories.ForMagic;

                case CardInstanceKind.Tower:
                    return UseCategories.ForTower;

                case CardInstanceKind.Creep:
                    return UseCategories.ForBoss;

                default:
                    return UseCategories.None;
            }
        }

        private void UpdateSockets()
        {
            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().UpdateSockets();
        }

        private void FillActiveRunes()
        {
            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().FillActiveRunes();
            NeedUpdateSockets = false;
        }

        public bool IsRuneForThisCategory(UseCategories category)
        {
            var runeForCategory = GetCategory();

            return ((category & runeForCategory) == runeForCategory);
        }

        public bool HasFreeSlotForRune(RuneSlots slot, bool canInsert)
        {
            return Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().HasFreeSlotForRune(slot, canInsert);
        }

        public void OnRuneSelected(RuneItemViewSelectable runeView)
        {
            if (Ui.Get<WindowController>().NewInfocard.InSwipe)
                return;

            if (runeView == null)
                return;

            if (_selectedRuneView.RuneView == runeView)
            {
                _selectedRuneView.RuneView.Deselect();
                DeselectActiveRune();
                _selectedRuneView.Clear();
                SingleRune = false;
            }
            else
            {
                if (_selectedRuneView.RuneView != null)
                    _selectedRuneView.RuneView.Deselect();

                _selectedRuneView.Clear();
                
                ShowSelectedRuneView();
                _selectedRuneView.Show(runeView, this);
                _emptyLabel.SetActive(false);
                runeView.Select();
                SingleRune = true;
            }

            SendSelectStatistic(runeView.RuneItem.CardInstance);
            
            NeedUpdateCollection = true;
            OnSelectRune();
        }
        
        public void OnRuneSelected(SocketItemView socketView)
        {
            if (socketView == null)
                return;

            SendSelectStatistic(socketView.CardInstance);

            // Чтобы не селектился одновременно руна из камней и руна из инвентаря
            if (_selectedRuneView.RuneView != null)
                _selectedRuneView.RuneView.Deselect();

            if (_selectedRuneView.SocketItemView == socketView)
            {
                DeselectActiveRune();
                _selectedRuneView.Clear();
                SingleRune = false;
            }
            else
            {
                _selectedRuneView.Clear();
                
                ShowSelectedRuneView();
                _selectedRuneView.Show(socketView, this);
                _emptyLabel.SetActive(false);
                SingleRune = true;
            }

            NeedUpdateCollection = true;
            OnSelectRune();
        }

        public void BringToFront()
        {
            _panel.depth = 84;
        }
        
        public void RestoreDepth()
        {
            _panel.depth = 29;
        }

        private void ShowSelectedRuneView()
        {
            _selectedRuneView.gameObject.SetActive(true);
            _selectRuneLabel.SetActive(false);
        }

        private void HideSelectedRuneView()
        {
            _selectedRuneView.gameObject.SetActive(false);

            if(_runesInInventory.Count != 0)
                _selectRuneLabel.SetActive(true);
            
        }

        private void SendSelectStatistic(ICardInstance rune)
        {
        }

        public void DeselectActiveRune()
        {
            if (_selectedRuneView.RuneView != null)
                _selectedRuneView.RuneView.Deselect();

            HideSelectedRuneView();
            _emptyLabel.SetActive(_runesInInventory.Count == 0);
            _selectRuneLabel.SetActive(_runesInInventory.Count != 0);

            NeedUpdateCollection = true;
            SingleRune = false;
            OnSelectRune();
        }

        private void UpdateRunesLock()
        {
            foreach (var item in _runesInInventory)
            { 
                if (item.RuneItem == null || item.RuneItem.CardInstance == null)
                    continue;

                var runeType = item.RuneItem.CardInstance.CardType as RuneCardType;

                item.SetLockEnabled(!HasFreeSlotForRune(runeType.Slot, false) || !IsRuneForThisCategory(runeType.Category));
            }
        }

        public void Hide()
        {
            HideSelectedRuneView();
            gameObject.SetActive(false);
        }

        void OnDisable()
        {
            NeedUpdateCollection = true;
            NeedUpdateSockets = true;

            RuneItemView.DragStarted = false;
        }
        
        public bool CheckRuneCategory(UseCategories category)
        {
            if (!IsRuneForThisCategory(category))
            {
                var categoryString = string.Empty;
                switch (category)
                {
                    case UseCategories.ForTower:
                        categoryString = "rune_panel_tower";
                        break;

                    case UseCategories.ForMagic:
                        categoryString = "rune_panel_magic";
                        break;

                    case UseCategories.ForBoss:
                        categoryString = "rune_panel_boss";
                        break;
                }

                Ui.Get<ModalController>().Alert(
                    TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("rune_panel_wrong_category_alert", categoryString));
                return false;
            }

            return true;
        }

        public void InsertRune()
        {
            if (Ui.Get<WindowController>().NewInfocard.InSwipe)
                return;

            if (_selectedRuneView == null || _selectedRuneView.RuneView == null)
                return;

            if (!CheckRuneCategory(_selectedRuneView.RuneView.RuneItem.RuneCardType.Category))
                return;
            
            if (!HasFreeSlotForRune(_selectedRuneView.RuneView.RuneItem.RuneCardType.Slot, false))
            {
                Ui.Get<ModalController>().Alert(
                         TextManager.ParseAndFormat("warning_title"),
                         TextManager.ParseAndFormat("rune_panel_slot_is_locked_alert"));
                return;
            }

            if (!InfocardHelpers.IsRuneAvailable(_selectedRuneView.RuneView.RuneItem.RuneCardType, (int)_selectedRuneView.RuneView.RuneItem.CardInstance.Upgrades.Rarity, Ui.Get<WindowController>().NewInfocard.CardInstance))
            {
                Ui.Get<ModalController>().Alert(
                        TextManager.ParseAndFormat("warning_title"),
                        TextManager.ParseAndFormat("rune_panel_rune_dont_affects"));
                return;
            }

            if (!HasFreeSlotForRune(_selectedRuneView.RuneView.RuneItem.RuneCardType.Slot, true))
            {
                var runeInstance = _selectedRuneView.RuneView.RuneItem.CardInstance;

                var sockets = Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().Sockets;
                var freeSocket = sockets.FirstOrDefault(view => view.Available && view.CandidateForRune(_selectedRuneView.RuneView.RuneItem.RuneCardType.Slot));

                ShowRuneWarning(runeInstance, freeSocket);
                return;
            }

            DoInsertRune(_selectedRuneView.RuneView.RuneItem.CardInstance);
        }

        public void ShowRuneWarning(ICardInstance card, SocketItemView socket)
        {
            if (socket == null)
                return;

            var alert = new AlertDialog();
            alert.SetTitle("warning_title");
            alert.SetMessage("rune_panel_no_free_slots");
            alert.SetNegativeButton("btn_cancel", () =>
            {
                DeselectActiveRune();
                FillAllRunes();
            });
            alert.SetCurrencyButton("runespanel_eject_button", () =>
            {
                OnConfirmRemoving(socket, NewInfocard.CardInstance, socket.CardInstance.CardType.Id, () =>
                {
                    DoInsertRune(card);
                    FillAllRunes();
                });
            }, ResourceTypes.Prime, ConstantData.GetPriceForRemoveRune(socket.CardInstance.Upgrades.Rarity));
            alert.SetPositiveButton("runespanel_insert_button", () =>
            {
                Core.PlayerProfile.Collection.RemoveRuneFromCard(NewInfocard.CardInstance, (int)socket.Slot, true);
                UpdateSockets();
                DoInsertRune(card);
                FillActiveRunes();
                FillAllRunes();
            });
            Ui.Get<ModalController>().ShowCustom(alert);
        }

        private void DoInsertRune(ICardInstance runeCard)
        {
            var sockets = Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().Sockets;
            foreach (var socket in sockets)
            {
                if (socket.Available && !socket.HasRune && socket.CandidateForRune(((RuneCardType) runeCard.CardType).Slot))
                {
                    var cardInstance = Ui.Get<WindowController>().NewInfocard.CardInstance;
                    if (Core.PlayerProfile.Collection.InsertRuneInCard(cardInstance, (int)socket.Slot, runeCard))
                    {
                        var rune = runeCard;
                        socket.SetRune(new ActiveRune { CardTypeId = rune.CardType.Id, Rarity = rune.Upgrades.Rarity });

                        if (_selectedRuneView.RuneView != null)
                        {
                            RemoveFromInventory(_selectedRuneView.RuneView);
                            DestroyImmediate(_selectedRuneView.RuneView.gameObject);
                        }

                        PostRuneInsert();
                        return;
                    }
                }
            }
        }
        
        private void OnSelectRune()
        {
            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().FillRunesStats();

            if (_onSelectRune != null)
                _onSelectRune();
        }

        private void OnInsertRune()
        {
            if (Ui.Get<WindowController>().NewInfocard.InSwipe)
                return;

            if (_onInsertRune != null)
                _onInsertRune();

            foreach (var runeItem in _runesInInventory)
            {
                var runeType = runeItem.RuneItem.RuneCardType;
                runeItem.SetLockEnabled(!HasFreeSlotForRune(runeType.Slot, false) || !IsRuneForThisCategory(runeType.Category));
            }
            UpdateTitle();
        }

        public void SelectRune(ICardInstance rune)
        {
            foreach (var runeItem in _runesInInventory)
            {
                if (runeItem.RuneItem.CardInstance == rune)
                {
                    OnRuneSelected(runeItem);
                    break;
                }
            }
        }

        public void RemoveFromInventory(RuneItemViewSelectable rune)
        {
            _runesInInventory.Remove(rune);
            _runesInInventory.Sort((selectable, viewSelectable) => _sorter.GetActiveSortModeDelegate().Invoke(selectable.transform, viewSelectable.transform));
        }

        public void OnRemoveRune()
        {
            if (Ui.Get<WindowController>().NewInfocard.InSwipe)
                return;

            if (_selectedRuneView.SocketItemView == null)
                return;

            var runeId = _selectedRuneView.SocketItemView.CardInstance.CardType.Id;
            var cardInstance = NewInfocard.CardInstance;
            var rarity = _selectedRuneView.SocketItemView.CardInstance.Upgrades.Rarity;

            Ui.Get<ModalController>().Confirm(
                TextManager.ParseAndFormat(
                    "warning_title"),
                TextManager.ParseAndFormat("remove_rune_warning", ConstantData.GetPriceForRemoveRune(rarity)),
                () => { OnConfirmRemoving(_selectedRuneView.SocketItemView, cardInstance, runeId); },
                () => { OnCancelRemoving(cardInstance, runeId); });
        }

        private void OnConfirmRemoving(SocketItemView socket, ICardInstance cardInstance, string runeId, Action onSuccessfully = null)
        {
            var rarity = socket.CardInstance.Upgrades.Rarity;
            var price = ConstantData.GetPriceForRemoveRune(rarity);
            ResourcesModalWindows.CheckPrimeAndBuy(price, () =>
            {
                if (!Core.PlayerProfile.Collection.RemoveRuneFromCard(cardInstance, (int)socket.Slot, false))
                {
                    Ui.Get<ModalController>().Alert(
                        TextManager.ParseAndFormat("warning_title"),
                        TextManager.ParseAndFormat("not_enough_prime_for_rune"));
                    return;
                }

                FillAllRunes();

                socket.Clear();
                DeselectActiveRune();

                NeedUpdateCollection = true;

                OnInsertRune();

                if(onSuccessfully != null)
                    onSuccessfully();

            }, null, new StatisticData(null, null, CurrencyAction.RemoveRune.ToString(), null, null, null, null, cardInstance));
        }

        private void OnCancelRemoving(ICardInstance cardInstance, string runeId)
        {
            
        }

        public void OnMergeRunes()
        {
            if (Ui.Get<WindowController>().NewInfocard.InSwipe)
                return;

            if (_selectedRuneView.RuneView == null)
            {
                if (_selectedRuneView.SocketItemView == null)
                {
                    Log.Warning(LogChannels.Quavifen, "Rune for merge is null.");
                }
                else
                {
                    Ui.Get<ModalController>().Alert(
                    TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("warning_rune_merge_rune_in_card"));
                }

                return;
            }

            var runeInstance = _selectedRuneView.RuneView.RuneItem.CardInstance;
            var mergedRunesCount = ConstantData.GetRunesCountForMerge(runeInstance.Upgrades.Rarity);
            var enoughRunes = Core.PlayerProfile.Collection.HaveEnoughRunesForMerge(runeInstance);
            
            if (!enoughRunes)
            {
                Ui.Get<ModalController>().Alert(
                TextManager.ParseAndFormat("warning_title"),
                TextManager.ParseAndFormat("warning_rune_merge_missing_second_rune", mergedRunesCount));
                return;
            }

            Ui.Get<ModalController>().Confirm(
            TextManager.ParseAndFormat("warning_title"),
            TextManager.ParseAndFormat("warning_rune_merge_confirm", mergedRunesCount),
                () => { ResourcesModalWindows.CheckCurrencyAndBuy(ResourceTypes.Keys, mergedRunesCount, 
                     () =>
                     {
                         Core.PlayerProfile.Collection.MergeRunes(runeInstance);
                         FillAllRunes();
                         UpdateInventorySize();

                         var runeItem = _runesInInventory.FirstOrDefault(selectable => selectable.RuneItem.CardInstance == runeInstance);
                         OnRuneSelected(runeItem);
                         Ui.Get<WindowController>().NewInfocard.UpdateNewRunesCount();
                     }, null, new StatisticData(null, null, CurrencyAction.MergeRunes.ToString(), null, null, null, null, null));
                }, null);
            
        }

        public void OnSell()
        {
            if (Ui.Get<WindowController>().NewInfocard.InSwipe)
                return;

            var runeInstance = _selectedRuneView.RuneView.RuneItem.CardInstance;
            var price = ConstantData.GetPriceForSellRune(runeInstance.Upgrades.Rarity);

            Ui.Get<ModalController>().Confirm(
            TextManager.ParseAndFormat("warning_title"),
            TextManager.ParseAndFormat("selling_rune_warning", price),
                () =>
                {
                    RemoveFromInventory(_selectedRuneView.RuneView);
                    
                    Core.PlayerProfile.Collection.SellRune(runeInstance);
                    Core.Client.RequestProfileCommit(CommitOrigin.RuneSell);

                    DestroyImmediate(_selectedRuneView.RuneView.gameObject);
                    HideSelectedRuneView();

                    _emptyLabel.SetActive(_runesInInventory.Count == 0);
                    _selectRuneLabel.SetActive(_runesInInventory.Count != 0);

                    SingleRune = false;
                    OnSelectRune();

                    UpdateInventorySize();

                    _grid.Reposition();

                    UpdateTitle();
                }, () => { });
        }

        public void OnFinishSwipe()
        {
            if (_selectedRuneView.SocketItemView != null)
            {
                DeselectActiveRune();
            }
            else if (_selectedRuneView.RuneView != null)
            {
                _lastSelectedRune = _selectedRuneView.RuneView.RuneItem.CardInstance;
                DeselectActiveRune();
            }

            UpdateRunesLock();

            ApplySorterValue();
        }

        public void SelectLastRune()
        {
            if (_lastSelectedRune != null)
            {
                SelectRune(_lastSelectedRune);
            }
        }

        public void PostRuneInsert()
        {
            _selectedRuneView.Clear();
            DeselectActiveRune();
            UpdateInventorySize();
            _grid.Reposition();
            OnInsertRune();
            NeedUpdateCollection = true;
            OnSelectRune();
        }

        public void UpdateInventorySize()
        {
        }

        public void UpdateSorter(Comparison<Transform> customSort = null)
        {
            _grid.onCustomSort = customSort ?? ComparisonByName;
            _grid.Reposition();
        }

        private int ComparisonByName(Transform a, Transform b)
        {
            if (a == null || b == null)
                return 0;

            var compView1 = a.GetComponent<CollectionCardView>();
            var compView2 = b.GetComponent<CollectionCardView>();

            if (compView1 == null || compView2 == null)
                return 0;

            return string.CompareOrdinal(compView1.CardInstance.CardType.Id, compView2.CardInstance.CardType.Id);
        }

        public void OnExpandInventory()
        {
            ExpandInventoryAlert.Show(LootInventoryType.Runes, UpdateTitle);
        }

        public void OnToggleSortOrder()
        {
            _sortPanel.ShowForKind(ApplySorterValue);
        }
    }
}
