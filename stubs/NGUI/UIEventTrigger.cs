// Stands in for NGUI's UIEventTrigger: runs its delegates when its object is clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	static UIEventTrigger current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (current != null)
			return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}
