/*
 * Represents one selectable talent tile in the talents grid. Init builds a fresh PlayerTalent for
 * the given type and level and loads its icon through the shared texture cache. ShowSelection
 * toggles the glow and reports the selection or deselection back to the owning TalentsWindow,
 * which turns off the other tiles.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class TalentItemView : MonoBehaviour
    {
        public TalentEntitySettings Settings { get; private set; }
        public PlayerTalent Talent { get; private set; }

        [SerializeField]
        private UIToggle _glow;
        [SerializeField]
        private BundledUITexture _icon;

        private TalentsWindow _window;

        string _texture = string.Empty;

        public void Init(TalentsWindow window, TalentType type, int level)
        {
            _window = window;
            Talent = new PlayerTalent
            {
                Boost = false,
                Level = level,
                Type = type
            };
            Settings = new TalentEntitySettings();

            _glow.value = false;
            // The name comes from the window. For example, Drive at level 2 gives talent_drive_2.
            // It is loaded only when the cache does not already hold it.
            _texture = _window.GetTalentTextureName(Talent);
            if (Core.TextureCache.Get(_texture) == null)
            {
                Core.TextureCache.Load(_texture);
            }
            _icon.SetTexture(_texture);
        }

        protected void Update()
        {
            Core.TextureCache.Touch(_texture);
        }

        public void ShowSelection()
        {
            // A second press on a lit tile deselects it with byItself true, so the window clears
            // its selection and restores the description.
            if (!_glow.value)
            {
                _glow.value = true;
                _window.OnSelectTalentItem(this);
            }
            else
            {
                HideSelection(true);
            }
        }

        public void HideSelection(bool byItself)
        {
            _glow.value = false;
            _window.OnDeselectTalentItem(this, byItself);
        }
    }
}
