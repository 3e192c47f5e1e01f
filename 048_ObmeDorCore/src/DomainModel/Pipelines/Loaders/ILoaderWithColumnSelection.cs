using System.Collections.Immutable;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// A loader that has column selection that can be performed by a user.
/// </summary>
public interface ILoaderWithColumnSelection : ILoader
{
    /// <summary>
    /// The columns the user selected from the source schema.
    /// </summary>
    ColumnSelection ColumnSelection { get; }
}
