/*
 * Creates a new pipeline from an existing one by passing the source pipeline's id and the resource
 * id for the new pipeline to the generator, inside the validation runner's callback.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.UICommon.Validation;
using ObmeDor.UI.Helper;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
[PersistsChanges]
public class CreatePipelineFromPipelineCommand : ICommand
{
    private readonly IFromPipelinePipelineGenerator _fromPipelinePipelineGenerator;
    private readonly IValidationRunner _validationRunner;

    public CreatePipelineFromPipelineCommand(IFromPipelinePipelineGenerator fromPipelinePipelineGenerator, IValidationRunner validationRunner)
    {
        _fromPipelinePipelineGenerator = fromPipelinePipelineGenerator;
        _validationRunner = validationRunner;
    }

    public DomainObjectId SourcePipelineId { get; set; }

    /// <summary>
    /// Neither property is marked required, so an unset NewPipelineResourceId reaches the generator
    /// as Guid.Empty.
    /// </summary>
    public Guid NewPipelineResourceId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() => _fromPipelinePipelineGenerator.GeneratePipeline(SourcePipelineId, NewPipelineResourceId));
    }

    public void Revert()
    {
    }
}
