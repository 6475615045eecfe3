/*
 * Holds a snapshot of everything an info card shows for one card or shop booster. The values sit
 * in four dictionaries keyed by the bool, count, string and float data enums and are read through
 * typed indexers. The card constructor fills them once, in a fixed order: the plain properties
 * come first because the bool and string steps read Kind, then the flags, counts and strings,
 * mostly through InfocardHelpers. No member changes the values after construction. Any key that
 * was never filled reads as false, 0, an empty string or 0f, which is what a null card, a booster
 * or a resource card leaves behind.
 */
using System;
using System.Collections.Generic;

namespace PWD.UserInterface
{
	public class InfocardModel
	{
		/// <summary>
		/// Display grouping returned by InfocardHelpers.GetCardKind; None covers a null or unlisted
		/// card type.
		/// </summary>
		public enum CardKind
		{
			None,
			Tower,
			Magic,
			Boss,
			Creep,
			Totem,
			Anomaly,
			Resource,
			Rune,
			Enchant,
			Event,
			Crew,
		}
		/// <summary>
		/// These dictionaries get entries only from the constructors; the indexers below supply
		/// defaults for missing keys.
		/// </summary>
		private Dictionary<InfocardBoolData, bool> _boolData = new Dictionary<InfocardBoolData, bool>();
		private Dictionary<InfocardCountData, int> _countData = new Dictionary<InfocardCountData, int>();
		private Dictionary<InfocardStringData, string> _stringData = new Dictionary<InfocardStringData, string>();
		private Dictionary<InfocardFloatData, float> _floatData = new Dictionary<InfocardFloatData, float>();
		
		/// <summary>
		/// None for kinds that HasRole rejects, otherwise the card type's role.
		/// </summary>
		public CardRole CardRole { get; private set; }
		
		public CardKind Kind { get; private set; }
		
		public CardInstanceKind CardInstanceKind { get; private set; }
		
		public PWD.ActiveRune[] ActiveRunes { get; private set; }
		
		public string[] Counters { get; private set; }

		/// <summary>
		/// Missing keys read 0. Resource cards never fill this dictionary, so every count reads 0
		/// for them.
		/// </summary>
		public int this[ InfocardCountData type ]{
			get{
				if( !_countData.ContainsKey( type ) )
					return 0;
				
				return _countData[ type ];
			}
		}
		
		/// <summary>
		/// Missing keys read false; for a booster model that is every flag except IsBooster.
		/// </summary>
		public bool this[ InfocardBoolData type ]{
			get{
				if( !_boolData.ContainsKey( type ) )
					return false;
				
				return _boolData[ type ];
			}
		}
		
		/// <summary>
		/// Missing keys read as an empty string, not null.
		/// </summary>
		public string this[ InfocardStringData type ]{
			get{
				if( !_stringData.ContainsKey( type ) )
					return string.Empty;
				
				return _stringData[ type ];
			}
		}
		
		public float this[ InfocardFloatData type ]{
			get {
				if( !_floatData.ContainsKey( type ) )
					return 0f;
				return _floatData[ type ];
			}
		}
		
		/// <summary>
		/// A null card returns at once and leaves an empty model with default properties.
		/// FillProperties must run before the bool and string steps because they read Kind. FuseExp
		/// is 0 for resources, which do not read Upgrades here.
		/// </summary>
		public InfocardModel( ICardInstance card, EntityModifiers entityModifiers, NewInfocard.OpenedFromPlace openFrom ){
			if( card == null ) {
				return;
			}
			
			FillProperties( card );
			FillCardBoolData( card, openFrom );
			FillCardCountData( card );
			FillCardStringData( card, entityModifiers );
			_floatData[ InfocardFloatData.FuseExp ] = card.Kind != PWD.CardInstanceKind.Resource
															? (float)card.Upgrades.FuseExp : 0f;
		}

		/// <summary>
		/// Booster models set only the booster flag and four strings. Title, description and foil
		/// description are resolved as text keys, and the icon name is stored as given.
		/// </summary>
		public InfocardModel(ShopItemSetting booster) {
			_boolData[ InfocardBoolData.IsBooster ] = true;
			_stringData[ InfocardStringData.Title ] = TextManager.GetText(booster.TitleKey);
			_stringData[ InfocardStringData.Description ] = TextManager.GetText(booster.Description);
			_stringData[ InfocardStringData.FoilDescription ] = TextManager.GetText(booster.FoilDescription);
			_stringData[ InfocardStringData.TextureName ] = booster.IconName;
		}
		
        #region methods for fill Card Data:
        
        private void FillProperties( ICardInstance card ){
            // Role is taken only when HasRole allows it, so creeps, runes, resources and Other
            // cards report None.
            CardRole = InfocardHelpers.HasRole(card) ? card.CardType.Role : PWD.CardRole.None;
            Kind = InfocardHelpers.GetCardKind( card );
            CardInstanceKind = card.Kind;
            ActiveRunes = card.Upgrades.ActiveRunes;
            // An empty array replaces missing counters, so callers can loop without a null check.
            Counters = (card.CardType != null && card.CardType.Counters != null) ? card.CardType.Counters : new string[0];
		}
		
		/// <summary>
		/// Walks every value of the flag enum and stores an entry for each; a value with no case
		/// here is stored as false.
		/// </summary>
		private void FillCardBoolData( ICardInstance card, NewInfocard.OpenedFromPlace openFrom ){
			foreach( InfocardBoolData enumData in Enum.GetValues(typeof(InfocardBoolData)) ){
				bool boolValue = false;
				
				switch( enumData ){
					case InfocardBoolData.HasFuse:
						boolValue = InfocardHelpers.HasFuse( card );
						break;
					case InfocardBoolData.HasRunes:
						boolValue = InfocardHelpers.HasRunes( card );
						break;
					case InfocardBoolData.HasCounters:
						boolValue = InfocardHelpers.HasCounters( card );
						break;
					case InfocardBoolData.HasEvolve:
						boolValue = InfocardHelpers.HasEvolve( card );
						break;
					case InfocardBoolData.HasAssemble:
						// Assemble is offered only for shards opened from the collection.
						boolValue = card.IsShard && openFrom == NewInfocard.OpenedFromPlace.Collection;
						break;
					case InfocardBoolData.ReadyToAssemble:
						// Ready when the owned shards reach the amount needed at the card's
						// current rarity; a null card type gives false.
						boolValue = card.CardType != null && card.ShardsCount >= card.CardType.GetShardsForAssemble((int)card.Upgrades.Rarity);
						break;
					case InfocardBoolData.CanSell:
						boolValue = card.Kind != PWD.CardInstanceKind.Resource
							&& !card.IsShard;
						break;
					case InfocardBoolData.HasSettings:
						boolValue = card.Kind != PWD.CardInstanceKind.Resource &&
							openFrom == NewInfocard.OpenedFromPlace.Collection;
						break;
					case InfocardBoolData.HasShare:
						boolValue = !card.IsShard &&
									openFrom == NewInfocard.OpenedFromPlace.Collection &&
									(Kind == CardKind.Magic || Kind == CardKind.Tower) &&
									Kind != CardKind.Enchant;
						break;
					case InfocardBoolData.LockedFuse:
						// Fuse is locked when the card cannot fuse at all, or when both the fuse
						// level and the use count are at their caps. One cap alone leaves it open.
						boolValue = !InfocardHelpers.HasFuse( card ) ||
							( InfocardHelpers.HasMaxFuseLevel( card ) &&
							 InfocardHelpers.HasMaxUseCount( card ) );
						break;
					case InfocardBoolData.LockedEvolve:
						// Evolve is locked for cards without evolve and for cards already at
						// Mythic or above.
						boolValue = !InfocardHelpers.HasEvolve( card ) ||
									InfocardHelpers.HasMaxRarity( card );
		                    break;
					case InfocardBoolData.LockedRunes:
						boolValue = !InfocardHelpers.HasRunes( card );
						break;
					case InfocardBoolData.IsUsedInMining:
						boolValue = card.IsUsedInMining;
						break;
					case InfocardBoolData.IsMyCard:
						boolValue = (card.Kind == PWD.CardInstanceKind.Magic ||
						             card.Kind == PWD.CardInstanceKind.Tower) && 
									Kind != CardKind.Enchant;
						break;
					case InfocardBoolData.IsResource:
						boolValue = card.Kind == PWD.CardInstanceKind.Resource;
						break;
					case InfocardBoolData.HasRole:
						boolValue = InfocardHelpers.HasRole( card );
						break;
					case InfocardBoolData.HasTarget:
						boolValue = Kind == CardKind.Magic || Kind == CardKind.Tower ;
						break;
					case InfocardBoolData.HasLocation:
						boolValue = Kind == CardKind.Boss || Kind == CardKind.Creep;
		                    break;
		                case InfocardBoolData.HasCounts:
							boolValue = Kind == CardKind.Magic || Kind == CardKind.Tower || Kind == CardKind.Crew;
		                    break;
		                case InfocardBoolData.HasLevelBar:
							// Shown for non-rune, non-resource cards that can fuse, are fuse
							// enchants or are shards, and whose display kind is not Totem,
							// Anomaly, Event or None.
							boolValue = card.Kind != PWD.CardInstanceKind.Rune &&
								card.Kind != PWD.CardInstanceKind.Resource &&
								(InfocardHelpers.HasFuse( card ) ||
									(card.CardType != null && card.CardType.Role == PWD.CardRole.FuseEnchant) ||
									card.IsShard) &&
								Kind != CardKind.Totem &&
								Kind != CardKind.Anomaly &&
								Kind != CardKind.Event &&
								Kind != CardKind.None;
		                    break;
		                case InfocardBoolData.IsShard:
		                    boolValue = card.IsShard;
		                    break;
		                case InfocardBoolData.MaxFuseReached:
		                    boolValue = InfocardHelpers.HasMaxFuseLevel( card );
		                    break;
		                case InfocardBoolData.MinEvolveFuseLevelReached:
		                    // Compared with the minimum fuse level needed to evolve at the current
		                    // rarity.
		                    boolValue = card.Upgrades.FuseLevel >= ConstantData.GetMinFuseLevelForEvolve( (int)card.Upgrades.Rarity );
		                    break;
		                case InfocardBoolData.MaxCountReached:
		                    boolValue = InfocardHelpers.HasMaxUseCount( card );
		                    break;
		                case InfocardBoolData.MaxEvolveReached:
		                    boolValue = card.Upgrades.Rarity >= CardRarity.Mythic;
		                    break;
		                case InfocardBoolData.IsEnchante:
		                    boolValue = Kind == CardKind.Enchant;
		                    break;
		                case InfocardBoolData.HasEntityModifiers:
		                    boolValue = card.Kind != PWD.CardInstanceKind.Resource &&
		                        card.Kind != PWD.CardInstanceKind.Other;
		                    break;
		                case InfocardBoolData.HasStats:
		                    boolValue = card.Kind != PWD.CardInstanceKind.Resource;
		                    break;
                    }
				
				_boolData[ enumData ] = boolValue;
			}
		}

		/// <summary>
		/// Resources skip this step entirely, so all their counts stay at the indexer default of 0.
		/// </summary>
		private void FillCardCountData( ICardInstance card ){
			if( card.Kind == PWD.CardInstanceKind.Resource )
				return;
			
			foreach( InfocardCountData enumData in Enum.GetValues(typeof(InfocardCountData)) ){
				int count = 0;
				
				switch( enumData ){
					case InfocardCountData.Rarity:
						count = (int)card.Upgrades.Rarity;
						break;
					case InfocardCountData.BaseRarity:
						count = card.CardType.BaseRarity;
						break;
					case InfocardCountData.RarityForView:
						count = InfocardHelpers.GetRarityForView( card );
						break;
					case InfocardCountData.FuseLevel:
						count = card.Upgrades.FuseLevel;
						break;
					case InfocardCountData.MaxFuseLevel:
						count = ConstantData.GetMaxFuseLevel( (int)card.Upgrades.Rarity );
						break;
					case InfocardCountData.MinEvolveFuseLevel:
						count = ConstantData.GetMinFuseLevelForEvolve( (int)card.Upgrades.Rarity );
						break;
					case InfocardCountData.MaxUseCount:
						count = EntityCardType.GetMaxUseCountForRarity( (int)card.Upgrades.Rarity, card.CardType );
						break;
					case InfocardCountData.UseCount:
						// A shard shows its card type's base use count instead of its own upgrade
						// value.
						if(card.IsShard) {
							count = card.CardType.BaseUseCount;
						} else {
							count = (int)card.Upgrades.UseCount;
						}
						break;
					case InfocardCountData.ShardsCount:
						count = card.ShardsCount;
						break;
					case InfocardCountData.ShardsForAssemble:
						count = card.CardType.GetShardsForAssemble((int)card.Upgrades.Rarity);
		                    break;
		                case InfocardCountData.MaxUseCountForRarity:
		                    // Same value as MaxUseCount; both keys are filled from the same
		                    // lookup.
		                    count = EntityCardType.GetMaxUseCountForRarity( (int)card.Upgrades.Rarity, card.CardType );
		                    break;
		                case InfocardCountData.BaseFoilLevel:
		                    count = card.CardType.BaseFoilLevel;
		                    break;
				}
				
				_countData[ enumData ] = count;
			}
		}
		
		/// <summary>
		/// As in the flag step, every string key gets an entry, which is empty when no case
		/// applies.
		/// </summary>
		private void FillCardStringData( ICardInstance card, EntityModifiers entityModifiers ){
			foreach( InfocardStringData enumData in Enum.GetValues(typeof(InfocardStringData)) ){
				string stringValue = string.Empty;
				
				switch( enumData ){
					case InfocardStringData.TextureName:
						 stringValue = InfocardHelpers.GetTextureName( card );
						break;
					case InfocardStringData.SmallIconName:
						stringValue = card.CardType != null ? card.CardType.SmallImage : string.Empty;
						break;
					case InfocardStringData.Title:
						stringValue = InfocardHelpers.GetTitle( card );
						break;
					case InfocardStringData.CollectionInfoTitle:
						// Uppercased copy of the title; GetTitle is called again instead of
						// reusing the Title entry.
						stringValue = InfocardHelpers.GetTitle( card ).ToUpper();
						break;
					case InfocardStringData.FoilDescription:
						// Foil text is built only for card types with a base foil level above
						// zero.
						stringValue = ( card.CardType != null && card.CardType.BaseFoilLevel > 0 ) ?
											InfocardHelpers.GetFoilDescription( card, entityModifiers ) :
											string.Empty;
						break;
					case InfocardStringData.Description:
						stringValue = InfocardHelpers.GetDescription( card, entityModifiers );
						break;
					case InfocardStringData.ResourceDescription:
						stringValue = InfocardHelpers.GetResourceDescription( card );
						break;
					case InfocardStringData.CardTypeId:
						// Empty when the card has no type, otherwise the card type's id.
						stringValue = Kind == CardKind.Resource 
										? string.Empty : (card.CardType != null ? card.CardType.Id : string.Empty);
						break;
					case InfocardStringData.ShortDescription:
						stringValue = InfocardHelpers.GetShortDescription( card, entityModifiers );
						break;
				}
				
				_stringData[ enumData ] = stringValue;
			}
		}

        #endregion
    }
}
