/*
 * Fills one row of the profile-sync list with a profile's device name, player name, level, premium
 * resource count, rounded PvP rating and social-network icons. Init must run before OnClick: it
 * stores the data and the original flag that OnClick later passes back to the callback set through
 * SetOnClick.
 */
using System;
using System.Linq;
using PWD.Utils;
using UnityEngine;

namespace PWD.UserInterface
{
	public class ProfileSyncItemView : MonoBehaviour 
	{
		[SerializeField] private UILabel _deviceName;
		[SerializeField] private UILabel _profileName;
		[SerializeField] private UILabel _level;
		[SerializeField] private UILabel _premium;
		[SerializeField] private UILabel _rating;
		/// <summary>
		/// Turned on only for the row built with original = true, so only that row shows this
		/// object.
		/// </summary>
		[SerializeField] private GameObject _thisGO;
		[SerializeField] private UIGrid _socials;

		[SerializeField] private GameObject _gcIcon;
		[SerializeField] private GameObject _gpIcon;
		[SerializeField] private GameObject _fbIcon;

		/// <summary>
		/// Set by SetOnClick and called from OnClick with the stored data and flag.
		/// </summary>
		private Action<ProfileSyncData, bool> _onClick;

		private ProfileSyncData _data;
		private bool _original;
		
		public void Init(ProfileSyncData data, bool original = false)
		{
			_data = data;
			_original = original;
			_thisGO.SetActive(original);
			// Falls back in this order: the first device's name, then "Original" for the original
			// row, then "Unknown" when there are no devices.
			var name = data.Devices != null && data.Devices.Count > 0 ? data.Devices[0].DeviceName : original ? "Original" : "Unknown";
			_deviceName.text = name;
			_profileName.text = _data.Name;
			_level.text = _data.Level.ToString();
			_premium.text = _data.Resources.SimpleResources[ResourceTypes.Premium].ToString();
			_rating.text = ConstantData.RoundPvpRating(_data.PvpRating).ToString();
			// Each icon shows only when the profile lists that network, and a null list hides all
			// three icons.
			_gcIcon.SetActive(data.SocialNetworks != null && data.SocialNetworks.Contains(SocialNetwork.GameCenter));
			_gpIcon.SetActive(data.SocialNetworks != null && data.SocialNetworks.Contains(SocialNetwork.GooglePlay));
			_fbIcon.SetActive(data.SocialNetworks != null && data.SocialNetworks.Contains(SocialNetwork.Facebook));
			// Repositions the grid so the icons that remain visible are packed together after some
			// were hidden.
			_socials.Reposition();
		}

		public void OnClick()
		{
			if (_onClick != null)
			{
				_onClick(_data, _original);
			}
		}

		public void SetOnClick(Action<ProfileSyncData, bool> onClick)
		{
			_onClick = onClick;
		}
	}
}
