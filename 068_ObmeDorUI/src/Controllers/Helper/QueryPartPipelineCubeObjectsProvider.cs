/*
 * Collects the dimension, measure group and measure names used by a set of query parts into
 * distinct lists of CaseInsensitiveCubeObjectName. Dimension names come from the parts'
 * dimensionality strings, with the bracketed first segment stripped of its brackets. Measure names
 * come from each measure's unique name after the measures prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Controllers.Helper;

[SingleInstance(As = new[] { typeof(IQueryPartPipelineCubeObjectsProvider) })]
public class QueryPartPipelineCubeObjectsProvider : IQueryPartPipelineCubeObjectsProvider
    {
    public LegacyPipelineCubeObjects GetPipelineCubeObjectsUsedByResource(IReadOnlyCollection<IQueryPart> queryParts)
        {
        return new LegacyPipelineCubeObjects(DimensionNames(queryParts), MeasureGroupNames(queryParts), MeasureNames(queryParts));
        }

    private static List<CaseInsensitiveCubeObjectName> DimensionNames(IReadOnlyCollection<IQueryPart> queryParts)
        {
        return UsedHierarchies(queryParts).Select(GetDimension).Select(n => new CaseInsensitiveCubeObjectName(n)).Distinct().ToList();
        }

    private static IEnumerable<string> UsedHierarchies(IReadOnlyCollection<IQueryPart> queryParts)
        {
        // Except has set semantics, so duplicates drop out here already. A hierarchy that is
        // dynamic-only in any part is removed for all parts, even where another part uses it.
        return queryParts
            .SelectMany(qp => qp.Dimensionality)
            .Where(d => d != null)
            .Except(queryParts.SelectMany(GetDynamicOnlyHierarchies))
            .Except("[Measures]".ToEnumerable());
        }

    private static IEnumerable<string> GetDynamicOnlyHierarchies(IQueryPart queryPart)
        {
        // A part adds its hierarchy to the exclusion set only when IsSingular holds for both its
        // dynamic and its full dimensionality.
        if(queryPart.DynamicDimensionality.IsSingular() && queryPart.Dimensionality.IsSingular())
            {
            return queryPart.Dimensionality;
            }

        return Enumerable.Empty<string>();
        }

    private static string GetDimension(string dimensionality)
        {
        return RemoveBrackets(dimensionality);
        }

    private static string GetMeasureName(Measure measure)
        {
        // Skips "[Measures]" plus one separator character, so "[Measures].[Sales]" becomes
        // "[Sales]" and then "Sales".
        return RemoveBrackets(measure.UniqueName.Substring("[Measures]".Length + 1));
        }

    private static string RemoveBrackets(string stringWithBrackets)
        {
        // Returns the text from the second character up to the first closing bracket, so
        // "[Date].[Year]" gives "Date". Input with no "]" gives -1 here, and Substring then
        // throws.
        int closingIndex = stringWithBrackets.IndexOf("]", StringComparison.Ordinal);
        return stringWithBrackets.Substring(1, closingIndex - 1);
        }

    private static List<CaseInsensitiveCubeObjectName> MeasureGroupNames(IEnumerable<IQueryPart> queryParts)
        {
        return queryParts.OfType<MeasureGroup>().Select(qp => qp.MeasureGroupName).Select(n => new CaseInsensitiveCubeObjectName(n)).Distinct().ToList();
        }

    private static List<CaseInsensitiveCubeObjectName> MeasureNames(IEnumerable<IQueryPart> queryParts)
        {
        return queryParts.OfType<Measure>().Select(GetMeasureName).Select(n => new CaseInsensitiveCubeObjectName(n)).Distinct().ToList();
        }
    }
