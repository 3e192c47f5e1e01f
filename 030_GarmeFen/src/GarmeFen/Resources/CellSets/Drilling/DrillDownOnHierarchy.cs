/*
 * Drills down a whole hierarchy whose name is given at construction. The override merges all
 * incoming hierarchy sets into one set list and yields a single drill-down set over it.
 */
using System.Collections.Generic;
using Pelvazo.Query;


namespace GarmeFen.Resources.CellSets.Drilling;


public class DrillDownOnHierarchy(string hierarchy) : DrillAction
{
    #region ** methods: single ************************************************

    override protected IEnumerable<Pelvazo.Query.QueryParts.ISet> DrillSets(IEnumerable<Pelvazo.Query.QueryParts.ISet> hierarchySets)
    {
        // Exactly one set is yielded, however many hierarchy sets arrive.
        yield return Pelvazo.Query.QueryParts.SystemTemplate.DrillDown(new Pelvazo.Query.QueryParts.SetList(hierarchySets));
    }


    #endregion
    #region ** properties *****************************************************

    override protected string Hierarchy { get; } = hierarchy;


    #endregion
}
