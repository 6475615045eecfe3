/*
 * Marks a UI control as a tutorial target. Awake registers it with TutorialUi under its serialized
 * id, ApplyTutorialElementId re-registers it, and OnDestroy removes it. Releases and clicks are
 * recorded in public flags for tutorial scripts to poll, and a held card hot key counts as a
 * click. SetCustomAction can swap the UIEventTrigger click handlers for one custom action and
 * later put the saved ones back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PWD.UserInterface;

namespace BELVANEX.UserInterface {
    public class TutorialElement : MonoBehaviour {
        [SerializeField]
        private string _id;
        [HideInInspector]
        public bool WasClicked;
        [HideInInspector]
        public bool WasPressed;
        

        private UIEventTrigger _eventTrigger;
        private List<EventDelegate> _eventBackUp;
        private KeyCode _hotKey;

        public object Tag { get; set; }

        public string Id { get { return _id; } }

        /// <summary>
        /// A non-null action saves the current handlers and installs only the action. Null
        /// schedules the restore. Without a UIEventTrigger found in Awake, the call does nothing.
        /// </summary>
        public void SetCustomAction(EventDelegate.Callback action) {
            if (_eventTrigger == null) {
                return;
            }
            if (action != null) {
                // A second override before a restore is refused, so the saved handlers are not
                // replaced by the custom one.
                if (_eventBackUp != null) {
                    Debug.LogError("You are trying to override click action twice in a raw!");
                    return;
                }
                _eventBackUp = new List<EventDelegate>();
                foreach (var callback in _eventTrigger.onClick) {
                    _eventBackUp.Add(callback);
                }
                _eventTrigger.onClick.Clear();
                _eventTrigger.onClick.Add(new EventDelegate(action));
            }
            else {
                StartCoroutine(RestoreCallback());
            }
        }

        public IEnumerator RestoreCallback() {
            // The restore waits until the end of the frame instead of running inside the
            // SetCustomAction call.
            yield return new WaitForEndOfFrame();
            _eventTrigger.onClick.Clear();
            foreach (var callback in _eventBackUp) {
                _eventTrigger.onClick.Add(callback);
            }
            _eventTrigger.onClick = _eventBackUp;
            _eventBackUp = null;
        }

        private void Awake() {
            _eventTrigger = GetComponent<UIEventTrigger>();
            var card = GetComponent<MagicDeckCard>();
            if (card != null) {
                _hotKey = card.HotKey;
            }
            if (string.IsNullOrEmpty(_id)) {
                return;
            }
            TutorialUi.RegisterTutorialElement(_id, this);
        }

        private void Update() {
            // Input.GetKey is true on every frame the key is held, so WasClicked is set again on
            // each of those frames.
            if (_hotKey != KeyCode.None && Input.GetKey(_hotKey)) {
                OnClick();
            }
        }

        public void ApplyTutorialElementId(string id) {
            // The old id is removed before the new one is stored, so the registry keeps no stale
            // entry for this element.
            if (!string.IsNullOrEmpty(_id)) {
                TutorialUi.RemoveTutorialElement(_id, false);
            }
            _id = id;
            TutorialUi.RegisterTutorialElement(_id, this);
        }

        private void OnPress(bool down) {
            if(down == false) {
                WasPressed = true;
            }
        }

        private void OnClick() {
            WasClicked = true;
        }

        private void OnDestroy() {
            if (!string.IsNullOrEmpty(_id)) {
                TutorialUi.RemoveTutorialElement(_id, false);
            }
        }
    }
}
