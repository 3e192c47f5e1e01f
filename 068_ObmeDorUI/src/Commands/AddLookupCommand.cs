/*
 * Adds lookups to one step of the injected pipeline. Each LookupInfo the client sends is turned
 * into lookup settings by the settings builder, and the whole sequence goes with StepId to the
 * add-lookup updater inside the validation runner's callback.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddLookupCommand : ICommand
{
    private readonly IPipeline _pipeline;
    private readonly IAddLookupUpdater _addLookupUpdater;
    private readonly LookupSettingsBuilder _lookupSettingsBuilder;
    private readonly IValidationRunner _validationRunner;

    public AddLookupCommand(IPipeline pipeline, IAddLookupUpdater addLookupUpdater, LookupSettingsBuilder lookupSettingsBuilder, IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _addLookupUpdater = addLookupUpdater;
        _lookupSettingsBuilder = lookupSettingsBuilder;
        _validationRunner = validationRunner;
    }

    public required Guid StepId { get; set; }
    public required LookupInfo[] LookupInfo { get; set; }

    public void Execute()
    {
        // Select is lazy, so CreateLookupSettings runs only as the updater enumerates the
        // sequence, and again on each further enumeration; an empty LookupInfo array yields an
        // empty sequence.
        _validationRunner.RunAndValidate(() => _addLookupUpdater.AddLookups(_pipeline, StepId, LookupInfo.Select(l => _lookupSettingsBuilder.CreateLookupSettings(_pipeline, l))));
    }

    public void Revert()
    {
    }
}
