/*
 * Builds the schema refresh job for the pipelines behind one data source's dimension attribute
 * value combination and value set tables. Each table's pipeline is looked up separately.
 */
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsAx7DimensionSupportingPipelinesUpdateJobFactory
{
    private readonly IRefreshPipelinesSchemasJobFactory _refreshSchemasJobFactory;
    private readonly IModelPipelineSearch _modelPipelineSearch;

    public DynamicsAx7DimensionSupportingPipelinesUpdateJobFactory(
        IRefreshPipelinesSchemasJobFactory refreshSchemasJobFactory,
        IModelPipelineSearch modelPipelineSearch)
    {
        _refreshSchemasJobFactory = refreshSchemasJobFactory;
        _modelPipelineSearch = modelPipelineSearch;
    }

    public DependencyCycleCheckingRefreshPipelinesSchemasJob CreateRefreshSchemasJob(IConfiguredDataSource dataSource)
    {
        IPipeline valueCombinationPipeline = FindPipeline(dataSource, DynamicsAxDimensionAttributeValueCombinationTable.TableId);
        IPipeline valueSetPipeline = FindPipeline(dataSource, DynamicsAxDimensionAttributeValueSetTable.TableId);
        // When neither pipeline exists, no job is made and the caller gets null.
        if (valueSetPipeline == null && valueCombinationPipeline == null)
        {
            return null;
        }
        // NotNull drops whichever lookup found nothing, so the list holds one or two ids, with the
        // combination pipeline first. For example, with only a value set pipeline, the list holds
        // just that pipeline's id.
        IReadOnlyList<ObmeDor.Core.DomainModel.DomainObjectId> pipelineIds = new[] { valueCombinationPipeline, valueSetPipeline }.NotNull().Select(p => p.Id).ToList();
        return _refreshSchemasJobFactory.CreateJobToFailOnRefreshError(pipelineIds, true);
    }

    private IPipeline FindPipeline(IConfiguredDataSource dataSource, VirtualTableId tableId)
    {
        // When several pipelines match, only the first one the search returns is used.
        return _modelPipelineSearch.FindExistingPipelines(dataSource, tableId).FirstOrDefault();
    }
}
