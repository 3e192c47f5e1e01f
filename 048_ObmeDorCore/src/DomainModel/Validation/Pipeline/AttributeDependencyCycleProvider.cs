/*
 * Detects dependency cycles among a pipeline's non-key attribute columns. The constructor builds
 * one node per candidate attribute and links the nodes through each attribute's PropertyOf column
 * and, for tabular models only, its OrderByAttribute column. It then hands the nodes to a cached
 * cycle provider backed by DependencyCycleDetector. GetDependencyCycles only forwards to that
 * provider.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    internal class AttributeDependencyCycleProvider : IAttributeDependencyCycleProvider
    {
        readonly CachedDependencyCycleProvider<ColumnDependencyNode> _dependencyCycleProvider;

        public AttributeDependencyCycleProvider(IPipeline pipeline, IPipelineTableSchema pipelineSchema, ITabularModelJudge isTabularJudge)
        {
            // Materialised once so that both passes in CreateDependencyNodes see the same
            // attributes in the same order.
            var candidateAttributes = pipeline.GetAllNonKeyAttributes(pipelineSchema).ToList();
            
            _dependencyCycleProvider = new CachedDependencyCycleProvider<ColumnDependencyNode>(
                new DependencyCycleDetector(), 
                CreateDependencyNodes(candidateAttributes, isTabularJudge.IsTabular())
            );
        }

        public IEnumerable<DependencyCycle<ColumnDependencyNode>> GetDependencyCycles()
        {
            return _dependencyCycleProvider.GetDependencyCycles();
        }
        
        static IEnumerable<ColumnDependencyNode> CreateDependencyNodes(IReadOnlyList<IColumnWithAnalytics> candidateAttributes, bool tabularModel)
        {
            // Keyed by column id; if two attributes share an id, the later one's node replaces the
            // earlier one.
            var columnDependencyNodeIndex = new Dictionary<ColumnId, ColumnDependencyNode>();
            
            // All nodes are created before any edge is added, so a reference resolves whatever the
            // attributes' order.
            foreach (var attribute in candidateAttributes)
            {
                var columnDependencyNode = new ColumnDependencyNode(attribute);
                columnDependencyNodeIndex[attribute.Id] = columnDependencyNode;
            }

            foreach (var attribute in candidateAttributes)
            {
                var dependencyNode = columnDependencyNodeIndex[attribute.Id];

                // The referenced column's node gets this attribute's node added as a dependency;
                // the null-conditional call skips the reference when Get yields no node for that
                // id.
                if (attribute.AttributeAnalytics.PropertyOf?.ColumnId != null)
                {
                    columnDependencyNodeIndex
                        .Get(attribute.AttributeAnalytics.PropertyOf.ColumnId)
                        ?.AddDependency(dependencyNode);
                }

                // Order-by references are linked only for tabular models, so in other models they
                // can never form part of a cycle.
                if (attribute.AttributeAnalytics.OrderByAttribute?.ColumnId != null && tabularModel)
                {
                    columnDependencyNodeIndex
                        .Get(attribute.AttributeAnalytics.OrderByAttribute.ColumnId)
                        ?.AddDependency(dependencyNode);
                }
            }

            return columnDependencyNodeIndex.Values;
        }
    }
}
