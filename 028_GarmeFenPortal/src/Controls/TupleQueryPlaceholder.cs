/*
 * Shows and accepts the members of one tuple in the query designer. A static function picks the
 * tuple out of the display query, and its members become tabs, with wrapper parts skipped. A
 * dropped part is turned into a set component before it is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// A typed placeholder for displaying and dropping tuple query parts.
    /// </summary>
    [Serializable]
    public class TupleQueryPlaceholder : TypedQueryPlaceholder
    {
        private GetTupleDataSource _getTupleDataSource;

        public GetTupleDataSource GetTupleDataSource { get { return _getTupleDataSource; } }

        public TupleQueryPlaceholder(QueryPlaceholder queryPlaceholder, GetTupleDataSource getTupleDataSource, InlineTemplateType templates) :
            base(queryPlaceholder, templates)
        {
            // Rejects instance-method delegates, because a static method's delegate has a null
            // Target and this object is serializable.
            if (getTupleDataSource.Target != null) { throw new ArgumentException("Delegate function must be static.", "getTupleDataSource"); }
            _getTupleDataSource = getTupleDataSource;
        }

        public override IEnumerable<IQueryPart> GetTabQueryParts(PlaceholderHelper helper)
        {
            // Parts that are QueryPartWrapper are skipped, so they get no tab.
            return _getTupleDataSource(helper, helper.DisplayQuery).Members.Where(m => !(m is QueryPartWrapper));
        }

        public override FieldType FieldType
        {
            get { return FieldType.TupleField; }
        }

        public override IQueryPart WrapForPlaceholder(IQueryPart queryPart)
        {
            return QueryPart.ToSetComponent(queryPart);
        }
    }
}
