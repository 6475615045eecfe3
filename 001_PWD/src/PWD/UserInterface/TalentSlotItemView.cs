/*
 * Shows one talent the player has active in a category. The window fills a slot through Init and
 * empties it through Clear. IsLocked drives the lock overlay and a press tooltip that names
 * UnlockLevel. Selection goes through ShowSelection and HideSelection, which report to
 * TalentsWindow and return at once while the slot holds no talent.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class TalentSlotItemView : MonoBehaviour
    {
        public PlayerTalent Talent { get; private set; }

        [SerializeField]
        private UIToggle _glow;
        [SerializeField]
        private BundledUITexture _icon;
        [SerializeField]
        public TalentType Type;
        [SerializeField]
        private GameObject _lock;
        [SerializeField]
        UILabel _tooltipText;

        private TalentsWindow _window;

        string _textureName = string.Empty;

        private bool _isLocked;
        public bool IsLocked
        {
            get { return _isLocked; }
            // The setter keeps the flag and the lock overlay in step. The window sets it from the
            // profile's unlocked slot count.
            set
            {
                _isLocked = value;
                _lock.SetActive(value);
            }
        }
        public int UnlockLevel { get; set; }

        public void Init(TalentsWindow window, PlayerTalent talent)
        {
            _window = window;
            Talent = talent;

            _textureName = _window.GetTalentTextureName(talent);

            Core.TextureCache.Load(_textureName);
            
            _icon.SetTexture(_textureName);
        }

        private void OnPress(bool isDown)
        {
            // The tooltip shows only while a locked slot is held down and hides on release.
            _tooltipText.gameObject.SetActive(isDown && IsLocked);
            if (isDown && IsLocked)
            {
                _tooltipText.text = TextManager.ParseAndFormat("talent_unlock_tooltip", UnlockLevel);
                var bounds = NGUIMath.CalculateAbsoluteWidgetBounds(this.transform);
                // Taking max.x minus half the width gives the horizontal centre, so the tooltip
                // sits at the top centre of the slot's widget bounds.
                _tooltipText.transform.position = new Vector3(bounds.max.x - bounds.size.x / 2, bounds.max.y);

            }
        }

        public void ShowSelection()
        {
            if (Talent == null)
            {
                return;
            }
            _icon.gameObject.SetActive(true);
            // Pressing an already lit slot acts as a deselect with byItself true, so the window
            // closes the preview panel.
            if (_glow.value)
            {
                HideSelection(true);
            }
            else
            {
                // The window is told before the glow turns on. It turns off every other slot and
                // opens the preview for this one.
                _window.OnSelectTalentSlotItem(this);
                _glow.value = true;
            }
        }

        public void Lock()
        {

        }

        protected void Update()
        {
            Core.TextureCache.Touch(_textureName);
        }

        public void HideSelection(bool byItself = false)
        {
            if (Talent == null)
            {
                return;
            }
            _window.OnDeselectTalentSlotItem(this, byItself);
            _glow.value = false;
        }

        public void Clear()
        {
            _glow.value = false;
            // A null Talent makes ShowSelection and HideSelection no-ops and lets OnInsert pick
            // this slot as empty.
            Talent = null;
            _textureName = string.Empty;
            _icon.SetTexture(null);
        }
    }
}
