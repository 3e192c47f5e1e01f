/*
 * Holds a SQL step's state: the StepState base members plus the SQL statement settings, which each
 * constructor sets.
 */
using System;

using Newtonsoft.Json;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public record SqlStepState : StepState {

    /// <summary>
    /// A new step gets a fresh SqlStatementSettings, so the property is not null after this
    /// constructor.
    /// </summary>
    public SqlStepState(Guid id, string name, IPipelineTableSchema inputSchema)
        : base(id, name, inputSchema) {
        this.SqlStatementSettings = new SqlStatementSettings();
    }

    /// <summary>
    /// Unlike the mapping state, this takes no column-mapping settings; the SQL settings stay here
    /// and the rest go to the base.
    /// </summary>
    public SqlStepState(Guid id, string name, SqlStatementSettings sqlStatementSettings, CalculationTransformSettings calculationTransformSettings,
        LookupTransformSettings lookupTransformSettings, UnmapTransformSettings unmapTransformSettings, FilterSettings filterSettings,
        IMutablePipelineTableSchema inputSchema, IStepDataInfo dataInfo, IColumnNotes columnNotes) :
            base(id, name, calculationTransformSettings, lookupTransformSettings,
            unmapTransformSettings, filterSettings, inputSchema, dataInfo, columnNotes) {

        this.SqlStatementSettings = sqlStatementSettings;
    }

    /// <summary>
    /// The property is init-only, so changing the statement settings means building a new record,
    /// for example with a with expression.
    /// </summary>
    public SqlStatementSettings SqlStatementSettings { get; init; }
}
