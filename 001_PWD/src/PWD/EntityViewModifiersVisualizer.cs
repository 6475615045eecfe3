/*
 * Shows an entity's active modifiers as named effects and tints its materials. The constructor
 * subscribes to the owner's VisualModifierChanged event, whose handler only queues the modifier
 * type. Update then starts or retires effects, keyed by effect name, so modifiers sharing a name
 * share one instance. Tint colours live in a priority list whose change event recolours
 * per-renderer material copies; SetShader edits the same copies, and RestoreShaderAndColor brings
 * back the original colours, shader or materials. Dispose unsubscribes from the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PWD.Utils;

namespace PWD
{
    public class EntityViewModifiersVisualizer : IDisposable
    {
        EntityView _view;
        Entity _entity;

        /// <summary>
        /// Per-view replacements for effect names, taken from EntityViewFxs plus the tower defence
        /// override; null when there are none.
        /// </summary>
        Dictionary<ModifierTypes, string> _overrides;
        /// <summary>
        /// Modifier types to re-check on the next Update; seeded with every key of ModifierFxDict,
        /// so the first Update syncs all effects.
        /// </summary>
        HashSet<ModifierTypes> _changingSet;

        // Изменение цвета материала при наложении эффекта
        private Renderer[]  _renderers;
        /// <summary>
        /// Per-renderer material copies edited for tint and shader, allocated on the first edit.
        /// </summary>
        Material[][] _renderersNewMaterials;
        /// <summary>
        /// Per-renderer sharedMaterials captured just before the first edit, used to restore
        /// colours, shaders or whole material sets.
        /// </summary>
        Material[][] _renderersDefaultMaterials;
        /// <summary>
        /// Live effects keyed by effect name, not by modifier type; a null value is stored when
        /// PlayFx returned null, so that name is not retried while still needed.
        /// </summary>
        Dictionary<string, FxController> _activeModifiersFxDict = new Dictionary<string, FxController>();
        /// <summary>
        /// True once the original shader is back; SetShader clears it, and RestoreShaderAndColor
        /// sets it.
        /// </summary>
        bool _defaultShader = false;
        /// <summary>
        /// Active tint colours, created by the first AddFxColor call.
        /// </summary>
        PriorityList<FxColor> _fxColors;
        Color _matColor;

        /// <summary>
        /// Reads the view's Owner and Renderers once; renderers added to the view later are not
        /// tinted.
        /// </summary>
        public EntityViewModifiersVisualizer(EntityView view, EntityViewFxs entityViewFxs)
        {
            _view = view;

            _entity = _view.Owner;
            _renderers = _view.Renderers;

            if (entityViewFxs.OverrideFx != null && entityViewFxs.OverrideFx.Length > 0)
            {
                // Duplicate modifier types in OverrideFx would make ToDictionary throw.
                _overrides = entityViewFxs.OverrideFx.ToDictionary(item => item.Item1, item2 => item2.Item2);
            }

            // Towers show a defence effect named for towers in place of the default defence
            // effect, unless OverrideFx already replaces it.
            if (_entity.Modifiers.Flags.Is(EntityFlags.Tower))
            {
                if (_overrides == null)
                {
                    _overrides = new Dictionary<ModifierTypes, string>();
                    _overrides.Add(ModifierTypes.Defended, "defence_tower_fx");
                } 
                else
                if (!_overrides.ContainsKey(ModifierTypes.Defended))
                {
                    _overrides.Add(ModifierTypes.Defended, "defence_tower_fx");
                }
            }

            _changingSet = new HashSet<ModifierTypes>(ModifierFxDict.Keys);

            // This subscription is removed again in Dispose.
            _entity.Modifiers.VisualModifierChanged += HandleVisualModifierChanged;
        }

        /// <summary>
        /// Only records the type; the effect changes on the next Update, and the HashSet merges
        /// repeated events for one type into a single check.
        /// </summary>
        void HandleVisualModifierChanged(ModifierTypes modType)
        {
            if (_entity.State == EntityStates.PendingDestroy)
                return;

            _changingSet.Add(modType);
        }

        /// <summary>
        /// Public and static, so all visualizers share it. Types missing from it get no effect,
        /// because GetFxName returns null for them. Silence and InFog map to the same name.
        /// </summary>
        public static Dictionary<ModifierTypes, string> ModifierFxDict = new Dictionary<ModifierTypes, string>()
        {
            { ModifierTypes.Poisoned, "poison_fx" },
            { ModifierTypes.Accelerated, "accelerate_fx" },
            { ModifierTypes.Slowed, "slowed_fx" },
            { ModifierTypes.Burn, "fire_fx" },
            { ModifierTypes.Stealth, "invisible_fx" },
            { ModifierTypes.Defended, "defence_fx" },
            { ModifierTypes.Frozen, "frost_fx" },
            { ModifierTypes.Underground, "underground_fx" },
            { ModifierTypes.Cursed, "curse_fx" },
            { ModifierTypes.PriorityTarget, "priority_target_fx" },
            { ModifierTypes.InFog, "infog_fx" },
            { ModifierTypes.InNight, "night_fx" },
            { ModifierTypes.Misfired, "misfire_fx" },
            { ModifierTypes.Buffed, "buff_fx" },
            { ModifierTypes.Buffed2, "aim_fx" },
            { ModifierTypes.Radiation, "radiation_fx" },
            { ModifierTypes.Silence, "infog_fx" },
            { ModifierTypes.Fear, "fear_fx" },
            { ModifierTypes.OnGround, "on_ground_fx" },
            { ModifierTypes.Recover, "recover_fx" },
            { ModifierTypes.BuffImmune, "buffimmune_fx" },
            { ModifierTypes.AntiFog, "highlighted_fx" },
            { ModifierTypes.TrueVision, "vision_fx" },
            { ModifierTypes.Deadliness, "deadliness_fx" },
        };

        /// <summary>
        /// An override applies only to types present in ModifierFxDict; for any other type the
        /// result is null even when an override exists.
        /// </summary>
        public string GetFxName(ModifierTypes modType)
        {
            string name = null;
            if(ModifierFxDict.TryGetValue(modType, out name))
            {
                string replace;
                if (_overrides != null && _overrides.TryGetValue(modType, out replace))
                    name = replace;
            }
            return name;
        }

        /// <summary>
        /// Scans every mapped type because several can resolve to the same name; the effect is
        /// needed if any of them has a value above zero. With Silence at 0 and InFog at 1, infog_fx
        /// stays shown.
        /// </summary>
        bool IsFxNeeded(string fxName)
        {
            foreach (var mod in ModifierFxDict.Keys)
            {
                if (GetFxName(mod) == fxName && _entity.Modifiers.GetValue(mod) > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True only until the first Update that processes changes, so the initial sync does not
        /// play the dig effects.
        /// </summary>
        bool _start = true;

        public void Update()
        {
            if (_changingSet.Count > 0)
            {
                foreach (var changingMod in _changingSet)
                {
                    // A modifier value of exactly 9999 makes UpdateModifierFx skip the change, so
                    // that effect is neither started nor stopped.
                    if (UpdateModifierFx(IsFxNeeded(GetFxName(changingMod)), _entity.Modifiers.GetValue(changingMod) == 9999, GetFxName(changingMod)))
                    {
                        // Dig-in or dig-out plays only when the underground effect actually
                        // appeared or disappeared.
                        if (changingMod == ModifierTypes.Underground && !_start)
                        {
                            if (_entity.Modifiers.Underground)
                                _view.PlayFx("digin_fx"); 
                            else
                                _view.PlayFx("digout_fx");
                        }
                    }
                }
                _start = false;
                // Cleared after the loop rather than inside it, since a HashSet cannot be modified
                // while it is being enumerated.
                _changingSet.Clear();
            }
        }

        /// <summary>
        /// Returns true only when an effect was started or retired; a null or empty name, or skip,
        /// does nothing. Retiring only sets NeedToDispose on the effect and forgets its entry.
        /// </summary>
        bool UpdateModifierFx(bool show, bool skip, string fxName)
        {
            bool changed = false;
            if(string.IsNullOrEmpty(fxName)|| skip)
               return changed;
            FxController fx;
            if (show)
            {
                if (!_activeModifiersFxDict.TryGetValue(fxName, out fx))
                {
                    fx = _view.PlayFx(fxName);
                    if (fx != null)
                        fx.Key = fxName;
                    _activeModifiersFxDict.Add(fxName, fx);
                    
                    changed = true;
                }
            }
            else
            {
                if(_activeModifiersFxDict.TryGetValue(fxName, out fx))
                {
                    if (fx != null)
                        fx.NeedToDispose = true;
                    _activeModifiersFxDict.Remove(fxName);

                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// The effect is only recreated when a change for its modifier is next processed and the
        /// effect is still needed.
        /// </summary>
        public void Remove(string fxName)
        {
            _activeModifiersFxDict.Remove(fxName); // do not need try-catch for remove element from dictionary, beccause if inside it will - done removing else nothing wil happened
        }

        /// <summary>
        /// None is ignored. The list is created on first use, and its OnChange is wired to
        /// UpdateMaterialColor, so every add or remove can re-tint the materials.
        /// </summary>
        public void AddFxColor(FxColor color)
        {
            if (color == FxColor.None)
                return;
            if (_fxColors == null)
            {
                _fxColors = new PriorityList<FxColor>();
                _fxColors.OnChange += UpdateMaterialColor;
            }

            _fxColors.Add( color);
        }

        /// <summary>
        /// Before the first AddFxColor there is no list, so this does nothing.
        /// </summary>
        public void RemoveFxColor(FxColor color)
        {
            if (_fxColors != null)
            {
                _fxColors.Remove(color);
            }
        }

        /// <summary>
        /// Tints from the highest-priority colour. Invisible, Burning, Frozen and Poisoning use
        /// their own real colour. Night multiplies the colour found by GetPrevByPriority(Night) by
        /// the night colour, channel by channel, so (1, 0.5, 0.5) times (0.5, 0.5, 1) gives (0.5,
        /// 0.25, 0.5). Any other top value, None included, hands off to
        /// RestoreShaderAndColor(false).
        /// </summary>
        void UpdateMaterialColor()
        {
            if (_fxColors == null)
                return;

            switch (_fxColors.GetMostPriority())
            {
                case FxColor.Invisible:
                case FxColor.Burning:
                case FxColor.Frozen:
                case FxColor.Poisoning:
                    {
                        _matColor = SettingsStorage.GetRealFxColor(_fxColors.GetMostPriority());
                        break;
                    }
                // визуализация как комбинация цветов
                case FxColor.Night:
                    {
                        _matColor = SettingsStorage.GetRealFxColor(_fxColors.GetPrevByPriority(FxColor.Night)) * SettingsStorage.GetRealFxColor(FxColor.Night);
                        break;
                    }
                default:
                    {
                        RestoreShaderAndColor(false);
                        return;
                    }
            }

            if (_renderers != null && _renderers.Length > 0)
            {
                // Batching is disabled before materials are replaced with per-renderer copies.
                if (_view.SkinnedMeshBatching && Library.Instance != null)
                    Library.Instance.DisableBatching(_view);
                if (_renderersNewMaterials == null)
                {
                    _renderersNewMaterials = new Material[_renderers.Length][];
                    _renderersDefaultMaterials = new Material[_renderers.Length][];
                }
                for (int i = 0; i < _renderers.Length; i++)
                {
                    if (_renderers[i] == null)
                        continue;
                    // The first edit captures the shared originals and makes copies. Later edits
                    // put the copies back on the renderer, since a restore may have reassigned the
                    // originals.
                    if (_renderersNewMaterials[i] == null)
                    {
                        _renderersDefaultMaterials[i] = _renderers[i].sharedMaterials;
                        _renderersNewMaterials[i] = _renderers[i].materials;
                    }
                    else
                    {
                        _renderers[i].materials = _renderersNewMaterials[i];
                    }
                    var mats = _renderersNewMaterials[i];
                    for (int j = 0; j < mats.Length; j++)
                    {
                        // Materials without a _Color property keep their colour.
                        if (mats[j].HasProperty("_Color"))
                        {
                            mats[j].SetColor("_Color", _matColor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same copy path as UpdateMaterialColor but sets the shader on every copy, and
        /// marks the shader as non-default.
        /// </summary>
        public void SetShader(Shader shader)
        {
            if (_renderers != null && _renderers.Length > 0)
            {
                if (_view.SkinnedMeshBatching && Library.Instance != null)
                    Library.Instance.DisableBatching(_view);
                _defaultShader = false;
                if (_renderersNewMaterials == null)
                {
                    _renderersNewMaterials = new Material[_renderers.Length][];
                    _renderersDefaultMaterials = new Material[_renderers.Length][];
                }
                for (int i = 0; i < _renderers.Length; i++)
                {
                    if (_renderers[i] == null)
                        continue;
                    if (_renderersNewMaterials[i] == null)
                    {
                        _renderersDefaultMaterials[i] = _renderers[i].sharedMaterials;
                        _renderersNewMaterials[i] = _renderers[i].materials;
                    }
                    else
                    {
                        _renderers[i].materials = _renderersNewMaterials[i];
                    }
                    var mats = _renderersNewMaterials[i];
                    for (int j = 0; j < mats.Length; j++)
                    {
                        mats[j].shader = shader;
                    }
                }
            }
        }

        /// <summary>
        /// When no tint remains and either the caller asks for it or the shader is already default,
        /// the renderers get their captured shared materials back. Otherwise the edited copies stay
        /// on the renderers. Each copy then takes its shader from the original when
        /// needRestoreShader is set, and its _Color from the original or from the current tint.
        /// </summary>
        public void RestoreShaderAndColor(bool needRestoreShader)
        {
            bool colorOfDefault = _fxColors == null || _fxColors.GetMostPriority() == FxColor.None;
            // Example: UpdateMaterialColor passes false. After an earlier full restore, with no
            // tint left, this is true and the originals come back. After SetShader it is false, so
            // only the colours on the copies are reset.
            bool shaderOfDefault = colorOfDefault && (needRestoreShader || _defaultShader);
            if (shaderOfDefault)
            {
                if (_renderersDefaultMaterials != null && _renderersDefaultMaterials.Length > 0)
                {
                    for (int i = 0; i < _renderersDefaultMaterials.Length; i++)
                    {
                        var defMats = _renderersDefaultMaterials[i];
                        if (defMats == null)
                            continue;
                        _renderers[i].materials = _renderersDefaultMaterials[i];
                    }
                }
                _defaultShader = true;
            }
            else
            {
                if (_renderersNewMaterials != null && _renderersNewMaterials.Length > 0)
                {
                    for (int i = 0; i < _renderersNewMaterials.Length; i++)
                    {
                        var mats = _renderersNewMaterials[i];
                        if (mats == null)
                            continue;
                        // Copies and originals were captured together from the same renderer, so
                        // index j refers to matching materials.
                        var defMats = _renderersDefaultMaterials[i];
                        for (int j = 0; j < mats.Length; j++)
                        {
                            if (needRestoreShader)
                            {
                                mats[j].shader = defMats[j].shader;
                                _defaultShader = true;
                            }

                            if (colorOfDefault)
                            {
                                if (defMats[j].HasProperty("_Color"))
                                {
                                    mats[j].SetColor("_Color", defMats[j].GetColor("_Color"));
                                }
                            }
                            else
                            {
                                if (mats[j].HasProperty("_Color"))
                                {
                                    mats[j].SetColor("_Color", _matColor);
                                }
                            }
                        }
                    }
                }
            }

            // Batching is restored only when both the shader and the colour are back to default.
            if (_view.SkinnedMeshBatching && _defaultShader && colorOfDefault && Library.Instance != null)
                Library.Instance.TryAddToBatching(_view);
        }

        /// <summary>
        /// Only unsubscribes and drops references; active effects and edited materials are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {        
            if (_entity != null)
            {
                _entity.Modifiers.VisualModifierChanged -= HandleVisualModifierChanged;
                _entity = null;
            }
            _view = null;
        }
    }

}
