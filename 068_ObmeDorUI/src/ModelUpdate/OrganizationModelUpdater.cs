/*
 * Finds an organization's models whose solution is read-only and asks the model updater for a
 * newer content version of each. Depending on the read-only solution settings, it then either
 * installs that version automatically or emails the owners once per version. The resolver filters
 * models and pairs each one's properties with its solution metadata, and the updater walks those
 * pairs one model at a time. The last notified version is stored on the model, so later runs do
 * not resend the same notice.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core.OnlineContent;
using static System.String;
using System.Runtime.CompilerServices;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;

namespace ObmeDor.UI.ModelUpdate
{
    /// <summary>
    /// Pairs a model's properties with the solution metadata taken from its model extended
    /// properties.
    /// </summary>
    public record ReadOnlySolutionModelProperties(ResourceProperties ModelProperties, SolutionMetadata SolutionMetadata);
    
    public class ReadOnlySolutionModelPropertiesResolver : IReadOnlySolutionModelPropertiesResolver
    {
        readonly IReadOnlySolutionAccess solutionAccess;

        public ReadOnlySolutionModelPropertiesResolver(IReadOnlySolutionAccess solutionAccess)
        {
            this.solutionAccess = solutionAccess;
        }
        
        /// <summary>
        /// Yields a value only when the properties are non-null, solution editing is disabled for
        /// them, and their model extended properties carry solution metadata; any other case gives
        /// None.
        /// </summary>
        public Maybe<ReadOnlySolutionModelProperties> Resolve(ResourceProperties modelProperties)
        {
            if (modelProperties is not null && solutionAccess.SolutionEditingIsDisabled(modelProperties))
            {
                return modelProperties
                    .ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>()
                    .SolutionMetadata
                    .Select(metadata => new ReadOnlySolutionModelProperties(modelProperties, metadata));
            }

            return Maybe.None<ReadOnlySolutionModelProperties>();
        }
    }
    
    public class OrganizationModelUpdater : IOrganizationModelUpdater
    {
        public OrganizationModelUpdater(IInsecureResourceService insecureResourceService, 
            IModelUpdateNotifier modelUpdateNotifier, ISystemResourceRepository resourceRepository, 
            IModelUpdater modelUpdater, UpdateReadOnlySolutions updateReadOnlySolutions,
            IReadOnlySolutionModelPropertiesResolver readOnlySolutionModelPropertiesResolver,
            ILogger logger)
        {
            this.insecureResourceService = insecureResourceService;
            this.modelUpdateNotifier = modelUpdateNotifier;
            this.resourceRepository = resourceRepository;
            this.modelUpdater = modelUpdater;
            this.updateReadOnlySolutions = updateReadOnlySolutions;
            this.readOnlySolutionModelPropertiesResolver = readOnlySolutionModelPropertiesResolver;
            this.logger = logger;
        }

        public async Task UpdateOrganizationModels(Organization organization)
        {
            // Searches every model resource in the organization; SelectMany treats each resolved
            // Maybe as zero or one item, so models without a read-only solution drop out.
            var readOnlyModels = insecureResourceService
                .SearchAllResourceProperties(organization.TypedId,
                    new ResourceTypeFilter(new [] {typeof(ModelResource)}))
                .SelectMany(ResolveReadOnlySolutionModelProperties);

            // Models are checked and updated one after another, not concurrently.
            foreach (var modelWithMetadata in readOnlyModels)
            {
                var contentVersionId = await modelUpdater.CheckForUpdates(modelWithMetadata, logger);
                
                // A null content version id means no newer version was found for this model, so
                // nothing happens for it.
                if (contentVersionId is null)
                {
                    continue;
                }
                await UpdateOrNotify(contentVersionId, modelWithMetadata.ModelProperties)
                    .ConfigureAwait(false);
            }
        }

        async Task UpdateOrNotify(ContentVersionId contentVersionId, ResourceProperties properties)
        {
            logger.Information("Found newer solution version: {NewVersion}", contentVersionId.Version);
            // With auto-update on, the new version is installed with the ProcessOnPublishedModel
            // post-upgrade procedure and no email is sent; otherwise owners are emailed unless
            // this version was already announced.
            if (updateReadOnlySolutions.Value.AutoUpdate)
            {
                await modelUpdater.UpdateModel(properties, contentVersionId,
                    PostUpgradeProcedure.ProcessOnPublishedModel, logger)
                    .ConfigureAwait(false);
            }
            else if (!AlreadyNotified(contentVersionId, properties))
            {
                Notify(contentVersionId, properties);
            }
        }
        
        void Notify(ContentVersionId contentVersionId, ResourceProperties properties)
        {
            logger.Information("Notifying owners of model that an update {NewVersion} is available.", contentVersionId.Version);
            // The model is loaded for write because the notified version is recorded on it and
            // saved; the version is written only after the notice has been handed off, so the next
            // run treats it as already notified.
            var model = (ModelResource)insecureResourceService.GetResourceForWrite(properties.Id);
            
            var modelProperties = model.Properties.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>();
            modelUpdateNotifier.NotifyOwners(model);
            
            modelProperties.LastNotifiedUpdateVersion = contentVersionId.Version;
            resourceRepository.SystemSave(model);
        }

        /// <summary>
        /// True when the latest version is at or below the last notified one; a model with no
        /// recorded version gives false. Example: last notified 3 and latest 3 gives true and no
        /// email; latest 4 gives false, and Notify then records 4.
        /// </summary>
        static bool AlreadyNotified(ContentVersionId latestContent, ResourceProperties properties)
        {
            return properties.ExtendedProperties
                .OfTypeOrDefault<ModelResourceProperties>()
                .LastNotifiedUpdateVersion
                .Select(lastNotifiedUpdateVersion => latestContent.Version <= lastNotifiedUpdateVersion)
                .Or(false);
        }
        IEnumerable<ReadOnlySolutionModelProperties> ResolveReadOnlySolutionModelProperties(ResourceProperties p)
        {
            return readOnlySolutionModelPropertiesResolver.Resolve(p);
        }

        readonly UpdateReadOnlySolutions updateReadOnlySolutions;
        readonly IModelUpdateNotifier modelUpdateNotifier;
        readonly ISystemResourceRepository resourceRepository;
        readonly IModelUpdater modelUpdater;
        readonly IReadOnlySolutionModelPropertiesResolver readOnlySolutionModelPropertiesResolver;
        readonly ILogger logger;
        readonly IInsecureResourceService insecureResourceService;
    }
}
