/*
 * Expands a culture into specific cultures that stand for it. A culture is walked as a tree: a
 * neutral culture's children are its neutral subcultures plus at most one chosen specific child,
 * and a specific culture has none. The non-neutral leaves are returned. Results are memoized per
 * culture name.
 */
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using System.Collections.Generic;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public class DominantSubCultureProvider : IDominantSubCultureProvider
    {
        /// <summary>
        /// Filled by GetDominantSubCulturesIfNeutral; this class never removes entries, so the
        /// cache lives as long as the provider.
        /// </summary>
        private readonly Dictionary<CCultureName, List<CultureInfo>> _memo = new();

        public IEnumerable<CultureInfo> GetDominantSubCulturesIfNeutral(CultureInfo culture)
        {
            var cultureName = new CCultureName(culture.Name);

            return _memo.GetOrCreateNew(cultureName, () => culture.AsTreeNode(GetDominantOrNeutralChildren)
                                                                  .Leaves()
                                                                  .Values()
                                                                  .Where(c => !c.IsNeutralCulture)
                                                                  .ToList());
        }

        private static IEnumerable<CultureInfo> GetDominantOrNeutralChildren(CultureInfo culture)
        {
            if (!culture.IsNeutralCulture)
            {
                // Specific cultures get no children, so they end the walk.
                yield break;
            }

            CultureInfo dominantChild = null;
            foreach (var child in GetChildren(culture))
            {
                if (child.IsNeutralCulture)
                {
                    yield return child;
                }
                else if (child.CultureTypes.HasFlag(CultureTypes.InstalledWin32Cultures))
                {
                    // Among installed specific children, the one with the lowest LCID wins. For
                    // example, children with LCIDs 1031 and 2055 give the 1031 one.
                    if (dominantChild is null || child.LCID < dominantChild.LCID)
                    {
                        dominantChild = child;
                    }
                }
            }

            // Neutral children are yielded as found; the chosen specific child comes last, after
            // the scan.
            if (dominantChild is not null)
            {
                yield return dominantChild;
            }
        }

        /// <summary>
        /// Scans every culture for direct children. The second filter drops a culture that is its
        /// own parent, so the invariant culture is never listed as a child of itself.
        /// </summary>
        private static IEnumerable<CultureInfo> GetChildren(CultureInfo culture) => CultureInfo.GetCultures(CultureTypes.AllCultures)
                                                                                            .Where(c => Equals(c.Parent, culture))
                                                                                            .Where(c => !Equals(c.Parent, c));
    }
}
