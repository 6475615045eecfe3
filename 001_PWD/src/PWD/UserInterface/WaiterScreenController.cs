/*
 * Modal waiting overlay that locks the UI on the Modal layer while shown and unlocks it in Hide.
 * Show displays a message at once over a dimmed or opaque background. ShowInSession swaps in a
 * separate background and fades the panel in with a tweener.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class WaiterScreenController : UIController
	{
		/// <summary>
		/// About 0.8 alpha for the dimmed background.
		/// </summary>
		const float BaseTransparency = 205f / 255f;

		[SerializeField] GameObject _root;
		[SerializeField] UILabel _textLabel;
		[SerializeField] UIBasicSprite _bg;
		[SerializeField] UIBasicSprite _sprite;
		[SerializeField] UITweener _fadeTweener;
		[SerializeField] UIPanel _fadePanel;
		[SerializeField] GameObject _sessionBg;
		[SerializeField] UIWidget _wheelRoot;

		protected override void Awake()
		{
			base.Awake();
			_root.SetActive(false);
			_bg.alpha = BaseTransparency;
			_fadeTweener.enabled = false;
		}

		public void Show(bool transparent = true)
		{
			Show(TextManager.ParseAndFormat("waiter_screen_please_wait"), transparent);
		}

		public void Show(string msg, bool transparent = true)
		{
			// Stops any fade left over from ShowInSession so it cannot overwrite the panel alpha
			// set below.
			_fadeTweener.enabled = false;

			_sessionBg.SetActive(false);

			_textLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
			_textLabel.text = msg;
			_textLabel.ProcessText();

			_bg.enabled = true;
			_bg.alpha = transparent ? BaseTransparency : 1f;

			Ui.LockUiByLayer(gameObject, "Modal");

			_fadePanel.alpha = 1f;
			_root.SetActive(true);

			AlignText();
		}

		public void ShowInSession()
		{
			_textLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
			_textLabel.text = TextManager.ParseAndFormat("waiter_screen_please_wait");
			_textLabel.ProcessText();

			_sessionBg.SetActive(true);
			_bg.enabled = false;

			Ui.LockUiByLayer(gameObject, "Modal");

			// Change value from 0 to 0.01f for fixing crash on iPhone5
			_fadePanel.alpha = 0.01f;
			_root.SetActive(true);

			AlignText();

			_fadeTweener.enabled = true;
			_fadeTweener.ResetToBeginning();
			_fadeTweener.PlayForward();
		}

		/// <summary>
		/// The label was sized freely so its width is the one-line width. If that is over 900, the
		/// width is fixed at 900 and the text wraps by growing in height. The wheel's anchors are
		/// then updated to the new size.
		/// </summary>
		private void AlignText()
		{
			if (_textLabel.width > 900)
			{
				_textLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
				_textLabel.width = 900;
				_textLabel.ProcessText();
			}

			_wheelRoot.ResetAndUpdateAnchors();
		}

		public void Hide()
		{
			_fadeTweener.enabled = false;
			_root.SetActive(false);
			Ui.UnlockByLayer(gameObject);
		}

		public override void Reset()
		{
		}
	}
}
