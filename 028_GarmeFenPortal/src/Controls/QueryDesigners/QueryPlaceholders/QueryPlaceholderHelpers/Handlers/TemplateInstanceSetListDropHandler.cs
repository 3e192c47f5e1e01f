/*
 * Adds sets to a set-list field of the template instance under the drop, whether they are dropped
 * as a list, as a single set, moved from elsewhere or pasted. Each path fetches the target
 * template instance from the context and uses the placeholder's Field as the key into that
 * instance's values. When the key already holds a SetList, the insert position is worked out
 * against its Sets. The sets are then handed to the context's query builder through AddToSetList.
 * Moves branch on where the parts come from: the same template instance, elsewhere in the same
 * query, or outside the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	public class TemplateInstanceSetListDropHandler : SetListDropHandler<TemplateInstanceDropContext>
	{
		public TemplateInstanceSetListDropHandler( TemplateInstanceDropContext context ) : base( context ) { }

		private TemplateInstanceQueryPlaceholderHelper TemplateInstanceQueryPlaceholderHelper => Context.TemplateInstanceQueryPlaceholderHelper;

		/// <summary>
		/// Adds a whole set list at the drop position and returns the index that AddToSetList
		/// reports.
		/// </summary>
		protected override int SetListQueryPlaceholderAddSets( Pelvazo.Query.QueryParts.SetList setList )
		{
			PlaceholderHelper.EnsureDesignerQueryState();

			TemplateInstanceQueryPlaceholder targetPlaceholder = Context.TargetTemplateInstancePlaceholder;
			Pelvazo.Query.QueryParts.TypedTemplateInstance targetTemplateInstance = Context.GetTargetTemplateInstance();
			string key = targetPlaceholder.Field;

			return Context.GetQueryBuilder( targetTemplateInstance ).AddToSetList( key, setList, GetSetListDropIndex( targetTemplateInstance, key ) );
		}

		/// <summary>
		/// Returns -1 when the key holds nothing or holds something other than a SetList, such as
		/// the first drop into an empty field. Otherwise it asks the context to map the drop onto
		/// the existing Sets.
		/// </summary>
		private int GetSetListDropIndex( Pelvazo.Query.QueryParts.TypedTemplateInstance typedTemplateInstance, string key )
		{
			int dropIndex = -1;

			if ( typedTemplateInstance.GetInstanceValue( key ) is Pelvazo.Query.QueryParts.SetList targetSetList )
			{
				dropIndex = Context.GetDropIndex( targetSetList.Sets );
			}

			return dropIndex;
		}

		/// <summary>
		/// The single-set path passes the designer flag and true to EnsureDesignerQueryState; the
		/// other paths call it with no arguments.
		/// </summary>
		protected override int SetListQueryPlaceholderAddSet( Pelvazo.Query.QueryParts.ISet setToAdd, bool designer )
		{
			TemplateInstanceQueryPlaceholder targetPlaceholder = Context.TargetTemplateInstancePlaceholder;
			PlaceholderHelper.EnsureDesignerQueryState( designer, true );

			Pelvazo.Query.QueryParts.TypedTemplateInstance targetTemplateInstance = Context.GetTargetTemplateInstance();
			string key = targetPlaceholder.Field;

			return Context.GetQueryBuilder( targetTemplateInstance ).AddToSetList( key, setToAdd, GetSetListDropIndex( targetTemplateInstance, key ) );
		}

		protected override QueryPartMoveResult SetListQueryPlaceholderMoveSets( IEnumerable<Pelvazo.Query.QueryParts.IQueryPart> sourceQueryParts )
		{
			TemplateInstanceQueryPlaceholder targetPlaceholder = Context.TargetTemplateInstancePlaceholder;
			PlaceholderHelper.EnsureDesignerQueryState();

			Pelvazo.Query.QueryParts.TypedTemplateInstance targetTemplateInstance = Context.GetTargetTemplateInstance();
			bool sourceFromSameTemplateInstance = Context.IsSourceFromSameTemplateInstance;
			bool autoDelete;

			PlaceholderHelper sourcePlaceholderHelper = Context.SourcePlaceholderHelper;
			IEnumerable<Pelvazo.Query.QueryParts.IQueryPart> newQueryParts;
			List<Pelvazo.Query.QueryParts.QueryPartWrapper> queryPartWrappers = null;

			// Parts from this same template instance are moved in place, so this method removes
			// the originals itself rather than setting autoDelete.
			if ( sourceFromSameTemplateInstance )
			{
				autoDelete = false;

				// Each wrapper gets a fresh Guid, which later finds and removes that wrapper from
				// the source placeholder.
				queryPartWrappers = (
					from qp in sourceQueryParts
					select new Pelvazo.Query.QueryParts.QueryPartWrapper( qp ) { Guid = Guid.NewGuid() }
				).ToList();

				// PairWith pairs by position. Each wrapper therefore takes its original's slot,
				// which frees the original for insertion at the drop position while its old slot
				// stays filled until the add succeeds.
				foreach ( Tuple<Pelvazo.Query.QueryParts.IQueryPart, Pelvazo.Query.QueryParts.QueryPartWrapper> wrapper in
					sourceQueryParts.PairWith( queryPartWrappers ) )
				{
					TemplateInstanceQueryPlaceholderHelper.ReplaceQueryPart( wrapper.Item1, wrapper.Item2, targetTemplateInstance );
				}

				// The originals themselves are reinserted, not copies.
				newQueryParts = sourceQueryParts;
			}
			else if ( Context.IsSourceFromSameQuery )
			{
				autoDelete = true;
				// Parts from elsewhere in the same query become references where needed.
				// autoDelete is true, so this method removes nothing from the source.
				newQueryParts = CreateReferencesAsRequired( sourceQueryParts );
			}
			else
			{
				autoDelete = false;
				// Parts from outside the query are cloned with new Guids, so the copies carry ids
				// distinct from their sources.
				newQueryParts = Pelvazo.Query.QueryParts.QueryPart.CloneAndUpdateGuids( sourceQueryParts );
			}

			// ToSet yields null for any part that cannot act as a set; the check below rejects the
			// whole drop if even one fails.
			List<Pelvazo.Query.QueryParts.ISet> setsToAdd = (
				from qp in newQueryParts
				select Pelvazo.Query.QueryParts.QueryPart.ToSet( qp )
			).ToList();

			// all sets convert, or barf
			if ( setsToAdd.Any( s => s == null ) )
			{
				throw new LocalizedException( "Invalid query part dropped on SetList placeholder",
					TemplateInstanceEditorText.ErrorMessage_OnlySetsCanBePlacedInASetPlaceholder,
					Pelvazo.Query.QueryText.Error_Query );
			}

			// we're ready to add the sets - remembering the current drop position
			string key = targetPlaceholder.Field;
			// The index is computed after the wrappers are in place, so positions in the target
			// list still count the slots of moved originals.
			int index = -1;

			if ( targetTemplateInstance.GetInstanceValue( key ) is Pelvazo.Query.QueryParts.SetList targetSetList )
			{
				index = Context.GetDropIndex( targetSetList.Sets );
			}

			try
			{
				// The index computed above is replaced by the insert position the builder reports.
				index = Context.GetQueryBuilder( targetTemplateInstance ).AddToSetList( key, new Pelvazo.Query.QueryParts.SetList( setsToAdd ), index );
			}
			catch
			{
				// put things back where we found them
				if ( sourceFromSameTemplateInstance )
				{
					foreach ( Tuple<Pelvazo.Query.QueryParts.IQueryPart, Pelvazo.Query.QueryParts.QueryPartWrapper> wrapper in
						sourceQueryParts.PairWith( queryPartWrappers ) )
					{
						// Each wrapper is swapped back for its original, in the same pairwise
						// order. The rethrow below then keeps the original exception and stack.
						TemplateInstanceDropContext.ReplaceQueryPartWithoutValidating( wrapper.Item2, wrapper.Item1, targetTemplateInstance );
					}
				}

				throw;
			}

			if ( !autoDelete )
			{
				// clean up
				if ( queryPartWrappers != null )
				{
					// Removing the wrappers by Guid completes the move, so each original now sits
					// only at the drop position.
					foreach ( Pelvazo.Query.QueryParts.QueryPartWrapper wrapper in queryPartWrappers )
					{
						sourcePlaceholderHelper.RemoveQueryPart( wrapper.Guid, true );
					}
				}

				if ( sourceFromSameTemplateInstance )
				{
					// Only parts moved within the same template instance are flagged as reordered.
					newQueryParts.ForEach( qp => Pelvazo.Query.QueryParts.QueryPart.SetReordered( qp, true ) );
				}
			}

			// The last argument is true only for same-template-instance moves, the one case where
			// wrappers were created and removed here.
			return new QueryPartMoveResult( setsToAdd, index, !autoDelete && queryPartWrappers != null );
		}

		/// <summary>
		/// Paste converts every part to a set, appends them as one SetList with index -1, and
		/// reports the builder's returned index along with the sets as new tabs.
		/// </summary>
		public override QueryModificationResult HandlePaste( IReadOnlyList<Pelvazo.Query.QueryParts.IQueryPart> queryParts )
		{
			string key = Context.TargetTemplateInstancePlaceholder.Field;
			PlaceholderHelper.EnsureDesignerQueryState();

			Pelvazo.Query.QueryParts.TypedTemplateInstance targetTemplateInstance = Context.GetTargetTemplateInstance();
			List<Pelvazo.Query.QueryParts.ISet> setsToAdd = (
				from qp in queryParts
				select Pelvazo.Query.QueryParts.QueryPart.ToSet( qp )
			).ToList();

			// all sets convert, or barf
			if ( setsToAdd.Any( s => s == null ) )
			{
				throw new LocalizedException( "Invalid query part dropped on SetList placeholder",
					TemplateInstanceEditorText.ErrorMessage_OnlySetsCanBePlacedInASetPlaceholder,
					Pelvazo.Query.QueryText.Error_Query );
			}

			int index = Context.GetQueryBuilder( targetTemplateInstance ).AddToSetList( key, new Pelvazo.Query.QueryParts.SetList( setsToAdd ), -1 );

			QueryModificationResult result = new QueryModificationResult();
			result.NewTabs.AddRange( setsToAdd );
			result.InsertIndex = index;

			return result;
		}
	}
}
