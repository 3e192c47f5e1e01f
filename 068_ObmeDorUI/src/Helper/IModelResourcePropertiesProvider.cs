/*
 * Declares a parameterless lookup of the model resource properties.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Helper;

public interface IModelResourcePropertiesProvider{
    ResourceProperties FindModelResourceProperties();
}
