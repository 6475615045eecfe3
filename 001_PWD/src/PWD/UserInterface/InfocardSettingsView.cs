/*
 * Runs the settings popup of an info card, which holds a lock-for-fuse checkbox, a share checkbox,
 * and a sell price with its button. Show binds the panel to one card and registers it with the
 * miss-click controller. Hide clears both, and a miss click or the Escape key calls Hide. While a
 * checkbox or the sell button is held down, IgnoreEvents is set so the press does not count as a
 * miss click. The sale itself is handed on to the NewInfocard window.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class InfocardSettingsView : MonoBehaviour, IDismissOnMissClick {
		[SerializeField]
		private SortDropDownItem _lockedCB;
		
		[SerializeField]
		private SortDropDownItem _sharedCB;
		
		[SerializeField]
		private UILabel _sellPrice;

		[SerializeField]
		private GameObject _sellButton;

		[SerializeField]
		private GameObject primeIcon;
		
		[SerializeField]
		private UIAtlasedSprite essenceIcon;

		private ICardInstance _cardInstance;
		
		void Start(){
			_lockedCB.SetOnClick((_) => SwitchLock());
			_sharedCB.SetOnClick((_) => SwitchShare());
			_sharedCB.SetOnPress((b) => Ui.MissClickController.IgnoreEvents = b);
			_lockedCB.SetOnPress((b) => Ui.MissClickController.IgnoreEvents = b);
		}

		public void Show( ICardInstance instance ){
			_cardInstance = instance;
			_lockedCB.Checked = _cardInstance.IsLockedForFuse;
			// The box shows as shared only while the Facebook local user is also authenticated; it
			// is hidden when the card cannot be shared.
			_sharedCB.Checked = Core.PlayerProfile.Collection.IsCardShared( _cardInstance ) && Core.FacebookPlatform.localUser.authenticated;
			_sharedCB.gameObject.SetActive( Core.PlayerProfile.Collection.CanShareCard( _cardInstance, -1 ) );

            var isEnchant = instance.CardType.Role == CardRole.FuseEnchant || instance.CardType.Role == CardRole.UseEnchant;
			PlayerResource sellPrice = ConstantData.GetPriceForCardSelling(instance.Kind, isEnchant, (int)instance.Upgrades.Rarity);
			int amount = (int)sellPrice.Amount;

			if(instance.IsShard) {
				// Shards sell for their share of a full card: a price of 100 with 3 of 10 shards
				// gives RoundToInt(30) = 30.
				amount = Mathf.RoundToInt(amount * ((float)instance.ShardsCount / instance.CardType.GetShardsForAssemble((int)instance.Upgrades.Rarity)));
			}

			ResourceTypes type = sellPrice.Type.Type;
			EssenceTypes essenceType = sellPrice.Type.EssenceType;

			primeIcon.SetActive(type == ResourceTypes.Prime);
			essenceIcon.gameObject.SetActive(type == ResourceTypes.Essence);
			essenceIcon.SetSpriteName(UiUtils.GetEssenceIconName(essenceType));
			_sellPrice.text = amount.ToString();
			
			Ui.MissClickController.ControlledObject = this;
			gameObject.SetActive( true );
			
			if( _sellButton != null ) {
				UiUtils.SetLockButton(_sellButton, !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockCardSelling));
			}
		}
		
		public void Hide(){
			_cardInstance = null;
			gameObject.SetActive( false );
			Ui.MissClickController.ControlledObject = null;
		}
		
		private void SwitchLock(){
			// Flips the lock in the collection, then reads the flag back so the box matches what
			// was stored.
			Core.PlayerProfile.Collection.SetCardLockForFuse( _cardInstance, !_cardInstance.IsLockedForFuse );
			_lockedCB.Checked = _cardInstance.IsLockedForFuse;
		}
		
		private void SwitchShare(){
			// The card is copied to a local so the auth callback acts on this card even if Hide
			// clears the field before it runs.
			ICardInstance cardInstance = _cardInstance;
			SharingHelper.CheckFbAuth( Core.FacebookPlatform, result => {
				if( result ){
					if( _sharedCB != null ){
						_sharedCB.Checked = !_sharedCB.Checked;
					}
					if( Core.PlayerProfile.Collection.IsCardShared( cardInstance ) ){
						Core.PlayerProfile.Collection.SetCardAsNotShared( cardInstance );
					} else {
						Core.PlayerProfile.Collection.SetCardAsShared( cardInstance );
					}
				}
			} );
		}
		
		public void OnSellPress() {
			// While selling is still locked, a press shows a tooltip with the level needed to
			// unlock it.
			if( !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockCardSelling) && _sellButton != null ) {
				Ui.Get<ModalController>().Tooltip.Show(_sellButton.transform, TextManager.ParseAndFormat("sell_lock_tooltip",
						ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.UnlockCardSelling)));
			}
			Ui.MissClickController.IgnoreEvents = true;
		}

		public void OnSellRelease() {
			Ui.MissClickController.IgnoreEvents = false;
			Ui.Get<ModalController>().Tooltip.Hide();
		}
		
		public void OnSell() {
			if (Core.PlayerProfile.IsUnlocked(GameBonus.UnlockCardSelling)) {
				Ui.Get<WindowController>().NewInfocard.OnSell();
			}
		}

        public void MissClick(){
            GameObject go = UICamera.currentTouch.current;
			// A touch on the object named SettingsBtn does not hide the panel.
			if( go != null && go.name == "SettingsBtn" )
				return;
			
            Hide();
        }

        public void ForceReset(){
        }
        
        public GameObject GObject{
            get { return gameObject; }
        }
        
        void Update () {
			if( Input.GetKeyDown( KeyCode.Escape ) ){
				Hide();
			}
		}
		
	}
}
