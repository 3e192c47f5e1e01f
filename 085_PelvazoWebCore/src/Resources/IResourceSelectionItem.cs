/*
 * Describes one entry in the resource selection menus. It gives the resource type and names, text,
 * accelerator, icon, sort order, category, display targets, menu level and the parameters for
 * creating a new resource.
 */
using System;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Resources
{
    [UsedInTypeScript]
    public interface IResourceSelectionItem
    {
        Type ResourceType { get; }
        string ResourceTypeName { get; }
        string Name { get; }
        string Text { get; }
        string Accelerator { get; }
        ContentPath Icon { get; }
        int SortOrder { get; }
        ResourceCategory Category { get; }
        ResourceSelectionDisplayTargets DisplayTargets { get; }

        /// <summary>
        /// This is typed as object, so each implementation decides its shape.
        /// </summary>
        object NewResourceParameters { get; }

        IconName IconName { get; }

        MenuLevel MenuLevel { get; }
    }
}
