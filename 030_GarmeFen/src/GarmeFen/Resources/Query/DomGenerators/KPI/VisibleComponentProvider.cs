using GarmeFen.Resources.Scorecards;

namespace GarmeFen.Resources.Query.DomGenerators.KPI
{
    /// <summary>
    /// Returns Kpi components available based on scorecard components
    /// that are set visible
    /// </summary>
    public class VisibleComponentProvider : IKpiComponentProvider
    {
        private readonly CompositeKpi m_scorecard;

        public VisibleComponentProvider (CompositeKpi scorecard)
        {
            m_scorecard = scorecard;
        }

        /// <summary>
        /// Based on scorecard returns kpi visible components
        /// </summary>
        public KpiComponents Components
        {
            get {
                // IsScorecard is always set; the other flags are added only for columns named
                // exactly as checked.
                KpiComponents components = KpiComponents.IsScorecard;

                // Column names are compared as fixed strings, so a renamed column would drop its
                // component.
                if (m_scorecard.VisibleColumns.Contains ("Previous")) {
                    components |= KpiComponents.Previous;
                }
                if (m_scorecard.VisibleColumns.Contains ("Trend")) {
                    components |= KpiComponents.Trend;
                }
                if (m_scorecard.VisibleColumns.Contains ("Variance")) {
                    components |= KpiComponents.Variance;
                }
                return components;
            }
        }
    }
}
