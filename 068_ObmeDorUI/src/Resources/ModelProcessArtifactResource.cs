/*
 * A resource type that carries one action artifact, with its type metadata supplied by the type
 * info class in the attribute.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo( typeof( ModelProcessArtifactResourceTypeInfo ) )]
    public class ModelProcessArtifactResource
        :Resource
    {
        public ActionArtifact Artifact { get; set; }
    }
}
