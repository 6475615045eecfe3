/*
 * Carries loot to show page by page, one page per array, plus an optional close callback; both
 * constructors set the same tinted animation options with all cameras disabled.
 */
using System;
using System.Collections.Generic;


namespace PWD.UserInterface
{
	public class SimpleLootWindowContext : WindowContext
	{
		public List<ICardInstance[]> Loot { get; private set; }
		public Action OnClose { get; private set; }
		
		public SimpleLootWindowContext(ICardInstance[] loot, Action onClose = null)
		{
			Loot = new List<ICardInstance[]> {loot};
			OnClose = onClose;
			AnimOptions = new WindowAnomationOptions()
			{
				ShowTint = true,
				TintLayer = 6,
				DisableAllCameras = true,
			};
		}
		
		/// <summary>
		/// Copies the sequence into a new list, one page per array.
		/// </summary>
		public SimpleLootWindowContext(IEnumerable<ICardInstance[]> loot, Action onClose = null)
		{
			Loot = new List<ICardInstance[]>();
			Loot.AddRange(loot);
			OnClose = onClose;
			AnimOptions = new WindowAnomationOptions()
			{
				ShowTint = true,
				TintLayer = 6,
				DisableAllCameras = true,
			};
		}
	}
}
