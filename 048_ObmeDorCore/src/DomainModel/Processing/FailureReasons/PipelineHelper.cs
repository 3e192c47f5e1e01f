/*
 * Extension methods that read gateway and data source details from a pipeline. Every accessor
 * calls ResolveDataSource again, so each one returns null when the loader has no data source or
 * the reference is invalid.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public static class PipelineHelper
{

    public static string? DataGatewayName(this IPipeline pipeline)
    {
        var res = pipeline.ResolveDataSource();
        return res?.DataGatewayName;
    }

    public static DataGatewayId? DataGatewayId(this IPipeline pipeline)
    {
        var res = pipeline.ResolveDataSource();
        return res?.DataGatewayId.OrNull();
    }

    public static string? DataSourceName(this IPipeline pipeline)
    {
        var res = pipeline.ResolveDataSource();
        return res?.Name;
    }

    public static IDataSourceSettingCollection? DataSourceSettings(this IPipeline pipeline)
    {
        var res = pipeline.ResolveDataSource();
        return res?.Settings;
    }


    public static IConfiguredDataSource? ResolveDataSource(this IPipeline pipeline)
    {
        // Match takes six handlers. Only the first two, for the table and query loaders, carry a
        // data source reference, and the other four yield null.
        var res = pipeline.Loader.Match<IConfiguredDataSource?>(dataSourceTableLoader => ResolveValid(dataSourceTableLoader.DataSource), dataSourceQueryLoader => ResolveValid(dataSourceQueryLoader.DataSource), _ => null, _ => null, _ => null, _ => null);
        return res;
    }

    internal static IConfiguredDataSource? ResolveValid(IDataSourceReference dataSourceRef)
    {
        // An invalid reference is never resolved and gives null instead.
        // DataSourceErrorFailureContext.FromPipeline turns that null into a
        // DataSourceNotFoundException.
        if (!dataSourceRef.IsValid) return null;
        return dataSourceRef.Resolve();
    }
}
