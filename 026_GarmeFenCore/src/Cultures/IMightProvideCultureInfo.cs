using System.Globalization;
using Pelvazo.Collections;

namespace GarmeFen.Core.Cultures
{
    /// <summary>
    /// Provides for the possibility of culture information being available or not. This may be convenience
    /// in some cases. However, DO NOT cache this data or bring it into a long-running session where culture
    /// changes would be undetected.
    /// </summary>
    public interface IMightProvideCultureInfo
    {
        /// <summary>
        /// Each culture may be absent independently of the others.
        /// </summary>
        Maybe<CultureInfo> ContentCulture { get; }
        Maybe<CultureInfo> FormattingCulture { get; }
        Maybe<CultureInfo> CubeCulture { get; }
    }
}
