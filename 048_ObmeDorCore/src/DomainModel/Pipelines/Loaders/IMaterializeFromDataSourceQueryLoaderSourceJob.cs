/*
 * Extends the data-source materialize job contract with the pipeline it runs over, whose loader is
 * a query loader.
 */
using JetBrains.Annotations;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IMaterializeFromDataSourceQueryLoaderSourceJob :
    IMaterializeFromDataSourceLoaderSourceJob
{
    IPipeline<IFromDataSourceQueryLoader> Pipeline { get; }   
}
