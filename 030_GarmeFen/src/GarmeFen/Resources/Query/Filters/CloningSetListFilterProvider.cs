/*
 * Supplies set-list filters by catalog as its base provider does, but passes each catalog's set
 * lists through QueryPart.CloneForExternalUse together with the query given at construction before
 * returning them.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Filters
{
    internal class CloningSetListFilterProvider : SetListFilterProvider
    {
        /// <summary>
        /// This is set once by either constructor, and SetsForCatalog only reads it when it clones
        /// the set lists.
        /// </summary>
        private readonly Pelvazo.Query.IMdxQuery _query;
        public CloningSetListFilterProvider(IEnumerable<SetList> setLists, IDatabaseConnectionInfo connection, Pelvazo.Query.IMdxQuery query)
            : base(setLists, connection)
        {
            _query = query;
        }

        public CloningSetListFilterProvider(SetList setList, IDatabaseConnectionInfo connection, Pelvazo.Query.IMdxQuery query)
            : base(setList, connection)
        {
            _query = query;
        }

        protected override IEnumerable<SetList> SetsForCatalog(string catalog)
        {
            return QueryPart.CloneForExternalUse(base.SetsForCatalog(catalog), _query);
        }
    }
}
