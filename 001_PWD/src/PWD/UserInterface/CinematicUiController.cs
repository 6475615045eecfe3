/*
 * Boss intro overlay under the session UI that shows the card type's title for a set time and then
 * hides. ShowCinematic calls back with the entity after _cinematicDuration (3 s by default), while
 * ShowSoftCinematic uses the shorter soft duration and has no callback.
 */
using System;
using System.Collections;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class CinematicUiController : UIControllerSubordinate<SessionUiController>
    {
        [SerializeField]
        private UILabel _bossNameLabel;

        [SerializeField]
        private float _cinematicDuration = 3f;

        [SerializeField]
        private float _softCinematicDuration = 1.5f;

        public void ShowCinematic(Entity entity, Action<Entity> onFinished)
        {
            Show(entity.Key);
            StartCoroutine(WaitAndHide(_cinematicDuration, () => onFinished(entity)));
        }

        public void ShowSoftCinematic(string bossKey)
        {
            Show(bossKey);
            StartCoroutine(WaitAndHide(_softCinematicDuration, null));
        }

        private void Show(string bossKey)
        {
            // Stopping coroutines first means a new show cancels a pending hide, so an earlier
            // ShowCinematic callback never fires.
            StopAllCoroutines();
            Enable();
            var cardType = SettingsStorage.GetCardType(bossKey);
            // An unknown key leaves the label empty.
            _bossNameLabel.text = cardType != null ? TextManager.GetText(cardType.TitleKey) : string.Empty;
        }

        private IEnumerator WaitAndHide(float duration, Action onFinished)
        {
            yield return new WaitForSeconds(duration);
            Hide();
            if (onFinished != null)
            {
                onFinished();
            }
        }

        public void Hide()
        {
            Disable();
        }
    }
}
