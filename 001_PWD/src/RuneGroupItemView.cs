/*
 * Shows one rune category group. Init stores the category and derives a texture name from its
 * flags, Update keeps that texture touched in the cache, and UpdateCount counts the player's runes
 * that carry every flag of the category.
 */
using PWD;
using System;
using System.Linq;
using UnityEngine;

public class RuneGroupItemView : MonoBehaviour
{
    [SerializeField]
    GameObject _counter = null;

    [SerializeField]
    UILabel _amount = null;

    [SerializeField]
    GameObject _enableSprite = null;

    [SerializeField]
    GameObject _disableSprite = null;

    [SerializeField]
    BundledUITexture _runeGroupWithRunes = null;

    [SerializeField]
    BundledUITexture _runeGroupWithoutRunes = null;

    /// <summary>
    /// Empty until Init runs, so Update touches an empty name before then.
    /// </summary>
    private string _activeTexture = string.Empty;

    public UseCategories Category
    {
        get;
        private set;
    }

    public void Init(UseCategories category)
    {
        Category = category;
        _activeTexture = GetTextureName();

        _runeGroupWithRunes.SetTexture(_activeTexture);
    }

    private void Enable()
    {
        Core.TextureCache.Load(_activeTexture);
    }

    private void Update()
    {
        // Calls Touch on the texture cache for the active texture every frame while enabled.
        Core.TextureCache.Touch(_activeTexture);
    }

    private string GetTextureName()
    {
        // "F" formatting lists the set flag names separated by commas. Two flags named A and B
        // give "category_a_b", and fewer than two give "category". Names after the second are
        // ignored.
        var parts = Category.ToString("F").Split(',');
        if (parts.Length < 2)
        {
            return "category";
        }

        return string.Format("category_{0}_{1}", parts[0].Trim().ToLower(), parts[1].Trim().ToLower());
    }

    public void UpdateCount()
    {
        var runesCount = Core.PlayerProfile.Collection.AllCards().Count(RuneFilter);
        _counter.SetActive(runesCount > 0);
        _amount.text = runesCount.ToString();
    }

    private bool RuneFilter(ICardInstance instance)
    {
        if (instance.Kind != CardInstanceKind.Rune)
        {
            return false;
        }

        // A rune matches when it has all of the group's flags. Extra flags on the rune are
        // allowed.
        return (instance.CardType.Category & Category) == Category;
    }
}
