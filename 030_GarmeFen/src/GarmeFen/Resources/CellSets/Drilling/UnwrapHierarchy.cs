/*
 * Undoes a drill by taking the one templated set it receives and returning the sets inside it.
 */
namespace GarmeFen.Resources.CellSets.Drilling
{
    using System.Collections.Generic;
    using System.Linq;

    public class UnwrapHierarchy : DrillAction
    {
        private readonly string hierarchy;

        public UnwrapHierarchy(string hierarchy)
        {
            this.hierarchy = hierarchy;
        }

        protected override string Hierarchy => hierarchy;

        protected override IEnumerable<Pelvazo.Query.QueryParts.ISet> DrillSets(IEnumerable<Pelvazo.Query.QueryParts.ISet> hierarchySets)
        {
            // Single throws unless exactly one set is given. The casts require a
            // SetTemplateInstance whose default field value is a SetList, and that list's sets
            // replace the wrapper.
            return ((Pelvazo.Query.QueryParts.SetList)((Pelvazo.Query.QueryParts.TemplateInstances.SetTemplateInstance)hierarchySets.Single()).DefaultFieldInstanceValue).Sets;
        }
    }
}
