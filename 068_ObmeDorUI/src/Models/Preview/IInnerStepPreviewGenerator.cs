/*
 * Previews one step of a pipeline, chosen by step id, in two ways. The first uses the step itself
 * with extra lookups and a flag for using processed data when available; the second runs a
 * tokenized SQL statement. Its signatures match IStepPreviewGenerator.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.UI.Models.Preview
{
    public interface IInnerStepPreviewGenerator
    {
        Task<IPreviewResultViewModel> Preview(IPipeline pipeline, Guid stepId, IReadOnlyList<LookupInfo> extraLookups, int rowLimit, bool useProcessedDataIfAvailable, CancellationToken cancellationToken);

        Task<IPreviewResultViewModel> PreviewSql(IPipeline pipeline, Guid stepId, ITokenizedSqlStatement sqlExpression, int rowLimit, CancellationToken cancellationToken);
    }
}
