/*
 * Maps any culture to the supported content culture nearest to it, or to null if none is close
 * enough. FindNearestSupportedCulture first checks a per-instance cache. On a miss, it walks the
 * culture's parent chain against the fixed supported set and stores the result, including null
 * results.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Cultures {
    [SingleInstance(As = new[] { typeof(IApplicationCultures) })]
    public class ApplicationCultures : IApplicationCultures {
        public static IReadOnlyList<string> SupportedContentCultures { get; } = new[] {
            "en", "da", "de", "fr", "es", "nl", "tr", "pt",
        };

        public static ISet<CultureInfo> SupportedContentCultureInfos { get; } = new HashSet<CultureInfo>(
            SupportedContentCultures.Select(CultureInfo.GetCultureInfo)
        );

        public static CultureInfo DefaultCulture =>
            CultureInfo.GetCultureInfo("en");

        // Repeated lookups for the same culture are served from _nearestCultures. The parent walk
        // runs only on the first request for each culture.
        public CultureInfo FindNearestSupportedCulture(CultureInfo culture) {
            if (!_nearestCultures.ContainsKey(culture)) {
                var nearestSupported = FindNearestSupportedCultureImpl(culture);
                _nearestCultures[culture] = nearestSupported;
            }
            return _nearestCultures[culture];
        }

        CultureInfo FindNearestSupportedCultureImpl(CultureInfo culture) {
            if (SupportedContentCultureInfos.Contains(culture)) {
                return culture;
            }
            // The walk stops before the invariant culture. For example, "de-AT" reaches "de" and
            // returns it, while "sv-SE" goes to "sv", then to invariant, and returns null. An
            // invariant input also returns null.
            for (var current = culture; !current.Equals(CultureInfo.InvariantCulture); current = current.Parent) {
                if (SupportedContentCultureInfos.Contains(current)) {
                    return current;
                }
            }
            return null;
        }

        readonly IDictionary<CultureInfo, CultureInfo> _nearestCultures
            = new ConcurrentDictionary<CultureInfo, CultureInfo>();
    }
}
