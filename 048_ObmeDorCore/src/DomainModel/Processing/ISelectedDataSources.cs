using System.Collections.Generic;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Processing;

/// <summary>
/// The data sources a process run was asked to load from.
/// </summary>
public interface ISelectedDataSources : IReadOnlyList<IConfiguredDataSource>
{
}
