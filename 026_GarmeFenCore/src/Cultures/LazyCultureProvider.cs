/*
 * Wraps another culture provider and asks it for each of the three cultures only once, on first
 * access. It then returns that cached value for the rest of this wrapper's lifetime.
 */
using System;
using System.Globalization;

namespace GarmeFen.Core.Cultures
{
    public class LazyCultureProvider : ICultureProvider
    {
        private readonly Lazy<CultureInfo> _contentCulture;
        private readonly Lazy<CultureInfo> _formattingCulture;
        private readonly Lazy<CultureInfo> _cubeCulture;

        /// <summary>
        /// The lambdas capture the inner provider and query it only on a property's first read, so
        /// later culture changes in it are not seen.
        /// </summary>
        public LazyCultureProvider(ICultureProvider innerProvider)
        {
            _contentCulture = new Lazy<CultureInfo>(() => innerProvider.ContentCulture);
            _formattingCulture = new Lazy<CultureInfo>(() => innerProvider.FormattingCulture);
            _cubeCulture = new Lazy<CultureInfo>(() => innerProvider.CubeCulture);
        }

        public CultureInfo ContentCulture => _contentCulture.Value;
        public CultureInfo FormattingCulture => _formattingCulture.Value;
        public CultureInfo CubeCulture => _cubeCulture.Value;
        /// <summary>
        /// Reading CultureSet loads all three lazy values at once.
        /// </summary>
        public CultureSet CultureSet => new CultureSet { Content = ContentCulture, Formatting = FormattingCulture, Cube = CubeCulture };
    }
}
