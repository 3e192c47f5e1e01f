/*
 * Declares creating a model role in the resource with the given id.
 */
using System;

namespace ObmeDor.UI.Helper.Security;

public interface IModelRoleCreator{
    void Create(Guid newRoleResourceId);
}
