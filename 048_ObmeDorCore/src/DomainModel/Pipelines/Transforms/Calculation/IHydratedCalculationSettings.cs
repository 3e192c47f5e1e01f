using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    /// <summary>
    /// Settings of the calculation to run plus the <see cref="ColumnId"/>s this setting references and
    /// the <see cref="DataType"/> that was detected.
    /// </summary>
    public interface IHydratedCalculationSettings : ICreatingOutputColumnSettings
    {
        DataType DetectedDataType { get; set; }

        DataType DataTypeOverride { get; set; }

        /// <summary>
        /// FinalDataType is read-only and is derived from the detected and override types.
        /// </summary>
        DataType FinalDataType { get; }

        /// <summary>
        /// Columns and pipelines the expression references; these must exist in the input schema.
        /// </summary>
        IReadOnlyList<IPipelineReference> Dependencies { get; }

        CalculationStatus Status { get; set; }

        ColumnId ParentColumnId { get; }

        bool AnalyticsPopulated { get; set; }
    }
}
