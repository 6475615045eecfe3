/*
 * Drives a button's look from NGUI input messages. OnPress and OnHover map to a SelectionState,
 * and DoStateTransition turns that state into a sprite name from SpriteState and a trigger name
 * from AnimationTriggers. It then swaps the UIAtlasedSprite and fires the Animator trigger, while
 * OnClick plays a sound through Ui.PlaySound. Awake records the sprite's current name as the
 * normal sprite and the object's scale, which OnEnable, OnDisable and TriggerAnimation put back.
 * Setting Active to false shows the disabled state, and press and hover messages then change
 * nothing until it is set true again.
 */
using UnityEngine;

namespace BELVANEX.UserInterface
{
    /// <summary>
    /// Per-state sprite names. When a sprite is found, Awake overwrites the normal name with the
    /// name that sprite starts with, so the serialized normal value only survives when there is no
    /// sprite.
    /// </summary>
    [System.Serializable]
    public class SpriteState
    {
        [SerializeField] private string _normalSprite;
        [SerializeField] private string _highlightedSprite;
        [SerializeField] private string _pressedSprite;
        [SerializeField] private string _disabledSprite;

        public string NormalSprite
        {
            get { return _normalSprite; }
            set { _normalSprite = value; }
        }

        public string HighlightedSprite
        {
            get { return _highlightedSprite; }
            set { _highlightedSprite = value; }
        }

        public string PressedSprite
        {
            get { return _pressedSprite; }
            set { _pressedSprite = value; }
        }

        public string DisabledSprite
        {
            get { return _disabledSprite; }
            set { _disabledSprite = value; }
        }
    }

    /// <summary>
    /// Per-state Animator trigger names, defaulting to the state names; TriggerAnimation resets all
    /// four by these names before setting one.
    /// </summary>
    [System.Serializable]
    public class AnimationTriggers
    {
        private const string DEFAULT_NORMAL_ANIM_NAME = "Normal";
        private const string DEFAULT_SELECTED_ANIM_NAME = "Highlighted";
        private const string DEFAULT_PRESSED_ANIM_NAME = "Pressed";
        private const string DEFAULT_DISABLED_ANIM_NAME = "Disabled";

        [SerializeField] private string _normalTrigger = DEFAULT_NORMAL_ANIM_NAME;
        [SerializeField] private string _highlightedTrigger = DEFAULT_SELECTED_ANIM_NAME;
        [SerializeField] private string _pressedTrigger = DEFAULT_PRESSED_ANIM_NAME;
        [SerializeField] private string _disabledTrigger = DEFAULT_DISABLED_ANIM_NAME;

        public string NormalTrigger
        {
            get { return _normalTrigger; }
            set { _normalTrigger = value; }
        }

        public string HighlightedTrigger
        {
            get { return _highlightedTrigger; }
            set { _highlightedTrigger = value; }
        }

        public string PressedTrigger
        {
            get { return _pressedTrigger; }
            set { _pressedTrigger = value; }
        }

        public string DisabledTrigger
        {
            get { return _disabledTrigger; }
            set { _disabledTrigger = value; }
        }
    }

    public class UIButtonAnimator : MonoBehaviour
    {
        private const string DEFAULT_CONTROLLER = "UIAnimations/Common/CommonButtonAnimContrl";
        private const string DEFAULT_SOUND = "ui_click_1";

        /// <summary>
        /// Checked only in OnClick; it silences the click sound without affecting sprite or
        /// animation transitions.
        /// </summary>
        public bool DisableSound = false;

        [SerializeField] private UIAtlasedSprite _sprite;
        [SerializeField] private SpriteState _spriteState = new SpriteState();
        [SerializeField] private AnimationTriggers _animationTriggers = new AnimationTriggers();

        /// <summary>
        /// SpriteTransition also decides whether Awake looks for a UIAtlasedSprite on the same
        /// object when none is assigned.
        /// </summary>
        public bool SpriteTransition = true;
        public bool AnimTransition = true;

        [SerializeField] private string _sound;

        /// <summary>
        /// Looked up with GetComponent on every access, so each of TriggerAnimation's several uses
        /// repeats the lookup; null when the object has no Animator.
        /// </summary>
        public Animator Animator
        {
            get { return GetComponent<Animator>(); }
        }

        public SpriteState SpriteState
        {
            get { return _spriteState; }
        }

        /// <summary>
        /// Vector3.one until Awake captures the real scale; reapplied on enable, on disable and
        /// before every trigger so each animation starts from the original size.
        /// </summary>
        private Vector3 _originScale = Vector3.one;

        private SelectionState _currentSelectionState;
        private bool _isActive = true;
        private bool _isHovered;

        public bool Active
        {
            get { return _isActive; }
            set
            {
                // Assigning the current value fires no transition; a real change goes straight to
                // Normal or Disabled, ignoring any hover in progress.
                if (_isActive == value) return;

                _isActive = value;
                DoStateTransition(_isActive ? SelectionState.Normal : SelectionState.Disabled);
            }
        }

        public string Sound
        {
            get { return _sound; }
            set { _sound = value; }
        }

        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Disabled
        }

        /// <summary>
        /// The sprite lookup must come before its name is read, and the scale is read here so later
        /// restores use the scale the object had when it woke.
        /// </summary>
        private void Awake()
        {
            // Case with Loot button in MineWindow
            if (_sprite == null && SpriteTransition)
            {
                _sprite = GetComponent<UIAtlasedSprite>();
            }

            // An empty serialized sound falls back to the default click clip, so OnClick's empty
            // check only matters when Sound is cleared later.
            if (string.IsNullOrEmpty(_sound))
            {
                _sound = DEFAULT_SOUND;
            }

            if (_sprite != null)
            {
                _spriteState.NormalSprite = _sprite.GetSpriteName();
            }

            _originScale = transform.localScale;
        }

        private void OnEnable()
        {
            transform.localScale = _originScale;

            // DoStateTransition applies nothing while the object is inactive in the hierarchy, so
            // this brings the sprite back in line with Active after re-enabling; hover or press
            // visuals are not restored.
            if (SpriteTransition && _sprite != null)
            {
                var normalSprite = Active ? _spriteState.NormalSprite : _spriteState.DisabledSprite;
                // Skips the redraw when the sprite already shows the wanted name.
                if (_sprite.GetSpriteName() == normalSprite) return;

                _sprite.SetSpriteName(normalSprite);
                _sprite.ForceRedraw();
            }
        }

        private void OnDisable()
        {
            transform.localScale = _originScale;

            // Fires the Normal or Disabled trigger only when the component is disabled while its
            // object stays active; when the object itself is deactivated, activeInHierarchy is
            // already false and nothing fires.
            if (AnimTransition && gameObject.activeInHierarchy)
            {
                TriggerAnimation(Active ? _animationTriggers.NormalTrigger : _animationTriggers.DisabledTrigger);
            }
        }

        protected virtual void DoStateTransition(SelectionState state)
        {
            // These defaults keep the normal sprite and an empty trigger, and an empty trigger
            // makes TriggerAnimation do nothing.
            string icon = _spriteState.NormalSprite;
            string trigger = string.Empty;

            switch (state)
            {
                case SelectionState.Normal:
                    icon = _spriteState.NormalSprite;
                    trigger = _animationTriggers.NormalTrigger;
                    break;
                case SelectionState.Highlighted:
                    icon = _spriteState.HighlightedSprite;
                    trigger = _animationTriggers.HighlightedTrigger;
                    break;
                case SelectionState.Pressed:
                    icon = _spriteState.PressedSprite;
                    trigger = _animationTriggers.PressedTrigger;
                    break;
                case SelectionState.Disabled:
                    icon = _spriteState.DisabledSprite;
                    trigger = _animationTriggers.DisabledTrigger;
                    break;
            }

            // While the object is inactive in the hierarchy, both the sprite and the trigger are
            // skipped; OnEnable later applies only the sprite.
            if (gameObject.activeInHierarchy)
            {
                if (SpriteTransition && _sprite != null)
                {
                    _sprite.SetSpriteName(icon);
                    _sprite.ForceRedraw();
                }

                if (AnimTransition)
                {
                    TriggerAnimation(trigger);
                }
            }
        }

        private void TriggerAnimation(string triggername)
        {
            // Returns without touching the scale when there is no usable Animator or controller,
            // or when the trigger name is empty.
            if (Animator == null || Animator.enabled == false ||
                Animator.runtimeAnimatorController == null || string.IsNullOrEmpty(triggername))
            {
                return;
            }

            transform.localScale = _originScale;

            // Clearing all four first drops any trigger still pending from an earlier state, e.g.
            // a Pressed set just before Normal, so only the new trigger fires.
            Animator.ResetTrigger(_animationTriggers.NormalTrigger);
            Animator.ResetTrigger(_animationTriggers.PressedTrigger);
            Animator.ResetTrigger(_animationTriggers.HighlightedTrigger);
            Animator.ResetTrigger(_animationTriggers.DisabledTrigger);

            Animator.SetTrigger(triggername);
        }

        /// <summary>
        /// Releasing goes back to Normal even if the pointer is still over the button, since
        /// _isHovered is not consulted here.
        /// </summary>
        private void OnPress(bool isDown)
        {
            if (_isActive)
            {
                DoStateTransition(isDown ? SelectionState.Pressed : SelectionState.Normal);
            }
        }

        private void OnHover(bool isEnter)
        {
            // The hover flag is stored even while inactive, but setting Active back to true does
            // not apply it.
            _isHovered = isEnter;

            if (_isActive)
            {
                DoStateTransition(_isHovered ? SelectionState.Highlighted : SelectionState.Normal);
            }
        }

        /// <summary>
        /// Unlike press and hover, the click sound is not gated by Active; it plays unless Sound is
        /// empty or DisableSound is set.
        /// </summary>
        private void OnClick()
        {
            if (string.IsNullOrEmpty(_sound) || DisableSound)
                return;

            Ui.PlaySound(_sound);
        }
    }
}
