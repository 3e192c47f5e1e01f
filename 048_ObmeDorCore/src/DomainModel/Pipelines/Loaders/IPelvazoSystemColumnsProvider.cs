/*
 * Declares a provider that returns a non-null sequence of system columns for a given loader.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{    public interface IPelvazoSystemColumnsProvider
    {
        [NotNull]
        IEnumerable<IColumn> GetColumns(ILoader loader);
    }
}
