/*
 * Works out what an info card displays for an ICardInstance: flags for which upgrade features
 * apply, a display kind, texture and title names, localized description texts, and checks for
 * inserting runes. Every method is static and keeps no state. Each one reads the card's Kind,
 * CardType and Upgrades, so callers can use them in any order. Text goes through TextManager, and
 * description keys are parsed against an entity context built from the card and the given
 * modifiers. The rune checks form a chain: CanInsertRune calls IsRuneAvailable, which calls
 * GetRuneAffects and isPathOccupiersRune.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD.UserInterface
{
	/// <summary>
	/// named functions for map bool and count data 
	/// </summary>	
	public static class InfocardHelpers
	{
		/// <summary>
		/// Texture for a rune whose view rarity is above Mythic; lower rarities fill the format
		/// below instead.
		/// </summary>
		private const string RUNE_TEXTURE_DEFAULT_PLACEHOLDER = "runes_back_large";
		/// <summary>
		/// The rarity number fills the slot, so a view rarity of 2 gives runes_back_2_large.
		/// </summary>
		private const string RUNE_TEXTURE_PLACEHOLDER_FORMAT = "runes_back_{0}_large";

        #region funcs associated with bool data:

        /// <summary>
        /// True only for Magic, Creep, Tower or Crew cards that are not shards and whose type is
        /// not a fuse or use enchant. Resources fail both the first check and the kind check.
        /// </summary>
        public static bool HasFuse( ICardInstance card ){
			return card.Kind != CardInstanceKind.Resource &&
				card.CardType.Role != CardRole.FuseEnchant &&
				card.CardType.Role != CardRole.UseEnchant &&
				!card.IsShard &&
				(card.Kind == CardInstanceKind.Magic
					|| card.Kind == CardInstanceKind.Creep
					|| card.Kind == CardInstanceKind.Tower
					|| card.Kind == CardInstanceKind.Crew
					);
		}
		
		/// <summary>
		/// Same rules as HasFuse except that Creep cards are left out, so only Magic, Tower and
		/// Crew qualify.
		/// </summary>
		public static bool HasEvolve( ICardInstance card ){
			return card.Kind != CardInstanceKind.Resource &&
				card.CardType.Role != CardRole.FuseEnchant &&
				card.CardType.Role != CardRole.UseEnchant &&
				(card.Kind == CardInstanceKind.Magic ||
				 card.Kind == CardInstanceKind.Tower ||
				 card.Kind == CardInstanceKind.Crew) &&
				!card.IsShard;
		}
		
		/// <summary>
		/// Narrower than HasEvolve: only non-shard, non-enchant Magic and Tower cards take runes,
		/// the same two kinds CanInsertRune accepts as targets.
		/// </summary>
		public static bool HasRunes( ICardInstance card ){
			return card.Kind != CardInstanceKind.Resource &&
				card.CardType.Role != CardRole.FuseEnchant &&
				card.CardType.Role != CardRole.UseEnchant &&
				(card.Kind == CardInstanceKind.Magic || 
				 card.Kind == CardInstanceKind.Tower) &&
				!card.IsShard;
		}

		/// <summary>
		/// Null-safe: a missing card type, a null counter array and an empty array all give false.
		/// </summary>
		public static bool HasCounters( ICardInstance card ){
			CardType cardType = card.CardType;
			return cardType != null && cardType.Counters != null && cardType.Counters.Length > 0;
		}

        public static bool HasMaxRarity( ICardInstance card ){
			// Compares the card's current upgraded rarity, not its base rarity, against Mythic.
			return card.Upgrades.Rarity >= CardRarity.Mythic;
		}
		
		/// <summary>
		/// The cap is looked up through ConstantData for the card's current upgraded rarity.
		/// </summary>
		public static bool HasMaxFuseLevel( ICardInstance card ){
			return card.Upgrades.FuseLevel >= ConstantData.GetMaxFuseLevel( (int)card.Upgrades.Rarity );
		}
		
		/// <summary>
		/// The cap comes from the card type for its current rarity; the stored use count is cast to
		/// int before the comparison.
		/// </summary>
		public static bool HasMaxUseCount( ICardInstance card ){
			return (int)card.Upgrades.UseCount >= EntityCardType.GetMaxUseCountForRarity( (int)card.Upgrades.Rarity, card.CardType );
		}
				
		/// <summary>
		/// Resource, Other, Creep and Rune cards have no role; every other kind has one, shards
		/// included.
		/// </summary>
		public static bool HasRole( ICardInstance card ){
			return 
				card.Kind != CardInstanceKind.Resource &&
				card.Kind != CardInstanceKind.Other &&
				card.Kind != CardInstanceKind.Creep && 
				card.Kind != CardInstanceKind.Rune;
		}

        #endregion
       
        #region funcs associated with count data:

        /// <summary>
        /// An enchant role wins over the class of the card type, so an enchant built on any type
        /// reports Enchant. Otherwise the first type test that matches decides. A null card type
        /// fails every test and yields None, as does a class that is not listed.
        /// </summary>
        public static InfocardModel.CardKind GetCardKind( ICardInstance card ){
			CardType cardType = card.CardType;

			if( cardType != null ){
				if( cardType.Role == CardRole.UseEnchant ||
					cardType.Role == CardRole.FuseEnchant ){
					return InfocardModel.CardKind.Enchant;
				}
			}
			if(cardType is TowerCardType)
				return InfocardModel.CardKind.Tower;
			if(cardType is BossCardType)
				return InfocardModel.CardKind.Boss;
			if(cardType is CreepCardType)
				return InfocardModel.CardKind.Creep;
			if(cardType is MagicCardType)
				return InfocardModel.CardKind.Magic;
			if(cardType is TotemCardType)
				return InfocardModel.CardKind.Totem;
			if(cardType is AnomalyCardType)
				return InfocardModel.CardKind.Anomaly;
			if(cardType is RuneCardType)
				return InfocardModel.CardKind.Rune;
			if(cardType is EventCardType)
				return InfocardModel.CardKind.Event;
			if(cardType is CrewMemberCardType)
				return InfocardModel.CardKind.Crew;

			return InfocardModel.CardKind.None;
		}

        #endregion

        #region func associated with string data:

        /// <summary>
        /// Runes build a name from their view rarity, resources map their resource type to a fixed
        /// name, and every other kind uses the card type's large image. A resource type missing
        /// from the inner switch leaves the name empty.
        /// </summary>
        public static string GetTextureName( ICardInstance card ){
			string iconName = string.Empty;
			switch( card.Kind ){
				case CardInstanceKind.Rune:
					iconName = GetRarityForView(card) > CardRarity.Mythic ? 
							   RUNE_TEXTURE_DEFAULT_PLACEHOLDER :
							   string.Format( RUNE_TEXTURE_PLACEHOLDER_FORMAT,
										GetRarityForView(card) );
		            break;
		        case CardInstanceKind.Resource:
			switch(card.Resource.Type.Type)
			{
				case ResourceTypes.Premium:
					iconName = "premium_large";
					break;
				case ResourceTypes.Prime:
					iconName = "silver10_large";
					break;
				case ResourceTypes.Keys:
					iconName = "key_large";
					break;
				case ResourceTypes.Essence:
					// Uses the lowercased name of the essence type, so a type named X gives
					// x_essence_large.
					iconName = string.Format("{0}_essence_large", card.Resource.Type.EssenceType.ToString().ToLower());
					break;
				case ResourceTypes.Exp:
					iconName = "exp_large";
					break;
				case ResourceTypes.EventCurrency:
					// Event currencies get their texture from the events extension by currency
					// code instead of a fixed name.
					iconName = GMEventsExt.GetCurrencyLargeCardTexture(card.Resource.Type.CurrencyCode);
					break;
				case ResourceTypes.BoostHour:
					iconName = "boosthour_large";
					break;
			}
					break;
				default:
					iconName = card.CardType.LargeImage;
					break;
			}
			return iconName;
		}
		
		/// <summary>
		/// Resources always show as Common. Runes and use enchants show their upgraded rarity, and
		/// all other cards show the card type's base rarity. So a tower whose upgraded rarity is
		/// higher still shows its base rarity here.
		/// </summary>
		public static int GetRarityForView( ICardInstance card ){
			if( card.Kind == CardInstanceKind.Resource )
				return CardRarity.Common;

			if( card.Kind == CardInstanceKind.Rune )
				return (int)card.Upgrades.Rarity;
			else if( card.CardType.Role == CardRole.UseEnchant ){
				return (int)card.Upgrades.Rarity;
			}else{
				return card.CardType.BaseRarity;
			}
		}
		
		/// <summary>
		/// Resources are titled by resource type: essences by type and quality, event currencies
		/// through a title key looked up by currency code, and other resources by the type alone.
		/// All other cards use the card type's title key.
		/// </summary>
		public static string GetTitle( ICardInstance card ){
			if( card.Kind == CardInstanceKind.Resource ){
				switch(card.Resource.Type.Type)
				{
					case ResourceTypes.Essence:
						return TextManager.LocalizeEssenceName(card.Resource.Type.EssenceType, card.Resource.Type.EssenceQuality);
					case ResourceTypes.EventCurrency:
						string currencyCode = card.Resource.Type.CurrencyCode;
						string titleKey = GMEventsExt.GetCurrencyTitleKey(currencyCode);
						return TextManager.GetText(titleKey);
					default:
						return TextManager.LocalizeResourceTitle(card.Resource.Type.Type);
				}
			}else{
				return TextManager.GetText( card.CardType.TitleKey );
			}
				
		}
		
		/// <summary>
		/// Runes share one fixed description, and resources use the resource describer. Other cards
		/// parse the type's description key against a context that holds this instance, the
		/// modifiers and the colored flag, so values in the text can reflect the instance.
		/// </summary>
		public static string GetDescription( ICardInstance card, EntityModifiers modifiers, bool colored = true){
			switch( card.Kind ){
				case CardInstanceKind.Rune:
					return TextManager.GetText( "rune_description" );
				case CardInstanceKind.Resource:
					return TextManager.LocalizeResourceDescription(card, true);
				default:
					return TextManager.ParseAndFormat( 
							card.CardType.DescriptionKey,
							Contexts.GetEntityContext( 
									new Contexts.ContextKeyResolverParams	{
										Id = card.CardType.Id,
										CardInstance = card,
										Modifiers = modifiers,
										Colored = colored
									}
								)
							);
			}
		}

		/// <summary>
		/// Variant for a bare card type: the context carries the id and modifiers but no card
		/// instance.
		/// </summary>
		public static string GetDescription( CardType cardType, EntityModifiers modifiers, bool colored = true){
			string text = TextManager.ParseAndFormat(
										cardType.DescriptionKey,
										Contexts.GetEntityContext(
												 new Contexts.ContextKeyResolverParams	{
													Id = cardType.Id,
													Modifiers = modifiers,
													Colored = colored
												}
											)
										);
			return text;
		}

		/// <summary>
		/// Runes and resources have no short text. Crew text depends on the player's HeroEfficiency
		/// ship talent level, read from the global profile at call time. Other kinds parse the
		/// short description key; unlike GetDescription, Colored is not set here.
		/// </summary>
		public static string GetShortDescription( ICardInstance card, EntityModifiers modifiers ){
			switch( card.Kind ){
				case CardInstanceKind.Rune:
                    return string.Empty;
				case CardInstanceKind.Resource:
                    return string.Empty;
				case CardInstanceKind.Crew:
					var crewLevel = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.HeroEfficiency);
					return TextManager.LocalizeCrewShortDescription(card, crewLevel);
				default:
					return TextManager.ParseAndFormat( 
							card.CardType.ShortDescriptionKey,
							Contexts.GetEntityContext( 
									new Contexts.ContextKeyResolverParams	{
										Id = card.CardType.Id,
										CardInstance = card,
										Modifiers = modifiers
									}
								)
							);
			}
		}

		/// <summary>
		/// Counterpart of the method above for a bare card type, with no card instance and no
		/// Colored value in the context.
		/// </summary>
		public static string GetShortDescription( CardType cardType, EntityModifiers modifiers){
			string text = TextManager.ParseAndFormat(
										cardType.ShortDescriptionKey,
										Contexts.GetEntityContext(
												 new Contexts.ContextKeyResolverParams	{
													Id = cardType.Id,
													Modifiers = modifiers
												}
											)
										);
			return text;
		}
		
		public static string GetFoilDescription( ICardInstance card, EntityModifiers modifiers ){
			switch( card.Kind ){
				case CardInstanceKind.Rune:
					return string.Empty;
				case CardInstanceKind.Resource:
					return string.Empty;
				default:
					// The foil key is the description key with foil appended, so a key abc becomes
					// abcfoil. The context is always colored.
					return TextManager.ParseAndFormat( card.CardType.DescriptionKey + "foil",
							Contexts.GetEntityContext( 
									new Contexts.ContextKeyResolverParams	{
										Id = card.CardType.Id,
										CardInstance = card,
										Modifiers = modifiers,
										Colored = true
									}
								)
							);
			}
		}

		/// <summary>
		/// Despite the name, runes also get text here, parsed from their description key with a
		/// rune context and no card modifiers. Resources get an amount string chosen by resource
		/// type, with Amount cast to int. Every other kind falls through to an empty string.
		/// </summary>
		public static string GetResourceDescription( ICardInstance card )
		{
			switch( card.Kind )
			{
				case CardInstanceKind.Rune:
					return TextManager.ParseAndFormat( card.CardType.DescriptionKey,
							Contexts.GetRuneContext( card, null ) );
				case CardInstanceKind.Resource:
					switch(card.Resource.Type.Type)
					{
						case ResourceTypes.Essence:
							return TextManager.LocalizeEssenceCount(card.Resource.Type.EssenceType, (int) card.Resource.Amount);
						case ResourceTypes.EventCurrency:
							return TextManager.LocalizeEventCurrencyCount(card.Resource.Type.CurrencyCode, (int) card.Resource.Amount);
						case ResourceTypes.BoostHour:
							return TextManager.LocalizeBoostHourCount((int) card.Resource.Amount);
						default:
							return TextManager.LocalizeResourcesCount(card.Resource.Type.Type, (int) card.Resource.Amount);
					}
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns false when no recipes exist for the card; an empty recipe array needs nothing
		/// and returns true.
		/// </summary>
		public static bool EssencesAvailableForEvolve( ICardInstance cardInstance, IPlayerProfileResources resources ) {
			EvolveRecipe[] recipes = SettingsStorage.GetEvolveRecipeForCard(cardInstance);
			if(recipes == null)
				return false;

			// Recipes are first summed per essence type and quality. Two recipes that each need 3
			// of the same pair require 6 in total, which is then checked as one amount.
			Dictionary<Tuple<EssenceTypes, int>, int> necessaryEssences = new Dictionary<Tuple<EssenceTypes, int>, int>();
			foreach(var recipe in recipes) {
				var key = Tuple.Create(recipe.Type, recipe.Quality);
				if(!necessaryEssences.ContainsKey(key)) {
					necessaryEssences.Add(key, recipe.NeedCount);
				} else {
					necessaryEssences[key] += recipe.NeedCount;
				}
			}

			// A single pair that falls short of its total fails the whole check.
			foreach(var necessaryEssence in necessaryEssences) {
				int needed = necessaryEssence.Value;
				int quality = necessaryEssence.Key.Item2;
				EssenceTypes type = necessaryEssence.Key.Item1;
				int hasEssence = resources.GetEssenceCount(type, quality);
				if(needed > hasEssence)
					return false;
			}

			return true;
		}
		#endregion
		
		#region helper Funcs:

		/// <summary>
		/// The second argument must be a rune; otherwise a warning is logged and the method returns
		/// false. The target must be Magic or Tower, and the rune's category must include the
		/// matching For flag.
		/// </summary>
		public static bool CanInsertRune( ICardInstance card, ICardInstance rune ){
			if( rune.Kind != CardInstanceKind.Rune ){
				Log.Warning( LogChannels.UserInterface,
				             "CanInsertRune. Kind of second card instance must be Rune." );
				return false;
			}
			
			UseCategories category;
			switch( card.Kind ){
				case CardInstanceKind.Magic:
					category = UseCategories.ForMagic;
					break;
				case CardInstanceKind.Tower:
					category = UseCategories.ForTower;
					break;
				default:
					return false;
			}
			
			// Bitwise test: every bit of the wanted category must be set in the rune's category,
			// and other bits are ignored.
			if( (rune.CardType.Category & category) != category )
				return false;

			// The slot of the rune type also serves as the index into the card's active rune
			// array.
			int indexRune = (int)(rune.CardType as RuneCardType).Slot;

			if( !IsRuneAvailable( rune.CardType as RuneCardType, (int)rune.Upgrades.Rarity, card ) )
				return false;
			
			// The slot must be empty and no higher than the card's rarity: a card at rarity 1
			// accepts runes for slots 0 and 1 only.
			return card.Upgrades.ActiveRunes[ indexRune ] == null &&
						indexRune <= (int)card.Upgrades.Rarity;
		}

		/// <summary>
		/// Rejects a rune whose effect would have nothing to act on for this card. Each affect flag
		/// needs the target's type to allow that bonus, and the live-time and damage-only affects
		/// need the target's MagicDuration or Damage stat above zero. Flying towers also refuse
		/// path occupier runes.
		/// </summary>
		public static bool IsRuneAvailable( RuneCardType cardType, int rarity, ICardInstance forCard ){
			bool affectsChance, affectsDuration, affectsEffectiveness, affectstimeLive, affectsOnlyDamage;
			
			GetRuneAffects( cardType, rarity, out affectsChance, out affectsDuration, out affectsEffectiveness,
			               out affectstimeLive, out affectsOnlyDamage );
			
			// The target's card type is treated as an EntityCardType, whose settings decide which
			// rune bonuses apply.
			var settings = forCard.CardType as EntityCardType;

			// часть с эффективность потенциально может показываться не на всех целях
			if ( ( affectsChance && !settings.RuneAffectsChance ) ||
			     ( affectsEffectiveness && !settings.RuneAffectsEffectiveness) ||
			     ( affectstimeLive && InfocardStatHelpers.GetStatValue(forCard, null, CardStat.MagicDuration, -1).Value <= 0f ) ||
			     ( affectsDuration && !settings.RuneAffectsDuration) ||
			     ( affectsOnlyDamage && InfocardStatHelpers.GetStatValue(forCard, null, CardStat.Damage, -1).Value <= 0f ) )
			{
				return false;
			}

			// The rule applies only when every bit of FlyTower is set in the target's flags.
			if( ( settings.EntitySettings.Flags & EntityFlags.FlyTower ) == EntityFlags.FlyTower && 
					isPathOccupiersRune(cardType) ){
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Scans the rune's modifiers for the given rarity and stops at the first one of the five
		/// listed types, so at most one output ends up true. All outputs are set to false first
		/// because out parameters must be assigned on every path.
		/// </summary>
		public static void GetRuneAffects( RuneCardType cardType, int rarity,
		                                  out bool isChance, out bool isDuration, out bool isEffectiveness,
		                                  out bool isLiveTime, out bool isOnlyDamage ){
			isChance = false;
			isDuration = false;
			isEffectiveness = false;
			isLiveTime = false;
			isOnlyDamage = false;

			EntitySettings entitySettings = cardType.EntitySettings;
			
			IEnumerable<ModifierSettings> modifiers = entitySettings.GetModifiersForRarity( rarity );
			
			foreach( ModifierSettings settings in modifiers ){
				if( settings.ModType == ModifierTypes.ToHitChanceBonus ){
					isChance = true;
					break;
				}
				if( settings.ModType == ModifierTypes.Effectiveness ){
					isEffectiveness = true;
					break;
				}
				if( settings.ModType == ModifierTypes.DurationPercentBonus ){
					isDuration = true;
					break;
				}
				if( settings.ModType == ModifierTypes.LiveTimeBonusPercent ){
					isLiveTime = true;
					break;
				}
				// A damage bonus counts as damage-only only when the rune's entity flags equal
				// None exactly.
				if( settings.ModType == ModifierTypes.DamagePercentBonus && entitySettings.Flags == EntityFlags.None) {
					isOnlyDamage = true;
					break;
				}
			}
		}
		
		/// <summary>
		/// True when the rune's entity flags, checked through Any, include PathOccupiers.
		/// </summary>
		public static bool isPathOccupiersRune( RuneCardType cardType){
			if (cardType.EntitySettings.Flags.Any(EntityFlags.PathOccupiers))
				return true;
			return false;
		}

		#endregion
	}
}
