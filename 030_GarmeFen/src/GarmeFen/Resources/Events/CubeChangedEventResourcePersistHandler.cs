/*
 * Registered once as the persist handler for CubeChangedEvent; all behavior comes from the base
 * class.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Events;

[SingleInstance(As = [typeof(IResourcePersistHandler<CubeChangedEvent>)])]
public class CubeChangedEventResourcePersistHandler : RequiresACubeConnectionResourcePersistHandler<CubeChangedEvent>
{
}
