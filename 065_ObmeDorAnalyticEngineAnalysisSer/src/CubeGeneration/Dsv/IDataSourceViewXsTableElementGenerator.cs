/*
 * Produces a DataSourceViewXsTableElement for a pipeline table in one of three forms: unfiltered,
 * limited by created time against a cutoff timestamp, or limited by a named revision-start column.
 */
using System;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    public interface IDataSourceViewXsTableElementGenerator
    {
        DataSourceViewXsTableElement Generate(PipelineTableInformation pipeline);
        DataSourceViewXsTableElement TableFilteredByCreatedTime(
            PipelineTableInformation pipeline,
            DateTime latestCubeTimestamp
        );
        /// <summary>
        /// Unlike the other two methods, this one also needs the IPipeline and the name of the
        /// column to filter on.
        /// </summary>
        DataSourceViewXsTableElement TableFilteredByRevisionStart(
            IPipeline pipeline,
            PipelineTableInformation pipelineTableInformation,
            DateTime latestCubeTimestamp,
            string revisionStartColumnName
        );
    }
}
