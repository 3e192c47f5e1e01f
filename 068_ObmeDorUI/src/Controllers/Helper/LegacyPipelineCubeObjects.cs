/*
 * Holds three lists of cube object names: dimensions, measure groups and measures. All three are
 * set once in the constructor and kept as the list objects passed in, not copied. The setters are
 * private, so the properties are not reassigned after construction.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Controllers.Helper;

public class LegacyPipelineCubeObjects
    {
    public LegacyPipelineCubeObjects(IReadOnlyList<CaseInsensitiveCubeObjectName> dimensionNames, IReadOnlyList<CaseInsensitiveCubeObjectName> measureGroupNames, IReadOnlyList<CaseInsensitiveCubeObjectName> measureNames)
        {
        DimensionNames = dimensionNames;
        MeasureGroupNames = measureGroupNames;
        MeasureNames = measureNames;
        }

    public IReadOnlyList<CaseInsensitiveCubeObjectName> DimensionNames { get; private set; }

    public IReadOnlyList<CaseInsensitiveCubeObjectName> MeasureGroupNames { get; private set; }

    public IReadOnlyList<CaseInsensitiveCubeObjectName> MeasureNames { get; private set; }
    }
