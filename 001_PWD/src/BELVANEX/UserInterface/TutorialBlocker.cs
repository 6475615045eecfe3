/*
 * Makes tutorial coroutines wait for input. Each Wait method activates a collider object, resets
 * one flag, yields a frame at a time until the matching WasClicked, WasPressed or WasReleased call
 * sets that flag, then deactivates the collider. Those setters are meant to be wired to the
 * collider's input events. The flags are fields, so two waits of the same kind running together
 * both end on one event.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BELVANEX.UserInterface {
    public class TutorialBlocker : MonoBehaviour {

        [SerializeField]
        private GameObject _colliderGo;

        private bool _wasClicked;
        private bool _wasPressed;
        private bool _wasReleased;

        public void Enable() {
            _colliderGo.SetActive(true);
        }

        public void Disable() {
            _colliderGo.SetActive(false);
        }

        public void WasClicked() {
            _wasClicked = true;
        }

        public void WasPressed() {
            _wasPressed = true;
        }

        public void WasReleased() {
            _wasReleased = true;
        }

        public IEnumerator WaitClick() {
            Enable();
            // Reset after Enable, so a click recorded before this wait does not end it at once.
            _wasClicked = false;

            while (!_wasClicked) {
                yield return null;
            }

            Disable();
        }

        public IEnumerator WaitPress() {
            Enable();
            _wasPressed = false;

            while (!_wasPressed) {
                yield return null;
            }

            Disable();
        }

        public IEnumerator WaitRelease() {
            Enable();
            _wasReleased = false;

            while (!_wasReleased) {
                yield return null;
            }

            Disable();
        }

        public IEnumerator WaitClickWithCondition(Func<bool> condition) {
            Enable();
            _wasClicked = false;
            while (true) {
                if (!_wasClicked) {
                    yield return null;
                    continue;
                }
                // A click made while the condition is false is thrown away and the wait goes on,
                // so only a click made while the condition returns true ends it.
                if (!condition()) {
                    _wasClicked = false;
                    yield return null;
                    continue;
                }
                break;
            }
            Disable();
        }
    }
}
