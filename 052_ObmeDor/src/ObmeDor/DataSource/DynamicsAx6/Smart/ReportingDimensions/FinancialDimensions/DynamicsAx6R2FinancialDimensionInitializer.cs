/*
 * Extends the base AX 6 dimension pipeline configuration for R2 and R3 sources. The pipeline is
 * configured the base way first, and then a retail channel workaround applier gets to adjust it.
 * The other constructor dependencies go unchanged to the base class.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.ModelUpdating;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsAx6R2FinancialDimensionInitializer : DynamicsAx6FinancialDimensionInitializer
{
    private readonly IDynamicsAx6R2RetailChannelDimensionWorkaroundApplier retailChannelDimensionWorkaroundApplier;

    public DynamicsAx6R2FinancialDimensionInitializer(ILookupSettingsFactory lookupSettingsFactory, IPipelineColumnSearch pipelineColumnSearch, IRelationshipImporter relationshipImporter, IDynamicsAx6R2RetailChannelDimensionWorkaroundApplier retailChannelDimensionWorkaroundApplier, IModelPipelineSearch modelPipelineSearch, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        : base(lookupSettingsFactory, pipelineColumnSearch, relationshipImporter, modelPipelineSearch, pipelineReferenceStateFactory)
    {
        this.retailChannelDimensionWorkaroundApplier = retailChannelDimensionWorkaroundApplier;
    }

    protected override void ConfigureDimensionPipeline(IConfiguredDataSource dataSource, IPipeline dimensionPipeline, DynamicsAx6Dimension dimension)
    {
        // Base configuration must run first so the applier sees the already configured pipeline.
        // Calling the applier before it could let base setup override its changes.
        base.ConfigureDimensionPipeline(dataSource, dimensionPipeline, dimension);
        // The applier decides for itself whether this source, pipeline and dimension need the
        // workaround, so this call runs unconditionally.
        retailChannelDimensionWorkaroundApplier.ApplyWorkaroundIfRequired(dataSource, dimensionPipeline, dimension);
    }
}
