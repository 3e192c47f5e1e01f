using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Enums;

/// <summary>
/// Reads the members of an enumeration pipeline (its rows) from the warehouse.
/// </summary>
public interface IPipelineEnumFetcher
{
    Task<IReadOnlyList<EnumRow>> FetchEnumMembers(IPipeline pipeline, CancellationToken cancellationToken);
}
