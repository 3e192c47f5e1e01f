/*
 * Removes a model owner, identified by Name, from the model resource when executed.
 */
using System;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class ModelRemoveOwnerCommand : ICommand
{
    private ModelResource _modelResource;

    public ModelRemoveOwnerCommand(ModelResource modelResource)
    {
        _modelResource = modelResource;
    }

    public string Name { get; set; }

    public void Execute()
    {
        // Name must be set before Execute, because it is passed straight to the resource.
        _modelResource.RemoveModelOwner(Name);
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
