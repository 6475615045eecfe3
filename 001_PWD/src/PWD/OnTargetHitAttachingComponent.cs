/*
 * Places the owner on a chosen transform of the hit target. RotationIdentity and RotationParent
 * set position and rotation once. Any other stick type keeps the target and copies its position on
 * every update, also setting rotation for StickRotationIdentity and StickRotationParent, until the
 * target reaches PendingDestroy.
 */
using UnityEngine;

namespace PWD
{
	public class OnTargetHitAttachingSettings : OnTargetHitComponentSettings
	{
		public ViewTransforms	ViewTransform;
		public FxStickTypes		StickType;

		public OnTargetHitAttachingSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnTargetHitAttaching(this);
		}
	}

	public class OnTargetHitAttaching : OnTargetHitComponent<OnTargetHitAttachingSettings>
	{ 
		Entity		_target;
		Transform	_targetTransform;

		public OnTargetHitAttaching(OnTargetHitAttachingSettings settings) : base(settings)
		{
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (_target != null)
			{
				// Tracking ends once the target is pending destroy, and the owner stays at the
				// last copied position.
				if (_target.State == EntityStates.PendingDestroy)
				{
					_target = null;
					_targetTransform = null;
					return;
				}

				Owner.View.MainTransform.position = _targetTransform.position;

				if (Settings.StickType == FxStickTypes.StickRotationIdentity)
				{
					Owner.View.MainTransform.rotation = Quaternion.identity;
				}
				else if (Settings.StickType == FxStickTypes.StickRotationParent)
				{
					Owner.View.MainTransform.rotation = _targetTransform.rotation;
				}
			}
		}

		protected override void OnTargetHitAfterValidation(Entity target, Vector3 targetPosition)
		{
			// Each hit drops the previous target first, so a null target or a missing transform
			// leaves the owner unattached.
			_target = null;
			_targetTransform = null;

			if (target == null)
			{
				return;
			}

			Transform targetTransform = target.View.GetTransform(Settings.ViewTransform);

			if (targetTransform != null)
			{
				Owner.View.MainTransform.position = targetTransform.position;

				if (Settings.StickType == FxStickTypes.RotationIdentity)
				{
					Owner.View.MainTransform.rotation = Quaternion.identity;
				}
				else if (Settings.StickType == FxStickTypes.RotationParent)
				{
					Owner.View.MainTransform.rotation = targetTransform.rotation;
				}
				else
				{
					_target = target;
					_targetTransform = targetTransform;
				}
			}
		}
	}
}
