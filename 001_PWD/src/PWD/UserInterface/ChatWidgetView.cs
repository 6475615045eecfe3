/*
 * Chat button widget with an unread badge and a message preview that hides itself three seconds
 * after showing. Clicking it clears both and opens the chat window through the window stack.
 */
using System.Collections;

using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class ChatWidgetView : CommonView
	{
		[SerializeField]
		protected ChatMessageViewSettings settings;

		[Space]
		[SerializeField]
		protected GameObject badgeObject;

		[SerializeField]
		protected GameObject messageObject;

		[SerializeField]
		protected UILabel messageText;

		private Coroutine _hideCoroutine;

		private void Awake()
		{
			badgeObject.SetActive(false);
			messageObject.SetActive(false);
		}

		/// <summary>
		/// Disabling stops the object's coroutines, so the preview is hidden here rather than left
		/// on with no timer.
		/// </summary>
		private void OnDisable()
		{
			HideMessage();
		}

		public void ShowBadge()
		{
			badgeObject.SetActive(true);
		}

		public void ShowMessage(ChatMessage message)
		{
			// Unity cannot start a coroutine on an inactive object, so previews are dropped while
			// the widget is hidden.
			if(!gameObject.activeInHierarchy)
			{
				return;
			}

			// Cancels any earlier timer so it cannot hide this newer preview early.
			HideMessage();

			messageObject.SetActive(true);
			messageText.text = settings.FormatMessage(message);
			_hideCoroutine = StartCoroutine(HideMessageTimeout());
		}

		public void OnClickHandler()
		{
			HideMessage();
			badgeObject.SetActive(false);

			var context = new ChatWindowContext();
			Ui.ShowWindow(context);
		}

		private IEnumerator HideMessageTimeout()
		{
			yield return new WaitForSeconds(3.0f);
			
			HideMessage();
		}

		private void HideMessage()
		{
			if(_hideCoroutine != null)
			{
				StopCoroutine(_hideCoroutine);
				_hideCoroutine = null;
			}
			
			messageObject.SetActive(false);
		}
	}
}
