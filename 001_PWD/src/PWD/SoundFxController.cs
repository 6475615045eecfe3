using UnityEngine;

namespace PWD {
	/// <summary>
	/// Основной контроллер асновных звуков эффектов
	/// </summary>
	public class SoundFxController : FxController, IWithSound {
		#region IWithSound
        /// <summary>
		/// Источник звука
		/// </summary>
		public AudioSource Source;
        /// <summary>
		/// Приоритет воспроизведения звука
		/// </summary>
		public int Priority;
        /// <summary>
		/// Воспроизводить всегда
		/// </summary>
		public bool PlayAlways;
        /// <summary>
		/// Проверять на паузу
		/// </summary>
	    public bool CheckPause;
		private bool _paused;

		/// <summary>
		/// Источник звука
		/// </summary>
		AudioSource IWithSound.Source {
			get { return Source; }
		}

		/// <summary>
		/// Приоритет воспроизведения звука
		/// </summary>
		int IWithSound.Priority {
			get { return Priority; }
		}

		/// <summary>
		/// Воспроизводить всегда
		/// </summary>
		bool IWithSound.PlayAlways {
			get { return PlayAlways; }
		}

		/// <summary>
		/// Зацикленный или нет
		/// </summary>
	    public bool Looped {
	        get { return false; }
	    }
		#endregion

		/// <summary>
		/// Вызывается при инициализации
		/// </summary>
		protected override void OnInit() {
			if (Source.clip == null) {
				NeedToDispose = true;
				enabled = false;
			} else if (AudioManager.Instance != null) {
				AudioManager.Instance.AddToSoundPool(this);
			}
		}

		/// <summary>
		/// Вызывается при освобождении ресурсов
		/// </summary>
		/// <param name="disposed">Контролллер был освобожден или нет</param>
		protected override void OnDispose(bool disposed) {
			if (!disposed && Source.clip != null && AudioManager.Instance != null) {
				AudioManager.Instance.RemoveFromSoundPool(this);
			}
		}

		/// <summary>
		/// Включение\отключение звука
		/// </summary>
		/// <param name="flag">Значение</param>
		public void SetEnable(bool flag) {
			NeedToDispose = !flag;
			enabled = flag;
		}

		/// <summary>
		/// Обновление состояние при возвращении в пулл
		/// </summary>
		public override void Reset() {
			base.Reset();
			enabled = true;
		}

		private void Update() {
			if (CheckPause && View != null && View.Owner != null && View.Owner.Paused != _paused) {
				_paused = View.Owner.Paused;
				if (_paused) {
					Source.Pause();
				} else { 
					Source.UnPause();
				}
			}


			if (!_paused && !Source.isPlaying) {
				NeedToDispose = true;
				enabled = false;
			}
		}
	}
}
