/*
 * Stored lookup column settings: the relationship path as state objects, the looked-up column
 * reference state, source and override data types, the output name and an add-only flag.
 * IHydratedLookupSettings has matching members.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface ILookupSettings : ICommonColumnSettings
    {
        IReadOnlyList<ILookupPathPartState> LookupPath { get; }
        IColumnReferenceState LookupColumn { get; set; }
        DataType SourceDataType { get; set; }
        DataType DataTypeOverride { get; set; }
        IDatabaseObjectName Name { get; set; }
        bool IsAddOnly { get; set; }
    }
}
