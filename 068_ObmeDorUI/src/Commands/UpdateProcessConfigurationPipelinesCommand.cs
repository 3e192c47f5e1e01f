/*
 * Replaces the pipeline selection of a process configuration. Inside the validation runner it
 * finds the configuration by id and overwrites its selected pipeline ids, tags and all-selected
 * flag with the command's values. Revert does nothing.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class UpdateProcessConfigurationPipelinesCommand(IValidationRunner validationRunner, IReadOnlyModel model) : ICommand
{
    public Guid ConfigurationId { get; set; }
    public List<DomainObjectId> PipelineIds { get; set; } = null!;
    public List<PipelineTag> Tags { get; set; } = null!;
    public bool AllPipelinesSelected { get; set; }
    
    public void Execute()
    {
        validationRunner.RunAndValidate(() =>
        {
            // Single throws unless exactly one configuration has ConfigurationId.
            var options = model.ProcessConfigurations.Single(s => s.Id == ConfigurationId).Options;
            // The lists are assigned by reference, so the options hold the command's own list
            // objects.
            options.SelectedPipelineIds = PipelineIds;
            options.SelectedTags = Tags;
            options.AllPipelinesSelected = AllPipelinesSelected;
        });
    }

    public void Revert()
    {

    }
}
