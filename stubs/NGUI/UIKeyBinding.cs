// Stands in for NGUI's UIKeyBinding: turns a key on the keyboard into a press and click on its object.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
	public enum Action
	{
		PressAndClick,
		Select,
		All,
	}

	public enum Modifier
	{
		Any,
		Shift,
		Control,
		Alt,
		None,
	}

	public KeyCode keyCode = KeyCode.None;
	public Modifier modifier = Modifier.Any;
	public Action action = Action.PressAndClick;

	bool mPress = false;

	bool IsModifierActive()
	{
		bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		bool control = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
		bool alt = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
		switch (modifier)
		{
			case Modifier.Shift:
				return shift;
			case Modifier.Control:
				return control;
			case Modifier.Alt:
				return alt;
			case Modifier.None:
				return !shift && !control && !alt;
			default:
				return true;
		}
	}

	protected virtual void Update()
	{
		if (keyCode == KeyCode.None || !IsModifierActive())
			return;

		bool keyDown = Input.GetKeyDown(keyCode);
		bool keyUp = Input.GetKeyUp(keyCode);
		if (keyDown)
			mPress = true;

		if (action == Action.PressAndClick || action == Action.All)
		{
			if (keyDown)
				UICamera.Notify(gameObject, "OnPress", true);
			if (mPress && keyUp)
			{
				UICamera.Notify(gameObject, "OnPress", false);
				UICamera.Notify(gameObject, "OnClick", null);
			}
		}

		if ((action == Action.Select || action == Action.All) && keyUp)
			UICamera.selectedObject = gameObject;

		if (keyUp)
			mPress = false;
	}
}
