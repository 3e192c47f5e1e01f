/*
 * Evaluates every KPI node of a scorecard and then rolls the results up into its group nodes.
 * EvaluateInParallel clears earlier results and evaluates the KPI nodes, concurrently when the KPI
 * threads setting is above 1 and one by one otherwise. It then walks the item tree in post order
 * so that each group combines results its children already hold. Results live on each node's
 * CachedKpiResult, which aggregation reads back. KPI fetch refusals (SecurityException) and
 * evaluation exceptions are logged and stored in LastError, so one failing KPI does not stop the
 * rest of the scorecard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Serilog;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Http;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Collections.Trees;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;

namespace GarmeFen.Resources.Kpis
{
    public class ScorecardEvaluator
    {
        private CompositeKpi _scorecard;
        private IKpiEvaluationStrategy _strategy;
        private DegreeOfParallelismSetting _degreeOfParallelismSetting;
        private ScorecardKpiThreads _scorecardKpiThreads;
        /// <summary>
        /// Taken once from the component provider at construction and shared by every node
        /// evaluation, including those running on parallel workers.
        /// </summary>
        private readonly KpiComponents _components;


        public ScorecardEvaluator(CompositeKpi scorecard, IKpiEvaluationStrategy strategy, IKpiComponentProvider componentProvider, DegreeOfParallelismSetting degreeOfParallelismSetting, ScorecardKpiThreads scorecardKpiThreads)
        {
            this._scorecard = scorecard;
            this._strategy = strategy;
            this._degreeOfParallelismSetting = degreeOfParallelismSetting;
            this._scorecardKpiThreads = scorecardKpiThreads;
            this._components = componentProvider.Components;
        }

        public void EvaluateInParallel()
        {
            // Aggregation must follow node evaluation, because group rollups read the
            // CachedKpiResult values that evaluation stores on the KPI nodes.
            _scorecard.ClearNodeResults();

            // A KPI threads value of 1 or less keeps evaluation on the calling thread.
            if (ConcurrencyEnabledInAppSettings)
            {
                EvaluateNodesInParallel();
            }
            else
            {
                EvaluateNodesSequentially();
            }

            AggregateGroupResults();
        }

        private void EvaluateNodesSequentially()
        {
            foreach (NTreeNode<ScorecardItemNodeInfo> node in _scorecard.KpiNodes)
            {
                EvaluateKpiNode(node, _components);
            }
        }

        private void EvaluateNodesInParallel()
        {
            // HttpContext.Current and the current cultures belong to the calling thread, so they
            // are captured here and re-applied inside each worker before its node is evaluated;
            // the culture override is disposed after every node.
            HttpContext parentThreadHttpContext = HttpContext.Current;
            CultureSet parentThreadCultures = CurrentCultures.CultureSet;
            NodesInParallel().ForAll(node =>
            {
                StaticRequestContext.Set(parentThreadHttpContext);
                using (CurrentCultures.OverrideCultures(parentThreadCultures))
                {
                    EvaluateKpiNode(node, _components);
                }
            });
        }

        private void AggregateGroupResults()
        {
            //This could just as easily be RecurseUpTree but post order works fine.
            //Post order ensures that when we actually get to the parent node, all the children have been calculated.
            foreach (NTreeNode<ScorecardItemNodeInfo> node in _scorecard.ItemTree.PostOrder.Where(node => node.IsGroup()))
            {
                // Because traversal is post order, every child group has already stored its
                // CachedKpiResult before its parent reads it here.
                node.NodeValue.CachedKpiResult = AggregateGroupResult(node, node.GetRollupType(_scorecard), _components);
            }
        }

        private IKpiResult AggregateGroupResult(NTreeNode<ScorecardItemNodeInfo> node, ScorecardRollupType rollupType, KpiComponents components)
        {
            // A Kpi rollup evaluates the group's own KPI instead of combining its children's
            // values.
            if (rollupType == ScorecardRollupType.Kpi)
            {
                return GetKpiRollupResult(node, components);
            }

            // Percentage rollups share an anchor of 0% and a target of 100%. A group with no
            // children returns this result with no Actual set.
            KpiResult result = new KpiResult { Anchor = FormattedNumberFactory.Create(0d, NumberFormat.Percent, null), Target = FormattedNumberFactory.Create(1d, NumberFormat.Percent, null) };

            if (node.IsLeafNode)
            {
                return result;
            }

            IKpiResult parentResult;

            switch (rollupType)
            {
                case ScorecardRollupType.WeightedAverage:

                    double weightedActualComponentSum = 0;
                    double weightedTrendComponentSum = 0;
                    double weightSum = 0;

                    foreach (var child in node.Children)
                    {
                        parentResult = child.NodeValue.CachedKpiResult;
                        // A child with a non-real value adds NaN, which makes the whole average
                        // NaN. Example: a child at 0.8 with weight 2 and a child at 0.5 with
                        // weight 1 give (1.6 + 0.5) / 3 = 0.7.
                        weightedActualComponentSum += parentResult.RollupValue.IsRealNumber ? parentResult.RollupValue.NumericValue * child.NodeValue.Weight : double.NaN;
                        weightedTrendComponentSum += parentResult.Trend.IsRealNumber ? parentResult.Trend.NumericValue * child.NodeValue.Weight : double.NaN;
                        weightSum += child.NodeValue.Weight;
                    }

                    // When the weights sum to zero, Actual, RollupValue and Trend stay unset, so
                    // there is no division by zero.
                    if (weightSum != 0)
                    {
                        result.Actual = FormattedNumberFactory.Create(weightedActualComponentSum / weightSum, NumberFormat.Percent, null);
                        result.RollupValue = FormattedNumberFactory.Create(weightedActualComponentSum / weightSum, NumberFormat.Percent, null);
                        result.Trend = FormattedNumberFactory.Create(weightedTrendComponentSum / weightSum, NumberFormat.Percent, null);
                    }
                    break;

                case ScorecardRollupType.PercolateIssues:

                    double minActual = double.MaxValue;
                    double minTrend = double.MaxValue;

                    foreach (var child in node.Children)
                    {
                        parentResult = child.NodeValue.CachedKpiResult;
                        // Takes the worst child value, starting from double.MaxValue. Example:
                        // children at 0.9 and 0.6 give 0.6. Math.Min returns NaN when one argument
                        // is NaN, so once a non-real child appears the result stays NaN.
                        minActual = parentResult.RollupValue.IsRealNumber ? Math.Min(parentResult.RollupValue.NumericValue, minActual) : double.NaN;
                        minTrend = parentResult.Trend.IsRealNumber ? Math.Min(parentResult.Trend.NumericValue, minTrend) : double.NaN;
                    }

                    result.Actual = FormattedNumberFactory.Create(minActual, NumberFormat.Percent, null);
                    result.RollupValue = FormattedNumberFactory.Create(minActual, NumberFormat.Percent, null);
                    result.Trend = FormattedNumberFactory.Create(minTrend, NumberFormat.Percent, null);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets a KPI from the node, evaluates the KPI, and returns the result of the evaluation.
        /// </summary>
        private IKpiResult GetKpiRollupResult(NTreeNode<ScorecardItemNodeInfo> node, KpiComponents components)
        {
            // A null KPI means the fetch was refused; GetKpiSecure has already recorded the error,
            // so the method falls through to the empty result.
            Kpi kpi = GetKpiSecure(node);
            if (kpi != null)
            {
                try
                {
                    return _strategy.Evaluate(kpi, kpi.NumberFormat, components, node.NodeValue.LayerSets);
                }
                catch (Exception exc)
                {
                    // The failure is recorded on the node and an empty result is returned, so
                    // aggregating the other groups can continue.
                    Log.Warning(exc, "Error while evaluating KPI {KpiId} in scorecard {resourceId}", kpi.Id, _scorecard.Id);
                    node.NodeValue.LastError = exc;
                }
            }

            return KpiResult.Empty;
        }

        /// <summary>
        /// Only direct children are updated; deeper descendants keep whatever they hold.
        /// </summary>
        private static void SetAllChildrenState(NTreeNode<ScorecardItemNodeInfo> node, IKpiResult kpiResult, Exception exc)
        {
            node.Children.ForEach(child =>
            {
                child.NodeValue.LastError = exc;
                child.NodeValue.CachedKpiResult = kpiResult;
            });
        }

        private void EvaluateKpiNode(NTreeNode<ScorecardItemNodeInfo> node, KpiComponents components)
        {
            Kpi kpi = GetKpiSecure(node);
            IKpiResult result = KpiResult.Empty;

            if (kpi == null)
            {//no security, so clear out any result for this node.
                // The node's own result stays empty, because it is assigned at the end of the
                // method.
                SetAllChildrenState(node, KpiResult.Empty, null);
            }
            else
            { //If this KPI has no security issues, try to evaluate it
                try
                {
                    //result may contain additional child results if the KPI is a composite KPI (that is, a KPI that references other KPIs), or set results based on the layer bindings
                    result = _strategy.Evaluate(kpi, kpi.NumberFormat, components, node.NodeValue.LayerSets);
                }
                catch (Exception exc)
                {
                    Log.Warning(exc, "error while evaluating KPI {KpiId} in scorecard {ResourceId}", kpi.Id, _scorecard.Id);
                    node.NodeValue.LastError = exc;
                    //This is a KPI node.  Since it has no KpiResult, we need to null out the results of its children so they don't appear on the scorecard
                    SetAllChildrenState(node, KpiResult.Empty, exc);
                }

                // For a composite result, each keyed result other than the aggregate entry is
                // matched to an existing child by AssociatedTuple. SingleOrDefault throws if two
                // children share a tuple. Keys with no matching child become new KpiSlice
                // children, captioned from their result.
                if (result is KpiCompositeResult compositeResults)
                {
                    foreach (KeyValuePair<string, IKpiResult> childResult in compositeResults.Results.Where(kv => kv.Key != KpiCompositeResult.AggregateKey))
                    {
                        NTreeNode<ScorecardItemNodeInfo> childNode = node.Children.SingleOrDefault(child => child.NodeValue.AssociatedTuple == childResult.Key);

                        if (childNode != null)
                        {
                            childNode.NodeValue.CachedKpiResult = childResult.Value;
                        }
                        else
                        {
                            childNode = new NTreeNode<ScorecardItemNodeInfo> { NodeValue = new ScorecardItemNodeInfo(ScorecardNodeType.KpiSlice) { AssociatedTuple = childResult.Key, CachedKpiResult = childResult.Value } };
                            childNode.SetCaption(childResult.Value.Caption);
                            node.AddChild(childNode);
                        }
                    }

                    // Any child that still has a null cached result after the slices are applied
                    // is removed from the tree.
                    List<NTreeNode<ScorecardItemNodeInfo>> nodesToRemove = node.Children.Where(child => child.NodeValue.CachedKpiResult == null).ToList();
                    node.RemoveChildren(nodesToRemove);
                }
                else if (result != null && node.Children.Any())
                {
                    // A plain result has no slices, so any existing children are cleared.
                    node.Children.Clear();
                }
            }
            // Assigned on every path, so an empty result also replaces whatever the node held
            // before.
            node.NodeValue.CachedKpiResult = result;
        }

        /// <summary>
        /// Under secure conditions, gets a KPI from a scorecard node
        /// </summary>
        private Kpi GetKpiSecure(NTreeNode<ScorecardItemNodeInfo> node)
        {
            try
            {
                //This will perform security checks on fetching the KPI and potentially throw.
                return node.GetKpi();
            }
            catch (SecurityException exc)
            {
                // A refused fetch is logged at Information level and stored on the node. Returning
                // null tells callers to skip evaluation.
                Log.Information(exc, "error fetching KPI {NodeId} in scorecard {ResourceId}", node.NodeValue.Id, _scorecard.Id);
                node.NodeValue.LastError = exc;
            }

            return null;
        }

        /// <summary>
        /// Returns the KPI nodes as a parallel query, limited to the Kpi Threads setting when it is positive and to the degree of parallelism setting otherwise.
        /// </summary>
        private ParallelQuery<NTreeNode<ScorecardItemNodeInfo>> NodesInParallel()
        {
            //Kpi Threads setting
            int targetDegreesOfParallelism = _scorecardKpiThreads.Value > 0 ? _scorecardKpiThreads.Value : (int)_degreeOfParallelismSetting;
            // Uses the KPI threads value when it is positive; otherwise the degree of parallelism
            // setting is cast to int. Example: threads 4 gives 4 workers.
            return _scorecard.KpiNodes.AsParallel().WithDegreeOfParallelism(targetDegreesOfParallelism);
        }

        /// <summary>
        /// Concurrent evaluation needs more than one thread; a value of 0 or 1 selects sequential
        /// evaluation.
        /// </summary>
        private bool ConcurrencyEnabledInAppSettings { get { return _scorecardKpiThreads.Value > 1; } }
    }
}
