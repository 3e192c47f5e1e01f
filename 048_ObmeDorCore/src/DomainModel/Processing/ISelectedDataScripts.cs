using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing;

/// <summary>
/// The data scripts a process run was asked to run.
/// </summary>
public interface ISelectedDataScripts : IReadOnlyList<IDataScript>
{
}
