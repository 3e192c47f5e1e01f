/*
 * Routes pastes and drops onto a placeholder that holds a single query part. Each entry point
 * checks that one item arrives and turns it into a query part: a dimension tree part, a calculated
 * member or named set instance, or a template instance. It then passes that part to the abstract
 * QueryPartQueryPlaceholderAssignQueryPart, which subclasses implement to store it in the target
 * placeholder. The QueryModificationResult that comes back tells the caller which placeholder to
 * repopulate, which tabs to open, or whether to open a context menu. Placeholder drops and
 * multiple-tab drops return an empty result and change nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Attributes;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.CellSets;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	/// <summary>
	/// Drop handler for query part query placeholders
	/// </summary>
	public abstract class QueryPartDropHandler<TContext> : DropHandler<TContext>
		where TContext : DropContext
	{
		#region Field: context

		/// <summary>
		/// Holds the same object the base class receives; HandlePaste reads it to name the target
		/// field type in its error message.
		/// </summary>
		private TContext context;

		#endregion

		#region Construction

		protected QueryPartDropHandler( TContext context ) : base( context )
		{
			this.context = context;
		}

		#endregion

		#region Method: dispatching methods

		/// <summary>
		/// Subclass hook that stores the part in the target placeholder; designer is true when the
		/// part was wrapped or needs an editor tab.
		/// </summary>
		protected abstract void QueryPartQueryPlaceholderAssignQueryPart( IQueryPart queryPart, bool designer );

		#endregion

		#region Method: HandlePlaceholderDrop

		/// <summary>
		/// An empty result means nothing is repopulated or opened.
		/// </summary>
		protected override QueryModificationResult HandlePlaceholderDrop()
		{
			return new QueryModificationResult();
		}

		#endregion

		#region Method: HandleMultipleTabDrop

		protected override QueryModificationResult HandleMultipleTabDrop( IReadOnlyList<IQueryPart> sourceQueryParts )
		{
			return new QueryModificationResult();
		}

		#endregion

		#region Method: HandlePaste

		/// <summary>
		/// Calculated member instances, named set instances and template instances get their own
		/// paths; any other schema part is treated like a regular dimension tree drop.
		/// </summary>
		public override QueryModificationResult HandlePaste( IReadOnlyList<IQueryPart> queryParts )
		{
			// More than one part is rejected outright, because the target holds only one.
			if ( queryParts != null && queryParts.Count > 1 )
				throw new LocalizedException( "Multiple query parts pasted onto a single query part placeholder", TemplateInstanceEditorText.ErrorMessage_OnlySingleItemPlaceholder, QueryText.Error_Query );

			// A null or empty list leaves firstQueryPart null, which matches no case and falls
			// through to the default exception.
			IQueryPart firstQueryPart = queryParts != null && queryParts.Count == 1 ? queryParts[0] : null;
			switch ( firstQueryPart )
			{
				case PelvazoCalculatedMemberInstance calculatedMemberInstance:
					return QueryPartQueryPlaceholderAddCalculatedMember( calculatedMemberInstance );
				case PelvazoNamedSetInstance namedSetInstance:
					return QueryPartQueryPlaceholderAddNamedSet( namedSetInstance );
				case TypedTemplateInstance templateInstance:
					return QueryPartQueryPlaceholderAddTemplate( templateInstance );
				case ISchemaPart _:
					return HandleDimensionTreeRegularDrop( firstQueryPart );
				default:
					throw new LocalizedException(
							 $"Invalid query part pasted onto {context.TargetPlaceholder.FieldType} placeholder",
							 GarmeFen.Resources.Query.QueryText.ErrorMessage_InappropriateItemForPlaceholder, QueryText.Error_Query );
			}
		}

		#endregion

		#region Method: HandleDimensionTreeDrop

		protected override QueryModificationResult HandleDimensionTreeDrop()
		{
			// The single-item check runs before any part is read, so an empty or multi-part
			// selection fails without changing the query.
			if ( !Context.DimensionTreeQueryParts.IsSingular() )
			{
				throw new LocalizedException( "Multiple dimension tree parts dropped on single query part placeholder", TemplateInstanceEditorText.ErrorMessage_OnlySingleItemPlaceholder, QueryText.Error_Query );
			}

			var firstQueryPart = Context.DimensionTreeQueryParts.First();

			if ( Context.IsRightClick )
				return HandleDimensionTreeRightClickDrop( firstQueryPart );
			else
				return HandleDimensionTreeRegularDrop( firstQueryPart );
		}

		/// <summary>
		/// Assigns the part directly with designer false and flags it as modified, so the target
		/// placeholder is redrawn from the query.
		/// </summary>
		protected QueryModificationResult HandleDimensionTreeRegularDrop( IQueryPart queryPart )
		{
			QueryPartQueryPlaceholderAssignQueryPart( queryPart, false );

			queryPart.SetModified( true );

			return new QueryModificationResult { RepopulatePlaceholders = { Context.TargetPlaceholder.PlaceholderGuid } };
		}

		/// <summary>
		/// Wraps the part first, assigns the wrapper with designer true, and asks the caller to
		/// open a context menu at insert index 0 instead of repopulating.
		/// </summary>
		protected virtual QueryModificationResult HandleDimensionTreeRightClickDrop( IQueryPart queryPart )
		{
			QueryPartWrapper wrapper = GetQueryPartWrapperOnRightClick( queryPart );

			QueryPartQueryPlaceholderAssignQueryPart( wrapper, designer: true );

			return new QueryModificationResult { InsertIndex = 0, OpenContextMenu = true };
		}

		#endregion

		#region Method: HandleResourceDrop

		[CanBeNull]
		protected override QueryModificationResult HandleResourceDrop()
		{
			// Only the first dropped resource id is used, and it is loaded for write as the
			// current user.
			var resourceId = Context.ResourceIds.First();
			var resource = SecureResourceService.Static.GetResourceForWrite( resourceId, (SecurityPrincipal)User.CurrentUser );

			switch ( resource )
			{
				// Because this case is tested first, the InsertFunction system resource is handled
				// here whatever its runtime type.
				case var _ when resource.Id == SystemResources.InsertFunction:
					return QueryPartQueryPlaceholderInsertFunctionDrop();
				case PelvazoCalculatedMember calculatedMember:
					return QueryPartQueryPlaceholderCalculatedMemberDrop( calculatedMember );
				case PelvazoNamedSet namedSet:
					return QueryPartQueryPlaceholderNamedSetDrop( namedSet );
				case ExpressionTemplate _:
					return QueryPartQueryPlaceholderTemplateDrop();
				// Analysis and Kpi resources share one path through ResourcePartDrop, which uses
				// each resource part unchanged as the query part.
				case Analysis _:
				case Kpi _:
					return QueryPartQueryPlaceholderResourcePartDrop(resource);
				default:
					throw new LocalizedException( "Invalid resource dropped on placeholder", GarmeFen.Resources.Query.QueryText.ErrorMessage_NotAValidResourceForThisField, QueryText.Error_Query );
			}
		}

		/// <summary>
		/// Builds a fresh instance from the resource, marks it modified, then follows the same
		/// assign path as a pasted instance.
		/// </summary>
		private QueryModificationResult QueryPartQueryPlaceholderCalculatedMemberDrop( PelvazoCalculatedMember calculatedMember )
		{
			var calculatedMemberInstance = CreateCalculatedMemberInstance( calculatedMember );

			calculatedMemberInstance.SetModified( true );

			return QueryPartQueryPlaceholderAddCalculatedMember( calculatedMemberInstance );
		}

		/// <summary>
		/// Defers to the context-menu flow and hands it AssignQueryPartToTargetPlaceholder as the
		/// callback that stores the chosen part.
		/// </summary>
		[CanBeNull]
		protected virtual QueryModificationResult QueryPartQueryPlaceholderInsertFunctionDrop()
		{
			return HandleContextMenuDrop<IQueryPart>( AssignQueryPartToTargetPlaceholder, InsertFunctionPlaceholder.Instance );
		}

		private QueryModificationResult QueryPartQueryPlaceholderAddCalculatedMember( [NotNull] PelvazoCalculatedMemberInstance calculatedMemberInstance )
		{
			QueryPartQueryPlaceholderAssignQueryPart( calculatedMemberInstance, false );

			return new QueryModificationResult { RepopulatePlaceholders = { Context.TargetPlaceholder.PlaceholderGuid } };
		}

		private QueryModificationResult QueryPartQueryPlaceholderNamedSetDrop( [NotNull] PelvazoNamedSet namedSet )
		{
			var namedSetInstance = CreateNamedSetInstance( namedSet );

			namedSetInstance.SetModified( true );

			return QueryPartQueryPlaceholderAddNamedSet( namedSetInstance );
		}

		private QueryModificationResult QueryPartQueryPlaceholderAddNamedSet( [NotNull] PelvazoNamedSetInstance namedSetInstance )
		{
			QueryPartQueryPlaceholderAssignQueryPart( namedSetInstance, false );

			return new QueryModificationResult { RepopulatePlaceholders = { Context.TargetPlaceholder.PlaceholderGuid } };
		}

		/// <summary>
		/// Builds the instance from the first dropped resource id, so a multi-resource drop uses
		/// only that one.
		/// </summary>
		private QueryModificationResult QueryPartQueryPlaceholderTemplateDrop()
		{
			var templateInstance = TemplateInstanceCreation.CreateTemplateInstance( Context.ResourceIds.First() );

			templateInstance.SetModified( true );

			return QueryPartQueryPlaceholderAddTemplate( templateInstance );
		}

		/// <summary>
		/// Only MemberTreeItem and Attribute fields accept templates, and only member templates are
		/// allowed. Anything else throws before the query is touched.
		/// </summary>
		private QueryModificationResult QueryPartQueryPlaceholderAddTemplate( [NotNull] TypedTemplateInstance typedTemplateInstance )
		{
			switch ( Context.TargetPlaceholder.FieldType )
			{
				case FieldType.MemberTreeItem:
				case FieldType.Attribute:
					break;
				default:
					throw new LocalizedException( "Template dropped on non-member single query part placeholder", TemplateInstanceEditorText.ErrorMessage_PlaceholderTypeDoesNotAcceptTemplates, QueryText.Error_Query );
			}

			var typedMemberTemplateInstance = typedTemplateInstance as MemberTemplateInstance;
			if ( typedMemberTemplateInstance == null )
				throw new LocalizedException( "Non-member template dropped on member placeholder", TemplateInstanceEditorText.ErrorMessage_MemberFieldOnlyAcceptsMemberTemplates, QueryText.Error_Query );

			// Fills in default dimension and attribute settings before deciding whether an editor
			// is needed.
			DefaultForDimensionAndAttributeType( typedMemberTemplateInstance );

			var placeholderGuid = Context.TargetPlaceholder.PlaceholderGuid;
			// When an editor is needed, the template is assigned in designer mode and returned
			// both as a new tab and as NewTemplateInstance. Otherwise it is only assigned and the
			// placeholder repopulated.
			if ( PlaceholderHelper.ShouldShowTemplateInstanceEditor( typedMemberTemplateInstance ) )
			{
				QueryPartQueryPlaceholderAssignQueryPart( typedMemberTemplateInstance, designer: true );
				return new QueryModificationResult
				{
					RepopulatePlaceholders = { placeholderGuid },
					NewTabs = { typedMemberTemplateInstance },
					NewTemplateInstance = typedMemberTemplateInstance
				};
			}
			else
			{
				QueryPartQueryPlaceholderAssignQueryPart( typedMemberTemplateInstance, designer: false );
				return new QueryModificationResult { RepopulatePlaceholders = { placeholderGuid } };
			}
		}

		private QueryModificationResult QueryPartQueryPlaceholderResourcePartDrop(Resource resource)
		{
			return ResourcePartDrop<IQueryPart>(resource, rp => rp, AssignQueryPartToTargetPlaceholder); 
		}

		/// <summary>
		/// Adapts the assign hook to the int-returning callback shape used by HandleContextMenuDrop
		/// and ResourcePartDrop; the constant 0 carries no position information.
		/// </summary>
		protected int AssignQueryPartToTargetPlaceholder( IQueryPart queryPart, bool designer )
		{
			QueryPartQueryPlaceholderAssignQueryPart( queryPart, designer );
			return 0;
		}

		#endregion
	}
}
