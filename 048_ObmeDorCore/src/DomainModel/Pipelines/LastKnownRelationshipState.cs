/*
 * Takes a point-in-time snapshot of a cube or flexible relationship from its live state, and
 * offers a matcher over the two snapshot kinds. LastKnownRelationshipStateGenerator dispatches on
 * the state kind and hydrates the state into a relationship to get its current name. It then
 * resolves the primary key pipeline before it builds the snapshot. Cube snapshots store a column
 * snapshot for each mapping, while flexible snapshots keep the state's clause tree.
 */
using Pelvazo.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	/// <summary>
	/// Extension methods for the relationship state discriminator.
	/// </summary>
	public static class LastKnownRelationshipStateExtensions
	{
		/// <summary>
		/// Match the discriminator.
		/// </summary>
		[Pure]
		public static T Match<T>(this ILastKnownRelationshipState lastKnownState,
			[InstantHandle] Func<ILastKnownCubeRelationshipState, T> cube,
			[InstantHandle] Func<ILastKnownFlexibleRelationshipState, T> flex)
		{
			// Cases are tried in order, so a value that implements both interfaces goes to cube;
			// null and any other type fall to the default and throw.
			switch (lastKnownState)
			{
				case ILastKnownCubeRelationshipState cubeState: return cube.Invoke(cubeState);
				case ILastKnownFlexibleRelationshipState flexState: return flex.Invoke(flexState);
				default: throw new ArgumentOutOfRangeException(nameof(lastKnownState));
			}
		}
	}

	public class LastKnownFlexibleRelationshipState : ILastKnownFlexibleRelationshipState
	{
		public LastKnownFlexibleRelationshipState(IPipelineReferenceState primaryKey, string lastKnownName,
			IClauseGroupState<IRelationshipClauseState> lastKnownRootClauseGroup) 
		{
			RootClauseGroup = lastKnownRootClauseGroup;
			PrimaryKey = primaryKey;
			Name = lastKnownName;
		}

		public IClauseGroupState<IRelationshipClauseState> RootClauseGroup { get; }
		public IPipelineReferenceState PrimaryKey { get; }
		public string Name { get; }
	}

	public class LastKnownCubeRelationshipState : ILastKnownCubeRelationshipState
	{
		public LastKnownCubeRelationshipState(IPipelineReferenceState primaryKey, string lastKnownName, 
			IReadOnlyList<ILastKnownMappingState> lastKnownMappingStates)
		{
			MappingStates = lastKnownMappingStates;
			PrimaryKey = primaryKey;
			Name = lastKnownName;
		}

		public IReadOnlyList<ILastKnownMappingState> MappingStates { get; }
		public IPipelineReferenceState PrimaryKey { get; }
		public string Name { get; }
	}


	/// <summary>
	/// Registered with Autofac as one shared instance exposed through
	/// ILastKnownRelationshipStateGenerator; the hydrater is its only field, and no per-call data
	/// is kept on the instance.
	/// </summary>
	[SingleInstance(As = new[] { typeof(ILastKnownRelationshipStateGenerator) })]
	public class LastKnownRelationshipStateGenerator : ILastKnownRelationshipStateGenerator
	{
		private IRelationshipHydrater _RelationshipHydrater;

		public LastKnownRelationshipStateGenerator(IRelationshipHydrater relationshipHydrater) 
		{
			_RelationshipHydrater = relationshipHydrater;
		}

		public ILastKnownRelationshipState GenerateLastKnownState(IRelationshipState relationshipState,
			IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
		{
			return relationshipState.Match(
				cube: cube => GenerateLastKnownCubeRelationshipState(cube, isParentPipelineJudge, pipelineReferenceFactory),
				flex: flex => GenerateLastKnownFlexibleRelationshipState(flex, isParentPipelineJudge, pipelineReferenceFactory)
			);
		}

		private ILastKnownRelationshipState GenerateLastKnownCubeRelationshipState(ICubeRelationshipState cubeRelationshipState,
			IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory) 
		{
			// The primary key schema comes from the resolved pipeline and is null when there is no
			// reference or it does not resolve; each mapping's primary key is resolved against it
			// before CreateMappingStateSnapshot reads the columns.
			var relationship = _RelationshipHydrater.Hydrate(cubeRelationshipState, isParentPipelineJudge, pipelineReferenceFactory);
			var pipeline = relationship.ResolvePrimaryKey();
			var primaryKeySchema = pipeline?.Schema;
			cubeRelationshipState.Mappings.ForEach(m => m.PrimaryKey.Resolve(primaryKeySchema));
			return new LastKnownCubeRelationshipState(cubeRelationshipState.PrimaryKeyReferenceState, 
				relationship.Name.DefaultCultureValue, CreateMappingStateSnapshot(cubeRelationshipState.Mappings));
		}

		// Materialised with ToList, so the snapshot is a fixed list rather than a lazy query over
		// the live mappings.
		private static IReadOnlyList<ILastKnownMappingState> CreateMappingStateSnapshot(IReadOnlyList<ICubeRelationshipMapping> mappings) =>
			mappings.Select(m => new LastKnownMappingState(m)).ToList();

		private ILastKnownRelationshipState GenerateLastKnownFlexibleRelationshipState(IFlexibleRelationshipState flexibleRelationshipState,
			IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory) 
		{
			var relationship = _RelationshipHydrater.Hydrate(flexibleRelationshipState, isParentPipelineJudge, pipelineReferenceFactory);
			relationship.ResolvePrimaryKey();
			// The snapshot holds the state's own RootClauseGroup object; no separate copy of the
			// clause tree is built here.
			return new LastKnownFlexibleRelationshipState(flexibleRelationshipState.PrimaryKeyReferenceState,
				relationship.Name.DefaultCultureValue, flexibleRelationshipState.RootClauseGroup);
		}
	}
}
