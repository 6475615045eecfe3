using UnityEngine;

namespace PWD.UserInterface 
{
	/// <summary>
	/// Trick that helps proper erform animation with pause
	/// Attach this component to object and link it's Animation
	/// </summary>
	public class UnscaledTimeAnimation : MonoBehaviour
	{
		public Animation Animation;

		private bool _isPlaying;
		private float _currentTimeScale;

		void Update()
		{
			if (_isPlaying != Animation.isPlaying)
			{
				_isPlaying = Animation.isPlaying;
				_currentTimeScale = -1f;
			}
            
			if (_isPlaying && _currentTimeScale != Time.timeScale)
			{
				_currentTimeScale = Time.timeScale;
				var state = Animation[Animation.clip.name];
				state.speed = 1f/_currentTimeScale;
			}
		}
	}
}
