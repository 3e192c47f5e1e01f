/*
 * Adds a calculation id to the model resource's referenced calculations, and Revert removes that
 * id again.
 */
using System;
using ObmeDor.UI.Resources;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddReferencedCalculationCommand : ICommand
{
    private ModelResource _modelResource;

    public AddReferencedCalculationCommand(ModelResource modelResource)
    {
        _modelResource = modelResource;
    }

    public Guid CalculationId { get; set; }

    public void Execute()
    {
        _modelResource.AddReferencedCalculation(CalculationId);
    }

    public void Revert()
    {
        // Revert depends on CalculationId still holding the value that Execute used.
        _modelResource.RemoveReferencedCalculation(CalculationId);
    }
}
