using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Sits on the root of a level's art: its cameras, the cinematic backdrop, the objects shown by
	/// day or by night and the groups combined by static batching.
	/// </summary>
	public class MapArt : MonoBehaviour
	{
		public Camera MainCamera;
		public Camera ZoomedCamera;
		public Camera MainCameraHorizontal;
		public Camera ZoomedCameraHorizontal;

		public Texture CinematicTexture;

		public GameObject[] BatchingUtilityCombine = new GameObject[0];

		[SerializeField]
		private GameObject[] _dayObjects = new GameObject[0];
		[SerializeField]
		private GameObject[] _nightObjects = new GameObject[0];

		/// <summary>
		/// Screens taller than this height-to-width ratio widen the portrait cameras' field of view.
		/// </summary>
		[SerializeField]
		private float _tallAspect = 16f / 9f;

		public void SetNight(bool night)
		{
			foreach (var item in _dayObjects)
			{
				if (item != null)
				{
					item.SetActive(!night);
				}
			}
			foreach (var item in _nightObjects)
			{
				if (item != null)
				{
					item.SetActive(night);
				}
			}
		}

		public void AdaptForTallDevices()
		{
			if (Screen.width <= 0)
			{
				return;
			}
			float aspect = (float)Screen.height / Screen.width;
			if (aspect <= _tallAspect)
			{
				return;
			}
			float scale = aspect / _tallAspect;
			if (MainCamera != null)
			{
				MainCamera.fieldOfView *= scale;
			}
			if (ZoomedCamera != null)
			{
				ZoomedCamera.fieldOfView *= scale;
			}
		}
	}
}
