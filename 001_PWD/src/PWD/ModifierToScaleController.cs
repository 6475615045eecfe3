/*
 * Scales Target from the owner's modifier value. OnInit creates a ModifierGetter for ModifierType
 * and forces a first update, and later frames recompute the scale only when the value changes. The
 * new scale is set directly or, with _useTweenForScale, tweened by a TweenScale over _time
 * seconds. While a tween runs, only the latest requested scale is kept, and it is tweened next
 * when the current tween finishes.
 */
using UnityEngine;

namespace PWD
{
	public class ModifierToScaleController : FxController
	{
		public Transform Target;
		public ModifierTypes ModifierType;
		public float CoefX = 1f;
		public float CoefY = 1f;
		public float CoefZ;
		[SerializeField]
		private bool _useTweenForScale;
		[SerializeField]
		[Range(0f, 20f)]
		private float _time;
		protected ModifierGetter _getter;
		private float _currentModValue;
		private Vector3 _startScale;
		private Vector3? _newScale;
		private bool tweening;

		protected virtual void Awake()
		{
			_startScale = Target.localScale;
		}

		protected override void OnInit()
		{
			_getter = new ModifierGetter
			{
				Value = 1f,
				ModType = ModifierType
			};
			// Set to -1 so the Update call below applies a scale unless the getter returns exactly
			// -1.
			_currentModValue = -1f;
			Update();
		}

		public override void Reset()
		{
			base.Reset();
			_getter = null;
			_newScale = null;
		}

		protected virtual void Update()
		{
			if (!(View == null) && View.Owner != null && View.Owner.State != EntityStates.PendingDestroy)
			{
				float value = _getter.GetValue(View.Owner.Modifiers);
				if (_currentModValue != value)
				{
					_currentModValue = value;
					UpdateScale();
				}
			}
		}

		protected virtual Vector3 CalcNewScale(Vector3 startScale, float currentModValue)
		{
			// Axes with a coefficient of zero or less keep the start scale. For example, start
			// (2,2,2), value 3, CoefX 1, CoefY 0.5 and CoefZ 0 give (3,1.5,2).
			Vector3 result = startScale;
			if (CoefX > 0f)
			{
				result.x = currentModValue * CoefX;
			}
			if (CoefY > 0f)
			{
				result.y = currentModValue * CoefY;
			}
			if (CoefZ > 0f)
			{
				result.z = currentModValue * CoefZ;
			}
			return result;
		}

		private void UpdateScale()
		{
			Vector3 vector3 = CalcNewScale(_startScale, _currentModValue);
			if (_useTweenForScale)
			{
				if (tweening)
				{
					_newScale = vector3;
					return;
				}
				TweenScale tweenScale = UITweener.Begin<TweenScale>(Target.gameObject, _time);
				tweenScale.from = Target.localScale;
				tweenScale.to = vector3;
				tweenScale.AddOnFinished(OnTweenFinished);
				tweening = true;
			}
			else
			{
				Target.localScale = vector3;
			}
		}

		private void OnTweenFinished()
		{
			if (_newScale.HasValue)
			{
				TweenScale tweenScale = UITweener.Begin<TweenScale>(Target.gameObject, _time);
				tweenScale.from = Target.localScale;
				tweenScale.to = _newScale.Value;
				_newScale = null;
				tweenScale.AddOnFinished(OnTweenFinished);
				tweening = true;
			}
			else
			{
				tweening = false;
			}
		}
	}
}
