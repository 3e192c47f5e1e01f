/*
 * Filters an upgrade patch down to the changes that do not collide with an incoming pipeline
 * revision. The revision is first hydrated into a pipeline. Hierarchies and relationships are
 * filtered against that pipeline. Step changes are kept only when the patch's steps match the
 * revision's steps in the same order. Lookups are checked against a relationship set that joins
 * the incoming relationships with the new relationships just kept, so a lookup may rely on a
 * relationship the same patch adds. The result is a fresh patch, and the input patch's lists are
 * only read.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.Patching
{
	/// <summary>
	/// Given some incoming pipeline state, determines the conflicting part of an upgrade to be a subset of a given
	/// <see cref="PipelineUpgradePatch"/> upgrade, resulting in a new upgrade patch instance not containing any changes
	/// that might conflict with the incoming pipeline state.
	/// </summary>
	public class PipelineChangesConflictResolver
	{
		/// <summary>
		/// Decides whether a relationship reference matches a relationship in a given provider;
		/// every existence check in this class goes through it, together with
		/// pipelineReferenceFactory.
		/// </summary>
		private readonly RelationshipReferenceResolver relationshipReferenceResolver;
		private readonly IPipelineReferenceFactory       pipelineReferenceFactory;
		private readonly IDataSourceReferenceFactory     dataSourceReferenceFactory;
		private readonly IPipelineHydrater               pipelineHydrater;
		private readonly IMutableProcessScriptReferenceFactory processScriptReferenceFactory;
		private readonly ICommonOutputStepTemplateReferenceHydrater      templateReferenceHydrater;
		private readonly IOptimizeForWarehouseReportingProvider          optimizeForWarehouseReportingProvider;

		public PipelineChangesConflictResolver (RelationshipReferenceResolver relationshipReferenceResolver,
		                                        IPipelineReferenceFactory pipelineReferenceFactory,
		                                        IDataSourceReferenceFactory dataSourceReferenceFactory,
		                                        IPipelineHydrater pipelineHydrater, 
		                                        IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
		                                        ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
		                                        IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
		{
			this.relationshipReferenceResolver = relationshipReferenceResolver;
			this.pipelineReferenceFactory      = pipelineReferenceFactory;
			this.dataSourceReferenceFactory    = dataSourceReferenceFactory;
			this.pipelineHydrater              = pipelineHydrater;
			this.processScriptReferenceFactory = processScriptReferenceFactory;
			this.templateReferenceHydrater = templateReferenceHydrater;
			this.optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
		}

		public PipelineUpgradePatch NonConflictingChanges (PipelineUpgradePatch changes, IPipelineState incomingRevision)
		{
			IPipeline incomingPipeline = pipelineHydrater.Hydrate (incomingRevision,
			                                                       pipelineReferenceFactory,
			                                                       dataSourceReferenceFactory,
			                                                       processScriptReferenceFactory,
			                                                       templateReferenceHydrater,
			                                                       optimizeForWarehouseReportingProvider);

			PipelineUpgradePatch nonConflictingChanges = new PipelineUpgradePatch ();

			nonConflictingChanges.Hierarchies.AddRange (NonConflictingHierarchies (changes, incomingPipeline));
			nonConflictingChanges.Relationships.AddRange (NonConflictingRelationships (changes, incomingPipeline));
			// Step changes are only considered when the patch lists exactly the revision's step
			// ids in the same order; any difference in count or order drops all step changes,
			// while the hierarchies and relationships already gathered are still returned.
			if (! changes.Steps.Select (s => s.StepId).SequenceEqual (incomingRevision.Steps.Select (s => s.Id)))
			{
				return nonConflictingChanges;
			}

			IPipelineTableSchema incomingSchema     = incomingPipeline.Schema;
			// Built from the incoming relationships plus the relationships kept above, so a lookup
			// whose path uses a relationship introduced by this same patch is still accepted.
			IRelationshipStateProvider relationshipStateProvider = RelationshipStateProvider (incomingPipeline.State, nonConflictingChanges.Relationships);

			// Each StepId here is known to be one of the revision's step ids, because of the
			// sequence check above.
			var stepChanges = changes.Steps.Select (s => (patch: s, step: incomingPipeline[s.StepId]));
			foreach ((StepUpgradePatch patch, IStep step) in stepChanges)
			{
				// Every step patch produces an entry, even one left with no lookups or
				// calculations; HasChanges on the step patch reports whether anything survived.
				var nonConflictingStepChanges = new StepUpgradePatch (patch.StepId);
				nonConflictingStepChanges.Lookups.AddRange (
					NonConflictingLookups (patch, relationshipStateProvider, incomingPipeline, step, incomingSchema)
				);
				nonConflictingStepChanges.Calculations.AddRange (NonConflictingCalculations (patch, step, incomingSchema));
				nonConflictingChanges.Steps.Add (nonConflictingStepChanges);
			}

			return nonConflictingChanges;
		}

		private static IEnumerable<IHierarchyAnalytics> NonConflictingHierarchies (PipelineUpgradePatch changes, IPipeline incoming)
		{
			return changes.Hierarchies
				.Where (h => ! IsConflictingHierarchy (incoming.Analytics.DimensionHierarchies, h));
		}

		private IEnumerable<IRelationshipState> NonConflictingRelationships (PipelineUpgradePatch changes, IPipeline incoming)
		{
			// Only the relationships already in the incoming pipeline are used here, so each patch
			// relationship is kept unless it resolves to one of them.
			var incomingRelationships = new RelationshipStateProvider (incoming.State.CubeRelationshipsState, incoming.State.FlexibleRelationshipsState);

			return changes.Relationships
			              .Where (r => ! IsExistingRelationship (incomingRelationships, new RelationshipReferenceState (r)));
		}

		private static IRelationshipStateProvider RelationshipStateProvider (IPipelineState incoming, IReadOnlyList<IRelationshipState> additionalRelationships)
		{
			// Builds fresh cube and flexible states rather than adding to the incoming ones,
			// copying the incoming entries and then appending each additional relationship to
			// whichever of the two kinds Match routes it to.
			var cubeRelationshipsState = new CubeRelationshipsState ();

			incoming.CubeRelationshipsState.CubeRelationshipStates
			        .Concat (additionalRelationships.SelectMany (r => r.Match (cube => Maybe.From (cube), flex => Maybe.None<ICubeRelationshipState>())))
			        .ForEach (s => cubeRelationshipsState.AddCubeRelationship (s));

			var flexibleRelationshipState = new FlexibleRelationshipsState ();
			incoming.FlexibleRelationshipsState.FlexibleRelationshipStates
			        .Concat (additionalRelationships.SelectMany (r => r.Match (cube => Maybe.None<IFlexibleRelationshipState>(), flex => Maybe.From (flex))))
			        .ForEach (s => flexibleRelationshipState.AddFlexibleRelationship (s));

			return new RelationshipStateProvider (cubeRelationshipsState, flexibleRelationshipState);
		}

		private IEnumerable<ILookupSettings> NonConflictingLookups (StepUpgradePatch stepChanges, IRelationshipStateProvider expectedRelationships,
		                                                            IPipeline incomingPipeline, IStep incomingStep,
		                                                            IPipelineTableSchema incomingSchema)
		{
			foreach (ILookupSettings lookup in stepChanges.Lookups)
			{
				// A lookup is kept only if the step has no settings yet for its output column, no
				// schema column shares its id, database name or display name, and the
				// relationships its path starts with are present.
				if (incomingStep.LookupTransformSettings.GetColumnSettings (lookup.OutputColumnId) == null
				    && ! ExistsInSchema (lookup, incomingSchema)
				    && LookupRelationshipsAvailable (lookup, incomingPipeline, expectedRelationships))
				{
					yield return lookup;
				}
			}
		}

		private bool LookupRelationshipsAvailable (ILookupSettings lookup, IPipeline incomingPipeline, IRelationshipStateProvider relationships)
		{
			// The walk tracks the table each path part starts from: it begins at the pipeline
			// itself and, after each part, moves to the primary-key table of that part's
			// relationship. Only parts starting at the pipeline are checked, e.g. for a path
			// pipeline→X→Y just the first relationship must exist; an empty path returns true.
			var sourceTable = incomingPipeline.Id;
			foreach (ILookupPathPartState pair in lookup.LookupPath)
			{
				if (sourceTable.Equals (incomingPipeline.Id) && ! IsExistingRelationship (relationships, pair.RelationshipReference))
				{
					return false;
				}

				sourceTable = pair.RelationshipReference.LastKnownState.PrimaryKey.Id;
			}

			return true;
		}

		private static IEnumerable<ICalculationSettings> NonConflictingCalculations (StepUpgradePatch stepChanges, IStep incomingStep, IPipelineTableSchema incomingSchema)
		{
			foreach (var calculation in stepChanges.Calculations)
			{
				if (incomingStep.CalculationTransformSettings.GetColumnSettings (calculation.OutputColumnId) == null
				    && ! ExistsInSchema (calculation, incomingSchema))
				{
					yield return calculation;
				}
			}
		}

		private static bool ExistsInSchema (ICalculationSettings calculation, IPipelineTableSchema schema)
		{
			// Matching by id, database name or display name means a calculation that reuses an
			// existing column name counts as a conflict even when its id is new.
			return schema[calculation.OutputColumnId] != null || schema.GetColumnByName (calculation.Name.Database) != null || schema.GetColumnByName (calculation.Name.Display) != null;
		}

		private static bool ExistsInSchema (ILookupSettings lookup, IPipelineTableSchema schema)
		{
			return schema[lookup.OutputColumnId] != null || schema.GetColumnByName (lookup.Name.Database) != null || schema.GetColumnByName (lookup.Name.Display) != null;
		}

		/// <summary>
		/// A hierarchy conflicts when any incoming dimension hierarchy shares its id or its
		/// default-culture name.
		/// </summary>
		private static bool IsConflictingHierarchy (IReadOnlyList<IHierarchyAnalytics> candidateHierarchies, IHierarchyAnalytics hierarchy) =>
			candidateHierarchies.Any (h => h.Id == hierarchy.Id || h.Name.DefaultCultureValue == hierarchy.Name.DefaultCultureValue);

		private bool IsExistingRelationship (IRelationshipStateProvider relationshipStateProvider, IRelationshipReferenceState relationshipReference) => FindExistingRelationship (relationshipStateProvider, relationshipReference) != null;

		/// <summary>
		/// A null result is treated as no matching relationship by IsExistingRelationship.
		/// </summary>
		private IRelationshipState FindExistingRelationship (IRelationshipStateProvider relationshipStateProvider, IRelationshipReferenceState relationshipReference)
		{
			return relationshipReferenceResolver.ResolveRelationshipReference (relationshipReference, relationshipStateProvider, pipelineReferenceFactory);
		}
	}
}
