/*
 * Pairs a tutorial hint's state with its settings: when it activates and deactivates, its
 * priority, title, descriptions, images and time spans.
 */
namespace PWD
{
	public class TutorialHelperSettings
	{
		public string Key;
		public TutorialScreens Screen;
		public TutorialHelperTriggers ActivationTrigger;
		public float ActivationMinValue;
		public TutorialHelperTriggers DeactivationTrigger;
		public int Priority;
		public string Title;
		public string[] Descriptions;
		public string[] Images;
		public float[] TimeSpans;
	}

	public class TutorialHelper
	{
		/// <summary>
		/// Looks up the settings by key in SettingsStorage and then uses the settings-based
		/// constructor.
		/// </summary>
		public TutorialHelper(string key, TutorialHelperStates state)
			: this(SettingsStorage.GetTutorialHelperSettings(key), state)
		{
		}

		public TutorialHelper(TutorialHelperSettings setting, TutorialHelperStates state)
		{
			State = state;
			Settings = setting;
		}

		/// <summary>
		/// Read from Settings, so it fails if the settings object is null.
		/// </summary>
		public string Key
		{
			get { return Settings.Key; }
		}

		public TutorialHelperStates State { get; set; }

		public TutorialHelperSettings Settings { get; private set; }
	}
}
