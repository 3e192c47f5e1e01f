/*
 * Declares creating a process script in the resource with the given id.
 */
using System;

namespace ObmeDor.UI.Helper;

public interface IProcessScriptCreator {
    void Create(Guid processScriptResourceId);
}
