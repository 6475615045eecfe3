/*
 * Event point view on the map that shows a battle difficulty, sets its button sprites from an art
 * name and counts down to the event's end time. The remaining-time label is set when the end time
 * is given. LateUpdate then refreshes it about once a minute, using the profile's current time.
 */
using System;
using BELVANEX;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class ZoneGMEventPointView : BasePointView
    {
        [SerializeField]
        private UILabel _difficultyLabel;
        [SerializeField]
        private UIButtonAnimator _uiButtonAnimator;

        [SerializeField]
        private UILabel _eventEndTimeLabel;

        private float _timeCounter;
        private const float _oneMin = 60;

        private DateTime _eventEndTime;

        public void SetPointArtName(string spriteName)
        {
            // hack -> after set state animator starts and on it's end sets sprites from state again
            _uiButtonAnimator.gameObject.SetActive(false);

            var state = _uiButtonAnimator.SpriteState;
            state.NormalSprite = spriteName.GetEventPointArtName();
            state.PressedSprite = spriteName.GetEventPointArtName();
            state.HighlightedSprite = spriteName.GetEventPointArtNameHighlighted();

            _uiButtonAnimator.gameObject.SetActive(true);
        }

        public void SetBattleDifficulty(int difficulty)
        {
            _difficultyLabel.text = difficulty.ToString();
        }

        public void SetPosition(float pointCoordinateX, float pointCoordinateY)
        {
            transform.localPosition = new Vector3(pointCoordinateX, pointCoordinateY);
        }

        public void SetEventEndTime(DateTime endTime)
        {
            _eventEndTime = endTime;
            var t = _eventEndTime - Core.PlayerProfile.CurrentTime;	
            SetEventEndTIme(t);
        }

        private void SetEventEndTIme(TimeSpan ts)
        {
            _eventEndTimeLabel.text = TextManager.LocalizeTimeSpan(ts);
        }

        void LateUpdate()
        {
            // The counter starts at 0, so the first periodic refresh waits a full minute;
            // SetEventEndTime fills the label immediately.
            if (_timeCounter >= _oneMin)
            {
                var t = _eventEndTime - Core.PlayerProfile.CurrentTime;

                // Once the event has ended, the label keeps its last value instead of showing a
                // negative span.
                if (t >= TimeSpan.Zero)
                {
                    SetEventEndTIme(t);
                }

                _timeCounter = 0;
            }

            _timeCounter += Time.deltaTime;
        }
    }
}
