/*
 * Orders collection card views, identified by their Transforms, for the collection window, and
 * remembers which sort is chosen for each window mode and card kind. The chosen modes live in
 * _activeState, which the constructor fills with Rarity and then overrides from PlayerPrefs; every
 * change is saved straight back together with the shared direction flag IsIncrement. The getters
 * and setters for the active mode treat the Fuse window mode as CollectionWithInfo. Comparisons
 * find views only through a Transform cache, so callers must register each Transform with
 * AddToCache before sorting. Every comparer places enchant cards after other cards, then runs a
 * fixed chain of field comparisons that ends with name and unique id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PWD.UserInterface;
using Debug = UnityEngine.Debug;
using UICollectionWindow = PWD.UserInterface.CollectionWindow;
using UICollectionWindowMode = PWD.UserInterface.CollectionWindow.Mode;

namespace PWD
{
public class CollectionSort
{
    /// <summary>
    /// Modes are saved and parsed by their enum names, so renaming a member stops stored choices
    /// from restoring. A new member also needs entries in CategotyNames and CategotyDelegates,
    /// because lookups index both directly.
    /// </summary>
    public enum SortMode
    {
        Rarity,
        Fuse,
        Dps,
        Range,
        UseCount,
        Toughness,
        Speed,
        History,
        Name
    }
    /// <summary>
    /// Filled in the constructor because its values are instance method groups, which a C# field
    /// initializer cannot reference. It holds a comparer for each of the nine SortMode values;
    /// ShardSorter is not among them and is called directly.
    /// </summary>
    public Dictionary<SortMode, Comparison<Transform>> CategotyDelegates;
    /// <summary>
    /// Modes offered to the player for each window mode and card kind, in display order. Towers and
    /// magic get Rarity, Fuse, Dps and History; the other kinds get only Rarity and Fuse.
    /// GetNamesForCategory reads this without redirecting Fuse, so the Fuse entry must stay.
    /// </summary>
    public Dictionary<UICollectionWindowMode, Dictionary<CardInstanceKind, List<SortMode>>> ModePerCatygory = new Dictionary<UICollectionWindowMode, Dictionary<CardInstanceKind, List<SortMode>>>
    {
        {
            UICollectionWindowMode.CollectionWithInfo, new Dictionary<CardInstanceKind, List<SortMode>>
            {
                {
                    CardInstanceKind.Tower,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse, SortMode.Dps, SortMode.History
                    }
                },
                {
                    CardInstanceKind.Magic,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse, SortMode.Dps, SortMode.History
                    }
                },
                {
                    CardInstanceKind.Creep,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse
                    }
                },
                {
                    CardInstanceKind.Crew,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse
                    }
                },
                {
                    CardInstanceKind.Other,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse
                    }
                }
            }
        },
        {
            UICollectionWindowMode.Deck, new Dictionary<CardInstanceKind, List<SortMode>>
            {
                {
                    CardInstanceKind.Tower,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse, SortMode.Dps, SortMode.History
                    }
                },
                {
                    CardInstanceKind.Magic,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse, SortMode.Dps, SortMode.History
                    }
                },
                {
                    CardInstanceKind.Creep,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse
                    }
                },
                {
                    CardInstanceKind.Crew,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse
                    }
                },
                {
                    CardInstanceKind.Other,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse
                    }
                }
            }
        },
        {
            UICollectionWindowMode.Fuse, new Dictionary<CardInstanceKind, List<SortMode>>
            {
                {
                    CardInstanceKind.Tower,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse, SortMode.Dps, SortMode.History
                    }
                },
                {
                    CardInstanceKind.Magic,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse, SortMode.Dps, SortMode.History
                    }
                },
                {
                    CardInstanceKind.Creep,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse
                    }
                },
                {
                    CardInstanceKind.Crew,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse
                    }
                },
                {
                    CardInstanceKind.Other,
                    new List<SortMode>
                    {
                        SortMode.Rarity, SortMode.Fuse
                    }
                }
            }
        }
    };
    /// <summary>
    /// Localization keys for each mode. GetSortModeNameForCategory compares against the Dps key
    /// literally, so editing that string here disables the tower suffix.
    /// </summary>
    public Dictionary<SortMode, string> CategotyNames = new Dictionary<SortMode, string>
    {
        {SortMode.Rarity, "collection_sort_by_rarity"},
        {SortMode.Fuse, "collection_sort_by_fuse"},
        {SortMode.Dps, "collection_sort_by_dps"},
        {SortMode.Toughness, "collection_sort_by_toughness"},
        {SortMode.Range, "collection_sort_by_range"},
        {SortMode.Speed, "collection_sort_by_speed"},
        {SortMode.UseCount, "collection_sort_by_use_count"},
        {SortMode.History, "collection_sort_by_use_history"},
        {SortMode.Name, "collection_sort_by_use_name"}
    };

    /// <summary>
    /// Active mode for each window mode and kind. Its Fuse entry is never reached through the
    /// getters and setters, which redirect to CollectionWithInfo, but Save still writes it and Load
    /// still restores it.
    /// </summary>
    private readonly Dictionary<UICollectionWindowMode, Dictionary<CardInstanceKind, SortMode>> _activeState;
    private readonly Dictionary<CardInstanceKind, SortMode> _activeStateFuse;
    /// <summary>
    /// Shared direction for all comparators. When false, numeric values sort largest first while
    /// names and ids sort in ascending ordinal order; true reverses both. It is persisted along
    /// with the modes.
    /// </summary>
    public bool IsIncrement;

    public CollectionSort()
    {
        // Every mode and kind starts at Rarity; the Load call at the end replaces any of these
        // that have stored values.
        _activeState = new Dictionary<UICollectionWindowMode, Dictionary<CardInstanceKind, SortMode>>
        {
            {
                UICollectionWindowMode.CollectionWithInfo, new Dictionary<CardInstanceKind, SortMode>
                {
                    {CardInstanceKind.Tower, SortMode.Rarity},
                    {CardInstanceKind.Magic, SortMode.Rarity},
                    {CardInstanceKind.Creep, SortMode.Rarity},
                    {CardInstanceKind.Other, SortMode.Rarity},
                    {CardInstanceKind.Crew, SortMode.Rarity}
                }
            },
            {
                UICollectionWindowMode.Deck, new Dictionary<CardInstanceKind, SortMode>
                {
                    {CardInstanceKind.Tower, SortMode.Rarity},
                    {CardInstanceKind.Magic, SortMode.Rarity},
                    {CardInstanceKind.Creep, SortMode.Rarity},
                    {CardInstanceKind.Other, SortMode.Rarity},
                    {CardInstanceKind.Crew, SortMode.Rarity}
                }
            },
            {
                UICollectionWindowMode.Fuse, new Dictionary<CardInstanceKind, SortMode>
                {
                    {CardInstanceKind.Tower, SortMode.Rarity},
                    {CardInstanceKind.Magic, SortMode.Rarity},
                    {CardInstanceKind.Creep, SortMode.Rarity},
                    {CardInstanceKind.Other, SortMode.Rarity},
                    {CardInstanceKind.Crew, SortMode.Rarity}
                }
            }
        };

        CategotyDelegates = new Dictionary<SortMode, Comparison<Transform>>
        {
            {SortMode.Rarity, ComparisonByRaritys},
            {SortMode.Fuse, ComparisonByFuse},
            {SortMode.Dps, ComparisonByDps},
            {SortMode.Toughness, ComparisonByToughness},
            {SortMode.Range, ComparisonByRange},
            {SortMode.Speed, ComparisonBySpeed},
            {SortMode.UseCount, ComparisonByUseCount},
            {SortMode.History, ComparisonByHistory},
            {SortMode.Name, ComparisonByName},
        };

        // Must run after _activeState is built, because Load writes into its inner dictionaries.
        Load();
    }


    /// <summary>
    /// Comparators reach card views only through this map. A Transform that was never registered is
    /// treated as missing and sorts ahead of registered ones.
    /// </summary>
    private Dictionary<Transform, CollectionCardView> _cache = new Dictionary<Transform, CollectionCardView>();

    public void AddToCache(Transform trans, CollectionCardView view)
    {
        // Dictionary.Add throws if the Transform is already registered, so re-adding one requires
        // RemoveFromCache first.
        _cache.Add(trans, view);
    }

    public void RemoveFromCache(Transform trans)
    {
        _cache.Remove(trans);
    }

    public void ClearCache()
    {
        _cache.Clear();
    }

    /// <summary>
    /// Returns the localization keys of the modes offered for this window mode and kind, in
    /// ModePerCatygory order, so an index into the result matches an index into that list. The
    /// dictionary indexers throw KeyNotFoundException for an unlisted mode or kind.
    /// </summary>
    public string[] GetNamesForCategory(UICollectionWindow.Mode mode, CardInstanceKind categoty)
    {
        var a = ModePerCatygory[mode][categoty];
        var b = new string[a.Count];

        for (int i = 0; i < a.Count; i++)
        {
            b[i] = CategotyNames[a[i]];
        }
        return b;
    }

    /// <summary>
    /// Returns the localization key of the active mode. For example, a Tower set to Dps gives
    /// "collection_sort_by_dps_tower", while Magic set to Dps gives the plain key.
    /// </summary>
    public string GetSortModeNameForCategory(UICollectionWindowMode mode, CardInstanceKind categoty)
    {
        if(mode == UICollectionWindowMode.Fuse)
        {
            mode = UICollectionWindowMode.CollectionWithInfo;
        }
        var a = CategotyNames[GetSortModeForCategory(mode, categoty)];

        if(a == "collection_sort_by_dps" && categoty == CardInstanceKind.Tower) //For towers only
        {
            a += "_tower";
        }
        return a;
    }

    /// <summary>
    /// Returns the Comparison for the active mode, ready to pass to a sort over Transforms.
    /// </summary>
    public Comparison<Transform> GetSortModeDelegateForCategory(UICollectionWindowMode mode, CardInstanceKind categoty)
    {
        if(mode == UICollectionWindowMode.Fuse){
            mode = UICollectionWindowMode.CollectionWithInfo;
        }
        var a = GetSortModeForCategory(mode, categoty);
        return CategotyDelegates[a];
    }

    public SortMode GetSortModeForCategory(UICollectionWindowMode mode, CardInstanceKind categoty)
    {

        if(mode == UICollectionWindowMode.Fuse){
            mode = UICollectionWindowMode.CollectionWithInfo;
        }
        return _activeState[mode][categoty];
    }

    /// <summary>
    /// Expects the enum member name, such as "Dps", not a localization key. Each call saves all
    /// modes immediately.
    /// </summary>
    public void SetSortModeForCategory(UICollectionWindowMode mode, CardInstanceKind categoty, string sortMode)
    {
        if(mode == UICollectionWindowMode.Fuse){
            mode = UICollectionWindowMode.CollectionWithInfo;
        }
        var a = GetModeFromName(sortMode);
        _activeState[mode][categoty] = a;
        Save();
    }

    public void SetSortModeForCategory(UICollectionWindowMode mode, CardInstanceKind categoty, SortMode sortMode)
    {
        if(mode == UICollectionWindowMode.Fuse){
            mode = UICollectionWindowMode.CollectionWithInfo;
        }
        _activeState[mode][categoty] = sortMode;
        Save();
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not a
    /// SortMode member.
    /// </summary>
    private SortMode GetModeFromName(string name)
    {
        return (SortMode)Enum.Parse(typeof(SortMode), name);
    }

    /// <summary>
    /// Writes one string per window mode and kind, under keys like "SortModeDeckTower" made by
    /// joining the enum names, holding the active mode's name. It then stores the direction as 0 or
    /// 1 and flushes with PlayerPrefs.Save.
    /// </summary>
    public void Save()
    {
        foreach (var uiMod in _activeState)
        {
            foreach (var cardInstance in uiMod.Value)
            {
                PlayerPrefs.SetString("SortMode" + uiMod.Key + cardInstance.Key, cardInstance.Value.ToString());
            }
        }
        PlayerPrefs.SetInt("SortModeIncriment", IsIncrement?1:0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Goes through every window mode and card kind value and restores only pairs that exist in
    /// _activeState and have a stored key; all others keep their current value. The key built here
    /// must match Save's format. A stored name that no longer parses makes Enum.Parse throw. The
    /// direction defaults to false, largest first, when nothing is stored.
    /// </summary>
    public void Load()
    {
        foreach (var uiMode in Enum.GetValues(typeof(UICollectionWindowMode)))
        {
            var mode = (UICollectionWindowMode) uiMode;
            foreach (var unitType in Enum.GetValues(typeof(CardInstanceKind)))
            {
                var cardInstanceKind = (CardInstanceKind) unitType;
                if (!_activeState[mode].ContainsKey(cardInstanceKind)) continue;
                var prefKey = "SortMode" + mode + unitType;
                if (!PlayerPrefs.HasKey(prefKey)) continue;
                var restoreName = PlayerPrefs.GetString(prefKey);
                var restoredMode = GetModeFromName(restoreName);

                _activeState[mode][cardInstanceKind] = restoredMode;
            }
        }
        IsIncrement = PlayerPrefs.GetInt("SortModeIncriment", 0) == 1;
    }

    

    /// <summary>
    /// Looks up both views in the cache. It returns false if either Transform is null or
    /// unregistered; on failure the out values hold whatever was found, and SolveMissingComponents
    /// uses them.
    /// </summary>
    private bool TryGetComponents(Transform a, Transform b, out CollectionCardView cA, out CollectionCardView cB)
    {
        cA = null;
        cB = null;

        if (a == null || b == null)
            return false;

        if (!_cache.TryGetValue(a, out cA))
        {
            return false;
        }

        if (!_cache.TryGetValue(b, out cB))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reached only when at least one view is missing. It puts the missing view first: a missing
    /// first argument gives -1, otherwise a missing second argument gives 1.
    /// </summary>
    private int SolveMissingComponents(CollectionCardView a, CollectionCardView b)
    {
        if (a == null) return -1;
        if (b == null) return 1;
        return 0;
    }

    /// <summary>
    /// Handles pairs that involve enchant cards, meaning the FuseEnchant or UseEnchant roles. It
    /// returns false only when neither card is an enchant, so the caller carries on with its own
    /// chain; otherwise result is final. Two enchants are ordered by combined rarity and fuse, in
    /// the order raritiesFirst sets, then by name and unique id, whatever the caller's mode.
    /// </summary>
    private bool CheckChants(CollectionCardView cA, CollectionCardView cB,  out int result, bool raritiesFirst = true)
    {
        result = 0;
        var isChantA = cA.CardInstance.CardType.Role == CardRole.FuseEnchant || cA.CardInstance.CardType.Role == CardRole.UseEnchant;
        var isChantB = cB.CardInstance.CardType.Role == CardRole.FuseEnchant || cB.CardInstance.CardType.Role == CardRole.UseEnchant;

        if (!isChantA && !isChantB)
            return false;

        if (isChantA && !isChantB)
        {
            result = 1;
            return true; //Chants are always after other cards, regardless of fuse or rarity
        }

        if (!isChantA && isChantB)
        {
            result = -1;
            return true; //Chants are always after other cards, regardless of fuse or rarity
        }

        // ComparisonByFuse passes false so that enchants follow the same fuse-first order as the
        // rest of that view.
        if (raritiesFirst)
        {
            result = CompareByRaritys(cA, cB);
            if (result != 0) return true;

            result = CompareByFuse(cA, cB);
            if (result != 0) return true;
        }
        else
        {
            result = CompareByFuse(cA, cB);
            if (result != 0) return true;

            result = CompareByRaritys(cA, cB);
            if (result != 0) return true;
        }

        result = CompareByName(cA, cB);
        if (result != 0) return true;

        // Returned even when zero, because true tells the caller to stop comparing.
        result = CompareByUid(cA, cB);
        return true;

    }

    /// <summary>
    /// Every mode comparer follows this pattern: a cache lookup, enchant handling, then a fixed
    /// tie-break chain that stops at the first nonzero result. Here the chain is fuse, combined
    /// rarity, base rarity, name, then unique id.
    /// </summary>
    private int ComparisonByFuse(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;
        if (CheckChants(cA, cB, out result, false)) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByBaseRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }

    /// <summary>
    /// Same chain as the fuse view, with combined rarity and fuse swapped.
    /// </summary>
    private int ComparisonByRaritys(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;
        if (CheckChants(cA, cB, out result)) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByBaseRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }

    /// <summary>
    /// Chain is dps, use count, rarity, fuse, name, unique id. Example with IsIncrement false: for
    /// equal dps, use counts of 5 and 2 give -1, so the card used 5 times comes first.
    /// </summary>
    private int ComparisonByDps(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;
        if (CheckChants(cA, cB, out result)) return result;
        result = CompareByDps(cA, cB);
        if (result != 0) return result;
        result = CompareByUseCount(cA, cB);
        if (result != 0) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }
    /// <summary>
    /// Speed breaks ties in toughness before rarity is used.
    /// </summary>
    private int ComparisonByToughness(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;
        if (CheckChants(cA, cB, out result)) return result;
        result = CompareByToughness(cA, cB);
        if (result != 0) return result;
        result = CompareBySpeed(cA, cB);
        if (result != 0) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }
    /// <summary>
    /// Dps breaks ties in range before rarity is used.
    /// </summary>
    private int ComparisonByRange(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;
        if (CheckChants(cA, cB, out result)) return result;
        result = CompareByRange(cA, cB);
        if (result != 0) return result;
        result = CompareByDps(cA, cB);
        if (result != 0) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }

    /// <summary>
    /// Toughness breaks ties in speed, the mirror of the toughness view.
    /// </summary>
    private int ComparisonBySpeed(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;
        if (CheckChants(cA, cB, out result)) return result;
        result = CompareBySpeed(cA, cB);
        if (result != 0) return result;
        result = CompareByToughness(cA, cB);
        if (result != 0) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }

    /// <summary>
    /// No second stat here: cards with equal last-used times go straight to rarity.
    /// </summary>
    private int ComparisonByHistory(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;        
        if (CheckChants(cA, cB, out result)) return result;
        result = CompareByHistory(cA, cB);
        if (result != 0) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }

    /// <summary>
    /// Dps breaks ties in use count.
    /// </summary>
    private int ComparisonByUseCount(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;
        if (CheckChants(cA, cB, out result)) return result;
        result = CompareByUseCount(cA, cB);
        if (result != 0) return result;
        result = CompareByDps(cA, cB);
        if (result != 0) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }
    #region ShardSorter
    /// <summary>
    /// Public and not registered in CategotyDelegates. It ranks by shard progress toward assembly,
    /// then rarity, fuse, name and unique id.
    /// </summary>
    public int ShardSorter(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;        
        if (CheckChants(cA, cB, out result)) return result;
        result = CompareByShardsCount(cA, cB);
        if (result != 0) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }
    #endregion
    /// <summary>
    /// Public, unlike the other mode comparers, so it can also be called directly.
    /// </summary>
    public int ComparisonByName(Transform a, Transform b)
    {
        CollectionCardView cA, cB;
        if (!TryGetComponents(a, b, out cA, out cB)) return SolveMissingComponents(cA, cB);
        int result = 0;
        if (CheckChants(cA, cB, out result)) return result;
        result = CompareByName(cA, cB);
        if (result != 0) return result;
        result = CompareByRaritys(cA, cB);
        if (result != 0) return result;
        result = CompareByFuse(cA, cB);
        if (result != 0) return result;
        result = CompareByUid(cA, cB);
        return result;
    }

    #region Comparator

    /// <summary>
    /// Fuse values within Mathf.Epsilon of each other count as equal. With IsIncrement false, fuse
    /// 3 against fuse 1 gives -1, so the more-fused card comes first.
    /// </summary>
    private int CompareByFuse(CollectionCardView cA, CollectionCardView cB)
    {
        var fuseA = cA.GetFuse();
        var fuseB = cB.GetFuse();

        if (Math.Abs(fuseA - fuseB) <= Mathf.Epsilon) return 0;
        return (IsIncrement ? fuseA > fuseB : fuseA < fuseB) ? 1 : -1;
    }

    /// <summary>
    /// Combines rarity and base foil level into one score, with rarity counted twice. Example:
    /// rarity 3 with foil 1 scores 7 and sorts ahead of rarity 3 with foil 0, which scores 6, when
    /// IsIncrement is false.
    /// </summary>
    private int CompareByRaritys(CollectionCardView cA, CollectionCardView cB)
    {
        var rarA = cA.GetRarity() * 2 + cA.GetBaseFoilLevel();
        var rarB = cB.GetRarity() * 2 + cB.GetBaseFoilLevel();

        if (rarA == rarB) return 0;
        return (IsIncrement ? rarA > rarB : rarA < rarB) ? 1 : -1;
    }

    /// <summary>
    /// Used only as a tie-break after combined rarity and fuse, in the rarity and fuse views.
    /// </summary>
    private int CompareByBaseRaritys(CollectionCardView cA, CollectionCardView cB)
    {
        var baseRarA = cA.GetBaseRarity();
        var baseRarB = cB.GetBaseRarity();

        if (baseRarA == baseRarB) return 0;
        return (IsIncrement ? baseRarA > baseRarB : baseRarA < baseRarB) ? 1 : -1;
    }

    /// <summary>
    /// Dps values within Mathf.Epsilon count as equal; the direction works as for fuse.
    /// </summary>
    private int CompareByDps(CollectionCardView cA, CollectionCardView cB)
    {
        var dpsA = cA.GetDps();
        var dpsB = cB.GetDps();

        if (Math.Abs(dpsA - dpsB) <= Mathf.Epsilon) return 0;
        return (IsIncrement ? dpsA > dpsB : dpsA < dpsB) ? 1 : -1;
    }

    private int CompareByToughness(CollectionCardView cA, CollectionCardView cB)
    {
        var toughnessA = cA.GetToughness();
        var toughnessB = cB.GetToughness();

        if (Math.Abs(toughnessA - toughnessB) <= Mathf.Epsilon) return 0;
        return (IsIncrement ? toughnessA > toughnessB : toughnessA < toughnessB) ? 1 : -1;
    }

    private int CompareByRange(CollectionCardView cA, CollectionCardView cB)
    {
        var rangeA = cA.GetRange();
        var rangeB = cB.GetRange();

        if (Math.Abs(rangeA - rangeB) <= Mathf.Epsilon) return 0;
        return (IsIncrement ? rangeA > rangeB : rangeA < rangeB) ? 1 : -1;
    }

    private int CompareBySpeed(CollectionCardView cA, CollectionCardView cB)
    {
        var speedA = cA.GetSpeed();
        var speedB = cB.GetSpeed();

        if (Math.Abs(speedA - speedB) <= Mathf.Epsilon) return 0;
        return (IsIncrement ? speedA > speedB : speedA < speedB) ? 1 : -1;
    }


    /// <summary>
    /// Compares localized titles from TextManager by ordinal character codes, so ordering is not
    /// culture-aware. The direction is the reverse of the numeric comparators: IsIncrement false
    /// puts "A" before "B".
    /// </summary>
    private int CompareByName(CollectionCardView cA, CollectionCardView cB)
    {
        var nameA = TextManager.GetText(cA.CardInstance.CardType.TitleKey);
        var nameB = TextManager.GetText(cB.CardInstance.CardType.TitleKey);
        return IsIncrement ? string.CompareOrdinal(nameB, nameA) : string.CompareOrdinal(nameA, nameB);
    }

    /// <summary>
    /// When IsIncrement is false the DateTime comparison is negated, so the most recently used card
    /// comes first.
    /// </summary>
    private int CompareByHistory(CollectionCardView cA, CollectionCardView cB)
    {
        var dateA = cA.CardInstance.LastUsed;
        var dateB = cB.CardInstance.LastUsed;
        return DateTime.Compare(dateA, dateB) * (IsIncrement ? 1 : -1);
    }

    /// <summary>
    /// Whole-number counts compare exactly, without the epsilon check the float comparators use.
    /// </summary>
    private int CompareByUseCount(CollectionCardView cA, CollectionCardView cB)
    {
        var countA = cA.GetUseCount();
        var countB = cB.GetUseCount();
        if (countA == countB) return 0;
        return (IsIncrement ? countA > countB : countA < countB) ? 1 : -1;
    }

    /// <summary>
    /// Ranks by the fraction of shards collected toward assembly at the card's current upgrade
    /// rarity. Example: 15 of 30 shards gives 0.5; with IsIncrement false it comes before a card at
    /// 10 of 40, which gives 0.25.
    /// </summary>
    private int CompareByShardsCount(CollectionCardView cA, CollectionCardView cB)
    {
        float percA = (float) cA.CardInstance.ShardsCount / cA.CardInstance.CardType.GetShardsForAssemble((int) cA.CardInstance.Upgrades.Rarity);
        float percB = (float) cB.CardInstance.ShardsCount / cB.CardInstance.CardType.GetShardsForAssemble((int) cB.CardInstance.Upgrades.Rarity);
        if (Math.Abs(percA - percB) <= Mathf.Epsilon) return 0;
        return (IsIncrement ? percA > percB : percA < percB) ? 1 : -1;
    }

    /// <summary>
    /// Last tie-break. Distinct ids give a nonzero ordinal result, so two cards compare as equal
    /// only when their ids match.
    /// </summary>
    private int CompareByUid(CollectionCardView cA, CollectionCardView cB)
    {
        var uidA = cA.CardInstance.UniqueId;
        var uidB = cB.CardInstance.UniqueId;
        return IsIncrement ? string.CompareOrdinal(uidB, uidA) : string.CompareOrdinal(uidA, uidB);
    }

    #endregion
}
}
