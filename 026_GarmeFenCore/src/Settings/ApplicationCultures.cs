/*
 * Maps a culture to the nearest culture listed in AvailableCultures.SupportedCultureInfos. Each
 * answer, null included, is kept in a concurrent dictionary on this single-instance service. The
 * settable Static property gives access to an instance without injection and is null until
 * assigned. Once an answer is cached it is never recomputed, even if the supported list changes
 * later.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Settings
{
    [SingleInstance]
    public class ApplicationCultures : IApplicationCultures
    {
        private readonly IDictionary<CultureInfo, CultureInfo> _nearestCultures =
            new ConcurrentDictionary<CultureInfo, CultureInfo>();

        public static IApplicationCultures Static { get; set; }
        
        /// <summary>
        ///     Given some culture, tries to find the nearest <see cref="SupportedCultureInfos" />
        /// </summary>
        /// <param name="culture">A culture.</param>
        /// <returns>Nearest supported culture, or null if no culture is supported.</returns>
        public CultureInfo FindNearestSupportedCulture(CultureInfo culture)
        {
            var cultureInfos = AvailableCultures.SupportedCultureInfos;
            // Whether or not the culture was already cached, the answer is always read back from
            // the dictionary at the end. The one exception is the parent walk below, which returns
            // early.
            if (!_nearestCultures.ContainsKey(culture))
            {
                if (cultureInfos.Contains(culture))
                {
                    _nearestCultures[culture] = culture;
                }
                else
                {
                    // Walks up the chain of parents: if "de-AT" is not supported but "de" is, "de"
                    // is returned and stored for "de-AT". The loop stops before InvariantCulture,
                    // so the invariant culture is never returned as a fallback.
                    for (var parent = culture; !parent.Equals(CultureInfo.InvariantCulture); parent = parent.Parent)
                    {
                        if (cultureInfos.Contains(parent))
                        {
                            _nearestCultures[culture] = parent;
                            return parent;
                        }
                    }
                    // Storing null records that nothing in the chain is supported, so later calls
                    // skip the walk.
                    _nearestCultures[culture] = null;
                }
            }
            return _nearestCultures[culture];
        }
    }
}
