/*
 * Declares finding a mutable process script reference by id, with a fallback name supplied by the
 * caller.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Helper;

public interface IProcessScriptProvider{
    IMutableProcessScriptReference FindProcessScriptById(DomainObjectId id, string fallbackName);
}
