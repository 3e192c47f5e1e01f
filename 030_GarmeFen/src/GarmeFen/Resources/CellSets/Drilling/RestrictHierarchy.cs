/*
 * Restricts one hierarchy to given members by wrapping its sets in the DrillDownRestriction system
 * template, with MembersSets turning the members into sets. The hierarchy comes from the first
 * restriction, so the collection must be non-empty.
 */
namespace GarmeFen.Resources.CellSets.Drilling
{
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Text;

    public class RestrictHierarchy : DrillAction
    {
        private readonly IReadOnlyCollection<Pelvazo.Query.CubeModel.IPelvazoMember> restrictions;

        public RestrictHierarchy(IReadOnlyCollection<Pelvazo.Query.CubeModel.IPelvazoMember> restrictions)
        {
            this.restrictions = restrictions;
        }

        protected override string Hierarchy => restrictions.First().Hierarchy;

        protected override IEnumerable<Pelvazo.Query.QueryParts.ISet> DrillSets(IEnumerable<Pelvazo.Query.QueryParts.ISet> hierarchySets)
        {
            var driverSet = Pelvazo.Query.QueryParts.SystemTemplate
                .DrillDownRestriction(
                    new Pelvazo.Query.QueryParts.SetList(hierarchySets),
                    MembersSets(restrictions));
            // The set is named by the member captions joined with commas, for example "USA,
            // Canada".
            driverSet.Name = new GarmeFen.Core.Localization.LocalizableString(restrictions.Select(m => m.Caption).Join(", "));
            yield return driverSet;
        }
    }
}
