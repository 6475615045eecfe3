/*
 * Counts a UILabel's number from its current value to TargetValue over Duration seconds, using
 * unscaled time so it still runs when the game is paused. Set TargetValue and turn on AutoUpdate
 * to start. Update then interpolates and turns AutoUpdate off when the target is reached.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public class NumberTween : MonoBehaviour
	{
		private const float DefaultDuration = 1f;

		private UILabel _label;
		private float _startValue;
		private float _elapsed;

		public float Duration = DefaultDuration;
		public float TargetValue;
		public float CurrentValue;
		public bool AutoUpdate;

		public void Reset()
		{
			AutoUpdate = false;
			Duration = DefaultDuration;
			_elapsed = 0f;
			_startValue = CurrentValue;
		}

		private void Update()
		{
			if (!AutoUpdate)
				return;

			// A zero _elapsed marks a fresh run, so the start value is taken from wherever
			// CurrentValue is now.
			if (_elapsed == 0f)
				_startValue = CurrentValue;

			_elapsed += Time.unscaledDeltaTime;
			// A Duration of zero or less jumps straight to the target. Example: from 0 to 100 over
			// 1 s, after 0.25 s t = 0.25 and the label shows 25.
			float t = Duration > 0f ? Mathf.Clamp01(_elapsed / Duration) : 1f;
			CurrentValue = Mathf.Lerp(_startValue, TargetValue, t);

			if (_label == null)
				_label = GetComponent<UILabel>();
			_label.text = Mathf.RoundToInt(CurrentValue).ToString();

			if (t >= 1f)
			{
				AutoUpdate = false;
				_elapsed = 0f;
			}
		}
	}
}
