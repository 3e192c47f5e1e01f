/*
 * Mutable settings for one calculation column. On top of the common output column id they add a
 * name, detected and overriding data types, a status, a parent column id and an analytics flag.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    /// <summary>
    /// Settings of the calculation to run.
    /// </summary>
    public interface ICalculationSettings : ICommonColumnSettings
    {
        IDatabaseObjectName Name { get; set; }

        DataType DetectedDataType { get; set; }

        DataType DataTypeOverride { get; set; }

        CalculationStatus Status { get; set; }

        ColumnId ParentColumnId { get; set; }

        bool AnalyticsPopulated { get; set; }
    }
}
