/*
 * Builds the list of localizable strings for an expression template. The resource-level strings
 * come from the injected generic provider, and this class appends the template's own strings:
 * expected-error texts, the abbreviated name, and each template field with its items. Every
 * sequence is a lazy LINQ or iterator chain, so nothing is read from the template until a caller
 * enumerates the result.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using Pelvazo.Query.QueryParts.ExpressionTemplates;
using Pelvazo.Collections;

namespace Pelvazo.Query.QueryParts
{
    public class ExpressionTemplateLocalizationProvider : IResourceLocalizationProvider<ExpressionTemplate>
    {
        private IResourceLocalizationProvider<Resource> _resourceLocalization;

        public ExpressionTemplateLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization)
        {
            _resourceLocalization = resourceLocalization;
        }

        /// <summary>
        /// The order is fixed: base resource strings, then three strings for each expected error,
        /// then zero or one abbreviated name, then each field's strings in the order of the
        /// TemplateFields values.
        /// </summary>
        public IEnumerable<ILocalizableString> LocalizableStrings(ExpressionTemplate resource)
        {
            return _resourceLocalization.LocalizableStrings(resource)
                                        .Concat(resource.ExpectedErrors.SelectMany(ExpectedErrorLocalizableStrings))
                                        .Concat(resource.AbbreviatedName.ToEnumerableOrEmpty())
                                        .Concat(resource.TemplateFields.Values.SelectMany(FieldLocalizableStrings));
        }

        private static IEnumerable<ILocalizableString> ExpectedErrorLocalizableStrings(ExpectedError error)
        {
            yield return error.ErrorMatch;
            yield return error.SimpleErrorMessage;
            yield return error.AdvancedErrorMessage;
        }

        private static IEnumerable<ILocalizableString> FieldLocalizableStrings(ExpressionTemplateField field)
        {
            // Each field gives its Name, Description, ExtendedDescription and
            // GeneratedUserInputFieldName first, followed by the Name and Description of every
            // item in FieldItems.
            return field.FieldItems.SelectMany(FieldItemLocalizableStrings).Prepend(field.Name, field.Description, field.ExtendedDescription, field.GeneratedUserInputFieldName);
        }

        private static IEnumerable<ILocalizableString> FieldItemLocalizableStrings(Item item)
        {
            yield return item.Name;
            yield return item.Description;
        }
    }
}
