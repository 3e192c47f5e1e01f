/*
 * Holds the clause parts of a SELECT for one table and builds them all at once. The static factory
 * constructs the object and then calls the virtual Build, which subclasses extend after calling
 * base. Every clause property and Parameters read fields set in Build, so they are only valid
 * after it has run. Parameters come only from the where clause, since that is the clause built
 * from the filter.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.OData.Edm;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData.MsSql
{
    public class ODataSourceQuery
    {
        private readonly TableId _table;
        private readonly IEdmModelMapping _mapping;
        private readonly EdmEntityType _entityType;
        protected readonly ODataQuery OdataQuery;

        private TopCount _top;
        private SelectColumns _columns;
        private FromClause _from;
        private WhereClause _where;
        private OrderByClause _orderBy;

        protected ODataSourceQuery(TableId table, IEdmModelMapping mapping, EdmEntityType entityType, ODataQuery odataQuery)
        {
            _table = table;
            _mapping = mapping;
            _entityType = entityType;
            OdataQuery = odataQuery;
        }

        public static ODataSourceQuery Build(TableId table, IEdmModelMapping mapping, EdmEntityType entityType, ODataQuery odataQuery)
        {
            var ret = new ODataSourceQuery(table, mapping, entityType, odataQuery);
            ret.Build();
            return ret;
        }

        protected virtual void Build()
        {
            // The count includes the skipped rows because this query has no offset, so they must
            // be fetched before they can be dropped. For example, Top 10 with Skip 20 gives 30,
            // and a missing Skip counts as 0.
            _top = new TopCount(OdataQuery.Top + (OdataQuery.Skip ?? 0));
            _columns = new SelectColumns(_mapping, _entityType, OdataQuery.Select);
            _from = new FromClause(_table);
            _where = WhereClause.Build(_mapping, _entityType, OdataQuery.Filter);
            _orderBy = new OrderByClause(_mapping, _entityType, OdataQuery.OrderBy);

        }

        public IReadOnlyCollection<SqlParameter> Parameters => _where.Parameters;

        /// <summary>
        /// This is virtual so a subclass can drop TOP, as the direct query does when it pages with
        /// an offset.
        /// </summary>
        public virtual string Top => _top.ToString();

        public string Columns => _columns.ToString();

        public string From => _from.ToString();

        public string Where => _where.ToString();

        public string OrderBy => _orderBy.ToString();
    }
}
