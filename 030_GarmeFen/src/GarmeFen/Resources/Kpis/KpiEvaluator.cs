/*
 * Runs KPI evaluation through a strategy, either the one passed in or the injected default, and
 * exposes a shared static instance for callers without dependency injection.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;

namespace GarmeFen.Resources.Kpis
{
    [SingleInstance(As=new[] {typeof(IKpiEvaluator)})]
    public class KpiEvaluator : IKpiEvaluator
    {
        private IKpiEvaluationStrategy defaultStrategy;

        public KpiEvaluator(IKpiEvaluationStrategy defaultStrategy)
        {
            this.defaultStrategy = defaultStrategy;
        }

        private static IKpiEvaluator _currentInstance;

        public static IKpiEvaluator Current
        {
            get
            {
                // The first read while unset builds an evaluator around
                // AdomdKpiEvaluationStrategy.Default. Setting null makes the next read build a
                // fresh one.
                return _currentInstance ?? (_currentInstance = new KpiEvaluator(AdomdKpiEvaluationStrategy.Default));
            }
            [param: AllowNull]
            set { _currentInstance = value; }
        }

        public static IKpiResult Evaluate(Kpi kpi, IKpiEvaluationStrategy strategy = null)
        {
            return Current.EvaluateKpi(kpi, strategy);
        }

        public IKpiResult EvaluateKpi(Kpi kpi, IKpiEvaluationStrategy strategy = null)
        {
            if (strategy == null)
            {
                strategy = this.defaultStrategy;
            }

            // Always uses the KPI's own number format and requests KpiComponents.Previous.
            return strategy.Evaluate(kpi, kpi.NumberFormat, KpiComponents.Previous);
        }
    }
}
