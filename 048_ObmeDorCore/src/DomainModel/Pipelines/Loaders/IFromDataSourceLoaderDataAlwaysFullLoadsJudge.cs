/*
 * Answers TableLoaderAlwaysFullLoads and QueryLoaderAlwaysFullLoads as nullable booleans, for
 * table and query loaders respectively.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceLoaderDataAlwaysFullLoadsJudge
{
    bool? TableLoaderAlwaysFullLoads(IFromDataSourceTableLoader loader);
    bool? QueryLoaderAlwaysFullLoads(IFromDataSourceQueryLoader loader);
}
