/*
 * Registers the connection-requiring persist handler as the single shared persist handler for
 * slicer resources.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Slicers
{
    [SingleInstance(As = new[] { typeof(IResourcePersistHandler<Slicer>) })]
    public class SlicerResourcePersistHandler : RequiresACubeConnectionResourcePersistHandler<Slicer>
    {
    }
}
