/*
 * Checks a pipeline's first step for lookups that output foreign-key columns alongside lookups
 * whose path starts at one of the given relationships. When both are present, it moves the
 * relationship lookups into a new step. It reads the hydrated steps to decide what moves, but
 * edits the pipeline state, and leaves inserting the new step to the steps changer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
    internal class VirtualCompanyStepAdder : IVirtualCompanyStepAdder
    {
        private readonly IStepsChanger stepsChanger;

        public VirtualCompanyStepAdder(IStepsChanger stepsChanger)
        {
            this.stepsChanger = stepsChanger;
        }

        /// <summary>
        /// A lookup through one of the relationships can't read a foreign key looked up in the same step:
        /// when the first step holds both, the relationship lookups move to a new step after it.
        /// </summary>
        public void MoveLookedUpForeignKeyIfNecessary(IPipeline pipeline, IEnumerable<ColumnId> foreignKeys, IEnumerable<RelationshipId> relationships)
        {
            // Materialized once because it is searched for every lookup below.
            var relationshipIds = relationships.ToList();
            // Returns early if no foreign key has a lookup on the first step, or if the first step
            // has no lookup starting at one of the relationships. An empty pipeline yields no
            // lookups, so Steps.First() is never reached for it.
            if (FindLookupsOnFirstStep(pipeline, foreignKeys).None() || !HasLookupUsingRelationship(pipeline.Steps.First(), relationshipIds))
            {
                return;
            }

            var firstStep = pipeline.Steps.First();
            var firstStepState = pipeline.State.Steps.First();
            // Candidates are chosen from the hydrated step and then fetched again from the state
            // by output column. ToList fixes the list before any setting is removed.
            var moved = firstStep.LookupTransformSettings.ColumnSettings
                .Where(s => LookupUsesRelationship(relationshipIds, s))
                .Select(s => firstStepState.LookupTransformSettings.GetColumnSettings(s.OutputColumnId))
                .ToList();
            moved.ForEach(s => firstStepState.LookupTransformSettings.RemoveSettings(s.OutputColumnId));

            // The new step takes the schema of the first step, found by its id.
            var newStep = new MappingStepState(Guid.NewGuid(), "Company lookups", pipeline.Steps[IndexOf(pipeline, firstStep.Id)].GetSchema());
            moved.ForEach(newStep.LookupTransformSettings.AddSettings);
            stepsChanger.InsertStep(pipeline, firstStep.Id, newStep);
        }

        private static int IndexOf(IPipeline pipeline, Guid stepId) =>
            pipeline.Steps.IndexOf(s => s.Id == stepId);

        private static bool HasLookupUsingRelationship(IStep step, IEnumerable<RelationshipId> relationships) =>
            step.LookupTransformSettings.ColumnSettings.Any(s => LookupUsesRelationship(relationships, s));

        private static bool LookupUsesRelationship(
            IEnumerable<RelationshipId> relationships,
            IHydratedLookupSettings lookup)
        {
            // Only the first hop of the path counts. A path through R1 then R2 matches the set
            // {R1} but not {R2}, and an empty path never matches.
            if (lookup.LookupPath.None())
            {
                return false;
            }

            return relationships.Contains(lookup.LookupPath.First().RelationshipReference.RelationshipId);
        }

        private static IEnumerable<ILookupSettings> FindLookupsOnFirstStep(
            IPipeline pipeline,
            IEnumerable<ColumnId> foreignKeys)
        {
            if (pipeline.Steps.None())
            {
                yield break;
            }

            var initialStep = pipeline.State.Steps.First();

            // Foreign-key columns with no lookup setting on the first step give null and are
            // skipped. Because this is an iterator, none of it runs until the caller enumerates.
            foreach (var s in from c in foreignKeys
                              select initialStep.LookupTransformSettings.GetColumnSettings(c) into l
                              where l != null
                              select l)
            {
                yield return s;
            }
        }
    }
}
