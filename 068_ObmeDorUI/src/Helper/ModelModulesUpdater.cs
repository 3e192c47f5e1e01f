/*
 * Keeps the model's module list in step with the tags used anywhere in the model. Modules with no
 * matching tag are removed, and each tag without a module gets a new one. All name matching
 * ignores case.
 */
using System;
using System.Linq;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public class ModelModulesUpdater : IModelModulesUpdater
{
    private IModelResource _modelResource;
    private IModelTagsProvider _tagsProvider;

    public ModelModulesUpdater(IModelResource modelResource, IModelTagsProvider tagsProvider)
    {
        _modelResource = modelResource;
        _tagsProvider = tagsProvider;
    }

    public void UpdateModules()
    {
        var moduleNames = _modelResource.Modules.Select(m => m.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var tagsInModelPropertyValues = _tagsProvider.TagsInUseWithinModel();

        // Example: modules {Sales, Ops} and tags [sales, HR]. Ops is removed; sales matches Sales
        // and is kept.
        var removedModules = moduleNames.Except(tagsInModelPropertyValues, StringComparer.OrdinalIgnoreCase);
        foreach (var removedModule in removedModules)
        {
            _modelResource.RemoveModule(removedModule);
        }

        foreach (string tagInModelPropertyValue in tagsInModelPropertyValues)
        {
            // The set still holds the removed names, but none of them is a tag, so Add succeeds
            // only for genuinely new tags. In the example above, HR is added.
            if (moduleNames.Add(tagInModelPropertyValue))
            {
                _modelResource.AddModule(new ModelModuleInfo(tagInModelPropertyValue, string.Empty, true, true));
            }
        }
    }
}
