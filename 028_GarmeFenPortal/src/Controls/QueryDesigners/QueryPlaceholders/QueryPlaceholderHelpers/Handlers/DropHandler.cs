/*
 * Turns a drag-and-drop or paste onto a query placeholder into a QueryModificationResult.
 * HandleDrop dispatches on the context's source type to tab, dimension-tree, placeholder or
 * resource handlers. Subclasses supply the abstract handlers and may override the tab ones, which
 * by default funnel a single part into the multiple-part path, and that path throws. Shared
 * helpers check dropped resources, named sets and calculated members against the target
 * placeholder's connection, then wrap them. Right-click drops go through a context-menu path that
 * inserts the part in designer mode and asks for a menu. Connection, cube definition and queries
 * are all read through the PlaceholderHelper held by the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Amo;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Utilities;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    /// <summary>
    /// TContext fixes the concrete drop context, so subclasses can read its extra members through
    /// Context without casting.
    /// </summary>
    public abstract class DropHandler<TContext> : IDropHandler
        where TContext : DropContext
    {
        protected DropHandler(TContext context)
        {
            Context = context;
        }

        protected TContext Context { get; }

		public virtual QueryModificationResult HandleDrop()
		{
			// Any source type other than the three named cases falls through to
			// HandleResourceDrop.
			switch (Context.SourceType)
			{
				case TabDropSource.DimensionTree:
					return HandleDimensionTreeDrop();
				case TabDropSource.Tab:
					return HandleTabDrop();
                case TabDropSource.Placeholder:
					return HandlePlaceholderDrop();
                default:
					return HandleResourceDrop();
			}
		}

        private QueryModificationResult HandleTabDrop()
        {
            IReadOnlyList<IQueryPart> sourceQueryParts = Context.GetSourceQueryParts();
            // When IsSingular holds, the lone part goes to HandleSingleTabDrop; otherwise the
            // whole list goes to HandleMultipleTabDrop.
            return sourceQueryParts.IsSingular()
                       ? HandleSingleTabDrop(sourceQueryParts.Single())
                       : HandleMultipleTabDrop(sourceQueryParts);
        }

        /// <summary>
        /// The single part is wrapped in a one-element list, so a subclass that overrides only
        /// HandleMultipleTabDrop handles both cases; if neither is overridden, every tab drop
        /// throws.
        /// </summary>
        protected virtual QueryModificationResult HandleSingleTabDrop(IQueryPart sourceQueryPart)
        {
            return HandleMultipleTabDrop(new[] { sourceQueryPart }.ToList());
        }

        protected virtual QueryModificationResult HandleMultipleTabDrop(IReadOnlyList<IQueryPart> sourceQueryParts)
        {
	        // Default refusal of tab drops; a placeholder that accepts them must override this or
	        // HandleSingleTabDrop.
	        throw new LocalizedException("Placeholder doesn't allow multiple tab drops", TemplateInstanceEditorText.ErrorMessage_AcceptsOnlySingleItemAtATime, Pelvazo.Query.QueryText.Error_Query);
        }

        protected abstract QueryModificationResult HandleDimensionTreeDrop();

        protected abstract QueryModificationResult HandlePlaceholderDrop();

        protected abstract QueryModificationResult HandleResourceDrop();

        public abstract QueryModificationResult HandlePaste(IReadOnlyList<IQueryPart> queryParts);

        protected PlaceholderHelper PlaceholderHelper => Context.TargetPlaceholderHelper;

        protected string StatePocketKey => PlaceholderHelper.StatePocketKey;

        private ICubeConnectionInfo Connection => PlaceholderHelper.Connection;

        protected ICubeDefinition CubeDefinition => PlaceholderHelper.CubeDefinition;

        protected MdxQuery Query => PlaceholderHelper.Query;

        protected MdxQuery DisplayQuery => PlaceholderHelper.DisplayQuery;

        protected MdxQuery DesignerQuery
        {
            get { return PlaceholderHelper.DesignerQuery; }
            set { PlaceholderHelper.DesignerQuery = value; }
        }

        /// <summary>
        /// wrap turns the ResourcePart into the part type the placeholder stores, and the delegate
        /// inserts it and returns the insert index; its designer flag is false on a normal drop and
        /// true on the right-click path.
        /// </summary>
        protected QueryModificationResult ResourcePartDrop<T>(Resource resource,
                                                              Func<ResourcePart, T> wrap,
                                                              AddQueryPartToTargetPlaceholder<T> addQueryPartToTargetPlaceholder)
            where T : class, IQueryPart
        {
            // Only an Analysis whose DisplayChart is false is refused here; other resource types
            // pass this check.
            if (resource.IfIs((Analysis a) => !a.DisplayChart))
            {
                throw new LocalizedException("User dropped a chart-less Analysis onto an axis placeholder.", QueryPlaceholderText.Error_NoChart);
            }
            // The cast requires the resource to be an OlapResource; any other type throws
            // InvalidCastException before the connection keys are compared.
            if (!((OlapResource)resource).Connection.Key().Equals(Connection.Key()))
            {
                throw new LocalizedException("User dropped a resource onto an axis placeholder, but it has an incompatible connection.",
                                             QueryPlaceholderText.Error_ConnectionMismatch);
            }
            // The reference carries only the resource Id, with null as its second argument.
            var resourcePart = new ResourcePart(new ResourceReference<Resource>(resource.Id, null));
            // Only a type name of exactly Kpi switches the part to inline value display.
            if (resource.ResourceTypeName == "Kpi")
            {
                resourcePart.DisplayType = InlineResourceDisplay.Value;
            }
            var wrappedPart = wrap(resourcePart);
            // The wrapped part is flagged as modified before either insertion path runs.
            QueryPart.SetModified(wrappedPart, true);
            // A right-click drop skips the normal insert: the part is added in designer mode, and
            // the result asks for a context menu instead of listing a new tab.
            if (Context.IsRightClick)
            {
                return HandleContextMenuDrop(addQueryPartToTargetPlaceholder, wrappedPart);
            }
            // For a normal drop, the part is inserted with designer false and reported as a new
            // tab at the returned index.
            int insertIndex = addQueryPartToTargetPlaceholder(wrappedPart, false);
            return new QueryModificationResult
            {
                InsertIndex = insertIndex,
                NewTabs = { wrappedPart }
            };
        }

        protected PelvazoNamedSetInstance CreateNamedSetInstance(PelvazoNamedSet resource)
        {
            // A named set with a null connection is accepted; a set is rejected only when its
            // database name differs from the target connection's, by ordinal string comparison.
            if (resource.Connection != null && resource.Connection.DatabaseName != Connection.DatabaseName)
            {
                throw new LocalizedException("Named set from different cube dropped on placeholder", TemplateInstanceEditorText.ErrorMessage_NamedSetDoesNotMatchCube, Pelvazo.Query.QueryText.Error_Query);
            }
            return new PelvazoNamedSetInstance(new ResourceReference<PelvazoNamedSet>(resource.Id, null));
        }

        protected PelvazoCalculatedMemberInstance CreateCalculatedMemberInstance(PelvazoCalculatedMember resource)
        {
            // Uses the same rule as for named sets: a null connection passes, and a differing
            // database name throws.
            if (resource.Connection != null && resource.Connection.DatabaseName != Connection.DatabaseName)
            {
                throw new LocalizedException("Calculated member from different cube dropped on placeholder", TemplateInstanceEditorText.ErrorMessage_CalculatedMemberDoesNotMatchCube, Pelvazo.Query.QueryText.Error_Query);
            }
            return new PelvazoCalculatedMemberInstance(new ResourceReference<PelvazoCalculatedMember>(resource.Id, null));
        }

        // The following festival of casting is necessary to satisfy all generic type constraints

        protected delegate int AddQueryPartToTargetPlaceholder<T>(T queryPart, bool designer)
            where T : IQueryPart;

        /// <summary>
        /// Forwards a one-element array to the list overload.
        /// </summary>
        protected QueryModificationResult HandleContextMenuDrop<T>(AddQueryPartToTargetPlaceholder<T> addQueryPartToTargetPlaceholder,
                                                                   IQueryPart queryPart)
            where T : class, IQueryPart
        {
            return HandleContextMenuDrop(addQueryPartToTargetPlaceholder, new[] { queryPart });
        }

        protected QueryModificationResult HandleContextMenuDrop<T>(AddQueryPartToTargetPlaceholder<T> addQueryPartToTargetPlaceholder,
                                                                   IReadOnlyList<IQueryPart> queryParts)
            where T : class, IQueryPart
        {
            // Several parts are merged into one by the source placeholder, so the context-menu
            // path always works on a single part.
            var queryPart = GetAsSingleQueryPart(queryParts);
            // If the wrapper is not a T, the cast yields null, which is reported below as an
            // InvalidOperationException.
            var wrappedPart = GetQueryPartWrapperOnRightClick(queryPart) as T;
            if (wrappedPart == null)
            {
                throw new InvalidOperationException("QueryPartWrapper met an IQueryPart it couldn't wrap.");
            }
            // Add and then open context menu
            int insertIndex = addQueryPartToTargetPlaceholder(wrappedPart, true);
            // NewTabs stays empty here, unlike the normal resource drop, and OpenContextMenu tells
            // the caller to show the menu at the returned index.
            return new QueryModificationResult
            {
                OpenContextMenu = true,
                InsertIndex = insertIndex,
            };
        }

        private IQueryPart GetAsSingleQueryPart(IReadOnlyList<IQueryPart> queryParts)
        {
            return queryParts.IsSingular()
                ? queryParts.Single()
                : Context.SourcePlaceholder.GetAsSingleQueryPart(queryParts);
        }

        /// <summary>
        /// For each field typed Dimension or Attribute that names a dimension type, asks the AMO
        /// data manager for that type's default dimension or hierarchy and assigns it into the
        /// template instance. Fields of other types, and fields with no default found, are left as
        /// they are.
        /// </summary>
        protected void DefaultForDimensionAndAttributeType(TypedTemplateInstance typedTemplateInstance)
        {
            IAmoDataManager amoManager = AmoDataManagerFactory.CreateAmoDataManager(Connection);
            foreach (KeyValuePair<string, ExpressionTemplateField> kvp in typedTemplateInstance.Fields)
            {
                ExpressionTemplateField field = kvp.Value;
                // A fresh builder is created for each field, over the same Query, template
                // instance and connection.
                var queryBuilder = new TemplateInstanceQueryBuilder(Query, typedTemplateInstance, Connection);
                if (field.FieldType == FieldType.Dimension && field.DimensionType.IsNotEmpty())
                {
                    string dimension = amoManager.GetDefaultDimensionForDimensionType(field.DimensionType);
                    if (dimension.IsNotEmpty())
                    {
                        queryBuilder.AssignQueryPart(kvp.Key, new Dimension(dimension));
                    }
                }
                else if (field.FieldType == FieldType.Attribute && field.DimensionType.IsNotEmpty())
                {
                    string hierarchy = amoManager.GetDefaultHierarchyForDimensionType(field.DimensionType);
                    if (hierarchy.IsNotEmpty())
                    {
                        queryBuilder.AssignQueryPart(kvp.Key, new Hierarchy(hierarchy));
                    }
                }
            }
        }

        protected static QueryPartWrapper GetQueryPartWrapperOnRightClick(IQueryPart queryPart)
        {
            // Worked cases: a SetList holding one MemberSet with one member yields that member. A
            // SetList holding one other set yields that set, or the set's Member.Value if it is a
            // SetComponentContainerSet. A SetList with zero or several sets, and any part that is
            // not a SetList, is wrapped unchanged.
            queryPart.IfIs((SetList setList) =>
            {
                // If SetList only contains one set, and it's a member set, and it only contains one member,
                // unwrap the member set, to enable sorting on right click
                if (setList.Sets.Count == 1)
                {
                    var firstSet = setList.Sets[0] as MemberSet;
                    if (firstSet != null && firstSet.Members.Count == 1)
                    {
                        queryPart = firstSet.Members[0];
                    }
                    else
                    {
                        queryPart = setList.Sets[0];
                        queryPart.IfIs((SetComponentContainerSet setComponentContainerSet) =>
                        {
                            queryPart = setComponentContainerSet.Member.Value;
                        });
                    }
                }
            });
            return new QueryPartWrapper(queryPart);
        }

        protected IReadOnlyList<IQueryPart> CreateReferencesAsRequired(IEnumerable<IQueryPart> sourceQueryParts)
        {
            // Each part is converted on its own, and the input order is kept.
            return sourceQueryParts.Select(CreateReferenceAsRequired).ToList();
        }

        protected IQueryPart CreateReferenceAsRequired(IQueryPart queryPart)
        {
            // Set wrappers are removed first, so the Guid lookup and the reference checks see the
            // inner part.
            queryPart = QueryPart.UnwrapSets(queryPart, false);
            if (DisplayQuery.FindQueryPart(queryPart.Guid, false) != null)
            {
                // It's already in the query -- the user likely dragged it from one placeholder to another,
                // so we need to add a reference.
                var referenceable = queryPart as IReferenceableSetComponent;
                // A referenceable set component is tried before the set check; a component that
                // cannot be referenced moves on to the IReferenceableSet test.
                if (referenceable != null && referenceable.CanBeReferenced)
                {
                    // The reference is held in a system template instance, named with the
                    // Reference_To text formatted with the referenced part's caption.
                    var tabWithReference = (MemberTemplateInstance) TemplateInstanceCreation.CreateTemplateInstance(SystemResources.ReferenceMember);
                    tabWithReference.SetInstanceValue("@ReferenceMember", new ReferenceMember(referenceable));
                    tabWithReference.Name = new LocalizableString(GarmeFen.Resources.Query.QueryText.Reference_To.FormatWith(QueryPart.GetCaption(referenceable, CubeDefinition, Query)));
                    return tabWithReference;
                }
                var setReference = queryPart as IReferenceableSet;
                if (setReference != null)
                {
                    var tabWithReference = (SetTemplateInstance) TemplateInstanceCreation.CreateTemplateInstance(SystemResources.ReferenceSet);
                    tabWithReference.SetInstanceValue("@ReferenceSet", new ReferenceSet(setReference));
                    tabWithReference.Name = new LocalizableString(GarmeFen.Resources.Query.QueryText.Reference_To.FormatWith(QueryPart.GetCaption(setReference, CubeDefinition, Query)));
                    return tabWithReference;
                }
                // Otherwise fall through to the old behavior
            }
            // Parts not yet in the query, and parts that cannot be referenced, are cloned and
            // given a new Guid, so the copy never shares the source's Guid in later FindQueryPart
            // lookups.
            var newQueryPart = QueryPart.Clone(queryPart);
            newQueryPart.Guid = Guid.NewGuid();
            return newQueryPart;
        }
    }
}
