/*
 * Merges a list of source schemas into one schema, with one further schema passed in as the
 * primary.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface ISourceSchemaMerger
    {
        ISourceSchema MergeSchema(IReadOnlyList<ISourceSchema> schemas, ISourceSchema primarySourceSchema);
    }
}
