/*
 * Holds a mapping step's state as a record that adds nothing to MappingStepStateBase and passes
 * both constructor forms straight through to it.
 */
using System;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public record MappingStepState : MappingStepStateBase {

    /// <summary>
    /// Creates a step from only an identity and input schema, leaving every transform setting to
    /// the base constructor.
    /// </summary>
    public MappingStepState(Guid id, string name, IPipelineTableSchema inputSchema)
        : base(id, name, inputSchema) {
    }

    /// <summary>
    /// Rebuilds a step from saved parts, handing each setting, the schema, the data info and the
    /// column notes to the base unchanged.
    /// </summary>
    public MappingStepState(Guid id, string name, ColumnMappingTransformSettings columnMappingTransformSettings, CalculationTransformSettings calculationTransformSettings,
        LookupTransformSettings lookupTransformSettings, UnmapTransformSettings unmapTransformSettings, FilterSettings filterSettings,
        IMutablePipelineTableSchema inputSchema, IStepDataInfo dataInfo, IColumnNotes columnNotes)
        : base(id, name, columnMappingTransformSettings, calculationTransformSettings, lookupTransformSettings, unmapTransformSettings,
             filterSettings, inputSchema, dataInfo, columnNotes) {
    }
}
