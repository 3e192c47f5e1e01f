/*
 * Gathers every tag used within a model, covering both its descendants and the model itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public class ModelTagsProvider : IModelTagsProvider
{
    private IModelResource _modelResource;

    public ModelTagsProvider(IModelResource modelResource)
    {
        _modelResource = modelResource;
    }

    public IReadOnlyList<string> TagsInUseWithinModel()
    {
        // The search goes through the static secure service for the current user, so it returns
        // only descendants that user can see.
        IEnumerable<ResourceProperties> modelDescendantsProperties
            = SecureResourceService.Static.SearchDescendantResourceProperties(_modelResource.Id, User.CurrentUser);
        ResourceProperties modelResourceProperties = _modelResource.Properties;

        // Distinct keeps the first spelling it meets. Descendants come before the model, so for
        // tags that differ only in case, a descendant's spelling wins.
        return modelDescendantsProperties
               .Append(modelResourceProperties)
               .SelectMany(rp => rp.TagList)
               .Distinct(StringComparer.OrdinalIgnoreCase)
               .ToList();
    }
}
