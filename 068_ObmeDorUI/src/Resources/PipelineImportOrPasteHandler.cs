/*
 * Adjusts a pipeline resource around import or paste into a model. Before the import, it gives the
 * incoming pipeline a new domain Id when another pipeline in the target model already uses that
 * Id. Afterwards it can merge conflicting edits by building a patch from stored history versions
 * and applying it. It also resets the count measure name when another pipeline in the model
 * already uses it. The post step reports true when either change was made.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.History;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using Pelvazo.DependencyInjection;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources.Serialization.Upgraders.Patching;
using Pelvazo.Primitives;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources
{
    [InstancePerDependency(As = new[] { typeof(IResourceImportOrPasteHandler<PipelineResource>) })]
    public class PipelineImportOrPasteHandler : IResourceImportOrPasteHandler<PipelineResource>
    {
        private readonly IInsecureResourceService insecureResourceService;
        private readonly ResourceHistoryRepository resourceHistoryRepository;
        private readonly IUserProvider user;
        private readonly ILifetimeScope scope;
        private readonly ILogger logger;

        public PipelineImportOrPasteHandler(IInsecureResourceService insecureResourceService,
            ResourceHistoryRepository resourceHistoryRepository, IUserProvider user, ILifetimeScope scope, ILogger logger)
        {
            this.insecureResourceService = insecureResourceService;
            this.resourceHistoryRepository = resourceHistoryRepository;
            this.user = user;
            this.scope = scope;
            this.logger = logger;
        }

        public void OnPreImportOrPaste(PipelineResource resource, PasteSource source, Resource destinationRoot)
        {
            // The model is first looked for among the destination's ancestors. Only when none is
            // found does it fall back to the pipeline's own ancestors, which throws
            // ModelResourceNotFoundException if that also fails.
            var modelResource = destinationRoot.FindResourceInAncestors<ModelResource>(insecureResourceService)
                .Or(() => GetModelResource(resource));
            var modelResourceModelResourceProvider = new ModelResourceModelResourceProvider(modelResource);
            var modelSubResourcePropertiesProvider = new ModelSubResourcePropertiesProvider(modelResourceModelResourceProvider, insecureResourceService);
            // Pipelines are compared by the DomainId in their PipelineResourceProperties, skipping
            // the entry with this resource's Id; the Cast throws if any pipeline's extended
            // properties are another type. Example: pasting a copy of pipeline P into the model
            // that holds P finds P's DomainId and triggers a new Id.
            if (modelSubResourcePropertiesProvider.Pipelines.Where(r => r.Id != resource.Id).Select(p => p.ExtendedProperties.Value).Cast<PipelineResourceProperties>().ToArray().Any(p => p.DomainId == resource.Data.Id.Value))
            {
                // The regenerated data Id is copied into the PipelineId of the extended properties
                // so that both carry the same value.
                resource.Data.RegenerateId();
                resource.Properties.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().PipelineId =
                    resource.Data.Id.Value;
            }
        }

        public bool OnPostImportOrPaste(PipelineResource resource, PasteSource source,
            ConflictResolution conflictResolution)
        {
            // Merging is tried only when the user chose to merge with conflicts (the existing resource is kept).
            var conflictsResolved = conflictResolution == ConflictResolution.MergeWithConflicts
                                    && ResolveConflicts(resource);
            // This runs whatever the merge returned, so the count measure check happens on every
            // import or paste.
            var resetCountMeasureNameIfRequired = ResetCountMeasureNameIfRequired(resource);

            return conflictsResolved || resetCountMeasureNameIfRequired;
        }

        private bool ResetCountMeasureNameIfRequired(PipelineResource resource)
        {
            var modelResource = GetModelResource(resource);
            var modelResourceModelResourceProvider = new ModelResourceModelResourceProvider(modelResource);
            var modelSubResourcePropertiesProvider = new ModelSubResourcePropertiesProvider(modelResourceModelResourceProvider, insecureResourceService);
            // Every other pipeline in the model is loaded for read and cast to PipelineResource,
            // and ToList loads them all before Any compares the names.
            if (modelSubResourcePropertiesProvider.Pipelines.Where(r => r.Id != resource.Id)
                .Select(r => (PipelineResource)insecureResourceService.GetResourceForRead(r.Id))
                .ToList()
                .Any(pipeline => PipelineHasSameCountMeasureName(resource, pipeline)))
            {
                // The name is reset from this pipeline's own Name, and true reports that the
                // resource changed.
                resource.Data.Analytics.MeasureGroupAnalytics.ResetToDefaultCountMeasureName(resource.Data.Name);
                return true;
            }

            return false;
        }

        private bool ResolveConflicts(PipelineResource resource)
        {
            // With the feature switch off, no merge is attempted and the call reports no change.
            if (!ModellerSwitch.SolutionImportConflictResolution.Enabled)
            {
                return false;
            }

            var modelResource = GetModelResource(resource);

            // The child scope registers this model, its organization and ModelModule, so the patch
            // generator and applier resolve against this specific model. Disposing the scope
            // releases whatever it created.
            using (var containerScope = scope.BeginLifetimeScope(builder =>
            {
                ConflictResolutionRegistrations(builder, modelResource);
            }))
            {
                var patchGenerator = containerScope.Resolve<PipelineUpgradePatchGenerator>();
                var patchApplier = containerScope.Resolve<PipelineUpgradePatchApplier>();

                var mergeConflictsHandler = new PipelineImportOrPasteHandler.PipelineMergeConflictsHandler(patchGenerator, patchApplier, resourceHistoryRepository, user, logger);
                return mergeConflictsHandler.ResolveConflicts(resource);
            }
        }

        private static void ConflictResolutionRegistrations(ContainerBuilder builder, ModelResource modelResource)
        {
            builder.RegisterInstance(modelResource.Organization)
                .As<Organization>();

            builder.RegisterInstance(modelResource)
                .As<Resource>()
                .As<ModelResource>();

            builder.RegisterModule<ModelModule>();
        }

        private ModelResource GetModelResource(PipelineResource resource)
        {
            return resource.FindResourceInAncestors<ModelResource>(insecureResourceService)
                .Or(() => throw new ModelResourceNotFoundException());
        }

        // Only the default-culture values are compared, so differing translations in other
        // cultures do not count as a clash.
        private static bool PipelineHasSameCountMeasureName(PipelineResource pipeline1, PipelineResource pipeline2)
        {
            return pipeline1.Data.Analytics.CountMeasureName.DefaultCultureValue ==
                   pipeline2.Data.Analytics.CountMeasureName.DefaultCultureValue;
        }
        
        // Runs the merge for one pipeline with services resolved from the model-specific scope; it
        // is built per call and keeps no state between calls.
        private class PipelineMergeConflictsHandler
        {
            private readonly PipelineUpgradePatchGenerator patchGenerator;
            private readonly PipelineUpgradePatchApplier patchApplier;
            private readonly ResourceHistoryRepository resourceHistoryRepository;
            private readonly IUserProvider user;
            private readonly ILogger logger;

            public PipelineMergeConflictsHandler(PipelineUpgradePatchGenerator patchGenerator,
                PipelineUpgradePatchApplier patchApplier, ResourceHistoryRepository resourceHistoryRepository, IUserProvider user, ILogger logger)
            {
                this.patchGenerator = patchGenerator;
                this.patchApplier = patchApplier;
                this.resourceHistoryRepository = resourceHistoryRepository;
                this.user = user;
                this.logger = logger;
            }

            public bool ResolveConflicts(PipelineResource pipelineResource)
            {
                // A resource that is not conflicted is left alone and reports no change, without
                // reading history.
                if (!pipelineResource.Properties.IsConflicted)
                {
                    return false;
                }

                var context = logger.ForContext("PipelineId", pipelineResource.Id)
                    .ForContext("PipelineName", pipelineResource.Name);

                try
                {
                    // Only the base and previous versions are taken; the third input to the patch
                    // is the incoming resource's own data.
                    var (baseVersion, previousVersion, _, _) =
                        resourceHistoryRepository.GetConflictVersions<PipelineResource>(pipelineResource.Id,
                            DateTimeOffset.Now, user.User);

                    // A missing version leaves the resource untouched and is logged only at debug
                    // level.
                    if (baseVersion == null)
                    {
                        context.Debug($"Unable to resolve conflicts: {{Reason}}", "base version not found");
                        return false;
                    }

                    if (previousVersion == null)
                    {
                        context.Debug($"Unable to resolve conflicts: {{Reason}}", "previous version not found");
                        return false;
                    }

                    context.Debug($"Resolving conflicts");

                    var patch = patchGenerator.GeneratePatch(baseVersion.Data, previousVersion.Data, pipelineResource.Data);
                    // The patch is applied in place to the incoming pipeline's data.
                    patchApplier.ApplyChanges(patch, pipelineResource.Data);

                    context.ForContext("AddedHierarchies", patch.Hierarchies.Count)
                        .ForContext("AddedRelationships", patch.Relationships.Count)
                        .ForContext("AddedLookups", patch.Steps.Sum(s => s.Lookups.Count))
                        .ForContext("AddedCalculations", patch.Steps.Sum(s => s.Calculations.Count))
                        .Debug($"Resolved conflicts");

                    // Returns patch.HasChanges rather than true, so a merge that yields an empty
                    // patch still reports no change.
                    return patch.HasChanges;
                }
                catch (Exception exception) when (!exception.AlwaysThrow())
                {
                    context.Warning(exception, $"Unable to resolve conflicts: {{Reason}}", exception.Message);
                    return false;
                }
            }
        }
    }
}
