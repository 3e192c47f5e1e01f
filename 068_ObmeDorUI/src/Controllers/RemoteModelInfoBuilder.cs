/*
 * Builds a RemoteModelInfo snapshot of a model resource for remote callers. The snapshot holds the
 * model's id, name, solution metadata and folder path, the last processed time of its published
 * counterpart, the package ids of the enabled data sources among its descendant resources, and one
 * task record per supplied process task. Each task record names its process configuration by
 * looking it up in the model's own configurations, and turns failure reasons into
 * invariant-culture messages with their categories. The class is registered as a single instance,
 * so its injected services are shared by every call.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Helper;
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IRemoteModelInfoBuilder) })]
    public class RemoteModelInfoBuilder : IRemoteModelInfoBuilder
    {
        private readonly Processing.IFindPublishedModelResource _publishedModelResourceFinder;
        private readonly GarmeFen.Core.BackgroundTasks.ITaskFailureReasonBuilder _failureReasonBuilder;
        private readonly GarmeFen.Core.Resources.IInsecureResourceService _insecureResourceService;
        private readonly Core.DataSources.IIsLicensedForDataSource _licensedForDataSource;

        public RemoteModelInfoBuilder(Processing.IFindPublishedModelResource publishedModelResourceFinder,
            GarmeFen.Core.BackgroundTasks.ITaskFailureReasonBuilder failureReasonBuilder,
            GarmeFen.Core.Resources.IInsecureResourceService insecureResourceService,
            Core.DataSources.IIsLicensedForDataSource licensedForDataSource)
        {
            _publishedModelResourceFinder = publishedModelResourceFinder;
            _failureReasonBuilder = failureReasonBuilder;
            _insecureResourceService = insecureResourceService;
            _licensedForDataSource = licensedForDataSource;
        }

        public RemoteModelInfo CreateRemoteModelInfo(Resources.ModelResource modelResource, IEnumerable<Processing.ModelProcessTask> tasks)
        {
            var modelResourceProperties = modelResource.Properties.ExtendedProperties.OfTypeOrDefault<Resources.ModelResourceProperties>();

            var publishedModelResource = _publishedModelResourceFinder.GetPublishedModelResource(modelResource);

            // The ?. operator makes the last processed time null whenever OrNull yields null for
            // the published resource. Both lists are materialized here, so the returned info does
            // not depend on the lazy queries.
            return new RemoteModelInfo(
                modelResource.Id,
                modelResource.Name.Value,
                modelResourceProperties.SolutionMetadata.OrNull(),
                publishedModelResource.OrNull()?.LastProcessed,
                GetEnabledDataSourcePackageNames(modelResource).ToList(),
                tasks.Select(task => CreateProcessManagementTaskInfo(task, modelResource)).ToList(),
                modelResource.FolderPath);
        }

        // Searches only resources of the data source type below the model, then keeps the package
        // ids of those that count as enabled. The result is lazy and is enumerated only by the
        // caller's ToList.
        private IEnumerable<string> GetEnabledDataSourcePackageNames(Resources.ModelResource modelResource)
        {
            return _insecureResourceService
                .SearchDescendantResourceProperties(modelResource.Id,
                    new GarmeFen.Core.Persistence.SearchFilters.CachedResourceTypeFilter<Resources.DataSourceResource>())
                .Select(properties => properties.ExtendedProperties.OfTypeOrDefault<Resources.DataSourceResourceProperties>())
                .Where(IsEnabledDataSource)
                .Select(dataSourceResourceProperties => dataSourceResourceProperties.PackageId);
        }

        private bool IsEnabledDataSource(Resources.DataSourceResourceProperties properties)
        {
            // A data source's enablement depends on two inputs: whether its package id is
            // licensed, and the user's own disabled flag. DataSourceEnabled.IsEnabled decides how
            // the two combine.
            return DataSource.DataSourceEnabled.IsEnabled(_licensedForDataSource.IsLicensed(new Core.Source.DataSourcePackageId(properties.PackageId)), properties.UserDisabled);
        }

        private RemoteModelTaskInfo CreateProcessManagementTaskInfo(Processing.ModelProcessTask task, Resources.ModelResource modelResource)
        {
            // Materialized once so that each failure is built a single time, even though the list
            // is enumerated twice below. This also keeps the messages and categories in the same
            // order, so entry i of each list describes the same failure.
            var failureReasons = task.FailureReasons
                .Select(failure => _failureReasonBuilder.Build(failure))
                .ToList();

            // SingleOrDefault gives a null configuration name when no configuration has the task's
            // id, and it throws if more than one configuration does.
            return new RemoteModelTaskInfo(
                task.Id,
                task.StartTime,
                task.EndTime,
                task.Status,
                task.Trigger,
                task.ProcessConfigurationId,
                modelResource.Data
                    .ProcessConfigurations
                    .SingleOrDefault(configuration => configuration.Id == task.ProcessConfigurationId)?
                    .Name,
                failureReasons.Select(reason => reason.GetMessage(GarmeFen.Core.Cultures.CultureSet.Invariant)).ToList(),
                failureReasons.Select(reason => reason.Category).ToList());
        }
    }
}
