/*
 * Adds, moves and pastes members into a TupleQueryPlaceholder. The placeholder's
 * GetTupleDataSource delegate supplies the tuple, and a QueryPartBuilder performs each insert
 * through AddToTuple.
 */
using System;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Query.QueryParts;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	public class QueryTupleDropHandler : TupleDropHandler<QueryDropContext>
	{
		#region Construction

		public QueryTupleDropHandler( QueryDropContext context ) : base( context )
		{
		}

		#endregion

		#region Method: dispatching methods

		/// <summary>
		/// The member goes into the DisplayQuery tuple at the drop index, and that same index is
		/// returned.
		/// </summary>
		protected override int TupleQueryPlaceholderAddSetComponent( ISetComponent member, bool designer )
		{
			PlaceholderHelper.EnsureDesignerQueryState( designer, true );

			MdxQuery queryForTuple = DisplayQuery;

			var tupleQueryPlaceholder = (TupleQueryPlaceholder)Context.TargetPlaceholder;
			var tupleDataSource = tupleQueryPlaceholder.GetTupleDataSource.Invoke( PlaceholderHelper, queryForTuple );
			var targetIndex = Context.GetDropIndex( tupleDataSource.Members );

			var queryBuilder = (QueryPartBuilder)Context.GetQueryBuilder.Invoke( queryForTuple );
			queryBuilder.AddToTuple( tupleDataSource, member, targetIndex );
			return targetIndex;
		}

		protected override QueryPartMoveResult TupleQueryPlaceholderMoveMember( IQueryPart sourceQueryPart )
		{
			// A part that is not a set component results in an empty move result and no change.
			var setComponent = sourceQueryPart as ISetComponent;
			if ( setComponent == null )
				return new QueryPartMoveResult();

			// A clone with a temporary Guid is inserted, so removing the source by its original
			// Guid cannot remove the new copy.
			var cloneMember = setComponent.Clone();
			cloneMember.Guid = Guid.NewGuid();
			var tupleQueryPlaceholder = (TupleQueryPlaceholder)Context.TargetPlaceholder;
			var tupleDataSource = tupleQueryPlaceholder.GetTupleDataSource.Invoke( PlaceholderHelper, Query );

			var targetIndex = Context.GetDropIndex( tupleQueryPlaceholder.GetTupleDataSource.Invoke( PlaceholderHelper, Query ).Members );

			var queryBuilder = (QueryPartBuilder)Context.GetQueryBuilder.Invoke( Query );
			queryBuilder.AddToTuple( tupleDataSource, cloneMember, targetIndex );

			var fakeQueryPart = setComponent;
			Context.SourcePlaceholderHelper.RemoveQueryPart( fakeQueryPart.Guid, false );
			// After the source is removed, the clone takes over the source's Guid, so the moved
			// member keeps its identity.
			cloneMember.Guid = fakeQueryPart.Guid;
			return new QueryPartMoveResult( fakeQueryPart.ToEnumerable(), targetIndex, true );
		}

		#endregion

		#region Method: HandlePaste

		protected override QueryModificationResult PasteMember( ISetComponent member )
		{
			var tupleQueryPlaceholder = (TupleQueryPlaceholder)Context.TargetPlaceholder;

			var tupleDataSource = tupleQueryPlaceholder.GetTupleDataSource.Invoke( PlaceholderHelper, Query );
			var queryBuilder = (QueryPartBuilder)Context.GetQueryBuilder.Invoke( Query );
			// Pastes pass -1 both to AddToTuple and as the result's InsertIndex; no drop index is
			// computed.
			queryBuilder.AddToTuple( tupleDataSource, member, -1 );
			return new QueryModificationResult { NewTabs = { member }, InsertIndex = -1 };
		}

		#endregion
	}
}
