/*
 * Activates the Activates objects and deactivates the Deactivates objects while the owner's value
 * for ModifierType is above zero, and does the reverse otherwise. It writes to the objects only
 * when that result changes.
 */
using UnityEngine;

namespace PWD
{
	public class ModifierActiveController : FxController
	{
		public GameObject[] Activates;
		public GameObject[] Deactivates;
		public ModifierTypes ModifierType;

		private bool? _activated;

		private void Update()
		{
			if (!(View == null) && View.Owner != null && View.Owner.State != EntityStates.PendingDestroy)
			{
				// A modifier value of exactly zero counts as inactive.
				bool flag = View.Owner.Modifiers.GetValue(ModifierType) > 0f;
				if (_activated != flag || !_activated.HasValue)
				{
					_activated = flag;
					if (Activates != null)
					{
						for (int i = 0; i < Activates.Length; i++)
						{
							Activates[i].SetActive(flag);
						}
					}
					if (Deactivates != null)
					{
						for (int j = 0; j < Deactivates.Length; j++)
						{
							Deactivates[j].SetActive(!flag);
						}
					}
				}
			}
		}
	}
}
