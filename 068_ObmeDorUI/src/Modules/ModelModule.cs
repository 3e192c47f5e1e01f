/*
 * Container module for working with a model. It exposes the data of the resolved ModelResource as
 * IModelState. It registers shared single instances of the model proxy, a warehouse command
 * executor, the process operation, and a cached check for whether data sources are offline.
 */
using System.Reactive.Subjects;
using Pelvazo.DependencyInjection;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.UI.Resources;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.DataSources;

namespace ObmeDor.UI.Modules
{
    public class ModelModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // No lifetime is set, so Data is read from the container's ModelResource on each
            // resolution instead of being stored.
            builder.Register(c => c.Resolve<ModelResource>().Data)
                .As<IModelState>();

            builder.RegisterType<ModelProxy>()
                .As<IResourceAwareModel>()
                .As<IModel>()
                .As<IReadOnlyModel>()
                .As<IReadOnlyDatabaseOwner>()
                .SingleInstance();

            // One executor, created from the warehouse connection provider, serves both command
            // execution and preview temp-table ids.
            builder.Register(c => c.Resolve<IWarehouseConnectionProvider>().CreateCommandExecutor())
                .As<IWarehouseCommandExecutor>()
                .As<IPreviewTempTableIdProvider>()
                .SingleInstance();

            builder.RegisterType<WarehouseOperationContext>()
                .As<IWarehouseOperationContext>();

            builder.RegisterType<ModelProcessOperation>()
                .As<IModelProcessOperation>()
                .As<IHasProcessTimestamp>()
                .SingleInstance();

            // The plain offline check is wrapped in the caching decorator, so consumers of
            // IShouldConsiderDataSourceOffline get the caching version as one shared instance.
            builder.RegisterDecorated<IShouldConsiderDataSourceOffline>(
                    typeof(ShouldConsiderDataSourceOffline),
                    typeof(CachingShouldConsiderDataSourceOffline))
                .As<IShouldConsiderDataSourceOffline>()
                .SingleInstance();

        }
    }
}
