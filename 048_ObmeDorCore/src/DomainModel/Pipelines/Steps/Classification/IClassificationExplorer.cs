/*
 * Asynchronous queries over a classification step's rows in a pipeline. They return sampled rows
 * matching chosen rule ids, sampled rows left unclassified, and a row count keyed by rule id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Classification
{
    public interface IClassificationExplorer
    {
        Task<SampledDataTable> RowsMatchingRules(IClassificationStep step, IEnumerable<Guid> rules, IPipeline pipeline, CancellationToken cancellationToken);

        Task<SampledDataTable> UnclassifiedRows(IClassificationStep step, IPipeline pipeline, CancellationToken cancellationToken);

        Task<IDictionary<Guid, long>> AllRuleClassifiedRowCounts(IClassificationStep step, IPipeline pipeline, CancellationToken cancellationToken);
    }
}
