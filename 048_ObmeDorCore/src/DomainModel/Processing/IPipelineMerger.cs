/*
 * Produces an optional merge query for a pipeline, given the last created table id, a validated
 * solution folder and a logger.
 */
using JetBrains.Annotations;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Processing;

[PublicAPI]
public interface IPipelineMerger
{
    Maybe<IQuerySql> GenerateQuery(ITableId lastCreatedTableId, IPipeline pipeline, ValidatedSolutionFolder solutionFolder, Serilog.ILogger logger);
}
