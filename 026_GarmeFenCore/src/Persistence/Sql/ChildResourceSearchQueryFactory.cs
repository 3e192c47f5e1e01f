using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using Pelvazo.Caching;
using Pelvazo.Text;

namespace GarmeFen.Core.Persistence.Sql
{
    public class ResourceResult
    {
        public Guid ResourceId { get; set; }

        public Guid PolicyId { get; set; }

        public bool PolicyRoot { get; set; }

        public XElement Xml { get; set; }

        public Binary Version { get; set; }

        /// <summary>
        /// Filled only by the properties query; stays null for the plain child query.
        /// </summary>
        public int? ChildCount { get; set; }
    }


    /// <summary>
    /// Factory that creates Sql queries.
    /// </summary>
    class ChildResourceSearchQueryFactory
    {
        public SqlQuery CreateGetChildResourcesQuery(Guid parentResourceId, IEnumerable<ISearchFilter> searchFilters)
        {
            // ResourceXml has CDATA extended property, which Linq-2-Sql can't handle at all... so we cast it to XML
            var sql = "SELECT R.ResourceId, R.ResourceXml as Xml, R.PolicyId, R.PolicyRoot, R.Version\r\n" +
                      "FROM dbo.Resource AS R \r\n" +
                      "WHERE R.Deleted = 0";

            // The filters are materialised once so Any and Select do not enumerate the caller's
            // sequence twice.
            return Create("GetChildResources", sql, parentResourceId, searchFilters.ToList());
        }

        public SqlQuery CreateGetChildResourcePropertiesQuery(Guid parentResourceId, IEnumerable<ISearchFilter> searchFilters)
        {
			// ResourceProperties has CDATA extended property, which Linq-2-Sql can't handle at all... so we cast it to XML
			// Also adding the child resource count, to aid in iteration efficiency down stream...
			var sql = "SELECT R.ResourceId, R.ResourceProperties as Xml, R.PolicyId, R.PolicyRoot, R.Version,\r\n" +
                       "    (SELECT COUNT(*) FROM dbo.Resource R2 WHERE R2.ParentId = R.ResourceId AND R2.Deleted = 0) AS ChildCount\r\n" +
                      "FROM dbo.Resource AS R\r\n" +
                      "WHERE R.Deleted = 0";

            return Create("GetChildResourceProperties", sql, parentResourceId, searchFilters.ToList());
        }

        private SqlQuery Create(string name, string sql, Guid parentResourceId, IReadOnlyList<ISearchFilter> searchFilters)
        {
            var parameterValues = new List<object>();
            // make sure the query is limited to the requested parent resource (otherwise this will return all resources in the DB..)
            sql += " AND " + "ParentId" + " = {" + parameterValues.Count + "}";
            parameterValues.Add(parentResourceId);

            // apply filters from the request
            if (searchFilters.Any())
            {
                // Each filter appends its own values to parameterValues and must emit placeholders
                // matching their positions there; filters are applied in list order.
                sql += " AND " + searchFilters.Select(searchFilter => searchFilter.GetSqlFilter("R", parameterValues)).Join(" AND ");
            }

            // The cache key combines query name and parent id, so the two query kinds never share
            // a dependency for the same parent, while different filter sets do.
            return new SqlQuery(name, sql, parameterValues, CacheDependencies.GetCustomDependency(name + parentResourceId));
        }
    }
}
