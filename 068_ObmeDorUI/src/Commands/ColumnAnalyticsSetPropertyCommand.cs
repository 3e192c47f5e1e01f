/*
 * Sets one property on the analytics view model of a single pipeline column through the base
 * SetPropertyCommand. Both Execute and Revert run inside the validation runner. Each read of
 * Target builds the view model anew from the pipeline, the column id and the parameters provider.
 */
using ObmeDor.UI.Models.Step;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class ColumnAnalyticsSetPropertyCommand : SetPropertyCommand<ColumnAnalyticsViewModel>
{
    private ObmeDor.Core.DomainModel.Pipelines.IPipeline _pipeline;
    private IValidationRunner _validationRunner;
    private IColumnAnalyticsViewModelFactory _columnAnalyticsViewModelFactory;
    private IPipelineParametersProvider _parametersProvider;

    /// <summary>
    /// ColumnId must be set before Target is read, because the string is wrapped in the relational
    /// ColumnId type on every read.
    /// </summary>
    protected override ColumnAnalyticsViewModel Target => _columnAnalyticsViewModelFactory.CreateColumnAnalyticsViewModel(_pipeline, new ObmeDor.Core.Relational.ColumnId(ColumnId), _parametersProvider);

    public ColumnAnalyticsSetPropertyCommand(ObmeDor.Core.DomainModel.Pipelines.IPipeline pipeline,
        IPelvazoPropertyBinder propertyBinder,
        IValidationRunner validationRunner,
        IColumnAnalyticsViewModelFactory columnAnalyticsViewModelFactory,
        IPipelineParametersProvider parametersProvider)
        : base(propertyBinder)
    {
        _pipeline = pipeline;
        _validationRunner = validationRunner;
        _columnAnalyticsViewModelFactory = columnAnalyticsViewModelFactory;
        _parametersProvider = parametersProvider;
    }

    public string ColumnId { get; set; }

    public override void Execute()
    {
        _validationRunner.RunAndValidate(() => { base.Execute(); });
    }

    public override void Revert()
    {
        // Revert delegates to the base implementation under the same validation wrapper as
        // Execute.
        _validationRunner.RunAndValidate(() => { base.Revert(); });
    }
}
