using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Kpis
{
    /// <summary>
    /// A read-through view over a KpiResult, paired with its KPI. Anchor and InvalidAnchor writes
    /// go straight to the wrapped result.
    /// </summary>
    public class KpiSnapshot : IKpiRenderable, IKpiResult
    {
        private readonly IKpiResult _kpiResult;
        private readonly IKpi _kpi;

        public IKpiResult KpiResult => _kpiResult;
        public IKpi Kpi => _kpi;

        /// <summary>
        /// Starts from an empty KpiResult, for a KPI that has not been evaluated yet.
        /// </summary>
        public KpiSnapshot(IKpi kpi)
        {
            _kpi = kpi;
            _kpiResult = new KpiResult();
        }

        /// <summary>
        /// The result is wrapped, not copied, so any change made through the snapshot also shows in
        /// the original result.
        /// </summary>
        public KpiSnapshot(IKpi kpi, IKpiResult result)
        {
            _kpi = kpi;
            _kpiResult = result;
        }

        #region IKpiResult Members

        /// <summary>
        /// Return the Actual value
        /// </summary>
        public FormattedNumber Actual
        {
            get { return _kpiResult.Actual; }
        }

        /// <summary>
        /// Return a concatenated string of all the time members which are used for the ACtual Value
        /// </summary>
        public string TimeMembersOfActual
        {
            get { return _kpiResult.TimeMembersOfActual; }
        }

        /// <summary>
        /// Return the Anchor
        /// </summary>
        public FormattedNumber Anchor
        {
            get { return _kpiResult.Anchor; }
            set { _kpiResult.Anchor = value; }
        }

        /// <summary>
        /// Return a concatenated string of all the time members which are used for the Anchor value
        /// </summary>
        public string TimeMembersOfAnchor
        {
            get
            {
                return _kpiResult.TimeMembersOfAnchor;
            }
        }

        /// <summary>
        /// Sets or gets a flag which indicates that the anchor value is not valid for the KPI.
        /// </summary>
        public bool InvalidAnchor
        {
            get { return _kpiResult.InvalidAnchor; }
            set { _kpiResult.InvalidAnchor = value; }
        }

        /// <summary>
        /// A list of boundaries for the KPI
        /// </summary>
        /// <seealso cref="NamedKpiResult"/>
        public List<NamedKpiResult> Boundaries
        {
            // Returns the wrapped list itself, so the caller sees the same list that boundary
            // processing sorts and edits.
            get { return _kpiResult.Boundaries; }
        }

        public string Caption
        {
            get { return _kpiResult.Caption; }
        }

        /// <summary>
        /// Any additional pins the KPI may have
        /// </summary>
        public List<NamedKpiResult> OtherPins
        {
            get { return _kpiResult.OtherPins; }
        }

        /// <summary>
        /// Returns the previous Anchor.  This could be the value of the earler anchor
        /// or the evaluation of a previous query
        /// </summary>
        public FormattedNumber Previous
        {
            get { return _kpiResult.Previous; }
        }

        /// <summary>
        /// If the kpi's query was a previous query, this property will
        /// contain the previous value.
        /// </summary>
        public SerializableUnknownType<IKpiResult> PreviousResult
        {
            get { return _kpiResult.PreviousResult; }
        }

        /// <summary>
        /// If a kpi is evaluated with a sums pin,
        /// this value will contain the sum of the pin's value
        /// </summary>
        public FormattedNumber RollupValue
        {
            get { return _kpiResult.RollupValue; }
        }

        /// <summary>
        /// Returns the target value
        /// </summary>
        public FormattedNumber Target
        {
            get { return _kpiResult.Target; }
        }

        /// <summary>
        /// Returns a concatenated string of all the time members which
        /// are used in the Target value
        /// </summary>
        public string TimeMembersOfTarget
        {
            get { return _kpiResult.TimeMembersOfTarget; }
        }

        //This can either be a number in a fraction, or an actual number (if the value is weird)
        /// <summary>
        /// Returns the trend value
        /// </summary>
        public FormattedNumber Trend
        {
            get { return _kpiResult.Trend; }
        }

        public List<double?> History
        {
            get
            {
                return _kpiResult.History;
            }
        }

        public FormattedNumber Variance
        {
            get
            {
                return _kpiResult.Variance;
            }
        }

        #endregion
    }
}
