/*
 * Switches a Tabular model's semantic layer type to Agnostic and sets the date settings of each of
 * its date pipelines to match, saving each pipeline through the repository. Everything runs inside
 * the validation runner, and Revert does nothing.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
[PersistsChanges]
public class ConvertToAgnosticCommand(
    IModel model,
    IDatePipelinesProvider datePipelinesProvider,
    IRepository repository,
    IValidationRunner validationRunner) : ICommand
{
    private readonly IModel _model = model;
    private readonly IDatePipelinesProvider _datePipelinesProvider = datePipelinesProvider;
    private readonly IValidationRunner _validationRunner = validationRunner;
    private readonly IRepository _repository = repository;

    public void Execute() =>
        _validationRunner.RunAndValidate(ConvertToAgnostic);

    private void ConvertToAgnostic()
    {
        // Any other type throws before anything is changed, and that includes a model that is
        // already Agnostic.
        if (_model.SemanticLayerType != SemanticLayerType.Tabular)
        {
            throw new InvalidOperationException("Only Tabular models can be converted to Agnostic");
        }

        _model.SemanticLayerType = SemanticLayerType.Agnostic;

        // Each date pipeline's loader setting is updated and saved one at a time. The model's own
        // type change gets no repository call here.
        foreach (var p in _datePipelinesProvider.GetDatePipelines(_model))
        {
            p.Loader.DateSettings.SemanticLayerType = SemanticLayerType.Agnostic;
            _repository.SaveOrCreate(p);
        }
    }
    

    public void Revert() {}
}
