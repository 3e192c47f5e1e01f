/*
 * Builds a database name from a model's display name. If the model sits in a personal folder, that
 * folder's name is appended. Each character of InvalidChars is then replaced with an underscore,
 * and the result is trimmed.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.UI.Models;

public class ModelDatabaseNameGenerator : IModelDatabaseNameGenerator
{
    public static readonly char[] InvalidCharsArray = InvalidChars.ToCharArray();

    private readonly IResourceAncestryService resourceAncestryService;
    private const string InvalidChars = ".,;'`:/\\*|?\"&%$!+=()[]{}<>";

    public ModelDatabaseNameGenerator(IResourceAncestryService resourceAncestryService)
    {
        this.resourceAncestryService = resourceAncestryService;
    }

    public string DerivedDatabaseName(string modelDisplayName, Resource modelLocation, IOrganization organization)
    {
        // Example: display name "Sales.Q1" in personal folder "Home" gives "Sales.Q1_Home", which
        // becomes "Sales_Q1_Home". Outside any personal folder, only the display name is cleaned.
        var propertiesIfPersonal = MaybeEx.Maybe(modelLocation).SelectMaybe(r => PersonalFolder(r, organization.PersonalFoldersId));
        return propertiesIfPersonal.Select(p => $"{modelDisplayName}_{p.Name.Value}").Or(modelDisplayName).Replace(InvalidCharsArray, '_').Trim();
    }

    private Maybe<ResourceProperties> PersonalFolder(Resource resource, Guid organizationPersonalFoldersId)
    {
        // The resource's own properties are appended after its ancestors, so the resource itself
        // is checked last. The first entry whose parent is the organization's personal-folders
        // root is the match.
        return resourceAncestryService.AncestryProperties(resource.Properties).Append(resource.Properties).FirstOrNone(r => r.Parent.Id == organizationPersonalFoldersId);
    }
}
