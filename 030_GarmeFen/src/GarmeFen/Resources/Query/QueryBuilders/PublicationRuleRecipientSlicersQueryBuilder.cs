/*
 * Keeps a set list's contents on one hierarchy that is not from the measures dimension. Both ways
 * of adding, a single set or a whole set list, go through ValidateSingleDimension before the base
 * builder adds anything. That method first rejects a target list that is already multi-dimensional
 * or measures-only. It then calculates the incoming part's dimensionality and compares it with the
 * list's.
 */
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryBuilders
{
    public class
        PublicationRuleRecipientSlicersQueryBuilder : SetListQueryBuilder
    {
        public PublicationRuleRecipientSlicersQueryBuilder(SetListQuery query, ICubeConnectionInfo connectionInfo)
            : base(query, connectionInfo)
        {
        }

        public override int AddToSetList(SetList setList, ISet set, int index)
        {
            // A failed check throws before the base add, so the set list is left unchanged.
            ValidateSingleDimension(setList, set);
            return base.AddToSetList(setList, set, index);
        }

        public override int AddSetListSets(SetList sets, int index)
        {
            // The incoming SetList is itself treated as one query part and checked as a whole
            // against the query's existing list.
            ValidateSingleDimension(SetListQuery.SetList, sets);
            return base.AddSetListSets(sets, index);
        }

        private void ValidateSingleDimension(SetList setList, IQueryPart queryPart)
        {
            if (setList.Dimensionality.Count > 1)
            {
                throw new OlapException("SetList already has multiple dimensionality",
                    QueryText.Error_MultiDimensionNotAllowed);
            }
            if (QueryPart.IsMeasuresOnly(setList.Dimensionality))
            {
                throw new OlapException("SetList is using the measuer dimension",
                    QueryText.Error_MeasuresNotAllowed);
            }
            // The checks below read queryPart.Dimensionality, so that value is calculated first
            // against the current query and connection.
            MdxQuery.CalculateDimensionality(queryPart, Connection, Query, false);
            EnsureSingleHierarchy(setList, queryPart);
        }

        public static void EnsureSingleHierarchy(SetList singleHierarchySetList, IQueryPart queryPart)
        {
            if (queryPart.Dimensionality.Count > 1)
            {
                throw new OlapException("Cannot add queryPart with multiple dimensionality",
                    QueryText.Error_MultiDimensionNotAllowed);
            }
            if (QueryPart.IsMeasuresOnly(queryPart.Dimensionality))
            {
                throw new OlapException("Cannot add queryPart with Measures dimension",
                    QueryText.Error_MeasuresNotAllowed);
            }
            // The union counts distinct hierarchies across the list and the part. For example, an
            // empty list plus one hierarchy gives 1 and passes, while two different hierarchies
            // give 2 and throw.
            if (singleHierarchySetList.Dimensionality.Union(queryPart.Dimensionality).CountGreaterThan(1))
            {
                throw new OlapException("Cannot add a queryPart from a different dimension",
                    QueryText.Error_MultiDimensionNotAllowed);
            }
        }
    }
}
