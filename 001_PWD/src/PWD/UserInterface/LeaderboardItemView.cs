/*
 * Fills one leaderboard row from a ScoreData: display position, name, rating, row styling and
 * location. For friend rows it also loads an avatar through the Facebook platform, falling back to
 * a default icon after one second. The window reads IsSeparator, IsPlayerNeighbors and ScoreData
 * back when sorting its grids, and InitSeparator turns a row into a hidden divider.
 */
using UnityEngine;
using System.Collections;
using PWD.Utils;
using Facebook.Unity;
using SharedTypes;

namespace PWD.UserInterface
{
	public class LeaderboardItemView : MonoBehaviour
	{
		[SerializeField]
		private UILabel _name;
		[SerializeField]
		private UILabel _friendName;
		[SerializeField]
		private UILabel _level;
		[SerializeField]
		private UILabel _position;
		[SerializeField]
		private UILabel _friendPosition;
		[SerializeField]
		private UILabel _rating;
		[SerializeField]
		private UILabel _friendsRating;
		[SerializeField]
		private UITexture _avatar;

		[SerializeField]
		private GameObject _giftBtn;
		[SerializeField]
		private GameObject _smallNumbers;
		[SerializeField]
		private GameObject _myBack;

		[SerializeField]
		private GameObject _root;
		[SerializeField]
		private GameObject _secondStyle;
		[SerializeField]
		private GameObject _commonStyle;
		[SerializeField]
		private GameObject _friendsStyle;
		[SerializeField]
		private GameObject _friendsStyleSecond;
		[SerializeField]
		private GameObject _defaultAvatar;
		[SerializeField]
		private GameObject _loadingAnim;

		[SerializeField]
		private GameObject _commonElements;

		[SerializeField]
		private Color _myColor;

		[SerializeField] 
		private float _maxRatingSize = 112f;

		public bool IsSeparator { get; private set; }

		[SerializeField] 
		private LocationView _locationView;

		public bool IsPlayerNeighbors { get; private set; }

		public ScoreData ScoreData { get; private set; }

		public void Init(ScoreData data, bool isGlobal, bool isFriend, bool isPlayerNeighbors, int npp, int playerRank)
		{
			IsPlayerNeighbors = isPlayerNeighbors;
			// Positions are one-based: friend rows use their list index npp, and other rows use
			// the zero-based Rank, so Rank 0 shows "1".
			var pos = isFriend ? npp + 1 : data.Rank + 1;
			var posStr = pos.ToString();

			this.ScoreData = data;
			_name.text = data.Name;

			if (_friendName != null)
			{
				_friendName.text = data.Name;
			}

			if (_friendsRating != null)
			{
				_friendsRating.text = ConstantData.RoundPvpRating(data.PvpRating).ToString();
			}

			_level.text = data.Level.ToString();
			_position.text = posStr;

			// A wide position label pushes the shared elements right by the overflow; with the
			// default 112, a label 130 wide moves them 18 units.
			if (_position.width > _maxRatingSize)
			{
				_commonElements.transform.SetLocalX(_commonElements.transform.localPosition.x + _position.width - _maxRatingSize);
			}

			_friendPosition.text = posStr;
			_rating.text = ConstantData.RoundPvpRating(data.PvpRating).ToString();
			// Even positions get the alternate background, while friend rows alternate on the raw
			// index instead.
			_secondStyle.SetActive(pos % 2 == 0);
			_friendsStyleSecond.SetActive(npp % 2 == 0);
			_avatar.gameObject.SetActive(isFriend);
			_giftBtn.SetActive(false);
			_level.gameObject.SetActive(false);
			// The player's highlight appears only for ranks above 2. Friend rows move it down 33
			// units, and this shift adds up each time Init runs on the same view.
			_myBack.SetActive(this.ScoreData.Rank == playerRank && this.ScoreData.Rank > 2);
			if (isFriend)
			{
				_myBack.transform.SetLocalY(_myBack.transform.localPosition.y - 33);
			}
			_commonStyle.SetActive(!isFriend && pos > 3);
			_friendsStyle.SetActive(isFriend);
			if (_commonElements != null)
			{
				_commonElements.SetActive(!isFriend);
			}

			if (isGlobal)
			{
				_locationView.Init(data.LocationCode);
			}
			else
			{
				_locationView.gameObject.SetActive(false);
			}

			LoadAvatar(data, isFriend);
		}

		void LoadAvatar(ScoreData data, bool isFriend)
		{
			// Standalone builds may load without an initialized SDK. The timeout coroutine is
			// started by name so the callback can stop it by name.
			if(isFriend && !string.IsNullOrEmpty(data.FacebookId) && (FB.IsInitialized || Core.IsStandalone))
			{
				StartCoroutine("AvatarTimeOut");
				Core.FacebookPlatform.LoadUserImage(data.FacebookId, (result, avatar) =>
				{
					// The request can finish after this view was destroyed; Unity's null check
					// then drops the result.
					if (!this)
					{
						return;
					}
					if (result && avatar != null)
					{
						//texture
						_avatar.mainTexture = avatar;
						StopCoroutine("AvatarTimeOut");
					}
					else
					{
						//default icon
						if (_defaultAvatar != null)
						{
							_defaultAvatar.SetActive(true);
						}
					}
					//loading anim
					if (_loadingAnim != null)
					{
						_loadingAnim.SetActive(false);
					}
				});
			}
			else
			{
				//default icon
				if (isFriend)
				{
					if (string.IsNullOrEmpty(data.FacebookId) || !FB.IsInitialized)
					{
						if (_defaultAvatar != null)
						{
							_defaultAvatar.SetActive(true);
						}
						//loading anim
						if (_loadingAnim != null)
						{
							_loadingAnim.SetActive(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Counts frame time until one second has passed, then hides the loading animation and
		/// shows the default icon, unless a successful load stopped it first.
		/// </summary>
		IEnumerator AvatarTimeOut()
		{
			var _timeLeft = 0f;
			while (_timeLeft < 1)
			{
				_timeLeft += Time.deltaTime;
				yield return null;
			}

			//loading anim
			if (_loadingAnim != null)
			{
				_loadingAnim.SetActive(false);
			}
			//default icon
			if (_defaultAvatar != null)
			{
				_defaultAvatar.SetActive(true);
			}
		}

		/// <summary>
		/// The window's grid sort reads IsSeparator to place this row between the top list and the
		/// player's neighbours.
		/// </summary>
		public void InitSeparator()
		{
			_root.SetActive(false);
			IsSeparator = true;
		}
	}
}
