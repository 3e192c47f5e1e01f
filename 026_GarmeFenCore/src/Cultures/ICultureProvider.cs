/*
 * Exposes separate cultures for content, formatting and cube data, plus the combined culture set.
 */
using System.Globalization;

namespace GarmeFen.Core.Cultures;

public interface ICultureProvider
{
    CultureInfo ContentCulture { get; }
    CultureInfo FormattingCulture { get; }
    CultureInfo CubeCulture { get; }
    CultureSet CultureSet { get; }
}
