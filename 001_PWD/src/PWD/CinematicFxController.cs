/*
 * Runs a cutscene while the owner is in the Cinematic state. On init it turns on the cinematic
 * camera and shadow and textures the backdrop; with a session it disables the camera controller
 * and sets time scale to 1, and without one it hides the scene's "Main Camera". When the owner
 * leaves Cinematic the controller flags itself for disposal, and disposal undoes these steps,
 * giving the session back its camera (if non-UI cameras are on) and its speed.
 */
using UnityEngine;

using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
	public class CinematicFxController : FxController
	{
		public Camera CinematicCamera;
		public Renderer back;

		[SerializeField]
		private float StandaloneBackScaleCoeff = 1f;

		private Camera _currentCamera;

		private void Awake()
		{
		}

		protected override void OnInit()
		{
			SessionManager session = Core.SessionManager;

			if (session == null)
			{
				_currentCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
				_currentCamera.gameObject.SetActive(false);

				if (TestEntitySpawner.Instance != null && TestEntitySpawner.Instance.CinematicBack != null && back != null)
				{
					back.material.mainTexture = TestEntitySpawner.Instance.CinematicBack;
				}
			}
			else
			{
				if (session.MapArtInstance.CinematicTexture != null && back != null)
				{
					back.material.mainTexture = session.MapArtInstance.CinematicTexture;
				}

				session.CameraController.EnabledCamera = false;
				// The cutscene plays at normal speed; RestoreSpeed on dispose brings back the
				// session's speed.
				Time.timeScale = 1f;
			}
			CinematicCamera.gameObject.SetActive(true);

			if (View.CinematicShadow != null)
			{
				View.CinematicShadow.SetActive(true);
			}
		}

		private void Update()
		{
			if (View != null && View.Owner != null && View.Owner.State != EntityStates.Cinematic)
			{
				NeedToDispose = true;
				// Disabling stops the flag from being set again on later frames.
				enabled = false;
			}
		}

		protected override void OnDispose(bool disposed)
		{
			if (!disposed)
			{
				CinematicCamera.gameObject.SetActive(false);
				if (_currentCamera != null)
				{
					_currentCamera.gameObject.SetActive(true);
					_currentCamera = null;
				}

				if (View != null)
				{
					if (View.CinematicShadow != null)
					{
						View.CinematicShadow.SetActive(false);
					}
				}

				SessionManager session = Core.SessionManager;
				if (session != null)
				{
					// The session camera comes back only when non-UI cameras are enabled.
					if (Ui.NonUiCamerasEnabled)
					{
						session.CameraController.EnabledCamera = true;
					}
					session.RestoreSpeed();
				}
			}
		}
	}
}
