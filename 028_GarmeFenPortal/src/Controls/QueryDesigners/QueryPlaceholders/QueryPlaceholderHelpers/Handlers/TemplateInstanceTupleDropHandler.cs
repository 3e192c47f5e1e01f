/*
 * Adds single set components to a tuple field of the template instance under the drop, covering
 * add, move and paste. Each path uses the placeholder's Field as the key, locates the drop
 * position among the existing tuple's Members, and calls AddToTuple on the context's query
 * builder. A move branches three ways, like the set-list handler, but uses a single wrapper. The
 * index each path returns is the one computed here, not a value from AddToTuple.
 */
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	public class TemplateInstanceTupleDropHandler : TupleDropHandler<TemplateInstanceDropContext>
	{
		public TemplateInstanceTupleDropHandler( TemplateInstanceDropContext context ) : base( context ) { }

		private TemplateInstanceQueryPlaceholderHelper TemplateInstanceQueryPlaceholderHelper => Context.TemplateInstanceQueryPlaceholderHelper;

		/// <summary>
		/// Returns the computed drop index, or -1 when the field is empty or does not hold a Tuple.
		/// </summary>
		protected override int TupleQueryPlaceholderAddSetComponent( ISetComponent member, bool designer )
		{
			TemplateInstanceQueryPlaceholder targetPlaceholder = Context.TargetTemplateInstancePlaceholder;
			PlaceholderHelper.EnsureDesignerQueryState( designer, true );

			Pelvazo.Query.QueryParts.TypedTemplateInstance targetTemplateInstance = Context.GetTargetTemplateInstance();
			string key = targetPlaceholder.Field;
			int index = -1;

			if ( targetTemplateInstance.GetInstanceValue( key ) is Pelvazo.Query.QueryParts.Tuple targetTuple )
			{
				index = Context.GetDropIndex( targetTuple.Members );
			}

			Context.GetQueryBuilder( targetTemplateInstance ).AddToTuple( key, member, index );

			return index;
		}

		protected override QueryPartMoveResult TupleQueryPlaceholderMoveMember( IQueryPart sourceQueryPart )
		{
			TemplateInstanceQueryPlaceholder targetPlaceholder = Context.TargetTemplateInstancePlaceholder;
			PlaceholderHelper.EnsureDesignerQueryState();

			Pelvazo.Query.QueryParts.TypedTemplateInstance targetTemplateInstance = Context.GetTargetTemplateInstance();
			string key = targetPlaceholder.Field;
			bool autoDelete;

			PlaceholderHelper sourcePlaceholderHelper = Context.SourcePlaceholderHelper;
			IQueryPart newQueryPart;
			IQueryPart wrapper = null;

			if ( Context.IsSourceFromSameTemplateInstance )
			{
				autoDelete = false;

				// The wrapper takes the source part's place in the template instance. This lets
				// the original be inserted at the drop position and the wrapper be removed
				// afterwards.
				wrapper = new Pelvazo.Query.QueryParts.QueryPartWrapper( sourceQueryPart );

				TemplateInstanceQueryPlaceholderHelper.ReplaceQueryPart( sourceQueryPart, wrapper, targetTemplateInstance );
				newQueryPart = sourceQueryPart;
			}
			else if ( Context.IsSourceFromSameQuery )
			{
				autoDelete = true;
				// Within the same query, a reference replaces the part where needed, and nothing
				// is removed here.
				newQueryPart = CreateReferenceAsRequired( sourceQueryPart );
			}
			else
			{
				autoDelete = false;
				// Parts from another query are cloned with fresh Guids.
				newQueryPart = Pelvazo.Query.QueryParts.QueryPart.CloneAndUpdateGuids( sourceQueryPart );
			}

			// A null result means the part cannot be a tuple member. The drop is then rejected.
			ISetComponent tupleMember = Pelvazo.Query.QueryParts.QueryPart.ToSetComponent( newQueryPart );
			if ( tupleMember == null )
			{
				throw new LocalizedException( "Invalid query part dropped on tuple placeholder",
					TemplateInstanceEditorText.ErrorMessage_NotAValidObjectToPlaceInATuple,
					Pelvazo.Query.QueryText.Error_Query );
			}

			// we're ready to add the member - remembering the current drop position
			int index = -1;

			// Any non-null value under the key is taken to be a Tuple and cast directly. The add
			// path above uses a type test instead.
			if ( targetTemplateInstance.GetInstanceValue( key ) != null )
			{
				index = Context.GetDropIndex( ( (Pelvazo.Query.QueryParts.Tuple)targetTemplateInstance.GetInstanceValue( key ) ).Members );
			}

			try
			{
				Context.GetQueryBuilder( targetTemplateInstance ).AddToTuple( key, tupleMember, index );
			}
			catch
			{
				// put things back where we found them
				if ( Context.IsSourceFromSameTemplateInstance )
				{
					// The wrapper is replaced by the original without validation, so the template
					// instance is back as it was before the exception is rethrown.
					TemplateInstanceDropContext.ReplaceQueryPartWithoutValidating( wrapper, sourceQueryPart, targetTemplateInstance );
				}

				throw;
			}

			if ( !autoDelete && wrapper != null )
			{
				// clean up
				sourcePlaceholderHelper.RemoveQueryPart( wrapper.Guid, true );
			}

			// The third argument is true only when the wrapper was removed here.
			return new QueryPartMoveResult( newQueryPart.ToEnumerable(), index, !autoDelete && wrapper != null );
		}

		/// <summary>
		/// Appends with index -1 and reports -1 as the insert index, so the result has no concrete
		/// position.
		/// </summary>
		protected override QueryModificationResult PasteMember( ISetComponent member )
		{
			TemplateInstanceQueryPlaceholder targetPlaceholder = Context.TargetTemplateInstancePlaceholder;
			PlaceholderHelper.EnsureDesignerQueryState();

			Pelvazo.Query.QueryParts.TypedTemplateInstance targetTemplateInstance = Context.GetTargetTemplateInstance();
			string key = targetPlaceholder.Field;

			Context.GetQueryBuilder( targetTemplateInstance ).AddToTuple( key, member, -1 );

			QueryModificationResult result = new QueryModificationResult();
			result.NewTabs.AddRange( new IQueryPart[] { member } );
			result.InsertIndex = -1;

			return result;
		}
	}
}
