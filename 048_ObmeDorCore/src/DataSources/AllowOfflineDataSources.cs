/*
 * Reports whether offline data sources may be skipped during processing, by reading that flag from
 * the model's process options.
 */
using ObmeDor.Core.DomainModel;
namespace ObmeDor.Core.DataSources;

public class AllowOfflineDataSources : IAllowOfflineDataSources
{
    private readonly IReadOnlyModel model;

    public AllowOfflineDataSources(IReadOnlyModel model)
    {
        this.model = model;
    }

    /// <summary>
    /// The flag is read on every call, so later changes to the model are picked up.
    /// </summary>
    public bool Allow() => model.ModelProcessOptions.SkipOfflineDataSourcesWhenProcessing;
}
