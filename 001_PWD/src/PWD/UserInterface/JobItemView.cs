/*
 * Shows one row of a job list. SetData takes a group's chain of job progress entries, picks the
 * one to display, and fills the name, stars, reward, progress bar or claim button, and a sort
 * Priority from it. ShowLocked turns the row into a locked placeholder instead: it drops the job
 * list, so CurrentJobKey and CurrentJobProgress return null, and removes Claim subscribers.
 * ShowReward works on the entry chosen by the last SetData, so SetData must have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using BELVANEX.UserInterface;
namespace PWD.UserInterface
{
	public class JobItemView : MonoBehaviour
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
		private UIAtlasedSprite _rewardSprite;
		[SerializeField]
		private TaskRewardView _rewardView;
		[SerializeField]
		private GameObject _claimBtn;
		[SerializeField]
		private UIProgressBar _progressBar;
		[SerializeField]
		private UILabel _progressLabel;
		[SerializeField]
		private UILabel _completedLabel;
		[SerializeField]
		private GameObject _outdatedGo;
		[SerializeField]
		private GameObject _starsContainer;
		[SerializeField]
		private GameObject[] _activeStars;
		[SerializeField]
		private GameObject[] _deactiveStars;
		[SerializeField]
		private GameObject _activeGo;
		[SerializeField]
		private GameObject _lockedGo;

		public event System.Action<JobItemView> Claim;

		public string Group { get; private set; }

		public int Priority { get; private set; }

		public bool IsLocked { get; private set; }

		/// <summary>
		/// Both getters read the entry chosen by SetData and return null before any SetData or
		/// after ShowLocked.
		/// </summary>
		public string CurrentJobKey { get{ return _jobs != null ? _jobs [_currentIndex].Settings.Name : null; } }

		public JobProgress CurrentJobProgress { get{ return _jobs != null ? _jobs [_currentIndex] : null; } }

		private List<JobProgress> _jobs;

		private int _currentIndex;

		/// <summary>
		/// The name is the localized "job_{essence}_0" text plus one 'I' for each quality step and
		/// one more, so Quality 2 gives "III".
		/// </summary>
		private void UpdateNameAndDescription(TaskSettings jobSettings, EssenceTypes essenceType)
		{
			var stars = TextManager.ParseAndFormat(string.Format("job_{0}_{1}", essenceType, 0)) + " ";
			for (var i = 0; i <= jobSettings.Quality; i++)
			{
				stars += 'I';
			}
			_nameLabel.text = stars;
			_descriptionLabel.text = jobSettings.GetLocalizedDescription(null);
		}

		public void SetData(string group, List<JobProgress> jobs, int newQualityUnlockLevel)
		{
			_activeGo.SetActive(true);

			Group = group;
			_jobs = jobs;
			_claimBtn.SetActive(false);

			_currentIndex = 0;

			// Selects the first entry that is either finished but unclaimed or still in progress,
			// skipping entries that are finished and claimed. If every entry is finished and
			// claimed, the index ends on the last one. Example: claimed, 3/10, 0/10 gives index 1.
			for (int i = 0; i < jobs.Count; i++)
			{
				if (jobs[i].Progress >= jobs[i].Settings.MaxProgress && !jobs[i].Claimed)
				{
					_currentIndex = i;
					break;
				}
				
				if (jobs[i].Progress < jobs[i].Settings.MaxProgress)
				{
					_currentIndex = i;
					break;
				}

				_currentIndex = i;
			}

			// True only when the chain is used up, meaning the chosen entry is the last one and is
			// already claimed.
			var allCompleted = _currentIndex == jobs.Count - 1 && jobs[_currentIndex].Claimed;

			_starsContainer.SetActive(true);
			// Stars below the quality are lit, the star at the quality lights only once the job is
			// claimed, and later stars stay dark. For example, quality 1 unclaimed with three
			// stars lights star 0 only. The loop stops at the shorter of the two arrays.
			for (int i = 0; i < _activeStars.Length && i < _deactiveStars.Length; i++)
			{
				if (i < jobs[_currentIndex].Settings.Quality)
				{
					_activeStars[i].SetActive(true);
					_deactiveStars[i].SetActive(false);
				}
				else if (i == jobs[_currentIndex].Settings.Quality)
				{
					if (_jobs[_currentIndex].Claimed)
					{
						_activeStars[i].SetActive(true);
						_deactiveStars[i].SetActive(false);
					}
					else
					{
						_activeStars[i].SetActive(false);
						_deactiveStars[i].SetActive(true);
					}
				}
				else
				{
					_activeStars[i].SetActive(false);
					_deactiveStars[i].SetActive(true);
				}
			}

			_outdatedGo.SetActive(_jobs[_currentIndex].Outdated);

			if (allCompleted)
			{
				_completedLabel.gameObject.SetActive(true);
				_rewardGo.SetActive(false);
				_progressBar.gameObject.SetActive(false);
				// With a positive unlock level, the label shows that level and the name previews
				// the settings for Quality + 1. When no such settings exist, the current ones are
				// reused.
				if (newQualityUnlockLevel > 0)
				{
					_completedLabel.text = TextManager.ParseAndFormat("unlock_job_quality_level", newQualityUnlockLevel);
					var newQualityJobSettings = SettingsStorage.GetJobSettingsForCardId(_jobs[_currentIndex].Settings.Data,
						_jobs[_currentIndex].Settings.Quality + 1);
					if(newQualityJobSettings == null)
					{
						newQualityJobSettings = _jobs[_currentIndex].Settings;//NB last quality
					}
					UpdateNameAndDescription(newQualityJobSettings, _jobs[_currentIndex].EssenceType);
				}
				else
				{
					_completedLabel.text = TextManager.ParseAndFormat("completed_label");
					UpdateNameAndDescription(_jobs[_currentIndex].Settings, _jobs[_currentIndex].EssenceType);
				}
			}
			else
			{
				UpdateNameAndDescription(_jobs[_currentIndex].Settings, _jobs[_currentIndex].EssenceType);
				_completedLabel.gameObject.SetActive(false);
				_rewardGo.SetActive(true);

				var difficulty = (int)_jobs[_currentIndex].Settings.Quality;
				// An event currency drop for this difficulty replaces the default reward, showing
				// its total and currency icon instead of the essence count for the quality and
				// boost state.
				var currencyDropTask = Core.PlayerProfile.GMEventManager.CurrencyDropTask(difficulty);

				if (currencyDropTask != null)
				{
					var finalDrop = currencyDropTask.FinalDropForTask(difficulty);
					_rewardCountLabel.text = finalDrop.Total.ToString();
					var icon = currencyDropTask.CurrencyCode.GetCurrencyIconName();
					_rewardSprite.SetSpriteName(icon);
				}
				else
				{
					var quality = _jobs[_currentIndex].Settings.Quality;
					var essences = ConstantData.GetEssencesCountByJobQuality(quality, BoostManager.Active);
					_rewardCountLabel.text = essences.Total.ToString();
					_rewardSprite.SetSpriteName(string.Format("essences_{0}", _jobs[_currentIndex].EssenceType.ToString().ToLower()));
				}

				_rewardSprite.ForceRedrawAndSnap();

				// An unfinished job shows the bar; for example, 3/10 gives value 0.3 and text
				// "3/10". A finished but unclaimed job swaps the bar for the claim button, which
				// otherwise stays hidden from the start of SetData.
				if (_jobs[_currentIndex].Progress < _jobs[_currentIndex].Settings.MaxProgress)
				{
					_progressBar.gameObject.SetActive(true);
					_progressBar.value = (float)_jobs[_currentIndex].Progress / (float)_jobs[_currentIndex].Settings.MaxProgress;
					_progressLabel.text = string.Format("{0}/{1}", _jobs[_currentIndex].Progress, _jobs[_currentIndex].Settings.MaxProgress);
				}
				else if (!_jobs[_currentIndex].Claimed)
				{
					_progressBar.gameObject.SetActive(false);
					_claimBtn.SetActive(true);
				}
				else
				{
					_progressBar.gameObject.SetActive(false);
				}
			}

			// Priority is the essence type's numeric value, lowered by 1000 for an outdated job;
			// locked rows get int.MaxValue instead.
			Priority = (int)_jobs[_currentIndex].EssenceType;

			if (_jobs[_currentIndex].Outdated)
			{
				Priority -= 1000;
			}
		}

		public void ShowLocked(int unlockLevel)
		{
			IsLocked = true;
			// Dropping the subscribers stops a locked row from raising Claim for handlers attached
			// before.
			Claim = null;

			_jobs = null;
			Group = null;

			_activeGo.SetActive(false);
			_lockedGo.SetActive(true);

			_nameLabel.text = TextManager.ParseAndFormat("locked_job_title");
			_descriptionLabel.text = TextManager.ParseAndFormat("locked_job_description", unlockLevel);

			Priority = int.MaxValue;
		}

		/// <summary>
		/// Needs _jobs from SetData; the amount is shown as "+N" in the chosen entry's essence
		/// type.
		/// </summary>
		public void ShowReward(int essencesCount)
		{
			var essenceType = _jobs[_currentIndex].EssenceType;
			CreateAddResourcesAnimation(_rewardGo.transform, essenceType, "+" + essencesCount);
		}

		/// <summary>
		/// A copy of the reward view is added under the tasks window's reward panel. It rises 0.1
		/// world units from tr over 1.5 s while fading from 1 to 0 over 1 s after a 0.5 s delay, so
		/// both tweens end at 1.5 s. The position tween's finish handler then destroys the copy.
		/// </summary>
		void CreateAddResourcesAnimation(Transform tr, EssenceTypes essenceType, string value)
		{
			var obj = NGUITools.AddChild(Ui.Get<WindowController>().TasksWindow.PanelForRewards.gameObject, _rewardView.gameObject);
			var view = obj.GetComponent<TaskRewardView> ();
			view.Init (value, ResourceTypes.Essence, essenceType);
			obj.SetActive (true);

			var tween = UITweener.Begin<TweenPosition> (obj, 1.5f);
			tween.from = tr.position;
			tween.worldSpace = true;
			tween.to = new Vector3 (tr.position.x, tr.position.y + 0.1f, 0);
			tween.method = UITweener.Method.EaseInOut;
			tween.AddOnFinished ( () => {
				Object.DestroyImmediate(obj);
			});

			var tween2 = UITweener.Begin<TweenAlpha> (obj, 1f);
			tween2.from = 1;
			tween2.to = 0;
			tween2.method = UITweener.Method.EaseInOut;
			tween2.delay = 0.5f;

			tween.PlayForward ();
			tween2.PlayForward ();
		}

		public void OnClaim()
		{
			if (Claim != null) Claim(this);
		}
	}
}
