/*
 * Shows one quest row in either an active or a locked state. SetData binds a QuestProgress,
 * switches to the active layout and calls UpdateView. UpdateView compares the quest's progress
 * with TaskManager's maximum to choose between the progress bar and the claim button. ShowLocked
 * switches to the locked layout and unbinds the quest, so UpdateView then does nothing. OnClaim
 * forwards the claim click to subscribers of Claim.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class QuestItemView : MonoBehaviour
	{
		[SerializeField]
		private UILabel _nameLabel;
		[SerializeField]
		private UILabel _descriptionLabel;
		[SerializeField]
		private GameObject _rewardGo;
		[SerializeField]
		private TaskRewardView _rewardView;
		[SerializeField]
		private GameObject _claimBtn;
		[SerializeField]
		private UIProgressBar _progressBar;
		[SerializeField]
		private UILabel _progressLabel;
		[SerializeField]
		private GameObject _activeGo;
		[SerializeField]
		private GameObject _lockedGo;

		/// <summary>
		/// Null while the row is locked or before SetData, which makes UpdateView a no-op.
		/// </summary>
		private QuestProgress _quest;

		public event System.Action<QuestItemView> Claim;

		public string QuestName { get; private set; }

		public bool IsLocked { get; private set; }

		public void SetData(QuestProgress quest)
		{
			_quest = quest;
			QuestName = quest.Settings.Name;
			IsLocked = false;

			_activeGo.SetActive(true);
			_lockedGo.SetActive(false);

			_nameLabel.text = TextManager.ParseAndFormat(QuestName);
			_descriptionLabel.text = TaskManager.GetQuestDescription(QuestName);

			UpdateView();
		}

		public void UpdateView()
		{
			if (_quest == null)
			{
				return;
			}

			int progress = _quest.Progress;
			int maxProgress = TaskManager.GetMaxProgressOfQuest(QuestName);
			// Progress at or above the maximum counts as done: the claim button replaces the
			// progress bar.
			bool done = progress >= maxProgress;

			_claimBtn.SetActive(done);
			_progressBar.gameObject.SetActive(!done);
			// Example: progress 3 of 5 gives a bar value of 0.6 and the label "3/5".
			_progressBar.value = (float)progress / maxProgress;
			_progressLabel.text = string.Format("{0}/{1}", progress, maxProgress);
		}

		public void ShowLocked(int unlockLevel)
		{
			IsLocked = true;
			// Dropping all Claim subscribers means a locked row cannot raise claims from handlers
			// added for its earlier quest.
			Claim = null;
			_quest = null;
			QuestName = null;

			_activeGo.SetActive(false);
			_lockedGo.SetActive(true);

			_nameLabel.text = TextManager.ParseAndFormat("locked_quest_title");
			_descriptionLabel.text = TextManager.ParseAndFormat("locked_quest_description", unlockLevel);
		}

		public void ShowReward()
		{
			// Clones the reward view into the tasks window's reward panel, so the floating "+1
			// Keys" effect is drawn in that panel rather than in this row.
			var obj = NGUITools.AddChild(Ui.Get<WindowController>().TasksWindow.PanelForRewards.gameObject, _rewardView.gameObject);
			var view = obj.GetComponent<TaskRewardView>();
			view.Init("+1", ResourceTypes.Keys, null);
			obj.SetActive(true);

			// The position tween lasts 1.5 s and destroys the clone when it finishes. The alpha
			// tween starts after 0.5 s and lasts 1 s, so both end together.
			var tween = UITweener.Begin<TweenPosition>(obj, 1.5f);
			tween.from = _rewardGo.transform.position;
			tween.worldSpace = true;
			// The rise is 0.1 in world units because worldSpace is set.
			tween.to = _rewardGo.transform.position + new Vector3(0f, 0.1f, 0f);
			tween.method = UITweener.Method.EaseInOut;
			tween.AddOnFinished(() => Object.DestroyImmediate(obj));

			var tween2 = UITweener.Begin<TweenAlpha>(obj, 1f);
			tween2.from = 1;
			tween2.to = 0;
			tween2.method = UITweener.Method.EaseInOut;
			tween2.delay = 0.5f;

			tween.PlayForward();
			tween2.PlayForward();
		}

		public void OnClaim()
		{
			if (Claim != null) Claim(this);
		}
	}
}
