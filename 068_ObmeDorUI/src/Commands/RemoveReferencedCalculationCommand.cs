/*
 * Removes a calculation id from the model resource's referenced calculations, and Revert adds it
 * back, the reverse of AddReferencedCalculationCommand.
 */
using System;
using ObmeDor.UI.Resources;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class RemoveReferencedCalculationCommand : ICommand
{
    private ModelResource _modelResource;

    public RemoveReferencedCalculationCommand(ModelResource modelResource)
    {
        _modelResource = modelResource;
    }

    public Guid CalculationId { get; set; }

    public void Execute()
    {
        _modelResource.RemoveReferencedCalculation(CalculationId);
    }

    public void Revert()
    {
        // Revert depends on CalculationId still holding the value that Execute used.
        _modelResource.AddReferencedCalculation(CalculationId);
    }
}
