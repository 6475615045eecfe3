/*
 * Lays out and animates the deck slots of the collection window for the current tab kind. Awake
 * gives every regular slot two card views: SlotIn shows the equipped card, and SlotOut is a copy
 * that flies away when a card is removed. After ApplyKind and setting CardCollection, callers use
 * UpdateContent to choose which slots are open, locked or hidden and where the group sits.
 * SyncWithCollection then fills the views from the collection. AddToSlot and RemoveFromSlot
 * animate single slots with springs and release the UI input lock when the spring finishes.
 */
using System;
using System.Collections.Generic;
using PWD;
using PWD.UserInterface;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD2
{
    public class CollectionDeck : MonoBehaviour
    {
        [SerializeField]
        private List<CollectionEquipedSlot> _slots;
        [SerializeField]
        private CollectionEquipedSlot _bossSlot;
        [SerializeField]
        private UIBasicSprite _bg;
        [SerializeField]
        public UILabel _header;
        [SerializeField]
        private CollectionCardView _cardPrefab;

        private CollectionWindow.TabKind _kind;
        public Action<CollectionDeck> AutoFight;

        public CollectionWindow.TabKind Kind { get { return _kind; } }
        public List<CollectionEquipedSlot> Slots { get { return _slots; } }
        public CollectionEquipedSlot BossSlot { get { return _bossSlot; } }

        /// <summary>
        /// Must be set before SyncWithCollection runs, and before UpdateContent or GetSlotsCount
        /// for any kind other than creep.
        /// </summary>
        public ICardCollection CardCollection { get; set; }

        public void Awake()
        {
            // The views must exist before SyncWithCollection, InfoShown or AddCallBacks touch
            // SlotIn and SlotOut.
            CreateCards();
        }

        bool _infoShown;
        public bool InfoShown
        {
            get
            {
                return _infoShown;
            }
            set
            {
                // An unchanged value returns early, and the boss slot's views are not updated
                // here.
                if (_infoShown == value) return;
                for (int i = 0; i < _slots.Count; i++)
                {
                    _slots[i].SlotIn.InfoShown = value;
                    _slots[i].SlotOut.InfoShown = value;
                }
                _infoShown = value;
            }
        }

        public void SwitchColliders(bool flag)
        {
            foreach (var slot in _slots)
            {
                slot.Collider.enabled = flag;
            }
            // The boss slot is included here, unlike in the InfoShown and callback loops.
            _bossSlot.Collider.enabled = flag;
        }

        public void ApplyKind(CollectionWindow.TabKind kind)
        {
            _kind = kind;
        }

        public void UpdateHeaderText(int active = 0, int max = 0)
        {
            _header.text = string.Format("{0}/{1}", active, max);
        }

        public void UpdateContent()
        {
            var slotCount = 0;
            var addMoreSlot = false;
            GetSlotsCount(out slotCount, out addMoreSlot);

            var cardKind = CollectionWindow.TabTypeToCardType(_kind);
            // Caps on deck size are 8 towers and 4 magic; other kinds allow no locked slots.
            var maxSlots = cardKind == CardInstanceKind.Tower ? 8 : cardKind == CardInstanceKind.Magic ? 4 : 0;

            // The creep tab hides the regular slots and leaves the boss slot's active state as it
            // was.
            if(cardKind == CardInstanceKind.Creep)
            {
                for (var i = 0; i < _slots.Count; i ++)
                {
                    _slots[i].gameObject.SetActive(false);
                }
            } else
            {
                _bossSlot.gameObject.SetActive(false);
                // For example, a tower deck of size 6 with ten slots gives slots 0 to 5 as Tower,
                // 6 and 7 as TowerLocked, and 8 and 9 hidden; at size 8 no slot is shown locked.
                for (var i = 0; i < _slots.Count; i ++)
                {
                    if (i < slotCount)
                    {
                        _slots[i].gameObject.SetActive(true);
                        _slots[i].SlotState = cardKind == CardInstanceKind.Magic ? CollectionEquipedSlot.State.Magic : CollectionEquipedSlot.State.Tower;
                    }  else if(i >= slotCount && addMoreSlot && i < maxSlots)
                    {
                        _slots[i].gameObject.SetActive(true);
                        _slots[i].SlotState = cardKind == CardInstanceKind.Magic ? CollectionEquipedSlot.State.MagicLocked : CollectionEquipedSlot.State.TowerLocked;
                    }
                    else
                    {
                        _slots[i].gameObject.SetActive(false);
                    }
                }
            }
            // The group's vertical position depends on the row count: y 151 for 3 rows, -146 for 2
            // and -443 for 1.
            var rows = GetRows();
            if(rows == 3)
            {
                transform.localPosition = new Vector3(0, 151, 0);
            } if(rows == 2)
            {
                transform.localPosition = new Vector3(0, -146, 0);
            } else if(rows == 1)
            {
                transform.localPosition = new Vector3(0, -443, 0);
            }
        }

        private void CreateCards()
        {
            foreach (var slot in _slots)
            {
                // Instantiates the prefab as a child of the slot, once for SlotIn and once for
                // SlotOut.
                GameObject go =  NGUITools.AddChild(slot.gameObject, _cardPrefab.gameObject);
                CollectionCardView view = go.GetComponent<CollectionCardView>();
                slot.SlotIn = view;

                go = NGUITools.AddChild(slot.gameObject, _cardPrefab.gameObject);
                view = go.GetComponent<CollectionCardView>();
                slot.SlotOut = view;
            }
        }
        public void SyncWithCollection()
        {
            var cardKind = CollectionWindow.TabTypeToCardType(_kind);
            var collection = CardCollection;
            for (var i = 0; i < _slots.Count; i ++)
            {
                var card = collection.GetCardInDeckSlot(cardKind, i);
                // Both views get the same card so that a later RemoveFromSlot starts from current
                // data; an empty slot passes null and its SlotIn is then hidden.
                _slots[i].SlotIn.SetCard(card);
                _slots[i].SlotOut.SetCard(card);
                _slots[i].SlotIn.ShowUsages(true);
                _slots[i].SlotIn.MustCheckRuneMarks(true);
                _slots[i].SlotOut.ShowUsages(true);
                _slots[i].SlotOut.MustCheckRuneMarks(true);
                _slots[i].SlotIn.gameObject.SetActive(card != null);
                _slots[i].SlotOut.gameObject.SetActive(false);
                _slots[i].SlotIn.InfoShown = InfoShown;
                _slots[i].SlotOut.InfoShown = InfoShown;
            }
        }

        public int GetRows()
        {
            var cardKind = CollectionWindow.TabTypeToCardType(_kind);
            // Tower gets 2 rows and Crew 3; every other kind, including Magic and Creep, gets 1.
            return cardKind == CardInstanceKind.Tower ? 2 : cardKind == CardInstanceKind.Crew ? 3 : 1;
        }

        public void GetSlotsCount(out int count, out bool addUnlockSlot)
        {
            var cardKind = CollectionWindow.TabTypeToCardType(_kind);
            if (cardKind == CardInstanceKind.Creep)
            {
                // The creep tab always has a single slot and nothing to unlock.
                count = 1;
                addUnlockSlot = false;
                return;
            }
            var collection = CardCollection;
            count = cardKind == CardInstanceKind.Tower ? collection.TowerDeckSize : cardKind == CardInstanceKind.Magic ? collection.MagicDeckSize : 0;
            // An unlock slot is offered whenever the deck is below its cap of 8 towers or 4 magic.
            addUnlockSlot = (cardKind == CardInstanceKind.Tower ? collection.TowerDeckSize != 8 : cardKind == CardInstanceKind.Magic ? collection.MagicDeckSize != 4 : false);
        }

        public void RemoveFromSlot(int slotId, Vector3 outPosition, bool fade)
        {
            var slot = _slots[slotId];
            // SlotOut takes the card before SlotIn is hidden, so the copy flies off while the slot
            // looks empty.
            slot.SlotOut.SetCard(slot.SlotIn.CardInstance);
            slot.SlotIn.gameObject.SetActive(false);
            slot.SlotOut.gameObject.SetActive(true);
            slot.SlotOut.transform.localPosition = Vector3.zero;
            // The spring has strength 15, works in world space and ignores time scale, so it still
            // runs when the game is paused.
            SpringPosition spring = SpringPosition.Begin(slot.SlotOut.gameObject, outPosition, 15);
            spring.worldSpace = true;
            spring.ignoreTimeScale = true;
            slot.SlotOut.transform.localScale = Vector3.one;
            // Leftover tweens from an earlier removal are reset and destroyed so the new fade
            // starts from full opacity and no old scale tween interferes.
            var tween = slot.SlotOut.GetComponent<TweenAlpha>();
            if(tween != null)
            {
                tween.value = 1.0f;
                DestroyImmediate(tween);
            }
            var scale = slot.SlotOut.GetComponent<TweenScale>();
            if(scale != null)
            {
                DestroyImmediate(scale);
            }
            // Fades the copy to transparent over 0.3 s while the spring moves it.
            TweenAlpha.Begin(slot.SlotOut.gameObject, 0.3f, 0.0f);
            
            // Hides the copy and releases the UI input lock once the spring settles.
            spring.onFinished = () =>
            {
                slot.SlotOut.gameObject.SetActive(false);
                Ui.UnLockInput();
            };
        }

        public void AddToSlot(ICardInstance cardInst, int slotId, Vector3 outPosition)
        {
            // Input stays locked until the spring lands the card in the slot.
            Ui.LockInput();
            var slot = _slots[slotId];
            slot.SlotIn.SetCard(cardInst);
            slot.SlotIn.gameObject.SetActive(true);
            // The card starts at outPosition in world space and springs to the slot's world
            // position.
            slot.SlotIn.transform.position = outPosition;
            SpringPosition spring = SpringPosition.Begin(slot.SlotIn.gameObject, slot.transform.position, 15);
            spring.worldSpace = true;
            spring.ignoreTimeScale = true;
            spring.onFinished = () =>
            {
                Ui.UnLockInput();
            };
        }

        public void RedrawRaws()
        {
            // Each active widget is detached from its panel and marked as changed, so NGUI redraws
            // the group.
            var widgets = gameObject.GetComponentsInChildrenRecursivly<UIWidget>();
            for (int i = 0, imax = widgets.Count; i < imax; ++i)
            {
                if (NGUITools.GetActive(widgets[i]))
                {
                    widgets[i].RemoveFromPanel();
                    widgets[i].MarkAsChanged();
                }
            }
        }

        public void AddCallBacks(Action<CollectionCardView, bool> toolTipCallback, Action<CollectionCardView> clickCallback)
        {
            // Only SlotIn views get the callbacks; SlotOut views are not given them here.
            foreach(var slot in _slots)
            {
                slot.SlotIn.OnCardTooltip = toolTipCallback;
                slot.SlotIn.OnCardClick = clickCallback;
            }
        }

        public CollectionCardView GetCardViewById(string id)
        {
            // Returns the first SlotIn whose card type id matches. It skips empty slots, does not
            // search the boss slot, and returns null when nothing matches.
            foreach(var slot in Slots)
            {
                if(slot.SlotIn.CardInstance == null) continue;
                if (slot.SlotIn.CardInstance.CardType.Id == id) return slot.SlotIn;
            }
            return null;
        }
    }
}
