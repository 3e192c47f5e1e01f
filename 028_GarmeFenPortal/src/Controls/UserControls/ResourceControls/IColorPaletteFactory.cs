/*
 * Creates ribbon items for picking a color palette, either bound to a command type and owner id or
 * set up with defaults.
 */
using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public interface IColorPaletteFactory
    {
        RibbonItem Create(Type name, string groupName, Type commandType, Resource resource, string ownerId);
        RibbonItem CreateWithDefault(Type name, string groupName, Resource resource);
    }
}
