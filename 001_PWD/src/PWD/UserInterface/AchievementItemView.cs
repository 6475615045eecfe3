/*
 * Shows one group of tiered achievements as a single row. SetData picks the tier to display: the
 * first one that is unfinished, or finished but unclaimed. From that tier it fills the labels, the
 * star strip, the reward, the progress bar and the claim button. A tier counts as claimed when its
 * ClaimedTime differs from the default DateTime. UpdateView reruns SetData on the same list, the
 * claim and share handlers raise events carrying this view, and ShowReward plays a floating reward
 * number.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class AchievementItemView : MonoBehaviour
	{
		[SerializeField]
		private UILabel _nameLabel;

		[SerializeField]
		private UILabel _descriptionLabel;

		[SerializeField]
		private GameObject _rewardGo;

		[SerializeField]
		private UILabel _rewardCountLabel;

		[SerializeField]
		private TaskRewardView _rewardView;

		[SerializeField]
		private GameObject _claimBtn;

		[SerializeField]
		private GameObject _shareBtn;

		[SerializeField]
		private UIProgressBar _progressBar;

		[SerializeField]
		private UILabel _progressLabel;

		[SerializeField]
		private GameObject _completedGo;

		[SerializeField]
		private GameObject _stars3Container;

		/// <summary>
		/// Earned-star objects for groups of up to three tiers, paired by index with
		/// _deactiveStars3.
		/// </summary>
		[SerializeField]
		private GameObject[] _activeStars3;

		[SerializeField]
		private GameObject[] _deactiveStars3;

		[SerializeField]
		private GameObject _stars9Container;

		[SerializeField]
		private GameObject[] _activeStars9;

		[SerializeField]
		private GameObject[] _deactiveStars9;

		/// <summary>
		/// The list is held by reference, so UpdateView sees any changes the caller made to it.
		/// </summary>
		private List<AchieveProgress> _achievements;

		/// <summary>
		/// Index into _achievements of the tier being shown; set only by SetData and read by the
		/// Current* properties.
		/// </summary>
		private int _currentIndex;

		public event Action<AchievementItemView> Claim;

		public event Action<AchievementItemView> FbShare;

		public string Group { get; private set; }

		public int Priority { get; private set; }

		public GameObject BtnShare { get { return _shareBtn; } }

		public string CurrentAchivementKey { get { return _achievements[_currentIndex].Settings.Name; } }

		public string CurrentAchivementLocKey { get { return _achievements[_currentIndex].Settings.AchieveLocalizationKey; } }

		public AchieveProgress CurrentAchivementProgress { get { return _achievements[_currentIndex]; } }

		/// <summary>
		/// Needs at least one achievement, since tier 0 is always read. Groups of three or fewer
		/// tiers use the 3-star strip, larger groups the 9-star strip.
		/// </summary>
		public void SetData(string group, List<AchieveProgress> achievements)
		{
			Group = group;
			_achievements = achievements;

			GameObject[] earnedStars;
			GameObject[] unearnedStars;

			if (_achievements.Count <= 3)
			{
				_stars3Container.SetActive(true);
				_stars9Container.SetActive(false);
				earnedStars = _activeStars3;
				unearnedStars = _deactiveStars3;
			}
			else
			{
				_stars9Container.SetActive(true);
				_stars3Container.SetActive(false);
				earnedStars = _activeStars9;
				unearnedStars = _deactiveStars9;
			}

			// Both buttons start hidden; only the claim button is turned back on below, for a
			// completed but unclaimed tier.
			_claimBtn.SetActive(false);
			_shareBtn.SetActive(false);

			// Current index by progress state
			_currentIndex = 0;
			// Stops at the first unfinished or unclaimed tier, e.g. [claimed, completed unclaimed,
			// unfinished] gives 1. If every tier is claimed, the assignment at the end of each
			// pass leaves the last index.
			for (int i = 0; i < _achievements.Count; i++)
			{
				if (_achievements[i].Completed)
				{
					if (_achievements[i].ClaimedTime == new DateTime())
					{
						_currentIndex = i;
						break;
					}
				}
				else
				{
					_currentIndex = i;
					break;
				}
				_currentIndex = i;
			}

			_nameLabel.text = TextManager.ParseAndFormat(_achievements[_currentIndex].Settings.AchieveLocalizationKey);
			
			_descriptionLabel.text = _achievements[_currentIndex].Settings.GetLocalizedDescription(null);

			// True only when the shown tier is the last one and already claimed, which the loop
			// above reaches only when every tier is claimed.
			bool isCompletedAll = _currentIndex == _achievements.Count - 1 && _achievements[_currentIndex].Completed && _achievements[_currentIndex].ClaimedTime != new DateTime();

			// Turn on earned and unearned stars
			for (int i = 0; i < earnedStars.Length && i < unearnedStars.Length; i++)
			{
				// Stars before the shown tier are earned, the shown tier's star is earned only
				// once claimed, and later stars stay unearned. Stars past the end of the shorter
				// array are left as they were.
				if (i < _currentIndex || isCompletedAll)
				{
					earnedStars[i].SetActive(true);
					unearnedStars[i].SetActive(false);
				}
				else if (i == _currentIndex)
				{
					if (_achievements[_currentIndex].Completed && _achievements[_currentIndex].ClaimedTime != new DateTime())
					{
						earnedStars[i].SetActive(true);
						unearnedStars[i].SetActive(false);
					}
					else
					{
						earnedStars[i].SetActive(false);
						unearnedStars[i].SetActive(true);
					}
				}
				else
				{
					earnedStars[i].SetActive(false);
					unearnedStars[i].SetActive(true);
				}
			}

			if( isCompletedAll )
			{
				_completedGo.SetActive(true);
				_rewardGo.SetActive(false);
				_progressBar.gameObject.SetActive(false);
			}
			else
			{
				_completedGo.SetActive(false);
				_rewardGo.SetActive(true);

				_rewardCountLabel.text = _achievements[_currentIndex].Settings.Reward.ToString();

				if( !_achievements[_currentIndex].Completed )
				{
					_progressBar.gameObject.SetActive(true);
					// Fraction done, e.g. Progress 3 of MaxProgress 10 gives 0.3 and the label
					// "3/10".
					_progressBar.value = ((float)_achievements[_currentIndex].Progress) / ((float)_achievements[_currentIndex].Settings.MaxProgress);
					_progressLabel.text = string.Format("{0}/{1}", _achievements[_currentIndex].Progress, _achievements[_currentIndex].Settings.MaxProgress);
				}
				else if( _achievements[_currentIndex].ClaimedTime == new DateTime() )
				{
					_progressBar.gameObject.SetActive(false);
					_claimBtn.SetActive(true);
				}
				else
				{
					_progressBar.gameObject.SetActive(false);
				}
			}

			
			// Taken from the shown tier, so a group's sort position changes as its tiers are
			// claimed.
			Priority = _achievements[_currentIndex].Settings.Index;
		}

		public void UpdateView()
		{
			SetData(Group, _achievements);
		}

		public void ShowReward()
		{
			CreateAddResourcesAnimation(_rewardGo.transform, "+" + _achievements[_currentIndex].Settings.Reward);
		}

		/// <summary>
		/// Spawns a copy of the reward view under the tasks window's reward panel as a Premium
		/// amount. It moves up 0.1 world units from tr over 1.5 s and fades out over 1 s after a
		/// 0.5 s delay, so both end together. The copy is destroyed when the move finishes.
		/// </summary>
		private void CreateAddResourcesAnimation(Transform tr, string value)
		{
			var go = NGUITools.AddChild(Ui.Get<WindowController>().TasksWindow.PanelForRewards.gameObject, _rewardView.gameObject);
			var taskRewardView = go.GetComponent<TaskRewardView>();
			taskRewardView.Init(value, ResourceTypes.Premium, null);
			go.SetActive(true);

			TweenPosition position = UITweener.Begin<TweenPosition>(go, 1.5f);
			position.from = tr.position;
			position.worldSpace = true;
			position.to = new Vector3(tr.position.x, tr.position.y + 0.1f, 0f);
			position.method = UITweener.Method.EaseInOut;
			position.AddOnFinished(delegate
			{
				DestroyImmediate(go);
			});

			TweenAlpha alpha = UITweener.Begin<TweenAlpha>(go, 1.0f);
			alpha.from = 1f;
			alpha.to = 0f;
			alpha.method = UITweener.Method.EaseInOut;
			alpha.delay = 0.5f;

			position.PlayForward();
			alpha.PlayForward();
		}

		/// <summary>
		/// Raised only when something is subscribed; the listener reads the tier through
		/// CurrentAchivementKey and the related properties.
		/// </summary>
		public void OnClaim()
		{
			if (Claim != null)
			{
				Claim(this);
			}
		}

		public void OnShare()
		{
			if (FbShare != null)
			{
				FbShare(this);
			}
		}
	}
}
