/*
 * Models a relationship whose join conditions are a tree of clauses rather than fixed column
 * mappings, and works out which columns it touches from those clauses. The clause tree is rebuilt
 * from the stored state by the hydrater each time RootClauseGroup is read, so every call to
 * LocalColumns or RemoteColumns hydrates again. Each clause's foreign key side gives local
 * columns. Its primary key side is split by kind into local and remote references.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using Pelvazo.Text;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class FlexibleRelationship : Relationship, IFlexibleRelationship
	{
		private IFlexibleRelationshipState _State;
		private IRelationshipClauseGroupHydrater _RelationshipClauseGroupHydrater;
		private IIsParentPipelineJudge _IsParentPipelineJudge;
		private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

		public FlexibleRelationship(IFlexibleRelationshipState state, IPipelineReferenceFactory pipelineReferenceFactory, IRelationshipClauseGroupHydrater relationshipClauseGroupHydrater, IIsParentPipelineJudge isParentPipelineJudge) 
			: base(state, pipelineReferenceFactory) 
		{
			_State = state;
			_RelationshipClauseGroupHydrater = relationshipClauseGroupHydrater;
			_IsParentPipelineJudge = isParentPipelineJudge;
			_pipelineReferenceFactory = pipelineReferenceFactory;
		}

		/// <summary>
		/// Walks every clause of RootClauseGroup; for each clause, the foreign key column comes
		/// first, followed by any local column on the primary key side.
		/// </summary>
		public override IReadOnlyList<ILocalColumnReference> LocalColumns() =>
			RootClauseGroup.Clauses().SelectMany(LocalColumnReferences).ToList();
		public override IReadOnlyList<IRemoteColumnReference> RemoteColumns() =>
			RootClauseGroup.Clauses().SelectMany(RemoteColumnReferences).ToList();
		/// <summary>
		/// Recomputed on every read from the stored state, so callers that read it in a loop pay
		/// for hydration each time.
		/// </summary>
		public IReadOnlyClauseGroup<IRelationshipClause> RootClauseGroup =>
			_RelationshipClauseGroupHydrater.Hydrate(_State.RootClauseGroup, _State, _IsParentPipelineJudge, _pipelineReferenceFactory);
		public IFlexibleRelationshipState State => _State;

		private IEnumerable<ILocalColumnReference> LocalColumnReferences(IRelationshipClause clause)
		{
			return ForeignKeyColumnReference(clause).Concat(LocalColumnReferenceOnPrimaryKeySide(clause));
		}

		/// <summary>
		/// Only a column expression yields a reference; literal and parameter expressions map to
		/// null and are dropped, so a clause whose foreign key is absent or not a column adds
		/// nothing.
		/// </summary>
		private static IEnumerable<ILocalColumnReference> ForeignKeyColumnReference(IRelationshipClause clause) =>
			clause.ForeignKeyExpression.ToEnumerableOrEmpty()
				.Select(e => e.Match(column => column.Column, literal => (ILocalColumnReference)null, parameter => (ILocalColumnReference)null))
				.NotNull();

		/// <summary>
		/// The primary key side may hold either kind of column reference, so the column is widened
		/// to IColumnReference and only the local variant is kept; remote ones are picked up by
		/// RemoteColumnReferences instead.
		/// </summary>
		private static IEnumerable<ILocalColumnReference> LocalColumnReferenceOnPrimaryKeySide(IRelationshipClause clause) =>
			clause.PrimaryKeyExpression.ToEnumerableOrEmpty()
				.Select(e => e.Match(column => (IColumnReference)column.Column, literal => (IColumnReference)null, parameter => (IColumnReference)null))
				.NotNull()
				.Select(col => col.Match(local => local, remote => (ILocalColumnReference)null))
				.NotNull();

		private IEnumerable<IRemoteColumnReference> RemoteColumnReferences(IRelationshipClause clause)
		{
			// Only primary key side here, foreign key side is always local.
			return clause.PrimaryKeyExpression.ToEnumerableOrEmpty()
				.Select(e => e.Match(column => (IColumnReference)column.Column, literal => (IColumnReference)null, parameter => (IColumnReference)null))
				.NotNull()
				.Select(c => c.Match(local => (IRemoteColumnReference)null, remote => remote))
				.NotNull();
		}
	}
}
