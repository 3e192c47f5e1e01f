/*
 * Builds a SQL Server SELECT text from an OData query, reusing the base clauses and adding an
 * offset clause when the query skips rows. The factory runs Build before returning, and SqlQuery
 * relies on the clause fields that Build sets.
 */
using System.Data.SqlClient;
using Microsoft.OData.Edm;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData.MsSql
{
    public class ODataDirectQuery : ODataSourceQuery
    {
        private OffsetClause _offset;

        private ODataDirectQuery(TableId table, IEdmModelMapping mapping, EdmEntityType entityType, ODataQuery odataQuery) : base(table, mapping, entityType, odataQuery)
        {
        }

        public static ODataDirectQuery BuildDirectQuery(TableId table, IEdmModelMapping mapping, EdmEntityType entityType, ODataQuery odataQuery)
        {
            var ret = new ODataDirectQuery(table, mapping, entityType, odataQuery);
            ret.Build();
            return ret;
        }

        public string SqlQuery
        {
            get { return $"SELECT {Top} {Columns} {From} {Where} {OrderBy} {Offset}"; }
        }


        protected override void Build()
        {
            base.Build();

            if (OdataQuery.Skip.HasValue)
            {
                _offset = new OffsetClause(OdataQuery.Skip, OdataQuery.Top, int.MaxValue);
            }
        }

        /// <summary>
        /// With an offset present, the TOP text is emptied because SQL Server rejects TOP and
        /// OFFSET in the same SELECT. The row limit then comes from the offset clause.
        /// </summary>
        public override string Top => _offset != null ? string.Empty : base.Top;

        public string Offset => _offset?.ToString() ?? string.Empty;


    }
}
