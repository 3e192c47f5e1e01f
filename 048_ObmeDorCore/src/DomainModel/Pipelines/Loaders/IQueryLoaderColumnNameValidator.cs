/*
 * Checks a non-null list of query loader column names; the method returns no result.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IQueryLoaderColumnNameValidator
    {
        public void Validate([NotNull] IReadOnlyList<string> columnNames);
    }
}
