/*
 * Effect object bound to an EntityView. Init or InitOnPosition stores the view, places the object
 * at a view transform or at a given point, applies the stick mode, then calls the OnInit hook.
 * Dispose runs OnDispose with the previous disposed flag, clears View and Key, and stops the
 * ReuseController only the first time. Reset clears the same state and rearms the reuse controller
 * so the object can be initialized again.
 */
using System;
using UnityEngine;

namespace PWD
{
	public class FxController : MonoBehaviour, IDisposable
	{
		public ViewTransforms SpawnPoint;

		public ViewTransforms FlySpawnPoint;

		public FxStickTypes stick;

		[SerializeField]
		private ReuseController _reuseController;

		private bool _disposed;

		public virtual bool IsReusable => _reuseController != null;

		public string Key
		{
			get;
			set;
		}

		public EntityView View
		{
			get;
			private set;
		}

		public void InitOnPosition(EntityView view, Vector3 position)
		{
			View = view;
			base.transform.position = position;
			switch (stick)
			{
			case FxStickTypes.None:
				base.transform.rotation = Quaternion.identity;
				break;
			case FxStickTypes.StickRotationIdentity:
				base.transform.rotation = Quaternion.identity;
				break;
			case FxStickTypes.StickRotationParent:
				break;
			case FxStickTypes.RotationParent:
				break;
			}
			OnInit();
		}

		public void Init(EntityView view)
		{
			View = view;
			Transform transform = View.GetTransform(SpawnPoint);
			// A flying view uses FlySpawnPoint only when that field is set to a nonzero value;
			// otherwise the SpawnPoint transform is kept.
			if (View.FlyTower && FlySpawnPoint != 0)
			{
				transform = View.GetTransform(FlySpawnPoint);
			}
			if (transform != null)
			{
				base.transform.position = transform.position;
				switch (stick)
				{
				case FxStickTypes.None:
					base.transform.rotation = Quaternion.identity;
					break;
				case FxStickTypes.StickRotationIdentity:
					base.transform.rotation = Quaternion.identity;
					base.transform.parent = transform;
					break;
				case FxStickTypes.StickRotationParent:
					base.transform.rotation = transform.rotation;
					base.transform.parent = transform;
					break;
				case FxStickTypes.RotationParent:
					base.transform.rotation = transform.rotation;
					break;
				}
			}
			OnInit();
		}

		protected virtual void OnInit()
		{
		}

		public bool NeedToDispose
		{
			get;
			set;
		}

		public void ClearView()
		{
			View = null;
		}

		public void Dispose()
		{
			// The hook gets the flag before it is set, so subclasses can skip their cleanup on a
			// repeated call, such as the one from OnDestroy after an earlier Dispose.
			OnDispose(_disposed);
			View = null;
			Key = null;
			if (!_disposed && _reuseController != null)
			{
				_reuseController.Stop();
			}
			_disposed = true;
		}

		protected virtual void OnDispose(bool disposed)
		{
		}

		public virtual void Reset()
		{
			_disposed = false;
			View = null;
			Key = null;
			NeedToDispose = false;
			if (_reuseController != null)
			{
				_reuseController.Reset();
			}
		}

		private void OnDestroy()
		{
			Dispose();
		}
	}
}
