/*
 * Replaces the SQL text and the referenced pipelines of a from-warehouse query loader. Execute
 * runs inside the validation runner: it wraps the loader's current state in a statement object,
 * then updates it with the new SQL and one reference state per token. A token whose id matches a
 * pipeline in the model gets a new reference state from the factory. Otherwise the statement's
 * existing token with the same name is reused.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Loader;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

public class FromWarehouseQueryLoaderSetStatementCommand : ICommand
{
    private readonly IPipeline<IFromWarehouseQueryLoader> _pipeline;

    private readonly IValidationRunner _validationRunner;

    private readonly IReadOnlyModel _model;

    private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

    public FromWarehouseQueryLoaderSetStatementCommand(
        IPipeline<IFromWarehouseQueryLoader> pipeline,
        IValidationRunner validationRunner,
        IReadOnlyModel model,
        IPipelineReferenceStateFactory pipelineReferenceStateFactory)
    {
        _pipeline = pipeline;
        _validationRunner = validationRunner;
        _model = model;
        _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
    }

    public required string SqlStatement { get; set; }

    public required IEnumerable<PipelineReferenceViewModel> Tokens { get; set; }

    public void Execute() =>
        _validationRunner.RunAndValidate(ExecuteWithValidation);

    private void ExecuteWithValidation()
    {
        var statement = new FromWarehouseQueryLoaderSqlStatement(_pipeline.Loader.State);
        // ToList runs every lookup before Update is called, so statement.Tokens is read as it was
        // before the update.
        statement.Update(SqlStatement,
             Tokens.Select(t => GetPipelineFromReference(t, statement)).ToList());
    }

    public void Revert()
    {
    }

    private IPipelineReferenceState GetPipelineFromReference(
        PipelineReferenceViewModel reference,
        FromWarehouseQueryLoaderSqlStatement statement)
    {
        // SingleOrDefault throws if two pipelines share the id. Null means the model has no
        // pipeline with that id.
        IPipeline? pipeline =
                    _model.AllPipelines.SingleOrDefault(p => p.Id.Value == reference.Id);

        if (pipeline is null)
        {
            // First throws InvalidOperationException when no existing token has this name, and the
            // exception propagates out of Execute.
            return statement.Tokens.First(d => d.Name == reference.Name);
        }

        return _pipelineReferenceStateFactory.CreateReferenceState(pipeline);
    }
}
