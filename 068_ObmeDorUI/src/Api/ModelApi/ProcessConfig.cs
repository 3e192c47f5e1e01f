using System.Collections.Generic;
using System.ComponentModel;

namespace ObmeDor.UI.Api.ModelApi;

/// <param name="NamedConfiguration">Name of the pre-configured configuration to process. Remove to process with a custom configuration</param>
/// <param name="PipelineNames">Process data for the specified named pipelines. Remove to process with all pipelines</param>
/// <param name="CompanyNames">Only data source data from the specified companies will be loaded. Remove to process with all companies</param>
/// <param name="PipelineTags">Process data for pipelines with the specified tags. Remove to process with all pipelines</param>
/// <param name="MigrateSourceData">Load data from the data sources into each pipeline</param>
/// <param name="IncludePreviouslyMigratedSourceData">Pipelines that have data from a previous process will be reloaded from the data source</param>
/// <param name="PerformTransformations">Perform pipeline transformations in the warehouse</param>
/// <param name="IncludeDependencies">Pipeline dependencies of specified pipelines to process will also be processed</param>
/// <param name="ProcessCube">Process the cube from the warehouse</param>
public record ProcessConfig(
    [Description("Name of the pre-configured configuration to process. Remove to process with a custom configuration")]
    string? NamedConfiguration = null,
    [Description("Process data for the specified named pipelines. Remove to process with all pipelines")]
    IEnumerable<string>? PipelineNames = null,
    [Description("Only data source data from the specified companies will be loaded. Remove to process with all companies")]
    IEnumerable<string>? CompanyNames = null,
    [Description("Process data for pipelines with the specified tags. Remove to process with all pipelines")]
    IEnumerable<string>? PipelineTags = null,
    [Description("Load data from the data sources into each pipeline")]
    bool? MigrateSourceData = null,
    [Description("Pipelines that have data from a previous process will be reloaded from the data source")]
    bool? IncludePreviouslyMigratedSourceData = null,
    [Description("Perform pipeline transformations in the warehouse")]
    bool? PerformTransformations = null,
    [Description("Pipeline dependencies of specified pipelines to process will also be processed")]
    bool? IncludeDependencies = null,
    [Description("Process the cube from the warehouse")]
    bool? ProcessCube = null);
