/*
 * Looks up the model pipeline that was already created for one organization hierarchy in a data
 * source. A pipeline qualifies when its loader's source pipeline comes from the org hierarchies
 * table of that data source. Its first step's root filter must also hold a plain equality clause
 * on HIERARCHYTYPE whose literal is the hierarchy id. The first qualifying pipeline in model order
 * is returned, or null when none exists.
 */
using System.Globalization;
using System.Linq;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAxOrgHierarchyPipelineResolver : IDynamicsAxOrgHierarchyPipelineResolver
    {
        private readonly IReadOnlyModel model;
        private readonly IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge;
        private readonly ISourcePipelineProvider sourcePipelineProvider;

        public DynamicsAxOrgHierarchyPipelineResolver(
            IReadOnlyModel model,
            IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
            ISourcePipelineProvider sourcePipelineProvider)
        {
            this.model = model;
            this.pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
            this.sourcePipelineProvider = sourcePipelineProvider;
        }

        public IPipeline FindPipeline(long orgHierarchyId, IConfiguredDataSource dataSource)
        {
            return model.AllPipelines.FirstOrDefault(p => IsFromOrgHierarchiesPipeline(p, dataSource, orgHierarchyId));
        }

        public bool IsPipelineCreated(long orgHierarchyId, IConfiguredDataSource dataSource)
        {
            return FindPipeline(orgHierarchyId, dataSource) != null;
        }

        private bool IsFromOrgHierarchiesPipeline(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            long orgHierarchyId)
        {
            // Pipelines whose loader has no source pipeline are rejected before the table check
            // runs.
            var sourcePipeline = sourcePipelineProvider.GetSourcePipeline(pipeline.Loader);
            return sourcePipeline != null &&
                   pipelineCreatedFromTableJudge.IsCreatedFrom(
                       sourcePipeline,
                       DynamicsAxOrgHierarchiesTable.TableId,
                       dataSource) &&
                   HasOrgHierarchyFilter(pipeline, orgHierarchyId);
        }

        /// <summary>
        /// Only clauses that are direct children of the first step's root group are checked;
        /// clauses inside nested groups are ignored.
        /// </summary>
        private static bool HasOrgHierarchyFilter(IPipeline pipeline, long orgHierarchyId)
        {
            return pipeline.Steps.First().FilterSettings.RootClauseGroup.Children.OfType<Clause>()
                .Any(clause => IsOrgHierarchyFilterClause(clause, orgHierarchyId));
        }

        private static bool IsOrgHierarchyFilterClause(Clause clause, long orgHierarchyId)
        {
            // The clause must be non-negated Equal on HIERARCHYTYPE, and only the literal branch
            // of Match can succeed. A null ValueExpression yields null, which is not true, so the
            // clause fails. Id 42 matches the literal "42" but not "042" or " 42".
            return clause.Column?.ColumnId == new ColumnId("HIERARCHYTYPE")
                   && clause.Operator == OperatorType.Equal
                   && clause.Not == false
                   && clause.ValueExpression?.Match(
                       _ => false,
                       literal => literal.Value == orgHierarchyId.ToString(CultureInfo.InvariantCulture),
                       _ => false) == true;
        }
    }
}
