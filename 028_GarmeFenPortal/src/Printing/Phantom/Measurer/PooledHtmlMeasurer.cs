/*
 * Provides the four HTML measurements as one single-instance service. Each call borrows a
 * measurement app from the shared pool through a resource context and runs one measurement on that
 * app. The context is disposed when the call ends, whether the measurement returns or throws.
 */
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using GarmeFen.Resources.CellSets;
using GarmeFen.Portal.Printing.Resources.CellSets;
using GarmeFen.Portal.Printing.Resources.ReportPacks;
using GarmeFen.Portal.Printing.Resources.Scorecards;
using GarmeFen.Resources.Printing;
using Pelvazo.DependencyInjection;
using Pelvazo.Pooling;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    [SingleInstance( As = new[]{typeof(IScorecardHtmlMeasurer), typeof(IHtmlHeightMeasurer), typeof(IPivotTableHtmlMeasurer), typeof(IHeaderFooterHtmlMeasurer)})]
    public class PooledHtmlMeasurer : IHtmlHeightMeasurer, IScorecardHtmlMeasurer, IPivotTableHtmlMeasurer, IHeaderFooterHtmlMeasurer 
    {
        private readonly IPhantomMeasurementAppResourcePool _measurerPool;

        public PooledHtmlMeasurer(IPhantomMeasurementAppResourcePool measurerPool)
        {
            _measurerPool = measurerPool;
        }

        public ScorecardMeasurement MeasureScorecard(string html)
        {
            // The using block disposes the context even when measuring throws; the returned result
            // is produced before that disposal.
            using (IPooledResourceContext<PhantomMeasurementApp> context = this._measurerPool.GetResourceContext())
            {
                return context.Resource.MeasureScorecard(html);
            }
        }

        public PivotTableDimensions MeasurePivotTable(string html)
        {
            using (IPooledResourceContext<PhantomMeasurementApp> context = this._measurerPool.GetResourceContext())
            {
                return context.Resource.MeasurePivotTable(html);
            }
        }

        public Pixels MeasureHeight(string html)
        {
            using (IPooledResourceContext<PhantomMeasurementApp> context = this._measurerPool.GetResourceContext())
            {
                return context.Resource.MeasureHeight(html);
            }
        }

        public SectionMeasurements MeasureHeaderFooter(string html)
        {
            using (IPooledResourceContext<PhantomMeasurementApp> context = this._measurerPool.GetResourceContext())
            {
                return context.Resource.MeasureHeaderFooter(html);
            }
        }
    }
}
