using System;
using System.Collections.Immutable;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DataflowGraphs;
using ObmeDor.Core.DomainModel.DataSources;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Sources;
using ObmeDor.Core.DomainModel.Pipelines.Sources.Connections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Preparation.Keys;
using ObmeDor.Core.Preparation.Schema.ReferenceKeys;
using ObmeDor.Core.Projections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Validation;
using ObmeDor.Core.RelationalModel;
using ObmeDor.Core.RelationalModel.ColumnRecipes;
using ObmeDor.Core.Schedule;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// As a record, two details are equal when both the pipeline reference and the pick list kind are
/// equal.
/// </summary>
public record DataEntryEnumDetails(IPipelineReferenceState EnumPipeline, PicklistKind PicklistKind)
{
    /// <summary>
    /// Every plain pick list shares this one text width, whatever its actual values are.
    /// </summary>
    private const int StringEnumSize = 450;

    #region Methods

    /// <summary>
    /// Returns a new DataType on each call. Any kind other than these two, including an undefined
    /// cast value, throws.
    /// </summary>
    public DataType ToSqlType() => PicklistKind switch
    {
        PicklistKind.Enum => new StringDataType(StringEnumSize),
        PicklistKind.Desequencer => new IntegerDataType(),
        _ => throw new ArgumentOutOfRangeException()
    };

    #endregion
}
