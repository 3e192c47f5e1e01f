/*
 * Describes a hydrated lookup column as a created output column. It holds settable source and
 * override data types, a read-only final type, the relationship path leading to the looked-up
 * column, and an add-only flag. Its local column reference is refreshed from the schema as it
 * stood before the lookup.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface IHydratedLookupSettings : ICreatingOutputColumnSettings
    {
        DataType SourceDataType { get; set; }
        DataType DataTypeOverride { get; set; }
        DataType FinalDataType { get; }

        IReadOnlyList<ILookupPathPart> LookupPath { get; }

        IColumnReference LookupColumn { get; }

        void UpdateLocalColumnReference(IPipelineTableSchema preLookupSchema);

        bool IsAddOnly { get; set; }
    }
}
