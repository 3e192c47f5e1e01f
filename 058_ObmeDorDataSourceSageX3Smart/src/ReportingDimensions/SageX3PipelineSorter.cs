/*
 * Wraps another pipeline sorter and moves pipelines that the judge reports as created from
 * CPTANALIN to the front, followed by those from GACCENTRYA. The inner sorter's order is kept for
 * everything else.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions
{
    internal class SageX3PipelineSorter : IPipelineSorter
    {
        private readonly IPipelineSorter _sorter;
        private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;
        private readonly Core.Source.IConfiguredDataSource _dataSource;

        public SageX3PipelineSorter(
            IPipelineSorter sorter,
            IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
            Core.Source.IConfiguredDataSource dataSource)
        {
            _sorter = sorter;
            _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
            _dataSource = dataSource;
        }

        public IEnumerable<IPipeline> Sort(IEnumerable<IPipeline> pipelines)
        {
            // Each pipeline is paired with its position in the inner order, and that position
            // breaks ties, so the inner order is kept within each group. Example: inner result A,
            // X (GACCENTRYA), Y (CPTANALIN), B gets keys 0, -1, -2, 0 and becomes Y, X, A, B.
            return _sorter.Sort(pipelines)
                          .Select((p, i) => (p, i))
                          .OrderBy(p => SortAnalyticalAccountingLineTablesFirst(p.p))
                          .ThenBy(p => p.i)
                          .Select(p => p.p);
        }

        private int SortAnalyticalAccountingLineTablesFirst(IPipeline pipeline)
        {
            // A pipeline matching both tables gets -2, because this check runs first.
            if (_pipelineCreatedFromTableJudge.IsCreatedFrom(pipeline, new VirtualTableId(string.Empty, "CPTANALIN"), _dataSource))
            {
                return -2;
            }

            if (_pipelineCreatedFromTableJudge.IsCreatedFrom(pipeline, new VirtualTableId(string.Empty, "GACCENTRYA"), _dataSource))
            {
                return -1;
            }

            return 0;
        }
    }
}
