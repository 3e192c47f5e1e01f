/*
 * Points a union step of the injected pipeline at another pipeline. The pipeline with PipelineId
 * is looked up through the provider, and the setter applies that reference to step StepId, both
 * inside the validation runner's callback.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using ObmeDor.UI.Helper;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetUnionPipelineCommand : ICommand
{
    private readonly UnionPipelineSetter _unionPipelineSetter;
    private readonly IValidationRunner _validationRunner;
    private readonly IPipelineProvider _pipelineProvider;
    private readonly IPipeline _pipeline;

    public SetUnionPipelineCommand(
        UnionPipelineSetter unionPipelineSetter, 
        IValidationRunner validationRunner, 
        IPipelineProvider pipelineProvider, 
        IPipeline pipeline)
    {
        _unionPipelineSetter = unionPipelineSetter;
        _validationRunner = validationRunner;
        _pipelineProvider = pipelineProvider;
        _pipeline = pipeline;
    }

    public Guid StepId { get; set; }

    /// <summary>
    /// Not required, so an unset id reaches the provider as the type's default value.
    /// </summary>
    public DomainObjectId PipelineId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(InnerExecute);
    }

    public void Revert()
    {
    }

    private void InnerExecute()
    {
        // The lookup is part of the validated callback, and its result goes to the setter without
        // a null check here.
        IPipelineReference pipelineReference = _pipelineProvider.FindPipelineById(PipelineId);
        _unionPipelineSetter.SetUnionPipeline(_pipeline, StepId, pipelineReference);
    }
}
