/*
 * Moves one hierarchy up from a given level by wrapping the sets it receives in the
 * DrillUpFromLevel system template. The level supplies both the hierarchy and the caption in the
 * new set's name.
 */
namespace GarmeFen.Resources.CellSets.Drilling
{
    using System.Collections.Generic;
    using Pelvazo.Text;

    public class DrillUpFromLevel : DrillAction
    {
        private Pelvazo.Query.CubeModel.IPelvazoLevel level;

        public DrillUpFromLevel(Pelvazo.Query.CubeModel.IPelvazoLevel level)
        {
            this.level = level;
        }

        protected override string Hierarchy => level.HierarchyUniqueName;

        protected override IEnumerable<Pelvazo.Query.QueryParts.ISet> DrillSets(IEnumerable<Pelvazo.Query.QueryParts.ISet> hierarchySets)
        {
            var drillSet = Pelvazo.Query.QueryParts.SystemTemplate
                .DrillUpFromLevel(
                    new Pelvazo.Query.QueryParts.SetList(hierarchySets),
                    new Pelvazo.Query.QueryParts.Level(level.UniqueName, level.HierarchyUniqueName));
            // The localized Label_DrillUpFrom pattern is filled with the level's caption, so the
            // set's name shows which level was left.
            drillSet.Name = new GarmeFen.Core.Localization.LocalizableString(CellSetResourceText.Label_DrillUpFrom.FormatWith(level.Caption));

            yield return drillSet;
        }
    }
}
