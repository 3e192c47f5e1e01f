/*
 * Collects history-table info for every published model resource. GetAllHistoryTables walks the
 * models and appends each model's tables. For each model, a child scope of the global container
 * registers the model, its organization source and ModelModule, and resolves a warehouse command
 * executor. A repository built on that executor lists the table ids. If one model fails, the
 * failure is logged and that model contributes no tables, so the other models still appear.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.DataLimits;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Backup;

[SingleInstance(As = [typeof(IHistoryTableInfoProvider)])]
public class HistoryTableInfoProvider(IAllPublishedModelResourceProvider allPublishedModelResourceProvider,
    IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory,
    IResourceOrganizationResolver resourceOrganizationResolver,
    IContainer globalContainer,
    ILogger logger) : IHistoryTableInfoProvider
{
    public IReadOnlyList<HistoryTableInfo> GetAllHistoryTables(CancellationToken cancellationToken)
    {
        var models = allPublishedModelResourceProvider.Get();
        var historyTables = new List<HistoryTableInfo>();

        foreach (var model in models)
        {
            var modelHistoryTables = GetHistoryTablesForModelSafe(model, cancellationToken);
            historyTables.AddRange(modelHistoryTables);
        }

        return historyTables;
    }

    private IEnumerable<HistoryTableInfo> GetHistoryTablesForModelSafe(PublishedModelResource model, CancellationToken cancellationToken)
    {
        try
        {
            return GetHistoryTablesForModel(model, cancellationToken);
        }
        catch (Exception ex) when (ex is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
        {
            logger.Warning(ex, "Cannot retrieve history tables for model {ModelName}", model.Parent.Name);
            return [];
        }
    }

    private IEnumerable<HistoryTableInfo> GetHistoryTablesForModel(PublishedModelResource model, CancellationToken cancellationToken)
    {
        using var warehouse = globalContainer.BeginScope<IWarehouseCommandExecutor>(builder => Registrations(builder, (ModelResource)model.Parent));
        var historyTableIdRepo = publishedHistoryTablesRepositoryFactory.Create(warehouse.Value);

        var tableIds = historyTableIdRepo.RetrieveAllTableIds(cancellationToken);
        // The database name is read before the using scope disposes the executor. The deferred
        // Select below only uses values captured here.
        var databaseName = warehouse.Value.WarehouseIdentifier.Database.ToString();

        return tableIds.Select(kvp => new HistoryTableInfo(model.ParentId, kvp.Key.Value, databaseName, kvp.Value.Table));
    }

    private void Registrations(ContainerBuilder builder, ModelResource model)
    {
        builder.RegisterInstance(model).As<Resource>().As<ModelResource>();
        // The organization is resolved from the model's properties, so services in this scope
        // receive it as their IOrganizationSource.
        builder.RegisterInstance(new SpecifiedOrganizationSource(resourceOrganizationResolver.Organization(model.Properties))).As<IOrganizationSource>();
        builder.RegisterModule<ModelModule>();
    }
}
