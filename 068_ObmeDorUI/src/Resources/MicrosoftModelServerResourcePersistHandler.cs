/*
 * Before a model server resource is persisted, records two facts from its cube connection in the
 * resource's extended properties. These are whether the cube server judge finds a cube server, and
 * the access token reference, if any. Both values are recomputed on every persist and overwrite
 * the earlier ones.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources
{
    /// <inheritdoc />
    [SingleInstance(As = new[] { typeof(IResourcePersistHandler<MicrosoftModelServerResource>) })]
    public class MicrosoftModelServerResourcePersistHandler : IResourcePersistHandler<MicrosoftModelServerResource>
    {
        private IHasCubeServerJudge _hasCubeServerJudge;

        /// <summary>
        ///     Constructs the handler
        /// </summary>
        public MicrosoftModelServerResourcePersistHandler(IHasCubeServerJudge hasCubeServerJudge)
        {
            _hasCubeServerJudge = hasCubeServerJudge;
        }

        /// <inheritdoc />
        public void HandlePersist(MicrosoftModelServerResource resource)
        {
            var properties = ResourcePropertiesHelper.OfTypeOrDefault<MicrosoftModelServerResourceProperties>(resource.Properties.ExtendedProperties);
            properties.IsCubeServer = _hasCubeServerJudge.HasCubeServer(resource.Data.Cube);
            // Of the four connection kinds, only Azure Analysis Services can yield a token. It
            // gives the reference's value, or null when AccessTokenReference is null, and the
            // other three kinds always give null.
            properties.OAuthToken = resource.Data.Cube.Match(analysisServices => null as Guid?, provisioned => null as Guid?, azureAnalysisServices => azureAnalysisServices.ConnectionInfo.AccessTokenReference?.Value, nullServer => null as Guid?);
        }
    }

    /// <summary>
    ///     Serializable resource properties
    /// </summary>
    public class MicrosoftModelServerResourceProperties
    {
        /// <summary>
        ///     OAuth token reference
        /// </summary>
        public Guid? OAuthToken { get; set; }

        /// <summary>
        ///     CSDL is available via cube server
        /// </summary>
        public bool IsCubeServer { get; set; } = true;
    }
}
