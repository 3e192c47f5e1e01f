using System.Collections.Generic;
using GarmeFen.Core.Localization;

namespace Pelvazo.Query
{
    /// <summary>
    /// Implement this to add localizable strings to IQueryPartContainer objects.
    /// </summary>
    public interface IQueryPartContainerLocalizationProvider
    {
        /// <summary>
        /// Returns a sequence, so a provider with nothing to add can yield none.
        /// </summary>
        IEnumerable<LocalizableString> LocalizableStrings(IQueryPartContainer queryPartContainer);
    }
}
