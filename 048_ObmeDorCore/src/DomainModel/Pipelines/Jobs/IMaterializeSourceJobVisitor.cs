/*
 * Visitor with one Visit overload for each of four source job kinds, for table, query, date
 * settings and data entry loaders. T is covariant, so a visitor that returns a derived type can be
 * used where a base type is expected.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Loaders;

    public interface IMaterializeSourceJobVisitor<out T>
    {
        T Visit(IMaterializeFromDataSourceTableLoaderSourceJob materializeTableLoaderSourceJob);
        T Visit(IMaterializeFromDataSourceQueryLoaderSourceJob materializeQueryLoaderSourceJob);
        T Visit(IMaterializeFromDateSettingsLoaderSourceJob materializeDateSettingsLoaderSourceJob);
        T Visit(IMaterializeFromDataEntryLoaderSourceJob materializeDataEntryLoaderSourceJob);
    }
}
