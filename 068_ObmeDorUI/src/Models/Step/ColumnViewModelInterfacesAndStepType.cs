using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.Step;

/// <summary>
/// Turns a profiling result and the column's data type into the view model shown for a column's
/// data.
/// </summary>
public interface IColumnDataInfoViewModelFactory
{
    ColumnDataInfoViewModel Build(Core.Relational.Profiling.ColumnDataInfo dataInfo, Core.Relational.DataType dataType);
}


/// <summary>
/// Shape shared with the TypeScript client, so renaming or removing members changes the client
/// contract.
/// </summary>
[Pelvazo.Attributes.UsedInTypeScript]
public interface IColumnViewModel
{
    string Id { get; }

    string Name { get; }

    /// <summary>
    /// The name of the column in the output database if it has been materialized, null otherwise
    /// </summary>
    string? DatabaseName { get; }

    DataTypeViewModel DataType { get; }

    /// <summary>
    /// Indicates whether the column is a system column.
    /// </summary>
    bool IsSystemColumn { get; }
}

public interface IColumnViewModelFactory
{
    /// <summary>
    /// The pipeline is passed alongside the column so the view model can be built in that
    /// pipeline's context.
    /// </summary>
    IColumnViewModel Build(Core.Relational.IColumn column, Core.DomainModel.Pipelines.IPipeline pipeline);
}

public interface IStepFilterViewModelFactory
{
    Filter.FilterViewModel Build(Guid stepId);
}

/// <summary>
/// Serialized to JavaScript by name, so reordering or renaming members changes the client contract.
/// </summary>
[Pelvazo.Localization.LocalizableEnum(typeof(StepText))]
[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI")]
public enum StepType
{
    Initial,

    Basic,

    Union,

    /// <summary>
    /// Sql, Unpivot and History are available only when the licensed feature is present.
    /// </summary>
    [GarmeFen.Licensing.LicensedFeature("Feature.AdvancedPipelineSteps")]
    Sql,

    Aggregate,

    [GarmeFen.Licensing.LicensedFeature("Feature.AdvancedPipelineSteps")]
    Unpivot,

    [GarmeFen.Licensing.LicensedFeature("Feature.AdvancedPipelineSteps")]
    History,

    CommonOutput,

    Classification,

    Rest,

    Forecasting
}
