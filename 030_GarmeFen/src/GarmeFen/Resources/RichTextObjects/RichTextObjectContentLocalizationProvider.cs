/*
 * Exposes a rich text object's serialized HTML content as one localizable string. Reads of that
 * string go through a stripping evaluator, while writes and per-culture lookups go to the wrapped
 * string unchanged. The provider yields at most one such wrapper, and none when the object or its
 * content is null.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Localization.ResourceLocalization;

using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Resources.RichTextObjects
{
    /// <summary>
    /// The RichTextObjectContentLocalizationProvider.
    /// </summary>
    public class
        RichTextObjectContentLocalizationProvider : IRichTextObjectContentLocalizationProvider
    {
        private IRichTextEvaluatorFactory _evaluatorFactory;

        /// <summary>
        /// Creates a new RichTextObjectContentLocalizationProvider
        /// </summary>
        /// <param name="evaluatorFactory">The evaulator factory to use for strawing HTML.</param>
        public
        RichTextObjectContentLocalizationProvider(IRichTextEvaluatorFactory evaluatorFactory)
        {
            _evaluatorFactory = evaluatorFactory;
        }

        /// <summary>
        /// Yields all localizable strings available in the <paramref name="resource"/>.
        /// </summary>
        public
        IEnumerable<ILocalizableString>
        LocalizableStringsInContent(RichTextObject resource)
        {
            // A null resource or null content gives an empty sequence rather than an exception.
            if (resource?.SerializedContentHtml != null)
                yield return new RichTextLocalizableString(_evaluatorFactory, resource.SerializedContentHtml);
        }

    }

    internal class RichTextLocalizableString : ILocalizableString
    {
        private IRichTextEvaluatorFactory _evaluatorFactory;
        private LocalizableString _innerString;

        public
        RichTextLocalizableString(IRichTextEvaluatorFactory evaluatorFactory, LocalizableString innerString)
        {
            _evaluatorFactory = evaluatorFactory;
            _innerString = innerString;
        }

        /// <summary>
        /// Passing the differentiator through lets the wrapper stand for the same string as its
        /// inner one.
        /// </summary>
        public Guid Differentiator => _innerString.Differentiator;

        public string DefaultCultureValue => StripTokenContents(_innerString.DefaultCultureValue);

        public string Value => StripTokenContents(_innerString.Value);

        /// <summary>
        /// Each access builds a new array, keeping each culture and stripping only its value.
        /// </summary>
        public CultureString[] CultureStrings => _innerString.CultureStrings.Select(s => new CultureString(s.Culture, StripTokenContents(s.Value))).ToArray();

        /// <summary>
        /// A new stripping evaluator is created on every call, so no evaluator is reused across
        /// reads.
        /// </summary>
        private string StripTokenContents(string html) => _evaluatorFactory.CreateStrippingEvaluator().Evaluate(html);

        public
        void
        ImportTranslation(string cultureName, string value)
        =>
            _innerString.ImportTranslation(cultureName, value);

        /// <summary>
        /// Unlike Value and CultureStrings, this returns the unstripped inner value.
        /// </summary>
        public
        string
        GetValueForCulture(string cultureName)
        =>
            _innerString.GetValueForCulture(cultureName);

    }
}
