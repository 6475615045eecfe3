/*
 * Modal window for renaming the player: Show fills the input with the current name, OK saves the
 * input, and Cancel writes back the name read at Show. An optional Facebook login puts the
 * account's user name into the input without saving it.
 */
using UnityEngine;
using Facebook.Unity;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class ChangeUsernameModalWindow : UIControllerSubordinate<ModalController>
	{
		[SerializeField] private UIInput _input;
		[SerializeField] private UIButtonAnimator _loginButton;

		private string _oldName;

		public void Start()
		{
			// Keeps only Latin and Cyrillic letters, digits and spaces; returning '\0' tells the
			// NGUI input to drop the character.
			_input.onValidate = delegate(string text, int index, char ch)
			{
				if (ch >= 'A' && ch <= 'Z')
					return ch;
				if (ch >= 'А' && ch <= 'я')
					return ch;
				if (ch >= 'a' && ch <= 'z')
					return ch;
				if (ch >= 'а' && ch <= 'я')
					return ch;
				if (ch >= '0' && ch <= '9')
					return ch;
				if (ch == ' ')
					return ch;

				// Filter out all other characters
				return '\0';
			};
		}

		public void Show()
		{
			Enable();
			Controller.EnableModalMode(0.7f);
			_oldName = Core.PlayerProfile.PlayerName;
			_input.value = _oldName;
			// The login button is offered only while the Facebook user is not signed in.
			_loginButton.Active = !Core.FacebookPlatform.localUser.authenticated;
		}

		public void OnLogin()
		{
			// On standalone builds the Facebook SDK must be initialized before login is tried.
			if (Core.IsStandalone && !FB.IsInitialized)
			{
				return;
			}
			if (Core.FacebookPlatform.localUser.authenticated)
			{
				return;
			}
			Core.FacebookPlatform.localUser.Authenticate(
				delegate(bool result)
				{
					if (result)
					{
						Core.FacebookPlatform.LoadUser(Core.FacebookPlatform.localUser.id,
						                               delegate(UnityEngine.SocialPlatforms.IUserProfile profile)
						                               {
							_input.value = profile.userName;
							_loginButton.Active = false;
						});
					}
				});
		}

		public void OnCancel()
		{
			Core.PlayerProfile.SetName(_oldName);
			Disable();
			Controller.DisableModalMode();
		}

		public void OnOK()
		{
			Core.PlayerProfile.SetName(_input.value);
			Disable();
			Controller.DisableModalMode();
		}
	}
}
