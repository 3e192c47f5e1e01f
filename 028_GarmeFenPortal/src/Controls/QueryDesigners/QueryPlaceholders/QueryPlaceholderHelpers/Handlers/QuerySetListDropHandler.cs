/*
 * Adds, moves and pastes sets into a SetListQueryPlaceholder, using the placeholder's delegates to
 * obtain the set list and the add-set functions of the current query builder. Every insert
 * position comes from Context.GetDropIndex, measured against the set list that is being inserted
 * into. Moves use a hand-off: each source set is first swapped in the source query for a wrapper
 * with a fresh Guid. The sets are then added to the target, and the wrappers are removed from the
 * source by their new Guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	public class QuerySetListDropHandler : SetListDropHandler<QueryDropContext>
	{
		#region Construction

		public QuerySetListDropHandler( QueryDropContext context ) : base( context )
		{
		}

		#endregion

		#region Method: dispatching methods

		/// <summary>
		/// Multi-set adds work on Query after calling EnsureDesignerQueryState with false, false.
		/// </summary>
		protected override int SetListQueryPlaceholderAddSets( SetList setList )
		{
			PlaceholderHelper.EnsureDesignerQueryState( false, false );

			var setListQueryPlaceholder = (SetListQueryPlaceholder)Context.TargetPlaceholder;
			var addSets = setListQueryPlaceholder.GetAddSets.Invoke( PlaceholderHelper, Context.GetQueryBuilder.Invoke( Query ) );
			var targetIndex = Context.GetDropIndex( setListQueryPlaceholder.GetSetListDataSource.Invoke( Query ).Sets );
			return addSets( setList, targetIndex );
		}

		/// <summary>
		/// Single-set adds use DisplayQuery for both the data source and the builder, after
		/// EnsureDesignerQueryState with the given designer flag and true.
		/// </summary>
		protected override int SetListQueryPlaceholderAddSet( ISet setToAdd, bool designer )
		{
			PlaceholderHelper.EnsureDesignerQueryState( designer, true );

			MdxQuery queryForSet = DisplayQuery;

			var setListQueryPlaceholder = (SetListQueryPlaceholder)Context.TargetPlaceholder;
			var setListDataSource = setListQueryPlaceholder.GetSetListDataSource.Invoke( queryForSet );
			var queryBuilder = Context.GetQueryBuilder.Invoke( queryForSet );
			var addSet = setListQueryPlaceholder.GetAddSet.Invoke( PlaceholderHelper, queryBuilder );
			var targetIndex = Context.GetDropIndex( setListDataSource.Sets );
			return addSet( setToAdd, targetIndex );
		}

		protected override QueryPartMoveResult SetListQueryPlaceholderMoveSets( IEnumerable<IQueryPart> sourceQueryParts )
		{
			var sourcePlaceholderHelper = Context.SourcePlaceholderHelper;
			// Any part that is not an ISet aborts the move before the source query is changed.
			if ( !sourceQueryParts.All( qp => qp is ISet ) )
				throw new LocalizedException( "Non-set dropped on SetList placeholder", TemplateInstanceEditorText.ErrorMessage_OnlySetsCanBePlacedInASetPlaceholder, QueryText.Error_Query );
			var sourceSets = sourceQueryParts.Cast<ISet>().ToList();
			// Each wrapper gets a new Guid distinct from the set's own. Later removals by Guid
			// therefore affect only the wrapper left in the source, not the set added to the
			// target.
			var rigQueryParts = sourceSets
								.Select( s => new QueryPartWrapper( s ) { Guid = Guid.NewGuid() } )
								.ToList();
			foreach ( var tuple in sourceSets.PairWith( rigQueryParts ) )
			{
				sourcePlaceholderHelper.Query.ReplaceQueryPartInternal( tuple.Item1, tuple.Item2 );
			}
			var sourceQueryParts2 = rigQueryParts;
			// The sets are added before the wrappers are removed, so the drop index is computed
			// while the source entries are still present.
			var dropIndex = AddSets( sourceSets );
			foreach ( var queryPart in sourceQueryParts2 )
			{
				// A source in the same query is removed from that query; otherwise it is removed
				// from the design query only.
				if ( Context.IsSourceFromSameQuery )
					sourcePlaceholderHelper.RemoveQueryPart( queryPart.Guid, false );
				else
					sourcePlaceholderHelper.RemoveQueryPartFromDesignQuery( queryPart.Guid, false );
			}
			// Sets moved within the same placeholder are flagged as reordered, not as newly added.
			if ( Context.IsSourceFromSamePlaceholder )
			{
				sourceSets.ForEach( s => s.SetReordered( true ) );
			}
			return new QueryPartMoveResult( sourceSets, dropIndex.Value, true );
		}

		#endregion

		#region Method: HandlePaste

		public override QueryModificationResult HandlePaste( IReadOnlyList<IQueryPart> queryParts )
		{
			// Each pasted part is converted with ToSet; one failed conversion (null) rejects the
			// whole paste before anything is added.
			var sets = queryParts.Select( qp => qp.ToSet() ).ToList();
			if ( sets.Any( s => s == null ) )
				throw new LocalizedException( "Non-set dropped on SetList placeholder", TemplateInstanceEditorText.ErrorMessage_OnlySetsCanBePlacedInASetPlaceholder, QueryText.Error_Query );
			var newIndex = AddSets( sets );
			var result = new QueryModificationResult();
			result.NewTabs.AddRange( sets );
			// The position returned by the add-sets delegate becomes the insert index for the new
			// tabs.
			result.InsertIndex = newIndex;
			return result;
		}

		/// <summary>
		/// Wraps the sets in one SetList and inserts them at the drop index within the
		/// placeholder's set list in Query, returning the delegate's position.
		/// </summary>
		private int? AddSets( IEnumerable<ISet> sets )
		{
			var setListQueryPlaceholder = (SetListQueryPlaceholder)Context.TargetPlaceholder;
			var targetIndex = Context.GetDropIndex( setListQueryPlaceholder.GetSetListDataSource.Invoke( Query ).Sets );
			var queryBuilder = Context.GetQueryBuilder.Invoke( Query );
			var addSets = setListQueryPlaceholder.GetAddSets.Invoke( PlaceholderHelper, queryBuilder );
			return addSets( new SetList( sets ), targetIndex );
		}

		#endregion
	}
}
