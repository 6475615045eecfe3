/*
 * Drives a tab button with a caption shown in two label styles, an unread marker, a downloadable
 * icon and a selection overlay, and reports clicks through OnClickEvent using the base view's
 * input helper.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface {
    public class GMTextsTabButtonView : CommonView {
        public event Action<CommonView> OnClickEvent;

        [SerializeField]
        protected GameObject unreadMarker;

        [SerializeField]
        protected GameObject selectionOverlay;

        [SerializeField]
        protected UILabel normalButtonText;

        [SerializeField]
        protected UILabel selectedButtonText;

        [SerializeField]
        protected UIDownloadableTexture iconImage;

        private bool _selected;

        /// <summary>
        /// Both labels get the same text, so the caption stays the same when selection swaps which
        /// label is visible.
        /// </summary>
        public void SetLabelText(string value) {
            normalButtonText.text = value;
            selectedButtonText.text = value;
        }

        /// <summary>
        /// One flag drives the overlay and picks which of the two labels is active; InputLocked is
        /// set while the tab is selected.
        /// </summary>
        public void SetSelected(bool value) {
            _selected = value;
            selectionOverlay.SetActive(_selected);
            normalButtonText.gameObject.SetActive(!_selected);
            selectedButtonText.gameObject.SetActive(_selected);
            InputLocked = _selected;
        }

        public void SetUnread(bool value) {
            unreadMarker.SetActive(value);
        }

        public void SetIcon(string url) {
            iconImage.SetPicture(url);
        }

        public void SetTextureCache(TextureCache cache) {
            iconImage.SetTextureCache(cache);
        }

        public void OnClickHandler() {
            InvokeInputEvent(OnClickEvent, this);
        }
    }
}
