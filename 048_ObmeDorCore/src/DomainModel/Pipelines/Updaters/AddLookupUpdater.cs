/*
 * Adds one or more lookup columns to a pipeline step and carries the change through the rest of
 * the pipeline. `Update` first renames clashing display names, then writes the settings into the
 * step's state and reads back the hydrated settings to compute analytics for each new column. It
 * then cascades the new output column IDs to later steps. Finally it adds the cube relationships
 * inherited from the lookups, unless an equivalent one already exists or it points back at this
 * pipeline.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class AddLookupUpdater : IAddLookupUpdater
    {
        private readonly ILookupRelationshipInheritor relationshipInheritor;

        private readonly IPipelineRelationshipMutator relationshipMutator;

        private readonly IRelationshipNameGenerator relationshipNameGenerator;

        private readonly ICubeRelationshipHydrater cubeRelationshipHydrater;

        private readonly IPipelineReferenceFactory pipelineReferenceFactory;

        private readonly IAddColumnStepCascader addColumnStepCascader;

        private readonly IUniqueNameGenerator uniqueNameGenerator;

        private readonly ILookupSettingsAnalyticsProvider lookupSettingsAnalyticsProvider;

        public AddLookupUpdater(ILookupRelationshipInheritor relationshipInheritor, IPipelineRelationshipMutator relationshipMutator, IRelationshipNameGenerator relationshipNameGenerator, ICubeRelationshipHydrater cubeRelationshipHydrater, IPipelineReferenceFactory pipelineReferenceFactory, IAddColumnStepCascader addColumnStepCascader, IUniqueNameGenerator uniqueNameGenerator, ILookupSettingsAnalyticsProvider lookupSettingsAnalyticsProvider)
        {
            this.relationshipInheritor = relationshipInheritor;
            this.relationshipMutator = relationshipMutator;
            this.relationshipNameGenerator = relationshipNameGenerator;
            this.cubeRelationshipHydrater = cubeRelationshipHydrater;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.addColumnStepCascader = addColumnStepCascader;
            this.uniqueNameGenerator = uniqueNameGenerator;
            this.lookupSettingsAnalyticsProvider = lookupSettingsAnalyticsProvider;
        }

        /// <summary>
        /// Wraps the single setting in a one-element array so both entry points share `Update`.
        /// </summary>
        public void AddLookup(IPipeline pipeline, Guid stepId, ILookupSettings lookupSettings)
        {
            Update(pipeline, stepId, new[] { lookupSettings });
        }

        /// <summary>
        /// Materialises the sequence once, because `Update` walks the settings several times and a
        /// lazy source would be re-run on each pass.
        /// </summary>
        public void AddLookups(IPipeline pipeline, Guid stepId, IEnumerable<ILookupSettings> lookupSettings)
        {
            Update(pipeline, stepId, lookupSettings.ToArray());
        }

        /// <summary>
        /// The order matters: names are made unique before the settings are stored, so the stored
        /// settings carry the final names. Analytics and relationship inheritance then use the
        /// hydrated settings.
        /// </summary>
        private void Update(IPipeline pipeline, Guid stepId, IReadOnlyList<ILookupSettings> lookupSettings)
        {
            var step = pipeline[stepId];
            // `First` throws if the pipeline state has no step with this ID.
            var stepState = pipeline.State.Steps.First(s => s.Id == stepId);

            MakeColumnNamesUnique(step, lookupSettings);

            var hydratedLookups = AddLookups(pipeline, step, stepState, lookupSettings);

            addColumnStepCascader.CascadeAddColumnsAfterStep(lookupSettings.Select(s => s.OutputColumnId).ToArray(), step, pipeline);

            // Drops inherited relationships that match one already in the pipeline state, and
            // those whose primary key side refers to this pipeline.
            var newRelationships = relationshipInheritor.InheritRelationships(pipeline, hydratedLookups).Where(n => !ExistsInPipeline(pipeline, n)).Where(r => !IsSelfRelationship(pipeline, r)).ToArray();
            newRelationships.ForEach(AddNewRelationship);

            // Hydrates each relationship and gives the hydrated copy a name generated against the
            // default-culture names of all current relationships.
            void AddNewRelationship(ICubeRelationshipState relationship)
            {
                var newRelationship = cubeRelationshipHydrater.Hydrate(relationship, pipelineReferenceFactory);
                newRelationship.Name = relationshipNameGenerator.GenerateRelationshipName(newRelationship, pipeline.AllRelationships.Select(r => r.Name.DefaultCultureValue));
                relationshipMutator.AddCubeRelationship(pipeline, relationship);
            }
        }

        /// <summary>
        /// Stores each raw setting in the step state, then fetches the hydrated column settings
        /// from the step by output column ID. The returned array is in input order.
        /// </summary>
        private IEnumerable<IHydratedLookupSettings> AddLookups(IPipeline pipeline, IStep step, IStepState stepState, IReadOnlyList<ILookupSettings> settingsState)
        {
            var lookupTransformSettings = stepState.LookupTransformSettings;
            settingsState.ForEach(state => lookupTransformSettings.AddSettings(state));

            var hydratedTransformSettings = step.LookupTransformSettings;
            var settings = settingsState.Select(s => hydratedTransformSettings.GetColumnSettings(s.OutputColumnId)).ToArray();

            var preLookupSchema = step.GetPreLookupSchema();

            settings.ForEach(s =>
            {
                // Each column's analytics are computed against the whole batch and the schema
                // before any lookup runs. The result replaces any analytics already stored under
                // that output column ID.
                var analytics = lookupSettingsAnalyticsProvider.GetColumnAnalyticsForLookup(s, settings, preLookupSchema);
                pipeline.Analytics[s.OutputColumnId] = analytics;
                // When the switch is on and the pipeline analytics enable both measure group and
                // dimension, the new column's attribute display type is forced to Drillthrough.
                if (ModellerCoreSwitch.DetailAttributeDisplayType.Enabled)
                {
                    var measureAnalytics = pipeline.Analytics;
                    if (measureAnalytics != null && measureAnalytics.MeasureGroupEnabled && measureAnalytics.DimensionEnabled)
                    {
                        pipeline.Analytics[s.OutputColumnId].AttributeAnalytics.AttributeDisplayType = AttributeDisplayType.Drillthrough;
                    }
                }
            });

            return settings;
        }

        /// <summary>
        /// A relationship with no primary key reference gives `Equals(null)`, which is false, so it
        /// is not treated as a self relationship.
        /// </summary>
        private static bool IsSelfRelationship(IPipeline pipeline, ICubeRelationshipState cubeRelationship)
        {
            return pipeline.Id.Equals(cubeRelationship.PrimaryKeyReferenceState?.Id);
        }

        /// <summary>
        /// Builds one case-insensitive set from both the database and display names of the step's
        /// current columns.
        /// </summary>
        private void MakeColumnNamesUnique(IStep step, IEnumerable<ILookupSettings> lookupSettings)
        {
            var stepSchema = step.GetSchema();
            var displayColumnNames = stepSchema.Columns.Select(c => c.Name.Display.Value);
            var dbColumnNames = stepSchema.Columns.Select(c => c.Name.Database.Value);
            var names = dbColumnNames.Concat(displayColumnNames).ToHashSet(StringComparer.OrdinalIgnoreCase);

            lookupSettings.ForEach(s =>
            {
                // The name is checked against existing columns and against names already given to
                // earlier settings in this batch. So two lookups called "Region" and "region"
                // cannot end up with the same name.
                var uniqueName = uniqueNameGenerator.MakeUniqueWithSpaces(s.Name.Display, names);
                if (s.Name.Display != uniqueName)
                {
                    // The name is replaced through a clone, and only when it actually changed.
                    s.Name = s.Name.CloneAndSet(new DisplayName(uniqueName));
                }
                names.Add(uniqueName);
            });
        }

        /// <summary>
        /// Compares with `CubeRelationshipHelpers.AreEquivalent` rather than by reference.
        /// </summary>
        private static bool ExistsInPipeline(IPipeline pipeline, ICubeRelationshipState relationship)
        {
            return pipeline.State.CubeRelationshipsState.CubeRelationshipStates.Any(r => CubeRelationshipHelpers.AreEquivalent(r, relationship));
        }
    }
}
