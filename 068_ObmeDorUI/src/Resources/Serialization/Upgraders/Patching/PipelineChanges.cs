/*
 * Works out what an updated pipeline state adds over a previous one, as an upgrade patch.
 * CalculateChanges first collects dimension hierarchies and relationships whose ids are not in the
 * previous state. Only when both states have the same step ids in the same order, and at least one
 * step, does it pair the steps and record the lookup and calculation columns new to each. A new
 * column is kept only if the schema built from the last updated step has a column with its output
 * id, data type and names. That schema is built with a nested hydrater that resolves template
 * references from their last known template state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.Patching;

[SingleInstance]
public class PipelineChanges
{
    private readonly IStepSchemaBuilder _schemaBuilder;

    public PipelineChanges(IStepSchemaBuilder stepSchemaBuilder)
    {
        _schemaBuilder = stepSchemaBuilder;
    }

    public PipelineUpgradePatch CalculateChanges(IPipelineState previous, IPipelineState updated)
    {
        var patch = new PipelineUpgradePatch();

        patch.Hierarchies.AddRange(AddedHierarchies(previous, updated));
        patch.Relationships.AddRange(AddedRelationships(previous, updated));

        // Steps are paired by id, so any added, removed or reordered step skips all step patches
        // while hierarchy and relationship additions are still returned. For example, previous [A,
        // B] and updated [B, A] give a patch with no steps. Two empty step lists pass
        // SequenceEqual but are stopped by the Any check.
        if (!previous.Steps.Select(s => s.Id).SequenceEqual(updated.Steps.Select(s => s.Id)) || !updated.Steps.Any())
            return patch;

        // One schema, taken from the last step, is used to check the columns of every step.
        var updatedSchema = GetSchema(updated);

        // The id sequences are equal here, so FindStep finds a match for each previous step and
        // First does not throw.
        foreach (var (previousStep, updatedStep) in previous.Steps.Select(s => (s, FindStep(s.Id, updated.Steps))))
        {
            // A step patch is added for every step, even when it has no new lookups or
            // calculations.
            var stepPatch = new StepUpgradePatch(updatedStep.Id);
            stepPatch.Lookups.AddRange(AddedLookups(updatedStep, previousStep, updatedSchema));
            stepPatch.Calculations.AddRange(AddedCalculations(updatedStep, previousStep, updatedSchema));

            patch.Steps.Add(stepPatch);
        }

        return patch;
    }

    private static IEnumerable<IHierarchyAnalytics> AddedHierarchies(IPipelineState previous, IPipelineState updated)
    {
        // A hierarchy counts as existing when its Id is found, so an existing hierarchy with
        // changed contents is not reported.
        return updated.Analytics.DimensionHierarchies.Where(h => !IsExistingHierarchy(previous.Analytics.DimensionHierarchies, h));
    }

    private static IEnumerable<IRelationshipState> AddedRelationships(IPipelineState previous, IPipelineState updated)
    {
        // The previous cube and flexible states are wrapped together so IsExistingRelationship can
        // search both kinds.
        var originalRelationships = new RelationshipStateProvider(previous.CubeRelationshipsState, previous.FlexibleRelationshipsState);

        // An updated relationship counts as existing if its Id matches either kind in the previous
        // state.
        return Enumerable.Empty<IRelationshipState>()
            .Concat(updated.FlexibleRelationshipsState.FlexibleRelationshipStates)
            .Concat(updated.CubeRelationshipsState.CubeRelationshipStates)
            .Where(r => !IsExistingRelationship(originalRelationships, r));
    }

    private static IEnumerable<ILookupSettings> AddedLookups(IStepState updatedStep, IStepState originalStep, IPipelineTableSchema updatedSchema)
    {
        foreach (var newLookup in updatedStep.LookupTransformSettings.ColumnSettings)
        {
            // A lookup whose output column id was already in the original step is not new.
            if (originalStep.LookupTransformSettings.GetColumnSettings(newLookup.OutputColumnId) != null)
                continue;

            var column = updatedSchema[newLookup.OutputColumnId];

            // The lookup is dropped unless the final schema has its column with the same data
            // type, database name, display name and display-for-database flag.
            if (column == null || column.DataType != newLookup.FinalDataType() || column.Name.SerializableDatabaseName != newLookup.Name.SerializableDatabaseName ||
                column.Name.Display != newLookup.Name.Display || column.Name.ShouldUseDisplayForDatabase != newLookup.Name.ShouldUseDisplayForDatabase)
                continue;

            yield return newLookup;
        }
    }

    private static IEnumerable<ICalculationSettings> AddedCalculations(IStepState updatedStep, IStepState originalStep, IPipelineTableSchema updatedSchema)
    {
        foreach (var newCalculation in updatedStep.CalculationTransformSettings.ColumnSettings)
        {
            // Same rules as AddedLookups, applied to calculation columns.
            if (originalStep.CalculationTransformSettings.GetColumnSettings(newCalculation.OutputColumnId) != null)
                continue;

            var column = updatedSchema[newCalculation.OutputColumnId];

            if (column == null || column.DataType != newCalculation.FinalDataType() || column.Name.SerializableDatabaseName != newCalculation.Name.SerializableDatabaseName ||
                column.Name.Display != newCalculation.Name.Display || column.Name.ShouldUseDisplayForDatabase != newCalculation.Name.ShouldUseDisplayForDatabase)
                continue;

            yield return newCalculation;
        }
    }

    private static IStepState FindStep(Guid stepId, IEnumerable<IStepState> updated)
    {
        // First throws InvalidOperationException when no step has the id.
        return updated.First(ss => ss.Id == stepId);
    }

    private IPipelineTableSchema GetSchema(IPipelineState pipelineState)
    {
        // Throws InvalidOperationException on a pipeline with no steps; CalculateChanges only gets
        // here when the step id lists are equal and not empty.
        return GetSchema(pipelineState.Steps.Last());
    }

    private IPipelineTableSchema GetSchema(IStepState stepState)
    {
        // The hydrater is passed so that template references resolve without looking up the
        // referenced pipeline.
        return _schemaBuilder.GetSchema(stepState, new LastKnownCommonOutputStepTemplateReferenceHydrater());
    }

    private static bool IsExistingHierarchy(IReadOnlyList<IHierarchyAnalytics> candidateHierarchies, IHierarchyAnalytics hierarchy)
    {
        return candidateHierarchies.Any(h => h.Id == hierarchy.Id);
    }

    private static bool IsExistingRelationship(IRelationshipStateProvider relationshipStateProvider, IRelationshipState relationship)
    {
        return Enumerable.Empty<IRelationshipState>().Concat(relationshipStateProvider.CubeRelationshipStates).Concat(relationshipStateProvider.FlexibleRelationshipStates)
            .Any(r => r.Id == relationship.Id);
    }

    private class LastKnownCommonOutputStepTemplateReferenceHydrater : ICommonOutputStepTemplateReferenceHydrater
    {
        public ICommonOutputStepTemplateReference Hydrate(ICommonOutputStepTemplateReferenceState state)
        {
            return new LastKnownCommonOutputStepTemplateReference(state);
        }

        private class LastKnownCommonOutputStepTemplateReference : ICommonOutputStepTemplateReference
        {
            private readonly ICommonOutputStepTemplateReferenceState _state;

            public LastKnownCommonOutputStepTemplateReference(ICommonOutputStepTemplateReferenceState state)
            {
                _state = state;
            }

            public Maybe<ICommonPipelineDefinition> Resolve()
            {
                // The definition carries the reference's name and id, and only the last known
                // columns are copied into its state.
                return new CommonPipelineDefinition(_state.Name, _state.Id, new CommonPipelineDefinitionState { Columns = _state.LastKnownTemplateState.Columns });
            }

            public ILastKnownPipelineDefinitionState LastKnownState => _state.LastKnownTemplateState;

            /// <summary>
            /// Always valid, since resolution never depends on the template still being available.
            /// </summary>
            public bool IsValid => true;

            public LocalizableString Name => _state.Name;

            public Guid ResourceId => _state.ResourceId;
        }
    }
}
