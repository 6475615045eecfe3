/*
 * Plays a UI click sound through Ui.PlaySound when the object gets OnClick, falling back to the
 * default clip name when none is serialized.
 */
using UnityEngine;

namespace BELVANEX.UserInterface
{
    public class UIButtonSound : MonoBehaviour
    {
        private const string DEFAULT_SOUND = "ui_click_1";

        [SerializeField] private string _sound;

        public string Sound
        {
            get { return _sound; }
            set { _sound = value; }
        }

        private void Awake()
        {
            if (string.IsNullOrEmpty(_sound))
            {
                _sound = DEFAULT_SOUND;
            }
        }

        private void OnClick()
        {
            if (string.IsNullOrEmpty(_sound)) return;

            Ui.PlaySound(_sound);
        }
    }
}
