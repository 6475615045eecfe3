/*
 * Lists the player's synced profiles and lets the player switch this device to one of them. Show
 * requests the sync info from the client, and its callback builds one row per profile, with the
 * original profile placed first. Clicking a row asks for confirmation and then calls one of two
 * sync requests. While a request runs, a waiter screen covers the game. After the result arrives,
 * the scenario is stopped, and one second later a success or failure alert is shown.
 */
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class ProfileSyncPanel : MonoBehaviour 
	{
		[SerializeField] private ProfileSyncItemView _prefab;
		[SerializeField] private GameObject _emptyLabel;
		[SerializeField] private UIGrid _grid;

		public void Show()
		{
			// Hides the empty label before each load, so a label left from an earlier empty result
			// does not stay on screen.
			_emptyLabel.SetActive(false);
			LoadData();
			gameObject.SetActive(true);
		}

		private void OnDisable()
		{
			// Removes every row when the panel is hidden, so the next Show starts with an empty
			// grid.
			_grid.transform.RemoveAllChildren();
		}

		private void LoadData()
		{
			Core.Client.GetSyncInfoAsync(data =>
			{
				// A null reply means there is nothing to show, so only the empty label appears.
				if (data == null)
				{
					_emptyLabel.SetActive(true);
				}
				else
				{
					FillProfiles(data);
				}
			});
		}

		private void FillProfiles(SyncData data)
		{
			// Clears the grid again, because rows from an earlier call may still be present if the
			// panel was never disabled.
			_grid.transform.RemoveAllChildren();

			// The empty label is shown only when there are no other profiles and also no original
			// profile.
			if ((data.OtherProfiles == null || data.OtherProfiles.Count == 0) && data.OriginalProfile == null)
			{
				_emptyLabel.SetActive(true);
				return;
			}

			if (data.OriginalProfile != null)
			{
				// The original profile is added first, with original = true, so it sits at the top
				// of the grid and its clicks sync back to the original.
				var go = _grid.gameObject.AddChild(_prefab.gameObject);
				var view = go.GetComponent<ProfileSyncItemView>();
				go.SetActive(true);
				view.Init(data.OriginalProfile, true);
				view.SetOnClick(OnProfileClick);
			}

			if (data.OtherProfiles != null)
			{
				foreach (var item in data.OtherProfiles)
				{
					var go = _grid.gameObject.AddChild(_prefab.gameObject);
					var view = go.GetComponent<ProfileSyncItemView>();
					go.SetActive(true);
					view.Init(item);
					view.SetOnClick(OnProfileClick);
				}
			}

			_grid.Reposition();
		}

		private void OnProfileClick(ProfileSyncData profileSyncData, bool origin)
		{
			// The sync runs only after the player confirms the dialog. The origin flag picks the
			// request.
			Ui.Get<ModalController>().Confirm("sync_title", "sync_confirmation", () =>
			{
				if (origin)
				{
					OnSyncToOrigin();
				}
				else
				{
					OnSyncProfile(profileSyncData);
				}
			});
		}

		private void OnSyncToOrigin()
		{
			Ui.Get<WaiterScreenController>().Show(TextManager.GetText("sync_to_other_profile"), false);
			Ui.Get<WindowController>().CloseWindow();
			Core.Client.SyncToOriginalAsync(ok =>
			{
				Core.ScenarioController.Stop();
				Core.StartAfterTime(() =>
				{
					Ui.Get<WaiterScreenController>().Hide();
					Ui.Get<ModalController>().Alert("warning_title", ok ? "sync_ok" : "sync_not_ok");
				}, 1f);
			});
		}

		private void OnSyncProfile(ProfileSyncData profileSyncData)
		{
			// A profile with no devices cannot be synced, because the request needs the first
			// device's ordinal. The click is then ignored with no message.
			if (profileSyncData == null || profileSyncData.Devices == null || profileSyncData.Devices.Count == 0)
			{
				return;
			}
			Ui.Get<WaiterScreenController>().Show(TextManager.GetText("sync_to_other_profile"), false);
			Ui.Get<WindowController>().CloseWindow();
			Core.Client.SyncDeviceToOtherDeviceAsync(profileSyncData.Devices[0].DeviceOrdinal, ok =>
			{
				Core.ScenarioController.Stop();
				// The alert is delayed by one second after the scenario is stopped, and the waiter
				// screen stays up until then.
				Core.StartAfterTime(() =>
				{
					Ui.Get<WaiterScreenController>().Hide();
					Ui.Get<ModalController>().Alert("warning_title", ok ? "sync_ok" : "sync_not_ok");
				}, 1f);
			});
		}
	}
}
