/*
 * Holds a stat value, an optional bonus and formatting options, and renders them as text with
 * color tags. When Prefix and Postfix are both empty, the modifier type's format from
 * ModifiersData is used; otherwise Format is used, wrapped in Prefix and Postfix. A bonus is
 * appended in [C8C8C8]…[-] markup. Rounding applies to the base value only when a bonus exists.
 */
namespace PWD.UserInterface
{
    public class StatData
    {
        public float Value;

        public float? AddValue;

        public ModifierTypes ModifierType;

        public string Postfix = string.Empty;

        public string Prefix = string.Empty;

        /// <summary>
        /// Keeps at most one decimal: 12.34 becomes "12.3" and 5 becomes "5".
        /// </summary>
        public string Format = "{0:0.#}";

        public string ToStringFromMod(bool rounded = false)
        {
            // Without a bonus, the modifier format is used even when rounded is requested.
            var text = string.Format("{0}", rounded && AddValue.HasValue
                ? InfocardStatHelpers.GetRoundedValue(Value)
                : string.Format(ModifiersData.GetFormat(ModifierType), Value));

            // Here the plus sign sits inside the color tag; ToStringCustom puts it outside.
            return string.Format("{0}", text) + (AddValue.HasValue
                                                  ? "[C8C8C8]+" + (rounded
                                                      ? InfocardStatHelpers.GetRoundedValue(AddValue.Value)
                                                      : string.Format(
                                                          ModifiersData.GetFormat(
                                                              ModifierType), AddValue)) + "[-]"
                                                  : string.Empty);
        }

        public string ToStringCustom(bool rounded = false)
        {
            string formattedAdd;
            if (AddValue.HasValue)
            {
                formattedAdd = "+" + (rounded
                    ? string.Format("[C8C8C8]{1}{0}{2}[-]", InfocardStatHelpers.GetRoundedValue(AddValue.Value), Prefix,
                        Postfix)
                    : string.Format("[C8C8C8]{1}" + Format + "{2}[-]", AddValue, Prefix, Postfix));
            }
            else
            {
                formattedAdd = string.Empty;
            }

            var formattedValue = rounded && AddValue.HasValue
                ? InfocardStatHelpers.GetRoundedValue(Value)
                : string.Format(Format, Value);

            // For example, Value 12.34, AddValue 1.5, Postfix "%" and the default Format give
            // "12.3%+[C8C8C8]1.5%[-]".
            return string.Format("{1}{0}{2}", formattedValue, Prefix, Postfix) + formattedAdd;
        }

        public string ToString(bool rounded)
        {
            // A non-empty Prefix or Postfix selects custom formatting.
            return string.IsNullOrEmpty(Postfix) && string.IsNullOrEmpty(Prefix) ? ToStringFromMod(rounded) : ToStringCustom(rounded);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Postfix) && string.IsNullOrEmpty(Prefix) ? ToStringFromMod() : ToStringCustom();
        }

        public string AddValueToString()
        {
            // A missing bonus is rendered as a rounded zero.
            return InfocardStatHelpers.GetRoundedValue(AddValue.HasValue ? AddValue.Value : 0f);
        }
    }
}
