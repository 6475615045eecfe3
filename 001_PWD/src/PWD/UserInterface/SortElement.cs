/*
 * Drives a sort-mode button for an enum type: SetMode stores the mode, the formatted label and the
 * click callback, and Click hands that stored mode back. SetSelected shows the check mark and
 * enlarges the button.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class SortElement<T> : MonoBehaviour
    {
        [SerializeField] UILabel _label;
        [SerializeField] GameObject _checkMark;
        [SerializeField] GameObject _checkMarkBack;

        private T _mode;
        private Action<T> _clickCallback = null;
        
        void Awake()
        {
            // Only logs an error for a non-enum T; the component keeps working.
            if (!typeof(T).IsEnum)
            {
                Log.Error( LogChannels.User, "SortElement T can be only enum." );
            }
        }
        
        public void SetMode(T mode, string modeName, Action<T> callback)
        {
            _mode = mode;
            _label.text = TextManager.ParseAndFormat(modeName);
            _clickCallback = callback;
        }

        public void SetSelected(bool flag)
        {
            _checkMark.SetActive(flag);
            // When selected, the check background is scaled to 1.3 and the label to 1.2; otherwise
            // both return to 1.
            _checkMarkBack.transform.localScale = Vector3.one * (flag ? 1.3f : 1f);
            _label.transform.localScale = Vector3.one * (flag ? 1.2f : 1f);
        }

        public void Click()
        {
            if (_clickCallback != null)
                _clickCallback(_mode);
        }
    }
}
