/*
 * Adds or changes one column mapping of a union step in the injected pipeline. The client sends up
 * to three column ids as strings, kept as ColumnId fields or null, and which of them are set picks
 * the updater call. Without an output column a mapping is added; with one, the mapping for that
 * output column is changed to the new shape.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.Relational;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetUnionMappingCommand : ICommand
{
    private readonly IPipeline _pipeline;
    private readonly IAddUnionMappingUpdater _addUnionMappingUpdater;
    private readonly IAddOrChangeUnionMappingUpdater _addOrChangeUnionMappingUpdater;
    private readonly IValidationRunner _validationRunner;
    /// <summary>
    /// Null means the id was not sent; the string properties read and write these fields.
    /// </summary>
    private ColumnId _outputColumnId;
    private ColumnId _inColumnId;
    private ColumnId _unionColumnId;

    public SetUnionMappingCommand(
        IPipeline pipeline, 
        IAddUnionMappingUpdater addUnionMappingUpdater,
        IAddOrChangeUnionMappingUpdater addOrChangeUnionMappingUpdater,
        IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _addUnionMappingUpdater = addUnionMappingUpdater;
        _addOrChangeUnionMappingUpdater = addOrChangeUnionMappingUpdater;
        _validationRunner = validationRunner;
    }

    public Guid StepId { get; set; }
    /// <summary>
    /// Setting null clears the field; reading returns the wrapped string or null.
    /// </summary>
    public string? OutputColumnId
    {
        get => _outputColumnId?.Value;
        set => _outputColumnId = CreateColumnId(value);
    }
    public string? InColumnId
    {
        get => _inColumnId?.Value;
        set => _inColumnId = CreateColumnId(value);
    }
    public string? UnionColumnId
    {
        get => _unionColumnId?.Value;
        set => _unionColumnId = CreateColumnId(value);
    }

    public void Execute()
    {
        _validationRunner.RunAndValidate(InnerExecute);
    }

    public void Revert()
    {
    }

    private void InnerExecute()
    {
        // The cast throws InvalidCastException if step StepId is not a union step; this happens
        // inside the runner's callback.
        var step = (IUnionStep)_pipeline[StepId];
        // Example: InColumnId "x" and UnionColumnId "y" with no output id call
        // AddBothSideMapping(x, y), while adding OutputColumnId "o" calls
        // ChangeToBothSideMapping(x, y, o) instead. With neither the input id nor the union id
        // set, no branch matches and nothing is changed.
        if (_outputColumnId == null)
        {
            if (_inColumnId != null && _unionColumnId != null)
            {
                _addUnionMappingUpdater.AddBothSideMapping(_pipeline, step, _inColumnId, _unionColumnId);
            }
            else if (_inColumnId != null)
            {
                _addUnionMappingUpdater.AddHostSideOnlyMapping(_pipeline, step, _inColumnId);
            }
            else if (_unionColumnId != null)
            {
                _addUnionMappingUpdater.AddUnionSideOnlyMapping(_pipeline, step, _unionColumnId);
            }
        }
        else
        {
            if (_inColumnId != null && _unionColumnId != null)
            {
                _addOrChangeUnionMappingUpdater.ChangeToBothSideMapping(_pipeline, step, _inColumnId, _unionColumnId, _outputColumnId);
            }
            else if (_inColumnId != null)
            {
                _addOrChangeUnionMappingUpdater.ChangeToHostSideOnlyMapping(_pipeline, step, _inColumnId, _outputColumnId);
            }
            else if(_unionColumnId != null)
            {
                _addOrChangeUnionMappingUpdater.ChangeToUnionSideOnlyMapping(_pipeline, step, _unionColumnId, _outputColumnId);
            }
        }
    }

    /// <summary>
    /// Null stays null so a setter can clear its field; any other string is wrapped.
    /// </summary>
    private static ColumnId? CreateColumnId(string? columnIdAsString)
    {
        if (columnIdAsString == null)
        {
            return null;
        }

        return new ColumnId(columnIdAsString);
    }
}
