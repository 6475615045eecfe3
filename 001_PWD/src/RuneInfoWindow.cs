/*
 * Shows rune details with an optional sell button. Init rejects non-rune cards, creates the rune
 * view only once, then fills bonus, type, title, sale price and rarity stars. OnSell asks for
 * confirmation, then sells the rune, requests a profile commit, closes the window and reports the
 * sale through the callback.
 */
using PWD;
using System;

using UnityEngine;
using PWD.UserInterface;
using BELVANEX.UserInterface;

public class RuneInfoWindow : BaseWindow
{
    [SerializeField]
    RuneItemView _runePrefab = null;
    [SerializeField]
    UILabel _runeBonus = null;
    [SerializeField]
    UILabel _runeType = null;
    [SerializeField]
    UILabel _title;
    [SerializeField]
    GameObject[] _stars = null;
    [SerializeField]
    UILabel _price;
    [SerializeField]
    GameObject _buttonSell = null;
    [SerializeField]
    GameObject _runeRoot;

    RuneItemView _runeItem;

    Action<NewInfocard.Buttons> _onSell;

    public void Init(ICardInstance instance, NewInfocard.Buttons buttons, Action<NewInfocard.Buttons> onSell)
    {
        // For a non-rune card this logs an error and leaves the window showing its previous
        // contents.
        if (instance.Kind != CardInstanceKind.Rune)
        {
            Log.Error(LogChannels.Desktop, "Card instance isn't rune. To show this window card have to be rune. ");
            return;
        }

        _onSell = onSell;
        // The prefab is instantiated under _runeRoot on the first Init and reused after that.
        if (_runeItem == null)
        {
            var item = NGUITools.AddChild(_runeRoot, _runePrefab.gameObject);
            _runeItem = item.GetComponent<RuneItemView>();
        }

        _runeItem.gameObject.SetActive(true);
        _runeItem.Init(instance, false, false);
        
        _runeBonus.text = TextManager.ParseAndFormat(instance.CardType.DescriptionKey, Contexts.GetRuneContext(instance, null));
        // Shows only the first flag name from the category's "F" formatting.
        _runeType.text = _runeItem.RuneCardType.Category.ToString("F").Split(',')[0];

        _title.text = TextManager.ParseAndFormat(instance.CardType.TitleKey);

        _price.text = ConstantData.GetPriceForSellRune((int)instance.Upgrades.Rarity).ToString();
        _buttonSell.SetActive((buttons & NewInfocard.Buttons.Sell) == NewInfocard.Buttons.Sell);

        ShowStars(instance.Upgrades != null ? (int)instance.Upgrades.Rarity : 0);
    }

    /// <summary>
    /// Shows stars 0 through level inclusive, so rarity 0 shows one star and rarity 2 shows three.
    /// The fixed count means _stars needs at least seven entries.
    /// </summary>
    void ShowStars(int level)
    {
        for (int i = 0; i < 7;++i )
        {
            _stars[i].SetActive(i <= level);
        }
    }

    public void OnClose()
    {
        Disable();
    }

    public void OnSell()
    {
        // Nothing happens unless the player confirms, because the cancel action is null. On
        // confirm, the order is sell, commit, close, then notify.
        Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"),
            TextManager.ParseAndFormat("selling_rune_warning"), () =>
            {
                Core.PlayerProfile.Collection.SellRune(_runeItem.CardInstance);
                    
                Core.Client.RequestProfileCommit(CommitReason.ReasonProfileMagicRuneSell);
                Disable();

                if (_onSell != null)
                {
                    _onSell(NewInfocard.Buttons.Sell);
                }
            }, null);
    }
}
