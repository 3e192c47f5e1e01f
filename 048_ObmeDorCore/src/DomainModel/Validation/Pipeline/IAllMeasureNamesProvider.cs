/*
 * Returns measure names as a read-only list and takes no pipeline argument.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IAllMeasureNamesProvider
    {
        IReadOnlyList<string> MeasureNames();
    }
}
