/*
 * Tells one IDismissOnMissClick object when a selection lands outside it, by hooking NGUI's
 * UICamera.onSelect.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public class MissClickController
	{
		public bool IgnoreEvents;
		public IDismissOnMissClick ControlledObject;
		
		public MissClickController()
		{
			// Assigning replaces any previous handler, so the last instance built receives all
			// selections.
			UICamera.onSelect = OnSelected;
		}

		public void ForceReset()
		{
			if (ControlledObject != null)
				ControlledObject.ForceReset();
			OnSelected(null, true);
		}

		public void OnSelected(GameObject go, bool selected)
		{
			if (!selected)
				return;
			if (IgnoreEvents)
				return;
			if (ControlledObject == null)
				return;
			if (ControlledObject.GObject == go)
				return;
			// A null object means nothing was selected, and this is treated as a click outside.
			if (go == null)
			{
				ControlledObject.MissClick();
			}
			else
			{
				SelectableChildClick selectAblChildClick = go.GetComponent<SelectableChildClick>();
				if (selectAblChildClick != null && selectAblChildClick.Target == ControlledObject.GObject)
					return;
				UIEventTrigger uiEvT = go.GetComponent<UIEventTrigger>();
				// A trigger whose every click handler targets the controlled object counts as
				// being inside it.
				if (uiEvT != null && uiEvT.onClick.Count > 0 && uiEvT.onClick.TrueForAll(del => del.target.gameObject == ControlledObject.GObject))
					return;
				ControlledObject.MissClick();
			}
		}
	}
}
