/*
 * Declares column and lookup queries against a pipeline, each keyed by a column name.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.ModelUpdating
{
    public interface IPipelineColumnSearch
    {
        IColumn GetColumn(IPipeline pipeline, string columnName);
        /// <summary>
        /// Has the same signature as GetColumn, so callers choose between the pipeline's own column
        /// and its source column by which method they call.
        /// </summary>
        IColumn GetSourceColumn(IPipeline pipeline, string columnName);
        IHydratedLookupSettings GetLookup(IPipeline pipeline, IPipeline targetLookupPipeline, string lookupColumnName);
        /// <summary>
        /// Takes the same arguments as GetLookup but returns a sequence of lookup settings rather
        /// than a single one.
        /// </summary>
        IEnumerable<IHydratedLookupSettings> GetLookups(IPipeline pipeline, IPipeline targetLookupPipeline, string lookupColumnName);
    }
}
