/*
 * Declares a parameterless lookup of the model resource.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface IModelResourceProvider{
    IModelResource FindModelResource();
}
