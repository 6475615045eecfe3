/*
 * Fills a mailbox row for a PvP attack on the player's mine. SetMsg picks the title, text and
 * icons from who won and from the message type, resolves the mine sprite from the world-map point,
 * and then clears the selection. UpdateStatus sets the buttons, the new marker and the time label
 * from the reward, the selection and the read state. It runs every frame through Update as well as
 * on each selection change. Clicks mark the message read and call the callbacks given to SetMsg;
 * TakeReward also collects the reward through the profile before refreshing.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class MailboxPvPMessage : MailboxMessage
	{
		public PvpAttackDisplayInfoMessage Msg
		{
			get { return _msg; }
		}

		public GameObject GoToButtonGo { get { return _goToButton; } }

		public GameObject CollectButtonGo { get { return _collectButton; } }

		[SerializeField]
		private GameObject _successGo;

		[SerializeField]
		private GameObject _failGo;

		[SerializeField]
		private GameObject _goToButton;

		[SerializeField]
		private GameObject _collectButton;

		[SerializeField]
		private GameObject _deleteButton;

		[SerializeField]
		private UILabel _collectLabel;

		[SerializeField]
		private UIAtlasedSprite _collectIcon;

		[SerializeField]
		private GameObject _selectionGo;

		[SerializeField]
		private System.Collections.Generic.List<UIAtlasedSprite> _mineSprites;
		/// <summary>
		/// Resolved in SetMsg and reused by ShowInfo, so the popup shows the same mine sprite as
		/// the row.
		/// </summary>
		private string _mineSpriteName;

		[SerializeField]
		private UIBasicSprite _newLabel;

		[SerializeField]
		private UILabel _title;

		[SerializeField]
		private UILabel _text;

		[SerializeField]
		private UILabel _timeLabel;

		private PvpAttackDisplayInfoMessage _msg;

		private Action<MailboxPvPMessage> _clickCallback;
		private Action<MailboxPvPMessage> _collectCallback;
		private Action<MailboxPvPMessage> _deleteCallback;

		public void SetMsg(StoredUiMessage uiMessage, Action<MailboxPvPMessage> callback, Action<MailboxPvPMessage> collectCallback, Action<MailboxPvPMessage> deleteCallback)
		{
			StoredMessage = uiMessage;
			SecondsSinceCreated = (int)(Core.PlayerProfile.CurrentTime - StoredMessage.TimeAddedUtc).TotalSeconds;

			_msg = StoredMessage.Container.Message as PvpAttackDisplayInfoMessage;

			// Success is the defender's view and shows whenever the attacker did not win.
			_successGo.SetActive(!_msg.AttackerWon);
			_failGo.SetActive(_msg.AttackerWon);

			if (!_msg.AttackerWon)
			{
				if (_msg.OpponentGaveUp)
				{
					_title.text = TextManager.ParseAndFormat("mailbox_gaveup_title");
					_text.text = TextManager.ParseAndFormat("mailbox_gaveup_message", _msg.AttackerName);
				}
				else
				{
					if (_msg.Type == PvpInfoMessageType.ReduceMineLevel)
					{
						_title.text = TextManager.ParseAndFormat("mailbox_reduce_mine_level_title");
						_text.text = TextManager.GetText("mailbox_reduce_mine_level_message");
						_collectIcon.SetSpriteName("money_icon");
					}
					else
					{
						_title.text = TextManager.ParseAndFormat("mailbox_def_message");
						_text.text = string.Empty;
					}
				}
			}
			else
			{
				_title.text = TextManager.ParseAndFormat("mailbox_capture_message");
				_text.text = string.Empty;
			}

			_clickCallback = callback;
			_collectCallback = collectCallback;
			_deleteCallback = deleteCallback;

			// This default sprite is kept unless the mine point is found on the world map and
			// produces an essence.
			_mineSpriteName = "mine_silver";

			WorldMapPoint wmPoint = Ui.Get<WorldmapUIController>().GetWMPoint(_msg.MinePointName);
			if ((wmPoint != null))
			{
				MapPointState state = wmPoint.GetComponent<WorldMapPoint>().GetState();
				var minePointState = state as MinePointState;
				if (minePointState != null)
				{
					PlayerResourceType resType = minePointState.GetResourceType();
					if (resType.Type == ResourceTypes.Essence)
					{
						var resName = resType.EssenceType.ToString().ToLower();
						// An essence type X gives mine_x. The collect icon switches to essences_x
						// only when the attacker won.
						_mineSpriteName = string.Format("mine_{0}", resName);
						
						if (_msg.AttackerWon)
							_collectIcon.SetSpriteName(string.Format("essences_{0}", resName));
					}
				}
			}

			UpdateSprite();
			// Setting Selected runs UpdateStatus and hides the selection marker, so a reused row
			// starts unselected.
			Selected = false;
		}

		private void UpdateSprite()
		{
			foreach (var mineSprite in _mineSprites)
			{
				mineSprite.MarkAsChanged();
				mineSprite.SetSpriteName(_mineSpriteName);
				mineSprite.ForceRedrawAndSnap();
			}
		}

		private void UpdateStatus()
		{
			_newLabel.enabled = !StoredMessage.WasRead;

			_collectLabel.text = _msg.PrimeReward.ToString();
			// Collect shows while a prime reward is pending. Go-to and delete show only on the
			// selected row once nothing is left to collect, and go-to also needs the attacker to
			// have won or the message to carry details.
			_collectButton.SetActive(_msg.PrimeReward > 0);
			_goToButton.SetActive(_selected && _msg.PrimeReward <= 0 && (_msg.AttackerWon || !_msg.WithoutDetails()));
			_deleteButton.SetActive(_selected && !(_msg.PrimeReward > 0));

			if (_timeLabel.gameObject.activeSelf)
				_timeLabel.gameObject.SetActive(false);

			// The time label shows only when an attack time is set and already lies in the past by
			// profile time; otherwise it stays hidden.
			if (_msg.AttackTimeUtc != default(DateTime) && _msg.AttackTimeUtc < Core.PlayerProfile.CurrentTime)
			{
				if (!_timeLabel.gameObject.activeSelf)
					_timeLabel.gameObject.SetActive(true);

				_timeLabel.text = Core.GetStringAgo(_msg.AttackTimeUtc);
			}
			else if (_timeLabel.gameObject.activeSelf)
				_timeLabel.gameObject.SetActive(false);
		}

		protected void Update()
		{
			UpdateStatus();
		}

		public void OnClick()
		{
			Core.PlayerProfile.MarkMessageAsRead(StoredMessage);
			// The tutorial trigger fires only when the stored message is a PvpAttackMessage.
			var msgToShow = StoredMessage.Container.Message as PvpAttackMessage;
			if (msgToShow != null)
				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.LetterAboutCaptureMine);
			if (_clickCallback != null)
				_clickCallback(this);
		}

		public override bool Selected
		{
			get { return (_selected); }
			set
			{
				// There is no change check here, so every assignment refreshes the status and the
				// selection marker.
				_selected = value;
				UpdateStatus();
				_selectionGo.SetActive(_selected);
			}
		}

		public void ShowInfo()
		{
			Ui.Get<WindowController>().MailboxPopUp.Show(_msg, _mineSpriteName);
		}

		public void OnClickDelete()
		{
			if (_deleteCallback != null)
				_deleteCallback(this);
		}

		public override bool MarkedAsNew
		{
			get { return (!StoredMessage.WasRead); }
		}

		public void TakeReward()
		{
			// Marks the message read, collects through the profile and requests a commit before
			// refreshing, so the collect callback sees the refreshed row.
			Core.PlayerProfile.MarkMessageAsRead(StoredMessage);
			Core.PlayerProfile.CollectPVPAttackMessageReward(_msg);
			Core.Client.RequestProfileCommit(10);
			UpdateStatus();
			if (_collectCallback != null)
				_collectCallback(this);
		}

		public void FocusOnPoint()
		{
			Ui.Get<WorldmapUIController>().StartGoToPoint(_msg.MinePointName);
		}
	}
}
