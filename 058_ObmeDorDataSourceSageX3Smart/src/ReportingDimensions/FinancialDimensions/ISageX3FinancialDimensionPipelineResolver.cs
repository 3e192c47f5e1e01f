// Written from its callers (SageX3ExistingDimensionsProvider, SageX3CubeModel, the financial dimensions
// foreign-key updater): which pipeline of the model is a Sage X3 dimension's own (the NAV connector's
// resolver has the same three members).
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public interface ISageX3FinancialDimensionPipelineResolver
    {
        /// <summary>True when the model already holds this dimension's pipeline for the data source.</summary>
        bool IsPipelineCreated(IReadOnlyModel model, IConfiguredDataSource dataSource, SageX3Dimension dimension);

        /// <summary>The dimension's pipeline, or null when there is none.</summary>
        IPipeline FindPipeline(IReadOnlyModel model, IConfiguredDataSource dataSource, SageX3Dimension dimension);

        /// <summary>True when the pipeline (may be null) was created from this dimension's table.</summary>
        bool IsFromDimensionTable(IReadOnlyModel model, IPipeline pipeline, IConfiguredDataSource dataSource, SageX3Dimension dimension);
    }
}
