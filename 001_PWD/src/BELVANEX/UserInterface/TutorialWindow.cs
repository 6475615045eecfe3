/*
 * Shows the tutorial helpers for one screen, one helper at a time. Show pauses the running
 * session, fetches the first helper and the full list for the screen, and ShowHelper rebuilds the
 * title plus one label per description under the table. The highlighted description sets the image
 * and, where given, a time span after which Update moves the highlight to the next description.
 * NextHelper and PrevHelper cycle through the list with wraparound, and every helper shown is
 * recorded so OnClose can report each one as viewed. Holding a label pins it until release, and
 * releasing elsewhere restores the earlier highlight.
 */
using System;
using System.Collections.Generic;
using PWD.Utils;
using UnityEngine;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public class TutorialWindow : Window<TutorialWindowContext>
    {
        [SerializeField]
        private UILabel _title;
        [SerializeField]
        private BundledUITexture _image;
        [SerializeField]
        private UITable _table;
        [SerializeField]
        private UIAtlasedSprite _glow;
        [SerializeField]
        private GameObject _newRibbon;
        [SerializeField]
        private Color _activeColor;
        [SerializeField]
        private Color _notActiveColor;
        [SerializeField]
        private Color _notActiveColorDark;
        [SerializeField]
        private Color _notActiveColorLight;
        [SerializeField]
        private UILabel _labelPrefab;

        private string _activeImage;
        private List<UILabel> _texts = new List<UILabel>();
        /// <summary>
        /// -1 means nothing is highlighted yet; the HighlightNext call at the end of FillTexts
        /// raises it to 0.
        /// </summary>
        private int _activeIndex = -1;
        private float _timeElapsed = 0f;
        /// <summary>
        /// float.MaxValue in effect turns auto-advance off, because the elapsed time never reaches
        /// it.
        /// </summary>
        private float _currentTimeSpan = float.MaxValue;
        private bool _pressed;
        private GameObject _pressedGO;
        private string _prevTextName = string.Empty;
        private TutorialHelper _currentHelper;
        private TutorialHelper[] _allHelpers;
        /// <summary>
        /// A set, so a helper reached more than once while cycling is reported only once on close.
        /// </summary>
        private HashSet<TutorialHelper> _viewedHelpers = new HashSet<TutorialHelper>();
        /// <summary>
        /// True only when a session existed and was not already paused at open, so Hide lifts only
        /// the pause this window added.
        /// </summary>
        private bool _needUnpause = true;

        public override void Show(TutorialWindowContext context)
        {
            _viewedHelpers.Clear();
            Enable();

            // This must be read before SetPause(true) below, or the session would always look
            // paused here.
            _needUnpause = Core.SessionManager != null && !Core.SessionManager.IsPaused;
            SetPause(true);

            _currentHelper = Core.PlayerProfile.Tutorial.GetFirstTutorialHelperForScreen(context.Screen);
            _allHelpers = Core.PlayerProfile.Tutorial.GetTutorialHelpersForScreen(context.Screen, true);
            ShowHelper(_currentHelper);
        }

        private void Clear()
        {
            // This drops the previous helper's labels so FillTexts starts from an empty table, and
            // the resets return the highlight and timer to their starting values.
            _table.transform.RemoveAllChildren();
            _texts.Clear();
            _activeImage = string.Empty;
            _activeIndex = -1;
            _timeElapsed = 0f;
            _currentTimeSpan = float.MaxValue;
        }

        private void ShowHelper(TutorialHelper helper)
        {
            Clear();
            _viewedHelpers.Add(helper);
            _currentHelper = helper;
            _glow.gameObject.SetActive(false);

            // None and Completed get the dimmed title, Activated gets the active color, and New
            // also shows the glow.
            switch (_currentHelper.State)
            {
                case TutorialHelperStates.None:
                    _title.color = _notActiveColor;
                    break;
                case TutorialHelperStates.Completed:
                    _title.color = _notActiveColor;
                    break;
                case TutorialHelperStates.Activated:
                    _title.color = _activeColor;
                    break;
                case TutorialHelperStates.New:
                    _title.color = _activeColor;
                    _glow.gameObject.SetActive(true);
                    break;
            }

            _newRibbon.SetActive(helper.State == TutorialHelperStates.New);
            _title.text = TextManager.ParseAndFormat(_currentHelper.Settings.Title);
            
            // Because Clear reset the index to -1, the HighlightNext call inside FillTexts
            // highlights description 0.
            FillTexts();
        }

        private void FillTexts()
        {
            for (int i = 0; i < _currentHelper.Settings.Descriptions.Length; i++)
            {
                var t = _currentHelper.Settings.Descriptions[i];

                // The label prefab is cloned under the table, and the clone is named after its
                // index as text, the same form SwitchDescription parses back.
                var go = NGUITools.AddChild(_table.gameObject, _labelPrefab.gameObject);

                go.SetActive(true);
                var label = go.GetComponent<UILabel>();
                label.text = TextManager.ParseAndFormat(t);
                go.name = i.ToString();
                _texts.Add(label);
            }
            _table.Reposition();
            HighlightNext();
        }

        private void HighlightNext()
        {
            _activeIndex++;

            // The index wraps after the last description so auto-advance loops; with three
            // descriptions it runs 0, 1, 2, 0.
            if (_activeIndex >= _currentHelper.Settings.Descriptions.Length)
            {
                _activeIndex = 0;
            }

            HighlightDescription(_activeIndex);
        }

        private void HighlightDescription(int index)
        {
            for (var i = 0; i < _texts.Count; i++)
            {
                // New and Activated helpers use white for the highlighted label and gray for the
                // rest, while other states use the light and dark not-active colors.
                _texts[i].color = _currentHelper.State == TutorialHelperStates.New || _currentHelper.State == TutorialHelperStates.Activated
                    ? (i == index ? Color.white : Color.gray) 
                    : (i == index ? _notActiveColorLight : _notActiveColorDark);
            }

            // With no image at this index the active image is cleared and the method returns
            // before the TimeSpans lookup.
            if (_currentHelper.Settings.Images == null || index >= _currentHelper.Settings.Images.Length)
            {
                _activeImage = string.Empty;
                return;
            }
            
            _activeImage = _currentHelper.Settings.Images[index];
            // The image is loaded into the cache before being set on the texture, and Update
            // touches the same key every frame.
            Core.TextureCache.Load(_activeImage);
            _image.SetTexture(_activeImage);

            // When no span is given the description stays highlighted until the user picks another
            // one.
            if (_currentHelper.Settings.TimeSpans == null ||
                index >= _currentHelper.Settings.TimeSpans.Length)
            {
                _currentTimeSpan = float.MaxValue;
                return;
            }

            _currentTimeSpan = _currentHelper.Settings.TimeSpans[index];
        }

        private void SetPause(bool pause)
        {
            // This acts only when a session manager exists and is active or already paused.
            if (Core.SessionManager != null &&
                (Core.SessionManager.IsActive || Core.SessionManager.IsPaused))
            {
                Core.SessionManager.SetPause(pause);
            }
        }

        private void Update()
        {
            // This runs every frame, even while a label is held, with an empty key when no image
            // is shown.
            Core.TextureCache.Touch(_activeImage);

            if (_pressed)
                return;

            // Unscaled time keeps the count independent of Time.timeScale.
            _timeElapsed += Time.unscaledDeltaTime;
            if (_timeElapsed >= _currentTimeSpan)
            {
                _timeElapsed = 0f;
                HighlightNext();
            }
        }

        public override void Hide(bool overlap)
        {
            Disable();
            if (_needUnpause)
            {
                SetPause(false);
            }
        }

        public void OnClose()
        {
            // Helpers are marked viewed only here; Hide alone does not report them.
            foreach (var helper in _viewedHelpers)
            {
                Core.PlayerProfile.Tutorial.TutorialHelperViewed(helper.Key);
            }

            Ui.CloseWindow();
        }

        public void NextHelper()
        {
            // Next wraps from the last helper to the first. If the current helper is not in the
            // list, IndexOf gives -1 and this moves to index 0.
            int index = Array.IndexOf(_allHelpers, _currentHelper);
            index++;
            if (index >= _allHelpers.Length)
            {
                index = 0;
            }

            ShowHelper(_allHelpers[index]);
        }

        public void PrevHelper()
        {
            // Previous wraps from the first helper to the last. A missing helper gives -1, which
            // becomes -2 and then wraps to the last entry.
            int index = Array.IndexOf(_allHelpers, _currentHelper);
            index--;
            if (index < 0)
            {
                index = _allHelpers.Length - 1;
            }

            ShowHelper(_allHelpers[index]);
        }

        public void SwitchDescription(string descriptionName)
        {
            int index;
            // Names that do not parse are ignored. Setting _activeIndex makes auto-advance
            // continue from the chosen description.
            if (Int32.TryParse(descriptionName, out index))
            {
                _activeIndex = index;
                HighlightDescription(index);
            }
        }

        public void OnPress(string descriptionName)
        {
            _pressed = true;
            // The current index is saved before switching so a release off the label can restore
            // it.
            _prevTextName = _activeIndex.ToString();
            _pressedGO = UICamera.currentTouch.current;
            SwitchDescription(descriptionName);
        }

        public void OnRelease()
        {
            _pressed = false;
            // A touch that ends on a different object only previews the description. Releasing on
            // the pressed object keeps the choice and restarts its timer.
            if (_pressedGO != UICamera.currentTouch.last)
            {
                SwitchDescription(_prevTextName);
                return;
            }

            _timeElapsed = 0f;
        }
    }
}
