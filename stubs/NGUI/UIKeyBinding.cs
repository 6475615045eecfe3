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

	const KeyCode RightShift = (KeyCode)303;
	const KeyCode LeftShift = (KeyCode)304;
	const KeyCode RightControl = (KeyCode)305;
	const KeyCode LeftControl = (KeyCode)306;
	const KeyCode RightAlt = (KeyCode)307;
	const KeyCode LeftAlt = (KeyCode)308;

	public KeyCode keyCode = KeyCode.None;
	public Modifier modifier = Modifier.Any;
	public Action action = Action.PressAndClick;

	bool mPress = false;

	bool IsModifierActive()
	{
		bool shift = Input.GetKey(LeftShift) || Input.GetKey(RightShift);
		bool control = Input.GetKey(LeftControl) || Input.GetKey(RightControl);
		bool alt = Input.GetKey(LeftAlt) || Input.GetKey(RightAlt);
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
		// Unlike NGUI's UIKeyBinding, this does not return first while a text input has focus, so
		// bindings fire during typing.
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
