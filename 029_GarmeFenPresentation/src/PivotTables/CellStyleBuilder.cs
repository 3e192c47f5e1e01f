/*
 * Builds a CellStyle from pivot table style entries. A static table, filled once by the static
 * constructor, maps style keys to setters over CellStyle properties, most with a text converter
 * and a default. Each entry passed to Set is looked up by key, its value is resolved through the
 * theme component provider, and the matching setter is applied when the result is non-empty. One
 * CellStyle instance lives for the builder's lifetime, so repeated Set calls build up on it, and
 * Reset applies every setter to that same instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using GarmeFen.Presentation.PivotTables.Styling;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables
{
    public class CellStyleBuilder
    {
        private IThemeComponentProvider _componentProvider;

        /// <summary>
        /// The provider is kept for resolving entry values in Set(PivotTableStyle), and the style
        /// instance is created here once and never replaced.
        /// </summary>
        public CellStyleBuilder(IThemeComponentProvider componentProvider)
        {
            _componentProvider = componentProvider;
            _style = new CellStyle();
        }

        /// <summary>
        /// Runs once per type, so all builders share the same setter table and it cannot be changed
        /// per instance.
        /// </summary>
        static CellStyleBuilder()
        {
            // Adding specific functions to convert a value into a specific type.
            // If a specific conversion is not need we can use the already
            // implemented conversions like convert to int, double, etc
            var decorationValues = new Dictionary<string, CellFontDecoration>
            {
                {"LINE-THROUGH", CellFontDecoration.Strikeout}
            };

            StyleSetters = new QualifiedNameDictionary<IExpressionSetter<CellStyle>>();
            StyleSetters.Add<CellStyle, CellColor>(x => x.BackgroundColor, (Func<string, CellColor>)CellColor.FromString);

            // Registered without a converter or default, unlike the other font setters.
            StyleSetters.Add<CellStyle>(x => x.Font.FamilyName);
            StyleSetters.Add<CellStyle, double>(x => x.Font.Size, ConvertToDouble, 0);
            StyleSetters.Add<CellStyle, CellFontWeight>(x => x.Font.Weight, ConvertToEnum<CellFontWeight>, CellFontWeight.Normal);
            StyleSetters.Add<CellStyle, CellFontStyle>(x => x.Font.Style, ConvertToEnum<CellFontStyle>, CellFontStyle.Normal);
            // Uses the lookup overload of ConvertToEnum, so "LINE-THROUGH" becomes Strikeout
            // before the general enum parse is tried.
            StyleSetters.Add<CellStyle, CellFontDecoration, Dictionary<string, CellFontDecoration>>(x => x.Font.Decoration, ConvertToEnum, decorationValues);

            StyleSetters.Add<CellStyle, CellColor>(x => x.ForeColor, (Func<string, CellColor>)CellColor.FromString);

            // Left Border
            StyleSetters.Add<CellStyle, CellColor>(x => x.Borders.Left.Color, (Func<string, CellColor>)CellColor.FromString);
            StyleSetters.Add<CellStyle, BorderStyle>(x => x.Borders.Left.Style, ConvertToEnum<BorderStyle>, BorderStyle.None);
            StyleSetters.Add<CellStyle, int>(x => x.Borders.Left.Width, ConvertToInt, 0);
                       
            // Right Border
            StyleSetters.Add<CellStyle, CellColor>(x => x.Borders.Right.Color, (Func<string, CellColor>)CellColor.FromString);
            StyleSetters.Add<CellStyle, BorderStyle>(x => x.Borders.Right.Style, ConvertToEnum<BorderStyle>, BorderStyle.None);
            StyleSetters.Add<CellStyle, int>(x => x.Borders.Right.Width, ConvertToInt, 0);
                                   
            // Top
            StyleSetters.Add<CellStyle, CellColor>(x => x.Borders.Top.Color, (Func<string, CellColor>)CellColor.FromString);
            StyleSetters.Add<CellStyle, BorderStyle>(x => x.Borders.Top.Style, ConvertToEnum<BorderStyle>, BorderStyle.None);
            StyleSetters.Add<CellStyle, int>(x => x.Borders.Top.Width, ConvertToInt, 0);
                         
            // Bottom Border
            StyleSetters.Add<CellStyle, CellColor>(x => x.Borders.Bottom.Color, (Func<string, CellColor>)CellColor.FromString);
            StyleSetters.Add<CellStyle, BorderStyle>(x => x.Borders.Bottom.Style, ConvertToEnum<BorderStyle>, BorderStyle.None);
            StyleSetters.Add<CellStyle, int>(x => x.Borders.Bottom.Width, ConvertToInt, 0);

            StyleSetters.Add<CellStyle, CellHorizontalAlignment>(x => x.HorizontalAlignment,
                ConvertToEnum<CellHorizontalAlignment>, CellHorizontalAlignment.Left);
            StyleSetters.Add<CellStyle, CellVerticalAlignment>(x => x.VerticalAlignment,
                ConvertToEnum<CellVerticalAlignment>, CellVerticalAlignment.Top);

            StyleSetters.Add<CellStyle, int>(x => x.Padding, ConvertToInt, 0);
        }

        /// <summary>
        /// Returns the live instance rather than a copy, so a caller holding it sees later Set and
        /// Reset changes.
        /// </summary>
        public CellStyle Style { get { return _style; } }

        private readonly CellStyle _style;

        private static readonly QualifiedNameDictionary<IExpressionSetter<CellStyle>> StyleSetters;

        /// <summary>
        /// Calls the single-argument SetValue of every registered setter on the current style.
        /// </summary>
        public void Reset()
        {
            // Reset style
            StyleSetters.Values.ForEach(x => x.SetValue(_style));
        }

        public void Set(PivotTableStyleDictionary styles)
        {
            // Since the style is used as a classname
            // we don't need LC or TC. We can use the
            // original input "as is"

            if (styles == null)
            {
                return;
            }

            // A null dictionary leaves the style untouched; otherwise each entry goes through
            // Set(PivotTableStyle).
            styles.Values.ForEach(Set);
        }

        public void Set(PivotTableStyle value)
        {
            // Keys with no registered setter are skipped without error.
            if (StyleSetters.ContainsKey(value.Key))
            {
                var styleSetter = StyleSetters[value.Key];
                // The raw entry value goes through the component provider before any conversion,
                // so the setter sees the provider's result.
                var resolvedValue = _componentProvider.Get(value.Value);
                Set(styleSetter, resolvedValue);
            }

        }

        private void Set(IExpressionSetter<CellStyle> setter, String resolvedValue)
        {
            // A null or empty resolved value leaves the property as it was, instead of clearing
            // it.
            if (!String.IsNullOrEmpty(resolvedValue))
            {

                setter.SetValue(_style, resolvedValue);
            }
        }

        /// <summary>
        /// Null or empty gives 0, a trailing "px" in any case is cut off, and text that still does
        /// not parse gives -1. For example, "12px" becomes "12" and returns 12, while "wide"
        /// returns -1.
        /// </summary>
        internal static int ConvertToInt(string value)
        {
            if (value.IsNullOrEmpty())
                return 0;

            if (value.EndsWith("px", StringComparison.OrdinalIgnoreCase))
                value = value.Substring(0, value.Length - 2).Trim();

            int result;

            if (Int32.TryParse(value, out result))
                return result;

            return -1;
        }

        /// <summary>
        /// Works like ConvertToInt but cuts a trailing "pt". Double.TryParse here uses the current
        /// culture, so "10.5pt" gives 10.5 only where "." is the decimal separator.
        /// </summary>
        private static double ConvertToDouble(string value)
        {
            if (value.IsNullOrEmpty())
                return 0d;

            if (value.EndsWith("pt", StringComparison.OrdinalIgnoreCase))
                value = value.Substring(0, value.Length - 2).Trim();

            double result;

            if (Double.TryParse(value, out result))
                return result;

            return -1d;
        }

        /// <summary>
        /// The separators '-', '_' and ' ' are passed to a Replace extension with '\0', and the
        /// result is parsed case-insensitively. Anything that does not parse returns
        /// default(TEnum), the enum's zero value.
        /// </summary>
        internal static TEnum ConvertToEnum<TEnum>(string value) where TEnum : struct
        {
            TEnum result;
            if (Enum.TryParse(value.Replace(new[] { '-', '_', ' ' }, '\0'), true, out result))
                return result;

            return default(TEnum);
        }

        private static TEnum ConvertToEnum<TEnum>(string value, IDictionary<string, TEnum> lookup) where TEnum : struct
        {
            // The key is upper-cased with the invariant culture, so "line-through" still matches
            // the "LINE-THROUGH" entry.
            var key = value.ToUpperInvariant();

            if (lookup.ContainsKey(key))
                return lookup[key];

            return ConvertToEnum<TEnum>(value);
        }
    }
}
