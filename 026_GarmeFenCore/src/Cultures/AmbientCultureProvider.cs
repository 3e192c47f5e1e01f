/*
 * Exposes the ambient culture values as a singleton ICultureProvider. Each property reads
 * CurrentCultures when called, so it reflects whatever override is active in the caller's async
 * flow.
 */
using System.Globalization;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Cultures {
    [SingleInstance(As = new[] { typeof(ICultureProvider) })]
    public class AmbientCultureProvider : ICultureProvider {
        public CultureInfo ContentCulture => CurrentCultures.Content;
        public CultureInfo FormattingCulture => CurrentCultures.Formatting;
        public CultureInfo CubeCulture => CurrentCultures.Cube;
        public CultureSet CultureSet => CurrentCultures.CultureSet;
    }
}
