/*
 * Represents one deck slot on the collection screen. It holds the in and out card views placed in
 * it, switches its background art by slot state, and shows a tooltip while pressed. Pressing an
 * open slot shows the empty-slot text. Pressing a locked slot shows the player level at which that
 * slot index unlocks, found by stepping through the levels that grant the deck-size bonus.
 */
using PWD.UserInterface;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class CollectionEquipedSlot : MonoBehaviour
    {
        [SerializeField]
        private GameObject _creep;
        [SerializeField]
        private GameObject _tower;
        [SerializeField]
        private GameObject _magic;
        [SerializeField]
        private GameObject _towerLocked;
        [SerializeField]
        private GameObject _magicLocked;

        /// <summary>
        /// CollectionDeck assigns these when it creates the views: SlotIn shows the equipped card
        /// and SlotOut is used for the removal animation.
        /// </summary>
        [HideInInspector]
        public CollectionCardView SlotIn;
        [HideInInspector]
        public CollectionCardView SlotOut;

        /// <summary>
        /// This index is compared against the deck size to work out how many bonus levels away the
        /// slot is.
        /// </summary>
        [SerializeField]
        private int _slotId;

        public enum State
        {
            Tower,
            Magic,
            TowerLocked,
            MagicLocked,
            Creep
        }

        [SerializeField]
        private Collider2D _collider;

        public Collider2D Collider
        {
            get
            {
                return _collider;
            }
        }

        private State _slotState;

        public State SlotState
        {
            get
            {
                return _slotState;
            }
            set
            {
                // All art objects are hidden first so that at most one, matching the state, stays
                // active; unassigned objects are skipped.
                _slotState = value;
                if (_tower != null) _tower.SetActive(false);
                if (_magic != null) _magic.SetActive(false);
                if (_towerLocked != null) _towerLocked.SetActive(false);
                if (_magicLocked != null) _magicLocked.SetActive(false);
                if (_creep != null) _creep.SetActive(false);
                switch (_slotState)
                {
                    case State.Magic:
                        if (_magic != null) _magic.SetActive(true);
                        break;
                    case State.Tower:
                        if (_tower != null) _tower.SetActive(true);
                        break;
                    case State.MagicLocked:
                        if (_magicLocked != null) _magicLocked.SetActive(true);
                        break;
                    case State.TowerLocked:
                        if (_towerLocked != null) _towerLocked.SetActive(true);
                        break;
                    case State.Creep:
                        if (_creep != null) _creep.SetActive(true);
                        break;
                }
            }
        }

        public bool IsLocked
        {
            get
            {
                return _slotState == State.TowerLocked || _slotState == State.MagicLocked;
            }
        }

        /// <summary>
        /// NGUI calls this with down set to true on press and false on release; a release always
        /// hides the tooltip.
        /// </summary>
        void OnPress(bool down)
        {
            var tooltip = Ui.Get<ModalController>().Tooltip;
            if (down)
            {
                // Any unlocked state, including Creep, gets the empty-slot tooltip.
                if (_slotState != State.MagicLocked && _slotState != State.TowerLocked)
                {
                    tooltip.Show(transform, TextManager.ParseAndFormat("collection_empty_slot_tooltip"));
                }
                else
                {
                    tooltip.Show(transform, TextManager.ParseAndFormat("collection_locked_slot_tooltip", GetUnlockLevel()));
                }
            }
            else
            {
                tooltip.Hide();
            }
        }

        int GetUnlockLevel()
        {
            var bonus = _slotState == State.MagicLocked ? GameBonus.IncreaseMagicDeck : GameBonus.IncreaseTowerDeck;
            var collection = Core.PlayerProfile.Collection;
            var cardcount = _slotState == State.MagicLocked ? collection.MagicDeckSize : collection.TowerDeckSize;
            var level = Core.PlayerProfile.Level;
            // Slots within the current deck size need no unlock and report 0.
            if (_slotId < cardcount) return 0;
            // Makes one bonus lookup per extra slot, each starting from the previous result. For
            // example, deck size 5 and slot 7 chain two lookups from the player's level. A lookup
            // that returns 0 ends the chain, and 0 is returned.
            for (; _slotId > cardcount; cardcount ++)
            {
                level = ConstantData.GetLevelForNextGameBonus(level, bonus);
                if (level == 0) break;
            }
            return level;
        }

    }
}
