/*
 * Asynchronously fetches a pipeline's enum rows as a read-only list whose items are non-null.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace ObmeDor.Core.DomainModel.Pipelines.Picklists;

public interface IPipelinePicklistFetcher
{
    [ItemNotNull]
    Task<IReadOnlyList<EnumRow>> FetchEnumMembers([NotNull] IPipeline pipeline, CancellationToken cancellationToken);
}
