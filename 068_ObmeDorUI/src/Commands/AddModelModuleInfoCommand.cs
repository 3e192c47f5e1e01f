/*
 * Registers a module by name on the model resource unless one with that name already exists.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class AddModelModuleInfoCommand : ICommand
{
    private IModelResource _modelResource;

    public AddModelModuleInfoCommand(IModelResource modelResource)
    {
        _modelResource = modelResource;
    }

    public string ModuleName { get; set; }

    public void Execute()
    {
        // The duplicate check ignores case, so with a module named Sales present, a request for
        // SALES adds nothing.
        if (_modelResource.Modules.None((ModelModuleInfo m) => m.Name.EqualsIgnoreCase(ModuleName)))
        {
            _modelResource.AddModule(new ModelModuleInfo(ModuleName, string.Empty, true, true));
        }
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
