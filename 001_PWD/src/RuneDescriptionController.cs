/*
 * Splits a rune description into up to two "title:value" parameter lines and a body text, then
 * shows them in labels. It fills the target line from the rune's category and slot, and re-lays
 * out the table with extra padding when the content is short.
 */
using PWD;
using System;

using UnityEngine;

using PWD.Common;

public class RuneDescriptionController : MonoBehaviour
{
    [SerializeField]
    UITable _table = null;
    [SerializeField]
    UILabel _param1Title = null;
    [SerializeField]
    UILabel _param1Value = null;
    [SerializeField]
    UILabel _param2Title = null;
    [SerializeField]
    UILabel _param2Value = null;
    [SerializeField]
    UILabel _textLabel = null;
    [SerializeField]
    UILabel _targetTitle = null;
    [SerializeField]
    UILabel _targetValue = null;

    public void UpdateView(ICardInstance runeCard, string description)
    {
        Tuple<string, string> param1Pair = null;
        Tuple<string, string> param2Pair = null;
        var text = string.Empty;

        // Example: "Damage: 10\nSpeed: 2\nHits hard" gives param1 ("Damage", " 10"), param2
        // ("Speed", " 2") and text "Hits hard". Values keep their leading space, and anything
        // after a second ':' is dropped.
        var parsedDescription = description.Split('\n');

        // Index of the first body line. It stays -1 when no parameter line is found, and then the
        // whole description becomes the text.
        var index = -1;

        if(parsedDescription.Length > 1)
        {
            //should be one param
            var temp = parsedDescription[0].Split(':');

            if(temp.Length >= 2)
            {
                param1Pair = new Tuple<string, string>(temp[0], temp[1]);
                index = 1;

                // A second parameter is looked for only when a body line would still remain after
                // it.
                if(parsedDescription.Length > 2)
                {
                    //check 2-nd param
                    temp = parsedDescription[1].Split(':');

                    if(temp.Length >= 2)
                    {
                        param2Pair = new Tuple<string, string>(temp[0], temp[1]);
                        index = 2;
                    }
                }
            }
        }

        if(index <= 0)
        {
            text = description;
        }
        else
        {
            text = parsedDescription[index];

            // Rejoins the remaining lines with newlines, keeping multi-line bodies intact.
            for (int i = index + 1; i < parsedDescription.Length; ++i)
            {
                text += string.Format("\n{0}", parsedDescription[i]);
            }
        }

        if (param1Pair == null)
        {
            _param1Title.gameObject.SetActive(false);
        }
        else
        {
            _param1Title.gameObject.SetActive(true);
            _param1Title.text = param1Pair.Item1 + ":";
            _param1Value.text = param1Pair.Item2;
        }

        if(param2Pair == null)
        {
            _param2Title.gameObject.SetActive(false);
        }
        else
        {
            _param2Title.gameObject.SetActive(true);
            _param2Title.text = param2Pair.Item1 + ":";
            _param2Value.text = param2Pair.Item2;
        }

        _textLabel.text = text;

        // The card's type must be a RuneCardType. Any other type makes the cast yield null and the
        // next line throw.
        var type = runeCard.CardType as RuneCardType;

        if ((type.Category & UseCategories.ForMagic) == UseCategories.ForMagic)
        {
            // The slot is shown 1-based, so slot value 0 displays as 1.
            _targetValue.text = TextManager.ParseAndFormat("rune_target_magic_description", (int)type.Slot + 1);
        }
        else
        {
            _targetValue.text = TextManager.ParseAndFormat("rune_target_tower_description", (int)type.Slot + 1);
        }

        // Padding is reset before measuring. If the laid-out content is under 360 units tall, the
        // table is laid out again with 10 units of vertical padding.
        _table.padding = new Vector2(0, 0);
        _table.Reposition();

        var side = NGUIMath.CalculateRelativeWidgetBounds(_table.transform.parent, _table.transform, false, true);
        if (side.size.y < 360f)
        {
            _table.padding = new Vector2(0, 10f);
            _table.Reposition();
        }
    }

}
