/*
 * Creates game entities, bullets and modifier sets from EntitySettings, which are passed in or
 * looked up in SettingsStorage. A full entity build goes through Build(settings, rarity,
 * foilLevel, source, alt). That method creates a view from Library, wraps it in an Entity with
 * fresh EntityModifiers, then adds, in order, modifiers copied from the source, the settings' own
 * modifiers, abilities and components. BuildEntityModifiers repeats only the modifier part, with
 * no view, so card stats can be computed and compared. AddModifier decides for every build path
 * whether a ModifierSettings applies and with what value. Fuse level and runes are added after the
 * base build.
 */
namespace PWD
{
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Assertions;

    /// <summary>    
    /// Generates an entity according to a specified settings.    
    /// </summary>
    public static class EntityBuilder
    {
        #region Bullets
        static void TryToCatchRareBug()
        {
        }

        /// <summary>
        /// Creates a dedicated BulletEntity from the bullet view prefab and starts it from the
        /// source view's next shooter transform toward the target. source is dereferenced with no
        /// null check, so it must be non-null.
        /// </summary>
        public static BulletEntity BuildTargetBulletEntity(BulletEntitySettings settings, string shooterName, Entity source, Entity target, Transform targetTransform)
        {
          
                BulletEntityView prefab = Library.Instance.CreateBulletEntityView(settings.PrefabName);                
                BulletEntity bulletEntity = new BulletEntity(shooterName, source, settings,prefab);                
                Transform shooterTransform = source.View.GetNextShooterTransform();                                 
                bulletEntity.Start(shooterTransform, target, targetTransform);                                                          
                
                // Facing is set after Start, so when LastTargetPoint has a value it decides where
                // the bullet points; when it is null the bullet keeps the orientation it had after
                // Start.
                if (source.View.LastTargetPoint != null)
                    bulletEntity.View.LookAt(source.View.LastTargetPoint.Value);

                return bulletEntity;


        }

        /// <summary>
        /// Builds a bullet as a generic Entity whose rarity and foil level come from the shooter's
        /// modifiers. Rarity- and foil-gated bullet modifiers therefore apply only when they match
        /// the shooter. The shooter is also Build's source, so the bullet's ModifiersFromSource
        /// copy the shooter's stats.
        /// </summary>
        public static Entity BuildTargetBullet(EntitySettings settings, string shooterName, Entity source, Entity target, Transform targetTransform)
        {
            TryToCatchRareBug();

            // -1 stands for no rarity or foil level; gated modifiers compare by exact equality, so
            // with -1 only entries whose level is also -1 apply.
            int rarity = -1;
            int foilLevel = -1;
            if (source != null)
            {
                rarity = source.Modifiers.Rarity;
                foilLevel = source.Modifiers.FoilLevel;
            }

            Entity bullet = Build(settings, rarity, foilLevel, source);

            Transform shooterTransform = source.View.GetNextShooterTransform();
            
            
            // Only a component implementing IBullet receives the shooter name, target and shooter
            // transform, and Init runs before Start so the target is already known when the bullet
            // starts at the shooter position.
            var ib = bullet.GetComponent<IBullet>();
            if (ib != null)
            {
                ib.Init(shooterName, target, targetTransform, shooterTransform);
            }
            
			bullet.Start(shooterTransform.position);                        

            // Only ballistic movers need the curve control point from the shooter view; an entity
            // with no mover, or with another move type, skips this step.
            if (bullet.Mover != null && bullet.Mover.MoveType == MoveTypes.Ballistic)
                bullet.Mover.SetCurveControlPoint(source.View.GetCurveControlPoint());

            if (source.View.LastTargetPoint != null)
                bullet.View.LookAt(source.View.LastTargetPoint.Value);

            
                
            return bullet;
        }

        /// <summary>
        /// Looks up the bullet's settings by name and delegates to the settings overload.
        /// </summary>
        public static Entity BuildTargetBullet(string bulletName, string shooterName, Entity source, Entity target, Transform targetTransform)
        {
            TryToCatchRareBug();

            EntitySettings settings = SettingsStorage.GetEntitySettings(bulletName);
            
            return BuildTargetBullet(settings, shooterName, source, target, targetTransform);
        }
        
        #endregion Bullets

        /// <summary>
        /// Looks up the real settings by name and derives placeholder settings from them.
        /// </summary>
        public static EntitySettings GetEntityPlaceholderSettings(string name)
        {
            var realSettings = SettingsStorage.GetEntitySettings(name);
            return GetEntityPlaceholderSettings(realSettings);
        }

        public static EntitySettings GetEntityPlaceholderSettings(EntitySettings realSettings)
        {            
            // A placeholder keeps only state-switcher, move and group components. Abilities are
            // not copied, so an entity built from these settings gets no abilities.
            var components = realSettings.Components.Where(c => c is StateSwitcherSettings ||
                                                                c is MoveComponentSettings ||
                                                                c is GroupComponentSettings).ToArray();

            // Key, prefab and both modifier arrays are taken from the real settings. The arrays
            // are assigned by reference, so changing their elements affects both settings.
            // ActiveModes is forced to StartAndPause, and the Placeholder flag is OR-ed onto the
            // real flags.
            var result = new EntitySettings()
                        {
                            Key = realSettings.Key,
                            ActiveModes = EntityActiveModes.StartAndPause,
                            PrefabName = realSettings.PrefabName,
                            Flags = realSettings.Flags | EntityFlags.Placeholder,
                            Modifiers = realSettings.Modifiers,
                            ModifiersFromSource = realSettings.ModifiersFromSource,
                            Components = components
                        };

            return result;
        }

        static System.Func<EntityComponentSettings, bool> aws;

        /// <summary>
        /// Adds one modifier if its settings apply to this context. It returns true only when a
        /// talent modifier is added with a player profile present, or when a plain modifier is
        /// added. The crew, cabin, rarity and foil branches return false even when they add a
        /// modifier. Every caller in this class discards the result.
        /// </summary>
        static bool AddModifier(EntityModifiers entityModifiers, ModifierSettings modSettings, int rarity, int foilLevel, ModifierTypes overrideModifierType = ModifierTypes.None)
        {
            // A non-None override replaces the settings' own type. Runes use this for entries
            // whose ModType is None, which take the target's UnivarsalModifier type instead.
            var modifierType = overrideModifierType != ModifierTypes.None ? overrideModifierType : modSettings.ModType;

            if (modSettings is TalentModifierSettings)
            {
                var tModSettings = modSettings as TalentModifierSettings;
                if (Core.PlayerProfile != null)
                {
                    // The talent value is scaled by the ship's talent bonus; for example Value 0.1
                    // with bonus 3 adds 0.3. With no PlayerProfile nothing is added and the method
                    // returns false.
                    entityModifiers.Add(modifierType, tModSettings.Value * Core.PlayerProfile.ShipManager.GetTalentBonus(tModSettings.ShipTalentType), tModSettings.Group);
                    return true;
                }
            }
            else if (modSettings is CrewMemberModifierSettings)
            {
                var cModSettings = modSettings as CrewMemberModifierSettings;
                var shipManager = Core.PlayerProfile != null ? Core.PlayerProfile.ShipManager : null;
                if (Core.PlayerProfile != null)
                {
                    var ct = cModSettings.CrewMemberTalentType;
                    var eventId = cModSettings.CustomEventId;
                    var totalCrewBonus = shipManager.GetTotalCrewBonus(ct, eventId);
                    // Only a positive crew bonus adds anything. For example Value 5 with bonus 2
                    // adds 10, while a bonus of 0 adds nothing.
                    if (totalCrewBonus > 0)
                        entityModifiers.Add(modifierType, (float)modSettings.Value * totalCrewBonus, modSettings.Group);
                }
            }
            else if (modSettings is CabinModifierSettings)
            {
                var cModSettings = modSettings as CabinModifierSettings;
                var shipManager = Core.PlayerProfile != null ? Core.PlayerProfile.ShipManager : null;
                if (Core.PlayerProfile != null)
                {
                    var totalCabinBonus = shipManager.GetTotalCabinBonus(cModSettings.CabinTalentType);
                    // Same rule as crew bonuses: the value is multiplied by the cabin bonus, and
                    // the modifier is added only when that bonus is above zero.
                    if (totalCabinBonus > 0)
                        entityModifiers.Add(modifierType, (float)modSettings.Value * totalCabinBonus, modSettings.Group);
                }
            }
            else if (modSettings is RarityModifierSettings)
            {
                var rModSettings = modSettings as RarityModifierSettings;
                // Exact match only: a modifier for rarity 2 is not added to a rarity-3 entity, so
                // levels do not accumulate.
                if (rModSettings.Rarity == rarity)
                    entityModifiers.Add(modifierType, modSettings.Value, modSettings.Group);
            }
            else if (modSettings is FoilModifierSettings)
            {
                var rModSettings = modSettings as FoilModifierSettings;
                // Same exact-match rule for foil level; with foilLevel 0, which runes pass, only
                // entries for FoilLevel 0 apply.
                if (rModSettings.FoilLevel == foilLevel)
                    entityModifiers.Add(modifierType, modSettings.Value, modSettings.Group);
            }
            else
            {
                // Any other settings type is added with its raw value, with no condition.
                entityModifiers.Add(modifierType, modSettings.Value, modSettings.Group);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies a rune to a bare modifier set. The rune's non-None flags are merged in as base
        /// flags, and its modifiers for runeRarity are added with foil level 0. Unlike the Entity
        /// overload, it adds no abilities or components.
        /// </summary>
        public static void AddRune(EntityModifiers entityModifiers, string runeCardTypeId, int runeRarity)
        {
            var settings = SettingsStorage.GetEntitySettingsByCardTypeId(runeCardTypeId);
            if (settings.Flags != EntityFlags.None) 
                entityModifiers.AddBaseFlags(settings.Flags);

            var mods = settings.GetModifiersForRarity(runeRarity);

            foreach (var mod in mods)
            {
                // A rune modifier whose type is None is universal: it takes the target's
                // UnivarsalModifier type and is dropped when that type is also None.
                if (mod.ModType != ModifierTypes.None)
                    AddModifier(entityModifiers, mod, runeRarity, 0, ModifierTypes.None);
                else
                {
                    var overrideMod = entityModifiers.UnivarsalModifier;
                    if (overrideMod != ModifierTypes.None)
                        AddModifier(entityModifiers, mod, runeRarity, 0, overrideMod);
                }
            }
        }

        /// <summary>
        /// Entity version of AddRune. Flags and modifiers are handled the same way as in the
        /// modifier-only overload, and the rune's abilities and components are also attached to the
        /// entity.
        /// </summary>
        public static void AddRune(Entity entity, string runeCardTypeId, int runeRarity)
        {
            var settings = SettingsStorage.GetEntitySettingsByCardTypeId(runeCardTypeId);
            if (settings.Flags != EntityFlags.None) entity.Modifiers.AddBaseFlags(settings.Flags);

            var mods = settings.GetModifiersForRarity(runeRarity);

            foreach (var mod in mods)
            {
                if (mod.ModType != ModifierTypes.None)
                    AddModifier(entity.Modifiers, mod, runeRarity, 0, ModifierTypes.None);
                else
                {
                    var overrideMod = entity.Modifiers.UnivarsalModifier;
                    if (overrideMod != ModifierTypes.None)
                        AddModifier(entity.Modifiers, mod, runeRarity, 0, overrideMod);
                }
            }

            if (settings.Abilities != null && settings.Abilities.Length > 0)
            {
                foreach (var item in settings.Abilities)
                {
                    var ability = Ability.Create(item, entity);
                    if (ability != null)
                        entity.AddAbility(Ability.Create(item, entity));
                }
            }

            if (settings.Components != null && settings.Components.Length > 0)
            {
                foreach (var item in settings.Components)
                {
                    // Only component settings whose Exists is true are created and attached.
                    if (item.Exists)
                        entity.AddComponent(item.Create());
                }
            }
        }

        /// <summary>
        /// Builds modifiers for a card without creating a view. No source is passed, so the
        /// settings' ModifiersFromSource are skipped. FuseLevel is added only when it is above
        /// zero, and null rune entries are skipped.
        /// </summary>
        public static EntityModifiers BuildEntityModifiers(string cardTypeId, int fuseLevel, int rarity, int foilLevel, ActiveRune[] activeRunes)
        {
            var entitySettings = SettingsStorage.GetEntitySettingsByCardTypeId(cardTypeId);

            var entityModifiers = BuildEntityModifiers(entitySettings, rarity, foilLevel, null);

            if (fuseLevel > 0)
                entityModifiers.Add(ModifierTypes.FuseLevel, fuseLevel, ModifierGroups.None);

            if (activeRunes != null)
            {
                foreach (var item in activeRunes)
                {
                    if (item == null)
                        continue;                    

                    AddRune(entityModifiers, item.CardTypeId, (int)item.Rarity);
                }
            }

            return entityModifiers;
        }

        public static EntityModifiers BuildEntityModifiers(this ICardInstance card)
        {
            // The foil level comes from the card type's BaseFoilLevel, not from the card's
            // upgrades, while rarity, fuse level and runes come from the upgrades.
            return BuildEntityModifiers(card.CardType.Id, card.Upgrades.FuseLevel, (int)card.Upgrades.Rarity, card.CardType.BaseFoilLevel, card.Upgrades.ActiveRunes);
        }



        /// <summary>
        /// Builds a live entity for a card. The card's type must be an EntityCardType, otherwise an
        /// exception is thrown. Unlike BuildEntityModifiers, the FuseLevel modifier is added even
        /// when it is 0. Runes are applied through the Entity overload, so their abilities and
        /// components are attached too.
        /// </summary>
        public static Entity Build(ICardInstance card)
        {
            var entityCardType = card.CardType as EntityCardType;

            if (entityCardType == null)
                throw new System.Exception("Instance of card " + card.CardType.Id + "passed to Build");

            var entitySettings = entityCardType.EntitySettings;

            var entity = Build(entitySettings, (int)card.Upgrades.Rarity, card.CardType.BaseFoilLevel, null);

            entity.Modifiers.Add(ModifierTypes.FuseLevel, card.Upgrades.FuseLevel, ModifierGroups.None);

            if (card.Upgrades.ActiveRunes != null)
            {
                foreach (var item in card.Upgrades.ActiveRunes)
                {
                    if (item == null)
                        continue;

                    AddRune(entity, item.CardTypeId, (int)item.Rarity);
                }
            }

            return entity;
        }

        /// <summary>
        /// Rarity and foil level come from the source, or -1 without one. The extra modifiers are
        /// added after the base build, so they stack on top of the settings' own modifiers and use
        /// the same rarity and foil gating.
        /// </summary>
        public static Entity Build(EntitySettings settings, ModifierSettings[] additionalModifiers, Entity source = null)
        {
            int rarity = -1;
            int foilLevel = -1;
            if (source != null)
            {
                rarity = source.Modifiers.Rarity;
                foilLevel = source.Modifiers.FoilLevel;
            }

            Entity entity = Build(settings, rarity, foilLevel, source);
            if (additionalModifiers != null && additionalModifiers.Length > 0)
            {
                foreach (var modSettings in additionalModifiers)
                    AddModifier(entity.Modifiers, modSettings, rarity, foilLevel, ModifierTypes.None);
            }

            return entity;
        }

        /// <summary>
        /// Rarity comes from the source modifiers. The base build uses foil level -1, but the
        /// additional modifiers are added with foil 0, so a foil-gated entry can match in one step
        /// and not in the other.
        /// </summary>
        public static EntityModifiers BuildWaveEntityModifiers(EntitySettings settings, ModifierSettings[] additionalModifiers, EntityModifiers source = null)
        {
            var rarity = source != null ? source.Rarity : -1;

            EntityModifiers modifiers = BuildEntityModifiers(settings, rarity, -1, source);
            if (additionalModifiers != null && additionalModifiers.Length > 0)
            {
                foreach (var modSettings in additionalModifiers)
                    AddModifier(modifiers, modSettings, rarity, 0, ModifierTypes.None);
            }

            return modifiers;
        }

        /// <summary>
        /// Строит модификаторы для сущности.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="rarity"></param>
        /// <param name="source">Сорс (если есть сорс, то будут построены модификаторы с ModifiersFromSource)</param>
        /// <returns></returns>
        public static EntityModifiers BuildEntityModifiers(EntitySettings settings, int rarity, int foilLevel, EntityModifiers source = null)
        {
            var modifiers = new EntityModifiers(settings.Flags, rarity, foilLevel, settings.FuseSettings);
            // Ungrouped entries take the source's value for that type, scaled by the entry's
            // Value; for example source Damage 40 with Value 0.5 gives Damage 20. Grouped entries
            // add every source modifier with the same type and group, cloned and not scaled. Build
            // repeats this logic, so the two should stay in step.
            if (settings.ModifiersFromSource != null && settings.ModifiersFromSource.Length > 0 && source != null)
            {
                Modifier mod;
                foreach (var item in settings.ModifiersFromSource)
                {
                    if (item.Group == ModifierGroups.None)
                    {
                        mod = new Modifier(item.ModType, source.GetValue(item.ModType), item.Group);
                        mod.Value *= item.Value;
                        modifiers.Add(mod);
                    }
                    else
                    {
                        foreach (var groupMod in source)
                        {
                            if (groupMod.ModifierType == item.ModType && groupMod.Group == item.Group)
                            {
                                mod = groupMod.Clone();
                                modifiers.Add(mod);
                            }
                        }
                    }
                }
            }

            // The settings' own modifiers come after the ones copied from the source, and go
            // through AddModifier's rarity, foil and bonus rules.
            if (settings.Modifiers != null && settings.Modifiers.Length > 0)
            {
                foreach (var modSettings in settings.Modifiers)
                    AddModifier(modifiers, modSettings, rarity, foilLevel, ModifierTypes.None);
            }

            return modifiers;
        }

        static string CreateEntityName(Entity entity)
        {
            // Uses the Key, or the view's object name when the Key is empty, then "_" and the
            // entity Id, then the source name in parentheses. For example, Key "Archer", Id 12 and
            // source "Tower_3" give "Archer_12(Tower_3)".
            string name = (string.IsNullOrEmpty(entity.Key) ? entity.View.name : entity.Key) + "_" + entity.Id;

            if (entity.Source != null)
                name += "(" + entity.Source.Name + ")";

            return name;
        }

        /// <summary>
        /// Core build that every entity path goes through. The view is created and disabled, and
        /// the Entity is created around it with empty modifiers built from the settings flags,
        /// rarity, foil level and fuse settings. Then source modifiers, the settings' own
        /// modifiers, abilities and components are added in that order.
        /// </summary>
        public static Entity Build(EntitySettings settings, int rarity = -1, int foilLevel = -1, Entity source = null, EntityModifiers altSourceEntityModifiers = null)
        {
            EntityView view = Library.Instance.CreateEntityView(settings.PrefabName);            
            
            // The view is disabled at once, so it stays inactive until something later activates
            // it.
            view.gameObject.SetActive(false);
            EntityModifiers modifiers = new EntityModifiers(settings.Flags, rarity, foilLevel, settings.FuseSettings);
            Entity entity = new Entity(settings.Key, view, modifiers, settings);
            entity.ActiveModes = settings.ActiveModes;
            entity.Source = source;           
            // The name uses entity.Id and entity.Source, so Source must be assigned before this
            // call.
            entity.Name = CreateEntityName( entity );            
            view.name = entity.Name;

            // Explicit altSourceEntityModifiers win over the source entity's modifiers. This lets
            // a caller supply source stats while the name and Source still refer to the source
            // entity, or to none.
            var srcModifiers = altSourceEntityModifiers != null ? altSourceEntityModifiers : (source != null ? source.Modifiers : null);

            if (settings.ModifiersFromSource != null && settings.ModifiersFromSource.Length > 0 && srcModifiers != null)
            {
                Modifier mod;
                foreach (var item in settings.ModifiersFromSource)
                {
                    if (item.Group == ModifierGroups.None)
                    {
                        // Ungrouped: the source's value scaled by the entry Value, for example
                        // source MaxHP 200 with Value 0.25 gives 50.
                        mod = new Modifier(item.ModType, srcModifiers.GetValue(item.ModType), item.Group);
                        mod.Value *= item.Value;
                        entity.Modifiers.Add(mod);
                    }
                    else
                    {
                        foreach(var groupMod in srcModifiers)
                        {
                            if (groupMod.ModifierType == item.ModType && groupMod.Group == item.Group)
                            {
                                // Grouped: every source modifier with the same type and group is
                                // added as a clone, with no scaling by the entry's Value.
                                mod = groupMod.Clone();                            
                                entity.Modifiers.Add(mod);
                            }
                        }
                    }
                }
            }

            if (settings.Modifiers != null && settings.Modifiers.Length > 0)
            {
                foreach (var modSettings in settings.Modifiers)
                    AddModifier(entity.Modifiers, modSettings, rarity, foilLevel, ModifierTypes.None);
            }

            if (settings.Abilities != null && settings.Abilities.Length > 0)
            {
                foreach (var item in settings.Abilities)
                {
                    var ability = Ability.Create(item, entity);
                    if (ability != null)
                        entity.AddAbility(Ability.Create(item, entity));
                }
            }

            if (settings.Components != null && settings.Components.Length > 0)
            {
                foreach (var item in settings.Components)
                {
                    if (item.Exists)
                        entity.AddComponent(item.Create());
                }
            }

            return entity;
        }

        //============== Boss aura methods ===============

        /// <summary>
        /// Бафф босса GD 
        /// </summary>
        public static void ApplayBossAura(EntitySettings bossSettings, int fuseLevel, ActiveRune[] activeRunes, EntityModifiers targetEntityModifiers)
        {
            // Adds one FuseLevel modifier with the given fuse level to the target modifiers.
            targetEntityModifiers.Add(new Modifier(ModifierTypes.FuseLevel, fuseLevel, ModifierGroups.None));
        }

        /// <summary>
        /// Builds the card's modifiers twice, once for the current upgrades and once for the new
        /// ones, and returns GetModifiersDifference between the two sets.
        /// </summary>
        public static System.Tuple<ModifierTypes, float, float>[] GetCardDiff(string cardTypeId, int currentFuseLevel, int currentRarity, int currentFoil, ActiveRune[] currentRunes, 
                                                                                                    int newFuseLevel, int newRarity, int newFoil, ActiveRune[] newRunes )
        {
            var modsCurrent = BuildEntityModifiers(cardTypeId, currentFuseLevel, currentRarity, currentFoil, currentRunes);
            var modsNew = BuildEntityModifiers(cardTypeId, newFuseLevel, newRarity, newFoil, newRunes);

            return modsCurrent.GetModifiersDifference(modsNew, false);
        }

        /// <summary>
        /// Только для отната
        /// </summary>
        public static System.Tuple<ModifierTypes, float, float>[] TestApplayBossAuraDiff(ICardInstance bossCard)
        {
            return TestApplayBossAuraDiff(bossCard.CardType.Id, bossCard.Upgrades.FuseLevel, bossCard.Upgrades.ActiveRunes);
        }
        /// <summary>
        /// Только для отната
        /// </summary>
        public static System.Tuple<ModifierTypes, float, float>[] TestApplayBossAuraDiff(string bossCardId, int fuseLevel, ActiveRune[] runes)
        {
            // A neutral baseline: multiplicative fuse kinds with MaxHP and Damage set to 1. The
            // aura is applied to a clone of it, so the difference shows the aura's effect on unit
            // stats.
            var fuseSettings = new FuseSettings() { FuseMaxHpKind = (int)MathOperationKinds.Multiplication, FuseDamageKind = (int)MathOperationKinds.Multiplication };
            var modsCurrent = new EntityModifiers(EntityFlags.LevelAuraTarget, -1, -1, fuseSettings);
            modsCurrent.Add(new Modifier(ModifierTypes.MaxHP, 1, ModifierGroups.None));
            modsCurrent.Add(new Modifier(ModifierTypes.Damage, 1, ModifierGroups.None));
            var modsNew = modsCurrent.Clone() as EntityModifiers;

            ApplayBossAura(SettingsStorage.GetEntitySettingsByCardTypeId(bossCardId), fuseLevel, runes, modsNew);

            return modsCurrent.GetModifiersDifference(modsNew, false);
        }

    }


}
