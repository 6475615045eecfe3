/*
 * Moves the view's body, prime and health points under this effect's own transforms at zero offset
 * on init, and hides the view after HideDelay seconds. On dispose it puts each point back under
 * its saved parent and local position. OnInit records the parents and positions that OnDispose
 * restores. _hide tracks whether the view must be shown again.
 */
using UnityEngine;

namespace PWD {
	public class UndergroundFxController : FxController {
		public Transform BodyTransform;
		public Transform PrimeTransform;
		public Transform HealthTransform;

		private Transform _parentBodyTransform;
		private Vector3 _localBodyPosition;
		private Transform _parentPrimeTransform;
		private Vector3 _localPrimePosition;
		private Transform _parentHealthTransform;
		private Vector3 _localHealthPosition;

		private bool _hide;
        private float _delay;
        /// <summary>
        /// Seconds before the view hides. Zero or less hides it inside OnInit, while 0.3 with
        /// 0.1-second frames counts down to about zero by the third Update.
        /// </summary>
        public float HideDelay = 0.3f;

		protected override void OnInit() {
			Transform t = View.BodyTransform;
			if (t != null) {
				_parentBodyTransform = t.parent;
				_localBodyPosition = t.localPosition;
				t.parent = BodyTransform;
				t.localPosition = Vector3.zero;
			}
			t = View.PrimePoint;
			if (t != null) {
				_parentPrimeTransform = t.parent;
				_localPrimePosition = t.localPosition;
				t.parent = PrimeTransform;
				t.localPosition = Vector3.zero;
			}
			t = View.HealthPoint;
			if (t != null) {
				_parentHealthTransform = t.parent;
				_localHealthPosition = t.localPosition;
				t.parent = HealthTransform;
				t.localPosition = Vector3.zero;
			}
            _delay = HideDelay;
            if (HideDelay <= 0f) {
                View.Hide(false);
                _hide = true;
            }

			enabled = true;
		}

		private void Update() {
			// Counting stops once the view is hidden or disposal is pending. After hiding, enabled
			// is turned off so Update no longer runs.
			if (!_hide && !NeedToDispose) {
                _delay -= Time.deltaTime; 
                if (_delay <= 0f) {
					if (View != null)
                    {
                        View.Hide(false);
						_hide = true;
					}
					enabled = false;
				}
			}
		}

		public override void Reset() {
			base.Reset();
			_parentBodyTransform = null;
			_parentPrimeTransform = null;
			_parentHealthTransform = null;
			_hide = false;
		}

		protected override void OnDispose(bool disposed) {
			if (!disposed) {
				enabled = false;
				if (View != null) {
					Transform t = View.BodyTransform;
					if (t != null) {
						t.parent = _parentBodyTransform;
						t.localPosition = _localBodyPosition;
					}
					t = View.PrimePoint;
					if (t != null) {
						t.parent = _parentPrimeTransform;
						t.localPosition = _localPrimePosition;
					}
					t = View.HealthPoint;
					if (t != null) {
						t.parent = _parentHealthTransform;
						t.localPosition = _localHealthPosition;
					}
					// Shows the view only when this controller hid it, so a view that was never
					// hidden is left as it is.
					if (_hide) {
						View.Show();
						_hide = false;
					}
				}
				_parentBodyTransform = null;
				_parentPrimeTransform = null;
				_parentHealthTransform = null;
                _hide = false;
            }
        }
	}
}
