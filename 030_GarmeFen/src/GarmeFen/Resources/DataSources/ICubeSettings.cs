/*
 * Read-only per-cube settings: an availability flag, a date-time format string, cell calculations,
 * and a default measure, time hierarchy and time function.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.DataSources
{
    public interface ICubeSettings
    {
        bool Available { get; }
        string DateTimeFormat { get; }
        IEnumerable<ICalculation> CellCalculations { get; }
        Measure DefaultMeasure { get; }
        IHierarchy DefaultTimeHierarchy { get; }
        IResourceReference DefaultTimeFunction { get; }
    }
}
