/*
 * Binds the single-part drop logic to a QueryPartQueryPlaceholder, whose delegates read and store
 * the part.
 */
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	public class QueryQueryPartDropHandler : QueryPartDropHandler<DropContext>
	{
		public QueryQueryPartDropHandler( DropContext context ) : base( context )
		{
		}

		#region Method: dispatching methods

		protected override void QueryPartQueryPlaceholderAssignQueryPart( IQueryPart queryPart, bool designer )
		{
			// Checks the part against the target field type first, so a part that fails the check
			// is never stored.
			QueryPartBuilder.VerifyQueryPartForField( Context.TargetPlaceholder.FieldType, queryPart );

			var queryPartQueryPlaceholder = (QueryPartQueryPlaceholder)Context.TargetPlaceholder;
			queryPartQueryPlaceholder.AssignQueryPart.Invoke( PlaceholderHelper, queryPart );
		}

		/// <summary>
		/// This placeholder does not use the wrapped context-menu flow, so a right-click drop
		/// behaves like a regular drop.
		/// </summary>
		protected override QueryModificationResult HandleDimensionTreeRightClickDrop( IQueryPart queryPart )
		{
			return HandleDimensionTreeRegularDrop( queryPart );
		}

		protected override QueryModificationResult QueryPartQueryPlaceholderInsertFunctionDrop()
		{
			var queryPartQueryPlaceholder = (QueryPartQueryPlaceholder)Context.TargetPlaceholder;
			var queryPart = queryPartQueryPlaceholder.GetQueryPart.Invoke( PlaceholderHelper, Query );
			// If the placeholder already holds a part, the result is null and the query stays as
			// it is; only an empty placeholder opens the insert-function flow.
			return queryPart != null ? null : base.QueryPartQueryPlaceholderInsertFunctionDrop();
		}

		#endregion
	}
}
