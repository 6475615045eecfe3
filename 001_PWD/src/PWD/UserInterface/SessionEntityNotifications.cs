/*
 * Draws in-session overlays: a range circle for a tower or a planned placement, a single timed
 * text notice, and floating "+N" prime rewards. The placeholder keeps the modifiers it was built
 * from until hidden. A new text notice cancels the previous notice's hide timer. Each reward label
 * destroys itself after _primeRewardDuration.
 */
using System.Collections;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SessionEntityNotifications : UIControllerSubordinate<SessionUiController>
    {
        [SerializeField]
        private Transform _towerPlaceholder;

        [SerializeField]
        private UILabel _textNotification;

        [SerializeField]
        private UILabel _primeRewardTemplate;

        [SerializeField]
        private float _primeRewardDuration = 1f;

        /// <summary>
        /// Holds the modifiers behind the visible placeholder. It is null whenever the placeholder
        /// is hidden.
        /// </summary>
        private EntityModifiers _placeholderModifiers;

        public override void Reset()
        {
            HideTowerPlaceholder();
            _textNotification.gameObject.SetActive(false);
        }

        public void ShowTowerPlaceHolder(Entity tower)
        {
            PlacePlaceholder(tower.View.transform.position, tower.Modifiers);
        }

        public void ShowTowerPlaceHolder(bool enable, ICardInstance card, Node node)
        {
            // A disable request or missing card or node data hides the placeholder instead of
            // placing it.
            if (!enable || card == null || node == null)
            {
                HideTowerPlaceholder();
                return;
            }

            // For a planned placement, modifiers are built from the card, since no tower entity
            // exists yet.
            PlacePlaceholder(node.CenterPosition, EntityBuilder.BuildEntityModifiers(card));
        }

        private void PlacePlaceholder(Vector3 worldPosition, EntityModifiers modifiers)
        {
            _placeholderModifiers = modifiers;
            _towerPlaceholder.position = worldPosition;
            _towerPlaceholder.gameObject.SetActive(true);
            SetTowerPlaceHolderRadius(modifiers.Range);
        }

        public EntityModifiers GetTowerPlaceholderModifiers()
        {
            return _placeholderModifiers;
        }

        public void SetTowerPlaceHolderRadius(float range)
        {
            // Range is treated as a radius, so the circle is scaled to the diameter. For example,
            // range 1.5 gives scale 3 on x and y.
            _towerPlaceholder.localScale = new Vector3(range * 2f, range * 2f, 1f);
        }

        public void HideTowerPlaceholder()
        {
            _placeholderModifiers = null;
            _towerPlaceholder.gameObject.SetActive(false);
        }

        public void ShowTextNotification(Entity entity, string text)
        {
            // The entity is not used: the notice always appears at offset 0 for 2 seconds.
            ShowTextNotification(text, 0, 2f);
        }

        public void ShowTextNotification(string text, int offsetY, float duration)
        {
            // Started and stopped by name because Unity's StopCoroutine(string) only stops
            // coroutines started with the same string. This lets a new notice cancel the old hide
            // timer.
            StopCoroutine("HideTextNotification");
            _textNotification.text = text;
            _textNotification.transform.localPosition = new Vector3(0f, offsetY, 0f);
            _textNotification.gameObject.SetActive(true);
            StartCoroutine("HideTextNotification", duration);
        }

        private IEnumerator HideTextNotification(float duration)
        {
            yield return new WaitForSeconds(duration);
            _textNotification.gameObject.SetActive(false);
        }

        public void ShowPrimeReward(Entity entity, float reward)
        {
            // A coroutine cannot start on an inactive object, so no label is created that could
            // not be removed.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            var label = NGUITools.AddChild(gameObject, _primeRewardTemplate.gameObject).GetComponent<UILabel>();
            // The reward is rounded to the nearest whole number, so 2.6 shows as "+3".
            label.text = "+" + Mathf.RoundToInt(reward);
            // Without an entity view, the label keeps the position copied from the template.
            if (entity != null && entity.View != null)
            {
                label.transform.position = entity.View.transform.position;
            }

            label.gameObject.SetActive(true);
            StartCoroutine(DestroyAfter(label.gameObject, _primeRewardDuration));
        }

        private IEnumerator DestroyAfter(GameObject go, float duration)
        {
            yield return new WaitForSeconds(duration);
            Destroy(go);
        }
    }
}
