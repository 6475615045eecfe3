/*
 * Shows the details and upgrade status of one selected ship talent. SelectTalent fills the texts
 * that depend only on the talent, then calls Invalidate. Invalidate picks one of three layouts:
 * permanently locked, at its level cap, or upgradable with recipe, timer and buttons. Only the
 * upgradable layout leaves CurrentState set, and Update polls it each frame to move the progress
 * bar and to call Invalidate again when crafting ends.
 */
using System;
using JetBrains.Annotations;
using PWD;
using PWD.UserInterface;
using UnityEngine;

public class TalentDescriptionController : MonoBehaviour
{
	[UnityEngine.SerializeField] private UILabel _talentTitle;
	[UnityEngine.SerializeField] private UILabel _description;
	[UnityEngine.SerializeField] private UILabel _upgradeDescription;
	[UnityEngine.SerializeField] private UILabel _shortDescription;
	[UnityEngine.SerializeField] private UILabel _levelCapNotification;
	[UnityEngine.SerializeField] private UILabel _lore;
	[UnityEngine.SerializeField] private UITable _descriptionTable;
	[UnityEngine.SerializeField] private UILabel _nextLevel;
	[UnityEngine.SerializeField] private UILabel _nextLevelValueDiff;
	[UnityEngine.SerializeField] private UIAtlasedSprite _talentIcon;
	[UnityEngine.SerializeField] private UIAtlasedSprite _disabledDimmer;
	[UnityEngine.SerializeField] private UIProgressBar _progress;
	[UnityEngine.SerializeField] private GameObject _craftButton;
	[UnityEngine.SerializeField] private GameObject _fastenButton;
	[UnityEngine.SerializeField] private GameObject _timeGameObject;
	[UnityEngine.SerializeField] private UILabel _timeLabel;
	[UnityEngine.SerializeField] private UILabel _starsCostLabel;
	[UnityEngine.SerializeField] private SmallEssenceItemView _resourcePrefab;
	[UnityEngine.SerializeField] private UIGrid _resourcesGrid;

	/// <summary>
	/// The talent whose details are shown; SelectTalent sets it.
	/// </summary>
	public ShipTalentType SelectedTalent { get; private set; }
	/// <summary>
	/// The craft state fetched in Invalidate. It is null in the locked and maxed layouts, which
	/// keeps Update idle.
	/// </summary>
	public ShipTalentState CurrentState { get; private set; }

	public void SelectTalent(ShipTalentType type)
	{
		SelectedTalent = type;
		_description.text = TextManager.LocalizeTalentDescription(SelectedTalent);
		_shortDescription.text = TextManager.LocalizeTalentShortDescription(SelectedTalent);
		_lore.text = TextManager.LocalizeTalentLore(SelectedTalent);
		if (_descriptionTable != null)
		{
			_descriptionTable.Reposition();
		}
		_talentIcon.SetSpriteName(UiUtils.GetShipTalentTexture(SelectedTalent));
		_talentIcon.ForceRedraw();
		FillProgress();
		// Formats the next-level gain with at most one decimal, for example 1.5 as "+1.5" and 2.0
		// as "+2".
		_nextLevelValueDiff.text = string.Format("+{0:0.#}", Core.PlayerProfile.ShipManager.GetTalentNextLevelDiff(SelectedTalent));
		Invalidate();
	}

	private void FillProgress()
	{
		if (CurrentState != null)
		{
			var remainingTime = CurrentState.CraftEndTime - Core.PlayerProfile.CurrentTime;
			// Progress is the elapsed share of the craft time. Example: with 3600 s total and 900
			// s remaining, the value is 0.75.
			_progress.value = 1f - (float)(remainingTime.TotalSeconds / Core.PlayerProfile.ShipManager.GetTalentCraftTime(SelectedTalent));
			_timeLabel.text = TextManager.LocalizeDateTime(remainingTime);
		}
	}

	public void Invalidate()
	{
		var manager = Core.PlayerProfile.ShipManager;

		_talentTitle.text = string.Format("{0}: {1}", TextManager.LocalizeTalentTitle(SelectedTalent), manager.GetTalentLevel(SelectedTalent));

		// The description is refreshed when a craft has completed, since Update calls Invalidate
		// at that point.
		if (CurrentState != null && CurrentState.CraftComplete)
		{
			_description.text = TextManager.LocalizeTalentDescription(SelectedTalent);
		}

		var maxLevel = manager.GetTalentMaxLevel(SelectedTalent);
		// A talent counts as maxed at or above its current max level, which can be lower than its
		// absolute max (see below).
		var talentMaxedOut = manager.GetTalentLevel(SelectedTalent) >= maxLevel;

		_upgradeDescription.gameObject.SetActive(!talentMaxedOut);

		var isPermanentlyLocked = ConstantData.IsPermanentlyLocked(SelectedTalent);
		_disabledDimmer.gameObject.SetActive(isPermanentlyLocked);
		// Cleared before branching, so the locked and maxed layouts leave no state for Update to
		// poll.
		CurrentState = null;
		if (isPermanentlyLocked)
		{
			DrawAsLocked();
			return;
		}
		if (talentMaxedOut)
		{

			_levelCapNotification.transform.parent.gameObject.SetActive(true);
			_craftButton.SetActive(false);
			_fastenButton.SetActive(false);

			var absMaxLevel = ConstantData.GetShipTalentAbsoluteMaxLevel(SelectedTalent);
			// At the absolute max the note says no more upgrades exist; otherwise it shows the
			// player level that unlocks the next one.
			if (maxLevel == absMaxLevel)
			{
				_levelCapNotification.text = TextManager.GetText("talent_upgrade_absolute_cap");
			}
			else
			{
				var playerLevelRequiredNextUpgrade = manager.GetPlayerLevelToUnlockCraft(SelectedTalent);
				_levelCapNotification.text = string.Format(TextManager.GetText("talent_upgrade_current_cap"), playerLevelRequiredNextUpgrade);
			}
			_progress.transform.parent.gameObject.SetActive(false);
			_resourcesGrid.gameObject.SetActive(false);
			_timeGameObject.SetActive(false);
			if (_descriptionTable != null)
			{
				_descriptionTable.Reposition();
			}
			return;
		}

		_levelCapNotification.transform.parent.gameObject.SetActive(false);
		_upgradeDescription.text = TextManager.LocalizeTalentUpgradePrediction(SelectedTalent);
		if (_descriptionTable != null)
		{
			_descriptionTable.Reposition();
		}
		

		// Only the upgradable layout fetches a state, so from here on Update keeps polling while
		// the manager returns one.
		CurrentState = manager.GetTalentState(SelectedTalent);
		_nextLevel.text = (manager.GetTalentLevel(SelectedTalent) + 1).ToString();
		_progress.transform.parent.gameObject.SetActive(CurrentState != null && !CurrentState.CraftComplete);
		var canCraft = manager.CanCraft(SelectedTalent);
		_craftButton.SetActive(canCraft);
		// In craft means a state exists, is not complete and its end time is still in the future.
		var talentInCraft = CurrentState != null && !CurrentState.CraftComplete &&
							(CurrentState.CraftEndTime - Core.PlayerProfile.CurrentTime).TotalSeconds > 0;
		_resourcesGrid.gameObject.SetActive(!talentInCraft && !talentMaxedOut);
		var needShowFastenCraft = manager.CanFastenCraft(SelectedTalent);
		_fastenButton.SetActive(needShowFastenCraft);
		_timeGameObject.SetActive((!talentInCraft || needShowFastenCraft) && !talentMaxedOut);
		if (CurrentState != null && talentInCraft)
		{
			// Remaining time is truncated to whole seconds, and the fasten cost comes from that
			// value.
			int timeSeconds = (int)(CurrentState.CraftEndTime - Core.PlayerProfile.CurrentTime).TotalSeconds;
			_timeLabel.text = TextManager.LocalizeDateTime(timeSeconds);
			_starsCostLabel.text = ConstantData.GetTalentCraftFastenCost(timeSeconds).ToString();
		}
		else
			_timeLabel.text = TextManager.LocalizeDateTime((int)manager.GetTalentCraftTime(SelectedTalent));
		FillResources();
	}

	private void FillResources()
	{
		var manager = Core.PlayerProfile.ShipManager;
		// The recipe shown is the one for the next level, current level + 1.
		var recipe = ConstantData.GetTalentRecipe(SelectedTalent, manager.GetTalentLevel(SelectedTalent) + 1);
		UiUtils.FillUIGrid(_resourcesGrid, _resourcePrefab.gameObject, recipe, (ConstantData.TalentRecipe item, ref SmallEssenceItemView widget) => {
			widget.gameObject.name = "_" + item.Type;
			widget.Init(item.Type, item.NeedCount);
			// Green when the player owns at least the needed essence, otherwise red. Example: need
			// 5 and have 3 gives red.
			widget.SetColor(Core.PlayerProfile.Resources.GetEssenceCount(item.Type) >= item.NeedCount ? Color.green : Color.red);
		});
	}

	void Update()
	{
		// Nothing to poll in the locked or maxed layouts.
		if (CurrentState == null)
			return;

		// A completed craft hides the bar and redraws, which also refetches the state.
		if (CurrentState.CraftComplete)
		{
			_progress.transform.parent.gameObject.SetActive(false);
			Invalidate();
			return;
		}

		// Redraws when the end time passes even if the state isn't yet marked complete.
		if (CurrentState.CraftEndTime <= Core.PlayerProfile.CurrentTime)
		{
			Invalidate();
			return;
		}

		FillProgress();
	}

	/// <summary>
	/// Hides every craft control and shows the cap notification with a fixed text. The table is
	/// repositioned afterwards because widgets changed visibility.
	/// </summary>
	private void DrawAsLocked()
	{
		_craftButton.SetActive(false);
		_fastenButton.SetActive(false);

		_levelCapNotification.transform.parent.gameObject.SetActive(true);
		_levelCapNotification.text = string.Format(TextManager.GetText("talent_soming_soon"));
		_progress.transform.parent.gameObject.SetActive(false);
		_resourcesGrid.gameObject.SetActive(false);
		_timeGameObject.SetActive(false);
		if (_descriptionTable != null)
		{
			_descriptionTable.Reposition();
		}
	}
}
