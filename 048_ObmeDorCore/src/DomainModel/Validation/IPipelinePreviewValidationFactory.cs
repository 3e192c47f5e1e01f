/*
 * Builds preview validations for a pipeline at three levels: its loader, a single step picked by
 * id, and one source table of a given data source. Loader previews and table previews come back as
 * rule sets. Step previews, whether of a calculation step or an SQL step, come back as validation
 * jobs over transform preview rules.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IPipelinePreviewValidationFactory
{
    IPipelineLoaderPreviewRuleSet CreateRuleSetForLoaderPreview(
        IPipeline pipeline
    );

    IValidationJob<ITransformPreviewRuleSet> CreateValidationJobForStepCalculationPreview(
        IPipeline pipeline,
        Guid stepId
    );

    IValidationJob<ITransformPreviewRuleSet> CreateValidationJobForSqlStepPreview(
        IPipeline pipeline,
        Guid stepId
    );

    IPipelineLoaderSourceTablePreviewRuleSet CreateRuleSetForLoaderSpecificTablePreview(
        IPipeline pipeline,
        IDataSourceReference dataSource,
        VirtualTableId tableId
    );
}
