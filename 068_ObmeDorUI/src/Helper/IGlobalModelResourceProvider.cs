/*
 * Declares finding the model resource that corresponds to a given resource.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface IGlobalModelResourceProvider {
    ModelResource FindModelResource(Resource resource);
}
