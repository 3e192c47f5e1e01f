/*
 * Registered as the single IPerspectiveFactory instance, and each Create call returns a new
 * SerializablePerspective holding the given id.
 */
#nullable disable
namespace GarmeFen.Presentation.CubeConfiguration;

using System;
using global::Autofac.AttributeExtensions;
using global::Pelvazo.Query.Connections;
using global::GarmeFen.Resources.CubeConfiguration;

[SingleInstance(As = new [] { typeof(IPerspectiveFactory) })]
class PerspectiveFactory : IPerspectiveFactory
{
    public IPerspective Create(Guid id)
    {
        return new SerializablePerspective(id);
    }
}
