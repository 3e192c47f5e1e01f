/*
 * Holds a serializable, display-ready snapshot of one resource for a folder listing. The
 * constructor copies values out of ResourceProperties and uses the resource type's view to build
 * icon URLs. It also substitutes a system label for missing users, converts timestamps to local
 * time and localizes the type name.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Folders;

using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

[Serializable]
public class FolderViewItem
{
    public Guid Id
    {
        get;
        set;
    }

    public string ImageUrl
    {
        get;
        set;
    }

    public string ThumbnailUrl
    {
        get;
        set;
    }

    public string Name
    {
        get;
        set;
    }

    public string DefaultCultureName
    {
        get;
        set;
    }

    public string Description
    {
        get;
        set;
    }

    public string ModifiedBy
    {
        get;
        set;
    }

    public DateTime LastModified
    {
        get;
        set;
    }

    public string CreatedBy
    {
        get;
        set;
    }

    public DateTime Created
    {
        get;
        set;
    }

    public string ResourceTypeName
    {
        get;
        set;
    }

    public string LocalizedTypeName
    {
        get;
        set;
    }

    /// <summary>
    /// Not set by the constructor, so it stays 0 until a caller assigns it.
    /// </summary>
    public int OrderHelper
    {
        get;
        set;
    }

    public FolderViewItem(IContentUrlResolver contentUrlResolver, ResourceProperties resourceProperties)
    {
        var localizedTypeName = ResourceTypeManager.GetLocalizedResourceTypeName(resourceProperties.ResourceType);
        // Looks up the view by the resolved type's Name; its IconPath supplies the image paths
        // below.
        var resourceView = ResourceViewIndex.Static[ResourceTypeManager.GetResourceType(resourceProperties.ResourceType).Name];

        Description = resourceProperties.Description.Value;
        Id = resourceProperties.Id;
        // Both the image URL and the thumbnail URL are built from the same icon path through the
        // content URL resolver.
        ImageUrl = contentUrlResolver.Create(resourceView.IconPath(resourceProperties));
        ThumbnailUrl = contentUrlResolver.Create(resourceView.IconPath(resourceProperties));
        Name = resourceProperties.Name.Value;
        DefaultCultureName = resourceProperties.Name.DefaultCultureValue;
        // A null ModifiedBy or CreatedBy is shown as the system label instead of a user name.
        ModifiedBy = resourceProperties.ModifiedBy != null ? resourceProperties.ModifiedBy.Name : UserControlText.Label_System;
        // ToLocalTime converts to the server's local time zone; a value whose Kind is already
        // Local is returned unchanged.
        LastModified = resourceProperties.Modified.ToLocalTime();
        CreatedBy = resourceProperties.CreatedBy != null ? resourceProperties.CreatedBy.Name : UserControlText.Label_System;
        Created = resourceProperties.Created.ToLocalTime();
        ResourceTypeName = resourceProperties.ResourceType;
        // When the localized name is empty, falls back to the raw ResourceType string.
        LocalizedTypeName = localizedTypeName.IsNotEmpty() ? (localizedTypeName) : resourceProperties.ResourceType;
    }
}
