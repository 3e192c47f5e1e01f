/*
 * Pairs a pipeline reference with a picklist kind and turns that kind into the SQL column type
 * that stores the entry.
 */
using System;
using System.Collections.Immutable;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public record DataEntryEnumDetails(IPipelineReferenceState EnumPipeline, PicklistKind PicklistKind)
{
    /// <summary>
    /// Length given to the string type chosen for Enum picklists.
    /// </summary>
    private const int StringEnumSize = 450;

    #region Methods

    /// <summary>
    /// Enum maps to a string type of length 450 and Desequencer to an integer type. Any other kind
    /// throws ArgumentOutOfRangeException, so a new PicklistKind member needs its own case here.
    /// </summary>
    public DataType ToSqlType() => PicklistKind switch
    {
        PicklistKind.Enum => new StringDataType(StringEnumSize),
        PicklistKind.Desequencer => new IntegerDataType(),
        _ => throw new ArgumentOutOfRangeException()
    };

    #endregion
}
