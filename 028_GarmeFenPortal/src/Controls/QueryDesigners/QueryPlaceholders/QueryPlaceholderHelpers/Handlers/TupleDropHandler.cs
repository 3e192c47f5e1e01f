/*
 * Sends every kind of drop onto a tuple placeholder to three operations that subclasses supply:
 * add a component at the drop position, move a part, and paste. The drop sources are
 * dimension-tree items, a tab, another placeholder, a resource, and pasted parts. Each path
 * enforces that a tuple takes one item at a time. It converts that item to an ISetComponent and
 * throws LocalizedException when that fails. Right-click drops go through HandleContextMenuDrop
 * rather than adding the part directly.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	public abstract class TupleDropHandler<TContext> : DropHandler<TContext> where TContext : DropContext
	{
		protected abstract int TupleQueryPlaceholderAddSetComponent( ISetComponent member, bool designer );

		protected abstract QueryPartMoveResult TupleQueryPlaceholderMoveMember( IQueryPart sourceQueryPart );

		protected abstract QueryModificationResult PasteMember( ISetComponent member );

		protected TupleDropHandler( TContext context ) : base( context ) { }

		/// <summary>
		/// A right-click passes the whole set list to the context menu after rejecting more than
		/// one set. Any other click must carry exactly one dimension-tree part.
		/// </summary>
		protected override QueryModificationResult HandleDimensionTreeDrop()
		{
			SetList sets = Context.DimensionTreeSets;

			if ( Context.IsRightClick )
			{
				if ( sets.Sets.Count > 1 )
				{
					throw new LocalizedException( "Multiple parts dropped on tuple placeholder",
						TemplateInstanceEditorText.ErrorMessage_TemplatesSingleSetAtATime,
						Pelvazo.Query.QueryText.Error_Query );
				}

				return HandleContextMenuDrop<ISetComponent>(
					TupleQueryPlaceholderAddSetComponent, sets );
			}

			IEnumerable<IQueryPart> parts = Context.DimensionTreeQueryParts;
			if ( parts.CountExceeds( 1 ) )
			{
				throw new LocalizedException( "Multiple parts dropped on tuple placeholder",
					TemplateInstanceEditorText.ErrorMessage_AcceptsOnlySingleItemAtATime,
					Pelvazo.Query.QueryText.Error_Query );
			}

			// Single() throws InvalidOperationException on an empty sequence, not
			// LocalizedException. The as-cast admits only parts that already implement
			// ISetComponent, with no ToSetComponent conversion.
			ISetComponent member = parts.Single() as ISetComponent;

			if ( member == null )
			{
				throw new LocalizedException( "Invalid query part dropped on tuple placeholder",
					TemplateInstanceEditorText.ErrorMessage_NotAValidObjectToPlaceInATuple,
					Pelvazo.Query.QueryText.Error_Query );
			}

			// The member is marked modified before it is added. The same happens for calculated
			// members and templates below.
			member.SetModified( true );

			int index = TupleQueryPlaceholderAddSetComponent( member, false );

			return new QueryModificationResult
			{
				InsertIndex = index,
				NewTabs = { member }
			};
		}

		protected override QueryModificationResult HandleSingleTabDrop( IQueryPart sourceQueryPart )
		{
			// right-click drops are references... nothing to move
			if ( Context.IsRightClick )
			{
				return HandleContextMenuDrop<ISetComponent>(
					TupleQueryPlaceholderAddSetComponent,
					CreateReferenceAsRequired( sourceQueryPart ) );
			}

			// A left-click moves the part through the subclass, which decides whether it is moved,
			// referenced or cloned.
			return new QueryModificationResult( TupleQueryPlaceholderMoveMember( sourceQueryPart ) );
		}

		protected override QueryModificationResult HandlePlaceholderDrop()
		{
			// A null query part from the source placeholder leads to an empty result, and nothing
			// is added.
			IQueryPart dropQueryPart = Context.SourcePlaceholder.GetPlaceholderQueryPart( PlaceholderHelper );

			if ( dropQueryPart != null )
			{
				IQueryPart createdQueryPart = CreateReferenceAsRequired( dropQueryPart );

				if ( Context.IsRightClick )
				{
					// On right-click the reference is wrapped and added with designer set to true.
					// The result only asks for the context menu and lists no new tabs.
					QueryPartWrapper wrapper = GetQueryPartWrapperOnRightClick( createdQueryPart );
					int index = TupleQueryPlaceholderAddSetComponent( wrapper, true );

					return new QueryModificationResult
					{
						InsertIndex = index,
						OpenContextMenu = true
					};
				}

				ISetComponent dropSetComponent = createdQueryPart.ToSetComponent();
				if ( dropSetComponent == null )
				{
					throw new LocalizedException( "Invalid query part dropped on tuple placeholder",
						TemplateInstanceEditorText.ErrorMessage_NotAValidObjectToPlaceInATuple,
						Pelvazo.Query.QueryText.Error_Query );
				}

				return new QueryModificationResult
				{
					NewTabs = { createdQueryPart },
					InsertIndex = TupleQueryPlaceholderAddSetComponent( dropSetComponent, false )
				};
			}

			// Reached only when the source placeholder produced no query part.
			return new QueryModificationResult();
		}

		protected override QueryModificationResult HandleResourceDrop()
		{
			// Only the first resource id is used. The InsertFunction id is checked before the type
			// tests, and any type not matched throws.
			Resource resource = SecureResourceService.Static.GetResourceForWrite( Context.ResourceIds.First(), User.CurrentUser );

			if ( resource.Id == Pelvazo.Query.SystemResources.InsertFunction )
			{
				return TupleQueryPlaceholderInsertFunctionDrop();
			}

			if ( resource is PelvazoCalculatedMember )
			{
				return TupleQueryPlaceholderCalculatedMemberDrop( resource );
			}

			if ( resource is ExpressionTemplate )
			{
				return TupleQueryPlaceholderTemplateDrop();
			}

			if ( resource is GarmeFen.Resources.CellSets.Analysis || resource is GarmeFen.Resources.Kpis.Kpi )
			{
				return TupleQueryPlaceholderResourcePartDrop( resource );
			}

			throw new LocalizedException( "Invalid resource dropped on tuple placeholder",
				GarmeFen.Resources.Query.QueryText.ErrorMessage_NotAValidResourceForThisField,
				Pelvazo.Query.QueryText.Error_Query );
		}

		private QueryModificationResult TupleQueryPlaceholderInsertFunctionDrop()
		{
			return HandleContextMenuDrop<ISetComponent>(
				TupleQueryPlaceholderAddSetComponent, InsertFunctionPlaceholder.Instance );
		}

		private QueryModificationResult TupleQueryPlaceholderCalculatedMemberDrop( Resource resource )
		{
			// The cast is safe because this is only reached after the PelvazoCalculatedMember type
			// test in HandleResourceDrop.
			ISetComponent calculatedMemberInstance = CreateCalculatedMemberInstance( (PelvazoCalculatedMember) resource );
			calculatedMemberInstance.SetModified( true );

			int insertIndex = TupleQueryPlaceholderAddSetComponent( calculatedMemberInstance, false );

			return new QueryModificationResult
			{
				InsertIndex = insertIndex,
				NewTabs = { calculatedMemberInstance }
			};
		}

		private QueryModificationResult TupleQueryPlaceholderTemplateDrop()
		{
			// The instance is created from the first resource id and given dimension and attribute
			// defaults before it is converted to a member.
			TypedTemplateInstance templateInstance = TemplateInstanceCreation.CreateTemplateInstance( Context.ResourceIds.First() );
			templateInstance.SetModified( true );

			DefaultForDimensionAndAttributeType( templateInstance );

			ISetComponent templateAsMember = templateInstance.ToSetComponent();
			if ( templateAsMember == null )
			{
				throw new LocalizedException( "Invalid query part dropped on tuple placeholder",
					TemplateInstanceEditorText.ErrorMessage_NotAValidObjectToPlaceInATuple,
					Pelvazo.Query.QueryText.Error_Query );
			}

			QueryModificationResult result = new QueryModificationResult();
			result.NewTabs.Add( templateAsMember );

			// When the editor should be shown, the member is added with designer set to true. The
			// instance goes into the result as NewTemplateInstance, so the caller has it to open.
			if ( PlaceholderHelper.ShouldShowTemplateInstanceEditor( templateInstance ) )
			{
				result.InsertIndex = TupleQueryPlaceholderAddSetComponent( templateAsMember, true );
				result.NewTemplateInstance = templateInstance;
			}
			else
			{
				result.InsertIndex = TupleQueryPlaceholderAddSetComponent( templateAsMember, false );
			}

			return result;
		}

		private QueryModificationResult TupleQueryPlaceholderResourcePartDrop( Resource resource )
		{
			// Resource parts need no conversion, so the selector is the identity.
			return ResourcePartDrop<ISetComponent>( resource, rp => rp, TupleQueryPlaceholderAddSetComponent );
		}

		/// <summary>
		/// A null or empty list, a null part, or a part that will not convert all end at the final
		/// invalid-part exception. A list of more than one part gets its own message. For example,
		/// an empty list skips both checks and reaches the final throw.
		/// </summary>
		public override QueryModificationResult HandlePaste( IReadOnlyList<IQueryPart> queryParts )
		{
			if ( queryParts != null && queryParts.Count > 1 )
			{
				throw new LocalizedException( "Placeholder doesn't allow multiple query parts being pasted",
					TemplateInstanceEditorText.ErrorMessage_AcceptsOnlySingleItemAtATime,
					Pelvazo.Query.QueryText.Error_Query );
			}

			if ( queryParts?.Count == 1 )
			{
				IQueryPart pasteQueryPart = queryParts[0];
				if ( pasteQueryPart != null )
				{
					ISetComponent pasteMember = pasteQueryPart.ToSetComponent();
					if ( pasteMember != null )
					{
						return PasteMember( pasteMember );
					}
				}
			}

			throw new LocalizedException( "Invalid query part dropped on tuple placeholder",
				TemplateInstanceEditorText.ErrorMessage_NotAValidObjectToPlaceInATuple,
				Pelvazo.Query.QueryText.Error_Query );
		}
	}
}
