/*
 * Animates a copy of a prefab as it travels in world space from one point to another at a constant
 * speed. When the copy arrives it is destroyed and the onEnd callback runs. Only one move runs at
 * a time: starting a new move while one is running calls Reset, which destroys the current copy
 * and runs its onEnd early.
 */
using UnityEngine;
using System.Collections;
using System;

namespace PWD.UserInterface
{
    public class ItemMoveAnimator : MonoBehaviour
    {
        [SerializeField] private float moveSpeed;

        /// <summary>
        /// Depth given to the copy's UIWidget, if the copy has one.
        /// </summary>
        private const int UI_DEPTH = 99;
        private GameObject _subject;
        private Transform _body;
        private IEnumerator _movement;
        private Action _callback;
        private Vector3 _from;
        private Vector3 _to;

        public void Move(GameObject prefab, Vector3 from, Vector3 to, Action onStart = null, Action onEnd = null)
        {
            if (_movement != null)
                Reset();

            _subject = Instantiate(prefab);
            _subject.SetActive(false);
            UIWidget widget = _subject.GetComponent<UIWidget>();
            if (widget != null)
                widget.depth = UI_DEPTH;
            _body = _subject.transform;
            _body.SetParent(transform, false);
            _from = from;
            _to = to;
            _callback = onEnd;
           
            // onStart runs after the copy exists but before the coroutine's first step, so the
            // copy is still inactive at that point.
            _movement = DoMove();
            onStart?.Invoke();
            StartCoroutine(_movement);
        }

        /// <summary>
        /// Stops the coroutine, destroys the copy and runs the pending onEnd, even though the copy
        /// never reached its target.
        /// </summary>
        public void Reset()
        {
            if (_movement != null)
                StopCoroutine(_movement);

            _movement = null;

            Destroy(_subject);

            _callback?.Invoke();
        }
        
        private IEnumerator DoMove()
        {
            _body.position = _from;
            _subject.SetActive(true);

            float moveTime = 0f;
            // Speed is measured in world units per second. For example, with moveSpeed = 2 and a
            // distance of 4, fract is 0.5 after one second and 1 after two seconds. Clamping fract
            // to 1 puts the copy exactly on _to, which ends the loop. A distance of zero skips the
            // loop entirely, so there is no division by zero.
            float totalDistance = Vector3.Distance(_body.position, _to);

            while (Vector3.Distance(_body.position, _to) > 0.01f)
            {
                moveTime += Time.deltaTime;

                float distanceCovered = moveTime * moveSpeed;
                float fract = 0f;

                if (distanceCovered > totalDistance)
                {
                    fract = 1f;
                }
                else
                {
                    fract = distanceCovered / totalDistance;
                }

                Vector3 lerpedPos = Vector3.Lerp(_from, _to, fract);
                _body.position = lerpedPos;

                yield return null;
            }

            Destroy(_subject);

            _movement = null;
            // _callback is cleared before the callback is invoked. This stops a later Reset from
            // running it a second time, and lets the callback safely start a new Move.
            Action callback = _callback;
            _callback = null;
            callback?.Invoke();
        }
    }
}
