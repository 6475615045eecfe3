/*
 * Adds a set of modifiers to the owner on each validated hit, stacking up to MaxStucksCount, where
 * zero or less means no cap. Once Timeout passes without a hit, it removes them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
	public class OnTargetHitTriggerSettings : OnTargetHitComponentSettings
	{ 
		public ModifierSettings[] Modifiers;
		public ModifierGetter Timeout;	
		public int MaxStucksCount;

		public OnTargetHitTriggerSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnTargetHitTrigger(this);
		}
	}

	public class OnTargetHitTrigger : OnTargetHitComponent<OnTargetHitTriggerSettings>
	{ 
		int _stucks;

		List<Modifier> _currentModifiers = new List<Modifier>();
		float _endTime = -1;

		public OnTargetHitTrigger(OnTargetHitTriggerSettings settings) : base(settings)
		{
		}
			
		protected override void OnUpdate(float deltaTime)
		{
			if (_endTime > 0 && _endTime <= Timer)
			{
				for (int i = 0; i < _currentModifiers.Count; i++)
				{
					Owner.Modifiers.Remove(_currentModifiers[i]);
				}

				_currentModifiers.Clear();

				_endTime = -1;
				// Expiry also resets the stack count, so the next hit starts stacking again from
				// one.
				_stucks = 0;
			}
		}

		protected override void OnTargetHitAfterValidation(Entity target, Vector3 targetPosition)
		{ 
			if (Settings.MaxStucksCount <= 0 || _stucks < Settings.MaxStucksCount)
			{
				for (int i = 0; i < Settings.Modifiers.Length; i++)
				{
					_currentModifiers.Add(Owner.Modifiers.Add(Settings.Modifiers[i]));
				}

				_stucks++;
			}

			// Every hit extends the timeout, even at the cap: with a cap of 2, a third hit adds
			// nothing but restarts the timer.
			_endTime = Timer + Settings.Timeout.GetValue(Owner.Modifiers);
		}
	}
}
