/*
 * Inserts query parts into formulas, tuples and set lists at a given index. The Tuple alias
 * selects the query-parts Tuple rather than System.Tuple.
 */
using Pelvazo.Query.QueryParts;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace GarmeFen.Resources.Query.QueryBuilders
{
    public interface IQueryPartBuilder
    {
        IQueryPart AddToFormula(Formula formula, bool wrapNumericTemplatesInFormulaMembers, IQueryPart queryPart, int index);
        void AddToTuple(Tuple tuple, ISetComponent setComponent, int index);
        /// <summary>
        /// The two AddToSetList overloads take either a whole SetList or a single ISet and both
        /// return an int.
        /// </summary>
        int AddToSetList(SetList setList, SetList setListToAdd, int index);
        int AddToSetList(SetList setList, ISet set, int index);
    }
}
