using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.Source;
using System;


namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Reports detail around a <see cref="ModelProcessingJob"/> being unable to complete due to
/// a SQL conversion issue between a data source and its destination warehouse.
/// </summary>
/// <param name="PipelineName">Given name/reference of the loading pipeline for which <see cref="ModelProcessingJob"/>
/// transactions experienced data conversion failure.</param>
/// <param name="SourceType">The <see cref="Type"/> the environment indicated the source data mapping was to
/// be cast to during loading.</param>
/// <param name="DestinationType">The <see cref="Type"/> the environment indicated it attempted to cast/convert
/// source data to during loading.</param>
public sealed record SqlClientDataConversionFailureContext( string PipelineName, string SourceType, string DestinationType )
: PipelineNameFailureContext(PipelineName)
{}
