/*
 * Builds the display text for a warehouse collation from localized captions. A binary sort gives
 * the binary caption alone. A dictionary sort gives the dictionary caption plus a suffix that
 * lists only the sensitivities switched on.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.SqlGraph;
using ObmeDor.UI.Client.ModelResource.Collation;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(ICollationFormatter) })]
    public class CollationFormatter : ICollationFormatter
    {
        public string FormatCollation(Collation warehouseCollation)
        {
            return warehouseCollation.SortMethod.Match(
                _ => ModelCollationText.BinarySort,
                dictionary => ModelCollationText.DictionarySort + DictionaryProperties(dictionary)
            );
        }

        private static string DictionaryProperties(DictionarySort sortMethod)
        {
            var sortOptionProps = GetSortOptionCaptions(sortMethod).ToList();
            // With both flags set the result reads as the dictionary caption, then " - ", then the
            // accent and case captions joined by ", ". With neither flag set the suffix is empty.
            if (!sortOptionProps.None())
                return string.Format(CultureInfo.InvariantCulture,  " - " + string.Join(", ", sortOptionProps));

            return string.Empty;
        }

        private static IEnumerable<string> GetSortOptionCaptions(DictionarySort sortMethod)
        {
            if (sortMethod.AccentSensitive)
                yield return ModelCollationText.AccentSensitive;

            if (sortMethod.CaseSensitive)
                yield return ModelCollationText.CaseSensitive;
        }
    }
}
