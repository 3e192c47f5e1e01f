/*
 * Previews a pipeline step's data, either directly with extra lookups and a flag for using
 * processed data when available, or by running a tokenized SQL statement against that step. Both
 * methods take a row limit and a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.UI.Models.Preview
{
    public interface IStepPreviewGenerator
    {
        Task<IPreviewResultViewModel> Preview(IPipeline pipeline, Guid stepId, IReadOnlyList<LookupInfo> extraLookups, int rowLimit, bool useProcessedDataIfAvailable, CancellationToken cancellationToken);

        Task<IPreviewResultViewModel> PreviewSql(IPipeline pipeline, Guid stepId, ITokenizedSqlStatement sqlExpression, int rowLimit, CancellationToken cancellationToken);
    }
}
