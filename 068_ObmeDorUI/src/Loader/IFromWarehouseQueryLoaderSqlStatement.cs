/*
 * Holds a loader's SQL statement text with its pipeline reference tokens; Update replaces both
 * together.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Loader
{
    public interface IFromWarehouseQueryLoaderSqlStatement
    {
        string Statement { get; }

        IEnumerable<IPipelineReferenceState> Tokens { get; }

        void Update( string statement, IEnumerable<IPipelineReferenceState> tokens );
    }
}
