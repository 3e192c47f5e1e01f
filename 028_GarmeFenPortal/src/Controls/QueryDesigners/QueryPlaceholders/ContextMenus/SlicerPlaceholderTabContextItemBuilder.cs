/*
 * Builds the context-menu items for a slicer placeholder tab. When the context is a tab and none
 * of its query parts is a sub-cube filter, it appends slice-group type options to the base items.
 * Those options offer only the types every query part supports and mark the type the parts share
 * as selected.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus
{
    internal class SlicerPlaceholderTabContextItemBuilder : QueryPlaceholderTabContextItemBuilder
    {
        /// <summary>
        /// Kept as the derived context type so its slicer resource, cube definition and tab query
        /// parts are reachable.
        /// </summary>
        private readonly SlicerPlaceholderTabContext Context;
        
        public SlicerPlaceholderTabContextItemBuilder(SlicerPlaceholderTabContext context)
            : base(context)
        {
            Context = context;
        }

        public override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            // Sub-cube filter parts get no slice-group options; a single such part suppresses them
            // for the whole tab.
            if (Context.Kind == ContextKind.Tab &&
                Context.TabQueryParts.None(QueryPart.IsSubCubeFilter))
            {
                return base.GetItems()
                    .Concat(BuildSlicerTypeItems());                    
            }
            else
            {
                return base.GetItems();
            }
        }

        private IEnumerable<PelvazoOptionItemBase> BuildSlicerTypeItems()
        {
            SliceGroupTypes availableTypes = GetCommonAvailableSliceGroupTypes();
            SliceGroupTypes selectedType = GetCommonSliceGroupType();
            var builder = new SliceGroupOptionItemFolderBuilder(availableTypes, selectedType);

            return builder.Build();
        }

        private SliceGroupTypes GetCommonAvailableSliceGroupTypes()
        {
            // Starts from all flags set and ANDs in each part's available types, keeping only the
            // types every part allows. For example, 0b011 and 0b110 give 0b010. With no parts,
            // every flag stays set.
            return Context.TabQueryParts.Aggregate(~default(SliceGroupTypes), (commonAvailableTypes, queryPart) =>
                commonAvailableTypes & GetAvailableSliceGroupTypes(queryPart));
        }

        private SliceGroupTypes GetAvailableSliceGroupTypes(IQueryPart queryPart)
        {
            var contextDimensionality = new Dimensionality(queryPart.Dimensionality);
            // Candidate slice-group sets come from the cube connection and are filtered by this
            // part's dimensionality.
            var availableSliceGroupSets = Context.SlicerResource.GetAvailableSetQuery(Context.CubeDefinition.ConnectionKey)
                .SliceGroupSets(contextDimensionality);
            return SliceGroupTypeChooser.AvailableSliceGroupTypes(Context.SlicerResource, Context.CubeDefinition,
                    contextDimensionality, availableSliceGroupSets);
        }

        private SliceGroupTypes GetCommonSliceGroupType()
        {
            // Distinct makes parts that share a type count once before the result is reduced to a
            // single value.
            return Context.TabQueryParts
                    .Select(qp => GetSliceGroupType(qp.Dimensionality))
                    .Distinct()
                        .SingleOrDefaultIfMore();
        }

        private SliceGroupTypes GetSliceGroupType(IEnumerable<string> dimensionality)
        {
            return Context.SlicerResource.GetSliceGroupType(Context.CubeDefinition, dimensionality);
        }
    }
}
