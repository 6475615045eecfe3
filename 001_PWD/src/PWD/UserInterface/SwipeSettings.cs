namespace PWD.UserInterface
{
	public class SwipeSettings
	{
		public const float DEFAULT_PRESWIPE_OFFSET = 100f;
		public const float DEFAULT_SWIPE_SPEED = 4000f;

		public SwipeSettings()
		{
			PreswipeOffset = DEFAULT_PRESWIPE_OFFSET;
			SwipeSpeed = DEFAULT_SWIPE_SPEED;
		}

		/// <summary>
		/// Смещение от центрального виджета до свайпа
		/// </summary>
		public float PreswipeOffset { get; set; }
		/// <summary>
		/// Скорость свайпа
		/// </summary>
		public float SwipeSpeed { get; set; }
		/// <summary>
		/// X координата левого виджета
		/// </summary>
		public float LeftX { get; set; }
		/// <summary>
		/// X координата правого виджета
		/// </summary>
		public float RightX { get; set; }
		/// <summary>
		/// Коэффициент приближения контрола к координатам свайпа
		/// </summary>
		public float Adjustment { get; set; }
		/// <summary>
		/// Смещение по X параметра по умолчанию
		/// </summary>
		public float XOffset { get; set; }
	}
}
