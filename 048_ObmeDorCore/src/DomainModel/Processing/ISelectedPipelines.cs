using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing;

/// <summary>
/// The pipelines a process run was asked to process.
/// </summary>
public interface ISelectedPipelines : IReadOnlyList<IPipeline>
{
}
