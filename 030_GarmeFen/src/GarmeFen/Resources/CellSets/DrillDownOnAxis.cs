/*
 * Drills down on one query axis by passing the axis's last hierarchy to the base AxisDrill. It
 * supplies the drill-down template id and the drill-up template id as the opposite, and wraps the
 * builder's template instance as the single resulting set.
 */
namespace GarmeFen.Resources.CellSets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using GarmeFen.Core.Resources.DataSources;
    using Pelvazo.Olap.Query;
    using Pelvazo.Query;
    using Pelvazo.Query.QueryParts;

    public class DrillDownOnAxis : AxisDrill
    {
        private readonly string _hierarchy;

        public DrillDownOnAxis(AnalysisQuery query, ICubeConnectionInfo connection, Axis axis) : base(axis, query, connection)
        {
            // This is null when the axis has no dimensionality entries.
            _hierarchy = axis.Dimensionality.LastOrDefault();
        }

        protected override string Hierarchy => _hierarchy;

        public void DrillDown()
        {
            Drill();
        }

        protected override Guid TemplateId => SystemResources.DrillDown;
        protected override Guid OppositeTemplateId => SystemResources.DrillUp;

        protected override IEnumerable<ISet> CreateDrillTemplateInstance(IEnumerable<ISet> sets)
        {
            yield return (ISet) CreateDrillBuilderForSets(sets).TemplateInstance;
        }
    }
}
