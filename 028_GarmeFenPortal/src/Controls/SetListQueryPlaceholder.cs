using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Represents a typed placeholder that presents a list of sets.
    /// </summary>
    [Serializable]
    public class SetListQueryPlaceholder : TypedQueryPlaceholder
    {
        /// <summary>
        /// Special case for sets for rows and columns.  When the user pushes all
        /// sets, do we just insert the set into the set at the end of the placeholder
        /// or do we overwrite the placeholder's contents with the new set.  We overwrite
        /// rows and columns because that was pre-existing behavior that represented
        /// pretty well.  But not when it comes to set-based Where.
        /// </summary>
        public bool RowsColumns
        {
            get;
            set;
        }

        /// <summary>
        /// A special boolean used for determining what to show when dragging kpi's to the where on
        /// cube designer. If this is set to true - it will not show any every single kpic object
        /// in the designer bar graph, and instead it will collapse all of them into a single filter option.
        /// </summary>
        public bool Filter
        {
            get; set;
        }

        public GetSetListDataSource GetSetListDataSource { get; }
        public GetAddSet GetAddSet { get; private set; }
        public GetAddSets GetAddSets { get; private set; }

        /// <summary>
        /// Creates the placeholder.  The delegates must be static so that the
        /// placeholder can be serialized.
        /// </summary>
        public SetListQueryPlaceholder(QueryPlaceholder queryPlaceholder, GetSetListDataSource getSetListDataSource,
            GetAddSet getAddSet, GetAddSets getAddSets, InlineTemplateType templates) :
            base(queryPlaceholder, templates)
        {
            // Delegates with a target would pull the instance into serialization; static delegates
            // keep this [Serializable] placeholder storable in state.
            if (getSetListDataSource.Target != null) { throw new ArgumentException("Delegate function must be static.", "getSetListDataSource"); }
            if (getAddSet.Target != null) { throw new ArgumentException("Delegate function must be static.", "getAddSet"); }
            if (getAddSets.Target != null) { throw new ArgumentException("Delegate function must be static.", "getAddSets"); }
            GetSetListDataSource = getSetListDataSource;
            GetAddSet = getAddSet;
            GetAddSets = getAddSets;
        }

        /// <summary>
        /// Returns 1 part for this placeholder.  If there is more than one part, it is combined into a single set-list-type query part.
        /// </summary>
        public override IQueryPart GetAsSingleQueryPart(IReadOnlyList<IQueryPart> queryParts)
        {
            return GetAsSingleSetOrSetList(queryParts);
        }

        /// <summary>
        /// Returns sets/setlists
        /// </summary>
        public static IQueryPart GetAsSingleSetOrSetList(IReadOnlyList<IQueryPart> queryParts)
        {
            // Zero parts or more than one part become a SetList, each converted to a set; an empty
            // input therefore yields an empty SetList rather than throwing.
            if (!queryParts.IsSingular())
            {
                return new SetList(queryParts.Select(QueryPart.ToSet));
            }
            // Exactly one part is returned as is, without wrapping it into a set.
            return queryParts.Single();
        }

        public override void UpdatePlaceholderControl(QueryPlaceholder queryPlaceholder, string statePocketKey,
            int size)
        {
            base.UpdatePlaceholderControl(queryPlaceholder, statePocketKey, size);
            // Set after the base update, which clears the control, so the flag applies to the
            // refreshed control.
            queryPlaceholder.EnableClientSideSelection = true;
        }

        public override IEnumerable<IQueryPart> GetTabQueryParts(PlaceholderHelper helper)
        {
            // Wrapper parts are not shown as tabs; only the real sets become tabs.
            return GetSetListDataSource(helper.DisplayQuery).Sets.Where(s => !(s is QueryPartWrapper));
        }

        public override FieldType FieldType
        {
            get { return FieldType.SetListField; }
        }

        public override IQueryPart WrapForPlaceholder(IQueryPart queryPart)
        {
            // Anything dropped here is converted to a set so it fits in the set list.
            return QueryPart.ToSet(queryPart);
        }
    }
}
