namespace GarmeFen.Resources.Query.DomGenerators.KPI
{
    /// <summary>
    /// Implementation returns all kpi components
    /// </summary>
    public class AllComponentProvider : IKpiComponentProvider
    {
        /// <summary>
        /// Returns all KpiComponents
        /// </summary>
        public KpiComponents Components
        {
            // Returns every component flag regardless of scorecard settings.
            get { return KpiComponents.All; }
        }
    }
}
